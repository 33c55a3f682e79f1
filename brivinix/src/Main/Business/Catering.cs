/*
 * A point-of-interest kind that adds nothing to its base class.
 */
namespace brivinix.Main.Business
{
    public class Catering : PointOfInterest
    {
        public Catering(string id) : base(id) { }
        public Catering() : base() { }
    }
}
