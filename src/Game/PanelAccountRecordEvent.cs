/*
 * Event payload for the account-record panel's dispatcher: it holds one untyped object from the
 * constructor, and Value is null when the parameterless constructor is used, so listeners cast and
 * null-check it.
 */
using Game.Core.Event;

namespace Game
{
    namespace Gui
    {
        namespace Panel
        {
            public sealed class PanelAccountRecordEvent : EventBase
            {
                private object _value;


                public PanelAccountRecordEvent()
                {
                }

                public PanelAccountRecordEvent(object value)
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
