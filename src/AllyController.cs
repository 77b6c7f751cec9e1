/*
 * Keeps a screen-edge arrow pointing between the local player and their ally on the vmap. It also
 * handles the server messages for ball pickup and for the alliance invite and reply. SetAllyArrow
 * must run first to supply the arrow and its bounds. Trace messages then reach UpdateAllyArrow,
 * which caches the ally tile in allyPos and repositions the arrow. Notify messages open the invite
 * panel, loading it on demand; the player's answer is sent with RequestBallResult, and
 * OnResponeResult shows the outcome as a tip.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

public class AllyController : BaseController<AllyController>
{
    private RectTransform arrow;
    private p_tile_dir allyPos;
    private Vector2 xRange;
    private Vector2 yRange;
    private float radius;
    private Vector3 dirVect = new Vector3(0, 0, -1f);

	private UIAllyInvitePanel invitePanel;

	private p_vmap_role targetRole;

    protected override void InitListeners()
    {
        base.InitListeners();

        AddSocketListener("m_vmap_ball_pickup_toc", OnResponePickUp);
        AddSocketListener("m_vmap_ball_notify_toc", OnResponeNotify);
        AddSocketListener("m_vmap_ball_result_toc", OnResponeResult);
        GameDispatcher.AddEventListener("ENTER_GAME_SCENE", OnEnterGameScene);
    }

    private void OnEnterGameScene()
    {
        // Clears the cached ally tile on scene entry so a position from the previous scene is not
        // drawn. The arrow itself only changes on the next UpdateArrowPos call.
        allyPos = null;
    }

    public void SetAllyArrow(GameObject arrowGO)
    {
        arrow = arrowGO.GetComponent<RectTransform>();
        xRange = new Vector2(-640f, 640f);
        yRange = new Vector2(-360f, 360f);
        // The ranges are half of a 1280x720 area, and radius is its half-diagonal, about 734.3. A
        // point pushed this far in any direction lies on or beyond the rectangle, so the clamps in
        // UpdateArrowPos pull it onto the edge.
        radius = Mathf.Sqrt(Mathf.Pow(640f, 2) + Mathf.Pow(360f, 2));
    }

    public void UpdateAllyArrow(m_vmap_trace_toc vo)
    {
        foreach (KeyValuePair<byte, p_object_pos> kvp in vo.poses)
        {
            // Only the ally entry is used. When the trace has no ally entry the loop ends without
            // a match, the cache is cleared and the arrow hides.
            if (kvp.Key == (byte)EM_OBJECT_TYPE.EOT_ALLY)
            {
                allyPos = kvp.Value.pos;
                UpdateArrowPos();
                return;
            }
        }
        allyPos = null;
        UpdateArrowPos();
    }

    public void UpdateArrowPos()
    {
        if (arrow == null) { return; }
        if (allyPos == null)
        {
            GameUtility.SetActiveSelf(arrow.gameObject, false);
            return;
        }

        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            // If the ally unit is loaded and within 6 world units of the player, the arrow is
            // hidden.
            var unit = UnitManager.ms_kSig.GetUnit((uint)UNIT_TYPE.ROLE, GetAllyId());
            if (unit != null && Vector3.Distance(unit.position, Singleton<GameScene>.Instance.mainRole.position) < 6)
            {
                GameUtility.SetActiveSelf(arrow.gameObject, false);
                return;
            }
            GameUtility.SetActiveSelf(arrow.gameObject, true);
            // Map x and z become 2D x and y, and the direction runs from the ally tile to the
            // player position.
            var vec1 = new Vector3(allyPos.tx, allyPos.tz, 0);
            var vec2 = new Vector3(Singleton<GameScene>.Instance.mainRole.position.x, Singleton<GameScene>.Instance.mainRole.position.z, 0);
            var tempDirct = new Vector3(vec2.x - vec1.x, vec2.y - vec1.y, 0);
            // LookRotation turns forward into the normalized direction; dirVect only fixes the
            // roll, so the product below is that direction scaled to radius.
            Quaternion lookRotate =  Quaternion.LookRotation(tempDirct, dirVect);
            Vector3 pos = lookRotate * Vector3.forward * radius;
            // Each axis is clamped on its own. For direction (1,0) the point (734.3,0) becomes
            // (640,0); for (0.6,0.8) the point (440.6,587.5) becomes (440.6,360) on the top edge.
            pos.x = Mathf.Clamp(pos.x, xRange.x, xRange.y);
            pos.y = Mathf.Clamp(pos.y, yRange.x, yRange.y);
            arrow.localPosition = pos;
            arrow.up = tempDirct;
        }

    }

    public uint GetAllyId()
    {
        // Reads the alliance field from the player's own role data, and returns 0 when the player
        // or that data is absent.
        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            var ownData = Singleton<GameScene>.Instance.mainRole.GetElementData<p_vmap_role>();
            if (ownData != null)
            {
                return ownData.alliance;
            }
        }
        return 0;
    }

    public void RequestBallSet()
    {
        m_vmap_set_ball_tos vo = new m_vmap_set_ball_tos();
        SendSocketMessage(vo);
    }

    //请求结盟 回调
    private void OnResponeNotify(m_hdr hdr)
    {
        var vo = hdr as m_vmap_ball_notify_toc;

		ShowAllyInvitePanel(vo.target);
    }

    public void RequestBallResult(uint id, bool result)
    {
        m_vmap_ball_result_tos vo = new m_vmap_ball_result_tos();
        vo.target_id = id;
        vo.result = result;
        SendSocketMessage(vo);
    }

    private void OnResponeResult(m_hdr hdr)
    {
        var vo = hdr as m_vmap_ball_result_toc;
        if (Errors.ErrorTips(vo.errno, vo.strerrno)) { return; }
        if (vo.result)
        {
            TipsManager.Instance.Tip(string.Format("您已和 {0} 达成结盟关系", vo.target.name));
        }
        else
        {
            TipsManager.Instance.Tip(string.Format("{0}拒绝与你形成结盟", vo.target.name));
        }
    }

    public void RequestBallPickUp(uint ballId)
    {
        m_vmap_ball_pickup_tos vo = new m_vmap_ball_pickup_tos();
        vo.id = ballId;
        SendSocketMessage(vo);
    }

    private void OnResponePickUp(m_hdr hdr)
    {
        var vo = hdr as m_vmap_ball_pickup_toc;
        if (Errors.ErrorTips(vo.errno, vo.strerrno)) { return; }

        // If the picking role is loaded, the ball animates toward it; otherwise the ball unit is
        // released at once.
        if (UnitManager.ms_kSig.GetUnit((uint)UNIT_TYPE.ROLE, vo.role_id) != null)
        {
            var unit = UnitManager.ms_kSig.GetUnit((uint)UNIT_TYPE.BALL, vo.id) as Ball;
            if (unit != null)
            {
                unit.JumpToPicker(vo.role_id);
            }
        }
        else
        {
            var unit = UnitManager.ms_kSig.GetUnit((uint)UNIT_TYPE.BALL, vo.id);
            if (unit != null)
            {
                unit.Release(true);
            }
        }
    }


	/// <summary>
	/// 显示结盟邀请界面
	/// </summary>
	/// <param name="target"></param>
	public void ShowAllyInvitePanel(p_vmap_role target)
	{
		// The target is stored before loading so the load callback shows it. When the panel
		// already exists, it is reactivated and refreshed directly.
		targetRole = target;
		if(this.invitePanel == null)
		{
            Singleton<ViewLoaderMgr>.Instance.Load<UIAllyInvitePanel>(AssetBundleURL.UI_ALLY_INVITE_PANEL, OnPanelAllyInviteLoaded, false);
		}
		else
		{
			GameUtility.SetActiveSelf(this.invitePanel.gameObject, true);
			this.invitePanel.Show(this.targetRole);
		}
	}
	void OnPanelAllyInviteLoaded(GameObject panelGO)
	{
		invitePanel = panelGO.GetComponent<UIAllyInvitePanel>();
	    // Parents the new panel under the dynamic UI layer, then shows the stored target.
	    GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        invitePanel.Show(this.targetRole);
	}
}
