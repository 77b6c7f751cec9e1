/*
 * Represents a timed status effect on a combat unit: its id, name, duration and action list come
 * from XML config, and Clone deep-copies the actions so each instance gets its own. OnBegin binds
 * the buff to its attacher and caster and starts the actions. Update ticks them, and a temporary
 * buff removes itself from the attacher once its time has passed. The flag properties (can move,
 * can use skill, break skill) are read by the attacher, and Release restores them when the buff
 * ends. Server data set through SetBuffServerData or OnBegin drives shield display via effect id
 * 67.
 */
using System.Collections.Generic;

public class Buff : IConfig<int>
{
    [XMLProperty("id")]
    public int id;
    [XMLProperty("name")]
    public string name;
    [XMLProperty("actions", "createBuffActions", "actionType")]
    public BuffAction[] buffActions;
    [XMLProperty("time")]
    public float time;
    public bool tempBuff;
    public BuffState state;
    public CombatUnit attacher;
    public Game.p_buff buffData;
    public CombatUnit caster;
    public ConfigBuff configBuff;
    /// <summary>
    /// Starts true on a new object, matching the value Reset and Release restore.
    /// </summary>
    protected bool mIsRotation = true;
    protected bool mIsCanMove;
    protected bool mIsCanUseSkill;
    protected bool mIsBreakSkill;
    protected bool mIsLockAnimator;
    protected int mChangeNormalSkillID;
    protected int mChangeNormalSkillUseCount;
    /// <summary>
    /// Seconds elapsed since the buff began; read only for temporary buffs.
    /// </summary>
    protected float mTickTick;
    protected BuffAnimationAction animationAction;
    /// <summary>
    /// Recomputed by Reset; gates the other-buff notifications so buffs without a MOTION_EFFECT
    /// action skip them.
    /// </summary>
    protected bool hasMotionEffect;
    
    public int GetKey()
    {
        return this.id;
    }

    public virtual void Reset()
    {
        this.state = BuffState.READY;
        this.tempBuff = false;
        this.mIsCanMove = true;
        this.mIsRotation = true;
        this.mIsCanUseSkill = true;
        this.mIsBreakSkill = false;
        this.hasMotionEffect = false;
        this.mChangeNormalSkillID = 0;
        this.mChangeNormalSkillUseCount = 0;
        if (this.buffActions != null)
        {
            int i = 0;
            int num = this.buffActions.Length;
            while (i < num)
            {
                this.buffActions[i].Reset();
                if (this.buffActions[i].actionType == BuffActionType.MOTION_EFFECT)
                {
                    this.hasMotionEffect = true;
                }
                i++;
            }
        }
        this.animationAction = null;
        this.buffData = null;
    }

