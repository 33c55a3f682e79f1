/*
 * An event point of interest that differs from the base only in the third script name its local
 * page loads.
 */
using SQLite;

namespace brivinix.Main.Business
{
    public class Event : PointOfInterest
    {
        [Ignore]
        public override string[] JsScripts
        {
            get
            {
                return new string[] { "javascript_1", "javascript_2", "event_3", "javascript_4"};
            }
        }

        public Event(string id) : base(id) { }
        public Event() : base() { }
    }
}
