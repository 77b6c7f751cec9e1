/*
 * Holds the local player's current team record and a per-player invite cooldown table, and answers
 * membership and leader queries from them. SetTeamInfo replaces the record and switches screens
 * when a team is joined or left, while AddTeamMember and RemoveTeamMember edit its member list;
 * each of these dispatches TEAM_INFO_UPDATE so open panels can refresh. Invite changes dispatch
 * TEAM_INVITE_UPDATE instead. With no team, the queries fall back to the local role: it is its own
 * leader, the member count is 1, and GetTeamMbs returns a single entry built from the role.
 * Whoever sits at index 0 of the member list is treated as leader.
 */
using UnityEngine;
using Game;
using System.Collections.Generic;

public class TeamDataMgr : Singleton<TeamDataMgr> {	
	/// <summary>
	/// Null means the local player has no team; this is what HasTeam reports.
	/// </summary>
	private p_team currentTeamInfo;
	/// <summary>
	/// Maps an invited player's id to the system time of the invite; created on the first
	/// AddToInvite call, so null means nobody has been invited yet.
	/// </summary>
	private Dictionary<uint, uint> currentInviteList;
		
    public List<string> inviteTip = new List<string>() {
        "今天有点忙，就不来了。",
        "现在有点事，等一分钟拉我。",
    };
	
	/// <summary>
	/// Returns the map id of the current team when there is one, otherwise whatever
	/// SetCurrentTeamMap last stored.
	/// </summary>
	public uint CurrentUITeamMap{
        get
        {
            if (currentTeamInfo != null)
            {
                return currentTeamInfo.map_id;
            }
            else { return _currentUITeamMap; }
        }
    }
	
	uint _currentUITeamMap;
	
	public void SetCurrentTeamMap(uint value)
	{
		_currentUITeamMap = value;
	}
	
	// 设置组队信息
	public void SetTeamInfo(p_team info)
    {
        // Runs only on the change from no team to a team, and only while the role's match_map_id
        // is 0; the team panel then opens for the team's map.
        if (currentTeamInfo == null && info != null && Singleton<Global>.Instance.role.match_map_id == 0)
        {
            // If the first member, the leader, is not the local role, every UI is closed and the
            // login panel is shown before the team panel opens.
            if (info.mbs[0].id != Singleton<Global>.Instance.role.id)
            {
                Singleton<UIManager>.Instance.CloseAll();
                BaseController<LoginController>.Instance.ShowLoginPanel();
            }
            currentTeamInfo = info;
            BaseController<TeamController>.Instance.ShowTeamPanel(info.map_id);
        }
        
        // Assigned unconditionally, so passing null clears the team.
        currentTeamInfo = info;

        if (currentTeamInfo != null)
        {
            SetCurrentTeamMap(_currentUITeamMap);
        }
        // 如果是退出组队
        if (info == null)
        {
            // Leaving the team clears team chat messages and returns the UI to the login panel.
            ChatDataMgr.Instance.CleanTeamMsg();
            Singleton<UIManager>.Instance.CloseAll();
            BaseController<LoginController>.Instance.ShowLoginPanel();
        }
		GameDispatcher.Dispatch("TEAM_INFO_UPDATE");
    }
	
	// 添加组队成员
	public void AddTeamMember(p_team_mb mb)
	{
		if(currentTeamInfo == null)
		{
			GLogger.LogError("队伍信息为空");
			return;
		}
	
		// A known id replaces its entry in place, so its position, and with it leadership at index
		// 0, is kept; an unknown id is appended and a join tip is shown.
		if(this.IsTeamMember(mb.id))		
		{
			for(int i=0; i<currentTeamInfo.mbs.Count; i++)
			{
				if(currentTeamInfo.mbs[i].id == mb.id)
				{
					currentTeamInfo.mbs[i] = mb;
					break;
				}
			}
		}
		else
		{
			currentTeamInfo.mbs.Add(mb);
			SingletonMonoBehaviour<TipsManager>.Instance.Tip(string.Format("{0} 加入队伍", mb.name));
		}
		GameDispatcher.Dispatch("TEAM_INFO_UPDATE");
	}
	
