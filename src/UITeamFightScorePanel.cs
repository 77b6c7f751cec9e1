/*
 * Shows the end-of-match team fight score as two pages, one listing the winning camp's roles and
 * one listing the losing camp's roles. SetData fills both grids from the blue and red role lists
 * according to which camp won. It then opens on the winners' page if the local player's camp won,
 * and on the losers' page otherwise. The two toggle buttons swap pages through SetLayout. Cancel
 * asks to leave the match, and Enter leaves and then asks to enter the same scene again. Awake
 * must have run before SetData, since it resolves the grids and buttons.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

public class UITeamFightScorePanel : BaseUI
{
    private enum LAYOUT
    {
        WIN,
        LOST
    }

    private Button mCancelButton;

    private Button mEnterlButton;

    private Button mToLoseBtn;

    private Button mToWinBtn;

    private GUIDataGridII mWinScrollView;

    private GUIDataGridII mLoseScrollView;

    private RectTransform mLayoutItem;

    private GameObject mTopBG;

    private RectTransform mWinItemTS;

    private GameObject WinItem;

    private GameObject LoseItem;

    private void Awake()
    {
        PropsProxy component = base.gameObject.GetComponent<PropsProxy>();
        mTopBG = component.GetGameObject("TopBG");
        mLayoutItem = component.Get<RectTransform>("LayoutItem");
        mWinScrollView = component.Get<GUIDataGridII>("WinScrollView");
        // Sets the row renderer type for the win grid; the lose grid below gets the same type, so
        // both pages draw rows the same way.
        mWinScrollView.tableItemRenderer = typeof(UITeamFightScoreItem);
        mLoseScrollView = component.Get<GUIDataGridII>("LoseScrollView");
        mLoseScrollView.tableItemRenderer = typeof(UITeamFightScoreItem);
        mCancelButton = component.Get<Button>("CancelButton");
        mEnterlButton = component.Get<Button>("EnterlButton");
        mCancelButton.AddListener(new UnityEngine.Events.UnityAction(OnCancelButtonClick));
        mEnterlButton.AddListener(new UnityEngine.Events.UnityAction(OnEnterButtonClick));
        mToLoseBtn = component.Get<Button>("ToLoseBtn");
        mToWinBtn = component.Get<Button>("ToWinBtn");
        mToLoseBtn.AddListener(new UnityEngine.Events.UnityAction(OnToLoseBtnClick));
        mToWinBtn.AddListener(new UnityEngine.Events.UnityAction(OnToWinBtnClick));
        WinItem = component.GetGameObject("WinItem");
        LoseItem = component.GetGameObject("LoseItem");
    }

    public void SetData(m_vmap_battle_score_toc vo)
    {
        // A win_camp of 1 means the blues won and any other value means the reds won. For example,
        // win_camp = 1 puts blues in the win grid and reds in the lose grid, while win_camp = 2
        // does the reverse.
        mWinScrollView.dataProvider = (vo.win_camp == 1) ? vo.blues.ToArray() : vo.reds.ToArray();
        mLoseScrollView.dataProvider = (vo.win_camp == 1) ? vo.reds.ToArray() : vo.blues.ToArray();
        // Which page opens first depends on the local player's camp from GameScene, not on the
        // value 1 used above for picking lists.
        if (vo.win_camp == Singleton<GameScene>.Instance.camp)
        {
            SetLayout(LAYOUT.WIN);
        }
        else
        {
            SetLayout(LAYOUT.LOST);
        }
    }

    /// <summary>
    /// Each layout shows one page and only the button that leads to the other page: WIN shows
    /// WinItem and ToLoseBtn, and LOST shows LoseItem and ToWinBtn.
    /// </summary>
    private void SetLayout(LAYOUT layout)
    {
        if (layout == LAYOUT.WIN)
        {
            GameUtility.SetActiveSelf(WinItem, true);
            GameUtility.SetActiveSelf(LoseItem, false);
            GameUtility.SetActiveSelf(mToWinBtn.gameObject, false);
            GameUtility.SetActiveSelf(mToLoseBtn.gameObject, true);
        }
        else
        {
            GameUtility.SetActiveSelf(WinItem, false);
            GameUtility.SetActiveSelf(LoseItem, true);
            GameUtility.SetActiveSelf(mToWinBtn.gameObject, true);
            GameUtility.SetActiveSelf(mToLoseBtn.gameObject, false);
        }
    }

    /// <summary>
    /// Unlike SetLayout, this shows the button whose name matches the layout passed in and hides
    /// the other one.
    /// </summary>
    private void SetButton(LAYOUT layout)
    {
        GameUtility.SetActiveSelf(mToWinBtn.gameObject, layout == LAYOUT.WIN);
        GameUtility.SetActiveSelf(mToLoseBtn.gameObject, layout == LAYOUT.LOST);
    }

    /// <summary>
    /// Closes the panel and asks to leave the match, with no request to enter again.
    /// </summary>
    private void OnCancelButtonClick()
    {
        CloseUI(false);
        BaseController<SceneController>.Instance.RequestLeaveGame();
    }

    /// <summary>
    /// Runs the steps in order: close the panel, request to leave, then request entry into the
    /// scene ID read from GameScene.
    /// </summary>
    private void OnEnterButtonClick()
    {
        CloseUI(false);
        BaseController<SceneController>.Instance.RequestLeaveGame();
        BaseController<SceneController>.Instance.RequestEnterGame(Singleton<GameScene>.Instance.sceneID, false, true);
    }

    private void OnToLoseBtnClick()
    {
        SetLayout(LAYOUT.LOST);
    }

    /// <summary>
    /// Turns the button on without hiding ToLoseBtn or changing the page.
    /// </summary>
    private void ShowToWinBtn()
    {
        GameUtility.SetActiveSelf(mToWinBtn.gameObject, true);
    }

    private void OnToWinBtnClick()
    {
        SetLayout(LAYOUT.WIN);
    }

    private void ShowToLoseBtn()
    {
        GameUtility.SetActiveSelf(mToLoseBtn.gameObject, true);
    }
}
