/*
 * A point-of-interest kind that adds nothing to its base class.
 */
namespace brivinix.Main.Business
{
    public class Culture : PointOfInterest
    {
        public Culture(string id) : base(id) { }
        public Culture() : base() { }
    }
}
