/*
 * Maps string event names to UnityEvents, so code can subscribe to, unsubscribe from and raise an
 * event by name without holding a reference to whoever raises or handles it. All three static
 * methods go through the lazily built singleton, so callers never construct it. An event is
 * created on its first subscription and stays in the dictionary for good.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager
{
    private readonly Dictionary<string, UnityEvent> eventDictionary;

    public static EventManager instance;

    private EventManager()
    {
        eventDictionary = new Dictionary<string, UnityEvent>();
    }

    public static EventManager Instance
    {
        get
        {
            // Builds the instance on first access, with no locking.
            return instance ?? (instance = new EventManager());
        }
    }

    public static void AddEventListener(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;

        // A name seen for the first time gets its own UnityEvent, which starts with this listener.
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            Instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void RemoveEventListener(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Raising a name that was never subscribed does nothing, and so does raising one whose
    /// listeners were all removed.
    /// </summary>
    public static void TriggerEvent(string eventName)
    {
        UnityEvent thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
