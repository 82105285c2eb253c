/*
 * Shows one guild's name, leader and introduction, with either an apply button or a
 * cancel-application button. Which one appears depends on whether the player already has an
 * application with that guild. Open looks m_GuildID up in the player's cached guild list, fills
 * the labels, sets the buttons through Refresh and hands off to BaseWnd.Open. The title slides in
 * from the left while the m_Objs entries move between m_LeaveX and m_OpenX. SendJoin and
 * CancelApply only post packets; the buttons change only when Refresh runs again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System;

public class GuildStatusPageControl : BaseWnd
{
    public static string m_Path = "THSGUIEx/GuildWnd/GuildStatusPage";

    /// <summary>
    /// Open reads m_GuildID from the returned page, so it must be assigned before Open runs.
    /// </summary>
    public static GuildStatusPageControl Create()
    {
        GameObject GuildStatusPageWnd = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(m_Path));

        GuildStatusPageControl GuildStatusPageControl = GuildStatusPageWnd.GetComponent<GuildStatusPageControl>();

        GuildStatusPageControl.m_Instance = GuildStatusPageControl.gameObject;

        return GuildStatusPageControl;
    }

    protected override void Init()
    {
        // The title's start is read before the 750-unit left shift, and each m_Objs entry is
        // parked at m_LeaveX, ready for the slide-in.
        m_TitleStartPos = m_Title.transform.position;

        m_Title.transform.position += new Vector3(-750, 0, 0);

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    public override void Resume()
    {
        // No instance builds and opens a new page; a hidden title means TitleLeave has run, so the
        // page opens again; otherwise it is already showing and only the lock is released.
        if (m_Instance == null)
        {
            GuildStatusPageControl control = Create();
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

    public long m_GuildID;

    public UILabel m_GuildName;
    public UILabel m_LeaderName;
    public UILabel m_GuildIntro;

    public GameObject m_ApplyButton;
    public GameObject m_CancelButton;

    #region Open And Close
    /// <summary>
    /// 開視窗
    /// </summary>
    public override void Open()
    {
        // If no cached guild matches m_GuildID, the labels are filled from this freshly
        // constructed record.
        M2C_DB_GUILD_DATA GuildData = new M2C_DB_GUILD_DATA();

        foreach (M2C_DB_GUILD_DATA Data in GData.PlayerParams.m_GuildList)
        {
            if (Data.lUniqueID == m_GuildID)
            {
                GuildData = Data;

                break;
            }
        }

        m_GuildName.text = GuildData.pName;
        m_LeaderName.text = GuildData.pMasterName;
        m_GuildIntro.text = GuildData.pIntroduction;

        Refresh();

        base.Open();
    }

    public void Refresh()
    {
        // Stays true unless the player's own application list has an entry for this guild; exactly
        // one of the two buttons ends up active.
        bool bIsNotApply = true;

        foreach (M2C_DB_GUILDAPPLY_DATA ApplyData in GData.PlayerParams.m_MyApplyList)
        {
            if (ApplyData.lGid == m_GuildID)
            {
                bIsNotApply = false;

                break;
            }
        }

        if (bIsNotApply)
        {
            m_ApplyButton.SetActive(true);
            m_CancelButton.SetActive(false);
        }
        else
        {
            m_ApplyButton.SetActive(false);
            m_CancelButton.SetActive(true);
        }
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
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
            // Positions are restored only after both parts are hidden: the title to its start and
            // the objects to m_OpenX, so the next Init reads the true resting positions.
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

    public override void Back()
    {
        base.Back();
    }

    void SendJoin()
    {
        NetworkTask.PostPacket(new C2M_GuildApply() { lGuildID = m_GuildID });
    }

    void CancelApply()
    {
        NetworkTask.PostPacket(new C2M_CancelApply() { lGuildID = m_GuildID });
    }
}
