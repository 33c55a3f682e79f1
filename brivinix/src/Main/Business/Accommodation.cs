/*
 * A point-of-interest kind that adds nothing to its base class.
 */
namespace brivinix.Main.Business
{
    public class Accomodation : PointOfInterest
    {
        public Accomodation(string id) : base(id) { }
        public Accomodation() : base() { }
    }
}
