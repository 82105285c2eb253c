/*
 * Lets the player pick heroes, in order, for the exploration map m_ExploreID, up to as many as
 * there are m_ExploreHeros slots. Open calls Init to move the title and list off screen. It then
 * calls LoadHero to build a paged grid of hero, empty and not-expanded cells, and WndOpen slides
 * the panels in and releases MainScreenControll.g_Lock. While the list is shown, LateUpdate
 * enables only the cells near the panel's clip area. Clicks edit m_SelectHeros, whose order gives
 * each cell's select number. Explore posts that list as uniqID values, and ExploreResponse clears
 * it and slides the window out.
 */
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using System.Collections;

public class HeroExploreSelect : BaseWnd
{
	public GameObject m_HeroTitle;
	public UILabel m_OrderLabel;
	public CommonList m_HeroCommonList;
	public GameObject m_HeroMsg;
	public UILabel m_SelectNumber;
	public GameObject m_ExploreMsg;
	public UILabel m_ExploreLabel;
	public UILabel m_ExploreMapName;
	public HeroSet m_NowHeroDetail;
	/// <summary>
	/// Slots in the explore tip; the array length is the selection cap that HeroClick checks and
	/// CalData shows.
	/// </summary>
	public HeroSet[] m_ExploreHeros = new HeroSet[0];
	/// <summary>
	/// Copied in LoadHero onto each hero cell as its m_PressWaitTime.
	/// </summary>
	public float m_PressWaitTime = 1.5f;
	public uint m_ExploreID;
	/// <summary>
	/// Hero cells keyed by grid index. Only cells that hold a hero are added, so the keys run from
	/// 0 to the hero count minus 1, and HeroUpdate relies on this when it indexes by I.
	/// </summary>
	SortedList<int , HeroSet> m_Heros = new SortedList<int, HeroSet>();
	/// <summary>
	/// Selected heroes in click order; the hero at position i has select number i+1 on its cell.
	/// </summary>
	List<DB_HERO_DATA> m_SelectHeros = new List<DB_HERO_DATA>();
	public UISprite m_EnterSprite;
	public BoxCollider m_EnterBoxCollider;
	/// <summary>
	/// Gray copy of the enter button material, built once in SetEnterSprite and then reused.
	/// </summary>
	Material m_GrayMat;
	/// <summary>
	/// Resting positions recorded in Init; both slide coroutines offset from these.
	/// </summary>
	Vector3 m_HeroTitleStartPos;
	Vector3 m_HeroMenuStartPos;

