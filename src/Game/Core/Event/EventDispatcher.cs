/*
 * Maps integer event types to multicast handler delegates. Dispatch stamps the type on the event
 * and invokes every handler registered for it.
 */
using System;
using System.Collections.Generic;

namespace Game.Core.Event
{
	public class EventDispatcher<TEvent> where TEvent : EventBase
	{
		private Dictionary<int, Action<TEvent>> _listeners = new Dictionary<int, Action<TEvent>>();

        public EventDispatcher() { }

        /// <summary>
        /// Reading an unknown type inserts a null entry, so lookups never throw.
        /// </summary>
        private Action<TEvent> this[int eventType]
		{
            get
			{
				if (!_listeners.ContainsKey(eventType))
					_listeners.Add(eventType, null);
				return _listeners[eventType];
			}
            set
			{
				_listeners[eventType] = value;
			}
		}

		public void Dispatch(int eventType)
		{
			// TEvent needs a public parameterless constructor; otherwise Activator throws.
			var evt = (TEvent)Activator.CreateInstance(typeof(TEvent));
			Dispatch(eventType, evt);
		}

        public void Dispatch(int eventType, TEvent evt)
		{
			if (evt == null)
				return;

			evt.EventType = eventType;
			// Handlers run in the order they were added; an exception in one stops the ones after
			// it.
			if (this[eventType] != null)
				this[eventType](evt);
		}

		public void AddListener(int eventType, Action<TEvent> handler)
		{
			// Adding the same handler twice makes it run twice per dispatch.
			this[eventType] += handler;
		}

		public void RemoveListener(int eventType, Action<TEvent> handler)
		{
			// Removing a handler that was added more than once removes only one occurrence.
			if (HasListener(eventType, handler))
				this[eventType] -= handler;
		}

		public bool HasListener(int eventType, Action<TEvent> handler)
		{
			if (this[eventType] != null)
			{
				foreach (var d in this[eventType].GetInvocationList())
				{
					// Delegate equality compares target and method, so a separately created
					// delegate for the same method on the same object still matches.
					if (d == (Delegate)handler)
					{
						return true;
					}
				}
			}
			return false;
        }
    }
}
