/*
 * Runs the hero window's item panel. It builds a paged grid of the player's items, empty slots and
 * unexpanded slots, slides the panel on and off screen, and turns item taps into use, sell, gift
 * or guild-boss requests to the server. Open calls Init to record resting positions and push the
 * title and list off screen, then Load builds the grid and WndOpen slides the panel back in and
 * releases MainScreenControll.g_Lock. Tapping a tile opens an ItemMsgControl popup whose callbacks
 * depend on m_NowMode. Each handler stores the chosen item in m_TargetItem and shows a yes/no
 * dialog, and UseClick or OKClick posts the packet.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkForUnity;
using GameCore;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 道具的submenu
/// </summary>
public class ItemListControl : BaseWnd
{

    /// <summary>
    /// Picks which popup callbacks ItemClick wires and which packet OKClick sends; GIFT and
    /// GUILD_BOSS also show the background and menu and move the panel to the foreground camera
    /// layer in Open.
    /// </summary>
    public enum Mode
    {
        SELL,
        GIFT,
        GUILD_BOSS
    };

    /// <summary>
    /// Resources path of the prefab that Create instantiates.
    /// </summary>
    public static string m_Path = "THSGUIEx/HeroWnd/06_ItemList";   //预设目录

    public GameObject m_ItemListTitle;  //道具title
    public CommonList m_CommonList; //显示道具列表
    public UILabel m_ItemNumber;    //道具數量
    public GameObject m_Menu;   //显示submenu
    public GameObject m_background;

    Vector3 m_TitleStartPos;    //title移动

    Vector3 m_MenuStartPos; //submenu移动

    /// <summary>
    /// Keyed by grid slot index, so tiles stay in slot order; only real item tiles are added, not
    /// empty or unexpanded slots, and Load clears it first.
    /// </summary>
    SortedList<int, ItemSet> m_ItemList = new SortedList<int, ItemSet>();   //道具列表

    /// <summary>
    /// Shared between the Item* handlers and the confirmation callbacks UseClick and OKClick, which
    /// read it after the popup is destroyed.
    /// </summary>
    DB_ITEM_DATA m_TargetItem;  //目标item

    /// <summary>
    /// Only read by OKClick in SELL mode; set by ItemSell from the popup's chosen count.
    /// </summary>
    int m_TargetSellNum = 0;

    /// <summary>
    /// Target hero for GIFT mode; ItemGift reads its heroID and name, and OKClick sends nothing if
    /// it is null.
    /// </summary>
    public DB_HERO_DATA m_GiftHero = null;

    /// <summary>
    /// Must be set before Open or Load, because tiles and popups copy it when they are created.
    /// </summary>
    public Mode m_NowMode = Mode.SELL;

    /// <summary>
    /// Culling runs every frame after movement, but only while the list panel reports itself
    /// visible.
    /// </summary>
    void LateUpdate()
    {
        if (m_CommonList.m_ListPanel.CheckVisibility)
            DragItem();
    }

    /// <summary>
    /// 提昇捲軸效能
    /// </summary>
    void DragItem()
    {
        // Bounds are the panel's clip rectangle moved into grid-local space, widened by 66 on
        // every side. Example: clipRange (0,0,840,548) and grid x -200 give Left = 0-420+200-66 =
        // -286 and Right = 0+420+200+66 = 686.
        float Left = m_CommonList.m_ListPanel.clipRange.x - (m_CommonList.m_ListPanel.clipRange.z / 2) - m_CommonList.m_Grid.transform.localPosition.x - 66;
        float Right = m_CommonList.m_ListPanel.clipRange.x + (m_CommonList.m_ListPanel.clipRange.z / 2) - m_CommonList.m_Grid.transform.localPosition.x + 66;
        float Up = m_CommonList.m_ListPanel.clipRange.y - (m_CommonList.m_ListPanel.clipRange.w / 2) - m_CommonList.m_Grid.transform.localPosition.y - 66;
        float Down = m_CommonList.m_ListPanel.clipRange.y + (m_CommonList.m_ListPanel.clipRange.w / 2) - m_CommonList.m_Grid.transform.localPosition.y + 66;

        // Includes inactive children, so every tile is tested, whatever its state.
        foreach (ItemSet NowItem in m_CommonList.m_Grid.GetComponentsInChildren<ItemSet>(true))
        {
            // Toggles the ItemSet component by whether its stored Center lies inside the widened
            // bounds. Only enabled tiles are refreshed and snapped back to Center.
            NowItem.enabled = NowItem.Center.x >= Left && NowItem.Center.x <= Right && NowItem.Center.y >= Up && NowItem.Center.y <= Down;

            if (NowItem.enabled)
            {
                NowItem.SetData(NowItem.m_ItemData);
                NowItem.transform.localPosition = NowItem.Center;
            }
        }
        // Refreshes the panel after the tile changes.
        m_CommonList.m_ListPanel.Refresh();
    }

    /// <summary>
    /// create this object 
    /// </summary>
    /// <returns></returns>
    public static ItemListControl Create()
    {
        // The instance registers itself as m_Instance so Resume can tell later whether the panel
        // already exists.
        ItemListControl NewPanel = (GameObject.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<ItemListControl>();

        NewPanel.m_Instance = NewPanel.gameObject;

        return NewPanel;
    }

    protected override void Init()
    {
        // Called on every Open. WndLeave puts both objects back at their resting positions before
        // hiding them, so the positions read here are always the on-screen ones.
        m_TitleStartPos = m_ItemListTitle.transform.position;
        m_MenuStartPos = m_CommonList.gameObject.transform.position;

        // Moves the title left and the list right by 750; WndOpen moves them back over m_MoveSpeed
        // seconds.
        m_ItemListTitle.transform.position += new Vector3(-750, 0, 0);
        m_CommonList.gameObject.transform.position += new Vector3(750, 0, 0);

        m_ItemListTitle.SetActive(true);
        m_CommonList.gameObject.SetActive(true);
    }

    /// <summary>
    /// repeatly call this function
    /// </summary>
    public override void Resume()
    {
        // Creates and opens a fresh panel when none exists, reopens this one if it was hidden by
        // WndLeave, and otherwise only releases the global lock, since no open animation will run
        // to release it.
        if (m_Instance == null)
        {
            ItemListControl temp = Create();
            temp.Open();
        }
        else if (m_Instance != null && !m_ItemListTitle.activeSelf)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// Open Panel
    /// </summary>
    public override void Open()
    {
        // Init must run before the animation starts, because WndOpen interpolates from the offsets
        // Init applies.
        Init();

        if (m_NowMode == Mode.GIFT || m_NowMode == Mode.GUILD_BOSS)
        {
            m_background.SetActive(true);
            m_Menu.SetActive(true);
            LayerToForeground();
        }

        // The grid is rebuilt and the list's stored drag position reset to its start, so reopening
        // shows the first page with current data.
        Load();
        m_CommonList.DragPanelRecordPos = m_CommonList.PanelStartPosition;
        m_CommonList.checkPageBtn();

        StartCoroutine(WndOpen());
    }

    /// <summary>
    /// Leave Panel
    /// </summary>
    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    public override void Back()
    {
        base.Back();
    }

    /// <summary>
    /// Load the player's items
    /// </summary>
    public void Load()
    {
        // Starts over from an empty tile map.
        m_ItemList.Clear();

        List<DB_ITEM_DATA> ItemList = GData.PlayerParams.GetItemList();

        // StackNum / 20 攤開來
        int PageNum = GData.PlayerParams.GetItemStackNum() > GData.PlayerParams.m_nItemLimit ? (int)GData.PlayerParams.GetItemStackNum() : GData.PlayerParams.m_nItemLimit;

        if (PageNum % 20 == 0 && PageNum != 0)
        {
            PageNum = (PageNum / 20);
        }
        else
        {
            PageNum = (PageNum / 20) + 1;
        }

        // Create the List
        m_CommonList.LoadData(PageNum);

        // Grid
        Object ObjProjectileFX = Resources.Load("THSGUIEx/HeroWnd/Item");
        // Prefabs for empty slots below the item limit and for slots beyond it.
        Object IconNull = Resources.Load("THSGUIEx/HeroWnd/ItemNullHero");
        Object NotExpand = Resources.Load("THSGUIEx/HeroWnd/ItemNotExpand");

        // Row 0~23 Col 0~5
        for (int j = 0; j < 24; j++)
        {
            // One tile of each kind per screen cell j. The first is instantiated and the rest are
            // cloned from the previous one as i moves right.
            ItemSet NowItem = null;
            ItemSet NowItemNull = null;
            ItemSet NowItemNotExpand = null;

            // The inner loop has no condition; it ends only through the page-count check below.
            for (int i = 0; ; i++)
            {
                // Slots are numbered in pages of 5 columns by 4 rows, while the screen repeats
                // 6-column blocks: with column c = i*6 + j%6 and row j/6, index = c/5*20 + row*5 +
                // c%5. Example: i=0,j=5 gives 20; i=0,j=6 gives 5; i=1,j=0 gives 21. For a fixed j
                // the index rises with i, so the break below is final.
                int nNowItem = ((i * 6) + (j % 6)) / 5 * 20 + j / 6 * 5 + (((i * 6) + (j % 6)) % 5);

                // 超過超過本來就有的格子 退出迴圈	(先塞滿的建立)
                if (nNowItem >= PageNum * 20)
                {
                    // Stops this cell's column once its slot index passes the last page.
                    break;
                }

                // position
                Vector3 pos = new Vector3(i * 840 + (j % 6) * 140, ((j / 6) * -137), 0);

                // Slots below the item count show items, the next ones up to the limit are empty,
                // and any beyond the limit are unexpanded.
                if (nNowItem < ItemList.Count)
                {
                    //item
                    if (NowItem == null)
                    {
                        // The first tile of this cell is instantiated, parented under the grid,
                        // given the grid's layer, and filled with SetData.
                        NowItem = (Instantiate(ObjProjectileFX) as GameObject).GetComponent<ItemSet>();

                        NowItem.transform.parent = m_CommonList.m_Grid;
                        NGUITools.SetLayer(NowItem.gameObject, m_CommonList.m_Grid.gameObject.layer);
                        NowItem.transform.localPosition = pos;

                        if (m_NowMode == Mode.GIFT)
                        {
                            NowItem.m_NowMode = ItemSet.Mode.GIFT;
                        }
                        else if (m_NowMode == Mode.GUILD_BOSS)
                        {
                            NowItem.m_NowMode = ItemSet.Mode.GUILD_BOSS;
                        }

                        NowItem.SetData(ItemList[nNowItem]);
                    }
                    else
                    {
                        // Later tiles of this cell come from Clone and take their data through
                        // SetItemData. The mode is set again on the copy.
                        NowItem = NowItem.Clone();

                        if (m_NowMode == Mode.GIFT)
                        {
                            NowItem.m_NowMode = ItemSet.Mode.GIFT;
                        }
                        else if (m_NowMode == Mode.GUILD_BOSS)
                        {
                            NowItem.m_NowMode = ItemSet.Mode.GUILD_BOSS;
                        }

                        NowItem.SetItemData(ItemList[nNowItem]);
                    }


                    // Center is the tile's home position. DragItem uses it for culling and moves
                    // the tile back there when it is visible.
                    NowItem.Center = pos;

                    // Taps open the item popup. Drags and releases go to the list, so swiping over
                    // a tile still scrolls.
                    NowItem.m_ClickFunc = ItemClick;
                    NowItem.m_DragFunc = m_CommonList.Drag;
                    NowItem.m_ReleaseFunc = m_CommonList.Release;

                    // Only real item tiles are recorded here.
                    m_ItemList.Add(nNowItem, NowItem);
                }
                // item not exist
                else // nNowItem >= ItemList.Count
                {
                    if (nNowItem < GData.PlayerParams.m_nItemLimit)
                    {
                        if (NowItemNull == null)
                        {
                            NowItemNull = (Instantiate(IconNull) as GameObject).GetComponent<ItemSet>();

                            NowItemNull.transform.parent = m_CommonList.m_Grid;

                            // The prefab's children keep their own layers, so each child is set to
                            // the grid's layer as well.
                            NowItemNull.gameObject.layer = m_CommonList.m_Grid.gameObject.layer;

                            //Need to re-set the layer,since all the object related to this object, prefab concern.
                            foreach (Transform child in NowItemNull.GetComponentsInChildren<Transform>())
                            {
                                child.gameObject.layer = m_CommonList.m_Grid.gameObject.layer;
                            }

                            NowItemNull.transform.localPosition = pos;
                        }
                        else
                        {
                            NowItemNull = NowItemNull.Clone();
                        }
                        NowItemNull.Center = pos;
                        NowItemNull.m_DragFunc = m_CommonList.Drag;
                        NowItemNull.m_ReleaseFunc = m_CommonList.Release;
                    }
                    else
                    {
                        if (NowItemNotExpand == null)
                        {
                            NowItemNotExpand = (Instantiate(NotExpand) as GameObject).GetComponent<ItemSet>();

                            NowItemNotExpand.transform.parent = m_CommonList.m_Grid;

                            NowItemNotExpand.gameObject.layer = m_CommonList.m_Grid.gameObject.layer;

                            //Need to re-set the layer,since all the object related to this object, prefab concern.
                            foreach (Transform child in NowItemNotExpand.GetComponentsInChildren<Transform>())
                            {
                                child.gameObject.layer = m_CommonList.m_Grid.gameObject.layer;
                            }
                            NowItemNotExpand.transform.localPosition = pos;
                        }
                        else
                        {
                            NowItemNotExpand = NowItemNotExpand.Clone();
                        }
                        NowItemNotExpand.Center = pos;
                        NowItemNotExpand.m_DragFunc = m_CommonList.Drag;
                        NowItemNotExpand.m_ReleaseFunc = m_CommonList.Release;
                    }
                }
            }
        }

        //Disable button. all the spell page can not be touched.
        foreach (UIButtonOffset child in m_CommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true))
        {
            // Removes the press-offset effect from every tile, including inactive ones.
            Destroy(child);
        }

        // Fills a table string with the stacked item count and the item limit.
        m_ItemNumber.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2501).pString, GData.PlayerParams.GetItemStackNum(), GData.PlayerParams.m_nItemLimit);

        // Runs one culling pass at once so the first frame shows only the tiles near the view.
        DragItem();
    }

    /// <summary>
    /// Moves this panel and all its children, inactive ones too, to the foreground camera's layer;
    /// CreateBossResponse moves them back to the main camera's layer.
    /// </summary>
    public void LayerToForeground()
    {
        //Need to re-set the layer,since all the object related to this object, prefab concern.
        this.gameObject.layer = GData.m_CameraForeground.gameObject.layer;
        foreach (Transform child in this.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = GData.m_CameraForeground.gameObject.layer;
        }
    }


    /// <summary>
    /// Builds the detail popup as a child of this panel, 50 units nearer on z, with buttons.
    /// </summary>
    private void ItemClick(DB_ITEM_DATA Item, ItemSet NowItem)
    {
        Object ObjItemMsg = Resources.Load("THSGUIEx/HeroWnd/ItemMsg");
        ItemMsgControl NowItemMsg = (Instantiate(ObjItemMsg) as GameObject).GetComponent<ItemMsgControl>();

        NowItemMsg.gameObject.transform.parent = this.transform;
        NowItemMsg.gameObject.transform.localPosition = new Vector3(0, 0, (float)(this.transform.localPosition.z - 50));

        NowItemMsg.m_Type = ItemMsgControl.ITEMMSGTYPE.HAVE_BTN;

        switch (m_NowMode)
        {
            case Mode.SELL:
                {
                    NowItemMsg.m_NowMode = ItemMsgControl.Mode.SELL;

                    // Use is offered only in SELL mode and only for usable items; sell is always
                    // wired in SELL mode.
                    if (Item.ItemData.CanUse())
                    {
                        NowItemMsg.m_Use = ItemUse;
                    }
                    NowItemMsg.m_Sell = ItemSell;
                    break;
                }
            case Mode.GIFT:
                {
                    // GIFT and GUILD_BOSS reuse the popup's m_Sell slot for their action.
                    NowItemMsg.m_NowMode = ItemMsgControl.Mode.GIFT;
                    NowItemMsg.m_Sell = ItemGift;
                    break;
                }
            case Mode.GUILD_BOSS:
                {
                    NowItemMsg.m_NowMode = ItemMsgControl.Mode.GUILD_BOSS;
                    NowItemMsg.m_Sell = SummonGuildBoss;
                    break;
                }
        }

        NowItemMsg.SetData(Item);
    }

    private void ItemUse(ItemMsgControl ItemMsgData)
    {
        if (ItemMsgData.m_Item == null)
            return;
        // Stored so the later UseClick confirmation knows which item to send.
        m_TargetItem = ItemMsgData.m_Item;

        if (m_TargetItem.ItemData.cType == 20 || m_TargetItem.ItemData.cType == 19)//20 養成EXP道具 19 親密道具
        {
            // Guarded by the global lock so a second tap cannot queue another window. The lock
            // stays set until the next window or an open animation clears it.
            if (MainScreenControll.g_Lock)
                return;
            MainScreenControll.g_Lock = true;

            // Clears the shared selection before creating the combine window in item mode under
            // this panel. It stays hidden until the main screen loads it as the next window when
            // this panel's leave animation calls NextStep.
            HeroCombineControl.m_SelectHero = null;
            HeroCombineControl.m_Foods.Clear();

            HeroCombineControl Wnd = HeroCombineControl.Create();
            Wnd.m_NowType = HeroCombineControl.TYPE.ITEM;
            Wnd.m_Item = m_TargetItem;
            Wnd.transform.parent = base.transform;

            Wnd.gameObject.SetActive(false);

            m_MainScreenControll.m_NextWnd = Wnd;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

            m_Menu.SetActive(false);

            Leave();

            Destroy(ItemMsgData.gameObject);
            return;
        }
        else if (ItemMsgData.m_Item.ItemData.cType == 6 || ItemMsgData.m_Item.ItemData.cType == 14)//6,14
        {
            // Types 6 and 14 are refused when energy is already at its limit; a notice shows and
            // no confirmation is offered.
            if (GData.PlayerParams.GetEnergy() == GData.PlayerParams.GetEnergyLimit())
            {
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                                      _GAMEDATA_<uint, _STRINGDATA_>.GetData(335).pString,
                                      null,
                                      null);//Title:使用道具無效 Content:目前精力值已達上限，一時不需要使用；

                return;
            }
        }

        // IsItemFull fills type to choose one of three messages; it starts at 1.
        int type = 1;
        #region 开宝箱的限制
        // Type 21 items are sent as open-box requests in UseClick, so they are first checked
        // against full item storage and then full hero storage.
        if (m_TargetItem.ItemData.cType == 21)
        {
            if (GData.PlayerParams.IsItemFull(ref type))
            {
                switch (type)
                {
                    case 1:
                        CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2515).pString, null, null);
                        break;
                    case 2:
                        {
                            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1077).pString, null, null);
                            break;
                        }
                    case 3:
                        {
                            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1078).pString, null, null);
                            break;
                        }
                }
                return;
            }
            if (GData.PlayerParams.IsHeroFull())
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(168).pString, null, null);
                return;
            }
        }
        #endregion

        // Every use that passes the checks goes through a yes/no confirmation that calls UseClick.
        string Msg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2517).pString, ItemMsgData.m_Item.ItemData.pName);

        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(Msg, UseClick, null);

        Destroy(ItemMsgData.gameObject);
    }

    private void ItemSell(ItemMsgControl ItemMsgData)
    {
        if (ItemMsgData.m_Item == null)
            return;
        m_TargetItem = ItemMsgData.m_Item;
        m_TargetSellNum = ItemMsgData.m_SellNum;

        string Msg = string.Empty;

        // Sale total is the item's price rate times 100 times the chosen count. Example: rate 3
        // and count 2 give 600.
        int totalGet = ItemMsgData.m_Item.ItemData.nPriceRate * 100 * ItemMsgData.m_SellNum;

        Msg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2505).pString, ItemMsgData.m_Item.ItemData.pName, totalGet);

        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(Msg, OKClick, null);
        Destroy(ItemMsgData.gameObject);
    }

    private void ItemGift(ItemMsgControl ItemMsgData)
    {
        if (ItemMsgData.m_Item == null)
            return;
        m_TargetItem = ItemMsgData.m_Item;

        string Msg = string.Empty;

        // One point by default. If the target hero is among the item's favorites, the value comes
        // from the matching entry in the feeling array, or from its first entry when that array is
        // shorter. Example: favorites {101,205}, feelings {5,3}, hero 205 gives 3; feelings {4}
        // gives 4.
        uint addFeeling = 1;

        uint[] favHero = ItemMsgData.m_Item.ItemData.GetFavoriteHero();
        uint[] TMPaddFeeling = ItemMsgData.m_Item.ItemData.GetAddFeeling();

        // The loop does not break, so when a hero ID appears twice the last match wins.
        for (int i = 0; i < favHero.Length; ++i)
        {
            if (favHero[i] == m_GiftHero.heroID)
            {
                if (TMPaddFeeling.Length >= favHero.Length)
                {
                    addFeeling = TMPaddFeeling[i];
                }
                else if (TMPaddFeeling.Length > 0)
                {
                    addFeeling = TMPaddFeeling[0];    //給了最愛以外的卡片親密度提高default = 1
                }
            }
        }
        // This value is only shown in the confirmation; OKClick sends just the item and hero IDs.
        Msg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2702).pString, ItemMsgData.m_Item.ItemData.pName, m_GiftHero.HeroData.pName, addFeeling);

        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(Msg, OKClick, null);
        Destroy(ItemMsgData.gameObject);
    }

    private void SummonGuildBoss(ItemMsgControl ItemMsgData)
    {
        if (ItemMsgData.m_Item == null)
            return;
        m_TargetItem = ItemMsgData.m_Item;

        string Msg = string.Empty;

        //公會召喚BOSS
        Msg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1294).pString;

        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(Msg, OKClick, null);
        Destroy(ItemMsgData.gameObject);
    }

    public void OnDialog(uint HeroId, int OldFeeling)
    {
        // Collects the hero's island entries that ChackOldHeroHavePointByFreeing reports false for
        // at the old feeling value.
        List<uint> DialogIds = new List<uint>();
        List<_VESTIGESDATA_> ids = GData.PlayerParams.GetHeroIsland(HeroId);
        foreach (var t in ids)
        {
            if (!GData.PlayerParams.ChackOldHeroHavePointByFreeing(t.id, OldFeeling, HeroId))
            {
                DialogIds.Add(t.id);
            }
        }
        // Shows them in a CommonGet window under the main screen, 150 units nearer on z, only when
        // at least one was collected.
        if (DialogIds.Count > 0)
        {
            CommonGet Wnd = CommonGet.Create();
            Wnd.transform.parent = m_MainScreenControll.gameObject.transform;
            Wnd.transform.localPosition = new Vector3(0, 0, -150);
            Wnd.SetData(DialogIds.ToArray());
        }
        // Flags the hero detail view as coming from a gift before returning.
        HeroDetail.IsGift = true;
        Back();
    }

    public bool UseClick()
    {
        // Chooses the packet by item type: type 21 sends an open-box request, others a plain use
        // request. Both send the stored unique ID and return true.
        if (m_TargetItem.ItemData.cType == 21)
        {
            NetworkTask.PostPacket(new C2M_SendOpenBox
                {
                    item_uid = m_TargetItem.UniqID
                }, this);
        }
        else
        {
            NetworkTask.PostPacket(new C2M_UseItem
                {
                    item = m_TargetItem.UniqID
                }, this);
        }

        return true;
    }

    /// <summary>
    /// Shows the received heroes and items in a GetTip window under this panel.
    /// </summary>
    public void SendOpenBoxResponse(DB_ITEM_DATA[] GetItems, DB_HERO_DATA[] GetHeros)
    {
        GetTip GetScreen = GetTip.Create();
        GetScreen.transform.parent = gameObject.transform;
        GetScreen.SetData(GetHeros, GetItems);
    }

    /// <summary>
    /// Called by the yes button of the sell, gift and summon confirmations. The packet follows
    /// m_NowMode at the time of the tap.
    /// </summary>
    bool OKClick()
    {
        switch (m_NowMode)
        {
            case Mode.SELL:
                {
                    NetworkTask.PostPacket(new C2M_SellItem
                        {
                            item = m_TargetItem.UniqID,
                            sellNum = m_TargetSellNum,
                        }, this);
                    break;
                }

            case Mode.GIFT:
                {
                    // With no target hero or no guild nothing is sent, yet true is still returned.
                    if (m_GiftHero == null)
                        break;

                    NetworkTask.PostPacket(new C2M_GiftToHero
                        {
                            gift = m_TargetItem.UniqID,
                            hero = m_GiftHero.heroID
                        }, this);
                    break;
                }
            case Mode.GUILD_BOSS:
                {
                    if (GData.PlayerParams.m_Guild == null)
                        break;

                    NetworkTask.PostPacket(new C2M_CreateGuildBoss
                    {
                        lItemID = m_TargetItem.UniqID
                    }, this);
                    break;
                }
        }

        return true;
    }

    void OnTimeout()
    {
        // Releases the global lock when a request times out, so the screen does not stay locked.
        MainScreenControll.g_Lock = false;
    }

    #region INIT
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        // The factor runs from 0 to 1 over m_MoveSpeed seconds, and both objects move from their
        // offsets back to rest. Example: with m_MoveSpeed 0.5, after 0.25 s the title is 375 left
        // of rest.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_ItemListTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);
            m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        // Snaps both objects exactly to rest, since the last frame usually ends short of factor 1,
        // then releases the lock.
        m_ItemListTitle.transform.position = m_TitleStartPos;
        m_CommonList.gameObject.transform.position = m_MenuStartPos;

        MainScreenControll.g_Lock = false;
    }

    IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            // The reverse of WndOpen: both objects move from rest out by the full offset.
            m_ItemListTitle.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_ItemListTitle.transform.position = m_TitleStartPos + TitleMoveDis;
        m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis;

        // The objects go back to rest before they are hidden, so the next Init records the
        // on-screen positions.
        m_ItemListTitle.transform.position = m_TitleStartPos;
        m_CommonList.gameObject.transform.position = m_MenuStartPos;

        m_ItemListTitle.SetActive(false);
        m_CommonList.gameObject.SetActive(false);

        // Tells the main screen the leave is done; ItemUse relies on this to load its queued
        // combine window.
        m_MainScreenControll.NextStep();
    }

    #endregion

    #region SERVER RESPONE
    /// <summary>
    /// Undoes LayerToForeground by moving the panel and all children back to the main camera's
    /// layer before returning.
    /// </summary>
    public void CreateBossResponse()
    {
        //Need to re-set the layer,since all the object related to this object, prefab concern.
        gameObject.layer = GData.m_CameraMain.gameObject.layer;
        foreach (Transform child in this.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = GData.m_CameraMain.gameObject.layer;
        }

        Back();
    }
    #endregion
}
