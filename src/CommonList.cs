/*
 * Pages a horizontally scrolling NGUI panel. Page n sits at panel x = -n * m_ListSpacing, and the
 * panel's clip range is shifted by the opposite amount so the visible window stays in place.
 * LoadData builds a row of page dots with a moving indicator, hooks Drag and Release onto the
 * HeroSet, and jumps to the current page. Drags, releases, dot clicks and arrow clicks all end in
 * the ListDrageEffect coroutine. That coroutine slides the panel, updates m_nNowPage unless a
 * click already did, shows or hides the arrows, and reports the new page through m_DragEventFunc.
 * m_IsMoving lets only one slide run at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonList : MonoBehaviour 
{
    [HideInInspector]
    public delegate void DragEvent(int NowPage);

    public GameObject m_LeftPageBtn;
    public GameObject m_RightPageBtn;
    public GameObject m_Page;
    public UIPanel m_ListPanel;
    public Transform m_Grid;
	/// <summary>
	/// Duration in seconds of one slide; the coroutine interpolates over this time rather than
	/// moving at this rate.
	/// </summary>
	public float m_fMoveSpeed = 0.1f;
	/// <summary>
	/// Horizontal delta per drag event above which the drag counts as a flick and turns the page at
	/// once.
	/// </summary>
	public float m_fDragSensitivity = 10f;
	private bool m_IsMoving = false;
	
	public Vector3 PanelStartPosition = new Vector3(0,0,0);
	/// <summary>
	/// Width of one page in the panel's local units: with 700, page 2 sits at x -1400.
	/// </summary>
	public float m_ListSpacing = 700f;
	/// <summary>
	/// Horizontal distance between page dots, also used to place the indicator dot over the current
	/// page.
	/// </summary>
	public float m_PageBtnSpacing = 30f;
	
	private List<PagePoint> m_PageBtnList = new List<PagePoint>();
	/// <summary>
	/// Set by PageBtnClick so the running slide skips moving the indicator and changing m_nNowPage,
	/// which the click has already done.
	/// </summary>
	private bool m_IsPageBtn = false;
	
	
	/// <summary>
	/// Last panel position Drag acted on, so the current page is recomputed only when the panel has
	/// really moved.
	/// </summary>
	[HideInInspector]
	public Vector3 DragPanelRecordPos = new Vector3(0,0,0);
	/// <summary>
	/// Zero-based index of the shown page.
	/// </summary>
	[HideInInspector]
	public int m_nNowPage = 0;
	/// <summary>
	/// Called with the new page after every animated slide.
	/// </summary>
	[HideInInspector]
	public DragEvent m_DragEventFunc = null;

    public HeroSet m_DragList = null;

    /// <summary>
    /// Indicator dot laid over the page dots; it is only created when m_Page is set.
    /// </summary>
    private GameObject m_PageMainBtn = null;
    /// <summary>
    /// Page count given to LoadData; every page move is bounded by it.
    /// </summary>
    private int MAX_PAGES = 0;

    /// <summary>
    /// 加载数据，需传入总的页面数量
    /// Pages总数不能小于1
    /// </summary>
    public void LoadData(int Pages)
    {
        MAX_PAGES = Pages;
        // The old dot scripts go with their objects below, so the list is rebuilt from scratch.
        m_PageBtnList.Clear();
        for (int i = 0; i < m_Grid.childCount; i++)
        {
            Destroy(m_Grid.GetChild(i).gameObject);
        }
        // Destroy takes effect only at the end of the frame; detaching empties the child list
        // right away so old and new objects are not mixed.
        m_Grid.DetachChildren();
        if (m_Page != null)
        {
            for (int i = 0; i < m_Page.transform.childCount; i++)
            {
                Destroy(m_Page.transform.GetChild(i).gameObject);
            }
            m_Page.transform.DetachChildren();
            m_Page.transform.localPosition = new Vector3(0, 0, -3);
            GameObject Obj = null;

            m_PageMainBtn = Instantiate(Resources.Load("THSGUIEx/HeroWnd/PagePointOn")) as GameObject;
            m_PageMainBtn.transform.parent = m_Page.transform;
            // The layer is copied to the root and to every child, inactive ones included, so the
            // whole dot shares the page row's layer.
            m_PageMainBtn.gameObject.layer = m_Page.layer;
            foreach (Transform trans in m_PageMainBtn.gameObject.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = m_Page.layer;
            }

            // z -2 keeps the indicator on a different depth from the dots at z -1.
            m_PageMainBtn.transform.localPosition = new Vector3(0, 0, -2);

            Object PageObj = Resources.Load("THSGUIEx/HeroWnd/PagePoint");
            PagePoint PageScript = null;
            for (int i = 0; i < Pages; i++)
            {
                Obj = Instantiate(PageObj) as GameObject;
                Obj.transform.parent = m_Page.transform;
                Obj.gameObject.layer = m_Page.layer;
                foreach (Transform trans in Obj.gameObject.GetComponentsInChildren<Transform>(true))
                {
                    trans.gameObject.layer = m_Page.layer;
                }
                Obj.transform.localPosition = new Vector3(m_PageBtnSpacing * i, 0, -1);
                PageScript = Obj.GetComponent<PagePoint>();
                PageScript.m_nPage = i;
                // Each dot calls PageBtnClick with its own index.
                PageScript.m_Click = new PagePoint.Click(PageBtnClick);
                m_PageBtnList.Add(PageScript);
            }
            // Centres the row: with 5 pages and spacing 30 the dots sit at 0 to 120, so the row
            // moves left by 60.
            m_Page.transform.localPosition += new Vector3(-(m_PageBtnSpacing / 2) * (m_PageBtnList.Count - 1), 0, 0);
        }

        // Drag and Release receive the HeroSet's drag deltas and its release.
        m_DragList.m_DragFunc = Drag;
        m_DragList.m_ReleaseFunc = Release;

        // A page count smaller than before clamps the current page to the new last page; with 0
        // pages this gives -1, which SetPage ignores.
        if (m_nNowPage > MAX_PAGES - 1)
        {
            m_nNowPage = MAX_PAGES - 1;
        }

        SetPage(m_nNowPage);
        checkPageBtn();
    }

    /// <summary>
    /// Runs on each drag event. A fast move, or a panel more than half a page from the current
    /// page, starts a slide to the neighbouring page; otherwise the current page is recomputed from
    /// where the panel sits. With spacing 700 on page 1 (x -700), a delta of -15 against
    /// sensitivity 10 slides to x -1400 and adds 1.
    /// </summary>
    public void Drag(Vector2 Delta)
    {
        if (Mathf.Abs(m_ListPanel.gameObject.transform.localPosition.x - (m_nNowPage * -m_ListSpacing)) > m_ListSpacing * 0.5f || Mathf.Abs(Delta.x) > m_fDragSensitivity)
        {
            if (Mathf.Abs(Delta.x) > m_fDragSensitivity)
            {
                // A negative delta moves the list left, towards the next page; the last page has
                // nowhere to go.
                if (Delta.x < -m_fDragSensitivity && m_nNowPage < (MAX_PAGES - 1))
                {
                    StartCoroutine(ListDrageEffect(new Vector3(((m_nNowPage + 1) * -m_ListSpacing), 0, 0), 1));
                }
                if (Delta.x > m_fDragSensitivity && m_nNowPage > 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3(((m_nNowPage - 1) * -m_ListSpacing), 0, 0), -1));
                }
            }
            else
            {
                // Slow drags turn the page only once the panel is at least half a page off, for
                // example at x <= -1050 from page 1.
                if (m_ListPanel.gameObject.transform.localPosition.x <= (m_nNowPage * -m_ListSpacing) - (m_ListSpacing * 0.5f) && m_nNowPage < (MAX_PAGES - 1))
                {
                    StartCoroutine(ListDrageEffect(new Vector3(((m_nNowPage + 1) * -m_ListSpacing), 0, 0), 1));
                }
                if (m_ListPanel.gameObject.transform.localPosition.x >= (m_nNowPage * -m_ListSpacing) + (m_ListSpacing * 0.5f) && m_nNowPage > 0)
                {
                    StartCoroutine(ListDrageEffect(new Vector3(((m_nNowPage - 1) * -m_ListSpacing), 0, 0), -1));
                }
            }
        }
        else
        {
            if (m_ListPanel.gameObject.transform.localPosition != DragPanelRecordPos)
            {
                // Nearest page for a panel within half a page: x -1000 gives (-1350) / -700 =
                // 1.93, truncated to page 1.
                m_nNowPage = (int)((m_ListPanel.gameObject.transform.localPosition.x - m_ListSpacing * 0.5f) / -m_ListSpacing);
                if (m_PageMainBtn != null)
                {
                    m_PageMainBtn.transform.localPosition = new Vector3(m_nNowPage * m_PageBtnSpacing, 0, -5);
                }
                DragPanelRecordPos = m_ListPanel.gameObject.transform.localPosition;
                checkPageBtn();
            }
        }
    }

    /// <summary>
    /// Snaps the panel to the nearest page when the drag ends. With spacing 700 and x -1000, 1000 /
    /// 700 truncates to page 1; the distances to x -700 and -1400 are 300 and 400, so the panel
    /// slides back to page 1.
    /// </summary>
    public void Release()
    {
        float NowPos = m_ListPanel.gameObject.transform.localPosition.x;
        // A panel already exactly on a page boundary needs no slide.
        if (NowPos % -m_ListSpacing != 0)
        {
            float minimal = Mathf.Abs((int)(NowPos / -m_ListSpacing) * -m_ListSpacing - NowPos);
            float maximal = Mathf.Abs(((int)(NowPos / -m_ListSpacing) + 1) * -m_ListSpacing - NowPos);
            int Page = (int)(NowPos / -m_ListSpacing) + (minimal <= maximal ? 0 : 1);
            // A drag past the first or last page snaps back to it.
            Page = Mathf.Max(0, Mathf.Min(Page, MAX_PAGES - 1));
            // MovePage is the page difference, which the coroutine adds to m_nNowPage at the end.
            StartCoroutine(ListDrageEffect(new Vector3(Page * -m_ListSpacing, 0, 0), Page - this.m_nNowPage));
        }
    }

    /// <summary>
    /// 点击左页按钮响应事件
    /// </summary>
    void LeftPageClick()
    {
        if (m_nNowPage > 0)
        {
            PageBtnClick(m_nNowPage - 1);
        }
    }
    /// <summary>
    /// 点击右页按钮响应事件
    /// </summary>
    void RightPageClick()
    {
        if (m_nNowPage < (MAX_PAGES - 1))
        {
            PageBtnClick(m_nNowPage + 1);
        }
    }

    /// <summary>
    /// 页码点击响应事件
    /// </summary>
    /// <param name="nPage">点击的页数</param>
    public void PageBtnClick(int nPage)
    {
        // Clicks during a slide are dropped, not queued.
        if (nPage >= 0 && nPage <= MAX_PAGES && !m_IsMoving)
        {
            m_IsPageBtn = true;
            if (m_PageMainBtn != null)
            {
                // The indicator jumps straight to the target dot; the slide leaves it alone
                // because m_IsPageBtn is set.
                m_PageMainBtn.transform.localPosition = new Vector3(nPage * m_PageBtnSpacing, 0, -5);
            }
            StartCoroutine(ListDrageEffect(new Vector3((int)(nPage * -m_ListSpacing), 0, 0), nPage - m_nNowPage));
            // Set before the coroutine ends; a click while a move is running is ignored above.
            m_nNowPage = nPage;
            checkPageBtn();
        }
    }

    /// <summary>
    /// 设置当前显示的页数（不带效果）
    /// </summary>
    public void SetPage(int Page)
    {
        if (Page >= 0 && Page <= MAX_PAGES )
        {
            m_ListPanel.gameObject.transform.localPosition = new Vector3((int)(Page * -m_ListSpacing), m_ListPanel.gameObject.transform.localPosition.y, m_ListPanel.gameObject.transform.localPosition.z);
            m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
            if (m_PageMainBtn != null)
            {
                m_PageMainBtn.transform.localPosition = new Vector3(Page * m_PageBtnSpacing, m_PageMainBtn.transform.localPosition.y, m_PageMainBtn.transform.localPosition.z);
            }
            m_nNowPage = Page;
        }
    }

    /// <summary>
    /// Hides the left arrow on the first page and the right arrow on the last; with a single page
    /// both are hidden.
    /// </summary>
    public void checkPageBtn()
    {
        if (m_nNowPage <= 0)
        {
            m_LeftPageBtn.SetActive(false);
        }
        else
        {
            m_LeftPageBtn.SetActive(true);
        }
        if (m_nNowPage >= (MAX_PAGES - 1))
        {
            m_RightPageBtn.SetActive(false);
        }
        else
        {
            m_RightPageBtn.SetActive(true);
        }
    }

    /// <summary>
    /// 重置位置（未激活Hero界面状态）
    /// </summary>
    public void ResetPosition()
    {
        this.m_nNowPage = 0;
        m_ListPanel.gameObject.transform.localPosition = PanelStartPosition;
        m_ListPanel.clipRange = new Vector4(0, 0, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
        // Matching the record stops the next small Drag from recomputing the page straight away.
        DragPanelRecordPos = PanelStartPosition;
        checkPageBtn();
    }

    /// <summary>
    /// 用于HeroSet的拖拽。自动翻下一页，如果是最后一页，则返回第一页
    /// </summary>
    public void AutoChangePage()
    {
        if (m_nNowPage < (MAX_PAGES - 1))
        {
            RightPageClick();
        }
        else
        {
            PageBtnClick(0);
        }
    }

    /// <summary>
    /// 协程实现列表左右拉伸特效
    /// </summary>
    IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
    {
        if (!m_IsMoving)
        {
            m_IsMoving = true;
            // Only x changes; y and z keep their start values.
            Vector3 MovDis = new Vector3(GoToPosition.x - m_ListPanel.gameObject.transform.localPosition.x, 0, 0);
            Vector3 BtnMovDis = new Vector3(MovePage * m_PageBtnSpacing, 0, 0);
            Vector3 StartPos = m_ListPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = (m_PageMainBtn != null) ? m_PageMainBtn.transform.localPosition : new Vector3(0, 0, 0);
            // Scale effects on the grid's buttons are switched off for the slide and back on after
            // it.
            UIButtonScale[] scales = m_Grid.GetComponentsInChildren<UIButtonScale>();
            foreach (UIButtonScale scale in scales)
            {
                scale.enabled = false;
            }
            float fStartTime = Time.time;
            while (Time.time - fStartTime < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_ListPanel.gameObject.transform.localPosition = StartPos + (MovDis * fFactor);
                // The clip offset mirrors the panel so the clipping window stays on screen while
                // the content moves through it.
                m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
                if (!m_IsPageBtn && m_PageMainBtn != null)
                {
                    m_PageMainBtn.transform.localPosition = BtnStartPos + (BtnMovDis * fFactor);
                }
                yield return new WaitForEndOfFrame();
            }
            // The loop stops short of factor 1, so the end position is set explicitly.
            m_ListPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_ListPanel.clipRange = new Vector4(-m_ListPanel.gameObject.transform.localPosition.x, m_ListPanel.clipRange.y, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
            foreach (UIButtonScale scale in scales)
            {
                scale.enabled = true;
            }
            // Drag and release slides update the page and indicator here; click slides have
            // already done so.
            if (!m_IsPageBtn)
            {
                if (m_PageMainBtn != null)
                {
                    m_PageMainBtn.transform.localPosition = BtnStartPos + BtnMovDis;
                }
                m_nNowPage += MovePage;
            }
            checkPageBtn();
            if (m_DragEventFunc != null)
            {
                m_DragEventFunc(m_nNowPage);
            }
            // Both flags are cleared last so the next slide can start.
            m_IsPageBtn = false;
            m_IsMoving = false;
        }
    }
}
