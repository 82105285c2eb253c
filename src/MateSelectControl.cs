/*
 * Runs the partner selection window. It builds one MateSelect row per entry from
 * GData.PlayerParams.GetMate() and stacks the rows in a grid. A row click hands the chosen leader,
 * partner id, friend flag, point and type to a new TeamSelectControl queued as the next window.
 * Whoever opens the window must set the map, point and type fields, and Resume copies them to a
 * new instance when it rebuilds one. Clicking a row's leader opens a view-only HeroDetail. The
 * title slides in and out over m_MoveSpeed seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MateSelectControl : BaseWnd
{
    public GameObject m_MateTitle;
    public GameObject m_MateMenu;
    public GameObject m_MateOrder;

    public UILabel m_OrderLabel;

    public Transform m_MateGrid;

    private Vector3 m_MateTitleStartPos;

    /// <summary>
    /// Keyed by row index 0..n-1, so MateUpdate can look rows up by the same index as the mate
    /// list.
    /// </summary>
    private SortedList<int, MateSelect> m_MateList = new SortedList<int, MateSelect>();

	public static string m_Path = "THSGUIEx/VestigesWnd/VES_SELECT_MATE";
	public uint m_MapID;
	public uint m_PointID;
	
	public _POINTDATA_.Type m_NowType;
	
	public static MateSelectControl Create()
	{
		// Resume checks m_Instance to decide whether a new window must be built.
		MateSelectControl _Wnd = ((GameObject)GameObject.Instantiate(Resources.Load(m_Path))).GetComponent<MateSelectControl>();
		_Wnd.m_Instance = _Wnd.gameObject;
		return _Wnd;
	}

    protected override void Init()
    {
        // The start position is saved before the title is moved 750 units left, so TitleOpen can
        // slide it back.
        m_MateTitleStartPos = m_MateTitle.transform.position;
        m_MateTitle.transform.position += new Vector3(-750, 0, 0);

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }
        m_MateTitle.SetActive(true);
        m_MateMenu.SetActive(true);
        m_MateOrder.SetActive(true);
    }

    /// <summary>
    /// Four cases: with no instance a fresh window is built; an inactive instance or a hidden menu
    /// reopens and reloads. Otherwise the rows are refreshed in place and MainScreenControll.g_Lock
    /// is cleared.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            MateSelectControl _Wnd = MateSelectControl.Create();
            // The selection state is copied to the new window.
            _Wnd.m_NowType = m_NowType;
            _Wnd.m_MapID = m_MapID;
            _Wnd.m_PointID = m_PointID;
            _Wnd.Open();
        }
        else if (m_Instance != null && m_Instance.activeSelf == false)
        {
            Open();
        }
        else if (m_MateMenu.activeSelf == false)
        {
            Open();
        }
        else
        {
            MateUpdate();
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// Rows are rebuilt before the base window opens.
    /// </summary>
    public override void Open()
    {
        LoadMate();
        base.Open();
    }
    // 讀檔方法
    void LoadMate()
    {
        m_OrderLabel.text = GData.PlayerParams.SetMateOrderLabel();

        m_MateList.Clear();
        // m_Objs is refilled with the new rows, which Init and TitleLeave reposition.
        m_Objs.Clear();

        for (int i = 0; i < m_MateGrid.childCount; i++)
        {
            Destroy(m_MateGrid.GetChild(i).gameObject);
        }
        // Unity's Destroy takes effect at the end of the frame, so detaching keeps the old
        // children out of the grid while the new rows are added.
        m_MateGrid.DetachChildren();

        Object Obj = Resources.Load("THSGUIEx/VestigesWnd/Mate");
        List<M2C_DB_FRIEND_DATA> Mate = GData.PlayerParams.GetMate();
        for (int i = 0; i < Mate.Count; i++)
        {
            GameObject go_temp = (GameObject)Instantiate(Obj);
            MateSelect _Temp = go_temp.GetComponent<MateSelect>();
            _Temp.transform.parent = m_MateGrid;
            // Rows are 165 units apart going down: row 2 sits at y = -330.
            _Temp.transform.localPosition = new Vector3(0, -165 * i, 0);
            _Temp.SetData(Mate[i]);
            _Temp.m_ClickFunc = new MateSelect.Click(Click);
            _Temp.m_MateLeader.m_ClickFunc = new HeroSet.Click(IconClick);
            m_MateList.Add(i, _Temp);
            m_Objs.Add(go_temp.transform);
        }
    }
    // 觸發方法
    void Click(DB_HERO_DATA Leader, string MateID, bool IsFriend)
    {
        // The new window is created hidden under the same parent and queued as the next window;
        // Leave then starts this window's exit.
        TeamSelectControl _WndTemp = TeamSelectControl.Create();
        _WndTemp.m_PointID = m_PointID;


        _WndTemp.m_MateID = MateID;
        _WndTemp.m_NowType = m_NowType;
        _WndTemp.m_IsFriend = IsFriend;
        _WndTemp.m_MateHero = Leader;
        _WndTemp.transform.parent = this.transform.parent;
        _WndTemp.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = _WndTemp;
        m_MainScreenControll.m_NextAction = 
            MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    // 顯示頭像
    void IconClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // Buttons, drag box and neighbour navigation are turned off so the hero is only viewed;
        // NextStep is called at once.
        HeroDetail _Wnd = HeroDetail.Create();
        _Wnd.m_Action.SetActive(false);
        _Wnd.m_ActionSD.SetActive(false);
        _Wnd.m_LockBtn.SetActive(false);
        _Wnd.m_CombineBtn.SetActive(false);

        _Wnd.m_DetailLeftBtn.SetActive(false);
        _Wnd.m_DetailRightBtn.SetActive(false);
        _Wnd.m_Momo.SetActive(false);
        _Wnd.m_IsShare = false;
        _Wnd.m_IsOpenPoint = false;
        _Wnd.m_DragBox.enabled = false;
        _Wnd.m_IsOpenPoint = false;
        _Wnd.m_DetailLeftBtn = null;
        _Wnd.m_DetailRightBtn = null;
        _Wnd.m_HeroData = Hero;
        _Wnd.transform.parent = this.transform;
        m_MainScreenControll.m_NextWnd = _Wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

	void OrderOpen(){
		Order _Wnd = Order.Create ();
		_Wnd.m_OrderTarget = Order.OrderTarget.FRIEND;
		_Wnd.transform.parent = this.transform;
		m_MainScreenControll.m_NextWnd = _Wnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.NextStep();
	}

    void MateUpdate()
    {
        m_OrderLabel.text = GData.PlayerParams.SetMateOrderLabel();
        List<M2C_DB_FRIEND_DATA> Mate = GData.PlayerParams.GetMate();
        // Rows are refreshed only when the counts match. A different count leaves the rows as they
        // are until the next LoadMate.
        if (Mate.Count == m_MateList.Count)
        {
            for (int i = 0; i < Mate.Count; i++)
            {
                m_MateList[i].SetData(Mate[i]);
            }
        }
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        float fStartTime = Time.time;
        // The lerp factor is elapsed time over m_MoveSpeed. With m_MoveSpeed 0.5, after 0.25 s the
        // title is halfway, 375 units left of its start. The line after the loop snaps it exactly
        // home.
        while ((Time.time - fStartTime) < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_MateTitle.transform.position = Vector3.Lerp(m_MateTitleStartPos + TitleMoveDis, m_MateTitleStartPos, fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MateTitle.transform.position = m_MateTitleStartPos;
    }

    /// <summary>
    /// After sliding out, the panels are hidden, the rows reset to x = 0 and the title restored, so
    /// a later Init or Open starts from the same layout. NextStep is called only after this reset.
    /// </summary>
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        float fStartTime = Time.time;
        while ((Time.time - fStartTime) < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_MateTitle.transform.position = Vector3.Lerp(m_MateTitleStartPos, m_MateTitleStartPos + TitleMoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MateTitle.transform.position = m_MateTitleStartPos + TitleMoveDis;
        m_MateTitle.SetActive(false);
        m_MateMenu.SetActive(false);
        m_MateOrder.SetActive(false);

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(0, Obj.localPosition.y, Obj.localPosition.z);
        }
        m_MateTitle.transform.position = m_MateTitleStartPos;
        m_MainScreenControll.NextStep();
    }
}
