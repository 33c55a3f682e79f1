/*
 * Declares a class whose only member is an empty public constructor.
 */
using brivinix.Main.Business;
using brivinix.Main.Presentation;
using brivinix.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Business
{
    public class EventListenerUtils
    {
        public EventListenerUtils()
        {
            
        }
    }
}
