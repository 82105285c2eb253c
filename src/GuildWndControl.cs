/*
 * Runs the guild main menu: a title and a stacked column of buttons leading to the guild list, the
 * player's own guild, the guild boss and guild creation. Each navigation button posts a request.
 * The matching Response method creates the next window as an inactive child and queues it on the
 * main screen with LOAD_NEXT_WND. It then calls Leave, whose TitleLeave ends in NextStep. Open
 * re-stacks only the buttons active in the hierarchy and makes them the animated m_Objs set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class GuildWndControl : BaseWnd
{
    /// <summary>
    /// All menu buttons; Open lays out and animates only those active in the hierarchy at that
    /// moment.
    /// </summary>
    public GameObject[] m_ButtonList;

    public static string m_Path = "THSGUIEx/GuildWnd/GuildWnd";

    public static GuildWndControl Create()
    {
        GameObject GuildWnd = (GameObject)Object.Instantiate(Resources.Load(m_Path));

        GuildWndControl GuildWndControl = GuildWnd.GetComponent<GuildWndControl>();

        GuildWndControl.m_Instance = GuildWndControl.gameObject;

        return GuildWndControl;
    }

    private Vector3 m_TitleStartPos;
    public GameObject m_Title;
    public GameObject m_Menu;

    protected override void Init()
    {
        // Same start-position capture and off-screen placement as the other guild pages;
        // TitleLeave restores both so this stays valid on the next Init.
        m_TitleStartPos = m_Title.transform.position;

        m_Title.transform.position += new Vector3(-750, 0, 0);

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    #region ResumeWnd
    /// <summary>
    /// Builds and opens a page when there is no instance, reopens when TitleLeave has hidden the
    /// title, and otherwise only releases the lock.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            GuildWndControl control = Create();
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
    #endregion

    public UIInput m_GuildNameInput;
    public GameObject m_CreateGuild;

    #region Open 和 Close
    /// <summary>
    /// 開視窗
    /// </summary>
    public override void Open()
    {
        // The guild name placeholder is read from the string table on every Open.
        m_GuildNameInput.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)STRING_INDEX.GUILD_NAME_INPUT).pString;

        int nCount = 0;
        // m_Objs is rebuilt from scratch, so buttons hidden since the last Open drop out of the
        // slide animation.
        m_Objs.Clear();
        for (int i = 0; i < m_ButtonList.Length; ++i)
        {
            if (m_ButtonList[i].activeInHierarchy)
            {
                // Active buttons stack 160 units apart downward from y = 0 with no gaps: if only
                // buttons 0 and 2 are active, they land at 0 and -160.
                m_ButtonList[i].transform.localPosition = new Vector3(0, -160 * nCount++);
                m_Objs.Add(m_ButtonList[i].transform);
            }
        }

        base.Open();
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            // The factor grows from 0 toward 1 across m_MoveSpeed seconds, easing the title in
            // from 750 units left; the block after the loop snaps it to the exact start.
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        {
            m_Title.transform.position = m_TitleStartPos;
        }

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

        {
            // Both parts are hidden before positions are restored; the objects return to m_OpenX
            // and the title to its start, so Init can read them again.
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
            m_Title.SetActive(false);
            m_Menu.SetActive(false);

            m_Title.transform.position = m_TitleStartPos;
            foreach (Transform Obj in m_Objs)
            {
                Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
            }
        }

        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion

    #region Close
    /// <summary>
    /// 關閉視窗
    /// </summary>
    public override void Back()
    {
        base.Back();
    }
    #endregion

    void GuildList()
    {
        NetworkTask.PostPacket(new C2M_GoToGuild());
    }

    public void GuildListResponse()
    {
        // The list page is parented under this window and kept inactive, left for the main screen
        // to load through m_NextWnd and LOAD_NEXT_WND.
        GuildListPageControl GuildListWnd = GuildListPageControl.Create();
        GuildListWnd.transform.parent = transform;
        GuildListWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = GuildListWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    void GuildDetail()
    {
        NetworkTask.PostPacket(new C2M_SelfGuildInfo());
    }

    public void GuildDetailResponse()
    {
        // Same hand-off as GuildListResponse, with the guild detail page.
        GuildDetailPageControl GuildDetailWnd = GuildDetailPageControl.Create();
        GuildDetailWnd.transform.parent = transform;
        GuildDetailWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = GuildDetailWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    public void GuildBoss()
    {
        NetworkTask.PostPacket(new C2M_GetGuildBoss());
    }

    public void GuildBossResponse()
    {
        // Same hand-off again, with the guild boss window.
        GuildBossSet GuildSet = GuildBossSet.Create();
        GuildSet.transform.parent = transform;
        GuildSet.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = GuildSet;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    void CreateGuild()
    {
        // Players below level 10 only get an explanatory message, and no request is sent.
        if (GData.PlayerParams.m_cLevel < 10)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)STRING_INDEX.LEVEL_UP_TO_CREATE_GUILD).pString, null, null);

            return;
        }

        // A reserved name, or one containing filtered words, is refused before any confirmation
        // appears.
        if (_STRINGDATA_.IsReservedWord(m_GuildNameInput.text, false) || _STRINGDATA_.IsFilterWord(m_GuildNameInput.text))
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)STRING_INDEX.GUILD_NAME_FILTERED).pString, null, null);

            return;
        }

        // The creation price is formatted into the confirmation text; OnCreateGuild sends the name
        // as typed, while IsOK only releases the lock.
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty, string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)STRING_INDEX.SME_CONFIRM_CREATE_GUILD).pString, _PRICEDATA_.GetCreateGuildPrice()),
            new CommonAskWnd.Func(OnCreateGuild),
            new CommonAskWnd.Func(IsOK));
    }

    bool OnCreateGuild()
    {
        NetworkTask.PostPacket(new C2M_CreateGuild() { pGuildName = m_GuildNameInput.text });

        return true;
    }

    bool IsOK()
    {
        MainScreenControll.g_Lock = false;

        return true;
    }

    void OpenCreateGuild()
    {
        m_CreateGuild.SetActive(true);
    }

    void CloseCreateGuild()
    {
        m_CreateGuild.SetActive(false);
    }
}
