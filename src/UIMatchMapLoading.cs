/*
 * Matchmaking wait screen. It fills a grid with the current team members plus empty slots up to
 * the team-fight map's max_role, and keeps the real members in the grid in sync on
 * TEAM_INFO_UPDATE. It blinks the match text every cdTime seconds, and at random intervals puts
 * blank p_team_mb entries into empty slots after the real members. SetData must run before the
 * update handler can change anything, because that handler needs the data provider SetData builds.
 * The quit button asks the scene controller to leave the match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Game;

public class UIMatchMapLoading : MonoBehaviour
{

    private Button QuitBtn;

    private GUIDataGridII mCarrrerScrollView;

    private GridLayoutGroup Content;
    private Text MatchText;

    public float cdTime = 0.8f;
    /// <summary>
    /// Counts down to the next blink of the match text.
    /// </summary>
    protected float cdTimeTick;

    /// <summary>
    /// Seconds until the next AddPlayer attempt. The first delay is 0.5 to 3 s and later delays are
    /// 0.5 to 4 s.
    /// </summary>
    protected float addTick;

    private int MaxRole;
    private int Added;

    private int TeamCount;
    private int RandomMax;

    private void Awake()
    {
        var proxy = GetComponent<PropsProxy>();
        QuitBtn = proxy.Get<Button>("QuitBtn");
        QuitBtn.AddListener(OnQuitBtnClick);
        MatchText = proxy.Get<Text>("MatchText");
        mCarrrerScrollView = proxy.Get<GUIDataGridII>("CarrrerScrollView");
        mCarrrerScrollView.tableItemRenderer = typeof(UIMatchCarrerIconItem);
        Content = proxy.Get<GridLayoutGroup>("Content");
    }

    private void OnEnable()
    {
        SetData();
        cdTimeTick = cdTime;
        addTick = UnityEngine.Random.Range(0.5f, 3f);
        RandomMax = UnityEngine.Random.Range(2, 3);
        GameDispatcher.AddEventListener("TEAM_INFO_UPDATE", OnTeamInfoUpdate);
    }

    private void OnDisable()
    {
        GameDispatcher.RemoveEventListener("TEAM_INFO_UPDATE", OnTeamInfoUpdate);
    }

    

    /// <summary>
    /// Real members overwrite the first list.Count slots, and slots from the new count up to the
    /// old count are cleared. For example, going from 3 members to 2 sets slot 2 to null. Blank
    /// entries beyond the old count are kept.
    /// </summary>
    private void OnTeamInfoUpdate()
    {
        var list = Singleton<TeamDataMgr>.Instance.GetTeamMbs();
        int oldCount = TeamCount;
        TeamCount = list.Count;
        if (mCarrrerScrollView.dataProvider != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                mCarrrerScrollView.dataProvider[i] = list[i];
            }
            for (int i = list.Count; i < oldCount; i++)
            {
                mCarrrerScrollView.dataProvider[i] = null;
            }

            mCarrrerScrollView.UpdateDataProvider(mCarrrerScrollView.dataProvider);
        }
    }
    

    private void OnQuitBtnClick()
    {
        SceneController.Instance.RequestMatchLeave();

    }

    private void SetData()
    {
        var mapConfig = Singleton<SceneConfigMgr>.Instance.GetMapConfig(SceneDataManager.TEAM_FIGHT_MAP);
        MaxRole = mapConfig.max_role;
        // Example: a max_role of 5 gives ceil(2.5) = 3 cells per constrained row or column.
        Content.constraintCount = Mathf.CeilToInt(MaxRole * 0.5f);


        var list = Singleton<TeamDataMgr>.Instance.GetTeamMbs();
        TeamCount = list.Count;
        Added = 0;

        var showList = new System.Collections.Generic.List<p_team_mb>();
        showList.AddRange(list);
        // Pads with nulls until the array holds MaxRole slots. If the team already has that many
        // members, no padding is added.
        while (MaxRole > showList.Count)
        {
            showList.Add(null);
        }
        mCarrrerScrollView.dataProvider = showList.ToArray();
    }

    private void AddPlayer()
    {
        // Blank entries are capped at MaxRole - TeamCount - 1, so at least one slot stays empty.
        // For example, MaxRole 6 with 2 members allows up to 3 blank entries. Maps with 2 or fewer
        // slots get none.
        if(MaxRole > 2 && Added < MaxRole - TeamCount - 1)
        {
            var p_team_mb = new p_team_mb();

            // The integer Random.Range excludes its maximum, so only slots after the real members
            // are picked. If the picked slot is taken, this attempt is dropped and the next tick
            // tries again.
            int index = UnityEngine.Random.Range(TeamCount, mCarrrerScrollView.dataProvider.Length);
            if (mCarrrerScrollView.dataProvider[index] == null)
            {
                mCarrrerScrollView.dataProvider[index] = p_team_mb;
                mCarrrerScrollView.UpdateDataProvider(mCarrrerScrollView.dataProvider);
                Added++;
            }
        }
       
    }

    private void Update()
    {
        if (cdTimeTick > 0)
        {
            cdTimeTick -= Time.deltaTime;
            // The timer is reset to cdTime after each toggle. If cdTime is zero or less, the
            // blinking stops after the first toggle.
            if (cdTimeTick <= 0)
            {
                cdTimeTick = cdTime;
                GameUtility.SetActiveSelf(MatchText.gameObject, !MatchText.gameObject.activeSelf);
            }
        }

        if (addTick > 0)
        {
            addTick -= Time.deltaTime;
            if (addTick <= 0)
            {
                addTick = Random.Range(0.5f, 4f);
                AddPlayer();
            }
        }
    }
}
