/*
 * Renders one daily mission row: assigning data looks up the mission's config by id, and UpdateUI
 * fills the name, description, first reward, progress bar and state label. The claim button is
 * shown only for a finished mission, and it sends a commit request for that mission's id. The row
 * has no event listener, so it changes only when data is assigned again.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIDayMissionItem : MonoBehaviour, IDataRenderer
{
    private MissionConfig missionConfig;

    private Text NameText;

    private GUIGoodsItem UIGoodsItem;

    private Image Bar;

    private Text BarText;

    private Text StateText;

    private Text InfoText;

    private Button GetButton;

    private p_mission _data;

    private int _index;

    private void Awake()
    {
        PropsProxy component = base.GetComponent<PropsProxy>();
        this.NameText = component.Get<Text>("NameText");
        this.BarText = component.Get<Text>("BarText");
        this.StateText = component.Get<Text>("StateText");
        this.InfoText = component.Get<Text>("InfoText");
        this.Bar = component.Get<Image>("Bar");
        this.UIGoodsItem = component.GetGameObject("UIGoodsItem").AddComponent<GUIGoodsItem>();
        this.UIGoodsItem.ShowTip(true);
        this.GetButton = component.Get<Button>("GetButton");
        Extensions.AddListener(this.GetButton, new UnityAction(this.OnGetBtnClick));
    }

    private void OnGetBtnClick()
    {
        BaseController<MissionController>.Instance.RequestMissionCommit(_data.id);

    }

    private void UpdateUI()
    {
        NameText.text = missionConfig.name;
        InfoText.text = missionConfig.desc;
        // Only the first reward entry is shown. If its first field is Coin_GoodsId, the entry is
        // read as {type, goodsId, count}. Otherwise it is read as {coinId, count}, and the coin's
        // typeid names the goods.
        List<string[]> tmpCoins = ConditionUtil.ParseCondition(missionConfig.coins);
        if (tmpCoins.Count > 0)
        {
            if (int.Parse(tmpCoins[0][0]) == (int)EAttrID.Coin_GoodsId)
            {
                GoodsData goodData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(tmpCoins[0][1]));
                // The count is set even when the goods lookup returns null; icon and frame then
                // keep their earlier values.
                this.UIGoodsItem.SetNum(uint.Parse(tmpCoins[0][2]));
                if (goodData != null)
                {
                    this.UIGoodsItem.data = goodData;
                    this.UIGoodsItem.SetIcon(goodData.icon);
                    this.UIGoodsItem.SetFrame(goodData.color);
                }
            }
            else
            {
                CoinData coinData = Singleton<Global>.Instance.GetCoin(uint.Parse(tmpCoins[0][0]));
                GoodsData goodData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coinData.typeid);
                this.UIGoodsItem.SetNum(uint.Parse(tmpCoins[0][1]));
                if (goodData != null)
                {
                    this.UIGoodsItem.data = goodData;
                    this.UIGoodsItem.SetIcon(goodData.icon);
                    this.UIGoodsItem.SetFrame(goodData.color);
                }
            }
        }
        // With more than one condition an error is logged, and bar and text keep their earlier
        // values.
        if (_data.conds.Count > 1)
        {
            GLogger.LogError("多条件任务");
        }
        else
        {
            // For example, 3 done of a target of 10 gives a fillAmount of 0.3 and the text 3/10.
            float barPercent = (float)_data.conds[0] / (float)missionConfig.conds[0].cnt;
            this.Bar.fillAmount = barPercent;
            this.BarText.text = String.Format("{0}/{1}", _data.conds[0], (float)missionConfig.conds[0].cnt);
        }
        // The button appears only for FINISHED, which gets no state label. CURRENT and COMMIT get
        // fixed labels, and any other state clears the label.
        GameUtility.SetActiveSelf(this.GetButton.gameObject, this._data.state == (int)MissionState.FINISHED);
        if (_data.state == (int)MissionState.CURRENT)
        {
            StateText.text = "进行中";
        }
        else if (_data.state == (int)MissionState.COMMIT)
        {
            StateText.text = "已完成";
        }
        else
        {
            StateText.text = string.Empty;
        }
    }

    public object data
    {
        get { return _data; }
        set
        {
            // The value must be a p_mission, since its id is read on the next line.
            _data = value as p_mission;
            missionConfig = Singleton<MissionDataMgr>.Instance.GetMissionConfig(_data.id);
            UpdateUI();
        }
    }

    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    public void SetSelected(bool value)
    {

    }
}
