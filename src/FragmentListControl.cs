/*
 * Shows the player's item or hero fragments in a grid that scrolls sideways by pages, and lets the
 * player exchange or sell one fragment through a popup. Open runs Init, which parks the title and
 * list 750 units off-screen and records where they rest. It then runs Load, which builds every
 * grid cell, and starts WndOpen, which slides both into place and clears
 * MainScreenControll.g_Lock. Only cells near the clip area stay enabled; DragItem rechecks this
 * every LateUpdate. The popup's callbacks check the request and store the target in fields, and
 * the matching confirm handler builds its packet from those fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FragmentListControl : BaseWnd
{
	/// <summary>
	/// Chooses which fragment item type Load asks GData.PlayerParams for; ChangeMode and its two
	/// variants switch it and then reload.
	/// </summary>
	public enum Mode
	{
		FRAGMENT_ITEM,
		FRAGMENT_HERO
	}

	public GameObject m_Title;

	public UILabel m_NowModeLabel;

	public CommonList m_CommonList;

	public UILabel m_ItemNumber;

	public GameObject m_Menu;

	public GameObject m_background;

	/// <summary>
	/// Kept across Open calls, because Init and Load read it but do not reset it.
	/// </summary>
	[HideInInspector]
	public Mode m_NowMode;

	/// <summary>
	/// Holds the cells that show a real fragment, keyed by their page-ordered slot index from Load;
	/// Load clears it first, so each key is added once per build.
	/// </summary>
	private SortedList<int, ItemSet> m_ItemList = new SortedList<int, ItemSet>();

	/// <summary>
	/// Resting positions recorded by Init, before it moves the parts off-screen; both coroutines
	/// animate relative to them.
	/// </summary>
	private Vector3 m_TitleStartPos;

	private Vector3 m_MenuStartPos;

	/// <summary>
	/// The item chosen in the popup. ItemChange or ItemSell stores it together with the counts
	/// below, for the confirm handler that runs later.
	/// </summary>
	private TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA m_TargetItem;

	private int m_TargetChangeNum = 1;

	private int m_TargetSellNum;

	public static string m_Path = "THSGUIEx/HeroWnd/FragmentList";

	/// <summary>
	/// Runs only while the list panel reports itself visible, and re-culls every frame so cells
	/// scrolled into view are enabled and filled.
	/// </summary>
	private void LateUpdate()
	{
		if (this.m_CommonList.m_ListPanel.CheckVisibility)
		{
			this.DragItem();
		}
	}

	/// <summary>
	/// Turns the clip rectangle into grid-local coordinates, widened by 66 units on every side so
	/// cells just outside the edge are ready. For example, clip x 0 and width 700 with the grid at
	/// x -840 gives a range from 424 to 1256. A cell is enabled only when its Center lies inside;
	/// enabled cells get their data reapplied and are snapped to Center.
	/// </summary>
	private void DragItem()
	{
		float num = this.m_CommonList.m_ListPanel.clipRange.x - this.m_CommonList.m_ListPanel.clipRange.z / 2f - this.m_CommonList.m_Grid.transform.localPosition.x - 66f;
		float num2 = this.m_CommonList.m_ListPanel.clipRange.x + this.m_CommonList.m_ListPanel.clipRange.z / 2f - this.m_CommonList.m_Grid.transform.localPosition.x + 66f;
		float num3 = this.m_CommonList.m_ListPanel.clipRange.y - this.m_CommonList.m_ListPanel.clipRange.w / 2f - this.m_CommonList.m_Grid.transform.localPosition.y - 66f;
		float num4 = this.m_CommonList.m_ListPanel.clipRange.y + this.m_CommonList.m_ListPanel.clipRange.w / 2f - this.m_CommonList.m_Grid.transform.localPosition.y + 66f;
		// The true argument includes inactive cells, so none is left out of the culling.
		ItemSet[] componentsInChildren = this.m_CommonList.m_Grid.GetComponentsInChildren<ItemSet>(true);
		ItemSet[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			ItemSet itemSet = array[i];
			itemSet.enabled = itemSet.Center.x >= num && itemSet.Center.x <= num2 && itemSet.Center.y >= num3 && itemSet.Center.y <= num4;
			if (itemSet.enabled)
			{
				// Clones made in Load only had SetItemData and no position; this applies their
				// data and places them the first time they come into view.
				itemSet.SetData(itemSet.m_ItemData);
				itemSet.transform.localPosition = itemSet.Center;
			}
		}
		this.m_CommonList.m_ListPanel.Refresh();
	}

	public static FragmentListControl Create()
	{
		// Sets m_Instance on the new window, which Resume tests to decide whether to create a
		// window or reopen this one.
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(FragmentListControl.m_Path)) as GameObject;
		FragmentListControl component = gameObject.GetComponent<FragmentListControl>();
		component.m_Instance = component.gameObject;
		return component;
	}

	protected override void Init()
	{
		this.m_TitleStartPos = this.m_Title.transform.position;
		this.m_MenuStartPos = this.m_CommonList.gameObject.transform.position;
		// Moves the parts off-screen before they are activated, so WndOpen can slide them back in
		// from these offsets.
		this.m_Title.transform.position += new Vector3(-750f, 0f, 0f);
		this.m_CommonList.gameObject.transform.position += new Vector3(750f, 0f, 0f);
		this.m_Title.SetActive(true);
		this.m_CommonList.gameObject.SetActive(true);
		this.m_NowModeLabel.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1070u).pString;
	}

	public override void Resume()
	{
		// Creates and opens a window if none exists, reopens this one if its title was hidden by
		// WndLeave, and otherwise only releases the lock.
		if (this.m_Instance == null)
		{
			FragmentListControl fragmentListControl = FragmentListControl.Create();
			fragmentListControl.Open();
		}
		else if (this.m_Instance != null && !this.m_Title.activeSelf)
		{
			this.Open();
		}
		else
		{
			MainScreenControll.g_Lock = false;
		}
	}

	public override void Open()
	{
		// Init must run before Load and WndOpen, because it records the rest positions that
		// WndOpen moves toward.
		this.Init();
		this.Load();
		this.m_CommonList.DragPanelRecordPos = this.m_CommonList.PanelStartPosition;
		this.m_CommonList.checkPageBtn();
		base.StartCoroutine(this.WndOpen());
	}

	public override void Leave()
	{
		base.StartCoroutine(this.WndLeave());
	}

	public override void Back()
	{
		base.Back();
	}

	public void Load()
	{
		this.m_ItemList.Clear();
		// Sorted by owned count, largest first, so the first slots show the biggest stacks.
		List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA> fragmentList = GData.PlayerParams.GetFragmentList((this.m_NowMode != Mode.FRAGMENT_ITEM) ? TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_HEROFRAGMANT : TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_FRAGMENT);
		fragmentList.Sort((TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA x, TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA y) => -x.Num.CompareTo(y.Num));
		int count = fragmentList.Count;
		// Capacity is nParam[0] of price entry 304; num becomes the larger of capacity and owned
		// count.
		int num = (count <= (int)TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._PRICEDATA_>.GetData(304u).nParam[0]) ? ((int)TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._PRICEDATA_>.GetData(304u).nParam[0]) : count;
		// Gives the page count at 20 slots per page, rounded up, with at least one page. Count 45
		// and capacity 40 give num 45 and 3 pages. Count 10 and capacity 40 give 2 pages. Count 0
		// and capacity 0 give 1 page.
		if (num % 20 != 0 || num == 0)
		{
			num = num / 20 + 1;
		}
		else
		{
			num /= 20;
		}
		this.m_CommonList.LoadData(num);
		UnityEngine.Object original = Resources.Load("THSGUIEx/HeroWnd/Item");
		UnityEngine.Object original2 = Resources.Load("THSGUIEx/HeroWnd/ItemNullHero");
		UnityEngine.Object original3 = Resources.Load("THSGUIEx/HeroWnd/ItemNotExpand");
		// Each i is one of 24 screen cells, 6 columns by 4 rows. Each pass of the inner loop moves
		// one 840-wide strip to the right, so a cell's global column is num2 * 6 + i % 6.
		for (int i = 0; i < 24; i++)
		{
			ItemSet itemSet = null;
			ItemSet itemSet2 = null;
			ItemSet itemSet3 = null;
			int num2 = 0;
			while (true)
			{
				// Pages are 5 columns by 4 rows, laid out left to right. The index is page * 20 +
				// row * 5 + column within the page. For example, i 7 (row 1, column 1) with num2 1
				// gives column 7, which is page 1, so the index is 20 + 5 + 2 = 27. For a fixed
				// row the index rises with the column, so the first index past the last slot ends
				// that row.
				int num3 = (num2 * 6 + i % 6) / 5 * 20 + i / 6 * 5 + (num2 * 6 + i % 6) % 5;
				if (num3 >= num * 20)
				{
					break;
				}
				// The x position is column * 140, so the cell above is at x 980 and y -137.
				Vector3 vector = new Vector3((float)(num2 * 840) + (float)(i % 6 * 140), (float)(i / 6 * 137) * -1f, 0f);
				// Slots below the owned count show a fragment. Slots below capacity show an empty
				// cell. The rest show a not-expanded cell.
				if (num3 < count)
				{
					if (itemSet == null)
					{
						// Only the first cell of each kind in a row comes from the prefab and is
						// placed; later ones are cloned from the one before, and DragItem places
						// them.
						itemSet = (UnityEngine.Object.Instantiate(original) as GameObject).GetComponent<ItemSet>();
						itemSet.transform.parent = this.m_CommonList.m_Grid;
						NGUITools.SetLayer(itemSet.gameObject, this.m_CommonList.m_Grid.gameObject.layer);
						itemSet.transform.localPosition = vector;
						itemSet.SetData(fragmentList[num3]);
					}
					else
					{
						itemSet = itemSet.Clone();
						itemSet.SetItemData(fragmentList[num3]);
					}
					itemSet.Center = vector;
					itemSet.m_ClickFunc = new ItemSet.Click(this.ItemClick);
					itemSet.m_DragFunc = new ItemSet.Drag(this.m_CommonList.Drag);
					itemSet.m_ReleaseFunc = new ItemSet.Release(this.m_CommonList.Release);
					// Only fragment cells are recorded and given a click handler; empty and
					// not-expanded cells only pass drag and release on to the list.
					this.m_ItemList.Add(num3, itemSet);
				}
				else if (num3 < (int)TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._PRICEDATA_>.GetData(304u).nParam[0])
				{
					if (itemSet2 == null)
					{
						itemSet2 = (UnityEngine.Object.Instantiate(original2) as GameObject).GetComponent<ItemSet>();
						itemSet2.transform.parent = this.m_CommonList.m_Grid;
						itemSet2.gameObject.layer = this.m_CommonList.m_Grid.gameObject.layer;
						// Without true, this changes layers only on active children.
						Transform[] componentsInChildren = itemSet2.GetComponentsInChildren<Transform>();
						for (int j = 0; j < componentsInChildren.Length; j++)
						{
							Transform transform = componentsInChildren[j];
							transform.gameObject.layer = this.m_CommonList.m_Grid.gameObject.layer;
						}
						itemSet2.transform.localPosition = vector;
					}
					else
					{
						itemSet2 = itemSet2.Clone();
					}
					itemSet2.Center = vector;
					itemSet2.m_DragFunc = new ItemSet.Drag(this.m_CommonList.Drag);
					itemSet2.m_ReleaseFunc = new ItemSet.Release(this.m_CommonList.Release);
				}
				else
				{
					if (itemSet3 == null)
					{
						itemSet3 = (UnityEngine.Object.Instantiate(original3) as GameObject).GetComponent<ItemSet>();
						itemSet3.transform.parent = this.m_CommonList.m_Grid;
						itemSet3.gameObject.layer = this.m_CommonList.m_Grid.gameObject.layer;
						Transform[] componentsInChildren2 = itemSet3.GetComponentsInChildren<Transform>();
						for (int k = 0; k < componentsInChildren2.Length; k++)
						{
							Transform transform2 = componentsInChildren2[k];
							transform2.gameObject.layer = this.m_CommonList.m_Grid.gameObject.layer;
						}
						itemSet3.transform.localPosition = vector;
					}
					else
					{
						itemSet3 = itemSet3.Clone();
					}
					itemSet3.Center = vector;
					itemSet3.m_DragFunc = new ItemSet.Drag(this.m_CommonList.Drag);
					itemSet3.m_ReleaseFunc = new ItemSet.Release(this.m_CommonList.Release);
				}
				num2++;
			}
		}
		// Removes UIButtonOffset components from every cell, inactive ones included, once all
		// cells are built.
		UIButtonOffset[] componentsInChildren3 = this.m_CommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true);
		for (int l = 0; l < componentsInChildren3.Length; l++)
		{
			UIButtonOffset uIButtonOffset = componentsInChildren3[l];
			UnityEngine.Object.Destroy(uIButtonOffset);
		}
		// Shows the owned fragment count against the capacity, both filled into string 1073.
		this.m_ItemNumber.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1073u).pString, count, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._PRICEDATA_>.GetData(304u).nParam[0]);
		// Runs the culling now, so the first frame shows filled cells before any LateUpdate.
		this.DragItem();
	}

	public void LayerToForeground()
	{
		// Moves this window and all its descendants, inactive ones included, onto the foreground
		// camera's layer.
		base.gameObject.layer = GData.m_CameraForeground.gameObject.layer;
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform transform = componentsInChildren[i];
			transform.gameObject.layer = GData.m_CameraForeground.gameObject.layer;
		}
	}

	private void ItemClick(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA Item, ItemSet NowItem)
	{
		UnityEngine.Object original = Resources.Load("THSGUIEx/HeroWnd/ItemMsg");
		ItemMsgControl component = (UnityEngine.Object.Instantiate(original) as GameObject).GetComponent<ItemMsgControl>();
		component.gameObject.transform.parent = base.transform;
		// Places the popup 50 units in front of this window's z.
		component.gameObject.transform.localPosition = new Vector3(0f, 0f, (float)((double)base.transform.localPosition.z - 50.0));
		component.m_Type = ItemMsgControl.ITEMMSGTYPE.HAVE_BTN;
		component.m_NowMode = ItemMsgControl.Mode.SELL;
		component.m_Use = new ItemMsgControl.MsgUsel(this.ItemChange);
		component.m_Sell = new ItemMsgControl.MsgSell(this.ItemSell);
		component.SetData(Item);
	}

	/// <summary>
	/// Stops quietly, with the popup still open, if there is no item, if the item is not a
	/// fragment, or if too few are owned. Each exchange uses uParam2[0] fragments, so with
	/// uParam2[0] 10 and a count of 3 it needs 30, and owning 25 stops here.
	/// </summary>
	private void ItemChange(ItemMsgControl ItemMsgData)
	{
		if (ItemMsgData.m_Item == null)
		{
			return;
		}
		this.m_TargetItem = ItemMsgData.m_Item;
		this.m_TargetChangeNum = ItemMsgData.m_ChangeCount;
		if (this.m_TargetItem.ItemData.cType != (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_HEROFRAGMANT && this.m_TargetItem.ItemData.cType != (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_FRAGMENT)
		{
			return;
		}
		// Multiplies in long, so a large count cannot overflow int.
		if ((long)this.m_TargetChangeNum * (long)((ulong)this.m_TargetItem.ItemData.uParam2[0]) > (long)this.m_TargetItem.Num)
		{
			return;
		}
		// Item fragments are checked against the item stack limit and hero fragments against the
		// hero count limit; either failure shows string 1074.
		if (this.m_TargetItem.ItemData.cType == (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_FRAGMENT && (int)((long)((ulong)GData.PlayerParams.GetItemStackNum()) + (long)this.m_TargetChangeNum) > GData.PlayerParams.m_nItemLimit)
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1074u).pString, null, null);
			return;
		}
		if (this.m_TargetItem.ItemData.cType == (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_HEROFRAGMANT && GData.PlayerParams.m_Heros.Count + this.m_TargetChangeNum > GData.PlayerParams.m_nHeroLimit)
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1074u).pString, null, null);
			return;
		}
		// The cost is fragments per exchange times count times uParam4[0]. For example, 10 times 3
		// times 50 gives 1500.
		long num = (long)((ulong)this.m_TargetItem.ItemData.uParam2[0] * (ulong)((long)this.m_TargetChangeNum) * (ulong)this.m_TargetItem.ItemData.uParam4[0]);
		string text = string.Empty;
		if (this.m_TargetItem.ItemData.cType == (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_FRAGMENT)
		{
			text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(this.m_TargetItem.ItemData.uParam1[0]).pName;
		}
		else if (this.m_TargetItem.ItemData.cType == (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEMTYPE_HEROFRAGMANT)
		{
			text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(this.m_TargetItem.ItemData.uParam1[0]).pName;
		}
		// The arguments are: count, the name of the result (uParam1[0] looked up in item or hero
		// data), cost, fragments used, and the fragment's own name.
		string content = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1069u).pString, new object[]
		{
			this.m_TargetChangeNum,
			text,
			num,
			(long)this.m_TargetChangeNum * (long)((ulong)this.m_TargetItem.ItemData.uParam2[0]),
			this.m_TargetItem.ItemData.pName
		});
		CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1076u).pString, content, new CommonAskWnd.Func(this.ItemChangeClick), null);
		// The popup is closed only when the confirmation is shown; the earlier returns leave it
		// open.
		UnityEngine.Object.Destroy(ItemMsgData.gameObject);
	}

	private void ItemSell(ItemMsgControl ItemMsgData)
	{
		if (ItemMsgData.m_Item == null)
		{
			return;
		}
		this.m_TargetItem = ItemMsgData.m_Item;
		this.m_TargetSellNum = ItemMsgData.m_SellNum;
		string empty = string.Empty;
		// The price is nPriceRate * 100 per unit, in int arithmetic. For example, rate 3 and 5
		// units give 1500.
		int num = ItemMsgData.m_Item.ItemData.nPriceRate * 100 * ItemMsgData.m_SellNum;
		empty = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(2505u).pString, ItemMsgData.m_Item.ItemData.pName, num);
		CommonAskWnd.CreateCommonYesNoWndWithNoTitle(empty, new CommonAskWnd.Func(this.OKClick), null);
		UnityEngine.Object.Destroy(ItemMsgData.gameObject);
	}

	public void OnDialog(uint HeroId, int OldFeeling)
	{
		// Collects the island ids for which ChackOldHeroHavePointByFreeing returns false. If there
		// are any, it shows them in a CommonGet placed under the main screen, then sets
		// HeroDetail.IsGift and goes back.
		List<uint> list = new List<uint>();
		List<TELRELIN.GameData._VESTIGESDATA_> heroIsland = GData.PlayerParams.GetHeroIsland(HeroId);
		foreach (TELRELIN.GameData._VESTIGESDATA_ current in heroIsland)
		{
			if (!GData.PlayerParams.ChackOldHeroHavePointByFreeing(current.id, OldFeeling, HeroId))
			{
				list.Add(current.id);
			}
		}
		if (list.Count > 0)
		{
			CommonGet commonGet = CommonGet.Create();
			commonGet.transform.parent = this.m_MainScreenControll.gameObject.transform;
			commonGet.transform.localPosition = new Vector3(0f, 0f, -150f);
			commonGet.SetData(list.ToArray());
		}
		HeroDetail.IsGift = true;
		this.Back();
	}

	/// <summary>
	/// Toggles between the two modes, sets the mode label to string 1070 or 1071, and rebuilds the
	/// grid.
	/// </summary>
	private void ChangeMode()
	{
		if (this.m_NowMode == Mode.FRAGMENT_HERO)
		{
			this.m_NowMode = Mode.FRAGMENT_ITEM;
			this.m_NowModeLabel.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1070u).pString;
		}
		else
		{
			this.m_NowMode = Mode.FRAGMENT_HERO;
			this.m_NowModeLabel.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1071u).pString;
		}
		this.Load();
	}

	/// <summary>
	/// Does nothing if already in item mode; unlike ChangeMode, it leaves the label as it is.
	/// </summary>
	private void ChangeItemMode()
	{
		if (this.m_NowMode == Mode.FRAGMENT_ITEM)
		{
			return;
		}
		this.m_NowMode = Mode.FRAGMENT_ITEM;
		this.Load();
	}

	private void ChangeHeroMode()
	{
		if (this.m_NowMode == Mode.FRAGMENT_HERO)
		{
			return;
		}
		this.m_NowMode = Mode.FRAGMENT_HERO;
		this.Load();
	}

	/// <summary>
	/// Depends on m_TargetItem and m_TargetChangeNum stored by ItemChange. It works out the cost
	/// again in long; if money is short it shows string 451 and sends nothing. It returns true
	/// either way.
	/// </summary>
	private bool ItemChangeClick()
	{
		long num = (long)this.m_TargetItem.ItemData.uParam2[0] * (long)this.m_TargetChangeNum * (long)((ulong)this.m_TargetItem.ItemData.uParam4[0]);
		if (GData.PlayerParams.m_lMoney < num)
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(451u).pString, null, null);
			return true;
		}
		TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UseFragmentItem useFragmentItem = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UseFragmentItem();
		useFragmentItem.item = this.m_TargetItem.UniqID;
		useFragmentItem.ChangeCount = this.m_TargetChangeNum;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(useFragmentItem, this);
		return true;
	}

	/// <summary>
	/// Sends the sale using m_TargetItem and m_TargetSellNum stored by ItemSell.
	/// </summary>
	private bool OKClick()
	{
		TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SellItem sellItem = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SellItem();
		sellItem.item = this.m_TargetItem.UniqID;
		sellItem.sellNum = this.m_TargetSellNum;
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(sellItem, this);
		return true;
	}

	private void OnTimeout()
	{
		// Clears the same global lock that WndOpen clears when it finishes.
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// Moves the parts linearly from their 750-unit offsets to rest over m_MoveSpeed seconds. With
	/// m_MoveSpeed 0.5, at 0.25 s the factor is 0.5, so the title is 375 units left of rest. Then
	/// it snaps them exactly into place.
	/// </summary>
	private IEnumerator WndOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		Vector3 MenuMoveDis = new Vector3(750f, 0f, 0f);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < this.m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;
			this.m_Title.transform.position = this.m_TitleStartPos + TitleMoveDis * (1f - fFactor);
			this.m_CommonList.gameObject.transform.position = this.m_MenuStartPos + MenuMoveDis * (1f - fFactor);
			yield return new WaitForEndOfFrame();
		}
		this.m_Title.transform.position = this.m_TitleStartPos;
		this.m_CommonList.gameObject.transform.position = this.m_MenuStartPos;
		MainScreenControll.g_Lock = false;
		yield break;
	}

	/// <summary>
	/// Slides the parts out over m_MoveSpeed seconds. It then puts them back at rest before hiding
	/// them, so the next Init records the true rest positions.
	/// </summary>
	private IEnumerator WndLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		Vector3 MenuMoveDis = new Vector3(750f, 0f, 0f);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < this.m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;
			this.m_Title.transform.position = this.m_TitleStartPos + TitleMoveDis * fFactor;
			this.m_CommonList.gameObject.transform.position = this.m_MenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		this.m_Title.transform.position = this.m_TitleStartPos + TitleMoveDis;
		this.m_CommonList.gameObject.transform.position = this.m_MenuStartPos + MenuMoveDis;
		this.m_Title.transform.position = this.m_TitleStartPos;
		this.m_CommonList.gameObject.transform.position = this.m_MenuStartPos;
		this.m_Title.SetActive(false);
		this.m_CommonList.gameObject.SetActive(false);
		// Passes control back to the main screen once the window is hidden.
		this.m_MainScreenControll.NextStep();
		yield break;
	}
}
