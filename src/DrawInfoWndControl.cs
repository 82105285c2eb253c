/*
 * Shows a paged grid of heroes, passed to Create as key-value pairs, in a window whose title and
 * list slide in and out. Open shifts both parts off screen, builds the hero slots in LoadHero, and
 * animates them back into place in WndOpen, which then releases MainScreenControll.g_Lock. Leave
 * animates them out and then hands control back with NextStep. While the list is visible,
 * LateUpdate keeps enabled only the slots near the panel's clip area. Pressing a hero opens a
 * HeroDetail window, and DetailClose resets that hero's slot when the detail window closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData; using TELRELIN.Network.Protocols;
using TELRELIN.Manager;
using TELRELIN.GameData.Items; using TELRELIN.GameData.Items.Recipe;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class DrawInfoWndControl : BaseWnd
{
    static public string m_Path = "THSGUIEx/DrawWnd/DrawInfoWnd";

    public GameObject m_HeroTitle;
    public CommonList m_HeroCommonList;
    public UILabel m_SelectNumber;

    public UILabel m_ExploreLabel;
    public UILabel m_ExploreMapName;
    public HeroSet[] m_ExploreHeros = new HeroSet[0];

    public float m_PressWaitTime = 1.5f;

    /// <summary>
    /// Hero slots keyed by their index into m_AllHeros. LoadHero fills it, and HeroUpdate and Clear
    /// read it.
    /// </summary>
    private SortedList<int, HeroSet> m_Heros = new SortedList<int, HeroSet>();
    private List<DB_HERO_DATA> m_SelectHeros = new List<DB_HERO_DATA>();

    public HeroSet m_NowHeroDetail;

    public uint m_ExploreID;

    //动画变量
    private Material m_GrayMat;
    private Vector3 m_HeroTitleStartPos;
    private Vector3 m_HeroMenuStartPos;

    /// <summary>
    /// Create assigns the caller's list itself, not a copy, so LoadHero and HeroUpdate see any
    /// later changes the caller makes to it.
    /// </summary>
    public List<KeyValuePair<int, int>> m_AllHeros = new List<KeyValuePair<int,int>>();

    /// <summary>
    /// Only builds the window and stores the list. The caller must still call Open, as Resume does.
    /// </summary>
    static public DrawInfoWndControl Create(List<KeyValuePair<int,int>> HeroDatas)
    {
        GameObject o = Instantiate(Resources.Load(m_Path)) as GameObject;
        DrawInfoWndControl Wnd = o.GetComponent<DrawInfoWndControl>();
        Wnd.m_Instance = Wnd.gameObject;

        Wnd.m_AllHeros = HeroDatas;
        
        return Wnd;
    }

    /// <summary>
    /// Must run while both parts sit at rest, because the positions read here become the targets of
    /// WndOpen. Each part is then pushed 750 units sideways so it can slide in.
    /// </summary>
    protected override void Init()
    {
        //记录下当前位置
        m_HeroTitleStartPos = m_HeroTitle.transform.position;
        m_HeroMenuStartPos = m_HeroCommonList.gameObject.transform.position;

        //即将动画做好布置
        m_HeroTitle.transform.position += new Vector3(-750, 0, 0);
        m_HeroCommonList.gameObject.transform.position += new Vector3(750, 0, 0);

        m_HeroTitle.SetActive(true);
        m_HeroCommonList.gameObject.SetActive(true);
    }

    /// <summary>
    /// A destroyed window is rebuilt with the same heroes and explore ID, and a hidden one is
    /// reopened. A live one only refreshes its slots and clears the lock itself, because no WndOpen
    /// runs in that case.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            DrawInfoWndControl wnd = Create(m_AllHeros);
            wnd.m_ExploreID = this.m_ExploreID;
            wnd.Open();
            return;
        }
        if (m_Instance != null && !m_Instance.activeSelf)
        {
            Open();
            return;
        }
        HeroUpdate();
        MainScreenControll.g_Lock = false;
    }

    public override void Open()
    {
        Init();

        //加载我方英雄
        LoadHero();
        m_HeroCommonList.DragPanelRecordPos = m_HeroCommonList.PanelStartPosition;
        m_HeroCommonList.checkPageBtn();

        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    /// <summary>
    /// The clip range holds the panel centre in x,y and its size in z,w. Subtracting the grid's
    /// local offset turns it into a rectangle in grid space, widened by 66 on each side. Slots
    /// whose Center lies inside stay enabled and get their stored data again. They are also snapped
    /// to Center, which is the only place cloned slots get their position.
    /// </summary>
    private void DragHero()
    {
        float x0 = m_HeroCommonList.m_ListPanel.clipRange.x - m_HeroCommonList.m_ListPanel.clipRange.z / 2 - m_HeroCommonList.m_Grid.transform.localPosition.x - 66;
        float x1 = m_HeroCommonList.m_ListPanel.clipRange.x + m_HeroCommonList.m_ListPanel.clipRange.z / 2 - m_HeroCommonList.m_Grid.transform.localPosition.x + 66;
        float y0 = m_HeroCommonList.m_ListPanel.clipRange.y - m_HeroCommonList.m_ListPanel.clipRange.w / 2 - m_HeroCommonList.m_Grid.transform.localPosition.y - 66;
        float y1 = m_HeroCommonList.m_ListPanel.clipRange.y + m_HeroCommonList.m_ListPanel.clipRange.w / 2 - m_HeroCommonList.m_Grid.transform.localPosition.y + 66;

        //拖拽点在显示范围内的设置
        foreach (HeroSet a in m_HeroCommonList.m_Grid.GetComponentsInChildren<HeroSet>(true))
        {
            a.enabled = a.Center.x >= x0 && a.Center.x <= x1 && a.Center.y >= y0 && a.Center.y <= y1;

            if (a.enabled)
            {
                a.SetData(a.m_TempData);
                a.transform.localPosition = a.Center;
            }
        }

        m_HeroCommonList.m_ListPanel.Refresh();
    }

    /// <summary>
    /// Runs every frame after the other updates, but only while the list is active and the panel's
    /// CheckVisibility flag is set.
    /// </summary>
    void LateUpdate()
    {
        if (m_HeroCommonList.gameObject.activeInHierarchy && m_HeroCommonList.m_ListPanel.CheckVisibility)
        {
            DragHero();
        }
    }

    public void LoadHero()
    {
        m_Heros.Clear();
        List<KeyValuePair<int, int>> HeroData = m_AllHeros;

        // Pages hold 20 heroes each, rounded up and never fewer than one. For example, 0 heroes
        // give 1 page, 20 give 1, and 21 give 2.
        int PageNum = HeroData.Count;
        if (PageNum % 20 != 0 || PageNum == 0)
            PageNum = PageNum / 20 + 1;
        else
            PageNum = PageNum / 20;

        m_HeroCommonList.LoadData(PageNum);


        Object d = Resources.Load("THSGUIEx/HeroWnd/Hero");
        Object null_d = Resources.Load("THSGUIEx/HeroWnd/NullHero");
        // There are 24 screen slots, 4 rows of 6 columns. Each slot is repeated on every page
        // until its hero index passes the last page.
        for (int l = 0; l < 4 * 6; ++l)
        {
            HeroSet ins = null;
            HeroSet null_ins = null;
            int page = 0;
            int tar;

            while (true)
            {
                // A page is 840 wide, six 140-wide columns, so global column page*6 + l%6 sits at
                // x = column*140. Rows step down by 137.
                Vector3 pos = new Vector3(
                    page * (840) + l % 6 * 140,
                    l / 6 * -137,
                    0.0f);

                // Hero indexes fill blocks of 20, each 5 columns wide and 4 rows high. Example: l
                // = 7 (row 1, column 1) on page 1 is global column 7, so tar = 1*20 + 1*5 + 2 =
                // 27.
                tar = (page * 6 + l % 6) / 5 * 20 + l / 6 * 5 + (page * 6 + l % 6) % 5;
                // For a fixed slot, tar grows with page, so the first index beyond the last page
                // ends this slot's loop.
                if (tar >= PageNum * 20)
                {
                    break;
                }


                // Indexes that have a hero get the hero prefab and all callbacks. The rest of the
                // last page gets placeholders that only pass drags on to the list.
                if (tar < HeroData.Count)
                {
                    // Only the first copy per slot is instantiated, parented and positioned.
                    // Copies on later pages are cloned from the previous one.
                    if (ins == null)
                    {
                        ins = (Instantiate(d) as GameObject).GetComponent<HeroSet>();
                        ins.transform.parent = m_HeroCommonList.m_Grid;
                        ins.transform.localPosition = pos;
                    }
                    else
                    {
                        ins = ins.Clone();
                    }
                    ins.SetData(HeroData[tar]);

                    ins.Center = pos;
                    ins.m_PressFunc = PressDetail;
                    ins.m_PressWaitTime = m_PressWaitTime;
                    ins.m_DragFunc = m_HeroCommonList.Drag;
                    ins.m_ReleaseFunc = m_HeroCommonList.Release;
                    m_Heros.Add(tar, ins);
                }
                else 
                {
                    if (null_ins == null)
                    {
                        null_ins = (Instantiate(null_d) as GameObject).GetComponent<HeroSet>();
                        null_ins.transform.parent = m_HeroCommonList.m_Grid;
                        null_ins.transform.localPosition = pos;
                    }
                    else
                    {
                        null_ins = null_ins.Clone();
                    }
                    null_ins.Center = pos;
                    null_ins.m_DragFunc = m_HeroCommonList.Drag;
                    null_ins.m_ReleaseFunc = m_HeroCommonList.Release;
                }
                
                ++page;
            }
        }

        foreach (UIButtonOffset a in m_HeroCommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true))
        {
            Destroy(a);
        }

        // Runs once now, so only the visible slots are enabled before the first LateUpdate.
        DragHero();
    }

    /// <summary>
    /// Hides the detail window's action, lock, combine, paging and drag controls, parents it under
    /// this window, and asks the main screen to load it as the next window. The pressed slot is
    /// kept so DetailClose can reset it.
    /// </summary>
    private void PressDetail(DB_HERO_DATA Hero, HeroSet NowHero)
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

        wnd.m_HeroData = Hero;
        wnd.m_Close = DetailClose;
        wnd.transform.parent = this.transform;

        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    private void DetailClose()
    {
        m_NowHeroDetail.m_IsDetail = false;
        // The slot's event box may be missing, so it is re-enabled only when present.
        if (m_NowHeroDetail.m_EventBox != null)
        {
            m_NowHeroDetail.m_EventBox.enabled = true;
        }
    }

    /// <summary>
    /// Redraws every slot as unselected. Marks are drawn with the now-zero selection count against
    /// the number of explore slots.
    /// </summary>
    private void Clear()
    {
        m_SelectHeros.Clear();

        foreach (HeroSet a in m_Heros.Values)
        {
            a.SetSelect(false, 0);
            a.SetMark(m_SelectHeros.Count, m_ExploreHeros.Length);
        }
    }

    /// <summary>
    /// Slots are updated in place only when their count matches the list; otherwise nothing
    /// changes. The keys are the hero indexes 0..Count-1 from LoadHero, so m_Heros[i] looks up by
    /// key.
    /// </summary>
    private void HeroUpdate()
    {
        List<KeyValuePair<int, int>> HeroData = m_AllHeros;

        if (HeroData.Count == m_Heros.Count)
        {
            for (int i = 0; i < HeroData.Count; ++i)
            {
                m_Heros[i].SetHeroData(HeroData[i]);
            }
        }
    }

    private List<_HERODATA_> Filter(List<_HERODATA_> Heros)
    {
        return Heros;
    }

    /// <summary>
    /// Linear slide over m_MoveSpeed seconds. At half the time, Factor is 0.5, so the title sits
    /// 375 left of rest. The final assignment removes any leftover offset from the last frame.
    /// </summary>
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);
        float StartTime = Time.time;

        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;

            m_HeroTitle.transform.position = m_HeroTitleStartPos + TitleMoveDis * (1.0f - Factor);
            m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos + MenuMoveDis * (1.0f - Factor);
            yield return new WaitForEndOfFrame();
        }

        m_HeroTitle.transform.position = m_HeroTitleStartPos;
        m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos;

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Mirrors WndOpen, moving each part from rest out to its 750 offset.
    /// </summary>
    IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);
        float StartTime = Time.time;

        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;

            m_HeroTitle.transform.position = m_HeroTitleStartPos + TitleMoveDis * Factor;
            m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos + MenuMoveDis * Factor;
            yield return new WaitForEndOfFrame();
        }

        m_HeroTitle.transform.position = m_HeroTitleStartPos + TitleMoveDis;
        m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos + MenuMoveDis;

        // Both parts are put back at rest before hiding, so the next Init records their true
        // resting positions and not the offset ones.
        m_HeroTitle.transform.position = m_HeroTitleStartPos;
        m_HeroCommonList.gameObject.transform.position = m_HeroMenuStartPos;

        m_HeroTitle.SetActive(false);
        m_HeroCommonList.gameObject.SetActive(false);

        m_MainScreenControll.NextStep();
    }
}
