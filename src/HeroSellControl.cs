/*
 * Shows the player's hero roster as a paged grid and lets them pick up to eight heroes to sell.
 * Load orders the roster and builds one tile per roster slot: real heroes, empty slots below the
 * hero limit, and unexpanded slots beyond it. HeroClick keeps an ordered selection list, and
 * CalData and SetEnterSprite refresh the totals and the confirm button after each change.
 * SellTipShow opens a confirmation panel, and SellHero posts the selected IDs while holding the
 * shared MainScreenControll.g_Lock, which SellHeroResponse or OnTimeout releases. Open and Leave
 * slide the title and list in and out with coroutines.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSellControl : BaseWnd
{
	/// <summary>
	/// Caps the selection size and also sets how many preview tiles the confirmation panel holds.
	/// </summary>
	private const int MAX_SELL_LIMIT = 8;
	public GameObject m_Title;
	public GameObject m_Msg;
	public UILabel m_OrderLabel;
	public CommonList m_CommonList;
	/// <summary>
	/// SellTipShow indexes every entry, so each of the eight slots needs a tile assigned.
	/// </summary>
	public HeroSet[] m_SellHeros = new HeroSet[MAX_SELL_LIMIT];
	public new static string m_Path = "THSGUIEx/HeroWnd/04_HeroSell";
	/// <summary>
	/// Maps a flat roster index (page*20 + row*5 + column) to the tile showing that hero. Only real
	/// hero tiles are stored, so the keys run 0..hero count-1 with no gaps, and HeroUpdate relies
	/// on that.
	/// </summary>
	private SortedList<int, HeroSet> m_Heros = new SortedList<int, HeroSet>();
	/// <summary>
	/// Selection order matters: the hero at position p shows selection number p+1 on its tile, and
	/// HeroClick removes by that number.
	/// </summary>
	private List<DB_HERO_DATA> m_SelectHeros = new List<DB_HERO_DATA>();
	public UILabel m_GetMoney;
	public UILabel m_SelectNumber;
	public UILabel m_TotalHeroNumbers;
	public UISprite m_EnterSprite;
	public BoxCollider m_EnterBoxCollider;
	/// <summary>
	/// Resting on-screen positions captured by Init; the slide coroutines move relative to them.
	/// </summary>
	private Vector3 m_TitleStartPos;
	private Vector3 m_MenuStartPos;
	/// <summary>
	/// A gray copy of the confirm button's material, created lazily and destroyed in OnDestroy.
	/// </summary>
	private Material m_GrayMat;
	public static new HeroSellControl Create()
	{
		HeroSellControl NowControl = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroSellControl>();
		NowControl.m_Instance = NowControl.gameObject;
		return NowControl;
	}

	public GameObject m_SellTip;
	public UISprite m_BG02I;
	public Transform m_BG01;
	public Transform m_BG02;
	public Transform m_BG03;
	public Transform m_BG04;
	public Transform m_DynamicData;
	public GameObject m_HeroRow1;
	public GameObject m_HeroRow2;
	public UILabel m_TipMsg;

	protected override void Init()
	{
		// Records the resting positions first, then pushes the title and list 750 units off-screen
		// so WndOpen can slide them back in.
		m_TitleStartPos = m_Title.transform.position;
		m_MenuStartPos = m_CommonList.gameObject.transform.position;
		m_Title.transform.position += new Vector3(-750, 0, 0);
		m_CommonList.gameObject.transform.position += new Vector3(750, 0, 0);

		m_Title.SetActive(true);
		m_CommonList.gameObject.SetActive(true);
		m_Msg.SetActive(true);
	}

	public override void Resume()
	{
		// There are three cases: no instance creates and opens a new window, a hidden window (its
		// title deactivated by WndLeave) reopens, and a visible window only refreshes its tiles in
		// place.
		if (m_Instance == null)
		{
			HeroSellControl control = Create();
			control.Open();
		}
		else if (m_Instance != null && !m_Title.activeSelf)
		{
			Open();
		}
		else
		{
			HeroUpdate();
			MainScreenControll.g_Lock = false;
		}
	}

	public override void Open()
	{
		Init();
		// Clears the selection so the counts and button state computed right after start from
		// zero.
		m_SelectHeros.Clear();
		Load();
		CalData();
		SetEnterSprite();
		// Resets the recorded drag position to the panel start, so the list reopens on its first
		// page.
		m_CommonList.DragPanelRecordPos = m_CommonList.PanelStartPosition;
		m_CommonList.checkPageBtn();
		StartCoroutine(WndOpen());
	}

	public override void Leave()
	{
		StartCoroutine(WndLeave());
	}

	public override void Back()
	{
		// While the confirmation panel is open, Back closes only that panel.
		if (m_SellTip.activeSelf == true)
		{
			SellTipClose();
		}
		else
		{
			base.Back();
		}
	}

	private void DragMainHero()
	{
		// Computes the clip area in grid-local coordinates: clip center ± half its size, minus the
		// grid offset, padded by 66 so tiles that overlap an edge stay enabled. For example, clip
		// x 0, width 700 and grid x 0 give the range -416..416.
		float ListMinX = m_CommonList.m_ListPanel.clipRange.x - m_CommonList.m_ListPanel.clipRange.z * 0.5f - m_CommonList.m_Grid.transform.localPosition.x - 66f;
		float ListMaxX = m_CommonList.m_ListPanel.clipRange.x + m_CommonList.m_ListPanel.clipRange.z * 0.5f - m_CommonList.m_Grid.transform.localPosition.x + 66f;
		float ListMinY = m_CommonList.m_ListPanel.clipRange.y - m_CommonList.m_ListPanel.clipRange.w * 0.5f - m_CommonList.m_Grid.transform.localPosition.y - 66f;
		float ListMaxY = m_CommonList.m_ListPanel.clipRange.y + m_CommonList.m_ListPanel.clipRange.w * 0.5f - m_CommonList.m_Grid.transform.localPosition.y + 66f;
		// Passing true includes inactive children, so tiles outside the view are tested too.
		HeroSet[] heroes = m_CommonList.m_Grid.GetComponentsInChildren<HeroSet>(true);
		foreach (HeroSet item in heroes)
		{
			HeroSet test = item;
			// Tiles outside the padded area are disabled. Visible ones get their data reapplied,
			// snap back to Center and refresh their selection display.
			test.enabled =
				(item.Center.x >= ListMinX && item.Center.x <= ListMaxX &&
				item.Center.y >= ListMinY && item.Center.y <= ListMaxY);
			if (item.enabled == true)
			{
				item.SetData(item.m_HeroData);
				item.transform.localPosition = item.Center;
				item.SetSelect();
			}
		}
		m_CommonList.m_ListPanel.Refresh();
	}

	private void LateUpdate()
	{
		// Runs every frame while the list is active and its panel checks visibility, so tiles turn
		// on and off as the list is dragged.
		if (m_CommonList.gameObject.activeInHierarchy
			&& m_CommonList.m_ListPanel.CheckVisibility)
		{
			DragMainHero();
		}
	}

	public void Load()
	{
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
		m_Heros.Clear();
		List<DB_HERO_DATA> Heros = new List<DB_HERO_DATA>();
		List<DB_HERO_DATA> FilterHeros = Filter(GData.PlayerParams.GetHeroList());
		List<DB_HERO_DATA> NormalHero = new List<DB_HERO_DATA>();
		foreach (DB_HERO_DATA item in FilterHeros)
		{
			// Heroes for which IsOrganize, IsExplore, IsLock or IsPVPHero holds are placed first,
			// keeping roster order; all others follow.
			if (item.IsOrganize()
				|| item.IsExplore()
				|| item.IsLock() ||
				item.IsPVPHero(GData.PlayerParams.m_PVP != null ? GData.PlayerParams.m_PVP.DefTeamIDs : new long[0]))
			{
				Heros.Add(item);
			}
			else
			{
				NormalHero.Add(item);
			}
		}
		Heros.AddRange(NormalHero);
		// Pages hold 20 slots, sized for the larger of the hero count and the limit and rounded
		// up. 45 gives 3 pages, 40 gives 2, and 0 still gives 1.
		int TotalPage = (Heros.Count > GData.PlayerParams.m_nHeroLimit ? Heros.Count : GData.PlayerParams.m_nHeroLimit);
		if (TotalPage % 20 != 0 || TotalPage == 0)
		{
			TotalPage = (TotalPage / 20) + 1;
		}
		else
		{
			TotalPage = (TotalPage / 20);
		}
		m_CommonList.LoadData(TotalPage);
		Object ResHero = Resources.Load("THSGUIEx/HeroWnd/Hero");
		Object EmpHero = Resources.Load("THSGUIEx/HeroWnd/NullHero");
		Object ExpHero = Resources.Load("THSGUIEx/HeroWnd/NotExpand");
		// There are 24 screen positions (6 columns by 4 rows). For each one, k steps across whole
		// screens 840 units apart, since 6 columns × 140 = 840.
		for (int i = 0; i < 24; i++)
		{
			HeroSet Hero = null;
			HeroSet EmpHeroInstance = null;
			HeroSet ExpHeroInstance = null;
			int k = 0;
			while (true)
			{
				// The global column c = k*6 + i%6 falls on page c/5 at column c%5, and each page
				// is 5 columns by 4 rows. For i=7, k=1: c=7, page 1, column 2, so the index is 20
				// + 5 + 2 = 27 at x=980. The loop stops once the index passes the last page.
				int TotalIncrease = ((k * 6 + i % 6) / 5) * 20 + (i / 6) * 5 + ((k * 6 + i % 6) % 5);
				if (TotalIncrease >= 20 * TotalPage)
				{
					break;
				}
				Vector3 PosOffset = new Vector3(k * 840 + (i % 6) * 140, (i / 6) * -137, 0);
				if (TotalIncrease < Heros.Count)
				{
					// The first tile at this position is instantiated from the prefab and parented
					// to the grid. Later pages clone the previous tile.
					if (Hero == null)
					{
						Hero = ((GameObject)Instantiate(ResHero)).GetComponent<HeroSet>();
						Hero.transform.parent = m_CommonList.m_Grid;
						Hero.transform.localPosition = PosOffset;
						Hero.m_FilterFunc = HeroSetFilter;
						Hero.SetData(Heros[TotalIncrease]);
					}
					else
					{
						Hero = Hero.Clone();
						Hero.m_FilterFunc = HeroSetFilter;
						Hero.SetHeroData(Heros[TotalIncrease]);
					}
					// Center stores the intended position; DragMainHero tests visibility against
					// it and snaps tiles back to it.
					Hero.Center = PosOffset;
					Hero.m_ClickFunc = HeroClick;
					Hero.m_DragFunc = m_CommonList.Drag;
					Hero.m_ReleaseFunc = m_CommonList.Release;
					// Each (i, k) pair gives a distinct index, so Add never meets a duplicate key.
					m_Heros.Add(TotalIncrease, Hero);
				}
				else if (TotalIncrease < GData.PlayerParams.m_nHeroLimit)
				{
					if (EmpHeroInstance == null)
					{
						EmpHeroInstance = ((GameObject)Instantiate(EmpHero)).GetComponent<HeroSet>();
						EmpHeroInstance.transform.parent = m_CommonList.m_Grid;
						EmpHeroInstance.transform.localPosition = PosOffset;
					}
					else
					{
						EmpHeroInstance = EmpHeroInstance.Clone();
					}
					EmpHeroInstance.Center = PosOffset;
					EmpHeroInstance.m_DragFunc = m_CommonList.Drag;
					EmpHeroInstance.m_ReleaseFunc = m_CommonList.Release;
				}
				else
				{
					if (ExpHeroInstance == null)
					{
						ExpHeroInstance = ((GameObject)Instantiate(ExpHero)).GetComponent<HeroSet>();
						ExpHeroInstance.transform.parent = m_CommonList.m_Grid;
						ExpHeroInstance.transform.localPosition = PosOffset;
					}
					else
					{
						ExpHeroInstance = ExpHeroInstance.Clone();
					}
					ExpHeroInstance.Center = PosOffset;
					ExpHeroInstance.m_DragFunc = m_CommonList.Drag;
					ExpHeroInstance.m_ReleaseFunc = m_CommonList.Release;
				}
				++k;
			}
		}
		// Strips UIButtonOffset from every tile, including inactive ones.
		UIButtonOffset[] offset = m_CommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true);
		foreach (UIButtonOffset item in offset)
		{
			Destroy(item);
		}
		// Runs one visibility pass straight away so the first page shows before the next
		// LateUpdate.
		DragMainHero();
	}

	/// <summary>
	/// Checks the four states in a fixed order, and the first match sets the mark text and returns
	/// true. A selected tile keeps its mark text; any other tile has it cleared.
	/// </summary>
	private bool HeroSetFilter(DB_HERO_DATA HeroData, HeroSet Hero)
	{
		if (HeroData.IsOrganize())
		{
			Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(498).pString;
			return true;
		}
		if (HeroData.IsLock())
		{
			Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(449).pString;
			return true;
		}
		if (HeroData.IsExplore())
		{
			Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(479).pString;
			return true;
		}
		if (HeroData.IsPVPHero(GData.PlayerParams.m_PVP != null ? GData.PlayerParams.m_PVP.DefTeamIDs : new long[0]))
		{
			Hero.m_MarkMsg.text = "PVP\n" + _GAMEDATA_<uint, _STRINGDATA_>.GetData(498).pString;
			return true;
		}
		if (Hero.m_SelectNumber > 0)
		{
			return false;
		}

		Hero.m_MarkMsg.text = string.Empty;
		return false;
	}

	private void HeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
	{
		// Deselecting removes the hero and renumbers the later ones. With A=1, B=2, C=3, clicking
		// B leaves [A, C], and C becomes 2.
		if (NowHero.m_SelectNumber > 0)
		{
			int ChangedNumber = NowHero.m_SelectNumber;
			m_SelectHeros.RemoveAt(NowHero.m_SelectNumber - 1);
			NowHero.SetSelect(false, 0);
			foreach (var item in m_Heros.Values)
			{
				if (item.m_SelectNumber > ChangedNumber)
				{
					item.SetSelect(true, item.m_SelectNumber - 1);
				}
			}
		}
		else
		{
			// A click while eight heroes are already selected is ignored.
			if (m_SelectHeros.Count < MAX_SELL_LIMIT)
			{
				int SelectIndex = m_SelectHeros.Count + 1;
				m_SelectHeros.Add(Hero);
				NowHero.SetSelect(true, SelectIndex);
			}
		}
		// Every tile is remarked with the new count so it can reflect whether the limit is
		// reached.
		foreach (var item in m_Heros.Values)
		{
			item.SetMark(m_SelectHeros.Count, MAX_SELL_LIMIT);
		}
		CalData();
		SetEnterSprite();
	}

	private void CalData()
	{
		// The sum is kept in a long; CalData also shows the roster size against the hero limit.
		long TotalSP = 0;
		foreach (DB_HERO_DATA item in m_SelectHeros)
		{
			TotalSP += item.GetSellPrice();
		}
		m_GetMoney.text = TotalSP.ToString();
		m_SelectNumber.text = m_SelectHeros.Count.ToString();
		m_TotalHeroNumbers.text = GData.PlayerParams.m_Heros.Count.ToString() + "/" + GData.PlayerParams.m_nHeroLimit.ToString();
	}

	private void SetEnterSprite()
	{
		// With any selection the confirm button is clickable and uses its atlas material.
		// Otherwise it is grayed out and its collider disabled.
		if (m_SelectHeros.Count > 0)
		{
			m_EnterBoxCollider.enabled = true;
			m_EnterSprite.material = m_EnterSprite.atlas.spriteMaterial;
		}
		else
		{
			if (m_GrayMat == null)
			{
				// Built once from the current material with the gray shader, then reused.
				m_GrayMat = new Material(m_EnterSprite.material);
				m_GrayMat.shader = Shader.Find("TELRELIN/GuiGray");
			}
			
			m_EnterBoxCollider.enabled = false;
			m_EnterSprite.material = m_GrayMat;
		}
	}

	private void SellTipShow()
	{
		// With no selection nothing opens; the confirm button is disabled then anyway.
		if (m_SelectHeros.Count > 0)
		{
			m_SellTip.SetActive(true);
			m_HeroRow1.SetActive(true);
			// More than four heroes shows a second row and raises the backgrounds and content by
			// 140 units.
			m_HeroRow2.SetActive(m_SelectHeros.Count > 4);
			m_BG01.localScale = new Vector3(m_BG01.localScale.x, m_SelectHeros.Count > 4 ? 740 : 600, m_BG01.localScale.z);
			m_BG02.localScale = new Vector3(m_BG02.localScale.x, m_SelectHeros.Count > 4 ? 708 : 568, m_BG02.localScale.z);
			m_BG02I.CustomInner = new Rect(m_BG02I.CustomInner.x, m_BG02I.CustomInner.y, m_BG02I.CustomInner.width, m_SelectHeros.Count > 4 ? 708 : 568);
			m_BG03.localPosition = new Vector3(m_BG03.localPosition.x, m_SelectHeros.Count > 4 ? 320 : 180, m_BG03.localPosition.z);
			m_BG04.localScale = new Vector3(m_BG04.localScale.x, m_SelectHeros.Count > 4 ? 436 : 296, m_BG04.localScale.z);
			m_DynamicData.localPosition = new Vector3(m_DynamicData.localPosition.x, m_SelectHeros.Count > 4 ? 180 : 40, m_DynamicData.localPosition.z);
			long GetMoney = 0;
			for (int i = 0; i < m_SellHeros.Length; i++)
			{
				m_SellHeros[i].gameObject.SetActive(i < m_SelectHeros.Count);
				if (i < m_SelectHeros.Count)
				{
					m_SellHeros[i].SetData(m_SelectHeros[i]);
					GetMoney += m_SelectHeros[i].GetSellPrice();
				}
			}
			// The total is recomputed from the selection and formatted into string table entry
			// 458.
			m_TipMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(458).pString, GetMoney);
		}
	}

	private void SellTipClose()
	{
		m_SellTip.SetActive(false);
	}

	private void SellHero()
	{
		// g_Lock blocks a second request until SellHeroResponse or OnTimeout clears it.
		if (MainScreenControll.g_Lock)
			return;

		MainScreenControll.g_Lock = true;

		C2M_SellHeros SellHero_CMD = new C2M_SellHeros();
		// IDs are sent in selection order.
		SellHero_CMD.heros = new long[m_SelectHeros.Count];
		for (int i = 0; i < m_SelectHeros.Count; i++)
		{
			SellHero_CMD.heros[i] = m_SelectHeros[i].uniqID;
		}
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(SellHero_CMD, this);
	}

	/// <summary>
	/// After a sale it closes the panel, clears the selection, rebuilds the grid from the updated
	/// roster and releases the lock.
	/// </summary>
	public void SellHeroResponse()
	{
		m_SellTip.SetActive(false);
		m_SelectHeros.Clear();
		Load();
		CalData();
		SetEnterSprite();
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// Deselects every tile and resets the counts and the button.
	/// </summary>
	private void Clear()
	{
		m_SelectHeros.Clear();
		foreach (var item in m_Heros.Values)
		{
			item.SetSelect(false, 0);
			item.SetMark(m_SelectHeros.Count, MAX_SELL_LIMIT);
		}
		CalData();
		SetEnterSprite();
	}

	private void OrderOpen()
	{
		// Opens the ordering window for heroes as a child of this window and asks the main screen
		// to load it next.
		Order next = Order.Create();
		next.m_OrderTarget = Order.OrderTarget.HERO;
		next.transform.parent = this.transform;
		base.m_MainScreenControll.m_NextWnd = next;
		base.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		base.m_MainScreenControll.NextStep();
	}

	private void HeroUpdate()
	{
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
		List<DB_HERO_DATA> Heros = new List<DB_HERO_DATA>();
		List<DB_HERO_DATA> FilterHeros = Filter(GData.PlayerParams.GetHeroList());
		List<DB_HERO_DATA> NormalHero = new List<DB_HERO_DATA>();
		foreach (DB_HERO_DATA item in FilterHeros)
		{
			if (item.IsOrganize()
				|| item.IsExplore()
				|| item.IsLock() ||
				item.IsPVPHero(GData.PlayerParams.m_PVP != null ? GData.PlayerParams.m_PVP.DefTeamIDs : new long[0]))
			{
				Heros.Add(item);
			}
			else
			{
				NormalHero.Add(item);
			}
		}
		Heros.AddRange(NormalHero);
		// Tiles are updated in place only when the hero count matches the existing tiles;
		// otherwise nothing changes. m_Heros[i] looks up key i, which exists for every i below the
		// count.
		if (Heros.Count == m_Heros.Count)
		{
			for (int i = 0; i < Heros.Count; ++i)
			{
				if (m_Heros[i].enabled == true)
				{
					m_Heros[i].SetData(Heros[i]);
				}
				else
				{
					m_Heros[i].SetHeroData(Heros[i]);
				}
				// Selection is restored by uniqID. FindIndex returns -1 for unselected heroes, and
				// index+1 is the selection number.
				int SelectNumber = m_SelectHeros.FindIndex(x => x.uniqID == Heros[i].uniqID);
				if (SelectNumber >= 0)
				{
					m_Heros[i].SetSelect(true, SelectNumber + 1);
					m_Heros[i].SetMark(m_SelectHeros.Count, MAX_SELL_LIMIT);
				}
				else
				{
					m_Heros[i].SetSelect(false, 0);
					m_Heros[i].SetMark(m_SelectHeros.Count, MAX_SELL_LIMIT);
				}
			}
		}
	}

	private List<DB_HERO_DATA> Filter(List<DB_HERO_DATA> Heros)
	{
		// Returns the list unchanged, so every hero is listed.
		return Heros;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The gray material was created here, so it is destroyed here.
		if (m_GrayMat != null)
		{
			Destroy(m_GrayMat);
		}
	}

	private void OnTimeout()
	{
		// Releases the lock taken by SellHero when no response arrives.
		MainScreenControll.g_Lock = false;
	}

	private IEnumerator WndOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0);
		Vector3 MenuMoveDis = new Vector3(750f, 0);
		float StartTime = Time.time;
		// Slides linearly over m_MoveSpeed seconds as the offset factor goes from 1 to 0. With
		// m_MoveSpeed 0.5, after 0.25s the title is still 375 units off.
		while (Time.time - StartTime < m_MoveSpeed)
		{
			float Factor = (Time.time - StartTime) / m_MoveSpeed;
			m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - Factor);
			m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1 - Factor);
			yield return new WaitForEndOfFrame();
		}
		// Snaps to the exact resting positions, then releases the lock.
		m_Title.transform.position = m_TitleStartPos;
		m_CommonList.gameObject.transform.position = m_MenuStartPos;
		MainScreenControll.g_Lock = false;
	}

	private IEnumerator WndLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0);
		Vector3 MenuMoveDis = new Vector3(750f, 0);
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed)
		{
			float Factor = (Time.time - StartTime) / m_MoveSpeed;
			m_Title.transform.position = m_TitleStartPos + TitleMoveDis * Factor;
			m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * Factor;
			yield return new WaitForEndOfFrame();
		}
		m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
		m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis;

		// Puts both back at their resting positions before hiding them, so the next Init records
		// on-screen positions rather than off-screen ones.
		m_Title.transform.position = m_TitleStartPos;
		m_CommonList.gameObject.transform.position = m_MenuStartPos;

		m_Title.SetActive(false);
		m_CommonList.gameObject.SetActive(false);
		m_Msg.SetActive(false);
		// Tells the main screen the leave animation is done.
		m_MainScreenControll.NextStep();
	}
}
