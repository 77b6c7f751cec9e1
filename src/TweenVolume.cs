/*
 * Fades the volume of the AudioSource on its object: Begin(go, duration, targetVolume) tweens it from
 * its volume now to the target over the duration (see UITweener).
 */
using UnityEngine;

public class TweenVolume : UITweener
{
    private AudioSource source;
    private float from;
    private float to;

    public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
    {
        TweenVolume comp = Begin<TweenVolume>(go, duration);
        comp.source = go.GetComponent<AudioSource>();
        comp.from = comp.source.volume;
        comp.to = targetVolume;
        return comp;
    }

    protected override void Sample(float factor)
    {
        source.volume = Mathf.Lerp(from, to, factor);
    }
}
