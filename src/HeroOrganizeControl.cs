/*
 * Team-organising screen: Load lays out six TeamSet pages in the shared CommonList, 720 units
 * apart. WndOpen slides them in and WndLeave slides them out, as on the hero list. Tapping a slot
 * opens a hero-select window only after the slide-out, because WndLeave ends by calling NextStep,
 * whereas a long press opens a reduced hero detail window at once. Back records the current page's
 * team as leader before leaving, and the static g_Lock blocks selection or Back while a transition
 * runs.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class HeroOrganizeControl : BaseWnd
{
	/// <summary>
	/// 編隊畫面路徑
	/// </summary>
	public static string m_Path = "THSGUIEx/HeroWnd/01_HeroOrganize";

	/// <summary>
	/// 編隊LOGO
	/// </summary>
	public GameObject m_HeroOrganizeTitle;

	/// <summary>
	/// 共用編隊物件
	/// </summary>
	public CommonList m_CommonList;

	/// <summary>
	/// Load copies this into each TeamSet's m_PressWait, so later changes do not reach teams that
	/// are already built.
	/// </summary>
	public float m_PressWaitTime = 0.5f;

	/// <summary>
	/// 隊伍編隊物件
	/// </summary>
	private TeamSet[] m_Teams = new TeamSet[6];

	/// <summary>
	/// 動畫前位置
	/// </summary>
	private Vector3 m_TitleStartPos;

	/// <summary>
	/// 動畫前位置
	/// </summary>
	private Vector3 m_MenuStartPos;

	/// <summary>
	/// 當前細節是開啟在那個隊伍
	/// </summary>
	private TeamSet m_NowTeamDetail;

	/// <summary>
	/// 當前所選隊伍
	/// </summary>
	private int m_NowTeam = 0;

	/// <summary>
	/// Create
	/// </summary>
	public static HeroOrganizeControl Create()
	{
		HeroOrganizeControl Reset = (UnityEngine.Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroOrganizeControl>();
		// Resume tests m_Instance to decide whether the window must be built again.
		Reset.m_Instance = Reset.gameObject;
		return Reset;
	}

	/// <summary>
	/// 由CS呼叫，進入畫面前需要做的初始化
	/// </summary>
	protected override void Init ()
	{
		// The start positions are taken before the 750 offsets, and WndLeave restores them before
		// hiding, so they stay correct when the window reopens.
		m_TitleStartPos = m_HeroOrganizeTitle.transform.position;
		m_MenuStartPos = m_CommonList.gameObject.transform.position;
		
		m_HeroOrganizeTitle.transform.position += new Vector3(-750.0f, 0, 0);
		m_CommonList.gameObject.transform.position += new Vector3(750.0f, 0, 0);

		m_HeroOrganizeTitle.SetActive(true);
		m_CommonList.gameObject.SetActive(true);
	}

	public override void Resume ()
	{
		// Resume with no instance builds and opens a new window. A hidden window also gets its
		// title and list reactivated, because WndLeave switched them off. The reset paths rely on
		// Load having filled all six m_Teams entries.
		if(m_Instance == null)
		{
			HeroOrganizeControl HeroOp = HeroOrganizeControl.Create();
			HeroOp.Open();
		}
		else if(m_Instance != null && !m_Instance.activeSelf)
		{
			gameObject.SetActive(true);
			m_HeroOrganizeTitle.SetActive(true);
			m_CommonList.gameObject.SetActive(true);
			foreach(TeamSet ResumeTeamSet in m_Teams)
			{
				ResumeTeamSet.Reset();
			}
			MainScreenControll.g_Lock = false;
		}
		else if(m_Instance != null && !m_HeroOrganizeTitle.activeSelf)
		{
			Open ();
		}
		else
		{
			foreach(TeamSet ResumeTeamSet in m_Teams)
			{
				ResumeTeamSet.Reset();
			}
			MainScreenControll.g_Lock = false;
		}
	}

	/// <summary>
	/// 開啟動畫
	/// </summary>
	public override void Open ()
	{
		this.Init();
		Load();
		m_CommonList.DragPanelRecordPos = m_CommonList.PanelStartPosition;
		m_CommonList.checkPageBtn();
		StartCoroutine(WndOpen());
	}

	/// <summary>
	/// 關閉動畫 大廳離開展開動畫
	/// </summary>
	public override void Leave ()
	{
		StartCoroutine(WndLeave());
	}

	/// <summary>
	/// 讀取資料
	/// </summary>
	public void Load()
	{
		// Loads six pages, one per team.
		m_CommonList.LoadData(6);
		UnityEngine.Object TeamObj = Resources.Load("THSGUIEx/HeroWnd/Team");
		for(int i=0;i<6;i++)
		{
			GameObject GameObj = null;
			GameObj = UnityEngine.Object.Instantiate(TeamObj) as GameObject;
			TeamSet NewTeamSet = GameObj.GetComponent<TeamSet>();
			GameObj.transform.parent = m_CommonList.m_Grid;
			NewTeamSet.SetData(i);
			NewTeamSet.m_ReleaseEventFunc = m_CommonList.Release;
			NewTeamSet.m_PressFunc = MatePress;
			NewTeamSet.m_PressWait = m_PressWaitTime;
			NewTeamSet.m_DragFunc = m_CommonList.Drag;
			NewTeamSet.m_SelectFunc = SelectHero;
			// Team i sits at x = 720 * i, so team 3 is at 2160.
			GameObj.transform.localPosition = new Vector3(720.0f * i,0);
			m_Teams[i] = NewTeamSet;
		}
	}




	/// <summary>
	/// 點選角色
	/// </summary>
	/// <param name="Team"></param>
	/// <param name="Pos"></param>
	private void SelectHero(int Team, int Pos)
	{
		// The lock stops a second selection or a Back during the transition.
		if(MainScreenControll.g_Lock)
		{
			return;
		}

		MainScreenControll.g_Lock = true;
		m_NowTeam = Team;

		HeroOrganizeSelect HeroSelect = HeroOrganizeSelect.Create();
		HeroSelect.m_NowTeam = Team;
		HeroSelect.m_NowPos = Pos;
		// The select window gets the team, the slot and that team's current cost. It stays hidden
		// as the queued window until the Leave slide-out ends with NextStep, which loads it.
		HeroSelect.m_NowCost = m_Teams[Team].m_NowCost;
		HeroSelect.transform.parent = transform.parent;
		HeroSelect.gameObject.SetActive(false);
		m_MainScreenControll.m_NextWnd = HeroSelect;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();				// 展開動畫
	}

	/// <summary>
	/// 長按角色產生的細節
	/// </summary>
	/// <param name="Hero"></param>
	private void MatePress(DB_HERO_DATA Hero, TeamSet NowTeam)
	{
		// Records the team that opened the detail so DetailClose can restore it. Unlike
		// SelectHero, this path neither checks nor sets g_Lock.
		m_NowTeamDetail = NowTeam;
		HeroDetail HeroDetailWnd = HeroDetail.Create();
		// Hides the detail window's action, lock and paging controls, shows its combine button and
		// turns its drag box off; the paging button references are then cleared.
		HeroDetailWnd.m_Action.SetActive(false);
		HeroDetailWnd.m_ActionSD.SetActive(false);
		HeroDetailWnd.m_LockBtn.SetActive(false);
		HeroDetailWnd.m_CombineBtn.SetActive(true);
		HeroDetailWnd.m_DetailLeftBtn.SetActive(false);
		HeroDetailWnd.m_DetailRightBtn.SetActive(false);
		HeroDetailWnd.m_Momo.SetActive(false);
		HeroDetailWnd.m_IsShare = false;
		HeroDetailWnd.m_IsOpenPoint = false;
		HeroDetailWnd.m_DragBox.enabled = false;
		HeroDetailWnd.m_DetailLeftBtn = null;
		HeroDetailWnd.m_DetailRightBtn = null;
		HeroDetailWnd.m_HeroData = Hero;
		HeroDetailWnd.m_Close = DetailClose;
		HeroDetailWnd.transform.parent = transform.parent;
		m_MainScreenControll.m_NextWnd = HeroDetailWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		gameObject.SetActive(false);
		m_MainScreenControll.NextStep();
	}

	/// <summary>
	/// 關閉強化角色或呼叫好友
	/// </summary>
	private void DetailClose()
	{
		// Clears the recorded team's detail flags and re-enables every background cell's event
		// box; nothing changes if no team was recorded.
		if(m_NowTeamDetail != null)
		{
			m_NowTeamDetail.m_IsDetail = false;
			m_NowTeamDetail.m_DetailLock = false;
			foreach(HeroSet h in m_NowTeamDetail.m_HerosBG)
			{
				h.m_EventBox.enabled = true;
			}
		}
	}

	/// <summary>
	/// 動畫結束後 允許點擊下一個畫面
	/// </summary>
	private void OnTimeout()
	{
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// 開啟動畫
	/// </summary>
	/// <returns></returns>
	private IEnumerator WndOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
		Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

		float fStartTime = Time.time;
		
		// The offset shrinks linearly from 750 to 0 over m_MoveSpeed seconds, and the parts snap
		// to their start positions afterwards.
		while(Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			m_HeroOrganizeTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f-fFactor);
			m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1.0f-fFactor);
			yield return new WaitForEndOfFrame();
		}

		m_HeroOrganizeTitle.transform.position = m_TitleStartPos;
		m_CommonList.gameObject.transform.position = m_MenuStartPos;
		MainScreenControll.g_Lock = false;
	}

	public override void Back ()
	{
		if(MainScreenControll.g_Lock)
		{
			return;
		}
		// Looks up the current page's team with M2C_Team.IndexOf(page, 1). If that entry is
		// non-zero and differs from the leader, the page is saved under "Leader" in PlayerPrefs,
		// the entry becomes the leader and the icon is refreshed. A zero entry leaves the leader
		// unchanged.
		if(GData.PlayerParams.m_Team[M2C_Team.IndexOf(this.m_CommonList.m_nNowPage, 1)] != 0 &&
			GData.PlayerParams.m_lLeader != GData.PlayerParams.m_Team[M2C_Team.IndexOf(this.m_CommonList.m_nNowPage, 1)])
		{
			PlayerPrefs.SetInt("Leader",this.m_CommonList.m_nNowPage);
			GData.PlayerParams.m_lLeader = GData.PlayerParams.m_Team[M2C_Team.IndexOf(this.m_CommonList.m_nNowPage, 1)];
			this.m_MainScreenControll.SetLeaderIcon();
		}
		// Locks input and queues BACK; Leave calls NextStep only after the slide-out.
		MainScreenControll.g_Lock = true;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
		Leave();
	}


	/// <summary>
	/// 關閉動畫 完成後隱藏 讓大廳出現
	/// </summary>
	/// <returns></returns>
	private IEnumerator WndLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
		Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

		float fStartTime = Time.time;
		
		while(Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			m_HeroOrganizeTitle.transform.position = m_TitleStartPos + TitleMoveDis * (fFactor);
			m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (fFactor);
			yield return new WaitForEndOfFrame();
		}

		m_HeroOrganizeTitle.transform.position = m_TitleStartPos + TitleMoveDis;
		m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis;

		// 狀況復原
		m_HeroOrganizeTitle.transform.position = m_TitleStartPos;
		// Both parts return to their start positions before being hidden, so Resume sees the
		// inactive title and the next Init captures the real layout.
		m_CommonList.gameObject.transform.position = m_MenuStartPos;
		m_HeroOrganizeTitle.SetActive(false);
		m_CommonList.gameObject.SetActive(false);

		m_MainScreenControll.NextStep();
	}
}
