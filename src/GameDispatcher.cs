/*
 * The game-wide event hub: static Add, Remove and Dispatch calls that all go to one shared
 * EventDispatcher, so any screen, controller or data manager can raise an event by name and every
 * listener registered under that name with the same argument types hears it. The rules are those
 * of EventDispatcher: the argument count and types used to add, remove and dispatch must match.
 */
public class GameDispatcher
{
    private static EventDispatcher mDispatcher = new EventDispatcher();

    public static void AddEventListener(string type, EventCallback listener)
    {
        mDispatcher.AddEventListener(type, listener);
    }

    public static void AddEventListener<T1>(string type, EventCallback<T1> listener)
    {
        mDispatcher.AddEventListener(type, listener);
    }

    public static void AddEventListener<T1, T2>(string type, EventCallback<T1, T2> listener)
    {
        mDispatcher.AddEventListener(type, listener);
    }

    public static void AddEventListener<T1, T2, T3>(string type, EventCallback<T1, T2, T3> listener)
    {
        mDispatcher.AddEventListener(type, listener);
    }

    public static void RemoveEventListener(string type, EventCallback listener)
    {
        mDispatcher.RemoveEventListener(type, listener);
    }

    public static void RemoveEventListener<T1>(string type, EventCallback<T1> listener)
    {
        mDispatcher.RemoveEventListener(type, listener);
    }

    public static void RemoveEventListener<T1, T2>(string type, EventCallback<T1, T2> listener)
    {
        mDispatcher.RemoveEventListener(type, listener);
    }

    public static void RemoveEventListener<T1, T2, T3>(string type, EventCallback<T1, T2, T3> listener)
    {
        mDispatcher.RemoveEventListener(type, listener);
    }

    public static void Dispatch(string type)
    {
        mDispatcher.Dispatch(type);
    }

    public static void Dispatch<T1>(string type, T1 t1)
    {
        mDispatcher.Dispatch(type, t1);
    }

    public static void Dispatch<T1, T2>(string type, T1 t1, T2 t2)
    {
        mDispatcher.Dispatch(type, t1, t2);
    }

    public static void Dispatch<T1, T2, T3>(string type, T1 t1, T2 t2, T3 t3)
    {
        mDispatcher.Dispatch(type, t1, t2, t3);
    }
}
