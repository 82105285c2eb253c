/*
 * Shows the guild boss ranking as rows of GuildRankObj built from the shared
 * GData.PlayerParams.m_GuildList, skipping guilds with zero boss points. Open always orders rows
 * by boss points with shared placements for ties. ChangeSortType toggles between boss-point and
 * boss-level ordering, then calls UpdatePage to rebuild. Creation, Resume and the title slide
 * coroutines follow the same pattern as the guild list page, with TitleLeave finishing by calling
 * NextStep on the main screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using GameData = TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildRankPageControl : BaseWnd
{
    public static string m_Path = "THSGUIEx/GuildWnd/GuildRankPage";

    enum SortType : byte
    {
        BY_BOSSPOINT,
        BY_BOSSLEVEL,
    }

    SortType m_SortType;

    public GameObject[] m_ButtonList;
    private Vector3 m_TitleStartPos;
    public GameObject m_Title;
    public GameObject m_Menu;
    public UIGrid m_Grid;
    public UILabel m_SortTypeLabel;

    public static GuildRankPageControl Create()
    {
        GuildRankPageControl Control = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<GuildRankPageControl>();
        Control.m_Instance = Control.gameObject;
        return Control;
    }

    protected override void Init()
    {
        m_TitleStartPos = m_Title.transform.position;
        m_Title.transform.position += new Vector3(-750f, 0f, 0f);

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    public override void Resume()
    {
        if (m_Instance == null)
        {
            GuildRankPageControl Control = Create();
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
        // The label uses the same string entry that ChangeSortType sets when it switches back to
        // boss-point ordering.
        m_SortTypeLabel.text = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(310)).pString;

        // Rank counts rows actually shown and sets their vertical position; OldRank holds the
        // placement shared by a run of tied scores; TheSame is the previously shown guild.
        uint Rank = 0;
        uint OldRank = 0;
        M2C_DB_GUILD_DATA TheSame = null;

        // As in UpdatePage, existing rows are destroyed before the list is cleared.
        foreach (Transform Obj in m_Objs)
        {
            if (Obj != null)
                Destroy(Obj.gameObject);
        }
        m_Objs.Clear();
        GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.uBossPoint.CompareTo(x.uBossPoint); });
        foreach (M2C_DB_GUILD_DATA Data in GData.PlayerParams.m_GuildList)
        {
            // Guilds with zero boss points get no row and do not advance Rank.
            if (Data.uBossPoint == 0)
                continue;

            GuildRankObj Obj = (Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildRankObj")) as GameObject).GetComponent<GuildRankObj>();
            Obj.transform.parent = m_Grid.transform;
            
            // This gives standard competition ranking. With points 900, 900 and 500, the first row
            // gets 1 and sets OldRank to 1, the tie reuses 1, and the third gets Rank + 1 = 3.
            if (TheSame == null)
            {
                Obj.SetData(Data.pName, Data.uBossLevel, Data.uBossPoint, Data.uPic, Rank + 1);
                OldRank = Rank + 1;
            }
            else if (Data.uBossPoint == TheSame.uBossPoint)
            {
                Obj.SetData(Data.pName, Data.uBossLevel, Data.uBossPoint, Data.uPic, OldRank);
            }
            else
            {
                Obj.SetData(Data.pName, Data.uBossLevel, Data.uBossPoint, Data.uPic, Rank + 1);
                OldRank = Rank + 1;
            }

            m_Objs.Add(Obj.transform);
            Obj.transform.localPosition = new Vector3(0f, -165f * Rank, 0f);
            TheSame = Data;
            ++Rank;
        }

        base.Open();
    }

    /// <summary>
    /// Rebuilds the rows after ChangeSortType changes m_SortType.
    /// </summary>
    public void UpdatePage()
    {
        uint Rank = 0;

        foreach (Transform Obj in m_Objs)
        {
            if (Obj.gameObject != null)
            {
                Destroy(Obj.gameObject);
            }
            Destroy(Obj);
        }

        m_Objs.Clear();

        if (m_SortType == SortType.BY_BOSSLEVEL)
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.uBossLevel.CompareTo(x.uBossLevel); });

            foreach (M2C_DB_GUILD_DATA Data in GData.PlayerParams.m_GuildList)
            {
                if (Data.uBossPoint == 0)
                    continue;

                GuildRankObj Obj = (Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildRankObj")) as GameObject).GetComponent<GuildRankObj>();
                Obj.transform.parent = m_Grid.transform;

                // Passing 0 as the rank makes GuildRankObj blank the placement label and hide the
                // icon, so level ordering shows no placements.
                Obj.SetData(Data.pName, Data.uBossLevel, Data.uBossPoint, Data.uPic, 0);

                m_Objs.Add(Obj.transform);
                Obj.transform.localPosition = new Vector3(0f, -165f * Rank, 0f);
                ++Rank;
            }
        }
        else
        {
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.uBossPoint.CompareTo(x.uBossPoint); });

            // RankGuild and TheSameGuild play the same roles as OldRank and TheSame in Open, so
            // ties share a placement here as well.
            uint RankGuild = 0;
            M2C_DB_GUILD_DATA TheSameGuild = null;

            m_Objs.Clear();
            GData.PlayerParams.m_GuildList.Sort(delegate(M2C_DB_GUILD_DATA x, M2C_DB_GUILD_DATA y) { return y.uBossPoint.CompareTo(x.uBossPoint); });
            foreach (M2C_DB_GUILD_DATA Data in GData.PlayerParams.m_GuildList)
            {
                if (Data.uBossPoint == 0)
                    continue;

                GuildRankObj Obj = (Instantiate(Resources.Load("THSGUIEx/GuildWnd/GuildRankObj")) as GameObject).GetComponent<GuildRankObj>();
                Obj.transform.parent = m_Grid.transform;

                if (TheSameGuild == null)
                {
                    Obj.SetData(Data.pName, Data.uBossLevel, Data.uBossPoint, Data.uPic, Rank + 1);
                    RankGuild = Rank + 1;
                }
                else if (Data.uBossPoint == TheSameGuild.uBossPoint)
                {
                    Obj.SetData(Data.pName, Data.uBossLevel, Data.uBossPoint, Data.uPic, RankGuild);
                }
                else
                {
                    Obj.SetData(Data.pName, Data.uBossLevel, Data.uBossPoint, Data.uPic, Rank + 1);
                    RankGuild = Rank + 1;
                }

                m_Objs.Add(Obj.transform);
                // Rows are spaced 165 units apart by their shown position, not by their placement,
                // so tied rows still stack without overlapping.
                Obj.transform.localPosition = new Vector3(0f, -165f * Rank, 0f);
                TheSameGuild = Data;
                ++Rank;
            }
        }
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0f, 0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1f - fFactor);
            yield return new WaitForEndOfFrame();
        }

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

        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        m_Title.transform.position = m_TitleStartPos;
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_MainScreenControll.NextStep();

        yield break;
    }

    public override void Back()
    {
        base.Back();
    }

    //==============================================================

    public void ChangeSortType()
    {
        if (m_SortType == SortType.BY_BOSSPOINT)
        {
            Debug.Log("1");
            m_SortType = SortType.BY_BOSSLEVEL;
            UpdatePage();
            m_SortTypeLabel.text = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1225)).pString;
        }
        else
        {
            Debug.Log("2");
            m_SortType = SortType.BY_BOSSPOINT;
            UpdatePage();
            m_SortTypeLabel.text = (GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(310)).pString;
        }
    }
}
