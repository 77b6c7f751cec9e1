/*
 * Singleton that holds the current role, shared configuration tables and a server clock. InitDatas
 * must run before GetETC or GetCoin, since it loads the etc and coin tables and reads camera and
 * speed values from the etc table. The packet and attribute-name tables load lazily on first
 * lookup. Server time is kept as a value plus the Unity time it was set at, so reads keep
 * advancing between server updates.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

public class Global : Singleton<Global>
{
	public Ping ping = new Ping();
	
	public float runAnimSpeed = 1.0f;
	public bool initGame;
	
	public Game.p_role role;
	
	//当前的游戏场景
	public static GameScene GAME_SCENE
	{
		get { return Singleton<GameScene>.Instance; }
	}
	
	public void InitDatas(){
		etcs = XMLReader.ReadBinaryConfigs<string , ConfigEtc> ("f_etc");
		coins = XMLReader.ReadBinaryConfigs<uint , CoinData> ("f_coin");
		// float.Parse throws if the etc value is not a number, and the rest of InitDatas is then
		// skipped.
		Singleton<GameScene>.Instance.defaultCameraViewDist = float.Parse(GetETC("camera_view_dist"));
		speedCost = float.Parse (GetETC ("vmap_speed_cost"));
	}
	
	protected double mSystemTime;
	protected float mSetSystemTime;//设置时的unity时间,方便计算 
	public float speedCost;
	
	public float AverageNetworkDelay;
	public uint lastEnergy;
	
	public ConfigPacket GetPacket(uint id){
		// Loads the whole table on the first call. A missing id is logged and null is returned, so
		// callers must check the result.
		if (packets == null) {
			packets = XMLReader.ReadBinaryConfigs<uint , ConfigPacket> ("f_packet");
		}
		
		ConfigPacket t_packet = null;
		packets.TryGetValue (id , out t_packet);
		if (t_packet == null) {
			GLogger.LogError (string.Format ("Can not find f_packet key:{0}" ,id));
		}
		return t_packet;
		
	}
	
	protected Dictionary<string , ConfigEtc> etcs;
	protected Dictionary<uint , CoinData> coins;
	protected Dictionary<int , ConfigAttrName> attrNames;
	protected Dictionary<uint , ConfigPacket> packets;
	
	public string GetETC(string key){
		ConfigEtc etc = null;
		etcs.TryGetValue (key , out etc);
		if (etc == null) {
			GLogger.LogError (string.Format ("Can not find etc key:{0}" ,key));
			return string.Empty;
		}
		return etc.value;
	}
	
	public CoinData GetCoin(uint key){
		CoinData etc = null;
		coins.TryGetValue (key , out etc);
		if (etc == null) {
			GLogger.LogError (string.Format ("Can not find coin key:{0}" ,key));
		}
		return etc;
	}
	
	public double lastOperateTime;
	public void SetLastOperateTime(){
		// Stores the raw value last set, not the extrapolated systemTime.
		lastOperateTime = mSystemTime;
	}
	public double systemTime {
		get{
			if(mSetSystemTime > 0){
				// Extrapolates from the last server value: a value of 1000 set at Time.time 5 and
				// read at Time.time 7.5 gives 1002.5.
				return mSystemTime + (Time.time - mSetSystemTime);
			}
			return mSystemTime;
		}
		set{
			mSystemTime = value;
			mSetSystemTime = Time.time;
		}
	}
	
	string mNickName;// 没必要存储自己的昵称，数据由服务器推送
	public string nickName{
		set{
			mNickName = value;
			// Dispatches on every assignment, even when the name is unchanged.
			GameDispatcher.Dispatch ("NICK_NAME_CHANGE");
		}
		get{
			return mNickName;
		}
	}
	
	public string GetAttrName(int attr){
		if (attrNames == null) {
			attrNames = XMLReader.ReadBinaryConfigs<int , ConfigAttrName> ("f_attr_id");
		}
		// Only the last two decimal digits pick the name, so 1203 and 3 both look up id 3; an
		// unknown id gives an empty string.
		if (attrNames.ContainsKey (attr%100)) {
			return attrNames [attr%100].name;
		}
		return string.Empty;
	}
	
	
	byte msex;
	
	public string GetMyHeadIconUrl(){
		if(role != null){
			// Falls back to a default icon chosen by career when the role has no custom URL.
			if(string.IsNullOrEmpty(role.head_url)){
				return AssetBundleURL.GetHeadIcon(role.carrer.ToString());
			}else{
				return role.head_url;
			}
		}
		return string.Empty;
	}
	
	public string GetHeadIconUrl(string head_url , string carrer){
		if(string.IsNullOrEmpty(head_url)){
			return AssetBundleURL.GetHeadIcon(carrer);
		}
		return head_url;
	}
	
	public bool IsTeamFightMap(uint map){
		return map == SceneDataManager.TEAM_FIGHT_MAP;
	}
	
	public bool IsMatchMap(uint map){
		return map == SceneDataManager.TEAM_FIGHT_MAP;
	}
	
	public bool IsTeamFightMap(){
		return Singleton<GameScene>.Instance.sceneID == SceneDataManager.TEAM_FIGHT_MAP;
	}
}
