/*
 * Holds the item table, loaded once from the binary config "f_item" on first use, and answers
 * queries over it. These cover lookup by id, whether an item's first effect has type 17 or 15, the
 * sell string for such an item when the matching feature or skin has timeout 0, and filtered lists
 * of group 7 items. InitGoodsConfig also fills two static fragment ids from global settings;
 * IsCommonUseSkinFrag reads them without loading first.
 */
using System.Collections.Generic;
using Game;
public class GoodsDataMgr:Singleton<GoodsDataMgr>
{
	/// <summary>
	/// Empty until InitGoodsConfig replaces it with the loaded table.
	/// </summary>
	private Dictionary<int, GoodsData> goodsDic = new Dictionary<int, GoodsData>();
	private bool hasInit = false;

	/// <summary>
	/// Filter codes for IsMatchAttrType and GetBadgeList; -1 means no filter. They are instance
	/// fields compared with ==.
	/// </summary>
	public int FILTER_TYPE_GONGJI = 0;
	public int FILTER_TYPE_BAOJI = 1;
	public int FILTER_TYPE_BAOSHANG = 2;
	public int FILTER_TYPE_FANGYU = 3;
	public int FILTER_TYPE_XIXUE = 4;
	public int FILTER_TYPE_YISU = 5;
	public int FILTER_TYPE_CHUANCI = 6;
	public int FILTER_TYPE_HUINU = 7;
	public int FILTER_TYPE_TESHU = 8;

	public static uint SKIN_FRAG_ORDINARY;//时装普通碎片id
	public static uint SKIN_FRAG_RARE;//时装格外碎片id

	public GoodsDataMgr()
	{
		goodsDic = new Dictionary<int, GoodsData>();
	}


	/// <summary>
	/// hasInit is set before the two uint.Parse calls. If either setting is missing or not numeric,
	/// the parse throws and later calls do not retry it.
	/// </summary>
	public void InitGoodsConfig()
	{
		if (!hasInit)
		{
			goodsDic = XMLReader.ReadBinaryConfigs<int, GoodsData>("f_item");
            hasInit = true;

            SKIN_FRAG_ORDINARY = uint.Parse(Singleton<Global>.Instance.GetETC("fragment_ordinary"));
            SKIN_FRAG_RARE = uint.Parse(Singleton<Global>.Instance.GetETC("fragment_rare"));
		}
	}


	/// <summary>
	/// Before InitGoodsConfig has run, both statics are 0, so only id 0 matches. A negative id
	/// never matches, because int and uint are compared as long.
	/// </summary>
	public bool IsCommonUseSkinFrag(int id)
	{
		return id == SKIN_FRAG_ORDINARY || id == SKIN_FRAG_RARE ? true : false;
	}

	/// <summary>
	/// Logs and returns null for an unknown id, so callers must check the result.
	/// </summary>
	public GoodsData GetGoodsDataById(int id)
	{
		InitGoodsConfig();

		GoodsData goods;
		if (!goodsDic.TryGetValue(id, out goods)){
			GLogger.LogError("不存在物品配置id:" + id);
		}
		return goods;
	}
	/// <summary>
	/// 是不是皮肤或者坐骑的激活道具
	/// </summary>
	/// <returns><c>true</c>, if change good was ised, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool IsChangeGood(int id)
	{
		GoodsData good = GetGoodsDataById (id);

		if (good != null && !string.IsNullOrEmpty (good.effects)) {
			List<string[]> attrs = ConditionUtil.ParseCondition (good.effects);						

			// Element 1 of the first effect entry is its type. For example, {"a","17","3005"}
			// yields true.
			int attr_type = int.Parse (attrs [0] [1]);
			if (attr_type == 17 || attr_type == 15) {//坐骑或皮肤
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// 获取已永久拥有的坐骑或者皮肤道具的出售配置
	/// </summary>
	/// <returns>出售配置，不满足条件时为空字符串</returns>
	/// <param name="id">Identifier.</param>
	public string GetChangeGoodSell(int id)
	{
		GoodsData good = GetGoodsDataById(id);

		if (good != null && !string.IsNullOrEmpty(good.effects))
		{
			List<string[]> attrs = ConditionUtil.ParseCondition(good.effects);

			int attr_type = int.Parse(attrs[0][1]);
			if (attr_type == 17)
			{//坐骑
				// Element 2 of the effect entry is the id looked up. A missing record or a nonzero
				// timeout gives an empty string.
				p_feature f = Singleton<FeatureDataMgr>.Instance.GetMyFeature(int.Parse(attrs[0][2]));
				if(f!=null && f.timeout == 0){
					return good.sell;
				}
			}
			if (attr_type == 15)
			{//皮肤
				p_skin skin = Singleton<ShopDataMgr>.Instance.GetSkin(int.Parse(attrs[0][2]));
				if(skin!=null && skin.timeout == 0){
					return good.sell;
				}
			}
		}
		return string.Empty;
	}

	//根据过滤条件判断，该属性是否满足
	private bool IsMatchAttrType(Dictionary<int, AttrValues> attrValues, int filterType = -1) {
		if (filterType == -1) {
			return true;
		}
		Dictionary<int, AttrValues>.Enumerator propAttrIter = attrValues.GetEnumerator ();
		int attrType;
		bool percent;
		bool star;
		bool isMatch = false;
		while (propAttrIter.MoveNext ()) {
			ConditionUtil.GetAttrResult (propAttrIter.Current.Key, out star, out percent, out attrType);
			attrType = attrType % 100;
			
			if (filterType == FILTER_TYPE_GONGJI) {
				isMatch = attrType == 4 || attrType == 16;
			} else if (filterType == FILTER_TYPE_BAOJI) {
				isMatch = attrType == 9;
			} else if (filterType == FILTER_TYPE_BAOSHANG) {
				isMatch = attrType == 10;              
			} else if (filterType == FILTER_TYPE_FANGYU) {
				isMatch = attrType == 5 || attrType == 18 || attrType == 12 || attrType == 17;
			} else if (filterType == FILTER_TYPE_XIXUE) {				
				isMatch = attrType == 61 || attrType == 62;
			} else if (filterType == FILTER_TYPE_YISU) {				
				isMatch = attrType == 3;
			} else if (filterType == FILTER_TYPE_CHUANCI) {				
				isMatch = attrType == 7;
			} else if (filterType == FILTER_TYPE_HUINU) {				
				isMatch = attrType == 51 || attrType == 63 || attrType == 64 || attrType == 65;
			} else if (filterType == FILTER_TYPE_TESHU) {				
				isMatch = attrType == 59 || attrType == 60 || attrType == 50 || attrType == 2;
			}
			
			if (isMatch) {
				break;
			}			
		}

		return isMatch;
	}

	/// <summary>
	/// Clears the caller's list, then adds group 7 items that pass the filter and have exactly
	/// level lv; -1 skips the level check. The order follows dictionary enumeration.
	/// </summary>
	public void GetBadgeList(List<GoodsData> goodsList, int filterType = -1, int lv = -1)
	{
		goodsList.Clear ();
		InitGoodsConfig();
		
		GoodsData goods;

		Dictionary<int, GoodsData>.Enumerator iter = goodsDic.GetEnumerator();
		while (iter.MoveNext())
		{
			goods = iter.Current.Value;	
			if (goods != null) {
				if (goods.group == 7 && IsMatchAttrType(goods.attrValues, filterType)) {
					if (lv == -1 || goods.lv == lv) {
						goodsList.Add(goods);					
					}
				}
			}
		}
		
	}
}
