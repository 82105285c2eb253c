/*
 * A Unity window for choosing up to MAX_FOOD_LIMIT heroes to feed into the hero held in
 * HeroCombineControl.m_SelectHero. Open moves the panels off-screen, rebuilds a paged grid of
 * hero, empty and not-expanded slots in FoodLoad, and slides the panels back in with WndOpen. Slot
 * clicks add or remove heroes in m_SelectHeros, renumber the picks and recompute cost and
 * experience through CalData. FoodEnter copies the picks back into HeroCombineControl.m_Foods.
 * LateUpdate enables only the slots near the visible part of the scrolling list.
 */
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class HeroCombineSelect : BaseWnd
{
    public static string m_Path = "THSGUIEx/HeroWnd/02_2HeroCombineFood";

    public GameObject m_FoodHeroTitle;
    public GameObject m_FoodHeroMsg;
    public CommonList m_FoodHeroCommonList;
    public UILabel m_FoodNeedMoney;
    public UILabel m_FoodGetExp;
    public UILabel m_TotalHeroNumbers;

    public UILabel m_OrderLabel;

    /// <summary>
    /// Copied onto each hero slot, together with DetailOpen as that slot's press callback.
    /// </summary>
    public float m_PressWaitTime = 0.5f;

    /// <summary>
    /// Keyed by the slot's index into the sorted hero list. Only real hero slots are stored, so the
    /// keys run 0..Count-1 and FoodHeroUpdate can read Values[i] and [i] as the same slot.
    /// </summary>
    private SortedList<int, HeroSet> m_FoodHeros = new SortedList<int, HeroSet>();
    /// <summary>
    /// Selection order; a hero's list index + 1 is the number its slot shows. FoodHeroClick keeps
    /// this true when picks are removed.
    /// </summary>
    private List<DB_HERO_DATA> m_SelectHeros = new List<DB_HERO_DATA>();
    private int MAX_FOOD_LIMIT = 10;
    /// <summary>
    /// On-screen positions recorded by Init; both slide coroutines move relative to these.
    /// </summary>
    private Vector3 m_FoodHeroTitleStartPos;
    private Vector3 m_FoodHeroMenuStartPos;
    
    /// <summary>
    /// The slot whose detail window is open, so DetailClose can re-enable its input.
    /// </summary>
    private HeroSet m_NowHeroDetail;
    
    private Material m_GrayMat;

    void DragFoodHero()
    {
        // The clip rectangle (center x,y and size z,w) is moved into grid-local space and padded
        // by 66 on every side. Example: center 0, width 840, grid at x -840 gives MinX 354 and
        // MaxX 1326.
        float MinX = m_FoodHeroCommonList.m_ListPanel.clipRange.x - m_FoodHeroCommonList.m_ListPanel.clipRange.z / 2
            - m_FoodHeroCommonList.m_Grid.transform.localPosition.x - 66;
        float MaxX = m_FoodHeroCommonList.m_ListPanel.clipRange.x + m_FoodHeroCommonList.m_ListPanel.clipRange.z / 2
            - m_FoodHeroCommonList.m_Grid.transform.localPosition.x + 66;
        float MinY = m_FoodHeroCommonList.m_ListPanel.clipRange.y - m_FoodHeroCommonList.m_ListPanel.clipRange.w / 2
            - m_FoodHeroCommonList.m_Grid.transform.localPosition.y - 66;
        float MaxY = m_FoodHeroCommonList.m_ListPanel.clipRange.y + m_FoodHeroCommonList.m_ListPanel.clipRange.w / 2
            - m_FoodHeroCommonList.m_Grid.transform.localPosition.y + 66;

        HeroSet[] Heros = m_FoodHeroCommonList.m_Grid.GetComponentsInChildren<HeroSet>(true);
        foreach (HeroSet Hero in Heros)
        {
            // Slots outside the padded rectangle are disabled, so they skip the refresh below
            // until scrolled near view.
            Hero.enabled = (Hero.Center.x >= MinX && Hero.Center.x <= MaxX &&
                            Hero.Center.y >= MinY && Hero.Center.y <= MaxY);

            if (Hero.enabled)
            {
                Hero.SetData(Hero.m_HeroData);
                // Snaps the slot back onto its grid cell.
                Hero.transform.localPosition = Hero.Center;

                Hero.SetSelect();
            }
        }
        m_FoodHeroCommonList.m_ListPanel.Refresh();
    }

    void LateUpdate()
    {
        // Runs after other updates each frame, and only while the list is active and the panel's
        // CheckVisibility is set.
        if (m_FoodHeroCommonList.gameObject.activeInHierarchy)
            if (m_FoodHeroCommonList.m_ListPanel.CheckVisibility)
            {
                DragFoodHero();
            }
    }

    public static HeroCombineSelect Create()
    {
        // The caller must still call Open; Create only instantiates and records m_Instance.
        var pInstance = Instantiate(Resources.Load(m_Path)) as GameObject;
        var pScript = pInstance.GetComponent<HeroCombineSelect>();
        pScript.m_Instance = pInstance.gameObject;
        return pScript;
    }

    protected override void Init()
    {
        // Positions are recorded before the offset is applied; WndOpen animates back to exactly
        // these values.
        m_FoodHeroTitleStartPos = m_FoodHeroTitle.transform.position;
        m_FoodHeroMenuStartPos = m_FoodHeroCommonList.gameObject.transform.position;
        m_FoodHeroTitle.transform.position += new Vector3(-750f, 0, 0);
        m_FoodHeroCommonList.gameObject.transform.position += new Vector3(750f, 0f, 0);
        m_FoodHeroTitle.SetActive(true);
        m_FoodHeroCommonList.gameObject.SetActive(true);
        m_FoodHeroMsg.SetActive(true);
    }

    public override void Resume()
    {
        // No window yet builds a fresh one. A window whose title WndLeave deactivated is reopened.
        // A visible window only refreshes its slots and releases the global lock.
        if (m_Instance == null)
        {
            var Wnd = Create();
            Wnd.Open();
        }
        else if (m_Instance != null && !m_FoodHeroTitle.activeSelf)
            Open();
        else
        {
            FoodHeroUpdate();
            MainScreenControll.g_Lock = false;
        }
    }

    public override void Open()
    {
        // Init must come first so the start positions are taken before any animation.
        Init();
        FoodLoad();
        // Resets the remembered drag position so the list reopens at its start position.
        m_FoodHeroCommonList.DragPanelRecordPos = m_FoodHeroCommonList.PanelStartPosition;
        m_FoodHeroCommonList.checkPageBtn();

        // Runs after FoodLoad, because it reads m_SelectHeros as rebuilt from m_Foods.
        CalData();

        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        // The coroutine calls NextStep once the panels are off-screen.
        StartCoroutine(WndLeave());
    }

    public void FoodLoad()
    {
        m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
        m_FoodHeros.Clear();
        m_SelectHeros.Clear();

        var Heros = new List<DB_HERO_DATA>();
        List<DB_HERO_DATA> FilterHeros = FoodFilter(GData.PlayerParams.GetHeroList());
        var tempHeros = new List<DB_HERO_DATA>();
        foreach (var v in FilterHeros)
        {
            // Busy, locked or target heroes go first, then all other heroes, each group keeping
            // its filtered order.
            if (v.IsOrganize() || v.IsExplore() || v.uniqID == HeroCombineControl.m_SelectHero.uniqID || v.IsLock())
                Heros.Add(v);
            else
                tempHeros.Add(v);
        }
        Heros.AddRange(tempHeros);

        //頁數
        int TotalHeroRaws = Heros.Count > GData.PlayerParams.m_nHeroLimit
                        ? Heros.Count
                        : GData.PlayerParams.m_nHeroLimit;
        // Page count is the larger of hero count and hero limit, rounded up to 20-slot pages; zero
        // still gives one page. Example: 45 heroes with limit 40 gives 45/20+1 = 3 pages, while
        // exactly 40 gives 2.
        if (TotalHeroRaws % 20 != 0 || TotalHeroRaws == 0)
            TotalHeroRaws = TotalHeroRaws / 20 + 1;
        else TotalHeroRaws = TotalHeroRaws / 20;

        m_FoodHeroCommonList.LoadData(TotalHeroRaws);

        var pHero = Resources.Load("THSGUIEx/HeroWnd/Hero");
        var pNullHero = Resources.Load("THSGUIEx/HeroWnd/NullHero");
        var pNotExpand = Resources.Load("THSGUIEx/HeroWnd/NotExpand");
        var ChoiceHeros = new SortedList<int, DB_HERO_DATA>();

        // The 24 cells of one page (6 columns by 4 rows). For each cell, the first slot is
        // instantiated and the same cell on later pages is cloned from it.
        for (int i = 0; i < 24; i++)
        {
            HeroSet Hero = null, NullHero = null, NotExpand = null;
            for (int page = 0; ; page++)
            {
                // Global column c = page*6 + i%6 falls in block c/5 of 20 heroes laid out as 5
                // columns by 4 rows. Index = block*20 + row*5 + c%5. Example: page 1, cell 0 gives
                // c = 6, so 20 + 0 + 1 = 21.
                int nHeroCount = (((page * 6 + i % 6) / 5) * 20) + (i / 6) * 5 + ((page * 6 + i % 6) % 5);

                // The index grows with page, so the first index past all pages ends this cell's
                // loop.
                if (nHeroCount >= TotalHeroRaws * 20)
                    break;

                // 140 per column and 840 per page (six columns) keep x continuous across pages;
                // rows step 137 down.
                var pos = new Vector3(page * 840f + (i % 6) * 140f, (i / 6) * -137f, 0);
                // Indices inside the hero list get hero slots, those below the hero limit get
                // empty slots, and the rest get not-expanded slots.
                if (nHeroCount < Heros.Count)
                {
                    if (Hero == null)
                    {
                        Hero = (Instantiate(pHero) as GameObject).GetComponent<HeroSet>();
                        Hero.transform.parent = m_FoodHeroCommonList.m_Grid;
                        Hero.transform.localPosition = pos;
                        Hero.m_FilterFunc = FoodHeroSetFilter;
                        Hero.SetData(Heros[nHeroCount]);
                    }
                    else
                    {
                        Hero = Hero.Clone();
                        Hero.m_FilterFunc = FoodHeroSetFilter;
                        Hero.SetHeroData(Heros[nHeroCount]);
                    }
                    // Center is the resting cell that DragFoodHero tests for visibility and snaps
                    // back to.
                    Hero.Center = pos;
                    Hero.m_ClickFunc = FoodHeroClick;
                    Hero.m_PressFunc = DetailOpen;
                    Hero.m_DragFunc = m_FoodHeroCommonList.Drag;
                    Hero.m_ReleaseFunc = m_FoodHeroCommonList.Release;
                    Hero.m_PressWaitTime = m_PressWaitTime;

                    // Restores earlier picks. The position in m_Foods becomes the shown number,
                    // and ChoiceHeros is keyed by it so m_SelectHeros is rebuilt in m_Foods order.
                    int ChoiceIndex = HeroCombineControl.m_Foods.FindIndex(x => x.uniqID == Heros[nHeroCount].uniqID);
                    if (ChoiceIndex >= 0)
                    {
                        Hero.SetSelect(true, ChoiceIndex + 1);
                        ChoiceHeros.Add(ChoiceIndex, Heros[nHeroCount]);
                    }

                    // Marks are applied here only when the stored picks already reach the limit.
                    if (HeroCombineControl.m_Foods.Count >= MAX_FOOD_LIMIT)
                        Hero.SetMark(HeroCombineControl.m_Foods.Count, MAX_FOOD_LIMIT);

                    m_FoodHeros.Add(nHeroCount, Hero);
                }
                else if (nHeroCount < GData.PlayerParams.m_nHeroLimit)
                {
                    if (NullHero == null)
                    {
                        NullHero = (Instantiate(pNullHero) as GameObject).GetComponent<HeroSet>();
                        NullHero.transform.parent = m_FoodHeroCommonList.m_Grid;
                        NullHero.transform.localPosition = pos;
                    }
                    else
                        NullHero = NullHero.Clone();
                    NullHero.Center = pos;
                    NullHero.m_DragFunc = m_FoodHeroCommonList.Drag;
                    NullHero.m_ReleaseFunc = m_FoodHeroCommonList.Release;
                }
                else
                {
                    if (NotExpand == null)
                    {
                        NotExpand = (Instantiate(pNotExpand) as GameObject).GetComponent<HeroSet>();
                        NotExpand.transform.parent = m_FoodHeroCommonList.m_Grid;
                        NotExpand.transform.localPosition = pos;
                    }
                    else
                        NotExpand = NotExpand.Clone();
                    NotExpand.Center = pos;
                    NotExpand.m_DragFunc = m_FoodHeroCommonList.Drag;
                    NotExpand.m_ReleaseFunc = m_FoodHeroCommonList.Release;
                }
            }
        }

        // Strips every UIButtonOffset under the grid, inactive slots included.
        var BtnOffs = m_FoodHeroCommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true);
        foreach (var BtnOff in BtnOffs)
            Destroy(BtnOff);

        foreach (var ChoiceHero in ChoiceHeros.Values)
        {
            m_SelectHeros.Add(ChoiceHero);
        }

        // Sets the initial enabled state of every slot for the starting scroll position.
        DragFoodHero();
    }

    private bool FoodHeroSetFilter(DB_HERO_DATA HeroData, HeroSet Hero)
    {
        // Organized, locked and exploring heroes get a mark message from the string table and
        // return true.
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
        // An already picked slot returns false and keeps its current message.
        if (Hero.m_SelectNumber > 0)
            return false;

        Hero.m_MarkMsg.text = string.Empty;
        // All other slots clear their message and return true only when the picks are full.
        return m_SelectHeros.Count >= MAX_FOOD_LIMIT;
    }

    private void FoodHeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // Removing pick n shifts every higher number down by one. Example: A=1, B=2, C=3; clicking
        // B removes index 1 and C becomes 2.
        if (NowHero.m_SelectNumber > 0)
        {
            int ChoiceIndex = NowHero.m_SelectNumber;
            m_SelectHeros.RemoveAt(NowHero.m_SelectNumber - 1);
            NowHero.SetSelect(false, 0);
            foreach (var FoodHero in m_FoodHeros.Values)
                if (FoodHero.m_SelectNumber > ChoiceIndex)
                    FoodHero.SetSelect(true, FoodHero.m_SelectNumber - 1);
        }
        else if (m_SelectHeros.Count < MAX_FOOD_LIMIT)
        {
            int ChoiceIndex = m_SelectHeros.Count + 1;
            m_SelectHeros.Add(Hero);
            NowHero.SetSelect(true, ChoiceIndex);
        }

        foreach (var FoodHero in m_FoodHeros.Values)
        {
            FoodHero.SetMark(m_SelectHeros.Count, MAX_FOOD_LIMIT);
        }
        CalData();
    }

    //計算
    private void CalData()
    {
        // Shows owned heroes against the hero limit. The cost comes from the target hero and the
        // pick count; experience is the long sum of each pick's value for the target's type.
        m_TotalHeroNumbers.text = GData.PlayerParams.m_Heros.Count + "/" + GData.PlayerParams.m_nHeroLimit;

        var NeedMoney = HeroCombineControl.m_SelectHero.GetNeedMoney(m_SelectHeros.Count);

        long Exp = 0;
        foreach (var Hero in m_SelectHeros)
        {
            Exp += Hero.GetCombineExp(HeroCombineControl.m_SelectHero.type);
        }
        m_FoodNeedMoney.text = NeedMoney.ToString();
        m_FoodGetExp.text = Exp.ToString();
    }

    private void FoodEnter()
    {
        // Picks reach HeroCombineControl only here, in selection order; leaving by other paths
        // keeps the earlier m_Foods.
        HeroCombineControl.m_Foods.Clear();
        foreach (var FoodHero in m_SelectHeros)
            HeroCombineControl.m_Foods.Add(FoodHero);
        Back();
    }

    private void Clear()
    {
        // Marks use the now-zero count, which resets every slot's mark.
        m_SelectHeros.Clear();
        foreach (var Food in m_FoodHeros.Values)
        {
            Food.SetSelect(false, 0);
            Food.SetMark(m_SelectHeros.Count, MAX_FOOD_LIMIT);
        }
        CalData();
    }

    private void FoodOrderOpen()
    {
        // The sort window is parented under this one and loaded through MainScreenControll. On
        // return, Resume calls FoodHeroUpdate, which re-reads the sort label and hero order.
        var NextWnd = Order.Create();
        NextWnd.m_OrderTarget = Order.OrderTarget.HERO;
        NextWnd.transform.parent = transform;

        m_MainScreenControll.m_NextWnd = NextWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    private void FoodHeroUpdate()
    {
        m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();

        // Builds the same ordering as FoodLoad.
        List<DB_HERO_DATA> Heros = new List<DB_HERO_DATA>();
        List<DB_HERO_DATA> FilterHeros = FoodFilter(GData.PlayerParams.GetHeroList());
        var tempHeros = new List<DB_HERO_DATA>();
        foreach (var v in FilterHeros)
        {
            if (v.IsOrganize() || v.IsExplore() || v.uniqID == HeroCombineControl.m_SelectHero.uniqID || v.IsLock())
                Heros.Add(v);
            else
                tempHeros.Add(v);
        }
        Heros.AddRange(tempHeros);

        // Slots are rewritten only when the hero count is unchanged; otherwise nothing here
        // changes.
        if (Heros.Count == m_FoodHeros.Count)
            //數量未改變則無須重刷
            for (int i = 0; i < Heros.Count; i++)
            {
                // Enabled slots get a full SetData; disabled ones only get their data, as
                // DragFoodHero refreshes them on entering view.
                if (m_FoodHeros.Values[i].enabled)
                    m_FoodHeros.Values[i].SetData(Heros[i]);
                else
                    m_FoodHeros.Values[i].SetHeroData(Heros[i]);

                // Picks are matched by uniqID, so a selection follows its hero to the slot the new
                // order puts it in.
                int ChoiceNumber = m_SelectHeros.FindIndex(x => x.uniqID == Heros[i].uniqID);
                if (ChoiceNumber >= 0)
                {
                    m_FoodHeros[i].SetSelect(true, ChoiceNumber + 1);
                    m_FoodHeros[i].SetMark(HeroCombineControl.m_Foods.Count, MAX_FOOD_LIMIT);
                }
                else
                {
                    m_FoodHeros[i].SetSelect(false, 0);
                    m_FoodHeros[i].SetMark(HeroCombineControl.m_Foods.Count, MAX_FOOD_LIMIT);
                }
            }
    }

    private List<DB_HERO_DATA> FoodFilter(List<DB_HERO_DATA> Heros)
    {
        // Drops the target hero and keeps the others in their original order in a new list.
        var PassHeros = new List<DB_HERO_DATA>();
        foreach (var Hero in Heros)
        {
            if (Hero.uniqID != HeroCombineControl.m_SelectHero.uniqID)
                PassHeros.Add(Hero);
        }
        return PassHeros;
    }

    //Detail
    private void DetailOpen(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // Hides the detail window's action and navigation controls. Its left and right buttons are
        // deactivated before the references are cleared.
        m_NowHeroDetail = NowHero;

        var NextWnd = HeroDetail.Create();
        NextWnd.m_Action.SetActive(false);
        NextWnd.m_ActionSD.SetActive(false);
        NextWnd.m_LockBtn.SetActive(false);
        NextWnd.m_CombineBtn.SetActive(false);
        NextWnd.m_DetailLeftBtn.SetActive(false);
        NextWnd.m_DetailRightBtn.SetActive(false);
        NextWnd.m_Momo.SetActive(false);
        NextWnd.m_IsShare = false;
        NextWnd.m_IsOpenPoint = false;
        NextWnd.m_DragBox.enabled = false;

        NextWnd.m_DetailLeftBtn = null;
        NextWnd.m_DetailRightBtn = null;

        NextWnd.m_HeroData = Hero;
        NextWnd.m_Close = DetailClose;
        // Parented beside this window, not under it, and loaded through MainScreenControll.
        NextWnd.transform.parent = transform.parent;
        m_MainScreenControll.m_NextWnd = NextWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    private void DetailClose()
    {
        if (m_NowHeroDetail != null)
        {
            // Clears the slot's detail flag and re-enables its event box, if one is set.
            m_NowHeroDetail.m_IsDetail = false;
            if (m_NowHeroDetail.m_EventBox != null)
                m_NowHeroDetail.m_EventBox.enabled = true;
        }
    }

    void OnDestroy()
    {
        if (m_GrayMat != null)
            Destroy(m_GrayMat);
    }

    void OnTimeout()
    {
        // Releases the global input lock.
        MainScreenControll.g_Lock = false;
    }

    //協程
    IEnumerator<WaitForEndOfFrame> WndOpen()
    {
        // Slides the title in from 750 left and the list from 750 right, linearly over m_MoveSpeed
        // seconds. Example: with m_MoveSpeed 0.4, at 0.1 s Factor is 0.25 and the title sits 562.5
        // left.
        var TitleMoveDis = new Vector3(-750f, 0f ,0f);
        var MenuMoveDis = new Vector3(750f, 0f, 0f);
        var StartTime = Time.time;

        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;
            m_FoodHeroTitle.transform.position = m_FoodHeroTitleStartPos + TitleMoveDis * (1 - Factor);
            m_FoodHeroCommonList.gameObject.transform.position = m_FoodHeroMenuStartPos + MenuMoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }

        // The loop can end short of Factor 1, so both panels are snapped exactly.
        m_FoodHeroTitle.transform.position = m_FoodHeroTitleStartPos;
        m_FoodHeroCommonList.gameObject.transform.position = m_FoodHeroMenuStartPos;

        MainScreenControll.g_Lock = false;
    }

    IEnumerator<WaitForEndOfFrame> WndLeave()
    {
        // Mirrors WndOpen, sliding from the recorded positions to 750 units out.
        var TitleMoveDis = new Vector3(-750f, 0f, 0f);
        var MenuMoveDis = new Vector3(750f, 0f, 0f);
        var StartTime = Time.time;

        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;
            m_FoodHeroTitle.transform.position = m_FoodHeroTitleStartPos + TitleMoveDis * Factor;
            m_FoodHeroCommonList.gameObject.transform.position = m_FoodHeroMenuStartPos + MenuMoveDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        m_FoodHeroTitle.transform.position = m_FoodHeroTitleStartPos + TitleMoveDis;
        m_FoodHeroCommonList.gameObject.transform.position = m_FoodHeroMenuStartPos + MenuMoveDis;

        // Puts the panels back on their recorded positions before hiding them. The next Open's
        // Init records the current positions, so they must be on-screen then.
        m_FoodHeroTitle.transform.position = m_FoodHeroTitleStartPos;
        m_FoodHeroCommonList.gameObject.transform.position = m_FoodHeroMenuStartPos;

        m_FoodHeroTitle.SetActive(false);
        m_FoodHeroCommonList.gameObject.SetActive(false);
        m_FoodHeroMsg.SetActive(false);

        // Hands control back to MainScreenControll after the panels are hidden.
        m_MainScreenControll.NextStep();
    }
}
