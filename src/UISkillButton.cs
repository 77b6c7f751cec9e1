/*
 * Skill button that shows a default skill's icon or, for a limited time after ChangeSkill, a
 * replacement skill with a shrinking progress bar. Update counts the replacement down in real time
 * and restores the default when it expires. While no replacement is active, Update fills a mask
 * from the main role's active skill count against the skill's required count, and isSkillReady
 * reads that mask. Awake must run before defaultSkillID is set, because the icon load uses the
 * GUIIcon that Awake adds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISkillButton : MonoBehaviour {

    private Image mainImage;

    private Button mainButton;

    private GUIIcon skillImage;

    private Image progressBar;

    private Text count;

    private Image cdMask;

    private float changeSkillTime = 0;
    public float changeSkillSaveTime = 0.2f;//转换按钮状态值之后 撤出选中状态

    private float continuousBreakTime = 0;
    private float changeSkillTotalTime = 0;

    //技能按钮默认ID
    private int mDefaultSkillID;
    /// <summary>
    /// Stays -1 until set; the count label is shown only for positive values.
    /// </summary>
    private int useTotalCount = -1;
    private ConfigSkillData mDefaultSkillData;
    //技能按钮转换技能ID
    private int mChangeSkillID;

    public CHANGE_SKILL_RESULT_TYPE changeSkillType;

    public float changeSkillStartTime = 0;


    void Awake()
    {
        PropsProxy props = gameObject.GetComponent<PropsProxy>();

        mainButton = props.Get<Button>("SkillButton");
        skillImage = mainButton.gameObject.AddComponent<GUIIcon>();
        skillImage.IsNativeSize = false;
        progressBar = props.Get<Image>("ProgressBar");
        count = props.Get<Text>("Count");
        cdMask = props.Get<Image>("CDMask");
    }

    /// <summary>
    /// 技能默认ID
    /// </summary>
    public int defaultSkillID
    {
        get
        {
            return mDefaultSkillID;
        }
        set
        {
            mDefaultSkillID = value;
            UpdateSkillIcon();
        }
    }

    public int useCount
    {
        get
        {
            return useTotalCount;
        }
        set
        {
            useTotalCount = value;
            // Zero or negative values leave the label as it was; Hide is what hides it.
            if (useTotalCount > 0 && count != null)
            {
                count.text = useTotalCount.ToString();
                count.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 技能转换技能ID
    /// </summary>
    public int changeSkillID
    {
        get
        {
            return mChangeSkillID;
        }
    }

    public enum CHANGE_SKILL_RESULT_TYPE
    {
        CHANGE_SKILL,//改变当前技能，等待下次释放
        BUFF_CHANGE_NORMAL_SKILL,//状态引起的替换
        CANCEL_SKILL//改变技能，立即释放
    }



    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        useCount = 0;
        if (count != null)
        {
            count.gameObject.SetActive(false);
        }
    }


    //鼠标的当前技能
    public int GetCurrentSkillID()
    {
        if (mChangeSkillID > 0)
        {
            return mChangeSkillID;
        }
        else
        {
            return mDefaultSkillID;
        }
    }

    public void SetClickHandler(UnityAction action)
    {
        // Each call adds another listener, and earlier ones stay.
        mainButton.onClick.AddListener(action);
    }

    public void ChangeSkill(int skillid, float time,float continuousBreakTime, CHANGE_SKILL_RESULT_TYPE resultType)
    {
        changeSkillType = resultType;
        // Real time is used so the countdown ignores timeScale.
        changeSkillStartTime = Time.realtimeSinceStartup;
        mChangeSkillID = skillid;
        changeSkillTime = time;
        this.continuousBreakTime = continuousBreakTime;
        changeSkillTotalTime = changeSkillTime;
        progressBar.fillAmount = 1;
        progressBar.gameObject.SetActive(true);
        UpdateSkillIcon();
    }

    void Update()
    {
        // With a duration of zero or less this block never runs, so the replacement stays until
        // ResetChangeSkill is called.
        if (changeSkillTime > 0)
        {
            // The combo window counts down only while a replacement is running.
            continuousBreakTime -= Time.unscaledDeltaTime;
            // From here on, changeSkillTime holds the elapsed time, not the duration; e.g. a
            // duration of 2 after 0.5 s gives fill (2 - 0.5) / 2 = 0.75.
            changeSkillTime = Mathf.Clamp(Time.realtimeSinceStartup - changeSkillStartTime, 0, changeSkillTotalTime);
            progressBar.fillAmount = (changeSkillTotalTime - changeSkillTime) / changeSkillTotalTime;
            if (changeSkillTime >= changeSkillTotalTime)
            {
                ResetChangeSkill();
            }
        }
        // The mask is driven only while no replacement is active and UpdateSkillIcon has loaded
        // the default skill data.
        if (mDefaultSkillData != null && mChangeSkillID == 0 && cdMask != null)
        {
            if (mDefaultSkillData.req_ack_cnt > 0)
            {
                // E.g. required 4 with active 1 gives progress 0.25 and mask 0.75; active 5 clamps
                // to 1 and the mask clears.
                float progress = (float)Singleton<GameScene>.Instance.mainRole.GetActiveSkillCnt() / (float)mDefaultSkillData.req_ack_cnt;
                progress = Mathf.Clamp01(progress);
                cdMask.fillAmount = 1 - progress;
            }
            else
            {
                cdMask.fillAmount = 0;
            }
        }
    }

    /// <summary>
    /// 是否是就绪状态
    /// </summary>
    /// <returns></returns>
    public bool isSkillReady()
    {
        if (cdMask == null)
            return true;
        return cdMask.fillAmount <= 0;
    }

    /// <summary>
    /// 检测是否已超过连击中断时间
    /// </summary>
    /// <returns></returns>
    public bool isOverContinuousBreakTime()
    {
        // Reset sets this to zero, so the method returns true whenever no replacement is running.
        return continuousBreakTime <= 0;
    }


    public void ResetChangeSkill()
    {
        mChangeSkillID = 0;
        changeSkillTime = 0;
        continuousBreakTime = 0;
        changeSkillTotalTime = 0;
        progressBar.fillAmount = 1;
        progressBar.gameObject.SetActive(false);
        if (count != null)
        {
            count.gameObject.SetActive(false);
        }
        UpdateSkillIcon();

    }

    public void UpdateSkillIcon()
    {
        // Does nothing until a default skill ID is set and the main role exists; mDefaultSkillData
        // is refreshed only on the default path.
        if (mDefaultSkillID != 0 && Singleton<GameScene>.Instance.mainRole != null)
        {
            string resource;
            if (mChangeSkillID != 0)
            {
                resource = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(mChangeSkillID).resource;
            }
            else
            {
                mDefaultSkillData = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(mDefaultSkillID);
                resource = mDefaultSkillData.resource;
            }
            // The resource name is mapped through the role's skin before the icon URL is built.
            resource = Singleton<GameScene>.Instance.mainRole.GetSkinSkillIcon(resource);
            skillImage.Load(AssetBundleURL.GetSkillBtnIcon(resource));
        }
    }
}
