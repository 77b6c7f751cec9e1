/*
 * Handles chat voice for the game: playing received voice clips or AMR bytes, playing a queue of
 * channel voice messages, and relaying speech-input callbacks from the platform SDK to the chat
 * UI. Both play methods do nothing while mPlayingVoice is set, so they cannot overlap.
 * OnPlayVoiceFinish clears that flag and dequeues the next channel message, but only when the user
 * is not recording and the game scene is in play; if the scene is not in play, the queue is
 * cleared instead. StartVoiceInput stores the UI callbacks, pauses other audio and marks talking.
 * The SDK result, error and failed handlers clear talking and then resume the queue.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatVoiceMgr : Singleton<ChatVoiceMgr>
{
    /// <summary>
    /// PlayVoice reuses one file in this directory for every playback, so only the latest voice is
    /// on disk.
    /// </summary>
    public readonly string PLAY_VOICE_DIC = Application.persistentDataPath + "/voice/";
    public readonly string PLAY_VOICE_FILE_NAME = "playvoice.amr";
    private bool mIsTalkIng;
    private float mTalkStartTime;
    private float mTalkEndTime;
    private bool mPlayingVoice;
    public OnVoiceTalkEnd onVoiceTalkEnd;
    public OnVoiceTalkError onVoiceTalkError;
    public OnVoiceTalkFailed onVoiceTalkFailed;
    public OnVoiceTalkFinish onVoiceTalkFinish;
    public OnVoiceTalkStart onVoiceTalkStart;
    public OnVoiceVolumnChange onVoiceVolumnChange;
    private string mVoiceId;

    /// <summary>
    /// Channel messages waiting to play; OnPlayVoiceFinish and the failed-download branch of
    /// PlayVoiceInChannel each take one at a time.
    /// </summary>
    public Queue<m_chat_msg_toc> voices = new Queue<m_chat_msg_toc>();

    /// <summary>
    /// Seconds between the last two isTalking changes, e.g. set true at 10.0 and false at 13.5
    /// gives 3.5; only meaningful after talking has ended.
    /// </summary>
    public float talkTime =>
        (this.mTalkEndTime - this.mTalkStartTime);

    public bool isTalking
    {
        get =>
            this.mIsTalkIng;
        // Uses realtimeSinceStartup, so the timing ignores Time.timeScale.
        set
        {
            this.mIsTalkIng = value;
            if (this.mIsTalkIng)
            {
                this.mTalkStartTime = Time.realtimeSinceStartup;
            }
            else
            {
                this.mTalkEndTime = Time.realtimeSinceStartup;
            }
        }
    }

    public bool playingVoice =>
        this.mPlayingVoice;

    public string voiceId =>
        this.mVoiceId;

    public void CommonPlayVoice(AudioClip audioClip, string voice_id, bool dispatchEvent)
    {
        if (!this.playingVoice)
        {
            // Without dispatchEvent, mVoiceId keeps whatever id DonwloadVoice last stored.
            if (dispatchEvent)
            {
                this.mVoiceId = voice_id;
                GameDispatcher.Dispatch<string>("PLAY_VOICE", voice_id);
            }
            this.mPlayingVoice = true;
            // Boosts the setting by 1.3 and caps it at 1, e.g. 0.6 gives 0.78 and 0.8 gives 1.04,
            // which is capped to 1.
            float num = GameSettings.voice_volume * 1.3f;
            SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(audioClip, (num <= 1f) ? num : 1f, new SoundManager.OnPlayVoiceEnd(this.OnPlayVoiceFinish));
        }
    }

    /// <summary>
    /// Both overloads differ only in callback type; they store the id so the later PLAY_VOICE_END
    /// names this voice.
    /// </summary>
    public void DonwloadVoice(string voice_id, HttpHelper.DownloadVoiceDelegate callback)
    {
        this.mVoiceId = voice_id;
        SingletonMonoBehaviour<HttpHelper>.Instance.DownloadVoice(voice_id, callback);
    }

    public void DonwloadVoice(string voice_id, HttpHelper.DownloadAmrDelegate callback)
    {
        this.mVoiceId = voice_id;
        SingletonMonoBehaviour<HttpHelper>.Instance.DownloadVoice(voice_id, callback);
    }

    public void OnPlayVoiceFinish()
    {
        // Sent before the queue is checked and carries mVoiceId, the id of the voice that just
        // ended.
        GameDispatcher.Dispatch<string>("PLAY_VOICE_END", this.mVoiceId);
        // Cleared before dequeuing so PlayVoiceInChannel's playing check passes.
        this.mPlayingVoice = false;
        if (!this.isTalking && (this.voices.Count > 0))
        {
            if (Singleton<GameScene>.Instance.IsGameing())
            {
                this.PlayVoiceInChannel(this.voices.Dequeue());
            }
            else
            {
                this.voices.Clear();
            }
        }
    }

    public void PlayVoice(byte[] voice, string voice_id, bool dispatchEvent)
    {
        if (!this.playingVoice)
        {
            if (dispatchEvent)
            {
                this.mVoiceId = voice_id;
                GameDispatcher.Dispatch<string>("PLAY_VOICE", voice_id);
            }
            this.mPlayingVoice = true;
            // The old file is removed and the directory created if missing before the new bytes
            // are written.
            FileTools.DeleteFile(this.PLAY_VOICE_DIC + this.PLAY_VOICE_FILE_NAME);
            FileTools.CreateDirectory(this.PLAY_VOICE_DIC);
            FileTools.CreateFile(this.PLAY_VOICE_DIC + this.PLAY_VOICE_FILE_NAME, voice);
            FNSdk.current.PlayAmr(this.PLAY_VOICE_DIC + this.PLAY_VOICE_FILE_NAME, 100f);
        }
    }

    /// <summary>
    /// Same effect as OnPlayVoiceFinish.
    /// </summary>
    public void PlayVoiceFinish()
    {
        this.OnPlayVoiceFinish();
    }

    public void PlayVoiceInChannel(m_chat_msg_toc msgItem)
    {
        if (!GameSettings.voice_enable)
        {
            // With voice disabled, every queued message is dropped instead of played.
            GLogger.Log("语音已经被禁止播放");
            this.voices.Clear();
        }
        else if (!this.mPlayingVoice && (msgItem != null) && (msgItem.msg.msg.voices.Count > 0))
        {
            // On success this plays the first voice silently and, for message id 6 or 7,
            // dispatches a map or ally event with the sender and text; on failure it moves on to
            // the next queued message if idle, so a failed download does not stall the queue.
            HttpHelper.DownloadAmrDelegate callback = delegate (bool success, byte[] voice)
            {
                if ((success && (msgItem != null)) && (msgItem.msg.msg.voices.Count > 0))
                {
                    // false keeps mVoiceId as the id DonwloadVoice set, so no PLAY_VOICE event is
                    // sent for channel playback.
                    this.PlayVoice(voice, msgItem.msg.msg.voices[0].id, false);
                    if (msgItem.id == 6)
                    {
                        GameDispatcher.Dispatch<p_chat_role, string>("PLAY_VOICE_IN_MAP", msgItem.msg.sender, msgItem.msg.msg.msg);
                    }
                    if (msgItem.id == 7)
                    {
                        GameDispatcher.Dispatch<p_chat_role, string>("PLAY_VOICE_IN_ALLY", msgItem.msg.sender, msgItem.msg.msg.msg);
                    }
                }
                else if (!this.mPlayingVoice && !this.isTalking && (this.voices.Count > 0) && Singleton<GameScene>.Instance.IsGameing())
                {
                    this.PlayVoiceInChannel(this.voices.Dequeue());
                }
            };
            // Only the first voice entry of a message is downloaded.
            this.DonwloadVoice(msgItem.msg.msg.voices[0].id, callback);
        }
    }

    public void StartVoiceInput(OnVoiceTalkStart onStart, OnVoiceTalkFinish onFinish, OnVoiceTalkEnd onEnd, OnVoiceTalkError onError, OnVoiceTalkFailed onFailed)
    {
        this.onVoiceTalkStart = onStart;
        this.onVoiceTalkFinish = onFinish;
        this.onVoiceTalkEnd = onEnd;
        this.onVoiceTalkError = onError;
        this.onVoiceTalkFailed = onFailed;
        // Other audio stays paused until StopVoiceInput resumes it.
        SingletonMonoBehaviour<SoundManager>.Instance.PauseAudio();
        FNSdk.current.StartVoiceInput();
        this.VoiceTalkStart();
        // Playback is stopped after isTalking is set, so the OnPlayVoiceFinish call inside
        // StopVoice does not dequeue the next message during recording.
        if (this.mPlayingVoice)
        {
            this.StopVoice();
        }
    }

    public void StopVoice()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
        this.OnPlayVoiceFinish();
    }

    /// <summary>
    /// Leaves isTalking unchanged; the SDK result handlers clear it.
    /// </summary>
    public void StopVoiceInput(bool isToVibrate)
    {
        FNSdk.current.StopVoiceInput();
        SingletonMonoBehaviour<SoundManager>.Instance.ResumeAudio();
        if (isToVibrate)
        {
            FNSdk.current.Vibrate();
        }
    }

    public void VoiceInputEnd(string msg)
    {
        if (this.onVoiceTalkEnd != null)
        {
            this.onVoiceTalkEnd();
        }
        // Unlike the error, failed and result handlers, this does not call OnPlayVoiceFinish, so
        // the queue is not resumed here.
        this.isTalking = false;
    }

    public void VoiceInputError(string msg)
    {
        if (this.onVoiceTalkError != null)
        {
            this.onVoiceTalkError();
        }
        // A tip is shown only when the error text contains "10118".
        if (msg.IndexOf("10118") != -1)
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("您好像没有说话哦");
        }
        this.isTalking = false;
        // Dispatches PLAY_VOICE_END and plays any channel voice that queued up during recording.
        this.OnPlayVoiceFinish();
    }

    public void VoiceInputFailed(string msg)
    {
        if (this.onVoiceTalkFailed != null)
        {
            this.onVoiceTalkFailed();
        }
        this.isTalking = false;
        this.OnPlayVoiceFinish();
    }

    public void VoiceInputResult(string str)
    {
        if (this.onVoiceTalkFinish != null)
        {
            this.onVoiceTalkFinish(str);
        }
        this.isTalking = false;
        this.OnPlayVoiceFinish();
    }

    public void VoiceTalkStart()
    {
        if (this.onVoiceTalkStart != null)
        {
            this.onVoiceTalkStart();
        }
        this.isTalking = true;
    }

    public void VoiceVolumnChange(string str)
    {
        // StartVoiceInput never assigns this callback, so the event is dispatched only if a caller
        // has set it directly.
        if (this.onVoiceVolumnChange != null)
        {
            GameDispatcher.Dispatch<string>("CHAT_VOICE_VOLUMN_CHANGE", str);
            this.onVoiceVolumnChange(str);
        }
    }

    public delegate void OnVoiceTalkEnd();

    public delegate void OnVoiceTalkError();

    public delegate void OnVoiceTalkFailed();

    public delegate void OnVoiceTalkFinish(string result);

    public delegate void OnVoiceTalkStart();

    public delegate void OnVoiceVolumnChange(string value);
}
