/*
 * Drives the skill editor's test screen. Awake wires two skill buttons, a joystick, a screen tint
 * image and a cast progress bar, and subscribes to GameDispatcher events that show, scale and hide
 * that bar and that arm a follow-up or continuous skill. Button clicks and the J and K keys both
 * go through OnBtn1Click and OnBtn2Click, which pick a skill from SkillDataMgrForEditor and cast
 * it on the main role of GameScene. Update counts down the follow-up and continuous-skill windows
 * each frame, and it steps any screen colour fade started by FadeInOutScreenColor or
 * RemoveScreenColor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillEditorMainUI : SingletonMonoBehaviour<SkillEditorMainUI>
{
    /// <summary>
    /// Holds Btn_SKILL0 and Btn_SKILL1 in that order: index 0 is wired to OnBtn1Click and index 1
    /// to OnBtn2Click.
    /// </summary>
    List<Button> btns = new List<Button>();

    protected ParametertTest parameterPanel;
    protected Transform toolPanel;

    /// <summary>
    /// Seconds left in the current fade; Update runs the fade only while this is above zero.
    /// </summary>
    private float screenColorFadeTimeTick;
    /// <summary>
    /// Full length of the current fade, used as the divisor for the lerp factor.
    /// </summary>
    private float screenColorFadeTime;
    private Color from;
    Color to;
    /// <summary>
    /// When set, the tint image is hidden once the fade ends.
    /// </summary>
    bool endRemove;

    Image screenColor;

    GameObject skilProgress;
    Image skilProgressBar;
    Text skilProgressText;

    GameObject ctShowPanel;

    private float time = 3;

    protected override void Awake()
    {
        // Runs first so that Instance is registered before other code reaches this screen.
        base.Awake();

        var panel = GetComponent<PropsProxy>();

        for (int i = 0; i < 2; i++)
        {
            btns.Add(panel.Get<Button>("Btn_SKILL" + i));
        }

        panel.GetGameObject("JoyStick").AddComponent<UIJoyStick>();

        btns[0].AddListener(OnBtn1Click);
        btns[1].AddListener(OnBtn2Click);

        toolPanel = transform.GetChild(0);

        screenColor = panel.Get<Image>("ScreenColor");

        skilProgress = panel.GetGameObject("SkillProgressBar");
        skilProgressBar = panel.Get<Image>("SkillLoadingBar");
        skilProgressText = panel.Get<Text>("SkillPrgoressText");

        // The bar stays hidden until a SHOW_SKILL_PROGRESS_BAR event arrives.
        skilProgress.SetActiveSelf(false);

        GameDispatcher.AddEventListener<string>("SHOW_SKILL_PROGRESS_BAR", OnShowSkillProgressBar);
        GameDispatcher.AddEventListener<float>("UPDATE_SKILL_PROGRESS_BAR", OnUpdateSkillProgressBar);
        GameDispatcher.AddEventListener("REMOVE_SKILL_PROGRESS_BAR", OnRemoveSkillProgressBar);
        GameDispatcher.AddEventListener<string>("CHANGE_SKILL", OnChangeSkill);
        GameDispatcher.AddEventListener<int, float, float>("BEGIN_CONTINUS_SKILL", OnBeginContinusSkill);

        ctShowPanel = panel.GetGameObject("CTShowPanel");

        panel.Get<Button>("OpenShowButton").onClick.AddListener(OnOpenCTShowPanel);
    }

    void OnOpenCTShowPanel()
    {
        ctShowPanel.SetActiveSelf(true);
    }

    void OnShowSkillProgressBar(string loadingName)
    {
        skilProgress.SetActiveSelf(true);

        // A null or empty name falls back to a fixed default label.
        if (string.IsNullOrEmpty(loadingName))
        {
            skilProgressText.text = "施法中";
        }
        else
        {
            skilProgressText.text = loadingName;
        }
    }

    /// <summary>
    /// Counted down every frame in Update. While it is above zero, pressing skill one again during
    /// the continuous skill is ignored.
    /// </summary>
    float continuousBreakTime;
    int skillid;
    void OnBeginContinusSkill(int skillid, float time, float continuousBreakTime)
    {
        this.continuousBreakTime = continuousBreakTime;
        this.skillid = skillid;
    }

    void OnUpdateSkillProgressBar(float progress)
    {
        // Only the x scale changes, so a progress of 0.4 draws the bar at 0.4 of its full width;
        // the value is not clamped.
        skilProgressBar.rectTransform.localScale = new Vector3(progress, 1, 1);
    }

    void OnRemoveSkillProgressBar()
    {
        skilProgress.SetActiveSelf(false);
    }

    int changeSkillID = 0;
    float changeSkillTime = 0;
    void OnChangeSkill(string key)
    {

        // Expects "id,time". For example, "1203,0.5" gives changeSkillID 1203 and a 0.5 second
        // window in which skill one casts 1203 instead. A missing comma throws
        // IndexOutOfRangeException, and non-numeric parts throw from Parse.
        string[] keys = key.Split(',');
        changeSkillID = int.Parse(keys[0]);
        changeSkillTime = float.Parse(keys[1], System.Globalization.CultureInfo.InvariantCulture);
    }

    bool keyDown = false;

    /// <summary>
    /// Casts the first skill, chosen by state. In speed-up mode 2 it casts the speed skill;
    /// otherwise it casts the editor's current skill, or the follow-up skill while a change window
    /// is open.
    /// </summary>
    public void OnBtn1Click()
    {
        // With speedup at 2 and no speed skill configured, the click does nothing.
        if (Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>().speedup == 2)
        {
            if (Singleton<SkillDataMgrForEditor>.Instance.speedSkill != 0)
            {
                ConfigSkillData skillData = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(Singleton<SkillDataMgrForEditor>.Instance.speedSkill);
                // Skills not flagged keep_walk slow the role down before casting; a missing config
                // skips the slowdown but still casts.
                if (skillData != null && !skillData.keep_walk)
                {
                    Singleton<GameScene>.Instance.SpeedDown();
                }
                Singleton<GameScene>.Instance.mainRole.UseSkill(Singleton<SkillDataMgrForEditor>.Instance.speedSkill);
                return;
            }
        }
        else
        {
            // The role is still in the continuous skill armed by BEGIN_CONTINUS_SKILL. Once its
            // break time has run out, the skill is ended and clearing skillid lets a new cast
            // follow; before that, the press is dropped.
            if (Singleton<GameScene>.Instance.mainRole.currentSkill != null && Singleton<GameScene>.Instance.mainRole.currentSkill.id == skillid)
            {
                if (continuousBreakTime <= 0)
                {
                    skillid = 0;

                    Singleton<GameScene>.Instance.mainRole.EndSkill(true);
                }
                else
                {
                    return;
                }
            }

            if (Singleton<SkillDataMgrForEditor>.Instance.currentSkill != null)
            {
                ConfigSkillData skillData = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(Singleton<SkillDataMgrForEditor>.Instance.currentSkill.id);
                if (skillData != null && !skillData.keep_walk)
                {
                    Singleton<GameScene>.Instance.SpeedDown();
                }
                // Both the window and the id must be positive. changeSkillTime keeps falling in
                // Update, so the window closes by itself.
                if (changeSkillTime > 0 && changeSkillID > 0)
                {
                    Singleton<GameScene>.Instance.mainRole.UseSkill(changeSkillID);
                    return;
                }
                Singleton<GameScene>.Instance.mainRole.UseSkill(Singleton<SkillDataMgrForEditor>.Instance.currentSkill.id);
            }
        }
    }

    /// <summary>
    /// Casts the second configured skill with the same keep_walk slowdown rule; an id of 0 means
    /// none is set.
    /// </summary>
    public void OnBtn2Click()
    {
        if (Singleton<SkillDataMgrForEditor>.Instance.secendSkill != 0)
        {
            ConfigSkillData skillData = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(Singleton<SkillDataMgrForEditor>.Instance.secendSkill);
            if (skillData != null && !skillData.keep_walk)
            {
                Singleton<GameScene>.Instance.SpeedDown();
            }
            Singleton<GameScene>.Instance.mainRole.UseSkill(Singleton<SkillDataMgrForEditor>.Instance.secendSkill);
        }
    }

    /// <summary>
    /// Starts a fade from a given colour: the image shows from at once, and Update moves it toward
    /// to.
    /// </summary>
    public void FadeInOutScreenColor(Color from, Color to, float time, bool endRemove)
    {
        if (screenColor != null)
        {
            screenColor.gameObject.SetActive(true);
        }

        this.from = from;
        this.to = to;

        screenColorFadeTime = time;
        screenColorFadeTimeTick = time;

        this.endRemove = endRemove;

        screenColor.color = from;
    }

    /// <summary>
    /// Works like the other overload but fades from whatever colour the image shows now, so a new
    /// fade carries on from an unfinished one.
    /// </summary>
    public void FadeInOutScreenColor(Color to, float time, bool endRemove)
    {
        if (screenColor != null)
        {
            screenColor.gameObject.SetActive(true);
        }

        this.from = this.screenColor.color;
        this.to = to;

        screenColorFadeTime = time;
        screenColorFadeTimeTick = time;

        this.endRemove = endRemove;
    }

    /// <summary>
    /// Fades the current tint to the same colour with alpha 0 and hides the image at the end; does
    /// nothing when the image is already hidden.
    /// </summary>
    public void RemoveScreenColor(float time)
    {
        if (screenColor.gameObject.activeSelf)
        {
            if (screenColor != null)
            {
                screenColor.gameObject.SetActive(true);
            }

            this.from = this.screenColor.color;
            this.to = this.screenColor.color;
            this.to.a = 0;

            screenColorFadeTime = time;
            screenColorFadeTimeTick = time;
            this.endRemove = true;
        }
    }

    /// <summary>
    /// Hides the tint at once, without a fade.
    /// </summary>
    public void RemoveScreenColor()
    {
        if (screenColor != null)
        {
            screenColor.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        this.continuousBreakTime -= Time.deltaTime;

        if (Input.GetKeyUp(KeyCode.J))
        {
            OnBtn1Click();
        }

        if (Input.GetKeyUp(KeyCode.K))
        {
            OnBtn2Click();
        }


        if (Input.GetKeyUp(KeyCode.F3))
        {
            // F3 toggles the tool panel, which is the first child of this object.
            toolPanel.gameObject.SetActive(!toolPanel.gameObject.activeSelf);
        }

        changeSkillTime -= Time.deltaTime;

        // The factor is taken after the tick is reduced, so the last frame reaches the target
        // colour. A time of zero or less never enters this branch, so
        // such a fade neither moves nor hides the image.
        if (screenColorFadeTimeTick > 0)
        {
            screenColorFadeTimeTick -= Time.deltaTime;
            screenColor.color = Color.Lerp(from, to, (screenColorFadeTime - screenColorFadeTimeTick) / screenColorFadeTime);
            if (screenColorFadeTimeTick <= 0)
            {
                if (endRemove)
                {
                    screenColor.gameObject.SetActive(false);
                }
            }
        }
    }
}
