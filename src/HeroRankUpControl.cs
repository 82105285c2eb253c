/*
 * Builds and runs a scrolling hero-selection window for rank-ups. Open runs Init, which records
 * the start positions and parks the title and list off-screen. It then runs Load, which fills the
 * list grid with hero, empty-slot and expand tiles, and starts WndOpen to slide them back in. Each
 * LateUpdate, DragMainHero enables only tiles near the visible clip area. Tapping a tile opens the
 * message panel, whose enter callback queues the rank-up window and runs Leave. WndLeave's final
 * NextStep hands control to that window. MainScreenControll.g_Lock is released at the end of the
 * opening slide and on a plain refresh.
 */
using System;
using System.Collections;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class HeroRankUpControl : BaseWnd
{
    /// <summary>
    /// Resources path of the window prefab that Create instantiates.
    /// </summary>
    public static string m_Path = "THSGUIEx/HeroWnd/03_HeroRankUp";
    public GameObject m_Title;
    public GameObject m_Msg;

    public UILabel m_OrderLabel;

    public CommonList m_CommonList;
    public HeroMsgControl m_HeroMsgControl;
    /// <summary>
    /// Hold time copied into every hero tile in Load before its press callback (DetailOpen) fires.
    /// </summary>
    public float m_PressWaitTime = 0.5f;

    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;

    /// <summary>
    /// Hero tiles keyed by slot index j from Load; heroes fill slots 0 to count-1 with no gaps,
    /// which HeroUpdate relies on when it reads m_Heros[i].
    /// </summary>
    private SortedList<int, HeroSet> m_Heros = new SortedList<int, HeroSet>();

    /// <summary>
    /// Tile whose detail window is open, so DetailClose can restore its state; null when the detail
    /// came from the message panel.
    /// </summary>
    private HeroSet m_NowHeroDetail;

    /// <summary>
    /// Turns the list panel's clip rectangle (centre x,y and size z,w) into grid-local bounds by
    /// subtracting the grid offset, widened by 66 units on each side. Tiles whose Center lies
    /// inside are enabled, refreshed with SetData and snapped to Center; the rest are disabled.
    /// </summary>
    private void DragMainHero()
    {
        float left = m_CommonList.m_ListPanel.clipRange.x - m_CommonList.m_ListPanel.clipRange.z / 2f - m_CommonList.m_Grid.transform.localPosition.x - 66f;
        float    right = m_CommonList.m_ListPanel.clipRange.x + m_CommonList.m_ListPanel.clipRange.z / 2f - m_CommonList.m_Grid.transform.localPosition.x + 66f;
        float     bottom = m_CommonList.m_ListPanel.clipRange.y - m_CommonList.m_ListPanel.clipRange.w / 2f - m_CommonList.m_Grid.transform.localPosition.y - 66f;
        float    top = m_CommonList.m_ListPanel.clipRange.y + m_CommonList.m_ListPanel.clipRange.w / 2f - m_CommonList.m_Grid.transform.localPosition.y + 66f;
        
        HeroSet[] lists = m_CommonList.m_Grid.GetComponentsInChildren<HeroSet>(true);
        foreach (HeroSet go in lists)
        {
            HeroSet hero = go;

            if (go.Center.x >= left && go.Center.x <= right && go.Center.y >= bottom && go.Center.y <= top)
            {
                hero.enabled = true;
            }
            else
            {
                hero.enabled = false;
            }

            if (hero.enabled)
            {
                hero.SetData(hero.m_HeroData);
                hero.transform.localPosition = hero.Center;
            }
        }

        m_CommonList.m_ListPanel.Refresh();
    }

    private void LateUpdate()
    {
        // Runs every frame while the list is shown and the panel reports CheckVisibility, so tiles
        // come alive as they scroll into the padded area.
        if (m_CommonList.gameObject.activeInHierarchy && m_CommonList.m_ListPanel.CheckVisibility)
        {
            DragMainHero();
        }
    }

    public static HeroRankUpControl Create()
    {
        // m_Instance is set so that Resume can tell the window already exists.
        GameObject tempObj = Object.Instantiate(Resources.Load(m_Path)) as GameObject;
        HeroRankUpControl wnd = tempObj.GetComponent<HeroRankUpControl>();
        wnd.m_Instance = wnd.gameObject;

        return wnd;
    }

    /// <summary>
    /// Must run before WndOpen, which slides from these recorded start positions back from the
    /// 750-unit offsets applied here.
    /// </summary>
    protected override void Init()
    {
        m_TitleStartPos = m_Title.transform.position;
        m_MenuStartPos = m_CommonList.gameObject.transform.position;

        m_Title.transform.position += new Vector3(-750, 0, 0);
        m_CommonList.gameObject.transform.position += new Vector3(750, 0, 0);

        m_Title.SetActive(true);
        m_CommonList.gameObject.SetActive(true);
        m_Msg.SetActive(true);
    }

    /// <summary>
    /// With no instance, a new window is created and opened. If the title is inactive, WndLeave has
    /// finished, so the window is rebuilt through Open. Otherwise only the tile data is refreshed
    /// and the lock is released directly, since no opening slide will release it.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            HeroRankUpControl wnd = Create();
            wnd.Open();
        }
        else
        {
            if (m_Instance != null && !m_Title.activeSelf)
            {
                Open();
            }
            else
            {
                HeroUpdate();
                MainScreenControll.g_Lock = false;
            }
        }
    }

    public override void Open()
    {
        Init();
        Load();

        // Resets the list's recorded drag position to its start before the page buttons are
        // checked.
        m_CommonList.DragPanelRecordPos = m_CommonList.PanelStartPosition;
        m_CommonList.checkPageBtn();
        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    /// <summary>
    /// With the message panel open, Back closes only that panel and leaves the window in place.
    /// </summary>
    public override void Back()
    {
        if (m_HeroMsgControl.gameObject.activeSelf)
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

        m_Heros.Clear();
        List<DB_HERO_DATA> newHeros = Filter(GData.PlayerParams.GetHeroList());

        // Counts 20-slot pages, rounding up, from whichever is larger: the hero count or the hero
        // limit. For example, 45 heroes with a limit of 40 give 3 pages; exactly 40 gives 2; 0
        // still gives 1.
        int listRow = newHeros.Count > GData.PlayerParams.m_nHeroLimit ? newHeros.Count : GData.PlayerParams.m_nHeroLimit;

        if (listRow % 20 != 0 || listRow == 0)
        {
            listRow = listRow / 20 + 1;
        }
        else
        {
            listRow = listRow / 20;
        }

        m_CommonList.LoadData(listRow);

        Object heroResource = Resources.Load("THSGUIEx/HeroWnd/Hero");
        Object nullHeroResource = Resources.Load("THSGUIEx/HeroWnd/NullHero");
        Object expandResource = Resources.Load("THSGUIEx/HeroWnd/NotExpand");

        // r walks one 4-row by 6-column screen block (row r/6, column r%6), and n steps across
        // whole blocks. Each r keeps its own last hero, empty and expand tile so later ones are
        // made with Clone.
        for (int r = 0; r < 24; r++)
        {
            HeroSet hero = null;
            HeroSet nullHero = null;
            HeroSet expandHero = null;

            for (int n = 0; ; n++)
            {
                // Global column c = n*6 + r%6. Each page is 5 columns by 4 rows, so j = (c/5)*20 +
                // row*5 + c%5. For r = 7 and n = 1: c = 7, j = 20 + 5 + 2 = 27, x = 980. For a
                // fixed r, j grows with n, so breaking at the first j past the last page is
                // enough.
                int j = (n * 6 + r % 6) / 5 * 20 + r / 6 * 5 + (n * 6 + r % 6) % 5;

                if (j >= listRow * 20) { break; }

                // x is column c times 140 units, since 840 is six columns; each row drops 137
                // units.
                Vector3 init = new Vector3(n * 840 + (r % 6) * 140, (r / 6) * -137, 0);

                // Slots below the hero count get heroes, slots below the hero limit get empty
                // tiles, and the rest get expand tiles.
                if (j < newHeros.Count)
                {
                    if (hero == null)
                    {
                        hero = (Object.Instantiate(heroResource) as GameObject).GetComponent<HeroSet>();
                        hero.transform.parent = m_CommonList.m_Grid;
                        hero.transform.localPosition = init;
                        hero.m_FilterFunc = HeroSetFilter;
                        hero.m_ClickFilterFunc = HeroSetClickFilter;

                        hero.SetData(newHeros[j]);
                    }
                    else
                    {
                        hero = hero.Clone();
                        hero.m_FilterFunc = HeroSetFilter;
                        hero.m_ClickFilterFunc = HeroSetClickFilter;

                        hero.SetHeroData(newHeros[j]);
                    }

                    hero.Center = init;
                    hero.m_ClickFunc = HeroClick;
                    hero.m_PressFunc = DetailOpen;
                    hero.m_DragFunc = m_CommonList.Drag;
                    hero.m_ReleaseFunc = m_CommonList.Release;
                    hero.m_PressWaitTime = m_PressWaitTime;
                    // Add throws on a duplicate key; each j is produced once, because (row, c)
                    // maps to a distinct slot.
                    m_Heros.Add(j, hero);
                }
                else if (j < GData.PlayerParams.m_nHeroLimit)
                {
                    if (nullHero == null)
                    {
                        nullHero = (Object.Instantiate(nullHeroResource) as GameObject).GetComponent<HeroSet>();
                        nullHero.transform.parent = m_CommonList.m_Grid;
                        nullHero.transform.localPosition = init;
                    }
                    else
                    {
                        nullHero = nullHero.Clone();
                    }

                    nullHero.Center = init;
                    nullHero.m_DragFunc = m_CommonList.Drag;
                    nullHero.m_ReleaseFunc = m_CommonList.Release;
                }
                else
                {
                    if (expandHero == null)
                    {
                        expandHero = (Object.Instantiate(expandResource) as GameObject).GetComponent<HeroSet>();
                        expandHero.transform.parent = m_CommonList.m_Grid;
                        expandHero.transform.localPosition = init;
                    }
                    else
                    {
                        expandHero = expandHero.Clone();
                    }

                    expandHero.Center = init;
                    expandHero.m_DragFunc = m_CommonList.Drag;
                    expandHero.m_ReleaseFunc = m_CommonList.Release;
                }
            }
        }

        // The true argument also reaches inactive tiles, so every UIButtonOffset under the grid is
        // removed.
        foreach (UIButtonOffset offet in m_CommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true))
        {
            Destroy(offet);
        }

        // Runs the visibility pass at once so the first frame already shows enabled tiles.
        DragMainHero();
    }

    /// <summary>
    /// Returns true and shows the string-table text 465 on the tile when the hero is already at or
    /// above its data's maximum rank; otherwise it clears the mark and returns false.
    /// </summary>
    private bool HeroSetFilter(DB_HERO_DATA HeroData, HeroSet Hero)
    {
        if (HeroData.rank >= HeroData.HeroData.cMaxRank)
        {
            Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(465).pString;
            return true;
        }

        Hero.m_MarkMsg.text = string.Empty;
        return false;
    }

    /// <summary>
    /// Returns true when any rank-up requirement is unmet. An item requirement is struck off once
    /// an owned stack holds at least the needed number. Each owned hero strikes off one matching id
    /// from the hero-material list, so an id listed twice needs two such heroes.
    /// </summary>
    private bool HeroSetClickFilter(DB_HERO_DATA HeroData, HeroSet Hero)
    {
        Dictionary<uint, uint> itemMaterial = GetRankUpItemMaterial(HeroData);
        uint temp = 0;
        List<uint> heroMaterial = HeroData.GetRankUpHeroMaterial();

        if (itemMaterial.Count > 0)
        {
            foreach (DB_ITEM_DATA item in GData.PlayerParams.m_Items.Values)
            {
                if (itemMaterial.TryGetValue(item.ItemID, out temp) && item.Num >= temp) { itemMaterial.Remove(item.ItemID); }
                if (itemMaterial.Count == 0) { break; }
            }
        }

        foreach (DB_HERO_DATA hero in GData.PlayerParams.m_Heros.Values)
        {
            if (heroMaterial.Count == 0)
            {
                break;
            }

            if (heroMaterial.Contains(hero.heroID))
            {
                heroMaterial.Remove(hero.heroID);
            }
        }

        if (itemMaterial.Count > 0 || heroMaterial.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Merges the item costs from three rank-up tables: the type row (key 20 + type), the element
    /// row (key 10 + element) and the hero's own row (key heroID). An item already taken from an
    /// earlier table keeps its count. For example, type items [5,7] with counts [2] give {5:2,
    /// 7:1}, and a later element entry for item 5 is ignored.
    /// </summary>
    public Dictionary<uint, uint> GetRankUpItemMaterial(DB_HERO_DATA Hero)
    {
        Dictionary<uint, uint> dic = new Dictionary<uint, uint>();

        if (Hero == null)
        {
            // A null hero yields an empty dictionary rather than an error.
            return dic;
        }

        _RANKUPDATA_ tTypeData = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(20u + Hero.type);
        _RANKUPDATA_ tElementData = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(10u + Hero.element);
        _RANKUPDATA_ tHeroData = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(Hero.heroID);
        uint[] items = new uint[0];
        uint[] num = new uint[0];

        if (tTypeData != null)
        {
            items = tTypeData.GetRankItems(Hero.rank);
            num = tTypeData.GetRankItemsNum(Hero.rank);

            for (int i = 0; i < items.Length; i++)
            {
                if (!dic.ContainsKey(items[i]))
                {
                    if (num.Length > i) { dic.Add(items[i], num[i]); }
                    else { dic.Add(items[i], 1); }
                }
            }
        }

        if (tElementData != null)
        {
            items = tElementData.GetRankItems(Hero.rank);
            num = tElementData.GetRankItemsNum(Hero.rank);

            for (int i = 0; i < items.Length; i++)
            {
                if (!dic.ContainsKey(items[i]))
                {
                    if (num.Length > i) { dic.Add(items[i], num[i]); }
                    else { dic.Add(items[i], 1); }
                }
            }
        }

        if (tHeroData != null)
        {
            items = tHeroData.GetRankItems(Hero.rank);
            num = tHeroData.GetRankItemsNum(Hero.rank);

            for (int i = 0; i < items.Length; i++)
            {
                if (!dic.ContainsKey(items[i]))
                {
                    if (num.Length > i) { dic.Add(items[i], num[i]); }
                    else { dic.Add(items[i], 1); }
                }
            }
        }

        return dic;
    }

    /// <summary>
    /// Fills the message panel for the tapped hero and wires its enter, close and detail callbacks
    /// back into this window.
    /// </summary>
    private void HeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        m_HeroMsgControl.SetData(Hero);
        m_HeroMsgControl.m_Eneter = IntoRankUp;
        m_HeroMsgControl.m_Close = HeroMsgClose;
        m_HeroMsgControl.m_Detail = DetailOpen;
        m_HeroMsgControl.gameObject.SetActive(true);
    }

    private void HeroMsgClose()
    {
        m_HeroMsgControl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reached by a long press on a tile. The action, lock, combine, side-navigation and other
    /// controls are hidden before the side buttons are cleared from the detail window. The window
    /// is then handed to the main screen as the next one.
    /// </summary>
    private void DetailOpen(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        m_NowHeroDetail = NowHero;

        HeroDetail wnd = HeroDetail.Create();

        wnd.m_Action.SetActive(false);
        wnd.m_ActionSD.SetActive(false);
        wnd.m_LockBtn.SetActive(false);
        wnd.m_CombineBtn.SetActive(false);
        wnd.m_DetailLeftBtn.SetActive(false);
        wnd.m_DetailRightBtn.SetActive(false);
        wnd.m_Momo.SetActive(false);

        wnd.m_IsShare = false;
        wnd.m_IsOpenPoint = false;
        wnd.m_DragBox.enabled = false;

        wnd.m_DetailLeftBtn = null;
        wnd.m_DetailRightBtn = null;
        wnd.m_HeroData = Hero;
        wnd.m_Close = DetailClose;
        wnd.transform.parent = transform.parent;

        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// Reached from the message panel's detail button; no tile is remembered, so DetailClose has
    /// nothing to restore.
    /// </summary>
    private void DetailOpen(DB_HERO_DATA Hero)
    {
        m_NowHeroDetail = null;

        HeroDetail wnd = HeroDetail.Create();

        wnd.m_Action.SetActive(false);
        wnd.m_ActionSD.SetActive(false);
        wnd.m_LockBtn.SetActive(false);
        wnd.m_CombineBtn.SetActive(false);
        wnd.m_DetailLeftBtn.SetActive(false);
        wnd.m_DetailRightBtn.SetActive(false);
        wnd.m_Momo.SetActive(false);

        wnd.m_IsShare = false;
        wnd.m_IsOpenPoint = false;
        wnd.m_DragBox.enabled = false;

        wnd.m_DetailLeftBtn = null;
        wnd.m_DetailRightBtn = null;
        wnd.m_HeroData = Hero;
        wnd.m_Close = DetailClose;
        wnd.transform.parent = transform.parent;

        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// Clears the remembered tile's detail flag and re-enables its event box when it has one.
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

    /// <summary>
    /// The rank-up window is created inactive and only queued; Leave's slide-out ends with
    /// NextStep, which moves on to it after this window has left.
    /// </summary>
    private void IntoRankUp(DB_HERO_DATA Hero)
    {
        HeroMsgClose();

        HeroRankUpMain wnd = HeroRankUpMain.Create();

        wnd.m_NowSelectHero = Hero;
        wnd.transform.parent = transform.parent;
        wnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    /// <summary>
    /// The order window is parented under this window itself, unlike the detail windows, which
    /// share this window's parent.
    /// </summary>
    private void OrderOpen()
    {
        Order wnd = Order.Create();

        wnd.m_OrderTarget = Order.OrderTarget.HERO;
        wnd.transform.parent = transform;

        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// Tiles are refreshed in place only when the hero count is unchanged. Visible tiles get a full
    /// SetData; hidden ones get SetHeroData, and DragMainHero gives them SetData once they come
    /// into view.
    /// </summary>
    private void HeroUpdate()
    {
        m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();

        List<DB_HERO_DATA> newHeros = Filter(GData.PlayerParams.GetHeroList());

        if (newHeros.Count == m_Heros.Count)
        {
            for (int i = 0; i < newHeros.Count; i++)
            {
                if (m_Heros[i].enabled)
                {
                    m_Heros[i].SetData(newHeros[i]);
                }
                else
                {
                    m_Heros[i].SetHeroData(newHeros[i]);
                }
            }
        }
    }

    private List<DB_HERO_DATA> Filter(List<DB_HERO_DATA> Heros)
    {
        return Heros;
    }

    /// <summary>
    /// Releases the main-screen lock.
    /// </summary>
    private void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Moves both parts linearly back from the Init offsets over m_MoveSpeed seconds. At half the
    /// time the title sits 375 units left of its start. The parts are then snapped exactly into
    /// place and the lock is released.
    /// </summary>
    private IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float StartTime = Time.time;

        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;

            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - Factor);
            m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1 - Factor);

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos;
        m_CommonList.gameObject.transform.position = m_MenuStartPos;

        MainScreenControll.g_Lock = false;

        yield break;
    }

    /// <summary>
    /// Mirrors WndOpen, moving both parts out by the same 750 units over m_MoveSpeed seconds.
    /// </summary>
    private IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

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

        // Positions are put back to the start before the parts are deactivated, so the next Init
        // records the true start positions rather than the offset ones.
        m_Title.transform.position = m_TitleStartPos;
        m_CommonList.gameObject.transform.position = m_MenuStartPos;

        m_Title.SetActive(false);
        m_CommonList.gameObject.SetActive(false);
        m_Msg.SetActive(false);
        // Lets the main screen load whichever window was queued before Leave started.
        m_MainScreenControll.NextStep();

        yield break;
    }
}
