/*
 * A lazily created singleton that keeps one combined delegate per string event name. Listeners
 * subscribe with or without a typed argument, and SendEvent invokes whatever delegate is stored
 * under the name. The overloads without a name use the listener's method name as the key, so
 * adding and removing must use the same name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameCore
{
		public class EventManager
		{
			private Dictionary<string, Delegate> mDelegates = new Dictionary<string, Delegate> ();
			private static EventManager mInstance;
			public static EventManager Instance
			{
				get
				{
						if(mInstance == null)
							mInstance = new EventManager();
					return mInstance;
				}
			}

			public EventManager()
			{
			}

			/// <summary>
			/// A null arg throws. If the stored delegate is not an Action&lt;T&gt; of exactly this
			/// T, nothing is called and no error is raised.
			/// </summary>
			public void SendEvent<T> (string eventType, T arg)
			{
				if (arg == null) {
						throw new ArgumentNullException ("arg");
				}
				Delegate d = null;
				if (mDelegates.TryGetValue (eventType, out d)) {
						Action<T> action = d as Action<T>;
						if (action != null) {
								action (arg);
						}
				}
			}

		public void SendEvent(string eventType)
		{
			Delegate d = null;
			if (mDelegates.TryGetValue (eventType, out d)) {
				Action action = d as Action;
				if (action != null) {
					action ();
				}
			}
		}

			public void AddListener<T> (Action<T> listener)
			{
					// A lambda's method name is generated by the compiler, so it only matches a
					// later call passing the same delegate.
					string methodName = listener.Method.Name;
					AddListener<T> (methodName, listener);
			}

			public void AddListener<T> (string eventType, Action<T> listener)
			{
					Delegate d;
					if (mDelegates.TryGetValue (eventType, out d)) {
						// Delegate.Combine throws if the existing listeners have a different
						// delegate type.
						mDelegates [eventType] = Delegate.Combine (d, listener);
					} else {
						mDelegates [eventType] = listener;
					}
		}

		public void AddListener(Action listener)
		{
			string methodName = listener.Method.Name;
			AddListener(methodName, listener);
		}

		public void AddListener(string eventType, Action listener)
		{
			Delegate d;
			if (mDelegates.TryGetValue (eventType, out d)) {
				mDelegates [eventType] = Delegate.Combine (d, listener);
			} else {
				mDelegates [eventType] = listener;
			}
		}

			public void RemoveListener<T> (Action<T> listener)
			{
					string methodName = listener.Method.Name;
					RemoveListener<T> (methodName, listener);
			}

			public void RemoveListener<T> (string eventType, Action<T> listener)
			{
					Delegate d;
					if (mDelegates.TryGetValue (eventType, out d)) {
						Delegate currentDel = Delegate.Remove (d, listener);
							// Delegate.Remove returns null once the last listener is gone, so the
							// key is dropped rather than kept with a null value.
							if (currentDel == null) {
									mDelegates.Remove (eventType);
							} else {
									mDelegates [eventType] = currentDel;
							}
					}
		}

		public void RemoveListener(Action listener)
		{
			string methodName = listener.Method.Name;
			RemoveListener(methodName, listener);
		}

		public void RemoveListener(string eventType, Action listener)
		{
			Delegate d;
			if (mDelegates.TryGetValue (eventType, out d)) {
				Delegate currentDel = Delegate.Remove (d, listener);
				if (currentDel == null) {
					mDelegates.Remove (eventType);
				} else {
					mDelegates [eventType] = currentDel;
				}
			}
		}
		}
}
