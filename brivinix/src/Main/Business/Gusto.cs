/*
 * A point-of-interest kind that adds nothing to its base class.
 */
namespace brivinix.Main.Business
{
    public class Gusto : PointOfInterest
    {
        public Gusto(string id) : base(id) { }
        public Gusto() : base() { }
    }
}
