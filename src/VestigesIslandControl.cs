/*
 * Lists the islands that GData.PlayerParams returns for the current mode as a column of rows and
 * opens the chosen island's point window. Open rebuilds the rows through UpdateIsland and
 * LoadIsland, shows a tip when there are none, then hands off to the base class opening. Init
 * parks the rows at m_LeaveX, OpenEffect slides each into place, and the final one releases g_Lock
 * and runs CheckBattle, which can jump straight to the map of a pending battle. TitleLeave hides
 * the window and calls NextStep so the main screen controller loads the queued window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class VestigesIslandControl : BaseWnd {
	public static string m_Path = "THSGUIEx/VestigesWnd/VES_ISLAND";

	public static VestigesIslandControl Create() {
		VestigesIslandControl _Newsys = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<VestigesIslandControl>();
		_Newsys.m_Instance = _Newsys.gameObject;
		return _Newsys;
	}

	public GameObject m_IslandTitle;
	public GameObject m_IslandMenu;
	public Transform m_IslandGrid;
	public uint m_Type;

	private Vector3 m_IslandTitleStartPos;
	private uint m_NowIsland;
	public GameObject m_NoIslandTip;

	protected override void Init() {
		m_IslandTitleStartPos = m_IslandTitle.transform.position;
		m_IslandTitle.transform.position += new Vector3(-750, 0, 0);
		foreach (Transform Obj in m_Objs) {
			Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
		}
		
		m_IslandTitle.SetActive(true);
		m_IslandMenu.gameObject.SetActive(true);
	}
	
	public override void Resume() {
		if (m_Instance == null) {
			VestigesIslandControl CreateWnd = Create();
			// This keeps the new window's instance so later calls reuse it.
			m_Instance = CreateWnd.m_Instance;
			CreateWnd.m_Type = m_Type;
			CreateWnd.Open();
		} else if (m_Instance != null && (!m_Instance.activeSelf || !m_IslandTitle.activeSelf)) {
			Open();
		} else {
			MainScreenControll.g_Lock = false;
		}
	}
	
	public override void Open() {
		UpdateIsland();
		m_NoIslandTip.SetActive(m_Objs.Count <= 0);

		base.Open();
	}

	public void UpdateIsland() {
		List<_VESTIGESDATA_> Islands = new List<_VESTIGESDATA_>();
		// Only the two known modes fill the list; any other m_Type leaves it empty.
		switch (m_Type) {
		case DataDefineManager.VES_PAST_CHALLENGE:
			Islands = GData.PlayerParams.GetIsland();
			break;
		case DataDefineManager.VES_GALLERY:
			Islands = GData.PlayerParams.GetStoryIsland();
			break;
		}

		// An empty list skips LoadIsland, so m_Objs keeps its previous rows and Open's tip check
		// uses them.
		if (Islands.Count > 0) {
			LoadIsland(Islands);
		}
	}

	private void LoadIsland(List<_VESTIGESDATA_> Islands) {
		m_Objs.Clear();
		// Destroy takes effect at frame end, so DetachChildren empties the grid now and the new
		// rows never mix with the old ones.
		for (int i = 0; i < m_IslandGrid.childCount; i++) {
			Destroy(m_IslandGrid.GetChild(i).gameObject);
		}
		m_IslandGrid.DetachChildren();
		UnityEngine.Object NewSet = Resources.Load("THSGUIEx/VestigesWnd/Island");

		for (int i = 0; i < Islands.Count; i++) {
			IslandSet NewObj = (Instantiate(NewSet) as GameObject).GetComponent<IslandSet>();
			NewObj.transform.parent = m_IslandGrid;
			// Rows stack downward 165 units apart, e.g. the third at y = -330.
			NewObj.transform.localPosition = new Vector3(0, -165 * i, 0);
			NewObj.m_ClickFunc = Click;
			NewObj.SetData(Islands[i].uGroup);
			m_Objs.Add(NewObj.transform);
		}
	}
	
	private void Click(uint IslandID) {
		if (MainScreenControll.g_Lock) {
			return;
		}
		MainScreenControll.g_Lock = true;

		// The point window is created inactive and queued as the next window before Leave, so the
		// NextStep at the end of TitleLeave has it to load.
		VestigesPointControll NewWnd = VestigesPointControll.Create();
		NewWnd.m_Type = m_Type;
		NewWnd.m_MapID = IslandID;
		NewWnd.transform.parent = transform.parent;
		NewWnd.gameObject.SetActive(false);
		m_MainScreenControll.m_NextWnd = NewWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}
	
	/// <summary>
	/// Only in past-challenge mode: when the main screen reports a battle, this window leaves and
	/// the map for the battle point's group opens directly and is pushed on the window stack.
	/// </summary>
	void CheckBattle() {
		if (m_Type != DataDefineManager.VES_PAST_CHALLENGE) {
			return;
		}
		
		if (m_MainScreenControll.m_IsBattle) {
			_POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_MainScreenControll.m_uBattlePoint);

			if (data != null) {
				_VESTIGESDATA_ Islanddata = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.uGroup);
				if (Islanddata != null) {
					Leave();

					VestigesMapControll NewWnd = VestigesMapControll.Create();
					NewWnd.m_Type = m_Type;
					NewWnd.m_Group = data.uGroup;
					NewWnd.transform.parent = transform.parent;
					NewWnd.m_MainScreenControll = m_MainScreenControll;
					NewWnd.Open();
					m_MainScreenControll.m_WndStack.Push(NewWnd);
				}
			}
		}
	}
	
	#region -Coroutne-
	protected override IEnumerator TitleOpen() {
		Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_MoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			
			m_IslandTitle.transform.position = Vector3.Lerp(m_IslandTitleStartPos + TitleMoveDis, m_IslandTitleStartPos, fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_IslandTitle.transform.position = m_IslandTitleStartPos;
		
		yield break;
	}
	
	protected override IEnumerator OpenEffect(Transform Obj, Vector3 DesLocalPos, float DelayTime, bool IsFinal) {
		yield return new WaitForSeconds(DelayTime);
		Vector3 StartLocalPos = Obj.localPosition;
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed) {
			Obj.localPosition = Vector3.Lerp(StartLocalPos, DesLocalPos, (Time.time - StartTime) / m_MoveSpeed);
			yield return null;
		}
		
		Obj.localPosition = DesLocalPos;

		// Only the row flagged final releases the lock and checks for a pending battle.
		if (IsFinal) {
			MainScreenControll.g_Lock = false;
			CheckBattle();
		}
	}
	
	protected override IEnumerator TitleLeave() {
		Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_MoveSpeed) {
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			
			m_IslandTitle.transform.position = Vector3.Lerp(m_IslandTitleStartPos, m_IslandTitleStartPos + TitleMoveDis, fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		m_IslandTitle.transform.position = m_IslandTitleStartPos + TitleMoveDis;
		
		m_IslandTitle.SetActive(false);
		m_IslandMenu.SetActive(false);
		// Rows return to m_OpenX and the title to its rest point while hidden, so the next Init
		// captures the right start.
		foreach (Transform Obj in m_Objs) {
			Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
		}
		m_IslandTitle.transform.position = m_IslandTitleStartPos;

		m_MainScreenControll.NextStep();
		
		yield break;
	}
	#endregion
}
