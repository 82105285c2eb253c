/*
 * Drives the ranking menu window inside the MainScreenControll window flow. Create builds it from
 * a Resources prefab, and Init parks the title 750 units to the left and the menu items at
 * m_LeaveX so TitleOpen can slide them in. The two rank buttons post a C2M_GetRank request while
 * holding MainScreenControll.g_Lock. GetRankResponse then queues a RankSubControl as the next
 * window and leaves. TitleLeave slides the title back out, resets positions, hides the parts and
 * calls NextStep so the queued window can load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using assetCache;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class RankControl : BaseWnd
{
    public static string m_Patch = "THSGUIEx/VestigesWnd/VES_RANK";

    public GameObject m_Title;
    public GameObject m_Menu;

    private Vector3 m_TitleStartPos;

    public static RankControl Create()
    {
        // The prefab root must carry a RankControl component. m_Instance is set to the new object
        // so Resume can tell whether a window exists.
        RankControl managerControl = (Instantiate(Resources.Load(m_Patch)) as GameObject).GetComponent<RankControl>();
        managerControl.m_Instance = managerControl.gameObject;

        return managerControl;
    }

    protected override void Init()
    {
        m_TitleStartPos = m_Title.transform.position;
        m_Title.transform.position += new Vector3(-750, 0, 0);
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }
        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    /// <summary>
    /// Opens a fresh window when none exists and reopens a hidden one. If the window is already
    /// showing, it only releases the shared lock.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            RankControl rankControl = Create();
            rankControl.Open();
        }
        else if (m_Instance != null && !m_Title.activeSelf)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// The shared lock blocks a second request while one is pending. The two request methods differ
    /// only in the RankType they send (1 here, 2 in LevelDayRank).
    /// </summary>
    private void LevelHourRank()
    {
        if (MainScreenControll.g_Lock == true)
            return;

        
        MainScreenControll.g_Lock = true;
        C2M_GetRank rank = new C2M_GetRank();
        rank.RankType = 1;
        NetworkTask.PostPacket(rank, this);
    }

    private void LevelDayRank()
    {
        if (MainScreenControll.g_Lock == true)
            return;

        MainScreenControll.g_Lock = true;
        C2M_GetRank rank = new C2M_GetRank();
        rank.RankType = 2;
        NetworkTask.PostPacket(rank, this);
    }

    public void GetRankResponse( uint RankType )
    {
        RankSubControl subControl = RankSubControl.Create();
        subControl.transform.parent = transform;
        subControl.m_NowRankType = RankType;
        // The sub-window is queued and hidden rather than shown now; it appears only after Leave
        // runs and MainScreenControll acts on LOAD_NEXT_WND.
        m_MainScreenControll.m_NextWnd = subControl;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        Leave();
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            // Linear slide over m_MoveSpeed seconds. For example, with m_MoveSpeed 0.5, at 0.25 s
            // the factor is 0.5, so the title is 375 units left of its start.
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact start, because the last frame of the loop stops short of factor 1.
        m_Title.transform.position = m_TitleStartPos;
    }

    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;

        // Puts the menu items back at m_OpenX and restores the title position before hiding, and
        // only then calls NextStep. The queued next window therefore loads after this window is
        // fully out.
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }
        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        m_Title.transform.position = m_TitleStartPos;
        m_MainScreenControll.NextStep();
    }
}
