/*
 * Turns the pointer events that reach an object into plain delegates that take the object: press
 * (OnPointerDownHandler), release (OnPointerUpHandler) and click (OnClick). Get finds the listener on
 * an object or adds one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate OnPointerDownHandler;
    public VoidDelegate OnPointerUpHandler;
    public VoidDelegate OnClick;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointerDownHandler != null)
        {
            OnPointerDownHandler(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnPointerUpHandler != null)
        {
            OnPointerUpHandler(gameObject);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick(gameObject);
        }
    }
}
