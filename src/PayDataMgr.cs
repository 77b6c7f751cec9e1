/*
 * Lazily loads the pay product table from the binary config "f_pay" into a dictionary keyed by
 * product id and answers lookups on it: the first product matching a duo and group, a group's
 * products sorted by price, or one product by id. Each lookup loads the table on first use, so no
 * separate init call is needed. Pay hands a product to the FNSdk pay call together with the
 * selected server and the current role, after checking that the build supports payment.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class PayDataMgr : Singleton<PayDataMgr>  {
    // VIP产品的ID是写死的
    public static int VIP_PRODUCT_ID = 1;
    public static int TEST_PAY_ID = 1000;
    /// <summary>
    /// Null until the first lookup calls InitPayConfig.
    /// </summary>
    Dictionary<int, ConfigPayData> payConfigs;

    void InitPayConfig()
    {
        payConfigs = XMLReader.ReadBinaryConfigs<int, ConfigPayData>("f_pay");
    }

    /// <summary>
    /// Linear scan: if several entries share duo and group, the one returned is the first met in
    /// dictionary enumeration order; null when none matches.
    /// </summary>
    public ConfigPayData GetPaysByDuo(int duo, int group)
    {
        if (payConfigs == null)
            InitPayConfig();
        Dictionary<int, ConfigPayData>.Enumerator enumerator=payConfigs.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ConfigPayData data = enumerator.Current.Value;
            if (data.duo == duo && data.group == group)
               return data;
        }
        return null;
    }

    public List<ConfigPayData> GetPayList(int group)
    {
        if (payConfigs == null)
            InitPayConfig();
        List<ConfigPayData> list = new List<ConfigPayData>();
        Dictionary<int, ConfigPayData>.Enumerator enumerator = payConfigs.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ConfigPayData data = enumerator.Current.Value;
            if (data.group == group)
            {
                // The TEST_PAY_ID product is listed only in test pay mode.
                if(data.id != TEST_PAY_ID || ApplicationManager.isTestPayMode)
                   list.Add(data);
            }
        }
        // Ascending by rmb, so the cheapest comes first; prices 30, 6, 98 become 6, 30, 98.
        list.Sort(
            (ConfigPayData a, ConfigPayData b) =>
            {
                return a.rmb.CompareTo(b.rmb);
            }
        );
        return list;   
    }

    public ConfigPayData GetPayConfig(int id) {
        if (payConfigs == null)
            InitPayConfig();
        ConfigPayData data = null;
        // TryGetValue leaves data null for an unknown id, which is logged as an error and returned
        // as null.
        payConfigs.TryGetValue(id, out data);
        if (data == null)
            GLogger.LogError("不存在的充值配置，ID:" + id);
        return data;
    }

    public void Pay(ConfigPayData product) {
        try
        {
            // Without pay support the player is offered a download of a newer package; OK starts
            // it and nothing reaches the SDK.
            if (!SDKCallBackManager.IsSupportPay)
            {
                GameUI.Alert("当前包暂时不支持充值功能，请下载最新安装包", "充值提示",
                       UIAlert.OK | UIAlert.CANCEL, (int flag, object args)=>
                        {
                            if (flag == UIAlert.OK)
                                ApplicationManager.DownLoadAPK();
                        }
                    , "下载最新包", "下次再说", null, true);
                return;
            }
            // A null product does nothing. The last SDK argument joins product id and role id with
            // an underscore, so 12 and 3456 give "12_3456".
            if (product != null)
            {
                FNSdk.current.Pay(product.name, product.desc, product.rmb.ToString(), product.gold.ToString(), (int)(product.exchange), product.id.ToString(), ConditionUtil.GetCoinName(1u),
                    Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString(), Singleton<Global>.Instance.role.name,
                    Singleton<Global>.Instance.role.id.ToString(), Singleton<Global>.Instance.role.lv.ToString(),
                    product.id.ToString() + "_" + Singleton<Global>.Instance.role.id);

                GLogger.Log(string.Format("productName：{0} productDesc：{1} price：{2} productCount：{3} rate：{4} productId：{5} coinName：{6} serverid：{7} rolename：{8} roleid：{9} lv：{10} callbackinfo：{11}",
                    product.name, product.desc, product.rmb.ToString(), product.gold.ToString(), (int)(product.exchange), product.id.ToString(), ConditionUtil.GetCoinName(1u),
                    Singleton<ServerListMgr>.Instance.currentSelectedServer.id.ToString(), Singleton<Global>.Instance.role.name,
                    Singleton<Global>.Instance.role.id.ToString(), Singleton<Global>.Instance.role.lv.ToString(),
                    product.id.ToString() + "," + Singleton<Global>.Instance.role.id));
            }
        }
        catch(Exception e)
        {
            // Exceptions are logged, not rethrown, so the calling button handler carries on.
            GLogger.LogError("调用充值接口报错:" + e.Message + "\n" + e.StackTrace);
        }

    }


}
