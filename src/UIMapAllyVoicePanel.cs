/*
 * Drives the ally voice button on the map: press to record, a countdown while recording, then a
 * cooldown before the next press. The talkState setter carries each state's side effects: enabling
 * the button, showing the input panel or cooldown label, and arming timers. Update counts the
 * recording down and watches the cooldown deadline. ChatVoiceMgr reports end, error and failure
 * through callbacks that all reach EndVoiceTalk, and VoiceInputResult sends a finished recording.
 * Playback events show PlayVoicePanel, whose sound icon Update pulses; OnEnable and OnDisable add
 * and remove the listeners and reset state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapAllyVoicePanel : MonoBehaviour {
    enum TALK_STATE
    {
        NONE = 100,
        INPUT = 1,
        CD = 2,
    }
    public Button Btn_Voice;
    Text CD_Label;
    GameObject PlayVoicePanel;
    GameObject InputVoicePanel;
    Image InputMicIcon;
    Image InputMicValueIcon;
    Text InputLabel;
    /// <summary>
    /// Once the CD state is entered this holds an absolute deadline on the realtimeSinceStartup
    /// clock; the initial value is not read before that.
    /// </summary>
    float talkCDTime = 10.0f;
    /// <summary>
    /// Seconds of recording left, counted down by Update with frame deltaTime.
    /// </summary>
    float talkTime;
    Game.p_chat_role currentSender = null;
    Image SoundIcon;
    float soundTime;
    /// <summary>
    /// Flips every half second to pulse SoundIcon while playback is shown.
    /// </summary>
    bool soundFlag;

    TALK_STATE mTalkState = TALK_STATE.NONE;

    /// <summary>
    /// Assigning this property, even to the value it already holds, reruns that state's side
    /// effects, so checks that only compare read mTalkState directly.
    /// </summary>
    TALK_STATE talkState
    {
        get
        {
            return mTalkState;
        }
        set
        {
            mTalkState = value;
            // The INPUT and CD branches dereference Btn_Voice and InputVoicePanel without checks,
            // so they need Awake to have run first; only NONE guards against missing references.
            switch(mTalkState)
            {
                case TALK_STATE.NONE:
                    if (Btn_Voice != null)
                    {
                        Btn_Voice.enabled = true;
                    }
                    if (InputVoicePanel != null)
                    {
                        InputVoicePanel.SetActive(false);
                    }
                    if (CD_Label != null && CD_Label.gameObject != null) 
                    {
                        CD_Label.gameObject.SetActive(false);
                    }
                break;
                case TALK_STATE.INPUT:
                        Btn_Voice.enabled = false;
                        talkTime = ChatDataMgr.MAP_TALK_TIME;
                        UpdateInputLabel();
                    break;
                case TALK_STATE.CD:
                        Btn_Voice.enabled = false;
                        InputVoicePanel.SetActive(false);
                        // Example: with a cooldown of 5 set at realtime 50.0 the deadline is 55.0,
                        // and at 52.3 the label shows Ceil(2.7) = 3.
                        talkCDTime = Time.realtimeSinceStartup + ChatDataMgr.MAP_TALK_CD_TIME;
                        UpdateCDLabel();
                    break;

            }
        }
    }
    void Awake()
    {
        // Every widget reference is looked up by name on the PropsProxy of the same GameObject.
        var p = this.gameObject.GetComponent<PropsProxy>();
        Btn_Voice = p.Get<Button>("Btn_AllyVoice");
        Btn_Voice.AddListener(OnBtnVoiceClick);
        CD_Label = p.Get<Text>("CD_Label");
        PlayVoicePanel = p.GetGameObject("PlayVoicePanel");
        InputVoicePanel = p.GetGameObject("InputVoicePanel");
        InputMicIcon = p.Get<Image>("InputMicIcon");
        InputLabel = p.Get<Text>("InputLabel");
        InputMicValueIcon = p.Get<Image>("InputMicValueIcon");
        SoundIcon = p.Get<Image>("SoundIcon");
    }


    void OnVoiceVolumnChange(string value)
    {
        // Updates are ignored while the meter is hidden. The value must parse as an integer, and
        // 20 fills the meter, so "10" gives 0.5.
        if (InputMicValueIcon.gameObject.activeInHierarchy)
        {
            int IValue = int.Parse(value);
            InputMicValueIcon.fillAmount = IValue / 20.0f;
        }

    }

    void OnFocusBtnClick()
    {
        if (currentSender != null)
        {
            BaseController<SocialController>.Instance.RequestSocialSet(currentSender.id, 1);
        }
    }
    void OnBlackBtnClick()
    {
        if (currentSender != null)
        {
            BaseController<SocialController>.Instance.RequestSocialSet(currentSender.id, 4);
        }
    }
  
    void OnEnable()
    {
        // Resetting to NONE re-enables the button and hides the input and cooldown widgets,
        // whatever state the panel was left in.
        talkState = TALK_STATE.NONE;
        GameDispatcher.AddEventListener<Game.p_chat_role,string>(GameEvent.PLAY_VOICE_IN_ALLY, OnPlayVoice);
        GameDispatcher.AddEventListener<string>(GameEvent.PLAY_VOICE_END, OnPlayVoiceEnd);
        GameDispatcher.AddEventListener<string>(GameEvent.CHAT_VOICE_VOLUMN_CHANGE, OnVoiceVolumnChange);
    }
    void OnDisable()
    {
        GameDispatcher.RemoveEventListener<Game.p_chat_role,string>(GameEvent.PLAY_VOICE_IN_ALLY, OnPlayVoice);
        GameDispatcher.RemoveEventListener<string>(GameEvent.PLAY_VOICE_END, OnPlayVoiceEnd);
        GameDispatcher.RemoveEventListener<string>(GameEvent.CHAT_VOICE_VOLUMN_CHANGE, OnVoiceVolumnChange);
        // Listeners are removed first. Then playback UI is hidden and a recording still in INPUT
        // is stopped without vibration, so it is not left running after the panel goes away.
        OnPlayVoiceEnd("");
        if (mTalkState == TALK_STATE.INPUT)
        {
            Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(false);
        }
        talkState = TALK_STATE.NONE;
    }
    void OnBtnVoiceClick()
    {   	
        // A press is ignored while the voice manager is already talking or while this panel is
        // recording or cooling down.
        if (Singleton<ChatVoiceMgr>.Instance.isTalking)
        {           
            return;
        }
        if (talkState != TALK_STATE.NONE)
        {            
            return;
        }
        // End, error and failure callbacks all funnel into EndVoiceTalk; only error and failure
        // ask for vibration.
        Singleton<ChatVoiceMgr>.Instance.StartVoiceInput(null, new ChatVoiceMgr.OnVoiceTalkFinish(VoiceInputResult), new ChatVoiceMgr.OnVoiceTalkEnd(VoiceInputEnd), new ChatVoiceMgr.OnVoiceTalkError(VoiceInputError), new ChatVoiceMgr.OnVoiceTalkFailed(VoiceInputFaile)); 
        talkState = TALK_STATE.INPUT;
    }
    public void VoiceInputResult(string msg)
    {
        // Sends the recognized voice message with the fixed value 7 and the current ally id.
        BaseController<ChatController>.Instance.ChatVoiceInput(msg, 7, BaseController<AllyController>.Instance.GetAllyId());
    }
    public void VoiceInputEnd()
    {
        EndVoiceTalk(false);
    }
    public void VoiceInputError()
    {
        EndVoiceTalk(true);
    }
    public void VoiceInputFaile()
    {
        EndVoiceTalk(true);
    }
    public void EndVoiceTalk(bool isToVibrate)
    {
        // Acting only in INPUT means a callback arriving after Update's timeout has already moved
        // to CD does not restart the cooldown. Switching to CD before stopping likewise makes any
        // callback raised during the stop return here.
        if (mTalkState == TALK_STATE.INPUT)
        {
            talkState = TALK_STATE.CD;
            Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(isToVibrate);
        }
    }
    void OnPlayVoice(Game.p_chat_role sender,string msg)
    {
        // The sender is kept for OnFocusBtnClick and OnBlackBtnClick; the message text is not
        // shown by this panel.
        currentSender = sender;
        PlayVoicePanel.SetActive(true);
    }
    public void OnPlayVoiceEnd(string voiceid)
    {
        PlayVoicePanel.SetActive(false);
    }

    void UpdateCDLabel()
    {
        if (!CD_Label.gameObject.activeSelf)
        {
            CD_Label.gameObject.SetActive(true);
        }
        CD_Label.text = Mathf.Ceil(talkCDTime - Time.realtimeSinceStartup).ToString();
    }
    void UpdateInputLabel()
    {
        if (!InputVoicePanel.activeSelf)
        {
            InputVoicePanel.SetActive(true);
        }
        // Ceil rounds remaining seconds up, so 2.1 seconds left shows 3 and the label reads 0 only
        // at the timeout.
        InputLabel.text = string.Format(LanguageMgr.Get("您正在说话（{0}秒）"), Mathf.Ceil(talkTime));
    }
    void Update()
    {
        // While playback is visible, the sound icon alternates between 0.6 and full fill every 0.5
        // seconds of frame time.
        if (PlayVoicePanel.activeInHierarchy)
        {
            soundTime += Time.deltaTime;
            if (soundTime >= 0.5)
            {
                soundTime = 0;
                soundFlag = !soundFlag;
                if (soundFlag)
                {
                    SoundIcon.fillAmount = 0.6f;
                }
                else
                {
                    SoundIcon.fillAmount = 1.0f;
                }
            }
        }
        if (mTalkState == TALK_STATE.NONE)
        {
            return;
        }
        if (mTalkState == TALK_STATE.INPUT)
        {
            talkTime -= Time.deltaTime;
            // At timeout the label is refreshed to 0 before input stops and the cooldown begins.
            if (0 >= talkTime)
            {
                talkTime = 0;
                UpdateInputLabel();
                Singleton<ChatVoiceMgr>.Instance.StopVoiceInput(false);
                talkState = TALK_STATE.CD;
            }
            else
            {
                UpdateInputLabel();
            }
            return;
        }
        if (mTalkState == TALK_STATE.CD)
        {
            // Once the deadline passes, the label gets one last update and NONE then hides it and
            // re-enables the button.
            if (Time.realtimeSinceStartup >= talkCDTime)
            {
                UpdateCDLabel();
                talkState = TALK_STATE.NONE;
            }
            else
            {
                UpdateCDLabel();
            }
        }
    }
}
