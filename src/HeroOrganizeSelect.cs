/*
 * Shows a paged grid of the player's heroes so one can be picked for a slot in a regular team
 * (TYPE.TEAM) or a PVP team (TYPE.PVPTEAM). Open runs Init, then Load builds the grid, then
 * WndOpen slides the title and list into place. Each page holds hero boxes, empty-capacity boxes
 * and locked boxes, plus a leading cancel box when the slot already holds a removable hero. In
 * TEAM mode a click posts a C2M_Team request and sets MainScreenControll.g_Lock, which
 * SelectHeroRespons or OnTimeout clear; in PVP mode clicks go straight to the m_Select or
 * m_CancelSelect callbacks. LateUpdate fully redraws only the boxes near the visible clip area,
 * and HeroUpdate refreshes boxes in place when the window resumes.
 */
using TELRELIN;
using NetworkTasks = TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroOrganizeSelect : BaseWnd
{
    /// <summary>
    /// Invoked from the PVP cancel box with the hero shown on it and m_SelectHeroPos, just before
    /// the window goes back.
    /// </summary>
    public delegate void CancelSelectFun(DB_HERO_DATA Hero, int Pos);
    /// <summary>
    /// Invoked when a hero box is clicked in PVP mode, with that hero and m_SelectHeroPos.
    /// </summary>
    public delegate void SelectFun(DB_HERO_DATA Hero, int Pos);
    /// <summary>
    /// Chooses between sending a server team request (TEAM) and calling the PVP callbacks
    /// (PVPTEAM); it also decides which hero counts as the slot's current occupant.
    /// </summary>
    public enum TYPE : byte { TEAM, PVPTEAM };

    public GameObject m_SelectHeroTitle;
    public CommonList m_SelectHeroCommonList;
    public UILabel m_OrderLabel;

    /// <summary>
    /// On-screen positions recorded by Init before the slide offset is applied; WndOpen and
    /// WndLeave animate relative to them.
    /// </summary>
    private Vector3 m_SelectHeroTitleStartPos;
    private Vector3 m_SelectHeroMenuStartPos;

    public static string m_Path = "THSGUIEx/HeroWnd/01_1SelectHero";
    /// <summary>
    /// Team number and slot position being edited; in TEAM mode M2C_Team.IndexOf(m_NowTeam,
    /// m_NowPos) indexes GData.PlayerParams.m_Team to find the current occupant's uid, where 0
    /// means the slot is empty.
    /// </summary>
    public int m_NowTeam;
    public int m_NowPos;
    /// <summary>
    /// Total cost of the team being edited; Filter subtracts the current occupant's cost from it
    /// before testing a candidate.
    /// </summary>
    public uint m_NowCost;
    public SelectFun m_Select;
    public CancelSelectFun m_CancelSelect;
    /// <summary>
    /// PVP mode only: uid of the hero already in the slot (0 if empty); that hero is left out of
    /// the grid and shown on the cancel box.
    /// </summary>
    public long m_SelectHeroUid;
    public int m_SelectHeroPos;
    public TYPE m_SelectType;
    [HideInInspector]
    public bool m_PVPSelectBeOne;
    /// <summary>
    /// Copied to every hero box so a press held this long opens the detail window through
    /// HeroPress.
    /// </summary>
    public float m_PressWaitTime = 0.5f;

    /// <summary>
    /// Hero boxes keyed by their index in Load's hero list, so Values come back in list order;
    /// HeroUpdate relies on this to pair boxes with heroes.
    /// </summary>
    private SortedList<int, HeroSet> m_HeroList = new SortedList<int, HeroSet>();
    /// <summary>
    /// Box whose detail window is open, so DetailClose can re-enable its input.
    /// </summary>
    private HeroSet m_NowHeroDetail;

    private void LateUpdate()
    {
        // Work is done only while the list is shown and its panel has clipping.
        if (m_SelectHeroCommonList.gameObject.activeInHierarchy && m_SelectHeroCommonList.m_ListPanel.CheckVisibility)
        {
            // Clip rectangle converted into grid-local coordinates (clip centre minus the grid's
            // scroll offset) and widened by 66 on each side, so boxes just outside the visible
            // area are already drawn when they scroll in.
            float left = m_SelectHeroCommonList.m_ListPanel.clipRange.x - m_SelectHeroCommonList.m_ListPanel.clipRange.z / 2 - m_SelectHeroCommonList.m_Grid.transform.localPosition.x - 66;
            float right = m_SelectHeroCommonList.m_ListPanel.clipRange.x + m_SelectHeroCommonList.m_ListPanel.clipRange.z / 2 - m_SelectHeroCommonList.m_Grid.transform.localPosition.x + 66;
            float top = m_SelectHeroCommonList.m_ListPanel.clipRange.y - m_SelectHeroCommonList.m_ListPanel.clipRange.w / 2 - m_SelectHeroCommonList.m_Grid.transform.localPosition.y - 66;
            float bottom = m_SelectHeroCommonList.m_ListPanel.clipRange.y + m_SelectHeroCommonList.m_ListPanel.clipRange.w / 2 - m_SelectHeroCommonList.m_Grid.transform.localPosition.y + 66;
            foreach (HeroSet Hero in m_SelectHeroCommonList.m_Grid.GetComponentsInChildren<HeroSet>(true))
            {
                //当前位置上的英雄不参与显示刷新
                if (m_SelectType == TYPE.TEAM)
                {
                    // Load keeps the current occupant out of the grid; this check keeps it out of
                    // the refresh as well.
                    if (Hero.m_HeroData != null && Hero.m_HeroData.uniqID == GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)])
                        continue;
                }
                else if (m_SelectType == TYPE.PVPTEAM && Hero.m_HeroData != null && Hero.m_HeroData.uniqID == m_SelectHeroUid)
                    continue;
                // A box stays enabled only while its Center lies inside the widened rectangle;
                // boxes outside it stop updating, which keeps the cost per frame low for long
                // lists.
                Hero.enabled = left <= Hero.Center.x && Hero.Center.x <= right && top <= Hero.Center.y && Hero.Center.y <= bottom;
                if (Hero.enabled)
                {
                    // Boxes cloned in Load got only SetHeroData, so the full SetData runs here the
                    // first time each comes into view, and the box is snapped back to its layout
                    // position.
                    Hero.SetData(Hero.m_HeroData);
                    Hero.transform.localPosition = Hero.Center;
                }
            }
            m_SelectHeroCommonList.m_ListPanel.Refresh();
        }
    }

    public static HeroOrganizeSelect Create()
    {
        // Loads the prefab at m_Path and keeps its GameObject as m_Instance, which Resume checks
        // to decide how to reopen.
        HeroOrganizeSelect retVal = (UnityEngine.Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroOrganizeSelect>();
        retVal.m_Instance = retVal.gameObject;
        return retVal;
    }

    protected override void Init()
    {
        // Current positions are taken as the resting positions, so this must run while the title
        // and list are at rest; WndLeave puts them back there before hiding them for that reason.
        m_SelectHeroTitleStartPos = m_SelectHeroTitle.transform.position;
        m_SelectHeroMenuStartPos = m_SelectHeroCommonList.gameObject.transform.position;

        // Moves the title 750 left and the list 750 right off screen; WndOpen slides them back
        // from exactly these offsets.
        m_SelectHeroTitle.transform.position += new Vector3(-750, 0.0f, 0.0f);
        m_SelectHeroCommonList.gameObject.transform.position += new Vector3(750, 0.0f, 0.0f);

        m_SelectHeroTitle.SetActive(true);
        m_SelectHeroCommonList.gameObject.SetActive(true);
    }

    public override void Resume()
    {
        // Four cases: no instance yet creates a new one; an inactive instance (hidden by
        // HeroPress) is reactivated and rebuilt; a hidden title means WndLeave finished, so the
        // full open runs again; otherwise the grid is only refreshed in place.
        if (m_Instance == null)
        {
            HeroOrganizeSelect SelectHero = Create();
            SelectHero.Open();
        }
        else if (m_Instance != null && !m_Instance.activeSelf)
        {
            m_Instance.SetActive(true);
            m_SelectHeroTitle.SetActive(true);
            m_SelectHeroCommonList.gameObject.SetActive(true);
            Load();
            // g_Lock is cleared here because these branches have no opening animation to clear it.
            MainScreenControll.g_Lock = false;
        }
        else if (m_Instance != null && !m_SelectHeroTitle.activeSelf)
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
        Load();
        // Puts the drag panel back at its start position to match the ResetPosition done in Load.
        m_SelectHeroCommonList.DragPanelRecordPos = m_SelectHeroCommonList.PanelStartPosition;
        m_SelectHeroCommonList.checkPageBtn();
        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    private void Load()
    {
        //更改顺位达人称号
        m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();

        //开启UI的时候将小格子列表清空
        m_HeroList.Clear();

        //将选人列表的位置初始化
        m_SelectHeroCommonList.ResetPosition();

        //分别取得有上阵和未上阵的人并分开排列
        List<DB_HERO_DATA> at = new List<DB_HERO_DATA>();
        List<DB_HERO_DATA> hero_list = GData.PlayerParams.GetHeroList();
        List<DB_HERO_DATA> not_at_heros = new List<DB_HERO_DATA>();

        //已上阵或探索中的英雄排在前面
        if (m_SelectType == TYPE.TEAM)
        {
            // TEAM mode orders heroes so that those already in this team or exploring come first,
            // each group keeping the order GetHeroList returned; PVP mode keeps that order
            // unchanged.
            foreach (DB_HERO_DATA Hero in hero_list)
                if (Hero.GetTeamPos(m_NowTeam) > 0 || Hero.IsExplore())
                    at.Add(Hero);
                else
                    not_at_heros.Add(Hero);

            at.AddRange(not_at_heros);
        }
        else if (m_SelectType == TYPE.PVPTEAM)
            at = hero_list;

        //列表中去掉当前位置的英雄
        List<DB_HERO_DATA> HeroList = new List<DB_HERO_DATA>();
        foreach (DB_HERO_DATA Hero in at)
            if (m_SelectType == TYPE.TEAM)
            {
                if (Hero.uniqID != GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)])
                    HeroList.Add(Hero);
            }
            else if (m_SelectType == TYPE.PVPTEAM)
            {
                if (Hero.uniqID != m_SelectHeroUid)
                    HeroList.Add(Hero);
            }

        //确定遣散按钮，非主角第一个位置和非PVP第一个位置有解散按钮
        int CancelOffset = (m_SelectType == TYPE.TEAM ? (M2C_Team.IndexOf(m_NowTeam, m_NowPos) >= GData.PlayerParams.m_Team.Length || GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)] == 0 || GData.PlayerParams.m_lLeader == GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)] ? 0 : -1) :
            (m_SelectType == TYPE.PVPTEAM ? (m_SelectHeroUid == 0 ? 0 : -1) : 0));
        if (m_SelectType == TYPE.PVPTEAM && m_PVPSelectBeOne)
            CancelOffset = 0;

        //总格子数，有遣散按钮时多加一个格子
        int BoxNumber = (HeroList.Count > GData.PlayerParams.m_nHeroLimit ? HeroList.Count : GData.PlayerParams.m_nHeroLimit) + (CancelOffset == -1 ? 1 : 0);

        //每页20个格子，计算页数
        if (BoxNumber % 20 == 0 && BoxNumber > 0)
            BoxNumber /= 20;
        else
            BoxNumber = BoxNumber / 20 + 1;

        m_SelectHeroCommonList.LoadData(BoxNumber);

        //获取资源-
        UnityEngine.Object HeroRes = Resources.Load("THSGUIEx/HeroWnd/Hero");
        UnityEngine.Object NullHeroRes = Resources.Load("THSGUIEx/HeroWnd/NullHero");
        UnityEngine.Object NotExpandRes = Resources.Load("THSGUIEx/HeroWnd/NotExpand");

        //实际开始布置HERO
        //每组6列，每个格子横向占140，纵向占137
        for (int j = 0; j < 24; ++j)
        {
            // The first box of each kind in a j pass is instantiated and later ones are cloned
            // from the previous one; the references reset for each j.
            HeroSet HeroBox = null;
            HeroSet NullHeroBox = null;
            HeroSet NotExpandBox = null;
            for (int nColum = 0; ; ++nColum)
            {
                //计算该位置对应的格子序号
                int realColumn = ((nColum * 6 + j % 6) / 5) * 20 + (j / 6) * 5 + (nColum * 6 + j % 6) % 5;
                // Index grows with nColum for a fixed j, so once it passes the last page every
                // later strip does too.
                if (realColumn >= BoxNumber * 20)
                    break;
                // Equals c*140 across and row*-137 down, so the columns run on at 140 spacing
                // across page boundaries.
                Vector3 Distance = new Vector3(nColum * 840 + (j % 6) * 140, (j / 6) * -137, 0);

                //判断是否为遣散格子
                if (CancelOffset == -1 && realColumn == 0)
                {
                    HeroBox = (UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/HeroWnd/Cancel")) as GameObject).GetComponent<HeroSet>();
                    HeroBox.transform.parent = m_SelectHeroCommonList.m_Grid;
                    HeroBox.transform.localPosition = Distance;
                    if (m_SelectType == TYPE.TEAM)
                    {
                        HeroBox.m_ClickFunc = CancelHeroClick;
                        HeroBox.m_DragFunc = m_SelectHeroCommonList.Drag;
                        HeroBox.m_ReleaseFunc = m_SelectHeroCommonList.Release;
                        DB_HERO_DATA Hero = null;
                        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)], out Hero))
                            HeroBox.SetHeroData(Hero);
                        // Cleared so the next hero box in this pass is instantiated from HeroRes
                        // rather than cloned from the cancel box.
                        HeroBox = null;
                    }
                    else if (m_SelectType == TYPE.PVPTEAM)
                    {
                        HeroBox.m_ClickFunc = PVPCancelHeroClick;
                        HeroBox.m_DragFunc = m_SelectHeroCommonList.Drag;
                        HeroBox.m_ReleaseFunc = m_SelectHeroCommonList.Release;
                        DB_HERO_DATA Hero = null;
                        if (GData.PlayerParams.m_Heros.TryGetValue(m_SelectHeroUid, out Hero))
                            HeroBox.SetHeroData(Hero);
                        HeroBox = null;
                    }
                }
                else if (realColumn + CancelOffset < HeroList.Count && realColumn + CancelOffset >= 0)
                {
                    if (HeroBox == null)
                    {
                        HeroBox = (UnityEngine.Object.Instantiate(HeroRes) as GameObject).GetComponent<HeroSet>();
                        HeroBox.transform.parent = m_SelectHeroCommonList.m_Grid;
                        HeroBox.transform.localPosition = Distance;
                        if (m_SelectType == TYPE.TEAM)
                            HeroBox.m_FilterFunc = Filter;
                        // Only the instantiated box gets the full SetData; clones get SetHeroData
                        // and are fully drawn later by LateUpdate when they come into view.
                        HeroBox.SetData(HeroList[realColumn + CancelOffset]);
                    }
                    else
                    {
                        HeroBox = HeroBox.Clone();
                        if (m_SelectType == TYPE.TEAM)
                            HeroBox.m_FilterFunc = Filter;
                        HeroBox.SetHeroData(HeroList[realColumn + CancelOffset]);
                    }

                    // Center records the layout position that LateUpdate uses for visibility and
                    // to put the box back in place.
                    HeroBox.Center = Distance;
                    if (m_SelectType == TYPE.TEAM)
                        HeroBox.m_ClickFunc = HeroClick;
                    else if (m_SelectType == TYPE.PVPTEAM)
                        HeroBox.m_ClickFunc = PVPHeroClick;
                    HeroBox.m_PressFunc = HeroPress;
                    HeroBox.m_DragFunc = m_SelectHeroCommonList.Drag;
                    HeroBox.m_ReleaseFunc = m_SelectHeroCommonList.Release;
                    HeroBox.m_PressWaitTime = m_PressWaitTime;
                    m_HeroList.Add(realColumn + CancelOffset, HeroBox);
                }
                else if (realColumn + CancelOffset < GData.PlayerParams.m_nHeroLimit && realColumn + CancelOffset >= 0)
                {
                    if (NullHeroBox == null)
                    {
                        NullHeroBox = (UnityEngine.Object.Instantiate(NullHeroRes) as GameObject).GetComponent<HeroSet>();
                        NullHeroBox.transform.parent = m_SelectHeroCommonList.m_Grid;
                        NullHeroBox.transform.localPosition = Distance;
                    }
                    else
                        NullHeroBox = NullHeroBox.Clone();

                    NullHeroBox.Center = Distance;
                    NullHeroBox.m_DragFunc = m_SelectHeroCommonList.Drag;
                    NullHeroBox.m_ReleaseFunc = m_SelectHeroCommonList.Release;
                }
                else
                {
                    // Slots beyond the hero limit fill out the last page with boxes that can only
                    // be dragged.
                    if (NotExpandBox == null)
                    {
                        NotExpandBox = (UnityEngine.Object.Instantiate(NotExpandRes) as GameObject).GetComponent<HeroSet>();
                        NotExpandBox.transform.parent = m_SelectHeroCommonList.m_Grid;
                        NotExpandBox.transform.localPosition = Distance;
                    }
                    else
                        NotExpandBox = NotExpandBox.Clone();
                    NotExpandBox.Center = Distance;
                    NotExpandBox.m_DragFunc = m_SelectHeroCommonList.Drag;
                    NotExpandBox.m_ReleaseFunc = m_SelectHeroCommonList.Release;
                }
            }
        }

        // Removes UIButtonOffset from every box in the grid, the instantiated ones and the clones
        // alike.
        foreach (UIButtonOffset BtnOffset in m_SelectHeroCommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true))
            UnityEngine.Object.Destroy(BtnOffset);
    }

    private void HeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // g_Lock blocks a second request while one is pending; it is not cleared here.
        if (MainScreenControll.g_Lock)
            return;

        MainScreenControll.g_Lock = true;
        C2M_Team TeamRequest = new C2M_Team();
        TeamRequest.hero = Hero.uniqID;
        TeamRequest.team = (byte)m_NowTeam;
        TeamRequest.pos = (byte)m_NowPos;
        TeamRequest.IsCancel = false;
        // Asks the server to put Hero into slot m_NowPos of team m_NowTeam; this window is passed
        // along with the packet.
        NetworkTasks.NetworkTask.PostPacket(TeamRequest, this);
    }

    private void PVPHeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // No server request in PVP mode: the owner receives the hero through the callback and the
        // window closes.
        m_Select(Hero, m_SelectHeroPos);
        Back();
    }

    private void HeroPress(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // Remembered so DetailClose can restore this box after the detail window closes.
        m_NowHeroDetail = NowHero;
        HeroDetail DetailWindow = HeroDetail.Create();
        // The detail window is stripped to a view-only form: its action, lock, paging and drag
        // controls are off, and only the combine button stays on.
        DetailWindow.m_Action.SetActive(false);
        DetailWindow.m_ActionSD.SetActive(false);
        DetailWindow.m_LockBtn.SetActive(false);
        DetailWindow.m_CombineBtn.SetActive(true);
        DetailWindow.m_DetailLeftBtn.SetActive(false);
        DetailWindow.m_DetailRightBtn.SetActive(false);
        DetailWindow.m_Momo.SetActive(false);
        DetailWindow.m_IsShare = false;
        DetailWindow.m_IsOpenPoint = false;
        DetailWindow.m_DragBox.enabled = false;
        DetailWindow.m_DetailLeftBtn = null;
        DetailWindow.m_DetailRightBtn = null;
        DetailWindow.m_HeroData = Hero;
        DetailWindow.m_Close = DetailClose;
        DetailWindow.transform.parent = transform.parent;
        m_MainScreenControll.m_NextWnd = DetailWindow;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        // Deactivating this object makes the later Resume take its inactive-instance branch, which
        // reactivates the window and runs Load again.
        gameObject.SetActive(false);
        m_MainScreenControll.NextStep();
    }

    private void DetailClose()
    {
        if (m_NowHeroDetail != null)
        {
            m_NowHeroDetail.m_IsDetail = false;
            if (m_NowHeroDetail.m_EventBox != null)
                m_NowHeroDetail.m_EventBox.enabled = true;
        }
    }

    private void CancelHeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // The leader can never be removed from its slot, so clicks on a cancel box holding the
        // leader do nothing.
        if (Hero.uniqID != GData.PlayerParams.m_lLeader)
        {
            if (MainScreenControll.g_Lock)
                return;

            MainScreenControll.g_Lock = true;
            C2M_Team TeamRequest = new C2M_Team();
            TeamRequest.hero = Hero.uniqID;
            TeamRequest.team = (byte)m_NowTeam;
            TeamRequest.pos = (byte)m_NowPos;
            // Same request as HeroClick, but IsCancel asks the server to remove the hero from the
            // slot.
            TeamRequest.IsCancel = true;
            NetworkTasks.NetworkTask.PostPacket(TeamRequest, this);
        }
    }
    private void PVPCancelHeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        Debug.Log("PVPCancelHeroClick");
        m_CancelSelect(Hero, m_SelectHeroPos);
        Back();
    }

    public void SelectHeroRespons()
    {
        // Clears the lock set by HeroClick or CancelHeroClick.
        MainScreenControll.g_Lock = false;
        // Position 1 of a team holds its head; if it now holds a hero other than the recorded
        // leader, that hero becomes the leader and the team number is saved under the "Leader" key
        // in PlayerPrefs.
        if (GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, 1)] != 0 && GData.PlayerParams.m_lLeader != GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, 1)])
        {
            PlayerPrefs.SetInt("Leader", m_NowTeam);
            GData.PlayerParams.m_lLeader = GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, 1)];
            m_MainScreenControll.SetLeaderIcon();
        }
        Back();
    }

    private void OrderOpen()
    {
        if (MainScreenControll.g_Lock)
            return;

        MainScreenControll.g_Lock = true;
        // Opens the ordering window for heroes as a child of this window, using the same hand-off
        // to MainScreenControll as HeroPress.
        Order OrderWindow = Order.Create();
        OrderWindow.m_OrderTarget = Order.OrderTarget.HERO;
        OrderWindow.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = OrderWindow;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }
    //窗口返回的时候，刷新一次英雄装备情况
    private void HeroUpdate()
    {
        //更改顺位达人称号
        m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();

        //分别取得有上阵和未上阵的人并分开排列
        List<DB_HERO_DATA> at = new List<DB_HERO_DATA>();
        List<DB_HERO_DATA> hero_list = GData.PlayerParams.GetHeroList();
        List<DB_HERO_DATA> not_at_heros = new List<DB_HERO_DATA>();

        //已上阵或探索中的英雄排在前面
        if (m_SelectType == TYPE.TEAM)
        {
            foreach (DB_HERO_DATA Hero in hero_list)
                if (Hero.GetTeamPos(m_NowTeam) > 0 || Hero.IsExplore())
                    at.Add(Hero);
                else
                    not_at_heros.Add(Hero);

            at.AddRange(not_at_heros);
        }
        else if (m_SelectType == TYPE.PVPTEAM)
            at = hero_list;

        List<DB_HERO_DATA> HeroList = new List<DB_HERO_DATA>();

        foreach (DB_HERO_DATA Hero in at)
            if (m_SelectType == TYPE.TEAM)
            {
                if (Hero.uniqID != GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)])
                    HeroList.Add(Hero);
            }
            else if (m_SelectType == TYPE.PVPTEAM)
            {
                if (Hero.uniqID != m_SelectHeroUid)
                    HeroList.Add(Hero);
            }
        // Boxes are rebound in place only when the hero count is unchanged; otherwise the grid is
        // left as it is. Visible boxes get the full SetData, hidden ones only SetHeroData,
        // matching Load.
        if (HeroList.Count == m_HeroList.Count)
        {
            for (int i = 0; i < HeroList.Count; ++i)
            {
                if (m_HeroList.Values[i].enabled)
                    m_HeroList.Values[i].SetData(HeroList[i]);
                else
                    m_HeroList.Values[i].SetHeroData(HeroList[i]);
            }
        }
    }

    /// <summary>
    /// Returns true to grey out a candidate in TEAM mode, putting the reason in its m_MarkMsg;
    /// checks run in order and the first match wins.
    /// </summary>
    private bool Filter(DB_HERO_DATA HeroData, HeroSet Hero)
    {
        //新的消耗总值 = 队伍消耗总值 - (旧英雄1消耗值 + 旧英雄2消耗值 + ……) + (新英雄1消耗值 + 新英雄2消耗值 + ……)
        uint NewCost = m_NowCost;
        DB_HERO_DATA OldHero = null;
        // Example: m_NowCost 30, occupant cost 10, so NewCost is 20; a candidate costing 15 gives
        // 35 and is rejected if CostLimit() is 34.
        if (GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)], out OldHero))
            NewCost -= OldHero.Cost;
        //首领是不可替换的，
        if (HeroData.GetTeamPos(m_NowTeam) == 1 && GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_NowTeam, m_NowPos)] == 0)
        {
            Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(498).pString;
            return true;
        }

        if (HeroData.Cost + NewCost > GData.PlayerParams.CostLimit())
        {
            Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(499).pString;
            return true;
        }

        if (HeroData.IsExplore())
        {
            Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(479).pString;
            return true;
        }
        // Any other hero already in this team is blocked with the same message as the position-1
        // case.
        if (HeroData.GetTeamPos(m_NowTeam) > 0)
        {
            Hero.m_MarkMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(498).pString;
            return true;
        }
        Hero.m_MarkMsg.text = string.Empty;
        return false;
    }

    private void OnTimeout()
    {
        // Releases g_Lock when a posted request gets no answer, so the grid accepts clicks again.
        MainScreenControll.g_Lock = false;
    }

    private IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            // fFactor runs from 0 to 1 over m_MoveSpeed seconds, so the offset shrinks from the
            // full 750 set by Init to none.
            m_SelectHeroTitle.transform.position = m_SelectHeroTitleStartPos + (TitleMoveDis * (1 - fFactor));
            m_SelectHeroCommonList.gameObject.transform.position = m_SelectHeroMenuStartPos + (MenuMoveDis * (1 - fFactor));

            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact resting position, since the last frame stops short of fFactor 1, then
        // unlocks input.
        m_SelectHeroTitle.transform.position = m_SelectHeroTitleStartPos;
        m_SelectHeroCommonList.gameObject.transform.position = m_SelectHeroMenuStartPos;

        MainScreenControll.g_Lock = false;

        yield break;
    }

    private IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            // The opposite of WndOpen: the offset grows from none to 750, sliding the title left
            // and the list right.
            m_SelectHeroTitle.transform.position = m_SelectHeroTitleStartPos + (TitleMoveDis * fFactor);
            m_SelectHeroCommonList.gameObject.transform.position = m_SelectHeroMenuStartPos + (MenuMoveDis * fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_SelectHeroTitle.transform.position = m_SelectHeroTitleStartPos + TitleMoveDis;
        m_SelectHeroCommonList.gameObject.transform.position = m_SelectHeroMenuStartPos + MenuMoveDis;

        // Positions are put back before hiding so the next Init records the resting positions and
        // not the offset ones.
        m_SelectHeroTitle.transform.position = m_SelectHeroTitleStartPos;
        m_SelectHeroCommonList.gameObject.transform.position = m_SelectHeroMenuStartPos;
        m_SelectHeroTitle.SetActive(false);
        m_SelectHeroCommonList.gameObject.SetActive(false);

        // Lets MainScreenControll carry on with its next step once the window has left.
        m_MainScreenControll.NextStep();

        yield break;
    }
}
