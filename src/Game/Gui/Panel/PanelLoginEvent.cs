/*
 * Event payload for the login panel's dispatcher; it optionally carries one object, set at
 * construction and read back through Value.
 */
using Game.Core.Event;

namespace Game.Gui.Panel
{
    public sealed class PanelLoginEvent : Core.Event.EventBase
    {
        public PanelLoginEvent()
            : base()
        {

        }

        public PanelLoginEvent(object value)
            : base()
        {
            _value = value;
        }

        private object _value;

        public object Value
        {
            get { return _value; }
        }
    }
}
