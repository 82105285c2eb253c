/*
 * Runs an exploration screen: it builds one ExploreSet row per explore-map data entry and sends
 * each row's click callbacks through level, roster, inventory and point checks. It then posts
 * packets to collect results, speed up an expedition or claim a treasure. The static
 * MainScreenControll.g_Lock is set before a dialog or request opens and blocks other clicks. It is
 * cleared by the dialog callbacks, OnTimeout, the end of the treasure sequence and AwardShowEnd.
 * On a result, GetExploreResult spawns one TreasureControl per award and opens them one at a time
 * by chaining TreasureEndEvent. AwardShowEnd then removes them and may list newly unlocked books.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class HeroExploreControl : BaseWnd
{
	public GameObject m_MainTitle;
	public GameObject m_MainMenu;
	public GameObject m_AwardShow;	
	public Transform m_MainGrid;
	public BoxCollider m_JumpCollider;
	
	/// <summary>
	/// Award i from GetExploreResult is parented under entry i, so the number of awards has to stay
	/// within this array's length.
	/// </summary>
	public Transform[] m_Awards = new Transform[16];
	/// <summary>
	/// Resting title position captured in Init; both slide coroutines compute their offsets from
	/// it.
	/// </summary>
	private Vector3 m_MainTitleStartPos;	
	/// <summary>
	/// Row and map id remembered from the last click so later callbacks (AddOK, GetExploreResult)
	/// refer back to the same expedition.
	/// </summary>
	private ExploreSet m_NowExplore;
	private uint m_ExploreID;	
	/// <summary>
	/// Index of the next treasure to open in the sequence run by TreasureEndEvent.
	/// </summary>
	private int m_TreasureCount;
	private List<TreasureControl> m_Treasures = new List<TreasureControl>();
	/// <summary>
	/// Book ids unlocked by heroes in the current result, shown in a CommonGet window once the
	/// award show ends.
	/// </summary>
	private List<uint> m_ShowNewBooks = new List<uint>();
	/// <summary>
	/// Award ids in slot order, so OpenDetail can turn a slot index back into its award.
	/// </summary>
	private List<int> m_GetAwards = new List<int>();
	public OpenPointControl m_OpenPointControl;
	public GameObject m_CachedSD;
	public GameObject m_AwardDetail;
	public UILabel m_AWardDetailCommont;
	public AwardSet m_AwardDetailSet;
	public float m_PressWaitTime = 1.5f;
	public static string m_Path = "THSGUIEx/HeroWnd/07_Explore";
	
	/// <summary>
	/// Loads the prefab at m_Path and records its GameObject in m_Instance, which Resume checks to
	/// decide whether a new window has to be built.
	/// </summary>
	public static HeroExploreControl Create()
	{
		HeroExploreControl NowHeroExploreControl = ((GameObject)Instantiate(Resources.Load(m_Path))).
			GetComponent<HeroExploreControl>();
		NowHeroExploreControl.m_Instance = NowHeroExploreControl.gameObject;	
		return NowHeroExploreControl;
	}
	
	/// <summary>
	/// Parks the title 750 units left of its start so TitleOpen can slide it back in, and moves
	/// every row to the m_LeaveX column.
	/// </summary>
	protected override void Init()
	{
		m_MainTitleStartPos = m_MainTitle.transform.position;
		m_MainTitle.transform.position += new Vector3(-750f,0,0);
				
		foreach(Transform Obj in m_Objs)
		{
			Obj.localPosition = new Vector3(m_LeaveX,Obj.localPosition.y,Obj.localPosition.z);
		}
		
		m_MainTitle.SetActive(true);
		m_MainMenu.SetActive(true);
	}
	
	/// <summary>
	/// Three cases: with no instance a fresh window is created and opened. If the window exists but
	/// TitleLeave has hidden the menu, it is reloaded and reopened. Otherwise the menu is still
	/// showing, so each row is only reset and the lock released.
	/// </summary>
	public override void Resume()
	{
		if(m_Instance == null)
		{
			HeroExploreControl NowWnd = Create();
			NowWnd.Open();
		}
		else if(m_Instance != null && !m_MainMenu.activeSelf)
		{
			this.Open();
		}
		else
		{
			foreach(Transform Item in m_Objs)
			{
				// Every entry in m_Objs was added by Load from an ExploreSet object, so the
				// component lookup finds one.
				Item.gameObject.GetComponent<ExploreSet>().Reset();
			}
			MainScreenControll.g_Lock = false;
		}
	}
	
	public override void Open()
	{
		// Load runs first so m_Objs already holds the fresh rows when base.Open runs.
		Load();
		base.Open();
	}
	
	public void Load()
	{
		m_Objs.Clear();
		// Destroy only takes effect at the end of the frame, so the children still count here;
		// DetachChildren unparents them at once so the new rows start in an empty grid.
		for(int i = 0;i < m_MainGrid.childCount;i ++)
		{
			Destroy(m_MainGrid.GetChild(i).gameObject);
		}
		m_MainGrid.DetachChildren();
		
		int ExploreIndex = 0;
		// Walks the explore-map table by index until GetByIndex returns null; each entry becomes a
		// row 400 units below the last, so index 2 sits at y -800.
		while(true)
		{
			_EXPLOREMAPDATA_ NowData = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.
				GetByIndex(ExploreIndex);
			if(NowData == null)
				break;
			ExploreSet NowExploreSet = ((GameObject)Instantiate(Resources.Load("THSGUIEx/HeroWnd/Explore")))
				.GetComponent<ExploreSet>();
			NowExploreSet.gameObject.transform.parent = m_MainGrid;
			NowExploreSet.gameObject.transform.localPosition = new Vector3(0,-400f*ExploreIndex,0);
			NowExploreSet.m_HeroExploreControl = this;
			NowExploreSet.SetData(NowData.id);
			// The three delegates send a row's clicks back to ExploreClick, TreasureClick and
			// AddExploreClick here.
			NowExploreSet.m_ClickFunc = new ExploreSet.ClickFunc(ExploreClick);		
			NowExploreSet.m_TreasureFunc = new ExploreSet.TreasureFunc(TreasureClick);
			NowExploreSet.m_AddExploreFunc = new ExploreSet.ClickFunc(AddExploreClick);	
			m_Objs.Add(NowExploreSet.gameObject.transform);
			ExploreIndex ++;
		}
	}
	
	/// <summary>
	/// Branch order matters. The level gate comes first. A null ExploreData means nothing is
	/// running and the selection window opens. A finished expedition goes through capacity checks
	/// and then requests its result. An expedition still running matches no branch and nothing
	/// happens.
	/// </summary>
	private void ExploreClick(ExploreSet NowExplore, uint ExploreID, DB_EXPLOREMAP_DATA ExploreData)
	{
		this.m_NowExplore = NowExplore;
		_EXPLOREMAPDATA_ NowData = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(ExploreID);
		// A valid map whose required level is above the player's level only shows a warning; both
		// buttons call IsOK to release the lock.
		if(NowData != null && NowData.Valid && NowData.Level > GData.PlayerParams.m_cLevel)
		{
			// A set lock means another dialog or request is pending, so the click is ignored.
			if(MainScreenControll.g_Lock)
				return;
			MainScreenControll.g_Lock = true;		
			CommonAskWnd NowWnd = CommonAskWnd.CreateCommonAskWnd(
				_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
				string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(474).pString,NowData.Level),
				new CommonAskWnd.Func(IsOK),
				new CommonAskWnd.Func(IsOK));
		}
		else if(ExploreData == null)
		{
			// The selection window is created inactive under this window and handed to the main
			// screen as the next window with LOAD_NEXT_WND; Leave then exits this screen.
			HeroExploreSelect NowSelect = HeroExploreSelect.Create();
			NowSelect.m_ExploreID = ExploreID;
			NowSelect.transform.parent = this.transform;
			NowSelect.gameObject.SetActive(false);
			m_MainScreenControll.m_NextWnd = NowSelect;
			m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
			Leave();
		}
		else if(ExploreData.IsExploreEnd(GData.ServerTime))
		{
			if(MainScreenControll.g_Lock)
				return;
			MainScreenControll.g_Lock = true;
			// IsItemFull sets Tag by ref. Tag 1 offers shop or selling with the over-limit count.
			// Tags 2 and 3 show a plain message and release the lock at once.
			int Tag = 1;
			if(GData.PlayerParams.IsHeroFull())
			{
				// The count shown is the excess over the limit: 105 heroes with a limit of 100
				// shows 5.
				string CommonString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2507).pString,
					(GData.PlayerParams.m_Heros.Count-GData.PlayerParams.m_nHeroLimit).ToString());
				CommonAskWnd NowWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(CommonString,
					new CommonAskWnd.Func(SwitchToShop),
					new CommonAskWnd.Func(SwitchToHeroSell),
					new CommonAskWnd.Func(SwitchToHeroCombine));
				NowWnd.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString;
				NowWnd.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2503).pString;
				NowWnd.m_ButtonLabel[2].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1057).pString;
			}
			else if(GData.PlayerParams.IsItemFull(ref Tag))
			{
				if(Tag == 1)
				{
					string CommonString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2508).pString,
						((int)GData.PlayerParams.GetItemStackNum()-GData.PlayerParams.m_nItemLimit).ToString());
					CommonAskWnd NowWnd = CommonAskWnd.CreateCommonYesNoWnd(
						_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
						CommonString, 
						new CommonAskWnd.Func(SwitchToShop), 
						new CommonAskWnd.Func(SwitchToItemSell));
					// Closing the dialog with its exit control still releases the lock through
					// IsOK.
					NowWnd.m_ExitFunc = new CommonAskWnd.Func(IsOK);
					NowWnd.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString;
					NowWnd.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2503).pString;
				}
				else if(Tag == 2)
				{
					CommonAskWnd.CreateCommonAskWnd(string.Empty,
						_GAMEDATA_<uint, _STRINGDATA_>.GetData(1077).pString,
						null,
						null);
					MainScreenControll.g_Lock = false;
				}
				else if(Tag == 3)
				{
					CommonAskWnd.CreateCommonAskWnd(string.Empty,
						_GAMEDATA_<uint, _STRINGDATA_>.GetData(1078).pString,
						null,
						null);
					MainScreenControll.g_Lock = false;
				}
			}
			else
			{
				// The map id is stored before posting so GetExploreResult refreshes this row with
				// it.
				m_ExploreID = ExploreID;
				NetworkTask.PostPacket(
					new C2M_GetExploreResult(){ExploreMapID = ExploreID},this);
			}
		}
	}
	
	/// <summary>
	/// Speed-up request. A level-gated map returns without taking the lock, and a map with no
	/// running expedition does nothing.
	/// </summary>
	private void AddExploreClick(ExploreSet NowExplore, uint ExploreID, DB_EXPLOREMAP_DATA ExploreData)
	{
		this.m_NowExplore = NowExplore;
		this.m_ExploreID = ExploreID;
		_EXPLOREMAPDATA_ NowData = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(ExploreID);
		if(NowData != null && NowData.Valid && NowData.Level > GData.PlayerParams.m_cLevel)
		{
			return;
		}
		else if(ExploreData != null)
		{	
			if(MainScreenControll.g_Lock)
				return;
			MainScreenControll.g_Lock = true;
			// EndTime is a tick count. The cost is the remaining minutes rounded up to 30-minute
			// blocks, times the per-block price. For example, 45 minutes left gives ceil(1.5) = 2
			// blocks, and at a price of 5 that costs 10 points.
			DateTime EndTime = new DateTime(ExploreData.EndTime);
			TimeSpan EndSpan = EndTime - GData.ServerTime;
			int AddPoint = Mathf.CeilToInt((float)EndSpan.TotalMinutes/30f)*_PRICEDATA_.GetAddExplore();
			
			int Tag = 1;
			// Speed-up is offered only while time remains; a finished expedition takes no action
			// here and lets go of the lock.
			if(EndSpan.Ticks > 0)
			{
				if(GData.PlayerParams.IsHeroFull())
				{
					string CommonString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2507).pString,
						(GData.PlayerParams.m_Heros.Count-GData.PlayerParams.m_nHeroLimit).ToString());
					CommonAskWnd NowWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(CommonString,
						new CommonAskWnd.Func(SwitchToShop),
						new CommonAskWnd.Func(SwitchToHeroSell),
						new CommonAskWnd.Func(SwitchToHeroCombine));
					NowWnd.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString;
					NowWnd.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2503).pString;
					NowWnd.m_ButtonLabel[2].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1057).pString;
				}
				else if(GData.PlayerParams.IsItemFull(ref Tag))
				{
					if(Tag == 1)
					{
						string CommonString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2508).pString,
							((int)GData.PlayerParams.GetItemStackNum()-GData.PlayerParams.m_nItemLimit).ToString());
						CommonAskWnd NowWnd = CommonAskWnd.CreateCommonYesNoWnd(
							_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
							CommonString, 
							new CommonAskWnd.Func(SwitchToShop),
							new CommonAskWnd.Func(SwitchToItemSell));
						NowWnd.m_ExitFunc = new CommonAskWnd.Func(IsOK);
						NowWnd.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString;
						NowWnd.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2503).pString;
					}
					else if(Tag == 2)
					{
						CommonAskWnd.CreateCommonAskWnd(string.Empty,
							_GAMEDATA_<uint, _STRINGDATA_>.GetData(1077).pString,
							null,
							null);
						MainScreenControll.g_Lock = false;
					}
					else if(Tag == 3)
					{
						CommonAskWnd.CreateCommonAskWnd(string.Empty,
							_GAMEDATA_<uint, _STRINGDATA_>.GetData(1078).pString,
							null,
							null);
						MainScreenControll.g_Lock = false;
					}
				}
				else if(AddPoint > GData.PlayerParams.GetPoint()+GData.PlayerParams.GetFreePoint())
				{
					CommonAskWnd.CreateCommonAskWnd(string.Empty,
						_GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString,
						new CommonAskWnd.Func(AddCancel),
						new CommonAskWnd.Func(AddCancel));
				}
				else
				{
					// Confirming calls AddOK, which posts the request and leaves the lock set;
					// cancelling releases it.
					CommonAskWnd NowWnd = CommonAskWnd.CreateCommonYesNoWndWithNoTitle(
						string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(537).pString, AddPoint),
						new CommonAskWnd.Func(AddOK),
						new CommonAskWnd.Func(AddCancel));
				}
			}
			else
				MainScreenControll.g_Lock = false;
		}
	}
	
	/// <summary>
	/// Posts the speed-up for the m_ExploreID saved by AddExploreClick and returns true like the
	/// other dialog callbacks.
	/// </summary>
	private bool AddOK()
	{
		NetworkTask.PostPacket(
			new C2M_AddExplore(){ExploreMapID = m_ExploreID},this);
		return true;
	}
	
	private bool AddCancel()
	{
		MainScreenControll.g_Lock = false;
		return true;
	}
	
	/// <summary>
	/// Claims a treasure from a row. Unlike ExploreClick, the lock is taken before any check, so
	/// each branch below has to end in a callback or step that clears it.
	/// </summary>
	private void TreasureClick(ExploreSet NowExplore, uint ExploreID, long TreasureGetTime)
	{
		if(MainScreenControll.g_Lock)
			return;
		MainScreenControll.g_Lock = true;
		this.m_NowExplore = NowExplore;
		this.m_ExploreID = ExploreID;
		
		int Tag = 1;
		if(GData.PlayerParams.IsHeroFull())
		{
			string CommonString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2507).pString,
				(GData.PlayerParams.m_Heros.Count-GData.PlayerParams.m_nHeroLimit).ToString());
			CommonAskWnd NowWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(CommonString,
				new CommonAskWnd.Func(SwitchToShop),
				new CommonAskWnd.Func(SwitchToHeroSell),
				new CommonAskWnd.Func(SwitchToHeroCombine));
			NowWnd.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString;
			NowWnd.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2503).pString;
			NowWnd.m_ButtonLabel[2].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1057).pString;
		}
		else if(GData.PlayerParams.IsItemFull(ref Tag))
		{
			if(Tag == 1)
			{
				string CommonString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2508).pString,
					((int)GData.PlayerParams.GetItemStackNum()-GData.PlayerParams.m_nItemLimit).ToString());
				CommonAskWnd NowWnd = CommonAskWnd.CreateCommonYesNoWnd(
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
					CommonString, 
					new CommonAskWnd.Func(SwitchToShop),
					new CommonAskWnd.Func(SwitchToItemSell));
				NowWnd.m_ExitFunc = new CommonAskWnd.Func(IsOK);
				NowWnd.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1056).pString;
				NowWnd.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2503).pString;
			}
			else if(Tag == 2)
			{
				CommonAskWnd.CreateCommonAskWnd(string.Empty,
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(1077).pString,
					null,
					null);
				MainScreenControll.g_Lock = false;
			}
			else if(Tag == 3)
			{
				CommonAskWnd.CreateCommonAskWnd(string.Empty,
					_GAMEDATA_<uint, _STRINGDATA_>.GetData(1078).pString,
					null,
					null);
				MainScreenControll.g_Lock = false;
			}
		}
		else
		{
			// The treasure time comes straight from the row's callback and is sent unchanged with
			// the map id.
			NetworkTask.PostPacket(
				new C2M_GetExploreTreasure(){ExploreMapID = ExploreID, TreasureGetTime = TreasureGetTime},this);
		}
	}
	
	/// <summary>
	/// Releases the lock, then asks the main task's screen controller to open the shop.
	/// </summary>
	private bool SwitchToShop()
	{
		MainScreenControll.g_Lock = false;;
		Oblefen.Tasks.MainTask NowMainTask = (Oblefen.Tasks.MainTask)
			GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		NowMainTask.m_MainScreenControll.ShopOnClick();
		return true;
	}
	
	/// <summary>
	/// This and the next two callbacks each release the lock and call HeroOnClick on the main
	/// screen controller.
	/// </summary>
	private bool SwitchToHeroSell()
	{
		MainScreenControll.g_Lock = false;;
		Oblefen.Tasks.MainTask NowMainTask = (Oblefen.Tasks.MainTask)
			GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		NowMainTask.m_MainScreenControll.HeroOnClick();
		return true;
	}
	
	private bool SwitchToItemSell()
	{
		MainScreenControll.g_Lock = false;;
		Oblefen.Tasks.MainTask NowMainTask = (Oblefen.Tasks.MainTask)
			GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		NowMainTask.m_MainScreenControll.HeroOnClick();
		return true;
	}
	
	private bool SwitchToHeroCombine()
	{
		MainScreenControll.g_Lock = false;;
		Oblefen.Tasks.MainTask NowMainTask = (Oblefen.Tasks.MainTask)
			GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		NowMainTask.m_MainScreenControll.HeroOnClick();
		return true;
	}
	
	/// <summary>
	/// Refreshes the row, shows the award panel and enables the jump collider so a tap can skip the
	/// animation. It then spawns one treasure per award id at its slot, 10 units in front.
	/// </summary>
	public void GetExploreResult(int[] Awards)
	{
		m_NowExplore.SetData(m_ExploreID);
		m_AwardShow.SetActive(true);
		
		List<_VESTIGESDATA_> NowList = GData.PlayerParams.GetIsland();
		m_TreasureCount = 0;
		m_ShowNewBooks.Clear();
		m_JumpCollider.enabled = true;
		m_GetAwards.Clear();
		for(int i = 0;i < Awards.Length;i ++)
		{
			m_GetAwards.Add(Awards[i]);
			TreasureControl NowTreasure = ((GameObject)Instantiate(Resources.Load("THSGUIEx/HeroWnd/Treasure")))
				.GetComponent<TreasureControl>();
			NowTreasure.gameObject.transform.parent = m_Awards[i];
			NowTreasure.gameObject.transform.localPosition = new Vector3(0,0,-10);

			// The award kind is the first non-zero entry at that id, checked in order: reputation,
			// money, item, hero. An id that is zero in all four gets no content.
			if(_EXPLOREDATA_.g_Reputation.nProbs[Awards[i]] != 0)
			{
				NowTreasure.m_Reputation = _EXPLOREDATA_.g_Reputation.nProbs[Awards[i]];
			}
			else if(_EXPLOREDATA_.g_Money.nProbs[Awards[i]] != 0)
			{
				NowTreasure.m_Money = _EXPLOREDATA_.g_Money.nProbs[Awards[i]];
			}
			else if(_EXPLOREDATA_.g_Item.nProbs[Awards[i]] != 0)
			{
				NowTreasure.m_Item = DB_ITEM_DATA.CreateItem((uint)_EXPLOREDATA_.g_Item.nProbs[Awards[i]],1,0);
			}
			else if(_EXPLOREDATA_.g_Hero.nProbs[Awards[i]] != 0)
			{
				uint HeroID = (uint)_EXPLOREDATA_.g_Hero.nProbs[Awards[i]];
				NowTreasure.m_Hero = DB_HERO_DATA.CreateHero(HeroID,(byte)1,0);
				
				// A hero not yet in the book list is added. The code then checks each island's
				// group for vestiges whose book the player owns and whose uOpenHero list contains
				// this hero, and queues their ids.
				if(!GData.PlayerParams.m_HeroBookList.ContainsKey(HeroID))
				{
					GData.PlayerParams.m_HeroBookList.Add(HeroID,DB_HEROBOOK_DATA.CreateHeroBook(HeroID));
					
					foreach(_VESTIGESDATA_ NowList_i in NowList)
					{
						List<_VESTIGESDATA_> NowList_ij = _VESTIGESDATA_.GetDegressDataList(NowList_i.uGroup);
						foreach(_VESTIGESDATA_ NowList_j in NowList_ij)
						{
							if(GData.PlayerParams.IsGetBook(NowList_j.id) && Array.Exists(NowList_j.uOpenHero,x => x == HeroID))
							{
								m_ShowNewBooks.Add(NowList_j.id);
							}
						}
					}
					
				}
			}
			// Each treasure calls TreasureEndEvent when it finishes; the direct call below opens
			// the first one and starts the chain.
			NowTreasure.m_EndEventFunc = new TreasureControl.EndEvent(TreasureEndEvent);
			m_Treasures.Add(NowTreasure);
		}
		TreasureEndEvent();
	}
	
	/// <summary>
	/// Each call opens the next treasure. With three treasures, calls one to three open slots 0 to
	/// 2 and the fourth call releases the lock and disables the jump collider. With no awards, the
	/// first call releases at once.
	/// </summary>
	private void TreasureEndEvent()
	{
		if(m_TreasureCount < m_Treasures.Count)
		{
			// SendMessage invokes any method named Open on the treasure's GameObject.
			m_Treasures[m_TreasureCount].SendMessage("Open");
			m_TreasureCount ++;
		}
		else
		{
			MainScreenControll.g_Lock = false;
			m_JumpCollider.enabled = false;
		}
	}
	
	/// <summary>
	/// The clicked slot's name is parsed as its index, so slot objects have to be named with plain
	/// numbers. Indexes past the received awards are ignored. The award kind is chosen in the same
	/// order as in GetExploreResult, and an id with no kind hides the panel again.
	/// </summary>
	private void OpenDetail(GameObject obj)
	{
		int NowWndIndex = Convert.ToInt32(obj.name);
		if(NowWndIndex >= m_GetAwards.Count)
		{
			return;
		}
		
		int ID = m_GetAwards[NowWndIndex];
		
		m_AwardDetail.SetActive(true);
		if(_EXPLOREDATA_.g_Reputation.nProbs[ID] != 0)
		{
			m_AWardDetailCommont.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(660).pString,
				_EXPLOREDATA_.g_Reputation.nProbs[ID]);
			m_AwardDetailSet.SetTipData("reputation", (uint)_EXPLOREDATA_.g_Reputation.nProbs[ID], null);
		}
		else if(_EXPLOREDATA_.g_Money.nProbs[ID] != 0)
		{
			m_AWardDetailCommont.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(661).pString,
				(_EXPLOREDATA_.g_Money.nProbs[ID]));
			m_AwardDetailSet.SetTipData("money", (uint)_EXPLOREDATA_.g_Money.nProbs[ID], null);
		}
		else if(_EXPLOREDATA_.g_Item.nProbs[ID] != 0)
		{
			_ITEMDATA_ NowData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(
				(uint)_EXPLOREDATA_.g_Item.nProbs[ID]);
			if(NowData != null)
			{
				m_AWardDetailCommont.text = NowData.pName;
				m_AwardDetailSet.SetTipData("item", (uint)_EXPLOREDATA_.g_Item.nProbs[ID], null);
			}
		}
		else if(_EXPLOREDATA_.g_Hero.nProbs[ID] != 0)
		{
			uint HeroID = (uint)_EXPLOREDATA_.g_Hero.nProbs[ID];
			DB_HERO_DATA NowData = DB_HERO_DATA.CreateHero(HeroID,(byte)1,0);
			if(NowData != null)
			{
				m_AWardDetailCommont.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(665).pString,
					NowData.rank, NowData.HeroData.pName);
				m_AwardDetailSet.SetTipData("hero", 0, NowData);
			}	
		}
		else
		{
			m_AwardDetail.SetActive(false);
		}
	}
	
	private void CloseDetail()
	{
		m_AwardDetail.SetActive(false);
	}
	
	/// <summary>
	/// Opens a read-only hero detail with the action, lock, combine, navigation and drag controls
	/// turned off. It is queued as the next window and NextStep is called right away instead of
	/// going through Leave.
	/// </summary>
	private void PressDetail(DB_HERO_DATA Hero,HeroSet NowHero)
	{
		HeroDetail NowHeroDetail = HeroDetail.Create();
		NowHeroDetail.m_Action.SetActive(false);
		NowHeroDetail.m_ActionSD.SetActive(false);
		NowHeroDetail.m_LockBtn.SetActive(false);
		NowHeroDetail.m_CombineBtn.SetActive(false);
		NowHeroDetail.m_DetailLeftBtn.SetActive(false);
		NowHeroDetail.m_DetailRightBtn.SetActive(false);
		NowHeroDetail.m_Momo.SetActive(false);
		NowHeroDetail.m_IsShare = false;
		NowHeroDetail.m_IsOpenPoint = true;
		NowHeroDetail.m_DragBox.enabled = false;
		NowHeroDetail.m_DetailLeftBtn = null;
		NowHeroDetail.m_DetailRightBtn = null;
		
		NowHeroDetail.m_HeroData = Hero;
		NowHeroDetail.m_Close = new HeroDetail.CloseEvent(DetailClose);
		NowHeroDetail.transform.parent = this.transform;		
		m_MainScreenControll.m_NextWnd = NowHeroDetail;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.NextStep();
	}
	
	/// <summary>
	/// Turns the main camera back on when the hero detail closes.
	/// </summary>
	private void DetailClose()
	{
		GData.m_CameraMain.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The collider is disabled first so the skip fires once; each treasure then jumps ahead.
	/// </summary>
	private void Jump()
	{
		m_JumpCollider.enabled = false;
		foreach(TreasureControl Item in m_Treasures)
		{
			Item.Jump();	
		}
	}
	
	/// <summary>
	/// Destroys the treasures and resets the counter. If new books were found, a CommonGet window
	/// lists them 150 units in front of the main screen and the lock stays set; otherwise the lock
	/// is released here.
	/// </summary>
	private void AwardShowEnd()
	{
		foreach(TreasureControl Item in m_Treasures)
		{
			Destroy(Item.gameObject);
		}
		m_Treasures.Clear();
		m_TreasureCount = 0;
		m_JumpCollider.enabled = false;
		m_AwardShow.SetActive(false);
		
		if(m_ShowNewBooks.Count > 0)
		{
			CommonGet NowWnd = CommonGet.Create();
			NowWnd.transform.parent = m_MainScreenControll.gameObject.transform;
			NowWnd.transform.localPosition = new Vector3(0,0,-150);
			NowWnd.SetData(m_ShowNewBooks.ToArray());
		}
		else
		{
			MainScreenControll.g_Lock = false;
		}
	}
	
	/// <summary>
	/// Hides the point panel, releases the lock and refreshes the main screen's new-award icon.
	/// </summary>
	private void OpenPointClose()
	{
		m_OpenPointControl.gameObject.SetActive(false);
		MainScreenControll.g_Lock = false;
		m_MainScreenControll.SetNewAwardIcon();
	}
	
	/// <summary>
	/// Shared dismiss callback: releases the lock and returns true.
	/// </summary>
	private bool IsOK()
	{
		MainScreenControll.g_Lock = false;
		return true;
	}
	
	/// <summary>
	/// Releases the lock so the screen does not stay blocked.
	/// </summary>
	private void OnTimeout()
	{
		MainScreenControll.g_Lock = false;
	}
	
	/// <summary>
	/// m_MoveSpeed is used as the duration. Factor runs from 0 to 1, so at the halfway point the
	/// title sits 375 units left of its start; the last line snaps it exactly into place.
	/// </summary>
	protected override IEnumerator TitleOpen()
	{
		// Main Title
		Vector3 TitleMoveDis = new Vector3(-750f,0,0);
		float StartTime = Time.time;
		while(Time.time-StartTime < m_MoveSpeed)
		{
			float Factor = (Time.time-StartTime)/m_MoveSpeed;
			m_MainTitle.transform.position = 
				m_MainTitleStartPos + TitleMoveDis*(1-Factor);			
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_MainTitleStartPos;
		yield break;
	}
	
	/// <summary>
	/// Mirror of TitleOpen. At the end the title and menu are hidden, which is the state Resume
	/// checks for. The title position is restored for the next open, the rows move to m_OpenX, and
	/// NextStep lets the main screen load the queued window.
	/// </summary>
	protected override IEnumerator TitleLeave()
	{
		// Main Title
		Vector3 TitleMoveDis = new Vector3(-750f,0,0);
		float StartTime = Time.time;
		while(Time.time-StartTime < m_MoveSpeed)
		{
			float Factor = (Time.time-StartTime)/m_MoveSpeed;
			m_MainTitle.transform.position = 
				m_MainTitleStartPos + TitleMoveDis*(Factor);
			yield return new WaitForEndOfFrame();
		}
		m_MainTitle.transform.position = m_MainTitleStartPos + TitleMoveDis;
		m_MainTitle.SetActive(false);
		m_MainMenu.SetActive(false);
		m_MainTitle.transform.position = m_MainTitleStartPos;
	
		foreach(Transform Obj in m_Objs)
		{
			Obj.localPosition = new Vector3(m_OpenX,Obj.localPosition.y,Obj.localPosition.z);
		}
		
		m_MainScreenControll.NextStep();
		yield break;
	}
	
}
