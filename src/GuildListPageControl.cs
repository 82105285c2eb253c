/*
 * Shows the guild directory as a scrolling list of GuildObj rows built from
 * GData.PlayerParams.m_GuildList. Open, UpdatePage and UpdatePageBySearch each destroy the current
 * rows, sort the shared guild list in place by the chosen key and instantiate one row per guild,
 * the search variant keeping only names that contain the typed text. The sort-menu handlers set
 * m_SortType and rebuild. The title slides in and out through the TitleOpen and TitleLeave
 * coroutines. GoGuildStatus queues a GuildStatusPageControl on the main screen and leaves, and
 * TitleLeave ends by calling NextStep so that queued step runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using GameData = TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildListPageControl : BaseWnd
{
    public static string m_Path = "THSGUIEx/GuildWnd/GuildListPage";

    /// <summary>
    /// The first member is 0, so an unassigned m_SortType starts as BY_CREATE_TIME.
    /// </summary>
    enum SortType : byte
    {
        BY_CREATE_TIME,
        BY_MEMBER,
        BY_LEVEL,
    }

    SortType m_SortType;

    public GameObject[] m_ButtonList;
    private Vector3 m_TitleStartPos;
    public GameObject m_Title;
    public GameObject m_Menu;
    public UIGrid m_Grid;
    public GameObject m_Sort;
    public UILabel m_SortLabel;
    public UIInput m_SearchInput;

    public UISprite[] m_SortTabs;

    /// <summary>
    /// Loads the page prefab from m_Path, takes its component and records the new GameObject in
    /// m_Instance, which Resume later tests to decide whether a fresh page is needed.
    /// </summary>
    public static GuildListPageControl Create()
    {
        GuildListPageControl Control = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<GuildListPageControl>();
        Control.m_Instance = Control.gameObject;
        return Control;
    }

    protected override void Init()
    {
        // The on-screen title position is saved before the title is moved 750 units left;
        // TitleOpen and TitleLeave both animate relative to this saved point.
        m_TitleStartPos = m_Title.transform.position;
        m_Title.transform.position += new Vector3(-750f, 0f, 0f);

        // Rows start at m_LeaveX, off their open position, until TitleLeave moves them to m_OpenX.
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
        // The sort popup starts hidden; Sort() shows it and each sort choice or CancelClick hides
        // it again.
        m_Sort.SetActive(false);
    }

    /// <summary>
    /// There are three cases: with no instance a new page is created and opened; with an instance
    /// whose title is inactive (TitleLeave hides it) the page is opened again; otherwise only the
    /// global lock is released.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            GuildListPageControl Control = Create();
            Control.Open();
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

    public override void Open()
    {
        m_SearchInput.defaultText = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1261)).pString;
        m_SortLabel.text = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1292)).pString;
        // Every tab is reset first so that only the first tab, the creation-time one, carries the
        // distinct sprite.
        ResetSortTabs();
        m_SortTabs[0].spriteName = "0070";

        // Old rows are destroyed and the list is cleared before rebuilding, so reopening never
        // stacks a second set of rows.
        int i = 0;
        foreach (Transform Obj in m_Objs)
        {
            if (Obj.gameObject != null)
            {
                Destroy(Obj.gameObject);
            }
            Destroy(Obj);
        }
        m_Objs.Clear();

        // Each comparator compares y to x, which gives descending order: member counts 10, 30, 20
        // become 30, 20, 10. List.Sort is not stable, so guilds with equal keys may swap places
        // between rebuilds.
        if (m_SortType == SortType.BY_CREATE_TIME)
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.lCreateTime.CompareTo(x.lCreateTime); });
        }
        else if (m_SortType == SortType.BY_LEVEL)
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.cLevel.CompareTo(x.cLevel); });
        }
        else
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.uMemberNumber.CompareTo(x.uMemberNumber); });
        }

        // Each row is placed 165 units below the previous one, so the third row (i = 2) sits at y
        // = -330.
        foreach (M2C_DB_GUILD_DATA Data in GData.PlayerParams.m_GuildList)
        {
            GuildObj Obj = (Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildObj")) as GameObject).GetComponent<GuildObj>();
            Obj.transform.parent = m_Grid.transform;
            // The back-reference lets the row's GuildStatus handler call GoGuildStatus on this
            // page.
            Obj.m_GuildListPageCotrol = this;
            Obj.SetData(Data.lUniqueID, Data.pName, Data.uMemberNumber, Data.pMasterName);
            m_Objs.Add(Obj.transform);
            Obj.transform.localPosition = new Vector3(0f, -165f * i, 0f);
            ++i;
        }

        base.Open();
    }

    /// <summary>
    /// Rebuilds the rows the same way as Open but leaves the sort label, tabs and the base Open
    /// transition untouched; the sort handlers call it after changing m_SortType.
    /// </summary>
    public void UpdatePage()
    {
        m_SearchInput.defaultText = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1261)).pString;

        int i = 0;
        foreach (Transform Obj in m_Objs)
        {
            if (Obj.gameObject != null)
            {
                Destroy(Obj.gameObject);
            }
            Destroy(Obj);
        }
        m_Objs.Clear();

        if (m_SortType == SortType.BY_CREATE_TIME)
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.lCreateTime.CompareTo(x.lCreateTime); });
        }
        else if (m_SortType == SortType.BY_LEVEL)
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.cLevel.CompareTo(x.cLevel); });
        }
        else
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.uMemberNumber.CompareTo(x.uMemberNumber); });
        }

        foreach (M2C_DB_GUILD_DATA Data in GData.PlayerParams.m_GuildList)
        {
            GuildObj Obj = (Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildObj")) as GameObject).GetComponent<GuildObj>();
            Obj.transform.parent = m_Grid.transform;
            Obj.m_GuildListPageCotrol = this;
            Obj.SetData(Data.lUniqueID, Data.pName, Data.uMemberNumber, Data.pMasterName);
            m_Objs.Add(Obj.transform);
            Obj.transform.localPosition = new Vector3(0f, -165f * i, 0f);
            ++i;
        }
    }

    public void UpdatePageBySearch()
    {
        m_SearchInput.defaultText = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1261)).pString;

        int i = 0;
        foreach (Transform Obj in m_Objs)
        {
            if (Obj.gameObject != null)
            {
                Destroy(Obj.gameObject);
            }
            Destroy(Obj);
        }
        m_Objs.Clear();

        if (m_SortType == SortType.BY_CREATE_TIME)
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.lCreateTime.CompareTo(x.lCreateTime); });
        }
        else if (m_SortType == SortType.BY_LEVEL)
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.cLevel.CompareTo(x.cLevel); });
        }
        else
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.uMemberNumber.CompareTo(x.uMemberNumber); });
        }

        foreach (M2C_DB_GUILD_DATA Data in GData.PlayerParams.m_GuildList)
        {
            // string.Contains returns true for an empty search text, so an empty box lists every
            // guild. The counter i advances only for matches, so filtered rows stay packed with no
            // gaps.
            if (Data.pName.Contains(m_SearchInput.text) == false)
                continue;

            GuildObj Obj = (Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildObj")) as GameObject).GetComponent<GuildObj>();
            Obj.transform.parent = m_Grid.transform;
            Obj.m_GuildListPageCotrol = this;
            Obj.SetData(Data.lUniqueID, Data.pName, Data.uMemberNumber, Data.pMasterName);
            m_Objs.Add(Obj.transform);
            Obj.transform.localPosition = new Vector3(0f, -165f * i, 0f);
            ++i;
        }
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0f, 0f);
        float fStartTime = Time.time;
        // m_MoveSpeed is the duration in seconds. With m_MoveSpeed 0.5, at 0.25 s the factor is
        // 0.5 and the title sits 375 units left of its start; it reaches the start as the factor
        // nears 1.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        // The final snap covers the last frame, where the loop exits before the factor reaches
        // exactly 1.
        m_Title.transform.position = m_TitleStartPos;

        yield break;
    }

    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0f, 0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        // After sliding out, the title and menu are hidden, and the title is put back at its start
        // so the next Open animates from a known point.
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        m_Title.transform.position = m_TitleStartPos;
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        // This hands control back to the main screen, which runs whatever m_NextWnd and
        // m_NextAction were queued, for example by GoGuildStatus.
        m_MainScreenControll.NextStep();

        yield break;
    }

    public override void Back()
    {
        base.Back();
    }

    //==============================================================

    void CreateTimeClick()
    {
        m_Sort.SetActive(false);
        ResetSortTabs();
        m_SortTabs[0].spriteName = "0070";

        m_SortType = SortType.BY_CREATE_TIME;
        m_SortLabel.text = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1292)).pString;
        UpdatePage();
    }

    void MemberClick()
    {
        m_Sort.SetActive(false);
        ResetSortTabs();
        m_SortTabs[1].spriteName = "0070";

        m_SortType = SortType.BY_MEMBER;
        m_SortLabel.text = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1290)).pString;
        UpdatePage();
    }

    void LVClick()
    {
        m_Sort.SetActive(false);
        ResetSortTabs();
        m_SortTabs[2].spriteName = "0070";

        m_SortType = SortType.BY_LEVEL;
        m_SortLabel.text = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1291)).pString;
        UpdatePage();
    }

    void CancelClick()
    {
        m_Sort.SetActive(false);
    }

    void Sort()
    {
        m_Sort.SetActive(true);
    }

    void Search()
    {
        UpdatePageBySearch();
    }

    /// <summary>
    /// Releases the global main-screen lock and always reports success.
    /// </summary>
    bool IsOK()
    {
        MainScreenControll.g_Lock = false;
        return true;
    }

    //==============================================================

    public void GoGuildStatus(long GuildID)
    {
        // The status page is parented under this page, given the guild ID and hidden, then queued
        // as the next window with LOAD_NEXT_WND. The queue is filled before Leave() so it is ready
        // when TitleLeave calls NextStep.
        GuildStatusPageControl GoPage = GuildStatusPageControl.Create();
        GoPage.transform.parent = transform;
        GoPage.m_GuildID = GuildID;
        GoPage.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = GoPage;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    private void ResetSortTabs()
    {
        foreach (UISprite Tab in m_SortTabs)
        {
            Tab.spriteName = "0073";
        }
    }
}
