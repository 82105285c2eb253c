/*
 * Builds and animates the ranking panel of a window derived from BaseWnd. Open rebuilds the
 * entries from GData.PlayerParams.m_Ranks, Init parks the title and menu 750 units off either
 * side, and WndOpen slides them back. WndLeave slides them out, hides them and calls
 * m_MainScreenControll.NextStep. Each LateUpdate while the panel reports visibility,
 * RankPanelRefresh enables only the entries whose stored Center lies near the clip area.
 * MainScreenControll.g_Lock is shared state: SendAddFriend takes it, while the end of WndOpen,
 * Resume on a showing window and AddFriendResponse release it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class RankSubControl : BaseWnd
{
    #region 物件
    /// <summary>
    /// 排行Title物件
    /// </summary>
    public GameObject m_RankTitle = null;
    /// <summary>
    /// 排行選單物件
    /// </summary>
    public GameObject m_RankMenu = null;
    /// <summary>
    /// 排行清單父層
    /// </summary>
    public Transform m_RankGrid = null;
    /// <summary>
    /// 排行種類字樣
    /// </summary>
    public UILabel m_RankType = null;
    /// <summary>
    /// 自己的排行
    /// </summary>
    public RankSet m_SelfRank = null;
    /// <summary>
    /// Wnd的路徑
    /// </summary>
    static public string m_Path = "THSGUIEx/VestigesWnd/VES_SUB_RANK";
    /// <summary>
    /// 排行Title的初始座標
    /// </summary>
    private Vector3 m_RankTitleStartPos;
    /// <summary>
    /// 排行選單的初始座標
    /// </summary>
    private Vector3 m_RankMenuStartPos;
    /// <summary>
    /// 清單
    /// </summary>
    public List<GameObject> m_RankList = new List<GameObject>();
    /// <summary>
    /// 目前的排行種類
    /// </summary>
    public uint m_NowRankType = 1u;
    #endregion

    #region 產生方程式
    static public RankSubControl Create()
    {
        // Loads the prefab at m_Path, instantiates it and takes its RankSubControl. m_Instance is
        // set to the new object so that a later Resume on it treats the window as existing.
        RankSubControl Wnd = ((GameObject)RankSubControl.Instantiate(Resources.Load(RankSubControl.m_Path))).GetComponent<RankSubControl>();
        Wnd.m_Instance = Wnd.gameObject;
        return Wnd;
    }

    #endregion

    #region 初始化
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        // Start positions must be captured before the offsets below, because WndOpen and WndLeave
        // lerp relative to them. WndLeave puts the objects back at these positions, so the next
        // Init reads the same values.
        m_RankTitleStartPos = m_RankTitle.transform.position;
        m_RankMenuStartPos = m_RankMenu.transform.position;

        // Title goes 750 world units left and menu 750 right, the same offsets WndOpen starts
        // from.
        m_RankTitle.transform.position += new Vector3(-750.0F, 0.0F, 0.0F);
        m_RankMenu.transform.position += new Vector3(750.0F, 0.0F, 0.0F);

        m_RankTitle.SetActive(true);
        m_RankMenu.SetActive(true);

        m_SelfRank.gameObject.SetActive(true);
    }

    public override void Resume()
    {
        // Three cases: with no window yet, a new one is created and opened; a window whose title
        // was hidden by WndLeave is reopened; a window already showing only releases g_Lock.
        if (m_Instance == null)
        {
            RankSubControl Wnd = RankSubControl.Create();
            Wnd.Open();
        }
        else if ( (m_Instance != null) && m_RankTitle.activeSelf == false)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    private void LateUpdate()
    {
        // Culling runs only while the panel's CheckVisibility is true, once per frame after the
        // Update calls.
        if ( m_MainPanel.CheckVisibility )
        {
            RankPanelRefresh();
        }
    }

    private void RankPanelRefresh()
    {
        // These are the clip area's bounds in grid-local coordinates, widened by 164 horizontally
        // and 82.5 vertically. Example: clipRange (0, 0, 600, 500) with the grid at local (0, 0)
        // gives Left -464, Right 464, Up -332.5 and Down 332.5. Entries at y 0, -165 and -330 are
        // then enabled and the one at -495 is not. Up is the lower y bound.
        float Left = (m_MainPanel.clipRange.x - m_MainPanel.clipRange.z / 2.0F) - m_RankGrid.transform.localPosition.x - 164.0F;
        float Right = (m_MainPanel.clipRange.x + m_MainPanel.clipRange.z / 2.0F) - m_RankGrid.transform.localPosition.x + 164.0F;
        float Up = (m_MainPanel.clipRange.y - m_MainPanel.clipRange.w / 2.0F) - m_RankGrid.transform.localPosition.y - 82.5F;
        float Down = (m_MainPanel.clipRange.y + m_MainPanel.clipRange.w / 2.0F) - m_RankGrid.transform.localPosition.y + 82.5F;

        // The true argument includes inactive children, so hidden entries are tested too.
        foreach (RankSet Rank in m_RankGrid.GetComponentsInChildren<RankSet>(true))
        {
            Rank.enabled = ((Rank.Center.x >= Left) && (Rank.Center.x <= Right)) && ((Rank.Center.y >= Up) && (Rank.Center.y <= Down));
            if (Rank.enabled == true)
            {
                // Enabled entries are refilled from their own m_RankData and snapped back to
                // Center, their layout slot.
                Rank.SetData(Rank.m_RankData);
                Rank.transform.localPosition = Rank.Center;               
            }
        }
        m_MainPanel.Refresh();
    }

    /// <summary>
    /// Wnd的開啟
    /// </summary>
    public override void Open()
    {
        // LoadRank rebuilds the entries first. Init must run before WndOpen, because the coroutine
        // lerps from the positions Init records.
        LoadRank();
        Init();
        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }


    /// <summary>
    /// 讀取排行版
    /// </summary>
    private void LoadRank()
    {
        // Destroy is deferred to the end of the frame, so DetachChildren is what empties the grid
        // at once. Without it, the old children would still count in childCount and
        // GetComponentsInChildren during this frame.
        m_RankList.Clear();
        for (int i = 0; i < m_RankGrid.childCount; ++i )
        {
            GameObject.Destroy(m_RankGrid.GetChild(i).gameObject);
        }

        m_RankGrid.DetachChildren();

        //排序
        List<DB_RANK_DATA> SortList = GData.PlayerParams.m_Ranks;
        // SortList is the same list object as GData.PlayerParams.m_Ranks, not a copy, so this
        // sorts the shared list itself by ascending Rank.
        SortList.Sort(delegate(DB_RANK_DATA x, DB_RANK_DATA y)
            {
                return x.Rank.CompareTo(y.Rank);
            });

            UnityEngine.Object R = Resources.Load("THSGUIEx/VestigesWnd/Rank");
            RankSet Last = null;
        
        // Entries are built in seven passes, and pass i handles the indices j with j % 7 == i.
        // Last carries the clone template within a pass and is reset at the start of each pass.
        for( int i = 0 ; i < 7 ; ++i)
        {
            Last = null;

            for( int j = 0 ; j < SortList.Count ; ++j)
            {
                if( j % 7 != i)
                {
                    continue;
                }

                // Slots are 165 units apart going down, so index 3 sits at y -495.
                Vector3 Pos = new Vector3(0.0F, -165.0F * j, 0.0F);

                // The first and last indices are always instantiated from the prefab and never
                // become Last. Example with 10 entries: pass 0 instantiates 0 and 7; pass 1
                // instantiates 1 and clones it for 8; pass 2 instantiates 2, and also 9 because 9
                // is the last index.
                if(j == 0 || j ==(SortList.Count -1))
                {
                    GameObject RankObj = (GameObject)Instantiate(R);
                    RankSet Rank = RankObj.GetComponent<RankSet>();
                    Rank.transform.parent = m_RankGrid;
                    Rank.transform.localPosition = Pos;
                    Rank.SetData(SortList[j]);
                    Rank.Center = Pos;
                    // Every entry gets SendAddFriend as its add-friend callback.
                    Rank.m_AddFriendFunc = SendAddFriend;
                    m_RankList.Add(RankObj);
                }
                else if(Last == null)
                {
                    GameObject RankObj = (GameObject)Instantiate(R);
                    Last = RankObj.GetComponent<RankSet>();
                    Last.transform.parent = m_RankGrid;
                    Last.transform.localPosition = Pos;
                    Last.SetData(SortList[j]);
                    Last.Center = Pos;
                    Last.m_AddFriendFunc = SendAddFriend;
                    m_RankList.Add(RankObj);

                }
                else
                {
                    // Later entries in a pass are cloned from the previous one and get new data
                    // only through SetRankData. They are not added to m_RankList, which holds only
                    // prefab instances.
                    Last = Last.Clone();
                    Last.SetRankData(SortList[j]);
                    Last.Center = Pos;
                    Last.m_AddFriendFunc = SendAddFriend;
                }

                // The row whose InviteID equals the player's own also fills m_SelfRank. If no row
                // matches, m_SelfRank keeps its earlier data.
                if( SortList[j].InviteID == GData.PlayerParams.m_pInviteId)
                {
                    m_SelfRank.SetData(SortList[j]);
                }
            }
        }
    }

    /// <summary>
    /// 寄發加入好友
    /// </summary>
    /// <param name="InviteID"></param>
    private void SendAddFriend(string InviteID)
    {
        // Ignored while g_Lock is held. The lock set below stays until AddFriendResponse clears
        // it.
        if (MainScreenControll.g_Lock == true)
        {
            return;
        }
        MainScreenControll.g_Lock = true;

        // Passes this window to PostPacket, along with the invitee and the player's own id, name,
        // leader and level.
        NetworkTask.PostPacket(new C2M_AddFriendApply() {
            invitee_id = InviteID,
            invite_id = GData.PlayerParams.m_pInviteId,
            invite_name = GData.PlayerParams.m_pName,
            invite_leader = GData.PlayerParams.m_lLeader,
            invite_level = GData.PlayerParams.m_cLevel }, this);
    }

    /// <summary>
    /// 加入好友的回應
    /// </summary>
    /// <param name="IsSuccess"></param>
    /// <param name="Msg"></param>
    public void AddFriendResponse(bool IsSuccess, string Msg)
    {
        // Releases the lock taken by SendAddFriend, whatever the outcome.
        MainScreenControll.g_Lock = false;

        if (IsSuccess == true)
        {
            // Success uses string-table entry 1035 as the dialog title; failure shows the message
            // with an empty title.
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<UInt32, _STRINGDATA_>.GetData( 1035).pString, Msg, null, null);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, Msg, null, null);
        }
    }

    #endregion

    #region 播放動畫
    private IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0F, 0.0F, 0.0F);
        Vector3 MenuMoveDis = new Vector3(750.0F, 0.0F, 0.0F);

        // fFactor grows from 0 toward 1 over m_MoveSpeed seconds. With m_MoveSpeed 0.5, at 0.25 s
        // it is 0.5 and the title is 375 units left of its start. If m_MoveSpeed is not positive,
        // the loop is skipped.
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_RankTitle.transform.position = Vector3.Lerp(m_RankTitleStartPos + TitleMoveDis, m_RankTitleStartPos, fFactor) ;
            m_RankMenu.transform.position = Vector3.Lerp( m_RankMenuStartPos + MenuMoveDis, m_RankMenuStartPos, fFactor) ;
            yield return new WaitForEndOfFrame();
        }

        // The last frame's factor is below 1, so the positions are snapped to the exact start
        // before g_Lock is released.
        m_RankTitle.transform.position = m_RankTitleStartPos;
        m_RankMenu.transform.position = m_RankMenuStartPos;
        MainScreenControll.g_Lock = false;
        yield break;
    }

    private IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0F, 0.0F, 0.0F);
        Vector3 MenuMoveDis = new Vector3(750.0F, 0.0F, 0.0F);

        float fStartTime = Time.time;

        // Mirror of WndOpen: lerps from the start positions out to the offset positions.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_RankTitle.transform.position = Vector3.Lerp(m_RankTitleStartPos, m_RankTitleStartPos + TitleMoveDis, fFactor) ;
            m_RankMenu.transform.position = Vector3.Lerp(m_RankMenuStartPos, m_RankMenuStartPos + MenuMoveDis, fFactor) ;

            yield return new WaitForEndOfFrame();
        }

        m_RankTitle.transform.position = m_RankTitleStartPos + TitleMoveDis;
        m_RankMenu.transform.position = m_RankMenuStartPos + MenuMoveDis;

        // Hiding the title is what Resume checks before reopening. The positions are then restored
        // so the next Init records the right start.
        m_RankTitle.SetActive(false);
        m_RankMenu.SetActive(false);
        m_SelfRank.gameObject.SetActive(false);

        m_RankTitle.transform.position = m_RankTitleStartPos;
        m_RankMenu.transform.position = m_RankMenuStartPos;
        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion
}
