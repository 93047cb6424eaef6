// Stand-in for the Android plug-in's event classes (namespace UnionAssets.FLE): EventDispatcher keeps
// listeners per event name, with or without a CEvent argument; CEvent carries the data and the dispatcher.
using System;
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;
		public EventDispatcher dispatcher;

		public CEvent(string name, object data, EventDispatcher dispatcher)
		{
			this.name = name;
			this.data = data;
			this.dispatcher = dispatcher;
		}
	}

	public class EventDispatcher
	{
		Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

		public void addEventListener(string eventName, Action handler)
		{
			Add(eventName, handler);
		}

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			Add(eventName, handler);
		}

		public void removeEventListener(string eventName, Action handler)
		{
			Remove(eventName, handler);
		}

		public void removeEventListener(string eventName, Action<CEvent> handler)
		{
			Remove(eventName, handler);
		}

		// Calls every listener of that name; a listener may remove itself while it runs.
		public void dispatch(string eventName, object data = null)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(eventName, out list))
			{
				return;
			}
			CEvent e = new CEvent(eventName, data, this);
			foreach (Delegate d in list.ToArray())
			{
				if (d is Action<CEvent>)
				{
					((Action<CEvent>)d)(e);
				}
				else
				{
					((Action)d)();
				}
			}
		}

		void Add(string eventName, Delegate handler)
		{
			if (!listeners.ContainsKey(eventName))
			{
				listeners[eventName] = new List<Delegate>();
			}
			listeners[eventName].Add(handler);
		}

		void Remove(string eventName, Delegate handler)
		{
			if (listeners.ContainsKey(eventName))
			{
				listeners[eventName].Remove(handler);
			}
		}
	}
}
