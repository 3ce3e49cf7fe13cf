using System;
using System.Collections.Generic;

#region MESSENGER IMPLEMENTATION
/// <summary>
/// Messenger
/// <para>    Callback()          : FUNCTION: void FUNCTION()</para>
/// <para>    Callback&lt;T&gt;      : FUNCTION: void FUNCTION(T arg1)</para>
/// <para>    Callback&lt;T, U&gt;   : FUNCTION: void FUNCTION(T arg1, U arg2)</para>
/// <para>    Callback&lt;T, U, V&gt;: FUNCTION: void FUNCTION(T arg1, U arg2, V arg3)</para>
/// </summary>
static public partial class Messenger
{
    /// <summary>
    /// AddListener
    /// <para>Callback()          : FUNCTION: void FUNCTION()</para>
    /// </summary>
    static public void AddListener(string eventType, Callback handler)
    {
        // OnListenerAdding runs first, presumably so eventTable has an entry for the key;
        // otherwise the indexer read below would throw KeyNotFoundException.
        OnListenerAdding(eventType, handler);
        // Delegate + adds the handler to the chain. Adding the same handler twice makes it run
        // twice.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }
    /// <summary>
    /// RemoveListener
    /// <para>Callback()          : FUNCTION: void FUNCTION()</para>
    /// </summary>
    static public void RemoveListener(string eventType, Callback handler)
    {
        OnListenerRemoving(eventType, handler);
        // Delegate - removes the last matching occurrence. OnListenerRemoved then runs to handle a
        // key left empty.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback()          : FUNCTION: void FUNCTION()</para>
    /// </summary>
    static public void Broadcast(string eventType)
    {
        Broadcast(eventType, mode);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback()          : FUNCTION: void FUNCTION()</para>
    /// </summary>
    static public void Broadcast(string eventType, MessengerMode mode)
    {
        OnBroadcasting(eventType, mode);
        Delegate del;
        // A key that was never registered is silently ignored. OnBroadcasting receives the mode
        // and may act on a missing key first.
        if (eventTable.TryGetValue(eventType, out del))
        {
            // A key registered with a different argument list fails this cast and throws instead
            // of being skipped.
            Callback callback = del as Callback;
            if (callback != null)
            {
                // The handlers run synchronously in the order they were added. If one throws, the
                // ones after it do not run.
                callback();
            }
            else
            {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
/// <summary>
/// Messenger&lt;T&gt;
/// <para>Callback&lt;T&gt;      : FUNCTION: void FUNCTION(T arg1)</para>
/// </summary>
static public class Messenger<T>
{
    /// <summary>
    /// Every generic version shares one table with the non-generic Messenger, so each event name
    /// maps to one signature across all arities.
    /// </summary>
    static private Dictionary<string, Delegate> eventTable;
    static Messenger()
    {
        // The static constructor runs once per closed generic type, and each one takes the same
        // shared dictionary.
        eventTable = Messenger.eventTable;
    }
    /// <summary>
    /// AddListener
    /// <para>Callback&lt;T&gt;      : FUNCTION: void FUNCTION(T arg1)</para>
    /// </summary>
    static public void AddListener(string eventType, Callback<T> handler)
    {
        Messenger.OnListenerAdding(eventType, handler);
        // Casting the stored delegate to Callback<T> throws InvalidCastException if the name
        // already holds a different signature, unless OnListenerAdding rejects that case first.
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }
    /// <summary>
    /// RemoveListener
    /// <para>Callback&lt;T&gt;      : FUNCTION: void FUNCTION(T arg1)</para>
    /// </summary>
    static public void RemoveListener(string eventType, Callback<T> handler)
    {
        Messenger.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        Messenger.OnListenerRemoved(eventType);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback&lt;T&gt;      : FUNCTION: void FUNCTION(T arg1)</para>
    /// </summary>
    static public void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, Messenger.mode);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback&lt;T&gt;      : FUNCTION: void FUNCTION(T arg1)</para>
    /// </summary>
    static public void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        Messenger.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            // An exact type match is required. Callback<object> does not match a listener
            // registered as Callback<string>.
            Callback<T> callback = del as Callback<T>;
            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                throw Messenger.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
/// <summary>
/// Messenger&lt;T, U&gt;
/// <para>Callback&lt;T, U&gt;   : FUNCTION: void FUNCTION(T arg1, U arg2)</para>
/// </summary>
static public class Messenger<T, U>
{
    static private Dictionary<string, Delegate> eventTable;
    static Messenger()
    {
        eventTable = Messenger.eventTable;
    }
    /// <summary>
    /// AddListener
    /// <para>Callback&lt;T, U&gt;   : FUNCTION: void FUNCTION(T arg1, U arg2)</para>
    /// </summary>
    static public void AddListener(string eventType, Callback<T, U> handler)
    {
        Messenger.OnListenerAdding(eventType, handler);
        // Same shared table and cast rules as the one-argument version.
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }
    /// <summary>
    /// RemoveListener
    /// <para>Callback&lt;T, U&gt;   : FUNCTION: void FUNCTION(T arg1, U arg2)</para>
    /// </summary>
    static public void RemoveListener(string eventType, Callback<T, U> handler)
    {
        Messenger.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        Messenger.OnListenerRemoved(eventType);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback&lt;T, U&gt;   : FUNCTION: void FUNCTION(T arg1, U arg2)</para>
    /// </summary>
    static public void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, Messenger.mode);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback&lt;T, U&gt;   : FUNCTION: void FUNCTION(T arg1, U arg2)</para>
    /// </summary>
    static public void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        Messenger.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            // Both type arguments must match the registered signature exactly, or the broadcast
            // throws.
            Callback<T, U> callback = del as Callback<T, U>;
            if (callback != null)
            {
                callback(arg1, arg2);
            }
            else
            {
                throw Messenger.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
/// <summary>
/// Messenger&lt;T, U, V&gt;
/// <para>Callback&lt;T, U, V&gt;: FUNCTION: void FUNCTION(T arg1, U arg2, V arg3)</para>
/// </summary>
static public class Messenger<T, U, V>
{
    static private Dictionary<string, Delegate> eventTable;
    static Messenger()
    {
        eventTable = Messenger.eventTable;
    }
    /// <summary>
    /// AddListener
    /// <para>Callback&lt;T, U, V&gt;: FUNCTION: void FUNCTION(T arg1, U arg2, V arg3)</para>
    /// </summary>
    static public void AddListener(string eventType, Callback<T, U, V> handler)
    {
        Messenger.OnListenerAdding(eventType, handler);
        // Same shared table and cast rules as the other versions.
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }
    /// <summary>
    /// RemoveListener
    /// <para>Callback&lt;T, U, V&gt;: FUNCTION: void FUNCTION(T arg1, U arg2, V arg3)</para>
    /// </summary>
    static public void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        Messenger.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        Messenger.OnListenerRemoved(eventType);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback&lt;T, U, V&gt;: FUNCTION: void FUNCTION(T arg1, U arg2, V arg3)</para>
    /// </summary>
    static public void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, Messenger.mode);
    }
    /// <summary>
    /// Broadcast
    /// <para>Callback&lt;T, U, V&gt;: FUNCTION: void FUNCTION(T arg1, U arg2, V arg3)</para>
    /// </summary>
    static public void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        Messenger.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            // All three type arguments must match exactly. Unknown keys are skipped and mismatched
            // ones throw.
            Callback<T, U, V> callback = del as Callback<T, U, V>;
            if (callback != null)
            {
                callback(arg1, arg2, arg3);
            }
            else
            {
                throw Messenger.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
#endregion
