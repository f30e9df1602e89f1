// Stand-in for uniSWF's pumpkin.events.EventDispatcher and EventDispatcherCallback: listeners by event type, called in the order added.
using System;
using System.Collections.Generic;

namespace pumpkin.events
{
	public delegate void EventDispatcherCallback(CEvent e);

	public class EventDispatcher
	{
		Dictionary<string, List<EventDispatcherCallback>> listeners = new Dictionary<string, List<EventDispatcherCallback>>();

		// A listener already added for the type is not added twice.
		public void addEventListener(string type, EventDispatcherCallback listener)
		{
			List<EventDispatcherCallback> list;
			if (!listeners.TryGetValue(type, out list))
				listeners[type] = list = new List<EventDispatcherCallback>();
			if (listener != null && !list.Contains(listener))
				list.Add(listener);
		}

		public void removeEventListener(string type, EventDispatcherCallback listener)
		{
			List<EventDispatcherCallback> list;
			if (listeners.TryGetValue(type, out list))
				list.Remove(listener);
		}

		// Calls this object's listeners of the event's type (those present when it starts) until one cancels it.
		internal void CallListeners(CEvent e)
		{
			List<EventDispatcherCallback> list;
			if (!listeners.TryGetValue(e.type, out list) || list.Count == 0)
				return;
			foreach (EventDispatcherCallback listener in list.ToArray())
			{
				listener(e);
				if (e.cancelled)
					return;
			}
		}
	}
}
