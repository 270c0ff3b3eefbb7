/*
 * Scene-wide event bus keyed by name. For each name, the listeners, which take a sender and an
 * argument, share one UnityEvent that is created on the first AddListener. Awake sets Instance and
 * the dictionary, so it must run before any other component calls in.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class EventCtrl : MonoBehaviour
{
	private class MyEvent : UnityEvent<object, object>
	{
	}
	public static EventCtrl Instance {
		get;
		private set;
	}

	private Dictionary<string, MyEvent> eventDictionary;

	// Use this for initialization
	void Awake()
	{
		Instance = this;

		eventDictionary = new Dictionary<string, MyEvent>();
	}

	public void AddListener(string eventName, UnityAction<object, object> listener)
	{
		MyEvent eventCallback = null;
		// A name with no entry leaves eventCallback null, so a new event is created and stored.
		eventDictionary.TryGetValue(eventName, out eventCallback);
		if (eventCallback == null) {

			eventCallback = new MyEvent();
			eventCallback.AddListener(listener);

			eventDictionary.Add(eventName, eventCallback);
		} else {
			eventCallback.AddListener(listener);
		}
	}

	public void RemoveListener(string eventName, UnityAction<object, object> listener)
	{
		MyEvent eventCallback = null;
		eventDictionary.TryGetValue(eventName, out eventCallback);
		// Removing from a name that was never registered does nothing.
		if (eventCallback != null) {
			eventCallback.RemoveListener(listener);
		}
	}

	public void TriggerEvent(string eventName, object sender = null, object arg = null)
	{
		MyEvent eventCallback = null;
		eventDictionary.TryGetValue(eventName, out eventCallback);
		// Triggering a name with no listeners does nothing.
		if (eventCallback != null) {

			eventCallback.Invoke(sender, arg);
		} 
	}
}
