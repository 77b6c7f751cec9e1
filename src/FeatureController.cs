/*
 * Sends the feature list and switch requests and routes the server's replies into FeatureDataMgr
 * and the role. On each login success it empties the local list and asks for a fresh one. List,
 * delete and set replies replace, remove or update entries in FeatureDataMgr. A successful switch
 * reply stores the used features on the role and raises FEATURE_USED_CHANGE.
 */
using Game;
using UnityEngine;

public class FeatureController : BaseController<FeatureController>
{
    /// <summary>
    /// Guards RequestFeatureList so only one list request goes out per login; only OnResetRoleData
    /// clears it.
    /// </summary>
    protected bool requestFeatureList;
    protected override void InitListeners()
    {
        base.InitListeners();
        GameDispatcher.AddEventListener(GameEvent.LOGIN_SUCC, OnResetRoleData);
        AddSocketListener("m_feature_list_toc", ResponseFeatureList);
        AddSocketListener("m_feature_del_toc", ResponseDelFeature);
        AddSocketListener("m_feature_set_toc", ResponseUpdateFeature);
        AddSocketListener("m_feature_switch_toc", ResponseSwitchFeature);
    }

    private void OnResetRoleData()
    {
        // Clearing the flag before requesting lets each new login fetch again; passing null
        // empties the stored list until the reply arrives.
        requestFeatureList = false;
        Singleton<FeatureDataMgr>.Instance.InitMyFeatureList(null);
        RequestFeatureList();
    }

    #region 获取列表

    public void RequestFeatureList()
    {
        if (!requestFeatureList)
        {
            SendSocketMessage(new m_feature_list_tos());
            // The flag stays set after the reply, so later calls send nothing until the next
            // login.
            requestFeatureList = true;
        }
    }

    private void ResponseFeatureList(m_hdr hdr)
    {
        m_feature_list_toc data = (m_feature_list_toc)hdr;
        Singleton<FeatureDataMgr>.Instance.InitMyFeatureList(data.features);
    }
    #endregion

    #region 使用

    public void RequestSwitchFeature(byte type, ushort id)
    {
        m_feature_switch_tos msg = new m_feature_switch_tos();
        msg.type = type;
        msg.id = id;
        SendSocketMessage(msg);
    }

    private void ResponseSwitchFeature(m_hdr hdr)
    {
        m_feature_switch_toc data = (m_feature_switch_toc)hdr;
        // Role state and the event change only when ErrorTips returns false for the reply's error
        // fields.
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            Global.Instance.role.feature = data.feature_used;
            GameDispatcher.Dispatch(GameEvent.FEATURE_USED_CHANGE);
        }
    }
    #endregion

    #region 删除
    private void ResponseDelFeature(m_hdr hdr)
    {
        m_feature_del_toc data = (m_feature_del_toc)hdr;
        Singleton<FeatureDataMgr>.Instance.DeleteMyFeature(data.id);
    }
    #endregion

    #region 更新
    private void ResponseUpdateFeature(m_hdr hdr)
    {
        m_feature_set_toc data = (m_feature_set_toc)hdr;
        Singleton<FeatureDataMgr>.Instance.UpdateMyFeature(data.feature);
    }
    #endregion
}
