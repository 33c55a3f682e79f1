/*
 * Builds a list-item label that puts a prefix before a start date, formatted as day, full month
 * name and year in the current culture.
 */
using brivinix.Main.Presentation.UIElements;
using System;
namespace brivinix.Src.Main.Business
{
    public class DateManager
    {
        public DateManager()
        {
        }

        public static string GetListItemDateString(DateTime start, DateTime end)
        {
            // The equality test compares full DateTime values, time included. When they differ,
            // only the start date is printed, after the DateFrom prefix instead of DateOn.
            if (start == end)
            {
                return Strings.DateOn + " " + string.Format("{0:dd MMMM yyyy}", start);
            }
            else
            {
                return Strings.DateFrom + " " + string.Format("{0:dd MMMM yyyy}", start);
            }
        }
    }
}
