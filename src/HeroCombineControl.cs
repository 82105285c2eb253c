/*
 * Builds and runs a scrolling grid of the player's heroes from which one hero is picked to go on
 * to a combine window. Open runs Init, which saves the title and list positions and pushes them
 * off screen, then Load, which builds the grid, then a coroutine that slides both back in. Each
 * frame LateUpdate enables and refreshes only the cells inside the list's clip area. Clicking a
 * hero opens a message panel; its enter action stores the hero in a static field, queues the
 * combine window and slides this window out before MainScreenControll moves on. In item mode,
 * Filter narrows the list by the item's type before any cell is made.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;


public class HeroCombineControl : BaseWnd
{
	public GameObject m_MainHeroTitle;
	public GameObject m_MainHeroMsg;
	public UILabel m_OrderLabel;
	public CommonList m_MainHeroCommonList;
	public HeroMsgControl m_HeroMsgControl;
	public static string m_Path = "THSGUIEx/HeroWnd/02_HeroCombine";
	/// <summary>
	/// Chooses between the full hero list (COMBINE) and a list filtered for m_Item (ITEM); m_Item
	/// must be set whenever this is ITEM.
	/// </summary>
	public TYPE m_NowType;
	public DB_ITEM_DATA m_Item;
	/// <summary>
	/// Static, so the hero chosen in IntoCombine stays readable after this window leaves.
	/// </summary>
	public static DB_HERO_DATA m_SelectHero = null;
    /// <summary>
    /// Static list shared with other windows; any hero whose uniqID is in it gets a mark text and a
    /// true result from HeroSetFilter.
    /// </summary>
    public static List<DB_HERO_DATA> m_Foods = new List<DB_HERO_DATA>();
    public float m_PressWaitTime = 0.5f;
    public enum TYPE
    {
        COMBINE, ITEM
    }

	private Vector3 m_MainHeroTitleStartPos;
	private Vector3 m_MainHeroMenuStartPos;
    private HeroSet m_NowHeroDetail;
    /// <summary>
    /// Keyed by grid slot index, so Values come out in hero-list order. Slots 0 to count-1 are
    /// always filled, so Values[i] belongs to hero i.
    /// </summary>
    private SortedList<int, HeroSet> m_MainHeros = new SortedList<int, HeroSet>();
    #region [關閉之後 要還原動畫]
    private void DragMainHero()
    {
        // Clip bounds moved into grid-local space by subtracting the grid offset, then widened by
        // 66 units on each side. Left and Right use the centre x and half the width; Up and Buttom
        // do the same on y.
        float Left = m_MainHeroCommonList.m_ListPanel.clipRange.x - m_MainHeroCommonList.m_ListPanel.clipRange.z * 0.5f - m_MainHeroCommonList.m_Grid.transform.localPosition.x - 66.0f;
        float Right = m_MainHeroCommonList.m_ListPanel.clipRange.x + m_MainHeroCommonList.m_ListPanel.clipRange.z * 0.5f - m_MainHeroCommonList.m_Grid.transform.localPosition.x + 66.0f;
        float Up = m_MainHeroCommonList.m_ListPanel.clipRange.y - m_MainHeroCommonList.m_ListPanel.clipRange.w * 0.5f - m_MainHeroCommonList.m_Grid.transform.localPosition.y -66.0f;
        float Buttom = m_MainHeroCommonList.m_ListPanel.clipRange.y + m_MainHeroCommonList.m_ListPanel.clipRange.w * 0.5f - m_MainHeroCommonList.m_Grid.transform.localPosition.y + 66.0f;

        HeroSet[] Heroes = m_MainHeroCommonList.m_Grid.GetComponentsInChildren<HeroSet>(true);
        foreach (HeroSet Hero in Heroes)
        {
            // Cells whose stored Center lies outside the bounds are disabled. Cells inside get
            // SetData again and are snapped back to Center.
            Hero.enabled = (Hero.Center.x >= Left && Hero.Center.x <= Right && Hero.Center.y >= Up && Hero.Center.y <= Buttom);
            if (Hero.enabled)
            {
                Hero.SetData(Hero.m_HeroData);
                Hero.transform.localPosition = Hero.Center;
            }
        }
        m_MainHeroCommonList.m_ListPanel.Refresh();
    }
    void LateUpdate()
    {
        // Only runs while the list is shown and its panel reports CheckVisibility, so culling
        // follows every scroll step.
        if (m_MainHeroCommonList.gameObject.activeInHierarchy && m_MainHeroCommonList.m_ListPanel.CheckVisibility)
        {
            DragMainHero();
        }
    }
    #endregion

    public static HeroCombineControl Create()
    {
        // Loads the prefab from m_Path and keeps its GameObject in m_Instance, which Resume
        // checks.
        HeroCombineControl Control = (Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroCombineControl>();
        Control.m_Instance = Control.gameObject;

        return Control;
    }
    protected override void Init()
    {
        // Start positions must be saved before the offset below. WndOpen and WndLeave both use
        // them as the resting place.
        m_MainHeroTitleStartPos = m_MainHeroTitle.transform.position;
        m_MainHeroMenuStartPos = m_MainHeroCommonList.gameObject.transform.position;

        m_MainHeroTitle.transform.position += new Vector3(-750, 0, 0);
        m_MainHeroCommonList.gameObject.transform.position += new Vector3(750, 0, 0);

        m_MainHeroTitle.SetActive(true);
        m_MainHeroCommonList.gameObject.SetActive(true);
        m_MainHeroMsg.SetActive(true);
    }

    /// <summary>
    /// Three cases: with no instance, a new window is created and opened. With the title hidden, as
    /// after WndLeave, the whole open sequence runs again. Otherwise the cells are only refreshed
    /// and the global lock is released here, since no open animation will do it.
    /// </summary>
    public override void Resume()
    {        
        if (this.m_Instance == null)
        {
            HeroCombineControl Control = HeroCombineControl.Create();
            Control.Open();
        } 
        else if(this.m_Instance != null && !m_MainHeroTitle.activeSelf)
        {
            Open();
        }else
        {
            HeroUpdate();
            MainScreenControll.g_Lock = false;
        }        
    }

    public override void Open()
    {        		
        Init();
        Load();
        // Resets the list's saved drag position to its start, so a reopened window begins on the
        // first page.
        m_MainHeroCommonList.DragPanelRecordPos = m_MainHeroCommonList.PanelStartPosition;
        m_MainHeroCommonList.checkPageBtn();
        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    /// <summary>
    /// Back closes the message panel first if it is showing; only a second Back reaches the base
    /// behaviour.
    /// </summary>
    public override void Back()
	{
		if(m_HeroMsgControl.gameObject.activeSelf)
		{
			HeroMsgClose();
		}
		else
		{
			base.Back();
		}
	}


	public void Load()
	{
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
		//MainHeroSetting
        m_MainHeros.Clear();
        List<DB_HERO_DATA> Heros = Filter(GData.PlayerParams.GetHeroList());

        // Page count is the larger of hero count and hero limit, rounded up to whole pages of 20,
        // with at least one page. Example: 45 heroes with limit 40 gives 45, and 45 % 20 = 5, so 3
        // pages. Exactly 40 gives 2, and 0 gives 1.
        int Page = Heros.Count > GData.PlayerParams.m_nHeroLimit ? Heros.Count : GData.PlayerParams.m_nHeroLimit;
        if (Page % 20 != 0 || Page == 0)
        {
            Page = Page / 20 + 1;
        }else
        {
            Page = Page / 20;
        }
		m_MainHeroCommonList.LoadData(Page);
        Object Full = Resources.Load("THSGUIEx/HeroWnd/Hero");
        Object Empty = Resources.Load("THSGUIEx/HeroWnd/NullHero");
        Object NotOpen = Resources.Load("THSGUIEx/HeroWnd/NotExpand");
        // The 24 values of j are 4 rows times 6 columns, and i steps across in blocks of 6
        // columns. The global column is k = i*6 + j%6 and the row is j/6.
        for (int j = 0; j < 24; j++)
        {
            HeroSet FullHero = null;
            HeroSet EmptyHero = null;
            HeroSet NotOpenHero = null;
            for (int i = 0, Index = 0; ; i++)
            {                
                // Each page is 5 columns by 4 rows, filled row by row. Example: j = 7 (row 1), i =
                // 2 gives k = 13, so Index = 13/5*20 + 1*5 + 13%5 = 40 + 5 + 3 = 48. Index only
                // grows with i, so the first one past the last page ends this column's loop.
                Index = (i * 6 + (j % 6)) / 5 * 20 + (j / 6) * 5 + (i * 6 + (j % 6)) % 5;
                if (Index >= (Page * 20))
                {
                    break;
                }

                // Equals k*140 across and the row times -137 down. For the example above, x = 1820
                // and y = -137.
                Vector3 Center = new Vector3(i * 20 * 7 * 6 + (j % 6) * 7 * 20, (j / 6) * -137, 0);
                
                if (Index < Heros.Count)
                {
                    //FullHeroSetting
                    if (FullHero == null)
                    {
                        // Only the first full cell for each j comes from the prefab and gets
                        // SetData. Later ones are clones given only SetHeroData; DragMainHero
                        // calls SetData once they lie inside the visible bounds.
                        FullHero = (Object.Instantiate(Full) as GameObject).GetComponent<HeroSet>();
                        FullHero.transform.parent = m_MainHeroCommonList.m_Grid;
                        FullHero.transform.localPosition = Center;
                        FullHero.m_FilterFunc = new HeroSet.Filter(HeroSetFilter);
                        FullHero.SetData(Heros[Index]);
                    }
                    else
                    {
                        FullHero = FullHero.Clone();
                        FullHero.m_FilterFunc = new HeroSet.Filter(HeroSetFilter);
                        FullHero.SetHeroData(Heros[Index]);
                    }
                    FullHero.Center = Center;
                    FullHero.m_ClickFunc = new HeroSet.Click(HeroClick);
                    FullHero.m_PressFunc = new HeroSet.Press(DetailOpen);
                    FullHero.m_DragFunc = new HeroSet.Drag(m_MainHeroCommonList.Drag);
                    FullHero.m_ReleaseFunc = new HeroSet.Release(m_MainHeroCommonList.Release);
                    FullHero.m_PressWaitTime = m_PressWaitTime;
                    m_MainHeros.Add(Index, FullHero);
                }
                else if(Index < GData.PlayerParams.m_nHeroLimit)
                {
                    //EmptyHeroSetting
                    if (EmptyHero == null)
                    {
                        EmptyHero = (Object.Instantiate(Empty) as GameObject).GetComponent<HeroSet>();
                        EmptyHero.transform.parent = m_MainHeroCommonList.m_Grid;
                        EmptyHero.transform.localPosition = Center;
                    }
                    else
                    {
                        EmptyHero = EmptyHero.Clone();
                    }
                    EmptyHero.Center = Center;
                    EmptyHero.m_DragFunc = new HeroSet.Drag(m_MainHeroCommonList.Drag);
                    EmptyHero.m_ReleaseFunc = new HeroSet.Release(m_MainHeroCommonList.Release);
                }
                else
                {
                    //NotOpenHeroSetting
                    if (NotOpenHero == null)
                    {
                        NotOpenHero = (Object.Instantiate(NotOpen) as GameObject).GetComponent<HeroSet>();
                        NotOpenHero.transform.parent = m_MainHeroCommonList.m_Grid;
                        NotOpenHero.transform.localPosition = Center;
                    }
                    else
                    {
                        NotOpenHero = NotOpenHero.Clone();
                    }
                    NotOpenHero.Center = Center;
                    NotOpenHero.m_DragFunc = new HeroSet.Drag(m_MainHeroCommonList.Drag);
                    NotOpenHero.m_ReleaseFunc = new HeroSet.Release(m_MainHeroCommonList.Release);
                }
            }//----------
        }//------
        //刪除CommonList多餘的按鈕控制項
        UIButtonOffset[] OffSets = m_MainHeroCommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true);
        // Strips every UIButtonOffset component under the grid, including those that came with the
        // prefabs and clones above.
        for (int i = 0; i < OffSets.Length; i++)
        {
            Destroy(OffSets[i]);
        }
        // Runs the culling pass once straight away, so the first frame already shows the right
        // cells enabled.
        DragMainHero();
	}

    //Hero與主選單互動--------------------
    private void HeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        m_HeroMsgControl.SetData(Hero);
        // The panel's enter action goes to IntoCombine, and its detail action to the
        // single-argument DetailOpen.
        m_HeroMsgControl.m_Eneter = new HeroMsgControl.MsgEnter(IntoCombine);
        m_HeroMsgControl.m_Close = new HeroMsgControl.MsgClose(HeroMsgClose);
        m_HeroMsgControl.m_Detail = new HeroMsgControl.MsgDetail(DetailOpen);
        m_HeroMsgControl.gameObject.SetActive(true);
    }

    #region [配合  "強化   丹藥"  鎖定食材]
    /// 當強化or丹藥Wnd開啟時 相關的食材 會被鎖定 無法選取
    private bool HeroSetFilter(DB_HERO_DATA HeroData, HeroSet Hero)
    {
        // Matches on uniqID, so another object for the same hero still counts as a food.
        int Index = m_Foods.FindIndex(x =>
        {
            return x.uniqID == HeroData.uniqID;
        });

        if(Index >= 0)
        {
            Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(467u).pString;
            return true;
            
        }
        else
        {
            Hero.m_MarkMsg.text = string.Empty;
            return false;
        }
    }
    #endregion


    private void HeroMsgClose()
	{
		m_HeroMsgControl.gameObject.SetActive(false);
	}

	#region [英雄詳情]
    /// <summary>
    /// MainWnd 開啟版本
    /// 配合MainScreenControll 設定 NextWnd  && NextAction
    /// </summary>
    /// <param name="Hero"></param>
    private void DetailOpen(DB_HERO_DATA Hero, HeroSet NowHero)
    {     
        // Remembering the pressed cell lets DetailClose clear its m_IsDetail flag and re-enable
        // its event box.
        m_NowHeroDetail = NowHero;
        HeroDetail Detail = HeroDetail.Create();
        Detail.m_Action.SetActive(false);
        Detail.m_ActionSD.SetActive(false);
        Detail.m_LockBtn.SetActive(false);
        Detail.m_CombineBtn.SetActive(false);
        Detail.m_DetailLeftBtn.SetActive(false);
        Detail.m_DetailRightBtn.SetActive(false);
        Detail.m_Momo.SetActive(false);
		Detail.m_IsShare = false;
        Detail.m_IsOpenPoint = false;
        Detail.m_DragBox.enabled = false;
        // The side buttons are hidden above before these fields are cleared; in the reverse order
        // those SetActive calls would have nothing to act on.
        Detail.m_DetailLeftBtn = null;
        Detail.m_DetailRightBtn = null;
		Detail.m_HeroData = Hero;
		Detail.m_Close = new HeroDetail.CloseEvent(DetailClose);
        Detail.transform.parent = this.transform.parent;

        m_MainScreenControll.m_NextWnd = Detail;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        // The detail window is passed to MainScreenControll as its next window and loaded at once,
        // without leaving this window.
        m_MainScreenControll.NextStep();
    }
    /// <summary>
    /// HerolistWnd 開啟版本
    /// </summary>
    /// <param name="Hero"></param>
    private void DetailOpen(DB_HERO_DATA Hero)
    {
        HeroDetail Detail = HeroDetail.Create();
        Detail.m_Action.SetActive(false);
        Detail.m_ActionSD.SetActive(false);
        Detail.m_LockBtn.SetActive(false);
        Detail.m_CombineBtn.SetActive(false);
        Detail.m_DetailLeftBtn.SetActive(false);
        Detail.m_DetailRightBtn.SetActive(false);
        Detail.m_Momo.SetActive(false);
        Detail.m_IsShare = false;
        Detail.m_IsOpenPoint = false;
        Detail.m_DragBox.enabled = false;
        Detail.m_DetailLeftBtn = null;
        Detail.m_DetailRightBtn = null;
        Detail.m_HeroData = Hero;
        Detail.m_Close = new HeroDetail.CloseEvent(DetailClose);
        Detail.transform.parent = this.transform.parent;

        m_MainScreenControll.m_NextWnd = Detail;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// 英雄詳情使用的關閉事件
    /// </summary>
    private void DetailClose()
	{
        if (m_NowHeroDetail != null)
        {
            m_NowHeroDetail.m_IsDetail = false;
            if (m_NowHeroDetail.m_EventBox != null)
            {
                m_NowHeroDetail.m_EventBox.enabled = true;
            }
        }
	}
	#endregion


	#region [預覽組合]
	private void IntoCombine(DB_HERO_DATA Hero)
	{        
		HeroMsgClose();
		m_SelectHero = Hero;
        // The combine window is made inactive and only queued here. NextStep is not called,
        // because WndLeave calls it after the slide-out finishes.
        HeroCombineMain Main = HeroCombineMain.Create();
		if(m_NowType == TYPE.ITEM)
		{
			Main.m_NowType = HeroCombineMain.TYPE.ITEM;
			Main.m_Item = m_Item;
		}
        Main.transform.parent = this.transform.parent;
        Main.gameObject.SetActive(false);
        
        m_MainScreenControll.m_NextWnd = Main;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
	}
	#endregion

	#region [Order排善列表]
	private void OrderOpen()
	{
        Order Sort = Order.Create();
        Sort.m_OrderTarget = Order.OrderTarget.HERO;
        // Unlike the detail and combine windows, the order window is parented under this window
        // rather than its parent.
        Sort.transform.parent = this.transform;

        m_MainScreenControll.m_NextWnd = Sort;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
	}
	#endregion


	#region [Wnd 開啟 切換 更新]
    private void HeroUpdate()
    {
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();

        List<DB_HERO_DATA> Heros = Filter(GData.PlayerParams.GetHeroList());
        // Cells are refreshed in place only when the filtered count still matches the built cell
        // count. Otherwise nothing is redrawn until Load runs again.
        if (Heros.Count == m_MainHeros.Count)
        {
            for (int i = 0; i < Heros.Count; i++)
            {
                // Visible cells get SetData; culled ones get only SetHeroData, matching how Load
                // and DragMainHero treat them.
                if (m_MainHeros.Values[i].enabled)
                {
                    m_MainHeros.Values[i].SetData(Heros[i]);
                }
                else
                {
                    m_MainHeros.Values[i].SetHeroData(Heros[i]);
                }
            }
        }
    }
    #endregion

    private List<DB_HERO_DATA> Filter(List<DB_HERO_DATA> Heros)
    {
        List<DB_HERO_DATA> TempHeros = new List<DB_HERO_DATA>();
        // In ITEM mode with an item type other than 20 or 19, the result is empty, so Load builds
        // only empty and not-expanded cells.
        if (m_NowType == TYPE.ITEM)
        {
            if (m_Item.ItemData.cType == 20)
            {
                foreach(DB_HERO_DATA Hero in Heros)
                {
                    // A hero is kept only if its magic group has an entry at one level above its
                    // current one.
                    _MAGICDATA_ Magic = _MAGICDATA_.GetMagicGroupLevel(Hero.MagicData.uGroup, (byte)(Hero.MagicData.cLevel + 1));
                    if (Magic != null)//真氣已達最高 無法再吃真氣丹
                    {
                        TempHeros.Add(Hero);                       
                    }
                }
            }

            if(m_Item.ItemData.cType == 19)
            {
                foreach (DB_HERO_DATA Hero in Heros)
                {
                    if (Hero.level < Hero.GetLevelLimit())//等級已達最大值
                    {
                        TempHeros.Add(Hero);
                    }
                }
            }
        }
        else
        {
            // Returns the same list object that was passed in, not a copy.
            TempHeros = Heros;
        }
        return TempHeros;
    }

    #region [動畫播放]
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);
        float StartTime = Time.time;
        // Linear slide over m_MoveSpeed seconds: the off-screen offset is scaled by 1 - Factor.
        // Example: with m_MoveSpeed 0.5, at 0.25 s Factor is 0.5, so the title sits 375 units left
        // of its start.
        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;
            m_MainHeroTitle.transform.position = m_MainHeroTitleStartPos + (TitleMoveDis * (1 - Factor));
            m_MainHeroCommonList.gameObject.transform.position = m_MainHeroMenuStartPos + (MenuMoveDis * (1 - Factor));
            yield return new WaitForEndOfFrame();
        }

        // The final positions are set exactly, because the loop stops before Factor reaches 1. The
        // global lock is released only after that.
        m_MainHeroTitle.transform.position = m_MainHeroTitleStartPos;
        m_MainHeroCommonList.gameObject.transform.position = m_MainHeroMenuStartPos;

        MainScreenControll.g_Lock = false;
    }

    IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);
        float StartTime = Time.time;
        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;
            // Mirror of WndOpen: the offset grows from zero to the full 750 units.
            m_MainHeroTitle.transform.position = m_MainHeroTitleStartPos + (TitleMoveDis * Factor);
            m_MainHeroCommonList.gameObject.transform.position = m_MainHeroMenuStartPos + (MenuMoveDis * Factor);
            yield return new WaitForEndOfFrame();
        }

        m_MainHeroTitle.transform.position = m_MainHeroTitleStartPos + TitleMoveDis;
        m_MainHeroCommonList.gameObject.transform.position = m_MainHeroMenuStartPos + MenuMoveDis;

        m_MainHeroTitle.SetActive(false);
        m_MainHeroCommonList.gameObject.SetActive(false);
        m_MainHeroMsg.SetActive(false);

        // After hiding, the objects are moved back to their start positions, so a later Init saves
        // the right starting points.
        m_MainHeroTitle.transform.position = m_MainHeroTitleStartPos;
        m_MainHeroCommonList.gameObject.transform.position = m_MainHeroMenuStartPos;

        // Moves MainScreenControll on to whatever IntoCombine or another caller queued as the next
        // window.
        m_MainScreenControll.NextStep();
    }
    #endregion
}
