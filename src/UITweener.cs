/*
 * The base of the tweens: once begun, it moves its value from the start to the end over the duration,
 * a step each frame on the unscaled clock, then stops and, when callWhenFinished names a method,
 * sends that message (with the tween) to eventReceiver. Beginning a tween again on the same object
 * restarts it and clears what it was to call.
 */
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public string callWhenFinished;
    public GameObject eventReceiver;

    private float duration;
    private float elapsed;

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.elapsed = 0f;
        comp.callWhenFinished = null;
        comp.eventReceiver = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>Sets the value for a point of the tween, from 0 (start) to 1 (end).</summary>
    protected abstract void Sample(float factor);

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float factor = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Sample(factor);
        if (factor >= 1f)
        {
            // Disabled first, so that the finishing call may begin the tween again.
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
