/*
 * String-keyed event hub: listeners are stored as one combined delegate per event name in
 * eventTable, and broadcasts look that delegate up and invoke it with typed arguments. Adding
 * requires every listener for a name to have the same delegate type, so a lookup can be cast back
 * to the right Callback. Removing the last handler deletes the key. In REQUIRE_LISTENER mode,
 * broadcasting an unknown name throws. When logAllMessages is set, broadcasts are counted, and the
 * counts are dumped once per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public delegate void Callback();

public delegate void Callback<T>(T arg1);

public delegate void Callback<T, U>(T arg1, U arg2);

public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public enum MessengerMode
{
	DONT_REQUIRE_LISTENER = 0,
	REQUIRE_LISTENER = 1
}

static public partial class Messenger
{
	/// <summary>
	/// Global switch: with REQUIRE_LISTENER, OnBroadcasting throws for event names that have no
	/// entry.
	/// </summary>
	public static MessengerMode mode = MessengerMode.DONT_REQUIRE_LISTENER;

    /// <summary>
    /// Turns on the per-frame broadcast counting in LogBroadcastMessage.
    /// </summary>
    static public bool logAllMessages = false;

	/// <summary>
	/// One entry per event name, holding a multicast delegate of a single Callback type. Keys exist
	/// only while they have listeners, or briefly with a null value during an add.
	/// </summary>
	static public Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	static public void AddListener<T>(string eventType, Callback<T> handler)
	{
		OnListenerAdding(eventType, handler);
		// OnListenerAdding has already created the key and checked the type, so the cast succeeds;
		// casting a null entry yields null, and null plus handler is just the handler.
		eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
	}

	static public void AddListener<T, U>(string eventType, Callback<T, U> handler)
	{
		OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
	}
	
	static public void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler)
	{
		OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
	}
	
	static public void RemoveListener<T>(string eventType, Callback<T> handler)
	{
		OnListenerRemoving(eventType, handler);
		// Subtracting the only handler yields null, which OnListenerRemoved then turns into
		// removal of the key.
		eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
		OnListenerRemoved(eventType);
	}

	static public void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
	{
		OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
		OnListenerRemoved(eventType);
	}
	
	static public void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler)
	{
		OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
		OnListenerRemoved(eventType);
	}

	static public void Broadcast<T>(string eventType, T arg1)
	{
		OnBroadcasting(eventType, mode);
		
		Delegate d;
		// With no entry the broadcast does nothing; OnBroadcasting has already thrown if the mode
		// requires a listener.
		if (eventTable.TryGetValue(eventType, out d))
		{
			// The as-cast yields null when the stored delegate has a different signature, for
			// example Callback<int> stored and Callback<string> broadcast.
			Callback<T> callback = d as Callback<T>;
			
			if (callback != null)
			{
				callback(arg1);
			}
			else
			{
				throw CreateBroadcastSignatureException(eventType);
			}
		}

        // Logged even when nothing was listening.
        LogBroadcastMessage(eventType);
	}

	static public void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		OnBroadcasting(eventType, mode);
		
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback<T, U> callback = d as Callback<T, U>;
			
			if (callback != null)
			{
				callback(arg1, arg2);
			}
			else
			{
				throw CreateBroadcastSignatureException(eventType);
			}
		}

        LogBroadcastMessage(eventType);
	}

	static public void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
	{
		OnBroadcasting(eventType, mode);
		
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback<T, U, V> callback = d as Callback<T, U, V>;
			
			if (callback != null)
			{
				callback(arg1, arg2, arg3);
			}
			else
			{
				throw CreateBroadcastSignatureException(eventType);
			}
		}

        LogBroadcastMessage(eventType);
	}
	
	/// <summary>
	/// Creates a null entry for a new name so that the callers can index it directly. It throws if
	/// existing listeners have a different delegate type from the one being added.
	/// </summary>
	static public void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
	{
		if (!eventTable.ContainsKey(eventType))
		{
			eventTable.Add(eventType, null);
		}
		
		Delegate d = eventTable[eventType];
		if (d != null && d.GetType() != listenerBeingAdded.GetType())
		{
			throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
		}
	}
		
	/// <summary>
	/// Fails loudly on an unknown name, a null entry, or a delegate type that differs from the
	/// stored one. Removing a handler that was never added passes these checks and leaves the entry
	/// unchanged.
	/// </summary>
	static public void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
	{
		if (eventTable.ContainsKey(eventType))
		{
			Delegate d = eventTable[eventType];
		
			if (d == null)
			{
				throw new ListenerException(string.Format("Attempting to remove listener with for event type \"{0}\" but current listener is null.", eventType));
			}
			else if (d.GetType() != listenerBeingRemoved.GetType())
			{
				throw new ListenerException(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
			}
		}
		else
		{
			throw new ListenerException(string.Format("Attempting to remove listener for type \"{0}\" but Messenger doesn't know about this event type.", eventType));
		}
	}

	/// <summary>
	/// Keeps eventTable free of null values, so ContainsKey in OnBroadcasting means at least one
	/// listener.
	/// </summary>
	static public void OnListenerRemoved(string eventType)
	{
		if (eventTable[eventType] == null)
		{
            eventTable.Remove(eventType);
		}
	}

	/// <summary>
	/// Takes the mode as a parameter, but the broadcasters always pass the static mode field.
	/// </summary>
	static public void OnBroadcasting(string eventType, MessengerMode mode)
	{
		if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
		{
			throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found. Try marking the message with Messenger.MarkAsPermanent.", eventType));
		}
	}

	/// <summary>
	/// Built here and thrown by the Broadcast overloads when the cast to the caller's Callback type
	/// fails.
	/// </summary>
	static public BroadcastException CreateBroadcastSignatureException(string eventType)
	{
		return new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
	}
	
	public class BroadcastException : Exception
	{
		public BroadcastException(string msg)
			: base(msg)
		{
		}
	}
	
	public class ListenerException : Exception
	{
		public ListenerException(string msg)
			: base(msg)
		{
		}
	}

    #region Broadcast Message Logging

    /// <summary>
    /// Time of the previous logged broadcast, in realtimeSinceStartup seconds.
    /// </summary>
    private static float lastTimestamp = 0;
    /// <summary>
    /// Broadcast counts per event name since the last dump.
    /// </summary>
    private static readonly Dictionary<string, int> messageCounts = new Dictionary<string, int>(50);

    private static void LogBroadcastMessage(string eventType)
    {
        if (!logAllMessages)
            return;

        if (messageCounts.ContainsKey(eventType))
        {
            // These two events are counted once and then not incremented, so frequent scroll
            // messages do not swamp the counts.
            if (eventType != "scrollStartCheck" && eventType != "scrollDrag")
                messageCounts[eventType]++;
        }
        else
            messageCounts.Add(eventType, 1);

        // Dumps when more than one frame's deltaTime has passed since the previous broadcast. For
        // example, last 10.00, deltaTime 0.016 and now 10.02 gives 10.016 < 10.02, so the counts
        // are dumped. The count added just before is included and then cleared.
        float nextTimestamp = lastTimestamp + Time.deltaTime;
        if (nextTimestamp < Time.realtimeSinceStartup)
        {
            Debug.LogWarning("Broadcasted event messages last frame: " +
                MessageBuilder.ToString(messageCounts));
            messageCounts.Clear();
        }

        lastTimestamp = Time.realtimeSinceStartup;
    }
    #endregion
}
