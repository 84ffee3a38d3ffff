using System;
using System.Collections.Generic;
using SquashEvents;

namespace SquashGenerics {
	/// <summary>
	/// Sends each event to the listeners registered for its exact type, inside the Raise call.
	/// </summary>
	public class EventRouter {

		public delegate void EventDelegate<T>(T e) where T : GameEvent;

		private static EventRouter instance;

		public static EventRouter Instance {
			get {
				if (instance == null) {
					instance = new EventRouter();
				}
				return instance;
			}
		}

		// One multicast delegate per event type. A delegate never changes once built, so a raise
		// runs the listeners registered when it started, even if they add or remove listeners.
		private Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

		public void AddListener<T>(EventDelegate<T> listener) where T : GameEvent {
			Delegate current;
			listeners.TryGetValue(typeof(T), out current);
			listeners[typeof(T)] = Delegate.Combine(current, listener);
		}

		/// <summary>
		/// Does nothing when the listener is not registered.
		/// </summary>
		public void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent {
			Delegate current;
			if (listeners.TryGetValue(typeof(T), out current)) {
				Delegate rest = Delegate.Remove(current, listener);
				if (rest == null) {
					listeners.Remove(typeof(T));
				} else {
					listeners[typeof(T)] = rest;
				}
			}
		}

		public void Raise<T>(T e) where T : GameEvent {
			Delegate current;
			if (listeners.TryGetValue(typeof(T), out current)) {
				((EventDelegate<T>)current)(e);
			}
		}

		/// <summary>
		/// Drops every listener.
		/// </summary>
		public void Reset() {
			listeners.Clear();
		}
	}
}
