/*
 * Keeps one multicast delegate per event name in a Hashtable, with overloads for callbacks taking
 * zero to five arguments. Add combines a listener into the stored delegate and Remove takes it out
 * again. Dispatch casts the entry to the delegate type that matches its own argument count,
 * invokes it, and wraps any listener failure in a new exception that names the event. The argument
 * count and types used to add, remove and dispatch an event must match, because each overload sees
 * only entries of its own delegate type.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EventDispatcher
{
    /// <summary>
    /// Maps each event name to a combined delegate; a missing name reads as null.
    /// </summary>
    private Hashtable mEventListeners = new Hashtable();

    public void AddEventListener(string type, EventCallback listener)
    {
        // If the name holds a delegate of another signature, the cast gives null and the new
        // listener replaces that entry.
        EventCallback d = mEventListeners[type] as EventCallback;
        // Delegate equality compares whole invocation lists, so the listener is skipped only when
        // it is already the sole subscriber; alongside other listeners it is added again.
        if (!(d == null) && d == listener)
        {
            return;
        }

        // Adding to null yields the listener itself, which is how a first subscriber starts the
        // entry.
        d += listener;
        mEventListeners[type] = d;
    }

    /// <summary>
    /// Follows the same rule as the parameterless overload: a different delegate type under the
    /// name is replaced, and a listener that is already alone is not added twice.
    /// </summary>
    public void AddEventListener<T1>(string type, EventCallback<T1> listener)
    {
        EventCallback<T1> d = mEventListeners[type] as EventCallback<T1>;
        if (!(d == null) && d == listener)
        {
            return;
        }

        d += listener;
        mEventListeners[type] = d;
    }

    public void AddEventListener<T1, T2>(string type, EventCallback<T1, T2> listener)
    {
        EventCallback<T1, T2> d = mEventListeners[type] as EventCallback<T1, T2>;
        if (!(d == null) && d == listener)
        {
            return;
        }

        d += listener;
        mEventListeners[type] = d;
    }

    public void AddEventListener<T1,T2,T3>(string type, EventCallback<T1,T2,T3> listener)
    {
        EventCallback<T1, T2, T3> d = mEventListeners[type] as EventCallback<T1, T2, T3>;
        if (!(d == null) && d == listener)
        {
            return;
        }

        d += listener;
        mEventListeners[type] = d;
    }

    public void AddEventListener<T1,T2,T3,T4>(string type, EventCallback<T1,T2,T3,T4> listener)
    {
        EventCallback<T1, T2, T3, T4> d = mEventListeners[type] as EventCallback<T1, T2, T3, T4>;
        if (!(d == null) && d == listener)
        {
            return;
        }

        d += listener;
        mEventListeners[type] = d;
    }

    public void AddEventListener<T1, T2, T3, T4, T5>(string type, EventCallback<T1, T2, T3, T4, T5> listener)
    {
        EventCallback<T1, T2, T3, T4, T5> d = mEventListeners[type] as EventCallback<T1, T2, T3, T4, T5>;
        if (!(d == null) && d == listener)
        {
            return;
        }

        d += listener;
        mEventListeners[type] = d;
    }

    #region Remove EventListeners
    public void RemoveEventListener(string type, EventCallback listener)
    {
        DeleteEventListener(type, listener);
    }

    public void RemoveEventListener<T1>(string type, EventCallback<T1> listener)
    {
        DeleteEventListener(type, listener);
    }

    public void RemoveEventListener<T1, T2>(string type, EventCallback<T1, T2> listener)
    {
        DeleteEventListener(type, listener);
    }

    public void RemoveEventListener<T1,T2,T3>(string type, EventCallback<T1,T2,T3> listener)
    {
        DeleteEventListener(type, listener);
    }

    public void RemoveEventListener<T1, T2, T3, T4>(string type, EventCallback<T1, T2, T3, T4> listener)
    {
        DeleteEventListener(type, listener);
    }

    public void RemoveEventListener<T1, T2, T3, T4, T5>(string type, EventCallback<T1, T2, T3, T4, T5> listener)
    {
        DeleteEventListener(type, listener);
    }

    /// <summary>
    /// Takes the plain Delegate type, so one body serves every Remove overload.
    /// </summary>
    private void DeleteEventListener(string eventType, Delegate listener)
    {
        if (mEventListeners != null)
        {
            if (eventType != null)
            {
                Delegate d = mEventListeners[eventType] as Delegate;
                if (d != null)
                {
                    // Delegate.Remove drops the last matching occurrence and returns null once
                    // none remain. The name then stays mapped to null, which HasEventListener
                    // reports as false.
                    d = Delegate.Remove(d, listener);
                }

                mEventListeners[eventType] = d;
            }
        }
    }

    public void RemoveEventListeners(string type = null)
    {
        // Giving a name removes just that entry; passing no name drops the whole table.
        if (type != null && mEventListeners != null)
        {
            mEventListeners.Remove(type);
        }
        else
        {
            mEventListeners = new Hashtable();
        }
    }

    #endregion

    #region Dispatch Events
    public void Dispatch(string type)
    {
        // An entry added with a different argument count does not cast here, so nothing is called.
        EventCallback d = mEventListeners[type] as EventCallback;
        if(d != null)
        {
            try
            {
                // Listeners run in the order they were added. One that throws stops the rest of
                // the chain, and the wrapper keeps the original as its inner exception.
                d();
            }
            catch (Exception e)
            {
                throw new Exception("Error dispatching event " + type + ": " + e.Message + " " + e.StackTrace, e);
            }
        }
    }

    public void Dispatch<T1>(string type, T1 t1)
    {
        // Each generic overload follows the same pattern with its own argument count; T1 must
        // match the type given when the listener was added.
        EventCallback<T1> d = mEventListeners[type] as EventCallback<T1>;
        if (d != null)
        {
            try
            {
                d(t1);
            }
            catch (Exception e)
            {
                throw new Exception("Error dispatching event " + type + ": " + e.Message + " " + e.StackTrace, e);
            }
        }
    }

    public void Dispatch<T1, T2>(string type, T1 t1, T2 t2)
    {
        EventCallback<T1, T2> d = mEventListeners[type] as EventCallback<T1, T2>;
        if (d != null)
        {
            try
            {
                d(t1, t2);
            }
            catch (Exception e)
            {
                throw new Exception("Error dispatching event " + type + ": " + e.Message + " " + e.StackTrace, e);
            }
        }
    }

    public void Dispatch<T1, T2, T3>(string type, T1 t1, T2 t2, T3 t3)
    {
        EventCallback<T1, T2, T3> d = mEventListeners[type] as EventCallback<T1, T2, T3>;
        if (d != null)
        {
            try
            {
                d(t1, t2, t3);
            }
            catch (Exception e)
            {
                throw new Exception("Error dispatching event " + type + ": " + e.Message + " " + e.StackTrace, e);
            }
        }
    }

    public void Dispatch<T1, T2, T3, T4>(string type, T1 t1, T2 t2, T3 t3, T4 t4)
    {
        EventCallback<T1, T2, T3, T4> d = mEventListeners[type] as EventCallback<T1, T2, T3, T4>;
        if (d != null)
        {
            try
            {
                d(t1, t2, t3, t4);
            }
            catch (Exception e)
            {
                throw new Exception("Error dispatching event " + type + ": " + e.Message + " " + e.StackTrace, e);
            }
        }
    }

    public void Dispatch<T1, T2, T3, T4, T5>(string type, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5)
    {
        EventCallback<T1, T2, T3, T4, T5> d = mEventListeners[type] as EventCallback<T1, T2, T3, T4, T5>;
        if (d != null)
        {
            try
            {
                d(t1, t2, t3, t4, t5);
            }
            catch (Exception e)
            {
                throw new Exception("Error dispatching event " + type + ": " + e.Message + " " + e.StackTrace, e);
            }
        }
    }

    #endregion

    #region Query EventListener

    public bool HasEventListener(string type)
    {
        Delegate d = null;
        // Any delegate type counts, so this answers for listeners of every argument count.
        if (mEventListeners.ContainsKey(type))
        {
            d = mEventListeners[type] as Delegate;
        }
        return !(d == null);
    }

    #endregion


}
