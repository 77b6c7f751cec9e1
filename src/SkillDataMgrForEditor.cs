/*
 * Loads the skill table from Skill.xml into the shared SkillManager, lets an editor pick, add,
 * rename, delete and re-order the actions of skills, and writes every skill back to the same XML
 * file. InitSkillConfigs runs first: it loads the file, adopts SkillManager's rawSkills dictionary
 * as mRawSkills, and restores the last selection from PlayerPrefs. Selection changes go through
 * the currentSkill setter, which persists the id and resets both cooldown fields. Export builds a
 * fresh XmlDocument in the static doc field, then dispatches each action to a per-type writer. Any
 * writer can clear isSaveOK, and the file is written only if it is still set at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using UnityEngine;
using System.Linq;

/// <summary>
/// Singleton editor model for skills; it holds the selection state, the skill dictionary and the
/// XML export helpers, so any caller reaching it through Instance shares one set of this state.
/// </summary>
public class SkillDataMgrForEditor : Singleton<SkillDataMgrForEditor>
{
	//动作类型的枚举列表
	public List<string> actionTypeString = new List<string>() 
	{
		"", 
		"攻击动作", 
		"攻击特效", 
		"攻击音效", 
		"受击动作", 
		"受击特效", 
		"受击音效", 
		"角色状态", 
		"攻击判定", 
		"弹道特效", 
		"冲刺设置", 
		"镜头设置", 
		"技能预警", 
		"位移", 
		"关键事件", 
		"BUFF测试", 
		"流程条件", 
		"移动路径" ,
		"技能蓄力" 
	};

    //动作名称
    public List<string> animNams = new List<string>()
    {
        "none",
        "attack",
        "attack_2",
        "skill1",
        "skill2",
        "hit",
        "run",
        "run_part",
        "run_full",
        "idle",
        "skill2_2",
        "dizzy",
        "skill2_3",
        "evoMove",
        "evoStand",
        "skill1_2",
        "skill1_3",
        "attack_3",
        "show1",
        "hitDown1",
        "skill3",
        "skill3_1",
        "skill3_2"
    };

    //动作状态
    public List<int> animState = new List<int>() 
    {
        -1,
        11,
        12,
        21,
        22,
        31,
        9990,
        9991,
        9992,
        1,
        222,
        32,
        223,
        36,
        35,
        212,
        213,
        13,
        41,
        37, 
        23,
        231,
        232
    };

	//目标类型枚举
	public string[] targetTypeStr = new string[] {"对自己","对友方","对敌方","对所有"};
	/// <summary>
	/// Matches targetTypeStr entry for entry, four values each, so the same index picks both the
	/// label and its value; the values are distinct powers of two.
	/// </summary>
	public int[] targetTypeInt = new int[] {1,2,4,8};
	
	//增速
	public static float partSpeed = 3.5f;
	public static float fullSpeed = 4.5f;
    public static float speed = 2.0f;
	
	//当前技能CD时间设置
	public float currnetSkillConfigCD = 0f;//技能数值的配置
	/// <summary>
	/// Set together with currnetSkillConfigCD by the currentSkill setter. It starts equal to the
	/// configured cooldown, or 600 when the skill has no config entry, and 0 when no skill is
	/// selected.
	/// </summary>
	public float currentSkillCD = 0f;//CD时间设置

	//最后一个选定的二级技能
	private int _secendSkill;
	/// <summary>
	/// Every assignment writes the value to PlayerPrefs at once. This includes the restore in
	/// InitLastCurrentSkill, which writes back the same value it read.
	/// </summary>
	public int secendSkill
	{
		get{ return _secendSkill;}
		set{
			_secendSkill = value;
			PlayerPrefs.SetInt("SKILL_EDITOR_secendSkill",_secendSkill);
		}
	}
	//最后选定的二级技能编号
	private int _speedSkill;
	/// <summary>
	/// Stored in PlayerPrefs the same way as secendSkill, under its own key, and restored in
	/// InitLastCurrentSkill.
	/// </summary>
	public int speedSkill
	{
		get{ return _speedSkill;}
		set{
			_speedSkill = value;
			PlayerPrefs.SetInt("SKILL_EDITOR_speedSkill",_speedSkill);
		}
	}
	//当前技能
	private Skill _currentSkill;
	/// <summary>
	/// Assigning a skill saves its id under SKILL_EDITOR_lastCurrentSkill and loads its cooldown
	/// from SceneConfigMgr. Assigning null clears both cooldown fields to 0 but leaves the saved id
	/// in PlayerPrefs unchanged.
	/// </summary>
	public Skill currentSkill 
	{
		set{
		    _currentSkill = value;
			if(_currentSkill != null)
			{
				PlayerPrefs.SetInt("SKILL_EDITOR_lastCurrentSkill",_currentSkill.id);
				ConfigSkillData skillConfig = Singleton<SceneConfigMgr>.Instance.GetSkillConfig(_currentSkill.id);
				if(skillConfig !=null)
				{
					// With a config entry, both fields take its cd, so the editable cooldown
					// starts equal to the configured one.
					currnetSkillConfigCD = currentSkillCD =skillConfig.cd;
				}
				else
				{
					currnetSkillConfigCD = 0;
					// No config entry: the configured value stays 0 while the working cooldown
					// falls back to 600.
					currentSkillCD = 600;
				}
			}
			else
			{
				currnetSkillConfigCD = 0;
				currentSkillCD = 0;
			}
		}
		get{ return _currentSkill;}
	}

	/// <summary>
	/// Starts as an empty dictionary and is replaced in InitSkillConfigs by the dictionary
	/// SkillManager exposes as rawSkills. Add and rename still write to both by name, so they stay
	/// in step whether or not they are the same object.
	/// </summary>
	public Dictionary<int, Skill> mRawSkills = new Dictionary<int, Skill>(); 	//技能资源表，skills
    /// <summary>
    /// Shared by CreateProps and every writer below. ExportSkillData must create it before any of
    /// them run, and each export starts a new document.
    /// </summary>
    static XmlDocument doc;
	static XmlElement root;
	/// <summary>
	/// Tie-break order for ActionCompare: an action type's position in this list is its sort key. A
	/// type not listed gets IndexOf result -1 and so sorts ahead of every listed type.
	/// </summary>
	static List<int>  rank = new List<int>() { 7, 18,12, 1, 2, 9, 17, 3, 11, 8, 13, 4, 5, 6, 14,16 };
	/// <summary>
	/// Reset to true at the start of each export. A writer that rejects an action sets it to false,
	/// and the file is then not written.
	/// </summary>
	bool isSaveOK = true;

	/// <summary>
	/// Reads Skill.xml as UTF-8, parses it into a dictionary keyed by skill id and hands that to
	/// SkillManager. It also sets FightController.isSkillEditor so fight code can tell it runs
	/// inside the editor.
	/// </summary>
	public void LoadXML()
    {
        string xmlPath = Application.dataPath + "/_Assetbundles/Configs/Skill.xml";
        string content =  FileTools.FileToString(xmlPath, Encoding.UTF8);
        var skillDicConfigs =  XMLReader.ReadTexts<int, Skill>(content, "读取skill.xml出错");
        Singleton<SkillManager>.Instance.InitSkillConfigForEditor(skillDicConfigs);
        FightController.isSkillEditor  = true;
    }


	/// <summary>
	/// Order matters here: mRawSkills must point at SkillManager's table before
	/// InitLastCurrentSkill looks up the saved id through GetSkill.
	/// </summary>
	public void InitSkillConfigs()
    {
        LoadXML(); 
	    mRawSkills = Singleton<SkillManager>.Instance.rawSkills;
        InitLastCurrentSkill();
	}

	// 获取上一个编辑的技能
	void InitLastCurrentSkill()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so id 0 is treated as nothing saved. The
		// lookup is skipped, and a skill whose id really is 0 is never restored.
		int lastId = PlayerPrefs.GetInt("SKILL_EDITOR_lastCurrentSkill");
		if(lastId != 0)
		{
			// A saved id that no longer exists makes GetSkill log an error and return null, and
			// the selection then stays as it was.
			Skill lastSkill = GetSkill(lastId);
			if(lastSkill != null)
			{
				currentSkill = lastSkill;
			}
		}
		
		secendSkill = PlayerPrefs.GetInt("SKILL_EDITOR_secendSkill");
		speedSkill = PlayerPrefs.GetInt("SKILL_EDITOR_speedSkill");
	}


	//删除当前选中的技能
	public void RemoveCurrentSkill()
	{
		// Finds the entry by reference, not by id. Removing inside the foreach is only valid
		// because the loop breaks at once after the change. Setting currentSkill to null also
		// zeroes both cooldown fields.
		if(currentSkill != null)
		{
			foreach(var entry in mRawSkills)
			{
				if(entry.Value == currentSkill)
				{
					mRawSkills.Remove(entry.Key);
					currentSkill  = null;
					break;
				}
			}
		}
	}

	//增加技能
	public void AddSkill( int id )
	{
		// An existing id needs confirmation through DisplayDialog. When that call returns false,
		// the method returns and the existing skill is kept as it is.
		if( mRawSkills.ContainsKey(id) )
		{
			if( !DisplayDialog("警告", "目前已存在技能 " + id + " 是否要覆盖?", "确定", "取消") )
				return;
		}
		
		var skill = new Skill();
		skill.id = id;
		// A new skill starts with an empty, non-null action array. Export still rejects it until
		// at least one action is added.
		skill.skillActions = new SkillAction[] { };
		// Written to both dictionaries, then selected, which also stores its id in PlayerPrefs and
		// looks up its cooldown.
		mRawSkills[id] = skill;
        Singleton<SkillManager>.Instance.rawSkills[id] = skill;
        currentSkill = skill;
	}

	//修改技能id
	public void ChangeSkillID( int id , Skill skill)
	{
		// When the target id is taken and the overwrite is confirmed, that skill is dropped from
		// both tables first. The renamed skill then replaces it; for example, moving skill 5 to 7
		// deletes the old 7, removes key 5 and stores the same object under key 7.
		if(mRawSkills.ContainsKey(id))
		{
			if( !DisplayDialog("警告", "目前已存在技能 " + id + " 是否要覆盖?", "确定", "取消") )
				return;
			mRawSkills.Remove(id);
			Singleton<SkillManager>.Instance.rawSkills.Remove(id);
		}
		// The old key must be removed before the id is changed, because afterwards skill.id
		// already holds the new value.
		mRawSkills.Remove(skill.id);
		Singleton<SkillManager>.Instance.rawSkills.Remove(skill.id);
		skill.id = id;
		mRawSkills[id] = skill;
		Singleton<SkillManager>.Instance.rawSkills[id] = skill;
	}

	//根据技能id获取技能
	public Skill GetSkill( int id )
	{
		Skill ret;
		// TryGetValue leaves ret at null on a miss, so callers get null after the error is logged
		// and must check for it.
		if( !mRawSkills.TryGetValue(id, out ret)) 
		{
			GLogger.LogError("不存在技能ID" + id);
		}
		return ret;
	}

	//技能事件排序
	public void SortAction()
	{
        // Sorts the selected skill's action array in place, so currentSkill and its skillActions
        // must not be null. Array.Sort is not stable, so actions that compare equal may change
        // their relative order.
        Array.Sort(currentSkill.skillActions, ActionCompare);
	}

    /// <summary>
    /// Counts as damage-side: a motion whose executor is the target, a camera shake marked as
    /// damage shake, and the three DEMAGE animation, effect and sound types. The casts assume that
    /// the action type always matches the action's class.
    /// </summary>
    static bool IsDemageActionType(SkillAction action)
    {
        if (action.actionType == SkillActionType.MOTION && (action as SkillMotionAction).executorType == SkillExecutorType.TARGET)
        {
            return true;
        }
        else if (action.actionType == SkillActionType.CAMERA && (action as SkillCameraAction).isDemageShake)
        {
            return true;
        }
        else if (action.actionType == SkillActionType.DEMAGE_ANIMATION ||
            action.actionType == SkillActionType.DEMAGE_EFFECT ||
            action.actionType == SkillActionType.DEMAGE_SOUND)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Delay decides the order only when both actions fall on the same side of IsDemageActionType.
	/// Otherwise, or when the delays are equal, the rank list decides.
	/// </summary>
	static int ActionCompare(SkillAction actionA, SkillAction actionB)
	{
        bool isDemageA = IsDemageActionType(actionA);
        bool isDemageB = IsDemageActionType(actionB);
        bool isSameGroupAction = (isDemageA && isDemageB) || (!isDemageA && !isDemageB);
	
		if(actionA.delay > actionB.delay)
		{
            // Example: two non-damage actions with delays 0.5 and 0.2 give 1, so the later one
            // goes after. A damage action at 0.5 against a non-damage one at 0.2 skips this and
            // goes to rank.
            if (isSameGroupAction)
            {
			    return 1;
            }
		}
		
		if(actionA.delay < actionB.delay)
		{
            if (isSameGroupAction)
            {
			    return -1;
            }
		}


		// IndexOf gives -1 for unlisted types, so they sort first. Two unlisted types, or two
		// actions of the same type, compare equal.
		int rA = rank.IndexOf((int)actionA.actionType);
		int rB = rank.IndexOf((int)actionB.actionType);

		if(rA > rB)
		{
			return 1;
		}
		
		if(rA < rB)
		{
			return -1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Orders skills by id in ascending order; GetSkillsName uses it to build a stable list for
	/// display.
	/// </summary>
	static int SkillCompare(Skill skillA, Skill skillB)
	{
		if(skillA.id > skillB.id)
		{
			return 1;
		}
		
		if(skillA.id < skillB.id)
		{
			return -1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Copies the dictionary values, sorts them by id and formats each as id_name, so skill 12
	/// named Fire becomes "12_Fire". An empty table gives an empty array.
	/// </summary>
	public string[] GetSkillsName()
	{
		var seq = mRawSkills.GetEnumerator();
		List<string> ret = new List<string>();
        List<Skill> tmp = new List<Skill>();
		while(seq.MoveNext())
		{
            tmp.Add(seq.Current.Value);
		}

        tmp.Sort(SkillCompare);
		
		for(int i = 0; i < tmp.Count; i++)
		{
			ret.Add(tmp[i].id.ToString() + "_" + tmp[i].name);
		}
		
		return ret.ToArray();
	}
	
	public string[] GetWeaponName()
	{
		string[] weapons = FileTools.GetFileNames(Application.dataPath + "/_Assetbundles/Assetbundles/Weapon/", "*.prefab", true);
		
		List<string> weaponList = new List<string>(weapons);
		for(int i = 0; i < weaponList.Count;i++)
		{
			string weapon = weaponList[i];
			// Keeps the text between the last '/' and the last ".prefab". For
			// ".../Weapon/sub\sword.prefab" that is "sub\sword", which the Replace turns into
			// "sub/sword". A name with no '/' or no ".prefab" would make Substring throw.
			weaponList[i] = weapon.Substring(weapon.LastIndexOf("/") + 1, weapon.LastIndexOf(".prefab") - weapon.LastIndexOf("/") - 1).Replace("\\", "/");
		}
		
		return weaponList.ToArray();
	}
	
	public string[] GetAvaterName()
	{
		// Same name extraction as GetWeaponName, applied to the prefabs under the Actor folder.
		string[] weapons = FileTools.GetFileNames(Application.dataPath + "/_Assetbundles/Assetbundles/Actor/", "*.prefab", true);
		
		List<string> weaponList = new List<string>(weapons);
		for(int i = 0; i < weaponList.Count;i++)
		{
			string weapon = weaponList[i];
			weaponList[i] = weapon.Substring(weapon.LastIndexOf("/") + 1, weapon.LastIndexOf(".prefab") - weapon.LastIndexOf("/") - 1).Replace("\\", "/");
		}
		
		return weaponList.ToArray();
	}
	
	public string[] GetAllEffectPath()
    {
		// Same name extraction as GetWeaponName, applied to the effect prefabs; the result is a
		// name, not a full path.
		string[] weapons = FileTools.GetFileNames(Application.dataPath + "/_Assetbundles/Assetbundles/Effects/", "*.prefab", true);
		
		List<string> weaponList = new List<string>(weapons);
		for(int i = 0; i < weaponList.Count;i++)
		{
			string weapon = weaponList[i];
			weaponList[i] = weapon.Substring(weapon.LastIndexOf("/") + 1, weapon.LastIndexOf(".prefab") - weapon.LastIndexOf("/") - 1).Replace("\\", "/");
		}
		
		return weaponList.ToArray();
    }
	
	//获取声音资源列表
	public string[] GetAllSoundPath()
    {
		// Only .mp3 files are listed under the Sounds folder; other audio formats there are
		// skipped.
		string[] weapons2 = FileTools.GetFileNames(Application.dataPath + "/_Assetbundles/Assetbundles/Sounds/", "*.mp3", true);
		
		List<string> weaponList = new List<string>();
		weaponList.AddRange(weapons2);
		for(int i = 0; i < weaponList.Count;i++)
		{
			string weapon = weaponList[i];
			// Keeps everything after the last "Sounds/" (7 characters long) up to ".mp3", so
			// subfolders survive. For example, ".../Sounds/ui/click.mp3" becomes "ui/click".
			weaponList[i] = weapon.Substring(weapon.LastIndexOf("Sounds/") + 7, weapon.LastIndexOf(".mp3") - weapon.LastIndexOf("Sounds/") - 7).Replace("\\", "/");
		}
	  return weaponList.ToArray();
    }

	//导出xml数据文件
    static XmlElement CreateProps(string nodeName, string value)
    {
        // Uses the static doc, so it can only be called while an export is building that document.
        XmlElement ele = doc.CreateElement(nodeName);
        ele.InnerText = value;
        return ele;
    }

    /// <summary>
    /// Writes one skill element per dictionary entry, in dictionary order, with its scalar fields
    /// followed by an actions list. The file is overwritten only after all skills pass the checks.
    /// </summary>
    public void ExportSkillData()
    {
		doc = new XmlDocument();
		root = doc.CreateElement("skills");
        doc.AppendChild(root);

		isSaveOK = true;

        var seq = mRawSkills.GetEnumerator();
		while(seq.MoveNext())
		{
            var skill = seq.Current.Value;

            XmlElement ele = doc.CreateElement("skill");
            root.AppendChild(ele);

            ele.AppendChild(CreateProps("id", skill.id.ToString()));
			ele.AppendChild(CreateProps("name", skill.name));
            ele.AppendChild( CreateProps("spellType",  ((int)skill.spellType).ToString()));
			ele.AppendChild(CreateProps("comboGroupId", skill.comboGroupId.ToString()));
            ele.AppendChild(CreateProps("skillType", ((int)skill.skillType).ToString()));
			ele.AppendChild(CreateProps("continuousTime", skill.continuousTime.ToString()));
			ele.AppendChild(CreateProps("continuousBreakTime", skill.continuousBreakTime.ToString()));
			ele.AppendChild(CreateProps("hitTargetConflict", skill.hitTargetConflict.ToString().ToLower()));

            XmlElement action_root = doc.CreateElement("actions");
            ele.AppendChild(action_root);
			
			// A skill with no actions stops the whole export at once, before the file is written,
			// so the earlier skills are not saved either.
			if(skill.skillActions == null || skill.skillActions.Length == 0)
			{
				DisplayDialog("Error Saving", "保存失败 id：" + skill.id + "事件为空" , "Ok");
				return;
			}
			
            for (int i = 0; i < skill.skillActions.Length; i++)
            {
                ActionToXML(action_root, skill.skillActions[i]);
            }
		}
		
		// The writers do not stop the loop when they fail; this one check after all skills decides
		// whether anything reaches disk.
		if(isSaveOK == false) return;
		
		string path = Application.dataPath + "/_Assetbundles/Configs/Skill.xml";
		// The StreamWriter is created with append set to false, so the file is replaced, as UTF-8,
		// by the full new document.
		StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8);
		doc.Save(sw);
		sw.Close();
    }

    private void ActionToXML(XmlElement parentNode, SkillAction action)
    {
        // Test buffs are left out of the file entirely, with no element at all. Because of this
        // check, BuffToXML is only reached for buffs that are not tests.
        if (action.actionType == SkillActionType.BUFF && (action as SkillBuffAction).isTest)
            return;
        // The element is attached before the NONE check, but a NONE type sets isSaveOK to false,
        // so the partial element never reaches disk.
        XmlElement action_ele = doc.CreateElement("action");
        parentNode.AppendChild(action_ele);

		if(action.actionType == SkillActionType.NONE)
		{
			DisplayDialog("Error Saving", "保存失败 事件类型为空" , "Ok");
			isSaveOK = false;
			return;
		}
		
        // Common header for every action: its type as an integer, its delay and its timing.
        // Type-specific fields follow from the switch below.
        action_ele.AppendChild(CreateProps("actionType", ((int)action.actionType).ToString()));
        action_ele.AppendChild(CreateProps("delay", action.delay.ToString()));
        action_ele.AppendChild(CreateProps("exeuteTiming", ((int)action.exeuteTiming).ToString()));

        switch (action.actionType)
        {
            case SkillActionType.ATTACK_ANIMATION:
                this.AttackAnimationToXML(action_ele, action);
                break;
            case SkillActionType.ATTACK_EFFECT:
                this.AttackEffectToXML(action_ele, action);
                break;
            case SkillActionType.ATTACK_SOUND:
                this.AttackSoundToXML(action_ele, action);
                break;
            case SkillActionType.DEMAGE_ANIMATION:
                this.BeHitAnimationToXML(action_ele, action);
                break;
            case SkillActionType.DEMAGE_EFFECT:
                this.BeHitEffectToXML(action_ele, action);
                break;
            case SkillActionType.DEMAGE_SOUND:
                this.BeHitSoundToXML(action_ele, action);
                break;
            case SkillActionType.ATTACK_RUSH:
                this.AttackRushToXML(action_ele, action);
                break;
            case SkillActionType.CAMERA:
                this.CameraToXML(action_ele, action);
                break;
            case SkillActionType.MOTION:
                this.MotionToXML(action_ele, action);
                break;
            case SkillActionType.KEY_EVENT:
                this.KeyEventToXML(action_ele, action);
                break;
            case SkillActionType.CONDITION:
                this.ConditionToXML(action_ele, action);
                break;
            case SkillActionType.MOVE_PATH:
                this.MovePathToXML(action_ele, action);
                break;
            case SkillActionType.SKILL_WARNING:
                this.SkillWarningToXML(action_ele, action);
                break;
            case SkillActionType.DEMAGE_TARGETS:
                this.HitTargetsToXML(action_ele, action);
                break;
            case SkillActionType.STATE_CHANGE:
                this.StateChangeToXML(action_ele, action);
                break;
            case SkillActionType.BULLET_EFFECT:
                this.BulletEffectToXML(action_ele, action);
                break;
            case SkillActionType.SKILL_PROGRESS_BAR:
                this.SkillProgressBarToXML(action_ele, action);
                break;
            case SkillActionType.BUFF:
                this.BuffToXML(action_ele, action);
                break;
			default:
				break;
        }
    }

    /// <summary>
    /// Writes the freeze-frame fields first and then one animation child per entry. An empty or
    /// null list fails the save, leaving the animations element empty.
    /// </summary>
    private void AttackAnimationToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillAttackAnimationAction actoin = _action as SkillAttackAnimationAction;
        XmlElement animation_ele = doc.CreateElement("animations");
        parentNode.AppendChild(CreateProps("freezeFrameTime", actoin.freezeFrameTime.ToString()));
        parentNode.AppendChild(CreateProps("freezeFrameDelay", actoin.freezeFrameDelay.ToString()));
        parentNode.AppendChild(animation_ele);
		
		if(actoin.skillAnimations == null || actoin.skillAnimations.Length == 0)
		{
				DisplayDialog("Error Saving", "保存失败 动作列表不能为空" , "Ok");
				isSaveOK = false;
				return;
		}
		
        for (int i = 0; i < actoin.skillAnimations.Length; i++)
        {
            AnimationToXML(animation_ele, actoin.skillAnimations[i]);
        }
    }

    private void AnimationToXML(XmlElement parentNode, SkillAnimation animation)
    {
        XmlElement animation_ele = doc.CreateElement("animation");
        parentNode.AppendChild(animation_ele);
        animation_ele.AppendChild(CreateProps("name", animation.animName.ToString()));
        // A paramter of 0 is omitted entirely, so the reader has to treat a missing tag as 0.
        if ((int)animation.paramter != 0)
        {
            animation_ele.AppendChild(CreateProps("paramter", ((int)animation.paramter).ToString()));
        }
		animation_ele.AppendChild(CreateProps("time", animation.time.ToString()));
		animation_ele.AppendChild(CreateProps("speed", animation.speed.ToString()));
    }

    private void EffectToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillEffectAction action =_action as SkillEffectAction;
		
		// An empty resID stops before any effect field is written; a NONE location type stops
		// after resid, time and attachName. Either case fails the save.
		if(string.IsNullOrEmpty(action.resID))
		{
			DisplayDialog("Error Saving", "保存失败 特效路径不能为空" , "Ok");
			isSaveOK = false;
			return;
		}
        // Resource ids are lowercased here for attack and damage effects; BulletEffectToXML does
        // the same through the ToLower helper.
        parentNode.AppendChild(CreateProps("resid", action.resID.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("time", action.time.ToString()));
        parentNode.AppendChild(CreateProps("attachName", action.attachName));
		
		if(action.locationType == SkillLocationType.NONE)
		{
			DisplayDialog("Error Saving", "保存失败 特效位置类型不能为空" , "Ok");
			isSaveOK = false;
			return;
		}
		
        parentNode.AppendChild(CreateProps("locationType", ((int)action.locationType).ToString()));
        // Drops the first and last characters of the round-trip formatted value, so a text such as
        // "(1, 0, 2)" is stored as "1, 0, 2". The same trim is applied to rotation and scale.
        parentNode.AppendChild(CreateProps("offset", action.offset.ToString("R").Substring(1, action.offset.ToString("R").Length - 2)));
        parentNode.AppendChild(CreateProps("rotation", action.rotation.ToString("R").Substring(1, action.rotation.ToString("R").Length - 2)));
        parentNode.AppendChild(CreateProps("scale", action.scale.ToString("R").Substring(1, action.scale.ToString("R").Length - 2)));

        parentNode.AppendChild(CreateProps("rotationRelative",((int)action.rotationRelative).ToString()));
        parentNode.AppendChild(CreateProps("playTrigger",action.playTrigger.ToString()));
		parentNode.AppendChild(CreateProps("endPlayTrigger",action.endPlayTrigger.ToString()));
		parentNode.AppendChild(CreateProps("endPlayTime",action.endPlayTime.ToString()));
		parentNode.AppendChild(CreateProps("onEndHide",action.onEndHide.ToString()));

        // Only attack effects carry the three scale and charge fields; damage effects share the
        // rest of this method but skip them.
        if (action.actionType == SkillActionType.ATTACK_EFFECT)
        {
            SkillAttackEffectAction actionSkillAttackEffectAction = action as SkillAttackEffectAction;
            parentNode.AppendChild(CreateProps("scaleMode", actionSkillAttackEffectAction.scaleMode.ToString()));
			parentNode.AppendChild(CreateProps("scaleBaseSize", actionSkillAttackEffectAction.scaleBaseSize.ToString()));
			parentNode.AppendChild(CreateProps("matchStoreageCapacity", actionSkillAttackEffectAction.matchStoreageCapacity.ToString()));
        }
    }
    private void AttackEffectToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillAttackEffectAction actoin = _action as SkillAttackEffectAction;
        this.EffectToXML(parentNode, actoin);
    }
    private void AttackSoundToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillAttackSoundAction actoin = _action as SkillAttackSoundAction;
        parentNode.AppendChild(CreateProps("soundType", ((int)actoin.soundType).ToString()));
        string sounds = string.Empty;
		
		// An empty or null list fails the save after soundType has already been written.
		if(actoin.sounds == null || actoin.sounds.Length == 0)
		{
			DisplayDialog("Error Saving", "保存失败 声音列表不能为空" , "Ok");
			isSaveOK = false;
			return;
		}
		
        // Joins the names with commas and no spaces: ["a", "b", "c"] becomes "a,b,c".
        for (int i = 0; i < actoin.sounds.Length; i++)
        {
            if (i != 0)
            {
                sounds += ",";
            }
           
            sounds += actoin.sounds[i];
        }
        parentNode.AppendChild(CreateProps("sounds", sounds));
        parentNode.AppendChild(CreateProps("rate", actoin.rate.ToString()));
        parentNode.AppendChild(CreateProps("loop", actoin.loop.ToString()));
        parentNode.AppendChild(CreateProps("time", actoin.time.ToString()));
    }
    private void BeHitAnimationToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillDemageAnimationAction actoin = _action as SkillDemageAnimationAction;
        parentNode.AppendChild(CreateProps("hurtanimation", actoin.hurtAnimation.ToString()));
        parentNode.AppendChild(CreateProps("flicker", actoin.flicker.ToString().ToLower()));
    }
    private void BeHitEffectToXML(XmlElement parentNode, SkillAction _action)
    {
        // demageTypeID goes before the shared effect fields. If EffectToXML then rejects the
        // action, the element keeps only this field plus the header.
        SkillDemageEffectAction actoin = _action as SkillDemageEffectAction;
        parentNode.AppendChild(CreateProps("demageTypeID", actoin.demageTypeID.ToString().ToLower()));
        this.EffectToXML(parentNode, actoin);
    }
    private void BeHitSoundToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillDemageSoundAction actoin = _action as SkillDemageSoundAction;
        parentNode.AppendChild(CreateProps("soundType", ((int)actoin.soundType).ToString()));
        string sounds = string.Empty;
		
		// Same rule as for attack sounds, but damage sounds write only sounds and rate, with no
		// loop or time.
		if(actoin.sounds == null || actoin.sounds.Length == 0)
		{
			DisplayDialog("Error Saving", "保存失败 声音列表不能为空" , "Ok");
			isSaveOK = false;
			return;
		}
		
        for (int i = 0; i < actoin.sounds.Length; i++)
        {
            if (i != 0)
            {
                sounds += ",";
            }
          
            sounds += actoin.sounds[i];
        }
        parentNode.AppendChild(CreateProps("sounds", sounds));
        parentNode.AppendChild(CreateProps("rate", actoin.rate.ToString()));
    }
    private void AttackRushToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillAttackRushAction actoin = _action as SkillAttackRushAction;
        parentNode.AppendChild(CreateProps("breakdownObstable", actoin.breakdownObstable.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("rushSpeed", actoin.rushSpeed.ToString()));
        parentNode.AppendChild(CreateProps("rushDist", actoin.rushDist.ToString()));
        parentNode.AppendChild(CreateProps("rushOffset", actoin.rushOffset.ToString()));
    }
	
    public void CameraToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillCameraAction actoin = _action as SkillCameraAction;
        parentNode.AppendChild(CreateProps("shakeType", ((int)actoin.shakeType).ToString()));
        parentNode.AppendChild(CreateProps("shakePower", actoin.shakePower.ToString()));
        parentNode.AppendChild(CreateProps("shakeTime", actoin.shakeTime.ToString()));
		parentNode.AppendChild(CreateProps("shakeFreq",actoin.shakeFreq.ToString()));
        parentNode.AppendChild(CreateProps("isDemageShake", actoin.isDemageShake.ToString()));
        // Same parenthesis trim as the effect vectors, applied to the shake direction.
        parentNode.AppendChild(CreateProps("shakeDir", actoin.shakeDir.ToString("R").Substring(1, actoin.shakeDir.ToString("R").Length - 2)));
        parentNode.AppendChild(CreateProps("bulletTimeScale", actoin.bulletTimeScale.ToString()));
        parentNode.AppendChild(CreateProps("bulletTime", actoin.bulletTime.ToString()));
		
    }
    public void MotionToXML(XmlElement parentNode, SkillAction _action)
    {
		SkillMotionAction actoin = _action as SkillMotionAction;
        parentNode.AppendChild(CreateProps("dirType", ((int)actoin.dirType).ToString()));
        parentNode.AppendChild(CreateProps("executorType", ((int)actoin.executorType).ToString()));
        parentNode.AppendChild(CreateProps("startSpeed", actoin.startSpeed.ToString()));
        parentNode.AppendChild(CreateProps("endSpeed", actoin.endSpeed.ToString()));
        parentNode.AppendChild(CreateProps("moveTime", actoin.moveTime.ToString()));
        parentNode.AppendChild(CreateProps("moveDist", actoin.moveDist.ToString()));
        parentNode.AppendChild(CreateProps("distType", ((int)actoin.distType).ToString()));
        parentNode.AppendChild(CreateProps("offsetDist", actoin.offsetDist.ToString()));
        parentNode.AppendChild(CreateProps("crossNotWalkable", actoin.crossNotWalkable.ToString()));
        parentNode.AppendChild(CreateProps("bindTargetMotion", actoin.bindTargetMotion.ToString()));
        parentNode.AppendChild(CreateProps("demageTargetStop", actoin.demageTargetStop.ToString()));
        parentNode.AppendChild(CreateProps("demageTargetsEventID", actoin.demageTargetsEventID.ToString()));
    }

    public void KeyEventToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillKeyEventAction actoin = _action as SkillKeyEventAction;
        // eventType and eventParam are written as strings without conversion.
        parentNode.AppendChild(CreateProps("eventType", actoin.eventType));
        parentNode.AppendChild(CreateProps("eventParam", actoin.eventParam));
        parentNode.AppendChild(CreateProps("dispatch", actoin.dispatch.ToString().ToLower()));
    }

    public void ConditionToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillConditionAction actoin = _action as SkillConditionAction;
        parentNode.AppendChild(CreateProps("conditionType", ((int)actoin.conditionType).ToString()));
        parentNode.AppendChild(CreateProps("time", actoin.time.ToString()));
        parentNode.AppendChild(CreateProps("ap", actoin.ap.ToString()));
		parentNode.AppendChild(CreateProps("effectType",((int)actoin.effectType).ToString()));
    }

    public void MovePathToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillMovePathAction actoin = _action as SkillMovePathAction;
        parentNode.AppendChild(CreateProps("moveTime", actoin.moveTime.ToString()));
        parentNode.AppendChild(CreateProps("moveSpeed", actoin.moveSpeed.ToString()));
        parentNode.AppendChild(CreateProps("turnSpeed", actoin.turnSpeed.ToString()));
        parentNode.AppendChild(CreateProps("moveDist", actoin.moveDist.ToString()));
    }

    public void SkillWarningToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillWarningAction actoin = _action as SkillWarningAction;
        parentNode.AppendChild(CreateProps("warningType", ((int)actoin.warningType).ToString()));
        parentNode.AppendChild(CreateProps("resID", actoin.resID));
        parentNode.AppendChild(CreateProps("width", actoin.width.ToString()));
        parentNode.AppendChild(CreateProps("height", actoin.height.ToString()));
        parentNode.AppendChild(CreateProps("radius", actoin.radius.ToString()));
        parentNode.AppendChild(CreateProps("angle", actoin.angle.ToString()));
        parentNode.AppendChild(CreateProps("duration", actoin.duration.ToString()));
        parentNode.AppendChild(CreateProps("maxRadius", actoin.maxRadius.ToString()));
        parentNode.AppendChild(CreateProps("changeRadiusSpeed", actoin.changeRadiusSpeed.ToString()));
    }
    /// <summary>
    /// Here offset is written with plain ToString, without the parenthesis trim used for the effect
    /// vectors.
    /// </summary>
    private void HitTargetsToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillDemageTargetsAction actoin = _action as SkillDemageTargetsAction;
        parentNode.AppendChild(CreateProps("id", actoin.id.ToString()));
        parentNode.AppendChild(CreateProps("demageTypeID", actoin.demageTypeID.ToString()));
        parentNode.AppendChild(CreateProps("triggerType", ((int)actoin.triggerType).ToString()));
        parentNode.AppendChild(CreateProps("rangeType", ((int)actoin.rangeType).ToString()));
        parentNode.AppendChild(CreateProps("findTargetType", actoin.findTargetType.ToString()));
        parentNode.AppendChild(CreateProps("findTargetCountType", ((int)actoin.findTargetCountType).ToString()));
        parentNode.AppendChild(CreateProps("radius", actoin.radius.ToString()));
        parentNode.AppendChild(CreateProps("scaleByAttack", actoin.scaleByAttack.ToString()));
        parentNode.AppendChild(CreateProps("width", actoin.width.ToString()));
        parentNode.AppendChild(CreateProps("length", actoin.length.ToString()));
        parentNode.AppendChild(CreateProps("angle", actoin.angle.ToString()));
        parentNode.AppendChild(CreateProps("repeatTime", actoin.repeatTime.ToString()));
        parentNode.AppendChild(CreateProps("repeatCount", actoin.repeatCount.ToString()));
        parentNode.AppendChild(CreateProps("demageTargetStop", actoin.demageTargetStop.ToString()));
        parentNode.AppendChild(CreateProps("hurtTargetOnce", actoin.hurtTargetOnce.ToString()));
        parentNode.AppendChild(CreateProps("offset", actoin.offset.ToString()));
        parentNode.AppendChild(CreateProps("offsetAngle", actoin.offsetAngle.ToString()));
    }

    private void StateChangeToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillStateChangeAction actoin = _action as SkillStateChangeAction;
        parentNode.AppendChild(CreateProps("isMotionMove", actoin.isMotionMove.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("canMove", actoin.canMove.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("isRotation", actoin.isRotation.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("isCanUseSkill", actoin.isCanUseSkill.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("isCanCancelSkill", actoin.isCanCancelSkill.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("comboSkillID", actoin.comboSkillID.ToString()));
    }
    private void BuffToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillBuffAction actoin = _action as SkillBuffAction;
        // When reached from ActionToXML this is always true, because test buffs return earlier, so
        // the three fields are always written.
        if (actoin.isTest == false)
        {
            parentNode.AppendChild(CreateProps("buffID", actoin.buffID.ToString()));
            parentNode.AppendChild(CreateProps("isTest", actoin.isTest.ToString().ToLower()));
            parentNode.AppendChild(CreateProps("attachType", ((int)actoin.attachType).ToString()));
        }
    }

    private void SkillProgressBarToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillProgressBarAction actoin = _action as SkillProgressBarAction;
        parentNode.AppendChild(CreateProps("time", actoin.time.ToString()));
        parentNode.AppendChild(CreateProps("minPercent", actoin.minPercent.ToString()));
        parentNode.AppendChild(CreateProps("fullfactor", actoin.fullfactor.ToString()));
        parentNode.AppendChild(CreateProps("storeageCapacitySkillID", actoin.storeageCapacitySkillID.ToString()));
        parentNode.AppendChild(CreateProps("loadingName", actoin.loadingName));
        parentNode.AppendChild(CreateProps("isNotEffectSkill", actoin.isNotEffectSkill.ToString().ToLower()));

    }
    private void BulletEffectToXML(XmlElement parentNode, SkillAction _action)
    {
        SkillBulletEffectAction actoin = _action as SkillBulletEffectAction;
        parentNode.AppendChild(CreateProps("trajectoryType", ((int)actoin.trajectoryType).ToString()));
        // Goes through ToLower, so a null resID or hitTargetEffectID is written as an empty tag
        // rather than failing.
        parentNode.AppendChild(CreateProps("resid", ToLower(actoin.resID)));
        parentNode.AppendChild(CreateProps("shotPointName", actoin.shotPointName));
        parentNode.AppendChild(CreateProps("hitPointName", actoin.hitPointName));
        parentNode.AppendChild(CreateProps("moveSpeed", actoin.moveSpeed.ToString()));
        parentNode.AppendChild(CreateProps("penetrateObstruct", actoin.penetrateObstruct.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("targetCollideDetect", actoin.targetCollideDetect.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("adjustFace", actoin.adjustFace.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("lockTarget", actoin.lockTarget.ToString().ToLower()));
        // Same parenthesis trim as the effect vectors.
        parentNode.AppendChild(CreateProps("targetOffset", actoin.targetOffset.ToString("R").Substring(1, actoin.targetOffset.ToString("R").Length - 2)));
        parentNode.AppendChild(CreateProps("totalMoveTime", actoin.totalMoveTime.ToString()));
        parentNode.AppendChild(CreateProps("curveAngle", actoin.curveAngle.ToString()));
        parentNode.AppendChild(CreateProps("turnFactor", actoin.turnFactor.ToString()));
        parentNode.AppendChild(CreateProps("sinFreq", actoin.sinFreq.ToString()));
        parentNode.AppendChild(CreateProps("sinAmp", actoin.sinAmp.ToString()));
        parentNode.AppendChild(CreateProps("randomAngle", actoin.randomAngle.ToString()));
        parentNode.AppendChild(CreateProps("preMoveTime", actoin.preMoveTime.ToString()));
        parentNode.AppendChild(CreateProps("isCrossHit", actoin.isCrossHit.ToString().ToLower()));
        parentNode.AppendChild(CreateProps("offsetAngle", actoin.offsetAngle.ToString()));
        parentNode.AppendChild(CreateProps("maxMoveDest", actoin.maxMoveDest.ToString()));
        parentNode.AppendChild(CreateProps("hitTargetsActionId", actoin.hitTargetsActionId.ToString()));
        parentNode.AppendChild(CreateProps("hitTargetEffectID", ToLower(actoin.hitTargetEffectID)));
        parentNode.AppendChild(CreateProps("hitTargetSound", actoin.hitTargetSound.ToString()));
        parentNode.AppendChild(CreateProps("hitTargetEffectPlayTime", actoin.hitTargetEffectPlayTime.ToString()));
        parentNode.AppendChild(CreateProps("fadeOutTime", actoin.fadeOutTime.ToString()));
    }

    public bool DisplayDialog(string title, string message, string ok)
    {
        return false;
    }
    public bool DisplayDialog(string title, string message, string ok, string cancel)
    {
        return false;
    }

	//统一对资源路径进行小写
	public string ToLower(string v)
	{
		// Null becomes an empty string, so XML writers get an empty tag instead of a null
		// InnerText.
		if (v==null) {
			return string.Empty;
		}
        v = v.ToLower();
        return v;
	}
}
