/*
 * Base for dispatched events: it carries the integer event type that the dispatcher stamps through
 * the internal setter, and prints it together with the runtime type name.
 */
namespace Game.Core.Event {
	public abstract class EventBase {
		protected EventBase() {
		}

		public int EventType {
			get;
			internal set;
		}
	
		public override string ToString() {
			return string.Format("{0} event({1})", GetType().FullName, EventType.ToString());
		}
	}
}
