/*
 * Holds the parsed buff templates, clones them into pooled instances, and updates the active buffs
 * each frame. CreateBuff takes a cached instance or clones a template, and RegisterBuff adds it to
 * the active list. Update or ClearBuffs moves released buffs back into the per-id cache through
 * UnRegisterBuff. Templates come from InitBuffConfigs or InitBuffConfigsByFile; until then
 * mRawBuffs is empty and creation fails with a logged error.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffManager : Singleton<BuffManager>
{
	protected Dictionary<int,Buff> mRawBuffs;//原始数据
	protected Dictionary<int,List<Buff>> mCacheBuffs;//缓存buff
	protected List<Buff> mActiveBuffs;//已经激活buff
	/// <summary>
	/// Staging list for buffs to unregister; Update and ClearBuffs fill it and empty it within the
	/// same call.
	/// </summary>
	protected List<Buff> mDeactiveBuffs;

	/// <summary>
	/// Binary per-buff config rows, filled only by InitBuffConfigs and null until then.
	/// </summary>
	protected Dictionary<int,ConfigBuff> mBuffConfig;
	public BuffManager()
	{
		mActiveBuffs = new List<Buff>();
		mRawBuffs = new Dictionary<int, Buff>();
		mCacheBuffs = new Dictionary<int, List<Buff>>();
		mDeactiveBuffs = new List<Buff>();
	}

	public Dictionary<int, Buff> rawBuffs {
		get {
			return mRawBuffs;
		}
		set {
			mRawBuffs = value;
		}
	}

	//读取buff配置
	public void InitBuffConfigsByFile()
	{
		//先读取原始数据
		string buffXmlPath = Application.dataPath + "/_Assetbundles/Configs/Buff.xml";
		// Replaces the whole template table and leaves mBuffConfig untouched.
		Dictionary<int,Buff> configBuffs = XMLReader.ReadTexts<int,Buff>(FileTools.FileToString(buffXmlPath,System.Text.Encoding.UTF8),"读取Buff.xml出错");
		mRawBuffs = configBuffs;

	}
	public void InitBuffConfigs(){
		mRawBuffs = XMLReader.ReadConfigs<int,Buff>("Buff","解析Buff出错");
		mBuffConfig = XMLReader.ReadBinaryConfigs<int,ConfigBuff>("f_buff");
	}

	public BuffAction CreateAction(string args)
	{
		// args holds the numeric BuffActionType, and int.Parse throws on non-numeric text. An
		// unlisted value logs an error and returns null.
		BuffActionType baType = (BuffActionType)int.Parse(args);
		if(baType == BuffActionType.ANIMATION){
			return new BuffAnimationAction();
		}else if(baType == BuffActionType.EFFECT){
			return new BuffEffectAction();
		}else if(baType == BuffActionType.SOUND){
			return new BuffSoundAction();
		}else if(baType == BuffActionType.STATE_CHANGE){
			return new BuffStateChangeAction();
		}else if(baType == BuffActionType.KEY_EVENT){
			return new BuffKeyEventAction();
		}else if(baType == BuffActionType.SCREEN_COLOR){
			return new BuffScreenColorAction();
		}else if(baType == BuffActionType.EVO_UPDATE_MATERIAL){
			return new BuffEVOMaterialUpdateAction();
		}
		else if(baType == BuffActionType.CAMERA){
			return new BuffCameraAction();
		}
		else if(baType == BuffActionType.MOTION_EFFECT){
			return new BuffMotionEffectAction();
		}
		else
			GLogger.LogError(string.Format("can not find buff action {0}",args));
		return null;
	}

	public bool HasSound(string path){
		bool hasSound = false;
		BuffSoundAction soundAction;
		foreach(KeyValuePair<int,Buff> kvp in mRawBuffs){
			// Scans every action of every template, and a match anywhere makes the result true.
			foreach(BuffAction action in kvp.Value.buffActions){
				if(action.actionType == BuffActionType.SOUND){
					soundAction = action as BuffSoundAction;
					if(soundAction.sound == path){
						hasSound = true;
					}
				}
			}
		}
		return hasSound;
	}

	public bool HasEffect(string path){
		bool hasEffect = false;
		BuffEffectAction effectAction;
		foreach(KeyValuePair<int,Buff> kvp in mRawBuffs){
			foreach(BuffAction action in kvp.Value.buffActions){
				if(action.actionType == BuffActionType.EFFECT){
					effectAction = action as BuffEffectAction;
					// Matches by substring: the result is true when the given path contains an
					// effect's resID.
					if(path.Contains(effectAction.resID)){
						hasEffect = true;
					}
				}
			}
		}
		return hasEffect;
	}

	public ConfigBuff GetBuffConfig(int id){
		if(mBuffConfig != null){
			ConfigBuff f;
			// A missing id logs an error and returns the null left in the out parameter. A null
			// table returns null without logging.
			if(!mBuffConfig.TryGetValue(id,out f)){
				GLogger.LogError(string.Format("can not find buff config {0}",id));
			}
			return f;
		}
		return null;
	}

	public Buff CreateBuff(int buffID)
	{
		Buff buff = null;
		List<Buff> cachedBuffs;
		mCacheBuffs.TryGetValue(buffID,out cachedBuffs);
		// Pooled instances are used first; a template is cloned only when the pool for this id is
		// empty. Both paths end in Reset.
		if(cachedBuffs != null && cachedBuffs.Count > 0){
			buff = cachedBuffs[0];
			cachedBuffs.RemoveAt(0);
		}
		else{
			mRawBuffs.TryGetValue(buffID,out buff);
			if(buff == null)
			{
				GLogger.LogError(string.Format("can not find buff id:{0}",buffID));
				return null;
			}
			buff = buff.Clone();
		}
		buff.Reset();
		return buff;
	}

	public Buff GetRawBuff(int buffID){
		Buff buff;
		mRawBuffs.TryGetValue(buffID,out buff);
		if(buff == null)
		{
			GLogger.LogError(string.Format("can not find buff id:{0}",buffID));
			return null;
		}
		return buff;
	}

	public void CacheBuff(Buff buff)
	{
		List<Buff> cachedBuffs;
		mCacheBuffs.TryGetValue(buff.id,out cachedBuffs);
		if(cachedBuffs == null){
			cachedBuffs = new List<Buff>();
			mCacheBuffs[buff.id] = cachedBuffs;
		}
		cachedBuffs.Add(buff);
	} 

	public Buff RegisterBuff(int buffID){
		Buff buff = CreateBuff(buffID);
		if(buff == null){
			return null;
		}
		mActiveBuffs.Add(buff);
		return buff;
	}

	protected void UnRegisterBuff(Buff buff)
	{
		int buffIndex = mActiveBuffs.IndexOf(buff);
		// Only buffs still in the active list are moved to the cache, so unregistering a buff
		// twice does not cache it twice.
		if(buffIndex >= 0)
		{
			mActiveBuffs.RemoveAt(buffIndex);
			CacheBuff(buff);
		}
	}

	public void ClearBuffs()
	{
		// Every active buff is released and staged first, then unregistered, so the active list is
		// not shrunk while it is being indexed.
		int len = mActiveBuffs.Count;
		for (int i = 0;i<len;i++)
		{
			mActiveBuffs[i].Release();
			mDeactiveBuffs.Add(mActiveBuffs[i]);
		}
		while(mDeactiveBuffs.Count > 0)
		{
			UnRegisterBuff(mDeactiveBuffs[0]);
			mDeactiveBuffs.RemoveAt(0);
		}
	}

	public int GetBuffCount()
	{
		return mActiveBuffs.Count;
	}

	public void Update(float dt)
	{
		// The count is captured first, so buffs registered during this loop are first updated on
		// the next call. Released buffs are cached after the loop.
		int activeCount = mActiveBuffs.Count;
		for(int i = 0;i<activeCount;i++)
		{
			mActiveBuffs[i].Update(dt);
			if(mActiveBuffs[i].state == BuffState.RELEASE)
			{
				mDeactiveBuffs.Add(mActiveBuffs[i]);
			}
		}
		while(mDeactiveBuffs.Count > 0)
		{
			UnRegisterBuff(mDeactiveBuffs[0]);
			mDeactiveBuffs.RemoveAt(0);
		}
	}
}
