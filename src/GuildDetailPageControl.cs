/*
 * Shows the player's guild from GData.PlayerParams.m_Guild and m_Member and sends the guild
 * requests from it. Create instantiates the prefab, Init parks the title 750 units left and the
 * m_Objs at m_LeaveX, and Open fills the labels before base.Open starts the slide-in. TitleLeave
 * slides the title out, resets every position and calls NextStep, so MainScreenControll loads the
 * page that OpenNextWnd queued. MainScreenControll.g_Lock is the shared input lock: OpenNextWnd
 * takes it, and Resume frees it when the page is still showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// The player's own guild: name, level, leader, members, points and introduction. The leader can
/// edit the introduction and delete the guild, the others can leave it; everyone can open the
/// member list and the guild reward shop.
/// </summary>
public class GuildDetailPageControl : BaseWnd
{
    public static string m_Path = "THSGUIEx/GuildWnd/GuildDetailPage";

    /// <summary>
    /// Sets m_Instance so that Resume can tell whether this page still exists.
    /// </summary>
    public static GuildDetailPageControl Create()
    {
        GameObject GuildDetailPageWnd = (GameObject)Object.Instantiate(Resources.Load(m_Path));

        GuildDetailPageControl GuildDetailPageControl = GuildDetailPageWnd.GetComponent<GuildDetailPageControl>();

        GuildDetailPageControl.m_Instance = GuildDetailPageControl.gameObject;

        return GuildDetailPageControl;
    }

    protected override void Init()
    {
        // The resting position is read before the shift; TitleOpen and TitleLeave both move the
        // title relative to it.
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
    /// Resume has three cases: a destroyed page is rebuilt and opened, a page that has left (title
    /// hidden) opens again, and a page still on screen only frees the input lock.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            GuildDetailPageControl control = Create();
            control.Open();
        }
        else if (m_Instance != null && m_Title.activeSelf == false)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    private Vector3 m_TitleStartPos;
    public GameObject m_Title;
    public GameObject m_Menu;

    public UILabel m_GuildName;
    public UILabel m_GuildLevel;
    public UILabel m_LeaderName;
    public UILabel m_MemberCount;
    public UILabel m_Contribution;
    public UILabel m_NowPoint;
    public UIInput m_GuildIntro;

    public GameObject m_EditButton;
    public GameObject m_DeleteButton;
    public GameObject m_LeaveButton;

    #region Open And Close
    public override void Open()
    {
        Refresh();

        base.Open();
    }

    /// <summary>
    /// Fills the page from GData.PlayerParams.m_Guild and m_Member; called again after the
    /// introduction was edited.
    /// </summary>
    public void Refresh()
    {
        M2C_DB_GUILD_DATA Guild = GData.PlayerParams.m_Guild;

        m_GuildName.text = Guild.pName;
        m_GuildLevel.text = "LV." + Guild.cLevel;
        m_LeaderName.text = Guild.pMasterName;
        m_MemberCount.text = Guild.uMemberNumber.ToString();
        m_Contribution.text = Guild.uContribution.ToString();
        m_NowPoint.text = GData.PlayerParams.m_Member.uNowPoint.ToString();
        m_GuildIntro.text = Guild.pIntroduction;

        // Member type 3 is the leader, as on the member list.
        bool bIsMaster = GData.PlayerParams.m_Member.cType == 3;
        // Edit and delete show only for the leader and leave only for the others, so the two sets
        // are never visible together.
        m_EditButton.SetActive(bIsMaster);
        m_DeleteButton.SetActive(bIsMaster);
        m_LeaveButton.SetActive(!bIsMaster);
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            // fFactor climbs from 0 to 1; with m_MoveSpeed 0.5, a frame 0.25 s in gives 0.5 and
            // puts the title 375 units left of rest.
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        // The loop can end a frame short of 1, so the title is snapped exactly to rest.
        m_Title.transform.position = m_TitleStartPos;

        yield break;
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

        // The title is placed fully out and hidden, then moved back to rest while inactive, so the
        // next Init reads the resting position again.
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        m_Title.transform.position = m_TitleStartPos;
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        // NextStep lets MainScreenControll carry out m_NextAction, which OpenNextWnd set to
        // LOAD_NEXT_WND.
        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion

    void EditIntro()
    {
        // Sends the current text of the input box as the introduction and resends the member's own
        // comment unchanged; no reply target is passed and the lock is not taken.
        NetworkTask.PostPacket(new C2M_EditGuildIntro()
        {
            lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
            isMaster = GData.PlayerParams.m_Member.cType == 3,
            pGuildIntro = m_GuildIntro.text,
            pMemberIntro = GData.PlayerParams.m_Member.pComment,
        });
    }

    void GuildLeave()
    {
        // The leave request goes out only when the player confirms string 1213; the delegate
        // returns true.
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1213).pString, delegate
        {
            NetworkTask.PostPacket(new C2M_GuildLeave() { lGuildID = GData.PlayerParams.m_Guild.lUniqueID });
            return true;
        });
    }

    void GuildDelete()
    {
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1214).pString, delegate
        {
            NetworkTask.PostPacket(new C2M_GuildDelete() { lGuildID = GData.PlayerParams.m_Guild.lUniqueID });
            return true;
        });
    }

    void MemberList()
    {
        OpenNextWnd(MemberListPageControl.Create());
    }

    void GuildReward()
    {
        OpenNextWnd(GuildRewardPageControl.Create());
    }

    /// <summary>
    /// Same hand-off as GuildWndControl: the next page waits hidden until this one has left.
    /// </summary>
    void OpenNextWnd(BaseWnd Wnd)
    {
        // While another action holds the lock the tap is ignored, so one page cannot be queued
        // twice.
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;

        // The next page hangs under this one and stays hidden until MainScreenControll shows it.
        Wnd.transform.parent = transform;
        Wnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = Wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }
}
