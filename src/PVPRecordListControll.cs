/*
 * Shows the player's PVP battle history as a scrolling list of rows. Each time the window opens,
 * it clears the grid and sorts the stored DB_PVP_RECORD list by UpdataTime. It then creates one
 * PVPRecordSet row per record and records each row's transform in m_Objs for the BaseWnd slide
 * logic. Tapping a rival's leader icon opens a read-only HeroDetail, which is handed to
 * MainScreenControll as the next window. TitleOpen and TitleLeave slide the title 750 units in and
 * out, and the leave path hides the window and calls NextStep.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PVPRecordListControll : BaseWnd
{
    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public Transform m_ListGrid;
    public UIDraggablePanel m_ListDragPanel;

    /// <summary>
    /// Captured in Init before the title is pushed off-screen; both title coroutines animate
    /// relative to this point.
    /// </summary>
    Vector3 m_ListTitleStartPos;

    List<PVPRecordSet> m_PVPRecordList = new List<PVPRecordSet>();

    public static string m_Path = "THSGUIEx/VestigesWnd/PVPRecordList";
    public static PVPRecordListControll Create()
    {
        PVPRecordListControll pvprecordlistcontroll = ((GameObject)GameObject.Instantiate(Resources.Load(m_Path)))
                                            .GetComponent<PVPRecordListControll>();
        pvprecordlistcontroll.m_Instance = pvprecordlistcontroll.gameObject;
        return pvprecordlistcontroll;
    }

    /// <summary>
    /// Records the title's resting position, then shifts it 750 left so TitleOpen can slide it back
    /// in. Each row in m_Objs is parked at m_LeaveX.
    /// </summary>
    protected override void Init()
    {
        m_ListTitleStartPos = m_ListTitle.transform.position;
        m_ListTitle.transform.position += new Vector3(-750, 0, 0);
        m_ListTitle.SetActive(true);
        m_ListMenu.SetActive(true);
        foreach (var v in m_Objs)
        {
            v.localPosition = new Vector3(m_LeaveX, v.localPosition.y, v.localPosition.z);
        }
    }

    /// <summary>
    /// Three cases: with no live instance, a new window is created and opened; a live window whose
    /// title was hidden by TitleLeave is reopened; otherwise the window is already showing, so only
    /// the global input lock is released.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            PVPRecordListControll instance = Create();
            instance.Open();
        }
        else if (m_Instance != null && !m_ListTitle.activeSelf)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    public override void Open()
    {
        // Rows are rebuilt first so m_Objs already holds the new row transforms when base.Open
        // runs.
        LoadPVPRecord();
        base.Open();
    }

    public override void Back()
    {
        base.Back();
    }

    void LoadPVPRecord()
    {
        m_Objs.Clear();
        m_PVPRecordList.Clear();
        for (int i = 0; i < m_ListGrid.childCount; ++i)
        {
            GameObject.Destroy(m_ListGrid.GetChild(i).gameObject);
        }
        // Destroy takes effect at the end of the frame, so DetachChildren is what empties the grid
        // at once before the new rows are parented.
        m_ListGrid.DetachChildren();
        List<DB_PVP_RECORD> PVPs = GData.PlayerParams.m_PVPRecords;
        // Sorts the shared GData list in place, ascending by UpdataTime, so the oldest record
        // becomes row 0 at the top.
        PVPs.Sort(delegate(DB_PVP_RECORD x, DB_PVP_RECORD y) { return x.UpdataTime.CompareTo(y.UpdataTime); });
        Object obj = Resources.Load("THSGUIEx/VestigesWnd/PVPRecord");
        for (int i = 0; i < PVPs.Count; ++i)
        {
            PVPRecordSet recordSet = ((GameObject)GameObject.Instantiate(obj)).GetComponent<PVPRecordSet>();
            recordSet.gameObject.transform.parent = m_ListGrid;
            // Rows are stacked 165 units apart downward, so i = 2 sits at y = -330.
            recordSet.gameObject.transform.localPosition = new Vector3(0, -165f * (float)i, 0);
            recordSet.SetData(PVPs[i]);
            // Only the leader icon gets a handler here; the row's own m_ClickFunc is left unset.
            recordSet.m_RivalLeader.m_ClickFunc = LeaderIconClick;
            m_PVPRecordList.Add(recordSet);
            m_Objs.Add(recordSet.transform);
        }
    }

    void LeaderIconClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        FriendLeaderDetailOpen(Hero);
    }

    /// <summary>
    /// Builds a read-only hero view by hiding the action, lock, combine, left/right and Momo
    /// controls and disabling dragging. It then clears the left/right references after hiding them.
    /// The view is parented to this window and queued through m_NextWnd, LOAD_NEXT_WND and
    /// NextStep, so MainScreenControll performs the switch.
    /// </summary>
    void FriendLeaderDetailOpen(DB_HERO_DATA Hero)
    {
        HeroDetail instance = HeroDetail.Create();
        instance.m_Action.SetActive(false);
        instance.m_ActionSD.SetActive(false);
        instance.m_LockBtn.SetActive(false);
        instance.m_CombineBtn.SetActive(false);
        instance.m_DetailLeftBtn.SetActive(false);
        instance.m_DetailRightBtn.SetActive(false);
        instance.m_Momo.SetActive(false);
        instance.m_IsShare = false;
        instance.m_IsOpenPoint = false;
        instance.m_DragBox.enabled = false;
        instance.m_DetailLeftBtn = null;
        instance.m_DetailRightBtn = null;
        instance.m_HeroData = Hero;
        instance.transform.parent = base.transform;
        m_MainScreenControll.m_NextWnd = instance;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ListTitle.transform.position = Vector3.Lerp(m_ListTitleStartPos + TitleMoveDis, m_ListTitleStartPos, fFactor);

            yield return new WaitForEndOfFrame();
        }
        // The loop exits with a factor below 1, so the title is snapped to its exact resting
        // place.
        m_ListTitle.transform.position = m_ListTitleStartPos;
    }

    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ListTitle.transform.position = Vector3.Lerp(m_ListTitleStartPos, m_ListTitleStartPos + TitleMoveDis, fFactor);

            yield return new WaitForEndOfFrame();
        }
        // After sliding out, the window is hidden and the title is put back at its start, so the
        // next Init reads a correct start position. Rows are moved to m_OpenX, and NextStep lets
        // the main screen continue its queued action.
        m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
        m_ListTitle.SetActive(false);
        m_ListMenu.SetActive(false);
        m_ListTitle.transform.position = m_ListTitleStartPos;
        foreach (var v in m_Objs)
        {
            v.localPosition = new Vector3(m_OpenX, v.localPosition.y, v.localPosition.z);
        }
        m_MainScreenControll.NextStep();
    }
}
