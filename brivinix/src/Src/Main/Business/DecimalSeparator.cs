/*
 * Detects the current culture's decimal separator and rewrites a numeric string so that it uses
 * that separator instead of the other one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brivinix.Main.Business;

namespace brivinix.Src.Main.Business
{
    public class DecimalSeparator
    {
        public DecimalSeparator()
        {
        }

        public static char GetDecimalSeparator()
        {
            // "1.000" parses to 1 where '.' is the decimal mark but to 1000 where '.' groups
            // thousands, so a result below 999 identifies '.'.
            if (Convert.ToDouble("1.000") < 999)
            {
                return '.';
            }
            else
            {
                return ',';
            }
        }

        public static string GetStringWithDecimalSeparator(string input)
        {
            List<char> separators = new List<char>() { '.', ',' };
            // Removing the current separator leaves the other one. For example, when ',' is
            // current, "2.5" becomes "2,5".
            separators.Remove(DecimalSeparator.GetDecimalSeparator());
            return input.Replace(separators.First(), DecimalSeparator.GetDecimalSeparator());
        }
    }
}
