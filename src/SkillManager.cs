/*
 * Singleton that holds the parsed skill templates by id, makes runtime Skill instances from them,
 * updates the active ones every frame and recycles released ones into per-id caches. CreateSkill
 * takes a cached instance or clones the template and always calls Reset. RegisterSkill adds the
 * instance to the active list, and Update moves skills that reach RELEASE back into the cache
 * through UnRegisterSkill. It also keeps per-role cooldown timers based on realtimeSinceStartup
 * and a set of skill ids waiting for a server reply. One of the Init methods must fill the
 * templates before any skill is created.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SkillManager : Singleton<SkillManager>
{
	/// <summary>
	/// Templates by skill id. CreateSkill clones them, but GetRawSkill returns the template itself,
	/// so changing it changes later clones.
	/// </summary>
	protected Dictionary<int, Skill> mRawSkills;
	/// <summary>
	/// Released instances per skill id, reused oldest first by CreateSkill.
	/// </summary>
	protected Dictionary<int,List<Skill>> mCacheSkills;
    protected List<Skill> mActiveSkills;
    /// <summary>
    /// Scratch list that collects released skills during a pass, so mActiveSkills is not shrunk
    /// while it is being iterated.
    /// </summary>
    protected List<Skill> mDeactiveSkills;
    /// <summary>
    /// Per-role cooldown lists holding at most one timer per skill id, because BeginSkillCD
    /// refreshes an existing timer instead of adding another.
    /// </summary>
    protected Dictionary<long, List<SkillCDTimer>> mSkillCDTimers;
    /// <summary>
    /// Skill ids locked by LockWaitServer until UnLockWaitServer or ClearLockWaitServer removes
    /// them.
    /// </summary>
    protected HashSet<int> mSkillLockWaitServer;

	public SkillManager()
	{
		mActiveSkills = new List<Skill>();
		mRawSkills = new Dictionary<int, Skill>();
		mCacheSkills = new Dictionary<int, List<Skill>>();
		mDeactiveSkills = new List<Skill>();
		mSkillCDTimers = new Dictionary<long, List<SkillCDTimer>>();
		mSkillLockWaitServer = new HashSet<int> ();
    }

	public void InitSkillConfigs()
	{
		mRawSkills = XMLReader.ReadConfigs<int, Skill>("Skill", "解析技能表现出错");
	}

	public void InitSkillConfigsByFile(){
		// Reads the XML straight from the project's data folder as UTF-8 rather than through
		// ReadConfigs.
		string path = Application.dataPath + "/_Assetbundles/Configs/Skill.xml";
		Dictionary<int,Skill> skills = XMLReader.ReadTexts<int,Skill> (FileTools.FileToString (path, Encoding.UTF8), "读取Skill.xml出错");
		mRawSkills = skills;
	}

	/// <summary>
	/// Discards active, cached and cooldown state and adopts the given dictionary as the templates;
	/// the wait-server set is kept.
	/// </summary>
	public void InitSkillConfigForEditor(Dictionary<int,Skill> skills)
	{
		mActiveSkills = new List<Skill>();
		mRawSkills = new Dictionary<int, Skill>();
		mCacheSkills = new Dictionary<int, List<Skill>>();
		mDeactiveSkills = new List<Skill>();
		mSkillCDTimers = new Dictionary<long, List<SkillCDTimer>>();
		mRawSkills = skills;
	}

	public Dictionary<int, Skill> rawSkills
	{
		get
		{
			return mRawSkills;
		}
	}

	public SkillAction CreateAction(string args)
	{
		// args must be a numeric string: int.Parse throws FormatException otherwise. A number with
		// no matching branch is logged and gives null.
		SkillActionType type = (SkillActionType)(int.Parse(args));

		if (type == SkillActionType.ATTACK_ANIMATION)
        {
			return new SkillAttackAnimationAction();
        }
		else if (type == SkillActionType.ATTACK_EFFECT)
		{
			return new SkillAttackEffectAction();
		}
		else if (type == SkillActionType.ATTACK_SOUND)
		{
			return new SkillAttackSoundAction();
		}
		else if (type == SkillActionType.DEMAGE_ANIMATION)
		{
			return new SkillDemageAnimationAction();
		}
		else if (type == SkillActionType.DEMAGE_EFFECT)
		{
			return new SkillDemageEffectAction();
		}
		else if (type == SkillActionType.DEMAGE_SOUND)
		{
			return new SkillDemageSoundAction();
		}
		else if (type == SkillActionType.STATE_CHANGE)
		{
			return new SkillStateChangeAction();
		}
		else if (type == SkillActionType.DEMAGE_TARGETS)
		{
			return new SkillDemageTargetsAction();
		}
		else if (type == SkillActionType.BULLET_EFFECT)
		{
			return new SkillBulletEffectAction();
		}
		else if (type == SkillActionType.ATTACK_RUSH)
		{
			return new SkillAttackRushAction();
		}
		else if (type == SkillActionType.CAMERA)
		{
			return new SkillCameraAction();
		}
		else if (type == SkillActionType.SKILL_WARNING)
		{
			return new SkillWarningAction();
		}
		else if (type == SkillActionType.MOTION)
		{
			return new SkillMotionAction();
		}
		else if (type == SkillActionType.KEY_EVENT)
		{
			return new SkillKeyEventAction();
		}
		else if (type == SkillActionType.BUFF)
		{
			return new SkillBuffAction();
		}
		else if (type == SkillActionType.CONDITION)
		{
			return new SkillConditionAction();
		}
		else if (type == SkillActionType.MOVE_PATH)
		{
			return new SkillMovePathAction();
		}
		else if (type == SkillActionType.SKILL_PROGRESS_BAR)
		{
			return new SkillProgressBarAction();
		}

		GLogger.LogError(string.Format("can not find skill action {0}", args));

		return null;
	}

	/**
	 * 判断是否有才技能的声音
	 * */
	public bool HasSound(string path){
		// Scans every action of every template, matching sound entries exactly, and keeps scanning
		// after a match.
		bool hasSound = false;
		SkillSoundAction skillSoundAction;
		foreach (KeyValuePair<int,Skill> _skillData in mRawSkills) {
			foreach (SkillAction skillAction in _skillData.Value.skillActions) {
				if(skillAction.actionType == SkillActionType.ATTACK_SOUND || skillAction.actionType == SkillActionType.DEMAGE_SOUND){
					skillSoundAction = skillAction as SkillSoundAction;
					foreach (string skillsound in skillSoundAction.sounds) {
						if(skillsound == path)
							hasSound = true;
					}
				}
			}
		}
		return hasSound;
	}

	/**
	 * 判断是否有关于技能效果特效
	 * */
	public bool HasEffect(string path){
		// Attack, damage and bullet effects match by substring: path "fx/fire_01.prefab" matches
		// resID "fire_01". Warning effects need exact equality, and a bullet's hit effect is
		// checked only when it is not null.
		bool hasEffect = false;
		foreach (KeyValuePair<int,Skill> _skillData in mRawSkills) {
			foreach (SkillAction skillAction in _skillData.Value.skillActions) {
				if(skillAction.actionType == SkillActionType.ATTACK_EFFECT || skillAction.actionType == SkillActionType.DEMAGE_EFFECT){
					SkillEffectAction skillEffectAction = skillAction as SkillEffectAction;
					if(path.Contains(skillEffectAction.resID))
						hasEffect = true;
				}else if(skillAction.actionType == SkillActionType.BULLET_EFFECT){
					SkillBulletEffectAction skillBulletEffectAction = skillAction as SkillBulletEffectAction;
					if(path.Contains(skillBulletEffectAction.resID)||(skillBulletEffectAction.hitTargetEffectID != null && path.Contains(skillBulletEffectAction.hitTargetEffectID)))
						hasEffect = true;
				}else if(skillAction.actionType == SkillActionType.SKILL_WARNING){
					SkillWarningAction skillWarningAction = skillAction as SkillWarningAction;
					if(skillWarningAction.resID == path)
						hasEffect = true;
				}
			}
		}
		return hasEffect;
	}

	/// <summary>
	/// Reuses the oldest cached instance for this id if there is one, otherwise clones the
	/// template. Reset runs either way, and an unknown id is logged and gives null.
	/// </summary>
	public Skill CreateSkill(int skillID)
	{
		Skill skill = null;
		List<Skill> cacheList;
        mCacheSkills.TryGetValue(skillID, out cacheList);
		if (cacheList != null && cacheList.Count > 0)
        {
            skill = cacheList[0];
			cacheList.RemoveAt(0);
        }
        else
        {
			mRawSkills.TryGetValue(skillID, out skill);
			if (skill == null)
			{
				GLogger.LogError(string.Format("can not find skill id:{0}", skillID));
				return null;
			}
			skill = skill.Clone();
        }
		skill.Reset();

        return skill;
	}

	/// <summary>
	/// Returns the shared template, not a copy; logs and returns null for an unknown id.
	/// </summary>
	public Skill GetRawSkill(int skillID)
	{
		Skill skill = null;
		mRawSkills.TryGetValue(skillID, out skill);
		if (skill == null)
		{
			GLogger.LogError(string.Format("can not find skill id:{0}", skillID));
			return null;
		}
		return skill;
	}

	/// <summary>
	/// Creates the per-id list the first time; there is no limit on how many instances a list
	/// holds.
	/// </summary>
	public void CacheSkill(Skill skill)
	{
		List<Skill> cacheList;
        mCacheSkills.TryGetValue(skill.id, out cacheList);
        if (cacheList == null)
        {
			cacheList = new List<Skill>();
			mCacheSkills[skill.id] = cacheList;
        }
        cacheList.Add(skill);
    }

    /// <summary>
    /// Only skills added here are updated and recycled by Update; a skill from CreateSkill alone is
    /// not.
    /// </summary>
    public Skill RegisterSkill(int skillID)
    {
        Skill skill = CreateSkill(skillID);
		if (skill != null)
        {
            mActiveSkills.Add(skill);
        }
        return skill;
    }

	/// <summary>
	/// Caches the skill only if it was in the active list, so removing it twice caches it once.
	/// </summary>
	protected void UnRegisterSkill(Skill skill)
    {
        int index = mActiveSkills.IndexOf(skill);
        if (index >= 0)
        {
            mActiveSkills.RemoveAt(index);
			CacheSkill(skill);
        }
    }

	/// <summary>
	/// A cdTime of zero or less is ignored. Starting a cooldown again for the same role and skill
	/// resets its start time and duration; otherwise a pooled timer is added.
	/// </summary>
	public void BeginSkillCD(long roleid, int skillid, float cdTime)
	{
		if (cdTime>0) {
			List<SkillCDTimer> cdList;
			mSkillCDTimers.TryGetValue (roleid, out cdList);
			SkillCDTimer cdTimer;
			bool exist = false;
			if (cdList != null) {
				for (int i = 0; i < cdList.Count; i++) {
					cdTimer = cdList [i];
					if (cdTimer.skillID == skillid) {
						//已存在同一技能cd，刷新即可，无需创建新的cd对象
						cdTimer.coolTime = cdTime;
						cdTimer.coolTimeStart = Time.realtimeSinceStartup;
						exist = true;
						break;
					}
				}
			} else {
				cdList = new List<SkillCDTimer>();
				mSkillCDTimers [roleid] = cdList;
			}
			if (!exist) {
				cdTimer = ObjectPool.GetObject<SkillCDTimer> ();
				cdTimer.skillID = skillid;
				cdTimer.coolTime = cdTime;
				cdTimer.coolTimeStart = Time.realtimeSinceStartup;
				cdList.Add (cdTimer);
			}
		}
	}

	public void UnLockWaitServer(int skillid)
	{
		mSkillLockWaitServer.Remove (skillid);
	}
		
	//锁CD优化，处理在协议等待中导致CD为清除
	public void LockWaitServer(int skillid)
	{
		if (!mSkillLockWaitServer.Contains(skillid))
			mSkillLockWaitServer.Add (skillid);
	}

	public bool IsLockWaitServer(int skillid)
	{
		return mSkillLockWaitServer.Contains (skillid);
	}

	public void ClearLockWaitServer()
	{
		mSkillLockWaitServer.Clear ();
	}

	public int GetSkillCount()
	{
		return mActiveSkills.Count;
	}

	/// <summary>
	/// True while the elapsed time is below coolTime: a timer started at 10.0 with coolTime 3
	/// reports true at 12.9 and false at 13.0. Expired timers stay in the list.
	/// </summary>
	public bool IsSkillCD(long roleid, int skillid)
	{
		List<SkillCDTimer> cdList;
		mSkillCDTimers.TryGetValue (roleid, out cdList);
		if (cdList != null) {
			SkillCDTimer cdTimer;
			for (int i = 0; i < cdList.Count; i++) {
				cdTimer = cdList [i];
				if (cdTimer.skillID == skillid && (Time.realtimeSinceStartup - cdTimer.coolTimeStart) < cdTimer.coolTime) {
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Returns every timer to ObjectPool before dropping the per-role lists.
    /// </summary>
    public void ClearSkillCDTimers()
    {
        var enumerator = mSkillCDTimers.GetEnumerator();
        while (enumerator.MoveNext())
        {
            List<SkillCDTimer> cdList = enumerator.Current.Value;
            for (int i = 0; i < cdList.Count; i++)
            {
                ObjectPool.DisposeObject(cdList[i]);
            }
        }
        mSkillCDTimers.Clear();
    }

    public void Update(float dt)
    {
        // The count is read once, so skills registered during this pass are first updated next
        // frame.
        for (int i = mActiveSkills.Count, j = 0; j < i; j++)
        {
            mActiveSkills[j].Update(dt);
            if (mActiveSkills[j].state == SkillState.RELEASE)
            {
                mDeactiveSkills.Add(mActiveSkills[j]);
            }
        }

        // Released skills are recycled only after the loop, so the active list is not changed
        // while it is being iterated.
        while (mDeactiveSkills.Count > 0)
        {
			UnRegisterSkill(mDeactiveSkills[0]);
            mDeactiveSkills.RemoveAt(0);
        }
    }

    /// <summary>
    /// Calls Release on every active skill, which does not cancel their actions, and caches them
    /// all. It also drops every cooldown and server lock.
    /// </summary>
    public void ClearSkills()
    {
        ClearSkillCDTimers();
        ClearLockWaitServer();
		for (int i = mActiveSkills.Count, j = 0; j < i; j++)
        {
			mActiveSkills[j].Release();
            mDeactiveSkills.Add(mActiveSkills[j]);
        }

        while (mDeactiveSkills.Count > 0)
        {
            UnRegisterSkill(mDeactiveSkills[0]);
            mDeactiveSkills.RemoveAt(0);
        }
    }

	/// <summary>
	/// FIXED is the same type that makes OnSkillBegin scale attack speed by ack_freq.
	/// </summary>
	public bool IsDefaultSkill(int skillId)
	{
		var skillCnf = SceneConfigMgr.Instance.GetSkillConfig(skillId);
		return skillCnf.type == SpeedLimitType.FIXED;
	}

	/// <summary>
	/// LIMITED skills are split by their speedup flag: this one checks for speedup off,
	/// IsSpeedUpSkill for speedup on.
	/// </summary>
	public bool IsSecondSkill(int skillId)
	{
		var skillCnf = SceneConfigMgr.Instance.GetSkillConfig(skillId);
		return (skillCnf.type == SpeedLimitType.LIMITED && !skillCnf.speedup);
	}

	public bool IsSpeedUpSkill(int skillId)
	{
		var skillCnf = SceneConfigMgr.Instance.GetSkillConfig(skillId);
		return (skillCnf.type == SpeedLimitType.LIMITED && skillCnf.speedup);
	}
}
