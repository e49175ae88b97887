/*
 * Event payload for the account-naming panel's dispatcher: it wraps one untyped object given at
 * construction, and Value stays null with the parameterless constructor, so listeners must cast
 * and null-check it.
 */
using Game.Core.Event;

namespace Game
{
    namespace Gui
    {
        namespace Panel
        {
            public sealed class PanelAccountNamingEvent : EventBase
            {
                private object _value;


                public PanelAccountNamingEvent()
                {
                }

                public PanelAccountNamingEvent(object value)
                {
                    _value = value;
                }

                public object Value
                {
                    get { return _value; }
                }
            }
        }
    }
}
