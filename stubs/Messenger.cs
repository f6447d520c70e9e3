// Replacement of the Unify wiki "Advanced C# Messenger" listener table, written for this project.
// Its MonoBehaviour helper is src/MessengerHelper.cs and is not declared here. A broadcast with no
// listener does nothing (REQUIRE_LISTENER off); a listener of another signature is a Debug.LogError.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger
{
    /// <summary>Listeners by message name; each entry is one multicast Action of a single signature.</summary>
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    /// <summary>Message names whose listeners survive Cleanup.</summary>
    public static List<string> permanentMessages = new List<string>();

    public static void MarkAsPermanent(string eventType)
    {
        if (!permanentMessages.Contains(eventType)) permanentMessages.Add(eventType);
    }

    /// <summary>Drops every listener except the permanent messages' (MessengerHelper calls this on each level load).</summary>
    public static void Cleanup()
    {
        var drop = new List<string>();
        foreach (var kv in eventTable)
            if (!permanentMessages.Contains(kv.Key)) drop.Add(kv.Key);
        foreach (string key in drop) eventTable.Remove(key);
    }

    public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }
    public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }
    public static void AddListener<T, U>(string eventType, Action<T, U> handler) { Add(eventType, handler); }

    public static void RemoveListener(string eventType, Action handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(string eventType, Action<T> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U>(string eventType, Action<T, U> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType) { Listeners<Action>(eventType)?.Invoke(); }
    public static void Broadcast<T>(string eventType, T arg1) { Listeners<Action<T>>(eventType)?.Invoke(arg1); }
    public static void Broadcast<T, U>(string eventType, T arg1, U arg2) { Listeners<Action<T, U>>(eventType)?.Invoke(arg1, arg2); }

    static void Add(string eventType, Delegate handler)
    {
        eventTable.TryGetValue(eventType, out Delegate d);
        if (d != null && d.GetType() != handler.GetType())
        {
            Debug.LogError("Attempting to add listener with inconsistent signature for event type " + eventType
                + ". Current listeners have type " + d.GetType().Name + " and listener being added has type " + handler.GetType().Name);
            return;
        }
        eventTable[eventType] = Delegate.Combine(d, handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        if (!eventTable.TryGetValue(eventType, out Delegate d) || d == null)
        {
            Debug.LogError("Attempting to remove listener for event type " + eventType + " but it has no listeners.");
            return;
        }
        if (d.GetType() != handler.GetType())
        {
            Debug.LogError("Attempting to remove listener with inconsistent signature for event type " + eventType
                + ". Current listeners have type " + d.GetType().Name + " and listener being removed has type " + handler.GetType().Name);
            return;
        }
        d = Delegate.Remove(d, handler);
        if (d == null) eventTable.Remove(eventType); else eventTable[eventType] = d;
    }

    /// <summary>The listeners as <typeparamref name="D"/>, or null when there are none or their signature differs (logged).</summary>
    static D Listeners<D>(string eventType) where D : Delegate
    {
        if (!eventTable.TryGetValue(eventType, out Delegate d) || d == null) return null;
        if (d is D listeners) return listeners;
        Debug.LogError("Broadcasting message \"" + eventType + "\" but listeners have a different signature than the broadcaster. Listeners: "
            + d.GetType().Name + ", broadcast: " + typeof(D).Name);
        return null;
    }
}
