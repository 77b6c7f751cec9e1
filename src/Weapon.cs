/*
 * Wraps one weapon model for a unit. It holds the model id, the name of the parent node, the
 * pending load key, and an animator control when attached at the root. Attach puts the loaded
 * model under either the unit's root or a named child node. Release cancels a pending load, resets
 * the transform and hands the model back to the model cache. The animation event handlers do
 * nothing; the class implements them because Attach passes the weapon itself as the handler to its
 * AnimatorControl.
 */
using UnityEngine;

/// <summary>
/// 武器模型
/// </summary>
public class Weapon : IAnimationEventHandler
{
    public Weapon()
    {
        m_kWpGo = null;
        m_strModelID = null;
        m_strParentName = null;
    }

    public void Release()
    {
        // The pending load callback is cancelled first, so a late-finishing load cannot fill in a
        // weapon that was already released.
        if (m_loadKey != uint.MaxValue)
        {
            IzModelCache.ms_kSig.RemoveCallbackItem(m_loadKey);
            m_loadKey = uint.MaxValue;
        }
        if (m_kWpGo != null)
        {
			m_kWpGo.transform.parent = null;
			// The model goes back to the cache unparented, with the transform values Attach
			// recorded.
			m_kWpGo.transform.localPosition = m_vec3OrgPos;
			m_kWpGo.transform.localRotation = m_quaOrgRot;
			m_kWpGo.transform.localScale = m_vec3OrgScale;
            IzModelCache.ms_kSig.ReleaseModel(m_kWpGo.transform, "");
            m_kWpGo = null;
        }
        m_strParentName = null;
        m_strModelID = null;
        m_kAW = null;
    }

    public void EnableAnimation(bool bEnable)
    {
        // Only weapons attached at the root with an Animator get an animator control; all others
        // ignore animation calls.
        if (m_kAW == null)
        {
            return;
        }
        m_kAW.animator.enabled = bEnable;
    }

    public void SetPlaySpeed(float fSpeed)
    {
        if (m_kAW == null)
        {
            return;
        }
        m_kAW.ChangePlaySpeed(fSpeed);
    }

    private Vector3 m_vec3OrgPos;
    private Quaternion m_quaOrgRot;
    private Vector3 m_vec3OrgScale;

    public GameObject m_kWpGo;
    public string m_strModelID;
    public string m_strParentName;
    /// <summary>
    /// Cache request key while the model loads. uint.MaxValue marks that no request is pending;
    /// both the load callback and Release set it.
    /// </summary>
    public uint m_loadKey;
    protected AnimatorControl m_kAW;
    public const string ROOT_PARENT = "root_parent";

    public bool Attach(BaseUnit kParentBU, bool bRemapRoot)
    {
        // Fails without an owner unit or a loaded model. It also fails when the named node is
        // missing, which is logged.
        if (kParentBU == null || m_kWpGo == null)
        {
            return false;
        }
        Transform kTn;
        Animator animator;
        
        GameObject kGo = kParentBU.transform.gameObject;
        m_vec3OrgPos = Vector3.zero;
        m_quaOrgRot = Quaternion.identity;
        m_vec3OrgScale = Vector3.one;
        if (m_strParentName == Weapon.ROOT_PARENT)
        {
            kTn = kGo.transform;
            // The Animator is wrapped only once, on the first root attach. Later root attaches
            // reuse the same control.
            if (m_kAW == null)
            {
                animator = m_kWpGo.GetComponent<Animator>();
                if (animator != null)
                {
                    if(m_kAW == null)
                    {
                        m_kAW = new AnimatorControl();
                    }
                    m_kAW.resURL = this.m_strModelID;
                    m_kAW.OnAnimatorReady(animator, this);
                }
            }
        }
        else
        {
            // Takes the first node with that name found under the unit's transform.
            kTn = IzNodeTraveler.FindFirstNodeByName(kGo.transform, m_strParentName);
            if (kTn == null)
            {
                GLogger.LogError("Can not find parent node: " + m_strParentName);
                return false;
            }
        }
        m_kWpGo.transform.parent = kTn;
        // Both branches give zero position and identity rotation, because the stored originals
        // were just set to exactly those values.
        if (!bRemapRoot)
        {
            m_kWpGo.transform.localRotation = this.m_quaOrgRot;
            m_kWpGo.transform.localPosition = m_vec3OrgPos;
        }
        else
        {
            m_kWpGo.transform.localRotation = Quaternion.identity;
            m_kWpGo.transform.localPosition = Vector3.zero;
        }
		m_kWpGo.transform.localScale = m_vec3OrgScale;

        return true;
    }

    public void CrossFade(string stateName, float speed = 1f)
    {
        if(m_kAW != null)
        {
            m_kAW.CrossFade(stateName, speed);
        }
    }

    #region _IAnimationEventHandler
    public virtual void OnNormalFootStepsLeft(string strArg)
    {
        //左脚踩的声音
    }
    public virtual void OnNormalFootStepsRight(string strArg)
    {
        //右脚踩的声音
    }
    public virtual void OnFootStepsLeft(string strArg)
    {
        //左脚踩的声音
    }
    public virtual void OnFootStepsRight(string strArg)
    {
        //右脚踩的声音
    }
    public void OnEvolutionShake()
    {

    }
    public void OnRunStop(int args)//奔跑，跳起，空中，下降时对应的落地音效
    {

    }
    public void OnMoveSprintStart()
    {

    }
    public void OnAnimBegin()
    {

    }
    public void OnAnimationKeyEvent(string args)
    {

    }
    public virtual void OnAnimStateChange(int newState, int oldState)
    {
        
    }
    //一般动画执行完才回调
    public void OnAnimEnd(int animState)
    {
       
    }
    #endregion _IAnimationEventHandler
}
