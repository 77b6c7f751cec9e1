/*
 * Gives each subclass T a single static Instance that is set in Awake and cleared in OnDestroy,
 * and throws if a second object of the same type wakes.
 */
using System;
using UnityEngine;
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T uniqueInstance;
    public static T Instance { get { return SingletonMonoBehaviour<T>.uniqueInstance; } }
    public static Boolean Exists { get; private set; }

    protected virtual void Awake()
    {
        // Only root objects are kept across scene loads; a child lives as long as its parent.
        if (this.transform.parent == null)
            DontDestroyOnLoad(this);
        if (SingletonMonoBehaviour<T>.uniqueInstance == null) // first instance
        {
            SingletonMonoBehaviour<T>.uniqueInstance = (T)this;
            SingletonMonoBehaviour<T>.Exists = true;
        }
        else if (SingletonMonoBehaviour<T>.uniqueInstance != this)
        {
            // A second instance throws instead of replacing the first, so Instance stays on the
            // first object that woke.
            throw new InvalidOperationException("Cannot have two instances of a SingletonMonoBehaviour : " + typeof(T) + ".");
        }
    }
    protected virtual void OnDestroy()
    {
        // Only the registered instance clears the static fields.
        if (SingletonMonoBehaviour<T>.uniqueInstance == this)
        {
            SingletonMonoBehaviour<T>.Exists = false;
            SingletonMonoBehaviour<T>.uniqueInstance = null;
        }
    }

    /// <summary>
    /// Returns the existing component of type S on this object, adding one only when none is found.
    /// </summary>
    protected S AddComponent<S>() where S : UnityEngine.Component
    {
        var component = GetComponent<S>();
        if (component == null)
        {
            component = gameObject.AddComponent<S>();
        }
       
        return component;
    }
}