	public static string m_Path = "THSGUIEx/HeroWnd/ExploreHeroSelect";
	public static HeroExploreSelect Create()
	{
		// Instantiates the window prefab and stores its GameObject in m_Instance, which Resume
		// checks to see whether the window still exists.
		HeroExploreSelect Instance = (GameObject.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroExploreSelect>();
		Instance.m_Instance = Instance.gameObject;
		return Instance;
	}

	protected override void Init()
	{
		// Reads the resting positions before shifting the title 750 left and the list 750 right,
		// so WndOpen can slide them back. This is correct only if WndLeave has left them at rest.
		m_HeroTitleStartPos = m_HeroTitle.transform.position;
		m_HeroMenuStartPos = m_HeroCommonList.gameObject.transform.position;
		m_HeroTitle.transform.position += new Vector3(-750 , 0 , 0);
		m_HeroCommonList.gameObject.transform.position += new Vector3(750 , 0 , 0);
		m_HeroTitle.SetActive(true);
		m_HeroCommonList.gameObject.SetActive(true);
		m_HeroMsg.SetActive(true);
		SetEnterSprite();
	}

	public override void Resume()
	{
		// There are three cases. If the window object is gone, a new one is created with the same
		// map and opened. If it exists but is inactive, it is reopened. If it is showing, cells
		// are refreshed in place and the lock is released here, because no slide runs.
		if(m_Instance == null) 
		{
			HeroExploreSelect _Set = Create();
			_Set.m_ExploreID = m_ExploreID;
			_Set.Open();
		}
		else if(m_Instance != null && ! m_Instance.activeSelf)
			Open();
		else
		{
			HeroUpdate();
			MainScreenControll.g_Lock = false;
		}
	}

	public override void Open()
	{
		Init();
		LoadHero();
		CalData();
		// Puts the list back at its first page position before the page buttons are checked.
		m_HeroCommonList.DragPanelRecordPos = m_HeroCommonList.PanelStartPosition;
		m_HeroCommonList.checkPageBtn();
		StartCoroutine(WndOpen());
	}

	public override void Leave()
	{
		StartCoroutine(WndLeave());
	}

	void DragHero()
	{
		// The clip rectangle is moved into grid-local space: clip center minus the grid offset,
		// plus or minus half the clip size, widened by 66 on each side. Only cells whose Center
		// lies inside it stay enabled, and HeroUpdate reads a disabled cell as off screen.
		float MinX = m_HeroCommonList.m_ListPanel.clipRange.x - m_HeroCommonList.m_ListPanel.clipRange.z / 2 - m_HeroCommonList.m_Grid.transform.localPosition.x - 66;
		float MaxX = m_HeroCommonList.m_ListPanel.clipRange.x + m_HeroCommonList.m_ListPanel.clipRange.z / 2 - m_HeroCommonList.m_Grid.transform.localPosition.x + 66;
		float MinY = m_HeroCommonList.m_ListPanel.clipRange.y - m_HeroCommonList.m_ListPanel.clipRange.w / 2 - m_HeroCommonList.m_Grid.transform.localPosition.y - 66;
		float MaxY = m_HeroCommonList.m_ListPanel.clipRange.y + m_HeroCommonList.m_ListPanel.clipRange.w / 2 - m_HeroCommonList.m_Grid.transform.localPosition.y + 66;
		HeroSet[] SetList = m_HeroCommonList.m_Grid.GetComponentsInChildren<HeroSet>(true);
		foreach(HeroSet Set in SetList)
		{
			Set.enabled = (MinX <= Set.Center.x && Set.Center.x <= MaxX && MinY <= Set.Center.y && Set.Center.y <= MaxY);
			if(Set.enabled)
			{
				Set.SetData(Set.m_HeroData);
				// Returns each enabled cell to the slot LoadHero assigned it.
				Set.transform.localPosition = Set.Center;
				Set.SetSelect();
			}
		}
		m_HeroCommonList.m_ListPanel.Refresh();
	}

	void LateUpdate()
	{
		// Runs after every frame's updates while the list is shown, so culling follows the list as
		// it is dragged.
		if(m_HeroCommonList.gameObject.activeInHierarchy && m_HeroCommonList.m_ListPanel.CheckVisibility)
		{
			DragHero();
		}
	}

	public void LoadHero()
	{
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
		m_Heros.Clear();
		List<DB_HERO_DATA> OrderHeros = new List<DB_HERO_DATA>();
		// Heroes that are organizing or exploring come first and the rest follow; each group keeps
		// the order Filter returns.
		List<DB_HERO_DATA> HeroArray = Filter(GData.PlayerParams.GetHeroList());
		List<DB_HERO_DATA> HeroArray2 = new List<DB_HERO_DATA>();
		foreach(DB_HERO_DATA data in HeroArray)
		{
			if(data.IsOrganize() || data.IsExplore())
			{
				OrderHeros.Add(data);
			}
			else
			{
				HeroArray2.Add(data);
			}
		}
		OrderHeros.AddRange(HeroArray2);
		// Page count is the larger of hero count and hero limit, rounded up to pages of 20, with
		// at least one page. For example, 45 heroes and a limit of 40 give 45/20+1 = 3 pages,
		// exactly 40 gives 2, and 0 gives 1.
		int HeroNumber = OrderHeros.Count > GData.PlayerParams.m_nHeroLimit ? OrderHeros.Count : GData.PlayerParams.m_nHeroLimit;
		if(HeroNumber % 20 != 0 || HeroNumber == 0)
		{
			HeroNumber = HeroNumber / 20 + 1;
		}
		else
		{
			HeroNumber /= 20;
		}
		//如果是增长6列则PreRowNumber为6；如果是增长5列则PreRowNumber为5
		//例如每一页显示20个hero, 如果增长6列,一排显示的Hero数量为6, 则PreRowNumber为6, 每5个PreRowNumber有20个Hero
		//如果是增长5列,一排显示的Hero数量为5, 则PreRowNumber为5, 每1个PreRowNumber就有5个Hero
		int PreRowNumber = 6;
		m_HeroCommonList.LoadData(HeroNumber);
		UnityEngine.Object HeroSetObject = Resources.Load("THSGUIEx/HeroWnd/Hero");
		UnityEngine.Object NullHeroSetObject = Resources.Load("THSGUIEx/HeroWnd/NullHero");
		UnityEngine.Object NotExpandObject = Resources.Load("THSGUIEx/HeroWnd/NotExpand");
		//x轴为pre(格)y轴为row(列)
		for(int row = 0 ; row < 4 * PreRowNumber ; row++)
		{
			// In each grid row, the first cell of each kind is instantiated from its prefab and
			// later cells of that kind are cloned from the previous one.
			HeroSet HeroSetRef = null;
			HeroSet NullHeroSetRef = null;
			HeroSet NotExpandRef = null;
			// pre steps across the row in blocks of PreRowNumber columns until the computed index
			// passes the last page.
			for(int pre = 0 ; ; pre ++)
			{
				//x轴每5个为一个单位(要注意每增加5格在x轴上要偏移一个20格的距离)y轴每4个为一个单位
				int HeroIndex = (pre * PreRowNumber + row % PreRowNumber) / 5 * 20 + row / PreRowNumber * 5 + (pre * PreRowNumber + row % PreRowNumber) % 5;
				//如果该格子已经超出了显示的范围,那么就该翻页了
				if(HeroIndex >= HeroNumber * 20)
				{
					// For a fixed row the index rises with pre, so the first index past the last
					// page ends this row.
					break;
				}
				// Column c = pre*PreRowNumber + row%PreRowNumber sits at x = c*140, and visual row
				// row/PreRowNumber sits 137 lower per row. The index maps cells to pages of 5
				// columns by 4 rows. For example, row 7 and pre 1 give c = 7 and visual row 1, so
				// the index is 7/5*20 + 1*5 + 7%5 = 27: page 1, row 1, column 2.
				Vector3 Position = new Vector3(pre * 140 * PreRowNumber + row % PreRowNumber * 140 , row / PreRowNumber * -137 , 0);
				// Indices below the hero count get hero cells wired for click, long press and list
				// dragging. Indices below the hero limit get empty slots, and anything beyond the
				// limit gets not-expanded cells.
				if(HeroIndex < OrderHeros.Count)
				{
					if(HeroSetRef == null)
					{
						GameObject HeroObject = GameObject.Instantiate(HeroSetObject) as GameObject;
						HeroSetRef = HeroObject.GetComponent<HeroSet>();
						HeroSetRef.transform.parent = m_HeroCommonList.m_Grid;
						HeroSetRef.transform.localPosition = Position;
						HeroSetRef.m_FilterFunc = new HeroSet.Filter(HeroSetFilter);
						HeroSetRef.SetData(OrderHeros[HeroIndex]);
					}
					else
					{
						// A clone receives only SetHeroData; DragHero calls the full SetData once
						// the cell comes into view.
						HeroSetRef = HeroSetRef.Clone();
						HeroSetRef.m_FilterFunc = new HeroSet.Filter(HeroSetFilter);
						HeroSetRef.SetHeroData(OrderHeros[HeroIndex]);
					}
					// Center is the cell's home slot, which DragHero uses for culling and
					// repositioning.
					HeroSetRef.Center = Position;
					HeroSetRef.m_ClickFunc = new HeroSet.Click(HeroClick);
					HeroSetRef.m_PressFunc = new HeroSet.Press(PressDetail);
					HeroSetRef.m_PressWaitTime = m_PressWaitTime;
					HeroSetRef.m_DragFunc = new HeroSet.Drag(m_HeroCommonList.Drag);
					HeroSetRef.m_ReleaseFunc = new HeroSet.Release(m_HeroCommonList.Release);
					m_Heros.Add(HeroIndex , HeroSetRef);
				}
				else if(HeroIndex < GData.PlayerParams.m_nHeroLimit)
				{
					if(NullHeroSetRef == null)
					{
						GameObject HeroObject = GameObject.Instantiate(NullHeroSetObject) as GameObject;
						NullHeroSetRef = HeroObject.GetComponent<HeroSet>();
						NullHeroSetRef.transform.parent = m_HeroCommonList.m_Grid;
						NullHeroSetRef.transform.localPosition = Position;
					}
					else
					{
						NullHeroSetRef = NullHeroSetRef.Clone();
					}
					NullHeroSetRef.Center = Position;
					NullHeroSetRef.m_DragFunc = m_HeroCommonList.Drag;
					NullHeroSetRef.m_ReleaseFunc = m_HeroCommonList.Release;
				}
				else
				{
					if(NotExpandRef == null)
					{
						GameObject HeroObject = GameObject.Instantiate(NotExpandObject) as GameObject;
						NotExpandRef = HeroObject.GetComponent<HeroSet>();
						NotExpandRef.transform.parent = m_HeroCommonList.m_Grid;
						NotExpandRef.transform.localPosition = Position;
					}
					else
					{
						NotExpandRef = NotExpandRef.Clone();
					}
					NotExpandRef.Center = Position;
					NotExpandRef.m_DragFunc = m_HeroCommonList.Drag;
					NotExpandRef.m_ReleaseFunc = m_HeroCommonList.Release;
				}
			}
		}
		// Removes every UIButtonOffset under the grid, including those on inactive cells.
		UIButtonOffset[] ButtonList = m_HeroCommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true);
		foreach(UIButtonOffset Button in ButtonList)
		{
			GameObject.Destroy(Button);
		}
		// One culling pass so the cells already in view are filled straight away.
		DragHero();
	}

