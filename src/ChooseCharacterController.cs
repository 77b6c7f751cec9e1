/*
 * Sends a career-switch request to the server and shows the reply's error code and text through
 * Errors.ErrorTips. The career list and career set reply handlers do nothing with their replies.
 */
using Game;

public class ChooseCharacterController : BaseController<ChooseCharacterController>
{
    protected override void InitListeners()
    {
        base.InitListeners();
    }

    /// <summary>
    /// 请求更换角色
    /// </summary>
    /// <param name="id">角色id</param>
    public void RequestCarrerSwitch(int id)
    {
        Game.m_carrer_switch_tos sendData = new Game.m_carrer_switch_tos();
        // The id is cast to a byte, so only its low eight bits are sent and ids must be in 0–255.
        sendData.id = (byte)id;
        SendSocketMessage(sendData);
    }

    /// <summary>
    /// 更换角色返回
    /// </summary>
    /// <param name="hdr"></param>
    void OnResponseCarrerSwitch(Game.m_hdr hdr)
    {
        // The handler expects the reply header to be an m_carrer_switch_toc.
        Game.m_carrer_switch_toc data = hdr as Game.m_carrer_switch_toc;

        Errors.ErrorTips(data.errno, data.strerrno);
    }

    void OnResponseCarrerList(Game.m_hdr hdr)
    {
    }

    void OnResponseCarrerSet(Game.m_hdr hdr)
    {
    }
}
