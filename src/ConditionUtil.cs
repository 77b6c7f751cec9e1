/*
 * Parses condition strings from config into comma-separated fields and evaluates them against the
 * current role, coin balances and server time. ParseCondition is the common parser: its entries
 * carry a type or attribute id first and a value last, and the lookup and check methods read them.
 * The attribute helpers combine bonuses expressed in units of 1/10000, and the array helpers turn
 * comma lists into typed arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Game;

public class ConditionUtil {

	/// <summary>
	/// Matches a run of digits, commas, signs and question marks that starts and ends with a digit,
	/// so "{{1,30},{2,5}}" yields "1,30" and "2,5". A lone digit such as "{7}" yields no match,
	/// because at least two digits are needed.
	/// </summary>
	private static readonly string CONDTION_REGEX = @"-?\d+[-?\d,]*-?\d+(\.\d+)?";
	/// <summary>
	/// Matches a bracketed comma list such as "[1,2,3]", brackets included.
	/// </summary>
	private static readonly string BUFF_PARAM_REGEX = @"\[[0-9,]*\]";
	/// <summary>
	/// Matches a braced list of digits and commas, or a braced list that contains one bracketed
	/// group, keeping the braces.
	/// </summary>
	private static readonly string SPEC_CONDTION_REGEX = @"{[0-9,]*}|{[0-9,]*,\[[0-9,\[\]]*\][0-9,]*}";


	/// <summary>
	/// Returns the value of the first entry whose first field equals type: the third field for
	/// three-field entries, otherwise the second. For [["5","100"],["7","2","30"]] and type 7 the
	/// result is 30. No match or a null list gives 0.
	/// </summary>
	public static int GetCondtionValue(List<string[]> condtions, uint type)
	{
		if (condtions != null) {
			string typeStr = Convert.ToString(type);
			for(int i=0; i<condtions.Count; i++){
				string[] cond = condtions[i];
				if(cond[0].Equals(typeStr)){
					if(cond.Length == 3){
						return int.Parse(cond[2]);
					}else{
						return int.Parse(cond[1]);
					}
				}
			}
		}
		return 0;
	}

	public static int GetCondtionValue(List<string[]> condtions)
	{
		if (condtions != null) {
			// Returns on the first iteration, so only the first entry's value is read; an empty or
			// null list gives 0.
			for(int i=0; i<condtions.Count; i++){
				string[] cond = condtions[i];
				if(cond.Length == 3){
					return int.Parse(cond[2]);
				}else{
					return int.Parse(cond[1]);
				}
			}
		}
		return 0;
	}

	public static int GetCondtionTypeId (string[] cond){
		return GetCondtionTypeId (int.Parse (cond [0]), int.Parse (cond [1]));
	}

	/// <summary>
	/// Goods ids are already type ids; career, feature and role skin ids are mapped through their
	/// configs, and any other type is treated as a coin type.
	/// </summary>
	public static int GetCondtionTypeId (int type, int typeid){
		if (type == (int)EAttrID.Coin_GoodsId) {
			return typeid;
		}
		if (type == (int)EAttrID.Coin_CarrerId) {
			ConfigCarrerData carrer = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig ((uint)typeid);
			return carrer.typeid;
		}
		if (type == (int)EAttrID.Coin_FeatureId) {
			ConfigFeatureData feature = Singleton<FeatureDataMgr>.Instance.GetFeatureConfigByID (typeid);
			return feature.typeid;
		}
		if (type == (int)EAttrID.Coin_RoleSkinId) {
			ConfigRoleSkin skin = Singleton<SceneConfigMgr>.Instance.GetRoleSkin (typeid);
			return skin.typeid;
		}
		return Singleton<Global>.Instance.GetCoin ((uint)type).typeid;
	}

	public static bool CheckCondition(string cond){
		List<string[]> condList = ParseCondition (cond);
		// An empty condition (null from ParseCondition) asks for nothing, so it holds.
		for (int i=0; condList != null && i<condList.Count; i++) {
			string[] tmp = condList[i];
			if(tmp.Length > 2){
				if(!CheckParam(tmp[0], tmp[1],tmp[2])){
					return false;
				}
			}else{
				if(!CheckParam(tmp[0], tmp[1])){
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Only role level and VIP level are checked, as "at least param". Any other key, or a field
	/// that fails to parse (logged), returns false.
	/// </summary>
	private static bool CheckParam(string keyStr, string paramStr){
		try{
			int key = int.Parse(keyStr);
			int param = int.Parse(paramStr);

			if(key == (int)EAttrID.ROLE_LV){
				return Singleton<Global>.Instance.role.lv >= param;
			}else if(key == (int)EAttrID.ROLE_VIPLV){
				return Singleton<Global>.Instance.role.vip_lv >= param;
			}
		}catch(System.Exception ex){
			GLogger.LogError(ex.Message);
		}

		return false;
	}
	 
	private static bool CheckParam(string keyStr, string param1Str, string param2Str){

		return false;
	}

	public static List<string[]> ParseCondition (string condition){
		if (!string.IsNullOrEmpty (condition)) {
			List<String[]> condtions = new List<string[]>();
			MatchCollection matches = Regex.Matches(condition, CONDTION_REGEX);
			for (int i=0; i<matches.Count; ++i){
				Match m = matches[i];
				// Each match becomes one entry; "1,30" splits into ["1","30"].
				string[] cond = Convert.ToString (m).Split (',');
				condtions.Add(cond);
			}
			return condtions;
		}
		return null;
	}

	public static List<string[]> ParseBuffCondition (string condition)
	{
		if (!string.IsNullOrEmpty (condition)) {
			List<String[]> condtions = new List<string[]> ();
			MatchCollection matches = Regex.Matches (condition, BUFF_PARAM_REGEX);
			for (int i = 0; i < matches.Count; ++i) {
				Match m = matches [i];
				string str = Convert.ToString (m);
				// Drops the enclosing brackets before splitting; "[]" becomes a single empty
				// field.
				str = str.Substring(1, str.Length - 2);
				string[] cond = str.Split (',');
				condtions.Add (cond);
			}
			return condtions;
		}
		return null;
	}

	/// <summary>
	/// Reads the second field of the first parsed entry. A non-empty string with no match leaves
	/// the list empty, and the index then throws.
	/// </summary>
	public static int GetConditionValue (string condition) {
		if (!string.IsNullOrEmpty (condition)) {
			List<String[]> condtions = ParseCondition(condition);
			return int.Parse(condtions[0][1]);
		}
		return 0;
	}

	public static List<string> ParseSpecCondition (string condition){
		if (!string.IsNullOrEmpty (condition)) {
			List<String> condtions = new List<string>();
			// Matches keep their braces, so callers get strings such as "{1,2}".
			MatchCollection matches = Regex.Matches(condition, SPEC_CONDTION_REGEX);
			for (int i=0; i<matches.Count; ++i){
				Match m = matches[i];
				condtions.Add(Convert.ToString (m));
			}
			return condtions;
		}
		return null;
	}

	/// <summary>
	/// Returns the shared value of the first two-field match whose fields are equal, so "{3,3}"
	/// gives "3". Otherwise the input comes back unchanged; an empty input gives "0".
	/// </summary>
	public static string GetCondtionValue(string singleCondition){
		if (!string.IsNullOrEmpty (singleCondition)) {
			MatchCollection matches = Regex.Matches(singleCondition, CONDTION_REGEX);
			for (int i=0; i<matches.Count; ++i){
				Match m = matches[i];
				string[] tmpcond = Convert.ToString (m).Split (',');
				if(tmpcond.Length == 2 && tmpcond[0] == tmpcond[1]){
					return tmpcond[0];
				}
			}
			return singleCondition;
		}

		return "0";
	}

	/// <summary>
	/// Returns field index (0 or 1) of the first two-field match, and other indexes throw. No
	/// two-field match, or an empty input, gives "0".
	/// </summary>
	public static string GetCondtionValue(string condtion, int index)
	{
		if (!string.IsNullOrEmpty (condtion)) {
			MatchCollection matches = Regex.Matches(condtion, CONDTION_REGEX);
			for (int i=0; i<matches.Count; ++i){
				Match m = matches[i];
				string[] tmpcond = Convert.ToString (m).Split (',');
				if(tmpcond.Length == 2){
					return tmpcond[index];
				}
			}
		}

		return "0";
	}

	/// <summary>
	/// Decodes an encoded attribute type. Values above EAttrValueType.Negative mark a negative
	/// bonus, and the id is attrType minus 1000, minus Percent as well when the amount above
	/// Negative exceeds Percent. Non-negative types only test for and remove the Percent offset.
	/// </summary>
	public static void GetAttrResult(int attrType, out bool negative, out bool percent, out int attrId){
		negative = attrType - (int)EAttrValueType.Negative > 0;
		percent = false;
		attrId = attrType;
		if (negative) {
			if(attrType - (int)EAttrValueType.Negative > (int)EAttrValueType.Percent){
				percent = true;
				attrId = attrType - 1000 - (int)EAttrValueType.Percent;
			}else{
				attrId = attrType - 1000;
			}
		} else {
			if(attrType - (int)EAttrValueType.Percent > 0){
				attrId = attrId - (int)EAttrValueType.Percent;
				percent = true;
			}
		}
	}

	/// <summary>
	/// A percentage bonus is first converted into an amount of baseValue (base 500 with add 2000
	/// gives 100) and then simply added. Flat bonuses in units of 1/10000 compound instead: 1000
	/// and 2000 give ((11000 × 12000) − 100000000) / 10000 = 3200.
	/// </summary>
	public static void AddAckAttrValue(ref double attrValue, double baseValue, bool negative, bool percent, double addvalue, bool minZero = true){
		double tmpValue = addvalue;
		if (percent) {
			tmpValue = baseValue * addvalue / 10000.0;
		}
		if (negative) {
			tmpValue = -tmpValue;
		}	
		
		if (percent) {
			attrValue = attrValue + tmpValue;
		}else{
			attrValue = ((10000.0 + attrValue) * (10000.0 + tmpValue) - 100000000) / 10000.0;
		}
		if(minZero){
			attrValue = Math.Max(0, attrValue);
		}
	}

	/// <summary>
	/// Flat bonuses combine through their complements: 1000 and 2000 give (100000000 − 9000 × 8000)
	/// / 10000 = 2800. A percentage bonus is converted from baseValue and added.
	/// </summary>
	public static void AddAvoidAttrValue(ref double attrValue, double baseValue, bool negative, bool percent, double addvalue, bool minZero = true){
		double tmpValue = addvalue;
		if (percent) {
			tmpValue = baseValue * addvalue / 10000.0;
		}
		if (negative) {
			tmpValue = -tmpValue;
		}	
		
		if (percent) {
			attrValue = attrValue + tmpValue;
		}else{
			attrValue = (100000000 - (10000.0 - attrValue) * (10000.0 - tmpValue))/ 10000.0;
		}
		if(minZero){
			attrValue = Math.Max(0, attrValue);
		}
	}

	/// <summary>
	/// Plain sum: a percentage addvalue is first scaled by baseValue / 10000, a negative one is
	/// subtracted, and minZero clamps the result at 0.
	/// </summary>
	public static void AddAttrValue(ref double attrValue, double baseValue, bool negative, bool percent, double addvalue, bool minZero = true){
		double tmpValue = addvalue;
		if (percent) {
			tmpValue = baseValue * addvalue / 10000.0;
		}
		if (negative) {
			tmpValue = -tmpValue;
		}		
		attrValue = attrValue + tmpValue;
		if(minZero){
			attrValue = Math.Max(0, attrValue);
		}
	}

	public static void AddAttrValue(ref int attrValue, int baseValue, bool negative, bool percent, int addvalue, bool minZero = true){
		int tmpValue = addvalue;
		if (percent) {
			// 基础属性 * 系统属性 / 10000
			tmpValue = (baseValue * addvalue) / 10000;
		}
		if (negative) {
			tmpValue = -tmpValue;
		}		
		attrValue = attrValue + tmpValue;
		if(minZero){
			attrValue = Mathf.Max(0, attrValue);
		}
	}

	/// <summary>
	/// Compares the role's balance for six known coin types, and any other type yields false. A
	/// false result shows a shortage tip built from GetCoinName.
	/// </summary>
	public static bool CheckHasCoin(uint needCoin, uint coinType , bool tip = true){
		bool result = false;
		if (coinType == (int)EAttrID.COIN_GOLD) {
			result = Singleton<Global>.Instance.role.coin.gold >= needCoin;
		} else if (coinType == (int)EAttrID.COIN_BGOLD) {
			result = Singleton<Global>.Instance.role.coin.bgold >= needCoin;	
		} else if (coinType == (int)EAttrID.COIN_SILVER) {
			result = Singleton<Global>.Instance.role.coin.silver >= needCoin;
		} else if (coinType == (int)EAttrID.COIN_BSILVER) {
			result = Singleton<Global>.Instance.role.coin.bsilver >= needCoin;
		}else if (coinType == (int)EAttrID.COIN_EGG) {
			result = Singleton<Global>.Instance.role.coin_ex.egg >= needCoin;
		}else if (coinType == (int)EAttrID.COIN_BADGEC) {
			result = Singleton<Global>.Instance.role.coin_ex.badgec >= needCoin;
		}

		if (!result) {
			SingletonMonoBehaviour<TipsManager>.Instance.Tip (GetCoinName (coinType) + "不足");
		}

		return result;
	}

	public static bool CheckTimeEnd(uint endTime, bool tip = true){
		// An end time of 0 means the item never expires.
		if (endTime == 0) {
			return false;
		}
		// The item counts as expired once server time reaches endTime, and the tip appears only
		// when it has expired and tip is true.
		bool result = endTime <= Singleton<Global>.Instance.systemTime;
		if (result && tip) {
			SingletonMonoBehaviour<TipsManager>.Instance.Tip("该道具已过期");
		}
		return result;
	}

	/// <summary>
	/// 判断当前时间是否在区间可使用
	/// </summary>
	/// <returns>
	/// 时间区间字符串 "{2017-01-04 00:00:01,2017-01-05 00:00:00}"
	/// </returns>
	/// <param name='timeStr'>
	/// Time string.
	/// </param>
	/// <param name='sysTime'>
	/// Systime.
	/// </param>
	public static bool CheckTime(string timeStr, uint sysTime){
		// Removes braces and quotes, then splits on the comma between start and end, so the dates
		// themselves must hold no comma.
		string str = timeStr.Replace("{","").Replace("}","").Replace("\"","");
		System.DateTime newTime0 = new System.DateTime(1970,1,1,00,00,00);

		string[] times = str.Split(',');
		System.DateTime t1, t2;
		double checkTime, totalTime;
		// Both dates are parsed as local time and converted to UTC before being measured in
		// seconds from 1970-01-01 for comparison with sysTime. The start is inclusive and the end
		// exclusive.
		t1 = System.DateTime.Parse(times[0]).ToUniversalTime();
		t2 = System.DateTime.Parse(times[1]).ToUniversalTime();

		System.TimeSpan ts = t1 - newTime0;
		checkTime = ts.TotalSeconds;
		totalTime = (t2 - newTime0).TotalSeconds;

		return sysTime >= checkTime && sysTime < totalTime;
	}

	public static string GetCoinName(uint coinType){
		switch (coinType) {
		case (int)EAttrID.COIN_GOLD: return "钻石";
		case (int)EAttrID.COIN_SILVER: return "金币";
		case (int)EAttrID.COIN_EGG: return "数码蛋";
		case (int)EAttrID.COIN_BADGEC: return "徽章碎片";
		}
		return "";
	}

	/// <summary>
	/// For goods, career, feature and skin entries, the name comes from the config for the id in
	/// the second field; otherwise the first field is read as a coin type.
	/// </summary>
	public static string GetCoinName(string[] cond){
		uint coinType = uint.Parse (cond [0]);
		if (coinType == (int)EAttrID.Coin_GoodsId) {
			GoodsData goods = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById (int.Parse (cond [1]));
			return goods.name;
		}
		if (coinType == (int)EAttrID.Coin_CarrerId) {
			ConfigCarrerData carrer = Singleton<SceneConfigMgr>.Instance.GetCarrerConfig (uint.Parse(cond [1]));
			return carrer.name;
		}
		if (coinType == (int)EAttrID.Coin_FeatureId) {
			ConfigFeatureData feature = Singleton<FeatureDataMgr>.Instance.GetFeatureConfigByID (int.Parse(cond [1]));
			return feature.name;
		}
		if (coinType == (int)EAttrID.Coin_RoleSkinId) {
			ConfigRoleSkin skin = Singleton<SceneConfigMgr>.Instance.GetRoleSkin (int.Parse (cond [1]));
			return skin.name;
		}
			
		return GetCoinName (coinType);
	}

	public static int GetCoinGoodsTypeId (uint coinType){
		return Singleton<Global>.Instance.GetCoin (coinType).typeid;
	}

	public static Dictionary<int,AttrValues> ParseAttrs(string attrCondtion){
		Dictionary<int,AttrValues> condDic = new Dictionary<int, AttrValues>();
		List<string[]> condlist = ConditionUtil.ParseCondition (attrCondtion);
		// An empty string (null from ParseCondition) gives no attributes.
		for (int i=0; condlist != null && i<condlist.Count; i++) {
			string[] tmp = condlist[i];
			AttrValues av = new AttrValues();
			av.attrid = int.Parse(tmp[0]);
			if(tmp.Length == 2){
				// ，2个值
				av.valuecount = 2;
				av.value = float.Parse(tmp[1]);
			}else if(tmp.Length == 3){
				// ，3个值
				av.valuecount = 3;
				av.valueMiddle = float.Parse(tmp[1]);
				av.value = float.Parse(tmp[2]);
			}
			// A repeated attribute id replaces the earlier entry, and entries with other field
			// counts have only attrid set.
			condDic[av.attrid] = av;
		}
		
		return condDic;
	}

	/// <summary>
	/// Empty or null text gives null rather than an empty array.
	/// </summary>
	public static string[] StringToStringArray(string text){
		if (!string.IsNullOrEmpty (text)) {
			string[] tmp = text.Split (',');
			string[] ret = new string[tmp.Length];
			for (int i=0; i<tmp.Length; i++) {
				ret [i] = tmp [i];
			}
			return ret;
		}
		return null;
	}

	public static int[] StringToIntArray(string text){
		if (!string.IsNullOrEmpty (text)) {
			string[] tmp = text.Split (',');
			int[] ret = new int[tmp.Length];
			// A blank field, as in "1,,2", makes int.Parse throw.
			for (int i=0; i<tmp.Length; i++) {
				ret [i] = int.Parse (tmp [i]);
			}
			return ret;
		}
		return null;
	}

	public static uint[] StringToUintArray (string text)
	{
		if (!string.IsNullOrEmpty (text)) {
			string[] tmp = text.Split (',');
			uint[] ret = new uint[tmp.Length];
			for (int i=0; i<tmp.Length; i++) {
				ret [i] = uint.Parse (tmp [i]);
			}
			return ret;
		}
		return null;
	}

	public static float[] StringToFloatArray(string text){
		if (!string.IsNullOrEmpty (text)) {
			string[] tmp = text.Split (',');
			float[] ret = new float[tmp.Length];
			for (int i=0; i<tmp.Length; i++) {
				ret [i] = float.Parse (tmp [i]);
			}
			return ret;
		}
		return null;
	}

	/// <summary>
	/// Each element is cast with "as", so elements not of type T become null; a null or empty list
	/// gives null.
	/// </summary>
	public static T[] ToCustomArray<T,M> (List<M> list) where T : m_base where M : m_base{
		if (list != null && list.Count > 0) {
			T[] array = new T[list.Count];
			for (int i=0; i<list.Count; i++) {
				array[i] = list[i] as T;
			}
			return array;
		}
		return null;
	}
}