	//点击Hero调用的方法有两个要传递的参数分别是Hero:当中保存了该Hero的信息,NowHero是某个HeroSet的实例,用于添加控件或者其他事件
	void HeroClick(DB_HERO_DATA Hero , HeroSet NowHero)
	{
		// Clicking a selected hero removes it and renumbers the rest. With selections 1, 2 and 3,
		// clicking number 2 removes list entry 1, and every cell numbered above 2 drops by one, so
		// 3 becomes 2.
		if(NowHero.m_SelectNumber > 0)
		{
			int ClickNumber = NowHero.m_SelectNumber;
			m_SelectHeros.RemoveAt(NowHero.m_SelectNumber - 1);
			NowHero.SetSelect(false , 0);
			foreach(HeroSet Set in m_Heros.Values)
			{
				if(Set.m_SelectNumber > ClickNumber)
				{
					Set.SetSelect(true , Set.m_SelectNumber - 1);
				}
			}
		}
		else if(m_SelectHeros.Count < m_ExploreHeros.Length)
		{
			// New heroes are appended only while the count is below the slot count; a click past
			// the cap still refreshes the marks below.
			int SelectNumber = m_SelectHeros.Count + 1;
			m_SelectHeros.Add(Hero);
			NowHero.SetSelect(true , SelectNumber);
		}
		// Every hero cell receives the current count and cap for its mark, and the label and enter
		// button follow the new count.
		foreach(HeroSet Set in m_Heros.Values)
		{
			Set.SetMark(m_SelectHeros.Count , m_ExploreHeros.Length);
		}
		CalData();
		SetEnterSprite();
	}

