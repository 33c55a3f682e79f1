/*
 * Copies any sequence into a new List<T> by enumerating it once, in order; the static helper needs
 * no instance of the generic class.
 */
using System.Collections;
using System.Collections.Generic;
namespace brivinix.Src.Main.Business
{
    public class ListTools<T>
    {
        public ListTools() { }

        public static List<T> EnumerableToList(IEnumerable<T> enumerable)
        {
            List<T> liste = new List<T>();
            foreach (T o in enumerable)
            {
                liste.Add(o);
            }
            return liste;
        }
    }
}
