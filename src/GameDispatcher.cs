/*
 * Keeps one process-wide table from event name to the delegates registered under it, and calls
 * them when that name is dispatched. The AddEventListener and RemoveEventListener overloads only
 * fix the delegate type and pass it to Add or Remove. Each Dispatch overload takes a snapshot of
 * the listeners. A listener whose delegate type matches the dispatched argument types is called
 * directly; any other goes to Fallback, which uses reflection only when the parameter count
 * matches and every argument fits. Every call passes through Call, so a throwing listener is
 * logged and the rest still run. Listeners are called in the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide events by name. A listener gets a dispatch whose arguments fit its parameters; the
/// others registered under the same name are skipped.
/// </summary>
public static class GameDispatcher
{
    /// <summary>
    /// Maps each name to its listeners in the order they were added. The field is static, so it
    /// lasts for the whole run. A listener that is never removed keeps its delegate, and the object
    /// that delegate is bound to, referenced from here.
    /// </summary>
    private static readonly Dictionary<string, List<Delegate>> m_listeners = new Dictionary<string, List<Delegate>>();

    /// <summary>
    /// All these overloads store the delegate through Add, so one name can hold listeners of
    /// different argument types side by side. Which of them run depends on the Dispatch overload
    /// used.
    /// </summary>
    public static void AddEventListener(string eventType, EventCallback handler) { Add(eventType, handler); }
    public static void AddEventListener<T>(string eventType, EventCallback<T> handler) { Add(eventType, handler); }
    public static void AddEventListener<T1, T2>(string eventType, EventCallback<T1, T2> handler) { Add(eventType, handler); }
    public static void AddEventListener<T1, T2, T3>(string eventType, EventCallback<T1, T2, T3> handler) { Add(eventType, handler); }
    public static void AddEventListener<T1, T2, T3, T4>(string eventType, EventCallback<T1, T2, T3, T4> handler) { Add(eventType, handler); }
    public static void AddEventListener<T1, T2, T3, T4, T5>(string eventType, Action<T1, T2, T3, T4, T5> handler) { Add(eventType, handler); }

    /// <summary>
    /// Remove finds the delegate with Delegate equality, meaning the same method and the same
    /// target. Pass a delegate made from the same method and object that was added; a different
    /// method with the same body won't match and nothing is removed.
    /// </summary>
    public static void RemoveEventListener(string eventType, EventCallback handler) { Remove(eventType, handler); }
    public static void RemoveEventListener<T>(string eventType, EventCallback<T> handler) { Remove(eventType, handler); }
    public static void RemoveEventListener<T1, T2>(string eventType, EventCallback<T1, T2> handler) { Remove(eventType, handler); }
    public static void RemoveEventListener<T1, T2, T3>(string eventType, EventCallback<T1, T2, T3> handler) { Remove(eventType, handler); }
    public static void RemoveEventListener<T1, T2, T3, T4>(string eventType, EventCallback<T1, T2, T3, T4> handler) { Remove(eventType, handler); }
    public static void RemoveEventListener<T1, T2, T3, T4, T5>(string eventType, Action<T1, T2, T3, T4, T5> handler) { Remove(eventType, handler); }

    public static void Dispatch(string eventType)
    {
        // The loop runs over a copy. A listener that an earlier listener removes is still called
        // in this round, and one added during the round is first called on the next dispatch.
        foreach (Delegate d in Listeners(eventType))
        {
            // Only listeners added with the zero-argument overload match here. Every other
            // listener has at least one parameter, so Fallback skips it.
            EventCallback cb = d as EventCallback;
            if (cb != null)
                Call(eventType, () => cb());
            else
                Fallback(eventType, d);
        }
    }

    public static void Dispatch<T>(string eventType, T arg1)
    {
        foreach (Delegate d in Listeners(eventType))
        {
            // Example: with Dispatch<object>("e", "abc"), an EventCallback<object> listener is
            // called here. An EventCallback<string> listener fails this cast and goes to Fallback,
            // which accepts it because "abc" is a string.
            EventCallback<T> cb = d as EventCallback<T>;
            if (cb != null)
                Call(eventType, () => cb(arg1));
            else
                Fallback(eventType, d, arg1);
        }
    }

    public static void Dispatch<T1, T2>(string eventType, T1 arg1, T2 arg2)
    {
        foreach (Delegate d in Listeners(eventType))
        {
            EventCallback<T1, T2> cb = d as EventCallback<T1, T2>;
            if (cb != null)
                Call(eventType, () => cb(arg1, arg2));
            else
                Fallback(eventType, d, arg1, arg2);
        }
    }

    public static void Dispatch<T1, T2, T3>(string eventType, T1 arg1, T2 arg2, T3 arg3)
    {
        foreach (Delegate d in Listeners(eventType))
        {
            EventCallback<T1, T2, T3> cb = d as EventCallback<T1, T2, T3>;
            if (cb != null)
                Call(eventType, () => cb(arg1, arg2, arg3));
            else
                Fallback(eventType, d, arg1, arg2, arg3);
        }
    }

    public static void Dispatch<T1, T2, T3, T4>(string eventType, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
    {
        foreach (Delegate d in Listeners(eventType))
        {
            EventCallback<T1, T2, T3, T4> cb = d as EventCallback<T1, T2, T3, T4>;
            if (cb != null)
                Call(eventType, () => cb(arg1, arg2, arg3, arg4));
            else
                Fallback(eventType, d, arg1, arg2, arg3, arg4);
        }
    }

    public static void Dispatch<T1, T2, T3, T4, T5>(string eventType, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
    {
        foreach (Delegate d in Listeners(eventType))
        {
            // The five-argument form uses Action, whose type parameters are contravariant. This
            // cast therefore also succeeds for an Action whose parameters are reference types that
            // the dispatched reference types convert to.
            Action<T1, T2, T3, T4, T5> cb = d as Action<T1, T2, T3, T4, T5>;
            if (cb != null)
                Call(eventType, () => cb(arg1, arg2, arg3, arg4, arg5));
            else
                Fallback(eventType, d, arg1, arg2, arg3, arg4, arg5);
        }
    }

    /// <summary>
    /// Removes a listener whatever its argument types; BasePanel uses it to drop its own.
    /// </summary>
    internal static void RemoveListener(string eventType, Delegate handler)
    {
        Remove(eventType, handler);
    }

    private static void Add(string eventType, Delegate handler)
    {
        // A null name or handler is dropped without any log, so a later Dispatch finds nothing for
        // it.
        if (eventType == null || handler == null)
            return;
        List<Delegate> list;
        // The first listener for a name creates its list. Remove deletes the list again once it is
        // empty.
        if (!m_listeners.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            m_listeners.Add(eventType, list);
        }
        // Duplicates are kept. A handler added twice runs twice per dispatch and needs two
        // removals.
        list.Add(handler);
    }

    private static void Remove(string eventType, Delegate handler)
    {
        List<Delegate> list;
        // An unknown name, a null argument or a handler that was never added changes nothing and
        // raises no error.
        if (eventType == null || handler == null || !m_listeners.TryGetValue(eventType, out list))
            return;
        // Only one registration goes per call: the most recently added equal delegate. Earlier
        // copies stay registered and keep their order.
        int index = list.LastIndexOf(handler);
        if (index >= 0)
            list.RemoveAt(index);
        // Dropping empty lists keeps only names that still have listeners in the table.
        if (list.Count == 0)
            m_listeners.Remove(eventType);
    }

    /// <summary>
    /// A copy, so a listener may add or remove listeners while the event is dispatched.
    /// </summary>
    private static Delegate[] Listeners(string eventType)
    {
        List<Delegate> list;
        if (eventType == null || !m_listeners.TryGetValue(eventType, out list))
            return new Delegate[0];
        return list.ToArray();
    }

    /// <summary>
    /// A listener whose parameter types differ from the dispatched ones (a base class, an
    /// interface) still gets the call when every argument fits.
    /// </summary>
    private static void Fallback(string eventType, Delegate d, params object[] args)
    {
        // The parameters are read from the delegate's target method. The count must equal the
        // number of dispatched arguments; for example, a two-parameter listener under a name
        // dispatched with one argument is skipped silently.
        var ps = d.Method.GetParameters();
        if (ps.Length != args.Length)
            return;
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            // A null argument fits a reference type or a Nullable<T> parameter but not a plain
            // value type. A non-null one must be an instance of the parameter type. Example:
            // Dispatch<int>("e", 5) skips an EventCallback<long> listener, because a boxed int is
            // not a long, and no error is logged.
            if (args[i] == null ? (t.IsValueType && Nullable.GetUnderlyingType(t) == null) : !t.IsInstanceOfType(args[i]))
                return;
        }
        // DynamicInvoke wraps anything the listener throws in a TargetInvocationException, which
        // Call unwraps before logging.
        Call(eventType, () => d.DynamicInvoke(args));
    }

    /// <summary>
    /// One listener's exception is logged and the others still run, as with Unity's message calls.
    /// </summary>
    private static void Call(string eventType, Action call)
    {
        try
        {
            // Both the typed calls and the reflective Fallback calls run here, so no listener's
            // exception reaches the Dispatch loop.
            call();
        }
        catch (Exception e)
        {
            // The inner exception is logged when the exception is a reflection wrapper, so the log
            // shows the listener's own error and stack instead of the DynamicInvoke frame.
            Exception inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            Debug.LogError("GameDispatcher " + eventType + ": " + inner);
        }
    }
}