	void CalData()
	{
		// Formats string 472 with the selected count and the slot count.
		m_SelectNumber.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(472).pString , m_SelectHeros.Count , m_ExploreHeros.Length);
	}

	void SetEnterSprite()
	{
		// The enter button is clickable and uses its atlas material only when at least one hero is
		// selected. Otherwise its collider is off and it is drawn with the gray shader material.
		if(m_SelectHeros.Count > 0)
		{
			m_EnterBoxCollider.enabled = true;
			m_EnterSprite.material = m_EnterSprite.atlas.spriteMaterial;
		}
		else
		{
			if(m_GrayMat == null)
			{
				m_GrayMat = new Material(m_EnterSprite.material);
				m_GrayMat.shader = Shader.Find("TELRELIN/GuiGray");
			}
			m_EnterBoxCollider.enabled = false;
			m_EnterSprite.material = m_GrayMat;
		}
	}

	//该方法用于滤除不显示的hero
	bool HeroSetFilter(DB_HERO_DATA HeroData , HeroSet Hero)
	{
		// Returns true for a hero that is organizing (mark string 498) or exploring (string 479),
		// checking organizing first. A selected cell returns false without touching its mark, and
		// any other cell gets an empty mark and false.
		if(HeroData.IsOrganize())
		{
			Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(498).pString;
			return true;
		}
		else if(HeroData.IsExplore())
		{
			Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(479).pString;
			return true;
		}
		else if(Hero.m_SelectNumber > 0)
		{
			return false;
		}
		Hero.m_MarkMsg.text = string.Empty;
		return false;
	}

	void PressDetail(DB_HERO_DATA Hero , HeroSet NowHero)
	{
		// Remembers the pressed cell so that DetailClose can restore it.
		m_NowHeroDetail = NowHero;
		// Opens a hero detail with its action, lock, combine, paging, share and drag controls
		// turned off, then hands it to MainScreenControll as the next window.
		HeroDetail _HeroDetail = HeroDetail.Create();
		_HeroDetail.m_Action.SetActive(false);
		_HeroDetail.m_ActionSD.SetActive(false);
		_HeroDetail.m_LockBtn.SetActive(false);
		_HeroDetail.m_CombineBtn.SetActive(false);
		_HeroDetail.m_DetailLeftBtn.SetActive(false);
		_HeroDetail.m_DetailRightBtn.SetActive(false);
		_HeroDetail.m_Momo.SetActive(false);
		_HeroDetail.m_IsShare = false;
		_HeroDetail.m_IsOpenPoint = false;
		_HeroDetail.m_DragBox.enabled = false;
		_HeroDetail.m_DetailLeftBtn = null;
		_HeroDetail.m_DetailRightBtn = null;
		_HeroDetail.m_HeroData = Hero;
		_HeroDetail.m_Close = new HeroDetail.CloseEvent(DetailClose);
		_HeroDetail.transform.parent = this.transform;
		m_MainScreenControll.m_NextWnd = _HeroDetail;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.NextStep();
	}

	void DetailClose()
	{
		// Clears the detail flag on the remembered cell and re-enables its event box if it has
		// one.
		m_NowHeroDetail.m_IsDetail = false;
		if(m_NowHeroDetail.m_EventBox != null)
			m_NowHeroDetail.m_EventBox.enabled = true;
	}

	void ExploreTipShow()
	{
		// The panel is shown even when the map data is missing; in that case its labels and slots
		// are left as they were.
		m_ExploreMsg.SetActive(true);
		_EXPLOREMAPDATA_ ExploreMap = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(m_ExploreID);
		if(ExploreMap == null || !ExploreMap.Valid)
			return;
		// The time cut is 10 percent for each hero beyond the first, capped at 50 percent from 5
		// heroes on. For example, 8 hours with 3 heroes gives 28800 seconds, a 20 percent cut of
		// 5760, and a total of 23040 seconds.
		long ExploreBonus = m_SelectHeros.Count >= 5 ? 50 : (m_SelectHeros.Count - 1) * 10;
		long BaseExploreTime = ExploreMap.ExploreTime * 60 * 60;
		long ExploreShortTime = BaseExploreTime * ExploreBonus / 100;
		long TotalExploreTime = BaseExploreTime - ExploreShortTime;
		m_ExploreLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(480).pString , CalTime(TotalExploreTime));
		m_ExploreMapName.text = ExploreMap.Name;
		// Fills one slot per selected hero in order and hides the remaining slots.
		for(int HeroIndex = 0 ; HeroIndex < m_ExploreHeros.Length ; HeroIndex++)
		{
			if(HeroIndex < m_SelectHeros.Count)
			{
				m_ExploreHeros[HeroIndex].gameObject.SetActive(true);
				m_ExploreHeros[HeroIndex].SetData(m_SelectHeros[HeroIndex]);
			}
			else
			{
				m_ExploreHeros[HeroIndex].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Takes seconds. Whole hours use string 471, hours with a remainder use string 205 with hours
	/// and leftover minutes, and under an hour uses string 206 with minutes. Integer division drops
	/// spare seconds, so 23040 shows as 6 hours 24 minutes.
	/// </summary>
	string CalTime(long TotalTime)
	{
		string TotalString = string.Empty;
		if(TotalTime >= 60 * 60 && TotalTime % (60 * 60) != 0)
			TotalString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(205).pString , TotalTime / (60 * 60) , TotalTime % (60 * 60) / 60);
		else if(TotalTime >= 60 * 60 && TotalTime % (60 * 60) == 0) 
			TotalString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(471).pString , TotalTime / (60 * 60));
		else 
			TotalString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(206).pString , TotalTime / 60);
		return TotalString;
	}

	void ExploreTipClose()
	{
		m_ExploreMsg.SetActive(false);
	}

	void Explore()
	{
		// Returns while g_Lock is held, so a repeated press cannot post a second request; in this
		// class WndOpen and Resume release the lock.
		if(MainScreenControll.g_Lock)
			return;
		MainScreenControll.g_Lock = true;
		C2M_HeroExplore HeroExplore = new C2M_HeroExplore();
		HeroExplore.ExploreMapID = m_ExploreID;
		// Heroes are sent by uniqID in selection order.
		HeroExplore.Heros = new long[m_SelectHeros.Count];
		for(int HeroIndex = 0 ; HeroIndex < m_SelectHeros.Count ; HeroIndex++)
		{
			HeroExplore.Heros[HeroIndex] = m_SelectHeros[HeroIndex].uniqID;
		}
		NetworkTask.PostPacket(HeroExplore , this);
	}

	public void ExploreResponse(DB_EXPLOREMAP_DATA ExploreMap)
	{
		// Closes the tip, clears the selection and cell marks, then slides out with BACK as the
		// next action.
		ExploreTipClose();
		Clear();
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
		Leave();
	}

	void Clear()
	{
		// Empties the selection first so that each cell's SetMark sees a count of zero.
		m_SelectHeros.Clear();
		foreach(HeroSet Set in m_Heros.Values)
		{
			Set.SetSelect(false , 0);
			Set.SetMark(m_SelectHeros.Count , m_ExploreHeros.Length);
		}
		CalData();
		SetEnterSprite();
	}

	void OrderOpen()
	{
		// Opens the sort-order window for heroes as MainScreenControll's next window.
		Order _Order = Order.Create();
		_Order.m_OrderTarget = Order.OrderTarget.HERO;
		_Order.transform.parent = this.transform;
		m_MainScreenControll.m_NextWnd = _Order;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.NextStep();
	}

	void HeroUpdate()
	{
		//整理队形
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
		List<DB_HERO_DATA> OrderHeros = new List<DB_HERO_DATA>();
		List<DB_HERO_DATA> HeroArray = Filter(GData.PlayerParams.GetHeroList());
		List<DB_HERO_DATA> HeroArray2 = new List<DB_HERO_DATA>();
		foreach(DB_HERO_DATA data in HeroArray)
		{
			if(data.IsOrganize() || data.IsExplore())
			{
				OrderHeros.Add(data);
			}
			else
			{
				HeroArray2.Add(data);
			}
		}
		OrderHeros.AddRange(HeroArray2);
		// Cells are refreshed in place only when the hero count still equals the number of hero
		// cells; otherwise nothing changes until LoadHero runs again.
		if(OrderHeros.Count == m_Heros.Count)
		{
			for(int I = 0 ; I < OrderHeros.Count ; I++)
			{
				// Selection is restored by uniqID. FindIndex returns -1 for an unselected hero,
				// which gives SetSelect(false, 0).
				int SelectIndex = m_SelectHeros.FindIndex(h => h.uniqID == OrderHeros[I].uniqID);
				m_Heros[I].SetSelect(SelectIndex >= 0 , SelectIndex + 1);
				//如果enabled==true说明该Hero位于CommonList中
				if(m_Heros[I].enabled)
					m_Heros[I].SetData(OrderHeros[I]);
				//否则位于对齐格子中
				else
					m_Heros[I].SetHeroData(OrderHeros[I]);
			}
		}
	}

	//过滤Hero使用
	List<DB_HERO_DATA> Filter(List<DB_HERO_DATA> Heros)
	{
		// Returns the list unchanged.
		return Heros;
	}
	#region 滑动
	/// <summary>
	/// Moves both panels linearly from their offsets back to rest over m_MoveSpeed seconds, one
	/// step at each frame end. Factor runs from 0 to 1, so at half the time the title is 375 left
	/// of rest. The panels then snap exactly to rest and g_Lock is released.
	/// </summary>
	IEnumerator WndOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750 , 0 , 0);
		Vector3 MenuMoveDis = new Vector3(750 , 0 , 0);
		float StartTime = Time.time;
		while(Time.time - StartTime < m_MoveSpeed)
		{
			float Factor = (Time.time - StartTime) / m_MoveSpeed;
			m_HeroTitle.transform.position = m_HeroTitleStartPos + TitleMoveDis * (1 - Factor);
			m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos + MenuMoveDis * (1 - Factor);
			yield return new WaitForEndOfFrame();
		}
		m_HeroTitle.transform.position = m_HeroTitleStartPos;
		m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos;
		MainScreenControll.g_Lock = false;
		yield break;
	}

	/// <summary>
	/// Slides the panels out by the same offsets, then returns them to rest before deactivating so
	/// the next Init reads the true resting positions. Finally it advances MainScreenControll.
	/// </summary>
	IEnumerator WndLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750 , 0 , 0);
		Vector3 MenuMoveDis = new Vector3(750 , 0 , 0);
		float StartTime = Time.time;
		while(Time.time - StartTime < m_MoveSpeed)
		{
			float Factor = (Time.time - StartTime) / m_MoveSpeed;
			m_HeroTitle.transform.position = m_HeroTitleStartPos + TitleMoveDis * Factor;
			m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos + MenuMoveDis * Factor;
			yield return new WaitForEndOfFrame();
		}
		m_HeroTitle.transform.position = m_HeroTitleStartPos + TitleMoveDis;
		m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos + MenuMoveDis;
		m_HeroTitle.transform.position = m_HeroTitleStartPos;
		m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos;
		m_HeroTitle.SetActive(false);
		m_HeroCommonList.gameObject.SetActive(false);
		m_HeroMsg.SetActive(false);
		m_MainScreenControll.NextStep();
		yield break;
	}
	#endregion
}
