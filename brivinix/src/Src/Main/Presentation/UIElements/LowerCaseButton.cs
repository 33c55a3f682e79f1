/*
 * Button subclass with only an empty constructor and no members of its own.
 */
using Xamarin.Forms;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public class LowerCaseButton : Button
    {

        public LowerCaseButton()
        {
        }
    }
}
