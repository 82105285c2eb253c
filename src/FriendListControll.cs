/*
 * Shows the player's friends as a scrolling list of rows, one row per entry from the player data's
 * friend list, and drives a floating detail panel for the friend that was clicked. Open rebuilds
 * the rows through LoadFriend, while Resume either creates the window, reopens it, or only
 * refreshes the existing rows in place. Delete, lock and energy actions from the panel take the
 * shared MainScreenControll.g_Lock flag and post a packet, and the matching public response method
 * refreshes the view and releases the flag. TitleOpen and TitleLeave slide the title bar 750 units
 * in from the left and back out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
public class FriendListControll : BaseWnd 
{
    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public UILabel m_OrderLabel;
    public Transform m_ListGrid;
    public UIDraggablePanel m_ListDragPanel;
    public UILabel m_FriendNumber;
    public FriendMessageControll m_FriendMessageControll;
    /// <summary>
    /// World position the title bar rests at when shown; Init records it before shifting the bar,
    /// and both title animations move relative to it.
    /// </summary>
    Vector3 m_ListTitleStartPos;
    /// <summary>
    /// Row that was clicked last, so FriendLockResponse can refresh that row's lock icon along with
    /// the panel.
    /// </summary>
    FriendSet m_NowFriend;
    /// <summary>
    /// Friend ID held between FriendDelect asking for confirmation and DelectEnter sending the
    /// delete packet.
    /// </summary>
    string m_DelectFriendID = string.Empty;
    /// <summary>
    /// Rows in the same order as the list GetFriendList returned when they were built; FriendUpdate
    /// relies on that index match.
    /// </summary>
    List<FriendSet> m_FriendList = new List<FriendSet>();
    /// <summary>
    /// 创建好友UI对象
    /// </summary>
    /// <returns>好友UI</returns>
    public static string m_Path = "THSGUIEx/FriendWnd/02_FriendList";
    /// <summary>
    /// Loads the list prefab from m_Path, instantiates it and records the new object as m_Instance,
    /// which Resume checks to tell a first opening from a later one.
    /// </summary>
    public static new FriendListControll Create()
    {
        FriendListControll obj = ((GameObject)Instantiate(Resources.Load(m_Path))).GetComponent<FriendListControll>();
        obj.m_Instance = obj.gameObject;
        return obj;
    }
    protected override void Init()
    {
        // Record the resting position first, then move the title 750 units left so TitleOpen can
        // slide it back from there.
        this.m_ListTitleStartPos = this.m_ListTitle.transform.position;
        this.m_ListTitle.transform.position += new Vector3(-750, 0, 0);
        this.m_ListTitle.SetActive(true);
        this.m_ListMenu.SetActive(true);
        this.m_FriendNumber.transform.parent.gameObject.SetActive(true);
        // Every transform already in m_Objs is moved to the m_LeaveX column, keeping its height
        // and depth.
        foreach (Transform tf in m_Objs)
        {
            tf.localPosition = new Vector3(m_LeaveX, tf.localPosition.y, tf.localPosition.z);
        }
    }


    //上一个界面为战斗设置的时候
    public override void Resume()
    {
        //当第一次打开该界面时，直接跳转至Create方法
        if (m_Instance == null)
        {
            FriendListControll win = FriendListControll.Create();
            win.Open();
        }
        //当点击战斗设置的Upper回调打开该界面时
        else if (m_Instance != null && (m_ListTitle.activeSelf == false))
        {
            Open();
        }
        //当点击英雄 - 战斗设置中的Upper打开该界面时
        else
        {
            // The window is still showing, so rows are only refreshed in place and the global lock
            // is released without reopening.
            FriendUpdate();
            MainScreenControll.g_Lock = false;
        }
    }

    public override void Open()
    {
        // Rows are rebuilt, and m_Objs refilled, before the base open runs.
        LoadFriend();
        base.Open();
    }

    public override void Back()
    {
        // While the detail panel is showing, back only closes the panel and the list window stays
        // open.
        if (m_FriendMessageControll.gameObject.activeSelf)
        {
            FriendMsgClose();
        }
        else
        {
            base.Back();
        }
    }

    void LoadFriend()
    {
        m_OrderLabel.text = GData.PlayerParams.SetFriendOrderLabel();
        // Both lists are emptied before rebuilding, so rows from an earlier load are never kept or
        // updated.
        m_Objs.Clear();
        m_FriendList.Clear();
        // Unity's Destroy only takes effect at the end of the frame, so the old rows would still
        // count as children; DetachChildren below takes them off the grid at once.
        for (int i = 0; i < m_ListGrid.childCount; i++)
        {
            UnityEngine.Object.Destroy(m_ListGrid.GetChild(i).gameObject);
        }
        //重新做一次处理，把当前m_ListGrid下的直接子物体进行处理
        m_ListGrid.DetachChildren();
        // Header shows the current friend count against the friend limit, using tip string 36 as
        // the format.
        m_FriendNumber.text = string.Format(GData.GetTipString(36), GData.PlayerParams.m_Friends.Count, GData.PlayerParams.GetFriendLimit());
        // Starts from the highest friend unique ID already stored, and the loop raises it to the
        // highest ID in the list.
        long friendNumber = GData.PlayerParams.m_lFriendNumber;
        List<M2C_DB_FRIEND_DATA> friendList = GData.PlayerParams.GetFriendList();
        UnityEngine.Object obj = Resources.Load("THSGUIEx/FriendWnd/Friend");
        for (int i = 0; i < friendList.Count; i++)
        {
            FriendSet amaset = ((GameObject)Instantiate(obj)).GetComponent<FriendSet>();
            amaset.gameObject.transform.parent = m_ListGrid;
            // Rows are stacked 165 units apart going down: the third friend, i = 2, sits at y =
            // -330.
            amaset.gameObject.transform.localPosition = new Vector3(0, -165 * i, 0);
            amaset.SetData(friendList[i]);
            // Clicks on the row open the detail panel, while clicks on the leader icon go straight
            // to the hero detail window.
            amaset.m_ClickFunc = new FriendSet.Click(Click);
            amaset.m_FriendLeader.m_ClickFunc = new HeroSet.Click(LeaderIconClick);
            m_FriendList.Add(amaset);
            m_Objs.Add(amaset.transform);
            if (friendNumber < friendList[i].lUniqueID)
            {
                friendNumber = friendList[i].lUniqueID;
            }
        }
        // Only a higher ID is reported: with a stored value of 10 and list IDs 8, 12 and 11,
        // friendNumber ends at 12 and an update carrying 12 is posted in the background. The rows
        // built above compared their IDs against the stored value before this update, which
        // decides their new mark.
        if (friendNumber > GData.PlayerParams.m_lFriendNumber)
        {
            C2M_UpdateFriendNumber update = new C2M_UpdateFriendNumber();
            update.lFriendNumber = friendNumber;
            GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketBackground, update);
        }
    }
    //点击好友事件
    void Click(M2C_DB_FRIEND_DATA Friend, FriendSet NowFriend)
    {
        // Delegates are reassigned on every click, so the panel always calls back into this list.
        if (Friend != null)
        {
            m_NowFriend = NowFriend;
            m_FriendMessageControll.SetData(Friend);
            m_FriendMessageControll.gameObject.SetActive(true);
            m_FriendMessageControll.m_Close = new FriendMessageControll.MsgClose(FriendMsgClose);
            m_FriendMessageControll.m_Detail = new FriendMessageControll.MsgDetail(FriendLeaderDetailOpen);
            m_FriendMessageControll.m_FriendDelect = new FriendMessageControll.FriendDelect(FriendDelect);
            m_FriendMessageControll.m_Lock = new FriendMessageControll.MsgFriendLock(FriendLock);
            m_FriendMessageControll.m_SendEnergy = new FriendMessageControll.Send(SendEnergy);
            m_FriendMessageControll.m_ReciveEnergy = new FriendMessageControll.Recive(ReciveEnergy);
        }
    }

    #region 好友信息面板事件

    void FriendMsgClose()
    {
        m_FriendMessageControll.gameObject.SetActive(false);
    }

    void FriendDelect(M2C_DB_FRIEND_DATA Friend)
    {
        // Each panel action here uses the static g_Lock flag: it returns if another request is
        // pending and otherwise takes the flag, which a response method, the cancel handler or
        // OnTimeout later clears.
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;
        // The ID is kept for DelectEnter because the confirm callback takes no arguments.
        m_DelectFriendID = Friend.pFriendID;
        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(GData.GetTipString(021), new CommonAskWnd.Func(DelectEnter), new CommonAskWnd.Func(DelectCancel));
    }

    bool DelectCancel()
    {
        // No packet is sent on cancel, so the lock taken in FriendDelect is released here.
        MainScreenControll.g_Lock = false;
        return true;
    }

    bool DelectEnter()
    {
        // The request names the player by m_pInviteId and the friend by the ID saved in
        // FriendDelect; the lock stays taken until FriendDelectResponse.
        C2M_DelFriend Delect = new C2M_DelFriend();
        Delect.pUserID = GData.PlayerParams.m_pInviteId;
        Delect.pFriendID = m_DelectFriendID;
        NetworkTask.PostPacket(Delect, this);
        return true;
    }

    /// <summary>
    /// 删除好友返回协议
    /// </summary>
    public void FriendDelectResponse()
    {
        // After a deletion the panel is hidden, the rows are rebuilt from player data and the
        // scroll panel returns to its start position.
        MainScreenControll.g_Lock = false;
        m_FriendMessageControll.gameObject.SetActive(false);
        LoadFriend();
        m_ListDragPanel.ResetPosition();
    }

    void LeaderIconClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        // The clicked HeroSet is not used; only the hero data is passed on.
        FriendLeaderDetailOpen(Hero);
    }

    void FriendLeaderDetailOpen(DB_HERO_DATA Hero)
    {
        // Opens the leader in the hero detail window in a view-only form: its action, lock,
        // combine and side buttons are hidden, dragging is switched off, and the main screen then
        // loads it as the next window.
        HeroDetail hd = HeroDetail.Create();
        hd.m_Action.SetActive(false);
        hd.m_ActionSD.SetActive(false);
        hd.m_LockBtn.SetActive(false);
        hd.m_CombineBtn.SetActive(false);
        hd.m_DetailLeftBtn.SetActive(false);
        hd.m_DetailRightBtn.SetActive(false);
        hd.m_Momo.SetActive(false);
        hd.m_IsShare = false;
        hd.m_IsOpenPoint = false;
        hd.m_DragBox.enabled = false;
        hd.m_DetailLeftBtn = null;
        hd.m_DetailRightBtn = null;
        hd.m_HeroData = Hero;
        hd.transform.parent = this.transform;
        this.m_MainScreenControll.m_NextWnd = hd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    void FriendLock(M2C_DB_FRIEND_DATA Friend, bool IsLock)
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;
        // The packet carries the requested lock state; FriendLockResponse reads the updated entry
        // back from player data.
        C2M_LockFriend Lock = new C2M_LockFriend();
        Lock.FriendID = Friend.pFriendID;
        Lock.IsLock = IsLock;
        NetworkTask.PostPacket(Lock, this);
    }

    public void FriendLockResponse(string FriendID)
    {
        M2C_DB_FRIEND_DATA Friend = new M2C_DB_FRIEND_DATA();
        // The entry is looked up again by ID; if it is not found nothing is refreshed, but the
        // lock is still released.
        if (GData.PlayerParams.m_Friends.TryGetValue(FriendID, out Friend))
        {
            m_FriendMessageControll.SetData(Friend);
            m_NowFriend.SetData(Friend);
        }
        MainScreenControll.g_Lock = false;
    }

    void SendEnergy(string FriendID)
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;
        C2M_SendEnergy Send = new C2M_SendEnergy();
        Send.pSenderID = GData.PlayerParams.m_pInviteId;
        Send.pReciverID = FriendID;
        NetworkTask.PostPacket(Send, this);
    }

    public void SendEnergyResponse(M2C_DB_FRIEND_DATA Friend)
    {
        // The panel is refreshed with the friend data from the response, so the send button shows
        // its new state.
        m_FriendMessageControll.SetData(Friend);
        MainScreenControll.g_Lock = false;
    }

    void ReciveEnergy(string FriendID)
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;
        C2M_ReciveEnergy Recive = new C2M_ReciveEnergy();
        Recive.pReciverID = GData.PlayerParams.m_pInviteId;
        Recive.pSenderID = FriendID;
        NetworkTask.PostPacket(Recive, this);
    }

    public void ReciveEnergyResponse(M2C_DB_FRIEND_DATA Friend)
    {
        // Same as the send response, here for the receive button.
        m_FriendMessageControll.SetData(Friend);
        MainScreenControll.g_Lock = false;
    }
    #endregion
    #region 好友排序

    void OrderOpen()
    {
        // Opens the sort window aimed at friends as the next window; the sort label here is read
        // again by LoadFriend or FriendUpdate.
        Order order = Order.Create();
        order.m_OrderTarget = Order.OrderTarget.FRIEND;
        order.transform.parent = this.transform;
        this.m_MainScreenControll.m_NextWnd = order;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }
    #endregion
    #region 好友状态更新
    void FriendUpdate()
    {
        m_OrderLabel.text = GData.PlayerParams.SetFriendOrderLabel();
        List<M2C_DB_FRIEND_DATA> FriendList = GData.PlayerParams.GetFriendList();
        // Rows are refreshed in place only when the count still matches; with 5 rows and 6 friends
        // nothing changes here, and only LoadFriend adds the sixth row.
        if (FriendList.Count == m_FriendList.Count)
        {
            for (int i = 0; i < FriendList.Count; i++)
            {
                m_FriendList[i].SetData(FriendList[i]);
            }
        }
    }
    #endregion

    void OnTimeout()
    {
        // Clears the global lock, the same release each response method performs.
        MainScreenControll.g_Lock = false;
    }

    protected override IEnumerator TitleOpen()
    {
        // m_MoveSpeed acts as the duration in seconds: with 0.5, at 0.25 s the factor is 0.5 and
        // the title sits 375 units left of its rest position.
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ListTitle.transform.position = Vector3.Lerp(m_ListTitleStartPos + TitleMoveDis, m_ListTitleStartPos, fFactor);
            yield return new WaitForEndOfFrame();
        }
        // The loop stops before the factor reaches 1, so the final position is set exactly.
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
        m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
        m_ListTitle.SetActive(false);
        m_ListMenu.SetActive(false);
        m_FriendNumber.transform.parent.gameObject.SetActive(false);
        //恢复坐标，否则SetActive(false)后，再重新打开会直接读取在原来的位置而不是最左端
        m_ListTitle.transform.position = m_ListTitleStartPos;
        // Rows are moved to m_OpenX while hidden, and NextStep lets the main screen continue once
        // the slide-out is done.
        foreach (Transform tf in m_Objs)
        {
            tf.localPosition = new Vector3(m_OpenX, tf.localPosition.y, tf.localPosition.z);
        }
        m_MainScreenControll.NextStep();
    }
}
