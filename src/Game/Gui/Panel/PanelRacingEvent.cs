/*
 * Event type for PanelRacing's dispatcher, optionally carrying one untyped value that stays null
 * when none is given.
 */
using Game.Core.Event;

namespace Game.Gui.Panel
{
	public sealed class PanelRacingEvent : EventBase
	{
		private object _value = null;

		public PanelRacingEvent()
		{
		}

		public PanelRacingEvent(object value)
		{
			_value = value;
		}

		public object Value
		{
			get { return _value; }
		}
	}
}