	// 删除组队成员
	public void RemoveTeamMember(uint id)
	{
		if(currentTeamInfo == null)
		{
			GLogger.LogError("队伍信息为空");
			return;
		}
		
		// Removes the first entry with this id; an unknown id leaves the list unchanged but the
		// update event is still dispatched.
		for(int i=0; i<currentTeamInfo.mbs.Count; i++)
		{
			if(currentTeamInfo.mbs[i].id == id)
			{
				currentTeamInfo.mbs.RemoveAt(i);
				break;
			}
		}
		GameDispatcher.Dispatch("TEAM_INFO_UPDATE");
	}	
	
	// 是否自己有组队
	public bool HasTeam()
	{
		return currentTeamInfo != null;
	}
	
	// 是否队长
	public bool IsTeamHeader(uint id)
	{
		if(currentTeamInfo == null)
		{
			// With no team, the local role counts as its own leader.
			if(id == Singleton<Global>.Instance.role.id)
			{
				return true;
			}			
			return false;
		}
		else
		{
			for(int i=0; i<currentTeamInfo.mbs.Count; i++)
			{
				// Only the entry at index 0 can match, so only the first member is leader.
				if(currentTeamInfo.mbs[i].id == id && i == 0)
				{
					return true;
				}
			}
		}
		return false;
	}	
	
	// 获取队长
	public p_team_mb GetTeamHeader()
	{
		// With no team this is the local role; with a team it requires a non-empty member list.
		return this.GetTeamMbs()[0];
	}	
	
	// 是否队员
	public bool IsTeamMember(uint id)
	{
		if(currentTeamInfo == null)
		{
			return false;
		}
		else
		{
			for(int i=0; i<currentTeamInfo.mbs.Count; i++)
			{
				if(currentTeamInfo.mbs[i].id == id)
				{
					return true;
				}
			}
		}
		return false;
	}		
	
	// 获取队伍人数
	public int GetTeamMBCount
	{ 
		get
		{
			if(currentTeamInfo == null)
			{
				// With no team the local role is counted alone.
				return 1;
			}

			return currentTeamInfo.mbs.Count;
		}
	}
	
	public int GetMaxTeamMBCount
	{
		get
		{
			// The map's team field is parsed by ConditionUtil, and the second field of the first
			// parsed entry is read as the maximum; a first entry of {"a","2"} gives 2, and a
			// non-numeric field makes int.Parse throw.
			ConfigMapData mapConfig =  Singleton<SceneConfigMgr>.Instance.GetMapConfig(Singleton<TeamDataMgr>.Instance.CurrentUITeamMap);
			List<string[]> teamConfigList = ConditionUtil.ParseCondition(mapConfig.team);							
			return int.Parse(teamConfigList[0][1]);
		}
	}
	
	// 根据id获取队伍信息
	public p_team_mb GetTeamMb(uint id)
	{
		if(currentTeamInfo != null)
		{
			for(int i=0; i<currentTeamInfo.mbs.Count; i++)
			{
				if(currentTeamInfo.mbs[i].id == id)
				{
					return currentTeamInfo.mbs[i];
				}
			}
		}
		return null;
	}
	
	
	// 获取队伍成员信息
	public List<p_team_mb> GetTeamMbs()
	{
		// The returned list is new, but with a team its elements are the stored member objects
		// themselves.
		List<p_team_mb> mbsList = new List<p_team_mb>();
		if(currentTeamInfo == null)
		{
			// A stand-alone entry filled from the local role's fields, so callers can treat a solo
			// player like a one-member team.
			p_team_mb mb = new p_team_mb();
			mb.id = Global.Instance.role.id;
			mb.sex = Global.Instance.role.sex;
			mb.name = Global.Instance.role.name;
			mb.carrer = Global.Instance.role.carrer;
			mb.feature = Global.Instance.role.feature;
			mb.head_url = Global.Instance.role.head_url;
            mb.stage_lv = Global.Instance.role.stage_lv;
            mb.stage_xp = Global.Instance.role.stage_xp;
            mb.vip_lv = Global.Instance.role.vip_lv;
			mbsList.Add(mb);
		}
		else
		{		
			for(int i=0; i<currentTeamInfo.mbs.Count; i++)
			{
				mbsList.Add(currentTeamInfo.mbs[i]);
			}
		}
		
		return mbsList;
	}
	
