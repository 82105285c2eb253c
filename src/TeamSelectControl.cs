/*
 * Shows the six saved teams for one vestiges point as a paged list, lets the player inspect a hero
 * or start a battle, and slides the window in and out. Open fills the names, runs Init to offset
 * the title and list, rebuilds the teams through Load, selects the stored page and starts WndOpen.
 * Each VesTeamSet writes its peculiarity text into labels shared by all six, and its
 * SetPecuiliarity restarts the marquee through Reset. The static MainScreenControll.g_Lock flag
 * blocks repeated actions during transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TeamSelectControl : BaseWnd {
	public static string m_Path = @"THSGUIEx/VestigesWnd/VES_SELECT_TEAM";

	public static TeamSelectControl Create() {
		// m_Instance points at the spawned object so Resume can tell whether the window still
		// exists.
		TeamSelectControl _Newsys = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<TeamSelectControl>();
		_Newsys.m_Instance = _Newsys.gameObject;
		return _Newsys;
	}

	public GameObject m_TeamTitle;
	public CommonList m_TeamMenu;
	public UILabel m_MapName;
	public UILabel m_PointName;
	public UILabel m_TeamPeculiarity;
	public UILabel m_TeamPeculiarityExplain;
	public UILabel m_TeamMatePeculiarity;
	public UILabel m_TeamMatePeculiarityExplain;
	
	/// <summary>
	/// Filled by Load in page order, so an index here matches the menu page and the team's block in
	/// m_Team.
	/// </summary>
	private List<VesTeamSet> m_TeamList = new List<VesTeamSet>();
	private Vector3 m_TeamTitleStartPos;
	private Vector3 m_TeamMenuStartPos;
	public float m_MarqueeSpeed = 0.5f;
	/// <summary>
	/// Rest positions of the two explain labels, captured once in Open because a running marquee
	/// moves the labels and a later capture would store a shifted point.
	/// </summary>
	private Vector3 m_MainPecStartPos;
	private Vector3 m_MatePecStartPos;
	private bool m_PecStartSaved = false;

	public uint m_PointID;
	public _POINTDATA_.Type m_NowType;
	public string m_MateID = string.Empty;
	public DB_HERO_DATA m_MateHero;
	public bool m_IsFriend = false;
	private HeroDetail m_HeroDetail;
	
	protected override void Init() {
		// Start positions are re-read on every Open, which relies on the last leave having put the
		// title and list back at rest, as WndLeave does.
		m_TeamTitleStartPos = m_TeamTitle.transform.position;
		m_TeamMenuStartPos = m_TeamMenu.gameObject.transform.position;
		
		// These 750-unit offsets are the points WndOpen slides back from.
		m_TeamTitle.transform.position += new Vector3(-750, 0, 0);
		m_TeamMenu.gameObject.transform.position += new Vector3(750, 0, 0);

		m_TeamTitle.SetActive(true);
		m_TeamMenu.gameObject.SetActive(true);
	}

	public override void Resume() {
		// A destroyed window is rebuilt with this object's point, mode and mate data; an inactive
		// one is reopened; a visible one only releases the lock.
		if (m_Instance == null) {
			TeamSelectControl CreateWnd = Create();
			CreateWnd.m_PointID = m_PointID;
			CreateWnd.m_NowType = m_NowType;
			CreateWnd.m_MateID = m_MateID;
			CreateWnd.m_MateHero = m_MateHero;
			CreateWnd.m_IsFriend = m_IsFriend;
			CreateWnd.Open();
		} else if (m_Instance != null && !m_Instance.activeSelf) {
			Open();
		} else {
			MainScreenControll.g_Lock = false;
		}
	}

	public override void Open() {
		_POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_PointID);

		if (data != null) {
			m_PointName.text = data.pName;

			_VESTIGESDATA_ PointData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.uGroup);
			if (PointData != null) {
				m_MapName.text = PointData.pBookName;
			} else {
				m_MapName.text = string.Empty;
			}
		} else {
			m_MapName.text = string.Empty;
			m_PointName.text = string.Empty;
		}
			
		if (!m_PecStartSaved) {
			m_MainPecStartPos = m_TeamPeculiarityExplain.gameObject.transform.localPosition;
			m_MatePecStartPos = m_TeamMatePeculiarityExplain.gameObject.transform.localPosition;
			m_PecStartSaved = true;
		}
		
		Init();
		Load();
		// The last chosen page comes from the "Leader" preference, default 0; the count check
		// skips a stored index past the built teams.
		int i = PlayerPrefs.GetInt("Leader", 0);
		m_TeamMenu.SetPage(i);
		m_TeamMenu.checkPageBtn();
		if (m_TeamList.Count > i) {
			// SetPecuiliarity ends in Reset, which stops all coroutines, so it must run before
			// WndOpen starts or the slide-in would halt with g_Lock still set.
			m_TeamList[i].SetPecuiliarity();
		}
		StartCoroutine(WndOpen());
	}

	public override void Leave() {
		StartCoroutine(WndLeave());
	}

	void OnDestroy() {
		StopAllCoroutines();
	}
	
	public void Load() {
		m_TeamList.Clear();
		m_TeamMenu.LoadData(6);
		m_TeamMenu.m_DragEventFunc = DragEvent;

		UnityEngine.Object NewSet = Resources.Load("THSGUIEx/VestigesWnd/VesTeam");

		for (int i = 0; i < 6; i++) {
			VesTeamSet NewObj = (Instantiate(NewSet) as GameObject).GetComponent<VesTeamSet>();
			NewObj.gameObject.transform.parent = m_TeamMenu.m_Grid;
			// Teams sit 720 units apart, e.g. team 3 at x = 2160.
			NewObj.transform.localPosition = new Vector3(720 * i, 0, 0);
			NewObj.SetData(i, m_MateHero, m_IsFriend, m_PointID);
			// All six sets share these four labels, so whichever set last ran SetPecuiliarity
			// decides the text shown.
			NewObj.m_Peculiarity = m_TeamPeculiarity;
			NewObj.m_PeculiarityExplain = m_TeamPeculiarityExplain;
			NewObj.m_MatePeculiarity = m_TeamMatePeculiarity;
			NewObj.m_MatePeculiarityExplain = m_TeamMatePeculiarityExplain;
			NewObj.m_ResetFunc = Reset;
			foreach (HeroSet Hero in NewObj.m_Heros) {
				Hero.m_DragFunc = m_TeamMenu.Drag;
				Hero.m_ReleaseFunc = m_TeamMenu.Release;
				Hero.m_ClickFunc = DetailOpen;
			}
			m_TeamList.Add(NewObj);
		}
	}

	/// <summary>
	/// Drag callback of the menu: shows the given page's team text in the shared labels.
	/// </summary>
	private void DragEvent(int NowTeam) {
		m_TeamList[NowTeam].SetPecuiliarity();
	}

	private void Sally() {
		_POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_PointID);
		if (data != null) {
			// m_Team stores four hero ids per team, so page p uses indexes p*4 to p*4+3; a 0 in
			// the first means no leader.
			if (GData.PlayerParams.m_Team[m_TeamMenu.m_nNowPage * 4] == 0) {
				TELRELIN.UISystem.CreateTip("隊長需為第一位置");
			} else {
				uint[] NeedHeros = ChickNeedHero(data.uNeedHero);
				if (NeedHeros.Length > 0) {
					// A lone 0 is ChickNeedHero's marker for a team slot whose id is not in
					// m_Heros.
					if (NeedHeros[0] == 0) {
						CommonAskWnd.CreateCommonAskWnd("", "DataError", null, null);
						return;
					}
					string NameString = String.Empty;
					foreach (uint i in NeedHeros) {
						NameString += (_GAMEDATA_<uint, _HERODATA_>.GetData(i) != null ? _GAMEDATA_<uint, _HERODATA_>.GetData(i).pName + "," : string.Empty);
					}
					string Content = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(906u).pString, NameString);
					CommonAskWnd.CreateCommonAskWnd("", Content, null, null);
				} else {
					if (MainScreenControll.g_Lock) {
						return;
					}
					MainScreenControll.g_Lock = true;
					C2M_CreateBattle send = new C2M_CreateBattle();
					send.nTeam = m_TeamMenu.m_nNowPage;
					send.pInvite = m_MateID;
					send.uPoint = m_PointID;
					send.NowType = (byte)m_NowType;
					send.GuildID = GData.PlayerParams.m_Guild.lUniqueID;
					
					// The request is handed to the WndChangeAnimation object rather than sent
					// here; its CloseDoor coroutine runs on this window.
					GameObject WndChangeAnimation = Instantiate(Resources.Load(@"THSGUIEx/BattleWnd/WndChangeAnimation")) as GameObject;
					WndChangeAnimation.transform.parent = m_MainScreenControll.transform;
					WndChangeAnimation.GetComponent<WndChangeAnimation>().m_send = send;
					StartCoroutine(WndChangeAnimation.GetComponent<WndChangeAnimation>().CloseDoor());
				}
			}
		}
	}
	
	/// <summary>
	/// Returns an empty array if nothing is required or if any required id sits in the current
	/// team's four slots, otherwise the whole required list. A nonzero slot id missing from m_Heros
	/// returns new uint[1] at once. Example: required {7, 9} with hero 9 in slot 2 returns empty on
	/// the second pass.
	/// </summary>
	private uint[] ChickNeedHero(uint[] uNeedHero) {
		if (uNeedHero.Length <= 0) {
			return new uint[0];
		}
		for (int i = 0; i < uNeedHero.Length; i++) {
			bool IsFind = false;
			for (int j = 0; j < 4; j++) {
				DB_HERO_DATA Hero;
				if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[m_TeamMenu.m_nNowPage * 4 + j], out Hero)) {
					if (uNeedHero[i] == Hero.heroID) {
						IsFind = true;
					}
				} else if (GData.PlayerParams.m_Team[m_TeamMenu.m_nNowPage * 4 + j] != 0) {
					return new uint[1];
				}
			}
			if (IsFind) {
				return new uint[0];
			}
		}
		
		return uNeedHero;
	}
	
	/// <summary>
	/// Opens HeroDetail in a view-only state with action, lock, combine, paging and drag controls
	/// off; the side buttons are hidden before their fields are cleared, then the window is queued
	/// on the main screen controller as the next window to load.
	/// </summary>
	private void DetailOpen(DB_HERO_DATA Hero, HeroSet NowHero) {
		HeroDetail NewWnd = HeroDetail.Create();
		NewWnd.m_Action.SetActive(false);
		NewWnd.m_ActionSD.SetActive(false);
		NewWnd.m_LockBtn.SetActive(false);
		NewWnd.m_CombineBtn.SetActive(false);
		NewWnd.m_DetailLeftBtn.SetActive(false);
		NewWnd.m_DetailRightBtn.SetActive(false);
		NewWnd.m_Momo.SetActive(false);
		NewWnd.m_IsShare = false;
		NewWnd.m_IsOpenPoint = false;
		NewWnd.m_DragBox.enabled = false;
		NewWnd.m_DetailLeftBtn = null;
		NewWnd.m_DetailRightBtn = null;
		NewWnd.m_HeroData = Hero;
		NewWnd.m_Close = DetailClose;
		NewWnd.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = NewWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.NextStep();
	}

	private void DetailClose() {
		GData.m_CameraMain.gameObject.SetActive(true);
	}
	
	void OnTimeout() {
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// Stops every coroutine on this window, snaps both explain labels to rest, and restarts a
	/// marquee only for text longer than 42 by GetTextLength.
	/// </summary>
	void Reset() {
		StopAllCoroutines();
		m_TeamPeculiarityExplain.gameObject.transform.localPosition = m_MainPecStartPos;
		if (GetTextLength(m_TeamPeculiarityExplain.text) > 42) {
			StartCoroutine(TextRunEffect(m_TeamPeculiarityExplain, m_MainPecStartPos));
		}
		
		m_TeamMatePeculiarityExplain.gameObject.transform.localPosition = m_MatePecStartPos;
		if (GetTextLength(m_TeamMatePeculiarityExplain.text) > 42) {
			StartCoroutine(TextRunEffect(m_TeamMatePeculiarityExplain, m_MatePecStartPos));
		}
	}
	
	/// <summary>
	/// Counts characters above 127 as two and the rest as one, e.g. "ab" plus two CJK characters
	/// gives 2 + 4 = 6.
	/// </summary>
	int GetTextLength(string Text){
		char[] ch = Text.ToCharArray();
		int length = 0;
		foreach (char i in ch){
			if (i > 127){
				length += 2;
			}else{
				length ++;
			}
		}
		return length;
	}
	
	#region -Coroutine-
	IEnumerator WndOpen() {
		Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		Vector3 MenuMoveDis = new Vector3(750, 0, 0);
		float fStartTime = Time.time;
		// fFactor goes from 0 toward 1 over m_MoveSpeed seconds, shrinking the 750-unit offset to
		// 0; the assignment after the loop fixes the exact rest position.
		while (Time.time - fStartTime < m_MoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			
			m_TeamTitle.transform.position = m_TeamTitleStartPos + TitleMoveDis * (1 - fFactor);
			m_TeamMenu.gameObject.transform.position = m_TeamMenuStartPos + MenuMoveDis * (1 - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		m_TeamTitle.transform.position = m_TeamTitleStartPos;
		m_TeamMenu.gameObject.transform.position = m_TeamMenuStartPos;
		
		MainScreenControll.g_Lock = false;

		yield break;
	}

	IEnumerator WndLeave() {
		Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		Vector3 MenuMoveDis = new Vector3(750, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_MoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			
			m_TeamTitle.transform.position = m_TeamTitleStartPos + TitleMoveDis * fFactor;
			m_TeamMenu.gameObject.transform.position = m_TeamMenuStartPos + MenuMoveDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}
		m_TeamTitle.transform.position = m_TeamTitleStartPos + TitleMoveDis;
		m_TeamMenu.gameObject.transform.position = m_TeamMenuStartPos + MenuMoveDis;
		
		// Positions are restored while the objects are hidden so the next Init captures the true
		// rest points.
		m_TeamTitle.transform.position = m_TeamTitleStartPos;
		m_TeamMenu.gameObject.transform.position = m_TeamMenuStartPos;
		m_TeamTitle.SetActive(false);
		m_TeamMenu.gameObject.SetActive(false);

		m_MainScreenControll.NextStep();

		yield break;
	}

	/// <summary>
	/// Repeats while the window is active: wait 3 s, scroll left by m_MarqueeSpeed per frame up to
	/// AddDistance, hold 3 s, jump to x = 330, glide to x = -240 over 1 s, then return to StartPos.
	/// </summary>
	IEnumerator TextRunEffect(UILabel Text, Vector3 StartPos) {
		while (gameObject.activeSelf) {
			float StartTime = Time.time;
			while (Time.time - StartTime < 3 && gameObject.activeSelf) {
				yield return null;
			}
			// Scroll distance is half the byte count beyond 42, scaled by the label's x scale,
			// e.g. 60 bytes at scale 1 gives (60 - 42) * 0.5 = 9.
			int StringLength = System.Text.Encoding.Default.GetByteCount(Text.text);
			float AddDistance = (StringLength - 42) * Text.transform.localScale.x * 0.5f;
			float StartDistance = m_MarqueeSpeed;
			while (StartDistance < AddDistance && gameObject.activeSelf) {
				Text.gameObject.transform.localPosition = StartPos - new Vector3(StartDistance, 0, 0);
				StartDistance += m_MarqueeSpeed;
				// Clamping stops the last step overshooting AddDistance.
				if (StartDistance > AddDistance) {
					StartDistance = AddDistance;
				}
				yield return null;
			}
			
			Text.gameObject.transform.localPosition = StartPos - new Vector3(AddDistance, 0, 0);
			StartTime = Time.time;
			while (Time.time - StartTime < 3 && gameObject.activeSelf) {
				yield return null;
			}
			
			Text.gameObject.transform.localPosition = new Vector3(330, Text.gameObject.transform.localPosition.y, Text.gameObject.transform.localPosition.z);
			StartTime = Time.time;
			while (Time.time - StartTime < 1 && gameObject.activeSelf) {
				Text.gameObject.transform.localPosition = Vector3.Lerp(new Vector3(330, Text.gameObject.transform.localPosition.y, Text.gameObject.transform.localPosition.z), new Vector3(-240, Text.gameObject.transform.localPosition.y, Text.gameObject.transform.localPosition.z), (Time.time - StartTime) / 1);
				yield return null;
			}
			Text.gameObject.transform.localPosition = StartPos;
		}
		Text.gameObject.transform.localPosition = StartPos;
	}
	#endregion
}

/// <summary>
/// Holds one team's hero slots and its peculiarity text; SetData computes the text and
/// SetPecuiliarity writes it to the shared labels.
/// </summary>
public class VesTeamSet : MonoBehaviour {
	public delegate void Reset();
	public Reset m_ResetFunc;
	
	public HeroSet[] m_Heros = new HeroSet[5];
	
	public UILabel m_Peculiarity;
	public UILabel m_PeculiarityExplain;
	public UILabel m_MatePeculiarity;
	public UILabel m_MatePeculiarityExplain;
	
	private string m_PeculiarityString = string.Empty;
	private string m_PeculiarityExplainString = string.Empty;
	private string m_MatePeculiarityString = string.Empty;
	private string m_MatePeculiarityExplainString = string.Empty;
	
	/// <summary>
	/// Shows the team's four heroes from m_Team and hides empty or unknown slots; slot 4 shows the
	/// mate. Only the leader in slot 0 sets the main text, the mate text also needs IsFriend, and
	/// both fall back to string 167 without a peculiarity or when the point's group is 4000.
	/// Returns early without point data.
	/// </summary>
	public void SetData(int TeamNumber, DB_HERO_DATA MateHero, bool IsFriend, uint PointId) {
		_POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(PointId);
		if (point == null) {
			return;
		}

		for (int i = 0; i < 4; i++) {
			DB_HERO_DATA data = new DB_HERO_DATA();
			if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[TeamNumber * 4 + i], out data)) {
				m_Heros[i].gameObject.SetActive(true);
				m_Heros[i].SetData(data);

				if (i == 0) {
					if (data.PeculiarityData != null && point.uGroup != 4000) {
						m_PeculiarityString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(490).pString, data.PeculiarityData.pName);
						m_PeculiarityExplainString = data.PeculiarityData.pCommon;
					} else {
						m_PeculiarityString = string.Empty;
						m_PeculiarityExplainString = _GAMEDATA_<uint, _STRINGDATA_>.GetData(167).pString;
					}
				}
			} else {
				m_Heros[i].gameObject.SetActive(false);
			}
		}

		if (MateHero != null) {
			m_Heros[4].gameObject.SetActive(true);
			m_Heros[4].SetData(MateHero);

			if (MateHero.PeculiarityData != null && IsFriend && point.uGroup != 4000) {
				m_MatePeculiarityString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(173).pString, MateHero.PeculiarityData.pName);
				m_MatePeculiarityExplainString = MateHero.PeculiarityData.pCommon;
			} else {
				m_MatePeculiarityString = string.Empty;
				m_MatePeculiarityExplainString = _GAMEDATA_<uint, _STRINGDATA_>.GetData(167).pString;
			}
		} else {
			m_Heros[4].gameObject.SetActive(false);
		}
	}
	
	public void SetPecuiliarity() {
		if (m_Peculiarity != null) {
			m_Peculiarity.text = m_PeculiarityString;
		}
		if (m_PeculiarityExplain != null) {
			m_PeculiarityExplain.text = m_PeculiarityExplainString;
		}
		if (m_MatePeculiarity != null) {
			m_MatePeculiarity.text = m_MatePeculiarityString;
		}
		if (m_MatePeculiarityExplain != null) {
			m_MatePeculiarityExplain.text = m_MatePeculiarityExplainString;
		}
		// Restarts the marquee through TeamSelectControl.Reset.
		if (m_ResetFunc != null) {
			m_ResetFunc();
		}
	}
}
