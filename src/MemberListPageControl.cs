/*
 * Shows two pages in one guild window, the member list and the guild apply list, and switches
 * between them with a page button. Open and UpdatePage destroy the current rows in the base m_Objs
 * list, sort the shared GData.PlayerParams.m_MemberList in place by m_SortType, and create one row
 * prefab per entry. SearchResponse takes a friend record and opens a detail panel whose buttons
 * lead to yes/no dialogs that post kick, leader-change or friend-request packets. TitleOpen and
 * TitleLeave slide the title in and out as coroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class MemberListPageControl : BaseWnd
{
	/// <summary>
	/// Selects which list the window shows; ChangePage flips between the two values and UpdatePage
	/// rebuilds the rows for the current one.
	/// </summary>
	public enum Mode : byte
	{
		MEMBER = 0,
		APPLY = 1,	

	}
	/// <summary>
	/// Sort key for the member page; every key sorts in descending order, largest value first.
	/// </summary>
	public enum Type : byte
	{
		BY_LEVEL = 0,
		BY_JOINTIME = 1,
		BY_POINT = 2,
	}
	public Type m_SortType = Type.BY_JOINTIME;
	public GameObject[] m_ButtonList;
	/// <summary>
	/// 标题出现坐标
	/// </summary>
	private Vector3 m_TitleStartPos;
	public GameObject m_Title;
	public GameObject m_Menu;
	public FriendMessageControll m_FriendMessageControll;
	public UIGrid m_Grid ;
	public UILabel m_MemberCount;
	public Mode m_NowMode ;
	public GameObject m_Sort;
	public GameObject m_KickBtn ;
	public GameObject m_ChangeMasterBtn ;
	public UILabel m_TitleName;
	public UILabel m_PageButtonName;
	public GameObject m_SortBtn;
	public UILabel m_SortLabel;
	public GameObject m_ChangePageBtn;
	public UISprite[] m_SortTabs;
	/// <summary>
	/// Resources path of the window prefab that Create instantiates.
	/// </summary>
	public static string m_Path = "THSGUIEx/GuildWnd/MemberListPage";
	public static MemberListPageControl Create ()
	{
		GameObject pObj = Instantiate(Resources.Load(m_Path))as GameObject;
		MemberListPageControl Script = pObj.GetComponent<MemberListPageControl>();
		// Storing the new GameObject in m_Instance is what lets Resume tell that the window
		// already exists.
		Script.m_Instance = Script.gameObject;
		return Script;
	}
	/// <summary>
	/// 初始资料
	/// </summary>
	protected override void Init ()
	{
		// The resting position is recorded before the shift, so both title coroutines move
		// relative to the on-screen spot.
		m_TitleStartPos = m_Title.transform.position;
		// Starts the title 750 units to the left so TitleOpen can slide it back to
		// m_TitleStartPos.
		m_Title.transform.position+=new Vector3(-750,0,0);
		m_Title.SetActive(true);
		m_Menu.SetActive(true);
		m_Sort.SetActive(false);

	}
	/// <summary>
	/// 唤醒介面
	/// </summary>
	public override void Resume ()
	{
		// With no instance, a new window is created and opened; if the title is hidden, this
		// window reopens; otherwise only the main-screen lock is released.
		if(m_Instance == null)
		{
			MemberListPageControl pObj = Create();
			pObj.Open();
		}
		else if (m_Instance != null &&!m_Title.activeSelf)
		{
			Open();
		}
		else
		{
			MainScreenControll.g_Lock=false;
		}
	}
	/// <summary>
	/// 开启介面
	/// </summary>
	public override void Open ()
	{
		// Always returns to the member page, whatever page was shown last.
		m_NowMode= Mode.MEMBER;
		m_SortBtn.gameObject.SetActive(true);
		m_TitleName.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1254).pString;
		m_PageButtonName.text=_GAMEDATA_<uint,_STRINGDATA_>.GetData(1248).pString;
		int i=0;
		// The loop starts at 1 because index 0 holds the page button, which is part of the prefab
		// and must survive every rebuild.
		for(int j=1;j<m_Objs.Count;j++)
		{
			if(m_Objs[j] !=null)
				Destroy(m_Objs[j].gameObject);
		}
		m_Objs.Clear();
		m_MemberCount.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1259).pString+GData.PlayerParams.m_MemberList.Count;
		m_SortLabel.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1292).pString;
		ResetSortTabs();
		m_SortTabs[0].spriteName ="0070"; 
		// The comparators compare y with x, which reverses the order; for example, levels 10, 30
		// and 20 become 30, 20, 10.
		switch (m_SortType) 
		{
			case Type.BY_JOINTIME:
				GData.PlayerParams.m_MemberList.Sort(delegate(M2C_DB_GUILDMEMBER_DATA x, M2C_DB_GUILDMEMBER_DATA y) {return y.lJoinTime.CompareTo(x.lJoinTime);});
			break;
			case Type.BY_LEVEL:
				GData.PlayerParams.m_MemberList.Sort(delegate(M2C_DB_GUILDMEMBER_DATA x, M2C_DB_GUILDMEMBER_DATA y) {return y.cLevel.CompareTo(x.cLevel);});
			break;
			case Type.BY_POINT:
				GData.PlayerParams.m_MemberList.Sort(delegate(M2C_DB_GUILDMEMBER_DATA x, M2C_DB_GUILDMEMBER_DATA y) {return y.lBossPoint.CompareTo(x.lBossPoint);});
			break;
		}
		// Adding the page button first keeps it at index 0, which the teardown loops skip.
		m_Objs.Add(m_ChangePageBtn.transform);

		foreach(M2C_DB_GUILDMEMBER_DATA Data in GData.PlayerParams.m_MemberList)
		{
			GameObject pObj = Instantiate(Resources.Load("THSGUIEx/GuildWnd/MemberObj"))as GameObject;
			MemberObj Script = pObj.GetComponent<MemberObj>();
			Script.transform.parent = m_Grid.transform;
			Script.SetData(Data.pInviteCode,Data.pName,Data.cLevel,Data.pComment,Data.uPic,Data.lLoginTime,Data.lBossPoint);
			// The row for the player's own invite code gets no detail button.
			if(Data.pInviteCode==GData.PlayerParams.m_pInviteId)
			{
				Script.m_DetailButton.SetActive(false);
			}
			m_Objs.Add(Script.transform);
			// Rows are spaced 245 units apart going down, so the third row (i = 2) sits at y =
			// -490.
			Script.transform.localPosition = new Vector3(0,-245*i,0);
			i++;
		}
		base.Open();
	}
	/// <summary>
	/// 切换分页
	/// </summary>
	public void ChangePage()
	{
		// Any mode other than MEMBER switches back to MEMBER.
		switch(m_NowMode)
		{
			case Mode.MEMBER:
				m_NowMode= Mode.APPLY;
			UpdatePage();
			break;
			default:
				m_NowMode= Mode.MEMBER;
			UpdatePage();
			break;
		}
	}
	/// <summary>
	/// 更新页面.
	/// </summary>
	public void UpdatePage()
	{
		// An open detail panel is hidden first, because it belongs to a row that is about to be
		// destroyed.
		if(m_FriendMessageControll.gameObject.activeSelf)
		{
			m_FriendMessageControll.gameObject.SetActive(false);
		}
		if(m_NowMode== Mode.APPLY)
		{
			m_SortBtn.gameObject.SetActive(false);
			// The title and the page button swap strings, so the button always shows the title of
			// the other page.
			m_TitleName.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1248).pString;
			m_PageButtonName.text=_GAMEDATA_<uint,_STRINGDATA_>.GetData(1254).pString;
			for(int j=1;j<m_Objs.Count;j++)
			{
				if(m_Objs[j].gameObject !=null)
					Destroy(m_Objs[j].gameObject);
				Destroy(m_Objs[j]);
			}
			m_Objs.Clear();
			int i=0;
			m_Objs.Add(m_ChangePageBtn.transform);
			foreach(M2C_DB_GUILDAPPLY_DATA Data in GData.PlayerParams.m_GuildApplyList)
			{
				GameObject pObj = Instantiate(Resources.Load("THSGUIEx/GuildWnd/ApplyObj"))as GameObject;
				ApplyObj Script = pObj.GetComponent<ApplyObj>();
				Script.transform.parent = m_Grid.transform;
				Script.SetData(Data.Login_ID,Data.pName,Data.cLevel,Data.Leader.HeroData.pSprite);
				m_Objs.Add(Script.transform);
				// Apply rows use a 195-unit spacing instead of the member page's 245.
				Script.transform.localPosition = new Vector3(0,-195*i,0);
				i++;
			}
		}
		else
		{
			// This branch builds the same rows as Open, but leaves the mode, the sort tabs and the
			// member-count label unchanged and does not call base.Open.
			m_SortBtn.gameObject.SetActive(true);
			m_TitleName.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1254).pString;
			m_PageButtonName.text=_GAMEDATA_<uint,_STRINGDATA_>.GetData(1248).pString;
			for(int j=1;j<m_Objs.Count;j++)
			{
				if(m_Objs[j].gameObject !=null)
					Destroy(m_Objs[j].gameObject);
				Destroy(m_Objs[j]);
			}
			m_Objs.Clear();
			switch (m_SortType) 
			{
				case Type.BY_JOINTIME:
					GData.PlayerParams.m_MemberList.Sort(delegate(M2C_DB_GUILDMEMBER_DATA x, M2C_DB_GUILDMEMBER_DATA y) {return y.lJoinTime.CompareTo(x.lJoinTime);});
				break;
				case Type.BY_LEVEL:
					GData.PlayerParams.m_MemberList.Sort(delegate(M2C_DB_GUILDMEMBER_DATA x, M2C_DB_GUILDMEMBER_DATA y) {return y.cLevel.CompareTo(x.cLevel);});
				break;
				case Type.BY_POINT:
					GData.PlayerParams.m_MemberList.Sort(delegate(M2C_DB_GUILDMEMBER_DATA x, M2C_DB_GUILDMEMBER_DATA y) {return y.lBossPoint.CompareTo(x.lBossPoint);});
				break;
			}

			int i =0;
			m_Objs.Add(m_ChangePageBtn.transform);
			foreach(M2C_DB_GUILDMEMBER_DATA Data in GData.PlayerParams.m_MemberList)
			{
				GameObject pObj = Instantiate(Resources.Load("THSGUIEx/GuildWnd/MemberObj"))as GameObject;
				MemberObj Script = pObj.GetComponent<MemberObj>();
				Script.transform.parent = m_Grid.transform;
				Script.SetData(Data.pInviteCode,Data.pName,Data.cLevel,Data.pComment,Data.uPic,Data.lLoginTime,Data.lBossPoint);
				if(Data.pInviteCode==GData.PlayerParams.m_pInviteId)
				{
					Script.m_DetailButton.SetActive(false);
				}
				m_Objs.Add(Script.transform);
				Script.transform.localPosition = new Vector3(0,-245*i,0);
				i++;
			}
		}

	}
	/// <summary>
	///标题打开
	/// </summary>
	protected override IEnumerator TitleOpen()
	{
		// The title moves linearly from 750 units left back to its start over m_MoveSpeed seconds;
		// with m_MoveSpeed 0.5, at 0.25 s fFactor is 0.5 and the offset is -375.
		Vector3 TitleMoveDis = new Vector3(-750 ,0, 0) ;	
		float fStartTime = Time.time;
		
		while (Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime)/ m_MoveSpeed;
			
			m_Title.transform.position = m_TitleStartPos + TitleMoveDis *(1 - fFactor);
		
			yield return new WaitForEndOfFrame();
		}
		// After the loop the title snaps to its exact start, because the last frame can end short
		// of fFactor 1.
		m_Title.transform.position = m_TitleStartPos ;	

		yield break;
	}
	/// <summary>
	/// 标题关闭
	/// </summary>
	protected override IEnumerator TitleLeave ()
	{
		// This mirrors TitleOpen: the offset grows from 0 to -750 as fFactor rises from 0 to 1.
		Vector3 TitleMoveDis = new Vector3(-750,0,0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		m_Title.transform.position = m_TitleStartPos + TitleMoveDis ;
		m_Title.SetActive(false);
		m_Menu.SetActive(false);
		// The position is restored after the title is hidden, leaving m_TitleStartPos as the
		// stored resting spot for the next open.
		m_Title.transform.position = m_TitleStartPos ;	
		
		// Each tracked row, and the page button at index 0, gets its x set to m_OpenX; y and z are
		// kept.
		foreach(Transform Obj in m_Objs)
		{
			Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
		}
		// The main screen moves on only after the title and menu are hidden and the rows are
		// repositioned.
		m_MainScreenControll.NextStep();
		yield break;
	}


	public void SearchResponse(M2C_DB_FRIEND_DATA Friend)
	{
		// The lock is released before either branch, so it also clears when no friend record came
		// back.
		MainScreenControll.g_Lock=false;
		// An empty friend ID means nothing was found, and the message dialog is shown instead of
		// the panel.
		if(Friend.pFriendID!= string.Empty)
		{
			m_FriendMessageControll.gameObject.SetActive(true);
			m_FriendMessageControll.SetData(Friend);
			// The panel's buttons are routed here: close goes to Back, delete asks to kick,
			// send-energy asks to change leader, and receive-energy asks to send a friend request.
			m_FriendMessageControll.m_Close = Back;
			m_FriendMessageControll.m_FriendDelect = CheckKickMember;
			m_FriendMessageControll.m_SendEnergy = CheckChangeLeader;
			m_FriendMessageControll.m_ReciveEnergy = CheckSendFriend;
			// The kick and change-master buttons are shown only when the player's member cType
			// equals 3.
			if(GData.PlayerParams.m_Member.cType!=3)
			{
				m_KickBtn.SetActive(false);
				m_ChangeMasterBtn.SetActive(false);
			}
			else
			{
				m_KickBtn.SetActive(true);
				m_ChangeMasterBtn.SetActive(true);
			}
		}
		else
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty,_GAMEDATA_<uint,_STRINGDATA_>.GetData(39).pString,null,null);
		}
	}
	/// <summary>
	/// 关闭.
	/// </summary>
	public override void Back ()
	{
		// With the detail panel open, Back only closes the panel; a second Back closes the window
		// through the base class.
		if(m_FriendMessageControll.gameObject.activeSelf)
		{
			m_FriendMessageControll.gameObject.SetActive(false);
		}
		else
		{
			base.Back();
		}
	}
	public void CheckKickMember(M2C_DB_FRIEND_DATA Member)
	{
		// Nothing is posted unless the player confirms; on yes, C2M_DelMember carries the member's
		// friend ID and the current guild ID.
		CommonAskWnd.CreateCommonYesNoWnd(string.Empty,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1251).pString,
		                                  delegate {
			NetworkTask.PostPacket(new C2M_DelMember()
			                       {
						pInviteCode =Member.pFriendID,
						lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
			}, this);
			return true;
		},null
		                                  );
	}
	public void CheckChangeLeader(string InviteID)
	{
		// On confirmation, C2M_MasterChange names InviteID as the new master of the current guild.
		CommonAskWnd.CreateCommonYesNoWnd(string.Empty,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1252).pString,
		                                  delegate {
			NetworkTask.PostPacket(new C2M_MasterChange()
			                       {
						lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
						pNewMaster =InviteID
			}, this);
			return true;
		},null
		                                  );
	}
	public void CheckSendFriend(string InviteID)
	{
		// On confirmation, the request carries the target's ID plus the player's own ID, name,
		// leader and level.
		CommonAskWnd.CreateCommonYesNoWnd(string.Empty,_GAMEDATA_<uint,_STRINGDATA_>.GetData(166).pString,
		                                  delegate {
			NetworkTask.PostPacket(new C2M_AddFriendApply()
			                       {
				invitee_id =InviteID,
				invite_id = GData.PlayerParams.m_pInviteId,
				invite_name = GData.PlayerParams.m_pName,
				invite_leader = GData.PlayerParams.m_lLeader,
				invite_level = GData.PlayerParams.m_cLevel
			}, this);
			return true;
		},null
		                                  );
	}
	public void AddFriendResponse(bool IsSuccess,string Msg)
	{
		// The detail panel closes in both cases; only the success dialog gets a title string.
		m_FriendMessageControll.gameObject.SetActive(false);
		if(IsSuccess)
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1035).pString,Msg,null,null);
		else
			CommonAskWnd.CreateCommonAskWnd(string.Empty,Msg,null,null);
	}
	/// <summary>
	/// 加入时间
	/// </summary>
	private void JoinTimeClick()
	{
		m_Sort.SetActive(false);
		ResetSortTabs();
		// Tab indexes match the sort keys: 0 join time, 1 points, 2 level.
		m_SortTabs[0].spriteName ="0070"; 
		m_SortType = Type.BY_JOINTIME;
		m_SortLabel.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1292).pString;
		// UpdatePage re-sorts the member list with the new key and rebuilds the rows.
		UpdatePage();
	}
	/// <summary>
	/// 积分
	/// </summary>
	private void PointClick()
	{
		m_Sort.SetActive(false);
		ResetSortTabs();
		m_SortTabs[1].spriteName ="0070"; 
		m_SortType = Type.BY_POINT;
		m_SortLabel.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1284).pString;
		UpdatePage();
	}
	/// <summary>
	/// 等级最多
	/// </summary>
	private void LVClick()
	{
		m_Sort.SetActive(false);	
		ResetSortTabs();
		m_SortTabs[2].spriteName ="0070"; 
		m_SortType = Type.BY_LEVEL;
		m_SortLabel.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1026).pString;
		UpdatePage();
	}
	
	/// <summary>
	/// Sets every tab to the same sprite name; each caller then gives one tab a different name to
	/// mark the chosen key.
	/// </summary>
	private void ResetSortTabs ()
	{
		foreach (var tab in m_SortTabs) 
		{
			tab.spriteName = "0073";
		}
	}
	/// <summary>
	/// 取消排序
	/// </summary>
	private void CancelClick()
	{
		m_Sort.SetActive(false);
	}

	/// <summary>
	/// 开启排序选单
	/// </summary>
	private void Sort()
	{
		m_Sort.SetActive(true);
	}

}
