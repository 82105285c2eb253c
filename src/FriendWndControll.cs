/*
 * A friends-and-mail hub window whose buttons each queue another window and leave. The caller sets
 * m_NowMode before Open, which shows only that mode's buttons, lays them out and fills the badges
 * from GData.PlayerParams. Each button handler does nothing while MainScreenControll.g_Lock is
 * set. Otherwise OpenNext sets the lock, hands the new window to the main screen as m_NextWnd with
 * LOAD_NEXT_WND, and leaves. TitleLeave then hides the hub and calls NextStep so the main screen
 * carries on.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Friends and mail hub. The main screen sets m_NowMode before opening; each mode shows its own
/// buttons, which open the friend list, the ID search, the friend requests and the mailbox.
/// </summary>
public class FriendWndControll : BaseWnd
{
    public enum Mode
    {
        FRIEND,
        MAIL,
    }
    public Mode m_NowMode = Mode.FRIEND;

    public GameObject m_Title;
    public GameObject m_Menu;
    public GameObject[] m_FriendButtons;
    public GameObject[] m_MailButtons;

    /// <summary>
    /// Badges: friends added since the list was last seen, pending requests, unread mails.
    /// </summary>
    public UILabel m_FriendNews;
    public UILabel m_RequestNews;
    public UILabel m_MailNews;

    public static string m_Path = "THSGUIEx/FriendWnd/FriendWnd";
    public static FriendWndControll Create()
    {
        // m_Instance is set to the window's own GameObject; Resume checks it to tell whether this
        // hub still exists.
        FriendWndControll wnd = (GameObject.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<FriendWndControll>();
        wnd.m_Instance = wnd.gameObject;
        return wnd;
    }

    protected override void Init()
    {
        base.Init();
        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    public override void Resume()
    {
        // If the hub is gone, a fresh one is made and opened. If its menu is hidden after
        // TitleLeave, it reopens. If it is already showing, only the lock is released.
        if (m_Instance == null)
        {
            FriendWndControll wnd = Create();
            wnd.Open();
        }
        else if (m_Instance != null && m_Menu.activeSelf == false)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// Only the current mode's buttons are shown, stacked 160 units apart.
    /// </summary>
    public override void Open()
    {
        foreach (GameObject Btn in m_FriendButtons) Btn.SetActive(m_NowMode == Mode.FRIEND);
        foreach (GameObject Btn in m_MailButtons) Btn.SetActive(m_NowMode == Mode.MAIL);

        GameObject[] Buttons = m_NowMode == Mode.FRIEND ? m_FriendButtons : m_MailButtons;
        m_Objs.Clear();
        for (int i = 0; i < Buttons.Length; ++i)
        {
            // With three buttons, they sit at y 0, -160 and -320. m_Objs is rebuilt so that
            // TitleLeave moves only the current mode's buttons.
            Buttons[i].transform.localPosition = new Vector3(0, -160 * i);
            m_Objs.Add(Buttons[i].transform);
        }

        SetNewsIcon();
        base.Open();
    }

    public void SetNewsIcon()
    {
        int Count = 0;
        foreach (M2C_DB_FRIEND_DATA data in GData.PlayerParams.m_Friends.Values)
        {
            // A friend whose lUniqueID is above m_lFriendNumber counts as new. Each badge is
            // hidden when its count is zero.
            if (data.lUniqueID > GData.PlayerParams.m_lFriendNumber) Count++;
        }
        m_FriendNews.text = Count.ToString();
        m_FriendNews.gameObject.SetActive(Count > 0);

        Count = GData.PlayerParams.GetCheckFriendList().Count;
        m_RequestNews.text = Count.ToString();
        m_RequestNews.gameObject.SetActive(Count > 0);

        Count = 0;
        foreach (M2C_DB_MAIL_DATA data in GData.PlayerParams.m_Mails.Values)
        {
            if (!data.IsRead()) Count++;
        }
        m_MailNews.text = Count.ToString();
        m_MailNews.gameObject.SetActive(Count > 0);
    }

    private void FriendList()
    {
        // While the lock is set, a second tap cannot queue another window.
        if (MainScreenControll.g_Lock) return;
        OpenNext(FriendListControll.Create());
    }

    private void IDSearch()
    {
        if (MainScreenControll.g_Lock) return;
        OpenNext(IDSearchControll.Create());
    }

    private void FriendRequest()
    {
        if (MainScreenControll.g_Lock) return;
        ReceiveMailControll NewWnd = ReceiveMailControll.Create();
        NewWnd.m_MessageType = ReceiveMailControll.MessageType.FRIEND_REQUEST;
        OpenNext(NewWnd);
    }

    private void ReceiveMail()
    {
        if (MainScreenControll.g_Lock) return;
        ReceiveMailControll NewWnd = ReceiveMailControll.Create();
        NewWnd.m_MessageType = ReceiveMailControll.MessageType.MAIL;
        OpenNext(NewWnd);
    }

    private void SendMail()
    {
        if (MainScreenControll.g_Lock) return;
        OpenNext(SendMailControl.Create());
    }

    /// <summary>
    /// Queues the new window hidden under this one; it opens once this hub has left.
    /// </summary>
    private void OpenNext(BaseWnd NewWnd)
    {
        // The lock is set before Leave, so any tap during the hub's exit is ignored until the lock
        // is cleared.
        MainScreenControll.g_Lock = true;

        NewWnd.transform.parent = transform;
        // The new window stays hidden under this hub until the main screen loads it.
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    protected override IEnumerator TitleLeave()
    {
        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        foreach (Transform Obj in m_Objs)
        {
            // Each button is moved back to the open x while keeping its y, ready for the next
            // Open.
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        // This returns control to the main screen, which then acts on the m_NextAction set by
        // OpenNext.
        m_MainScreenControll.NextStep();
        yield break;
    }
}