	/*---------------  队伍邀请 ------------------*/	
	
	// 邀请列表
	public void AddToInvite(uint id)
	{
		if(currentInviteList == null)
		{
			currentInviteList = new Dictionary<uint, uint>();
		}
		// Inviting the same id again overwrites the time and restarts the cooldown.
		currentInviteList[id] = (uint)Singleton<Global>.Instance.systemTime;
		GameDispatcher.Dispatch("TEAM_INVITE_UPDATE");
	}
	
	// 清除邀请列表
	public void CleanInviteList()
	{
		if(currentInviteList != null)
		{
			currentInviteList.Clear();	
		}
		GameDispatcher.Dispatch("TEAM_INVITE_UPDATE");
	}
	
	// 获取邀请时间
	public uint GetInviteTime(uint id)
	{
		if(currentInviteList == null)
		{
			return 0;
		}
		
		uint time;
		if(currentInviteList.TryGetValue(id, out time))
		{
			// Returns the end of a 5-unit cooldown, or 0 if the id was never invited; an invite at
			// 1000 returns 1005.
			return time + 5;
		}		
		return 0;
	}
	
	// 是否可以邀请
	public bool CheckInviteTime(uint id)
	{
		if(currentInviteList == null)
		{
			return true;
		}
		
		uint time;
		if(currentInviteList.TryGetValue(id, out time))
		{
			// Invited at 1000: at 1004 this returns false, and from 1005 it returns true.
			if(time + 5 > Global.Instance.systemTime)
			{
				return false;
			}
		}
		return true;
	}
	
	// 是否已邀请
	public bool IsInvited(uint id)
	{
		if(currentInviteList == null)
		{
			return false;
		}
		
		uint time;
		// Any recorded invite counts, however old; entries are removed only by CleanInviteList.
		if(currentInviteList.TryGetValue(id, out time))
		{
			return true;
		}
		return false;
	}
	
	// 是否可以邀请
	public bool CanInvite(p_social role)
	{
		// 检查是否已经在队伍里面
		if(Singleton<TeamDataMgr>.Instance.IsTeamMember(role.id))
		{
			return false;
		}
		
		// Compares the stage groups of the leader and the candidate; a team_stage of -1 removes
		// the limit. With team_stage 1 and a leader in group 3, a candidate in group 4 is allowed,
		// while one in group 5 is rejected.
		ConfigMapData configMapData = Singleton<SceneConfigMgr>.Instance.GetMapConfig(this.CurrentUITeamMap);
		ConfigStageData teamHead = Singleton<StageDataMgr>.Instance.GetStage(Singleton<TeamDataMgr>.Instance.GetTeamHeader().stage_lv);
		ConfigStageData friendRole = Singleton<StageDataMgr>.Instance.GetStage(role.stage_lv);
		if(configMapData.team_stage == -1)
		{
			return true;
		}

		if(configMapData.team_stage >= Mathf.Abs(teamHead.group - friendRole.group))
		{
			return true;
		}	
		return false;
	}
	
	/// <summary>
	/// Applies the same membership and stage-group rule as the overload above, for guild members.
	/// </summary>
	public bool CanInvite(p_guild_mb role)
	{
		// 检查是否已经在队伍里面
		if(Singleton<TeamDataMgr>.Instance.IsTeamMember(role.id))
		{
			return false;
		}
		
		ConfigMapData configMapData = Singleton<SceneConfigMgr>.Instance.GetMapConfig(this.CurrentUITeamMap);
		ConfigStageData teamHead = Singleton<StageDataMgr>.Instance.GetStage(Singleton<TeamDataMgr>.Instance.GetTeamHeader().stage_lv);
		ConfigStageData friendRole = Singleton<StageDataMgr>.Instance.GetStage(role.stage_lv);
		if(configMapData.team_stage == -1)
		{
			return true;
		}

		if(configMapData.team_stage >= Mathf.Abs(teamHead.group - friendRole.group))
		{
			return true;
		}	
		return false;
	}
}
