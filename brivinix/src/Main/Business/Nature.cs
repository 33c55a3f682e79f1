/*
 * A point-of-interest kind that adds nothing to its base class.
 */
namespace brivinix.Main.Business
{
    public class Nature : PointOfInterest
    {
        public Nature(string id) : base(id) { }
        public Nature() : base() { }
    }
}
