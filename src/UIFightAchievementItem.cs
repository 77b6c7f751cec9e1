/*
 * Renders one fight achievement icon in a data table. Setting non-null data, which is read as a
 * fight message id, plays that message's share effect under the icon. Disabling the item releases
 * the effect.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using Engine;
#endregion

public class UIFightAchievementItem : MonoBehaviour,IDataRenderer
{
	private Transform Icon;
	private Effect effect;
    private object _data;
    private int _index;
    private bool _selected;
	
	void Awake()
	{
		var proxy = GetComponent<PropsProxy>();

        Icon = proxy.GetGameObject("Icon").transform;
	}	

	void OnDisable()
	{
		if(effect!=null)
		{
			effect.Release();
			effect = null;
		}
	}

	void UpdateUI()
	{
        ConfigFightMsg fightMsg = Singleton<SceneConfigMgr>.Instance.GetFightMsg(System.Convert.ToInt32(_data));
        // The last argument is the index times 0.8, so index 3 passes 2.4 and neighbouring items
        // differ by 0.8.
        effect = Singleton<EffectManager>.Instance.PlayUIEffect(fightMsg.share_effect, Icon, -1, ((int)index) * 0.8f);

	}

    public object data
	{
        get { return _data; }
		set 
        { 
            _data = value;
            if (_data != null)
            {
				UpdateUI();
            }
		}
	}

    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
        }
    }

    public void SetSelected(bool value)
    {
        _selected = value;
    }
}
