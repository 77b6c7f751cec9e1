/*
 * Keeps one chat channel's input cooldown. Setting the state to CD fixes an absolute end time, and
 * OnUpdate broadcasts the seconds left every frame until the clock passes that end, then returns
 * the state to NONE.
 */
using Game;

/// <summary>
/// 聊天频道cd管理
/// </summary>
public class ChatChannelCDItem : IUpdate
{

    /// <summary>
    /// 输入over时间
    /// </summary>
    private float inputOverTime = 0f;

    /// <summary>
    /// 输入cd时间
    /// </summary>
    private uint inputCDTime = 0;

    private uint channel;
    private CHAT_INPUT_STATE mInputState = CHAT_INPUT_STATE.NONE;

    private uint cdTime;

    public uint time
    {
        get
        {
            if (mInputState == CHAT_INPUT_STATE.NONE)
            {
                return 0;
            }

            uint now = (uint)Singleton<Global>.Instance.systemTime;
            // The result is clamped so a passed end time gives 0 instead of wrapping the unsigned
            // subtraction. For example, cdTime 1008 gives 3 at 1005 and 0 at 1010.
            return cdTime > now ? cdTime - now : 0u;

        }
    }

    public CHAT_INPUT_STATE state
    {
        get
        {
            return mInputState;
        }

        set
        {
            mInputState = value;

            if (mInputState == CHAT_INPUT_STATE.CD)
            {
                // The end time is fixed when CD is set, so SetData must already have supplied the
                // cooldown seconds.
                cdTime = (uint)Singleton<Global>.Instance.systemTime + inputCDTime;
            }

        }

    }

    public void SetData(uint channelId, int cd)
    {
        channel = channelId;
        inputCDTime = (uint)cd;
    }
    
    public void OnUpdate(float dt)
    {
        if (mInputState == CHAT_INPUT_STATE.NONE)
        {
            return;
        }

        if (mInputState == CHAT_INPUT_STATE.CD)
        {

            // The exact end second still counts as cooling down. After it, one final event with 0
            // is sent.
            if (cdTime >= Singleton<Global>.Instance.systemTime)
            {
                GameDispatcher.Dispatch("CHAT_INPUT_STATE_CHANGE", (int)channel, mInputState, cdTime - (uint)Singleton<Global>.Instance.systemTime);
            }
            else
            {
                mInputState = CHAT_INPUT_STATE.NONE;
                GameDispatcher.Dispatch("CHAT_INPUT_STATE_CHANGE", (int)channel, mInputState, 0u);
            }

        }

    }

}
