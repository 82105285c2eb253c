using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Home window: opens the adventure and guild hubs and the mailbox, and shows the mail and award
/// counts.
/// </summary>
public class MainPageWndControl : BaseWnd
{
    public GameObject m_Menu;
    public UILabel m_MailCount;
    public UILabel m_AwardCount;

    public delegate void Click();
    public Click m_MailClick;

    public static string m_Path = "THSGUIEx/MainPageWnd/MainPageWnd";
    public static MainPageWndControl Create()
    {
        MainPageWndControl wnd = (GameObject.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<MainPageWndControl>();
        wnd.m_Instance = wnd.gameObject;
        return wnd;
    }

    protected override void Init()
    {
        base.Init();
        m_Menu.SetActive(true);
    }

    public override void Resume()
    {
        if (m_Instance == null)
        {
            MainPageWndControl wnd = Create();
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

    public override void Open()
    {
        SetMailCount();
        UpdateAwards();
        base.Open();
    }

    /// <summary>
    /// Unread mails plus pending friend requests, since the mailbox holds both.
    /// </summary>
    public void SetMailCount()
    {
        int Count = GData.PlayerParams.GetCheckFriendList().Count;
        foreach (M2C_DB_MAIL_DATA data in GData.PlayerParams.m_Mails.Values)
        {
            if (!data.IsRead()) Count++;
        }
        m_MailCount.text = Count.ToString();
        m_MailCount.gameObject.SetActive(Count > 0);
    }

    /// <summary>
    /// Awards to collect plus finished explorations, the same counts the adventure hub shows.
    /// </summary>
    public void UpdateAwards()
    {
        int Count = GData.PlayerParams.GetAllAwardCount() + GData.PlayerParams.GetExploreEnd();
        m_AwardCount.text = Count.ToString();
        m_AwardCount.gameObject.SetActive(Count > 0);
    }

    /// <summary>
    /// Shows the newest main bulletin, only while it is within its time window.
    /// </summary>
    public void LoadMainBulletin()
    {
        M2C_DB_GOVERNMENT_DATA Bulletin = null;
        foreach (M2C_DB_GOVERNMENT_DATA item in GData.PlayerParams.m_GovernmentList.Values)
        {
            if (item.IsMainBulletun && (Bulletin == null || item.lStartTime > Bulletin.lStartTime))
                Bulletin = item;
        }
        if (Bulletin == null || Bulletin.lEndTime < GData.ServerTime || Bulletin.lStartTime > GData.ServerTime)
            return;

        ShowTextControll Control = ShowTextControll.Create();
        Control.gameObject.transform.parent = gameObject.transform;
        Control.SetData(Bulletin.title, Bulletin.content);
        Control.StartOpen(false);
    }

    private void Vestiges()
    {
        if (MainScreenControll.g_Lock) return;
        OpenNext(VestigesWndControll.Create());
    }

    private void Guild()
    {
        if (MainScreenControll.g_Lock) return;
        OpenNext(GuildWndControl.Create());
    }

    /// <summary>
    /// Queues the hub hidden under this window; it opens once this window has left.
    /// </summary>
    private void OpenNext(BaseWnd NewWnd)
    {
        MainScreenControll.g_Lock = true;

        NewWnd.transform.parent = transform;
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    private void MailClick()
    {
        if (m_MailClick != null)
        {
            m_MailClick();
        }
    }

    protected override IEnumerator TitleLeave()
    {
        m_Menu.SetActive(false);

        // Puts the buttons back at m_OpenX while hidden, as the other hubs do.
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_MainScreenControll.NextStep();
        yield break;
    }
}