    /// <summary>
    /// Copies only the config fields and clones each action; runtime fields such as attacher,
    /// caster and flags start at field defaults on the copy.
    /// </summary>
    public virtual Buff Clone()
    {
        Buff buff = new Buff
        {
            id = this.id,
            time = this.time,
            name = this.name
        };
        if (this.buffActions != null)
        {
            buff.buffActions = new BuffAction[this.buffActions.Length];
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                buff.buffActions[i] = this.buffActions[i].Clone();
            }
        }
        return buff;
    }

    /// <summary>
    /// For a temporary buff, new server data restarts the expiry timer.
    /// </summary>
    public void SetBuffServerData(Game.p_buff buff)
    {
        this.buffData = buff;
        this.OnBuffDataChange();
        if (this.tempBuff)
        {
            this.mTickTick = 0f;
        }
    }

    public bool isCanMove
    {
        get
        {
            return this.mIsCanMove;
        }
        set
        {
            this.mIsCanMove = value;
        }
    }

    public bool isRotation
    {
        get
        {
            return this.mIsRotation;
        }
        set
        {
            this.mIsRotation = value;
        }
    }

    public bool isCanUseSkill
    {
        get
        {
            return this.mIsCanUseSkill;
        }
        set
        {
            this.mIsCanUseSkill = value;
        }
    }

    public bool isBreakSkill
    {
        get
        {
            return this.mIsBreakSkill;
        }
        set
        {
            this.mIsBreakSkill = value;
        }
    }

    public int changeNormalSkillID
    {
        get
        {
            return this.mChangeNormalSkillID;
        }
        set
        {
            this.mChangeNormalSkillID = value;
        }
    }

    public int changeNormalSkillUseCount
    {
        get
        {
            return this.mChangeNormalSkillUseCount;
        }
        set
        {
            this.mChangeNormalSkillUseCount = value;
        }
    }

    public bool isLockAnimator
    {
        get
        {
            return this.mIsLockAnimator;
        }
        set
        {
            this.mIsLockAnimator = value;
        }
    }

    public virtual void OnAddOtherBuff(int buffID)
    {
        // Notifications about this buff's own id are skipped.
        if (buffID != this.id && this.hasMotionEffect && this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].OnAddOtherBuff(buffID);
            }
        }
    }

    public virtual void OnRemoveOtherBuff(int buffID)
    {
        if (buffID != this.id && this.hasMotionEffect && this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].OnRemoveOtherBuff(buffID);
            }
        }
    }

    public virtual void OnAnimBegin(int animState)
    {
        if (this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].OnAnimBegin(animState);
            }
        }
    }

    public virtual void OnInvisibleChange()
    {
        if (this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].OnInvisibleChange();
            }
        }
    }

    /// <summary>
    /// Without server data neither the actions nor the shield check run.
    /// </summary>
    protected virtual void OnBuffDataChange()
    {
        if (this.buffData == null)
        {
            return;
        }
        if (this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].OnBuffDataChange();
            }
        }
        this.CheckShieldBuff();
    }

    private void CheckShieldBuff()
    {
        // Each effect with id 67 passes its val to the caster's HUD shield; nothing happens when
        // there is no caster.
        for (int i = 0; i < this.buffData.effects.Count; i++)
        {
            Game.p_buff_effect p_effect = this.buffData.effects[i];
            if (p_effect.id == 67 && this.caster != null)
            {
                this.caster.SetHUDShield(p_effect.val);
            }
        }
    }

    /// <summary>
    /// Clears the caster's HUD shield to 0 for the same effects that set it.
    /// </summary>
    private void CheckRemoveShieldBuff()
    {
        if (this.buffData != null)
        {
            for (int i = 0; i < this.buffData.effects.Count; i++)
            {
                Game.p_buff_effect p_effect = this.buffData.effects[i];
                if (p_effect.id == 67 && this.caster != null)
                {
                    this.caster.SetHUDShield(0.0);
                }
            }
        }
    }

    /// <summary>
    /// A released buff stops updating its actions. For a temporary buff, time 0 means it never
    /// expires; otherwise, e.g. time 5, the buff asks its attacher to remove it once the
    /// accumulated dt reaches 5.
    /// </summary>
    public virtual void Update(float dt)
    {
        if (this.state == BuffState.RELEASE)
        {
            return;
        }
        if (this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].Update(dt);
            }
        }
        if (this.tempBuff)
        {
            this.mTickTick += dt;
            if (this.time == 0f)
            {
                return;
            }
            if (this.mTickTick >= this.time)
            {
                this.attacher.RemoveBuff(this.id, false);
            }
        }
    }

    public void OnBegin(CombatUnit _attacher, Game.p_buff buffData)
    {
        this.attacher = _attacher;
        this.buffData = buffData;
        this.mTickTick = 0f;
        if (buffData != null)
        {
            // The caster is found by the type and id in the server data.
            this.caster = (UnitManager.ms_kSig.GetUnit(buffData.caster.type, buffData.caster.id) as CombatUnit);
            this.CheckShieldBuff();
        }
        if (this.buffActions != null)
        {
            // The first BuffStateChangeAction with zero delay begins before everything else, so
            // any flag changes it makes are visible to the isCanMove and isBreakSkill checks
            // below. Among the other actions, the last ANIMATION action found is kept for
            // HasAnimation.
            BuffStateChangeAction buffStateChangeAction = null;
            int num = this.buffActions.Length;
            for (int i = 0; i < num; i++)
            {
                BuffStateChangeAction stateAction = (this.buffActions[i] as BuffStateChangeAction);
                if (buffStateChangeAction == null && stateAction != null && stateAction.delay == 0f)
                {
                    buffStateChangeAction = stateAction;
                    buffStateChangeAction.Begin(this, BuffActionExecuteTiming.ON_BEGIN);
                    continue;
                }
                if (this.buffActions[i].actionType == BuffActionType.ANIMATION)
                {
                    this.animationAction = (this.buffActions[i] as BuffAnimationAction);
                }
            }
            if (!this.isCanMove)
            {
                this.attacher.StopWalk();
            }
            if (this.isBreakSkill)
            {
                this.attacher.CancelSkill(false, true);
            }
            // The remaining actions, including delayed state actions, begin after the walk stop
            // and skill cancel.
            for (int j = 0; j < num; j++)
            {
                if (this.buffActions[j] != buffStateChangeAction)
                {
                    this.buffActions[j].Begin(this, BuffActionExecuteTiming.ON_BEGIN);
                }
            }
            // The attacher is told about this buff only when the buff has actions.
            this.attacher.OnAddOtherBuff(this.id);
        }
    }

    public void OnAttachChange()
    {
        if (this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].OnBuffAttachChange();
            }
        }
    }

    public bool HasAnimation()
    {
        // A positive animation code is required; a zero or negative code counts as no animation.
        return this.animationAction != null && this.animationAction.animation > 0;
    }

    /// <summary>
    /// Returns -1 when the buff has no ANIMATION action.
    /// </summary>
    public int GetAnimationStateName()
    {
        if (this.animationAction == null)
        {
            return -1;
        }
        return this.animationAction.animation;
    }

    public void PreLoadEffects()
    {
        if (this.buffActions == null)
        {
            return;
        }
        // Effect URLs are deduplicated so an effect used by several actions is preloaded once.
        List<string> list = new List<string>();
        int num = this.buffActions.Length;
        for (int i = 0; i < num; i++)
        {
            BuffAction buffAction = this.buffActions[i];
            if (buffAction.actionType == BuffActionType.EFFECT)
            {
                string effect = AssetBundleURL.GetEffect((buffAction as BuffEffectAction).resID);
                if (!list.Contains(effect))
                {
                    list.Add(effect);
                }
            }
        }
        for (int j = 0; j < list.Count; j++)
        {
            IzModelCache.ms_kSig.PreLoadAsset(list[j]);
        }
    }

    public void OnRemoved(bool forceRemoveBuff = false)
    {
        // Release runs first, so the flags are already restored when each action receives its
        // removal callback and when the attacher is notified.
        this.Release();
        if (this.buffActions != null)
        {
            for (int i = 0; i < this.buffActions.Length; i++)
            {
                this.buffActions[i].OnBuffRemoved(forceRemoveBuff);
            }
        }
        this.attacher.OnRemoveOtherBuff(this.id);
        this.CheckRemoveShieldBuff();
    }

    public void Release()
    {
        this.state = BuffState.RELEASE;
        this.isCanMove = true;
        this.isRotation = true;
        this.isCanUseSkill = true;
        this.isBreakSkill = false;
        this.changeNormalSkillID = 0;
        this.changeNormalSkillUseCount = 0;
    }
}
