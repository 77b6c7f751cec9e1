/*
 * Extends the item record with three values derived on demand: a sell price parsed from sell, an
 * attribute dictionary parsed from attrs, and display text built from that dictionary. Each value
 * is computed on first read and cached in a protected field. GetKey exposes id as the record's
 * key.
 */
using System.Collections.Generic;
using Game;

public class GoodsData:f_item , IConfig<int> {
	
	public int GetKey ()
	{
		return id;
	}

    protected string _attrDesc;
	public int sellPrice {
		get {
			// Only the first parsed entry is used: element 0 becomes the coin type and element 1
			// the price, so {"2","50"} gives coin 2 and price 50. The cache test is _sellPrice ==
			// 0, so a parsed price of 0 is parsed again on every read.
			if (_sellPrice == 0 && !string.IsNullOrEmpty ( this.sell )) {
				List<string[]> list = ConditionUtil.ParseCondition ( sell );
				_sellCoinType = int.Parse ( list [0][0]);
				_sellPrice = int.Parse ( list[0][1] );
			}
			return _sellPrice;			
		}
	}

	public Dictionary<int, AttrValues> attrValues {
		get {
			// Stays null when attrs is empty.
			if (!string.IsNullOrEmpty(attrs) && _attrValues == null) {
				_attrValues = ConditionUtil.ParseAttrs(attrs);
			}
			return _attrValues;
		}
	}

	public string attrDesc {
		get {
			if (!string.IsNullOrEmpty(attrs) && _attrDesc == null) {
				Dictionary<int, AttrValues>.Enumerator iter = attrValues.GetEnumerator();
				_attrDesc = "";	
				while(iter.MoveNext()){
					bool star;
					bool percent;
					int propId;
					AttrValues values = iter.Current.Value;
					
					ConditionUtil.GetAttrResult(iter.Current.Key, out star, out percent, out propId);
					
					string propName = Singleton<Global>.Instance.GetAttrName(propId);
					// With three values, the middle one is substituted into the attribute name's
					// format placeholder.
					if (values.valuecount == 3) {
						propName = string.Format(propName, values.valueMiddle);
					}
					
					if (percent) {
						// Percent values are kept in hundredths: 1500 prints +15%, while 1250 is
						// not a multiple of 100 and prints +12.5% through the one-decimal format.
						if (values.value % 100 == 0) {
							_attrDesc += string.Format("{0} <color='#03B519'>+{1}%</color>\n", propName, values.value / 100.0f);
						}else{						
							_attrDesc += string.Format("{0} <color='#03B519'>+{1}%</color>\n", propName, (values.value / 100.0f).ToString("f1"));
						}
					}else{
						_attrDesc += string.Format("{0} <color='#03B519'>+{1}</color>\n", propName, values.value);
					}
				}
			}
			if (string.IsNullOrEmpty(_attrDesc)) {
				return string.Empty;
			}
			// Every line ends in \n; the last one is trimmed here on each read, while the cached
			// text keeps it.
			return _attrDesc.Substring(0, _attrDesc.Length - 1);
		}
	}

	protected int _sellCoinType;
	protected int _sellPrice;
	
	protected Dictionary<int, AttrValues> _attrValues;
}
