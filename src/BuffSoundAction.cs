/*
 * Plays a buff sound either as soon as the buff really begins (AUTO) or each time a dispatcher
 * event names the attacher's id. Listeners added in OnRealBegin for event triggers are removed in
 * OnBuffRemoved, which also releases any looping sound still held.
 */
using UnityEngine;

public class BuffSoundAction : BuffAction
{
    [XMLProperty("triggerType")]
    public BuffSoundTriggerType triggerType;

    [XMLProperty("eventType")]
    public string eventType;

    [XMLProperty("sound")]
    public string sound;

    [XMLProperty("loop")]
    public bool loop;

    [XMLProperty("onlySelf")]
    public bool onlySelf;

    [XMLProperty("downOtherSoundVolume")]
    public bool downOtherSoundVolume;

    /// <summary>
    /// Handle of a looping sound played on the attacher; non-looping handles are not kept.
    /// </summary>
    protected SoundAudio audio;
    /// <summary>
    /// Same as audio, but for sounds played through SoundManager for the local role only.
    /// </summary>
    protected SoundAudio uiAudio;

    protected string eventName;
    /// <summary>
    /// Non-null only when eventType carried a parameter; it tells OnBuffRemoved which listener
    /// overload to remove.
    /// </summary>
    protected string eventParam;

    public override BuffAction Clone()
    {
        BuffSoundAction action = new BuffSoundAction();
        action.triggerType = this.triggerType;
        action.eventType = this.eventType;
        action.sound = this.sound;
        action.loop = this.loop;
        action.onlySelf = this.onlySelf;
        action.downOtherSoundVolume = this.downOtherSoundVolume;

        return base.Clone(action);
    }

    protected override void OnRealBegin()
    {
        base.OnRealBegin();

        // Cleared on each begin, so a parameterless event never keeps an old parameter.
        eventParam = null;

        if (triggerType == BuffSoundTriggerType.AUTO)
        {
            PlaySound();
        }
        else
        {
            // "name,param" registers a two-argument listener filtered by param; any other number
            // of parts, such as "a,b,c", uses the whole string as the event name.
            string[] eventSplits = eventType.Split(',');
            if (eventSplits != null && eventSplits.Length == 2)
            {
                eventName = eventSplits[0];
                eventParam = eventSplits[1];

                // 扩展参数事件
                GameDispatcher.AddEventListener<string, string>(eventName, OnParamEventTrigger);
            }
            else
            {
                eventName = eventType;
                GameDispatcher.AddEventListener<string>(eventName, OnEventTrigger);
            }
        }
    }

    protected void OnEventTrigger(string strAgr)
    {
        // The event argument is a decimal unit id; uint.Parse throws on anything else.
        if (uint.Parse(strAgr) == buff.attacher.id)
        {
            PlaySound();
        }
    }

    protected void OnParamEventTrigger(string strAgr, string param)
    {
        if (uint.Parse(strAgr) == buff.attacher.id)
        {
            if (eventParam == param)
            {
                PlaySound();
            }
        }
    }

    protected void PlaySound()
    {
        // onlySelf plays through SoundManager, and only when the attacher is the local role.
        if (onlySelf)
        {
            if (buff.attacher.id != Singleton<Global>.Instance.role.id)
            {
                return;
            }

            // Releasing the previous handle keeps repeated triggers from stacking loops.
            if (uiAudio != null)
            {
                uiAudio.Release();
            }
            uiAudio = SoundManager.Instance.PlaySound(sound, loop);
            if (downOtherSoundVolume)
            {
                SoundManager.Instance.mainSoundAudio = uiAudio;
            }

            // A one-shot handle is dropped here, so only looping sounds are released on removal.
            if (!loop)
            {
                uiAudio = null;
            }
        }
        else
        {
            if (audio != null)
            {
                audio.Release();
            }
            audio = buff.attacher.PlaySound(sound, loop);
            if (downOtherSoundVolume)
            {
                SoundManager.Instance.mainSoundAudio = audio;
            }

            if (!loop)
            {
                audio = null;
            }
        }
    }

    public override void OnBuffRemoved(bool forceRemoveBuff)
    {
        base.OnBuffRemoved(forceRemoveBuff);

        if (audio != null)
        {
            audio.Release();
            audio = null;
        }

        if (uiAudio != null)
        {
            uiAudio.Release();
            uiAudio = null;
        }

        // Removes the listener with the same signature it was added with.
        if (triggerType == BuffSoundTriggerType.EVENT)
        {
            if (eventParam != null)
            {
                GameDispatcher.RemoveEventListener<string, string>(eventName, OnParamEventTrigger);
            }
            else
            {
                GameDispatcher.RemoveEventListener<string>(eventName, OnEventTrigger);
            }
        }
    }
}
