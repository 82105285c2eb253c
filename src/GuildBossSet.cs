using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Guild boss page: the boss level and HP left, the player's score, damage and attacks left. From
/// here the player attacks the boss (mate and team select, as a stage), buys attacks or summons a
/// boss with points, summons one with an item, and opens the guild ranking and the boss rewards.
/// </summary>
public class GuildBossSet : BaseWnd
{
    public static string m_Path = "THSGUIEx/GuildWnd/GuildBoss";

    public static GuildBossSet Create()
    {
        GameObject GuildBossWnd = (GameObject)Object.Instantiate(Resources.Load(m_Path));

        GuildBossSet GuildBossSet = GuildBossWnd.GetComponent<GuildBossSet>();

        GuildBossSet.m_Instance = GuildBossSet.gameObject;

        return GuildBossSet;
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
    /// Coming back (from a battle or the item list) shows the current boss data again.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            GuildBossSet control = Create();
            control.Open();
        }
        else if (m_Instance != null && m_Title.activeSelf == false)
        {
            Open();
        }
        else
        {
            SetData();
            MainScreenControll.g_Lock = false;
        }
    }

    private Vector3 m_TitleStartPos;
    public GameObject m_Title;
    public GameObject m_Menu;

    public UILabel m_BossLevel;
    public UILabel m_Percent;
    public UILabel m_Score;
    public UILabel m_Hurt;
    public UILabel m_Times;

    #region Open And Close
    public override void Open()
    {
        SetData();

        base.Open();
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
    #endregion

    void SetData()
    {
        M2C_DB_GUILDMEMBER_DATA Member = GData.PlayerParams.m_Member;

        m_BossLevel.text = "LV." + Member.uBossLevel;
        m_Percent.text = GData.PlayerParams.m_Guild.Percent + "%";
        m_Score.text = Member.lBossPoint.ToString();
        m_Hurt.text = Member.lBossHurt.ToString();
        // String 377 formats the attacks left out of the daily limit, as on the world boss panel.
        m_Times.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(377).pString, GetTimesLeft(), _PRICEDATA_.GetGuildBossTimes());
    }

    long GetTimesLeft()
    {
        return _PRICEDATA_.GetGuildBossTimes() - GData.PlayerParams.m_Member.bBossTimes;
    }

    /// <summary>
    /// The reply of every boss request lands here: the data is shown again and input freed.
    /// </summary>
    public void RefreshResponse()
    {
        SetData();
        MainScreenControll.g_Lock = false;
    }

    void Refresh()
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;

        NetworkTask.PostPacket(new C2M_GetGuildBoss(), this);
    }

    /// <summary>
    /// A member without a summoned boss (boss level 0) gets string 370. With no attacks left the
    /// player is offered more for points; otherwise the mates are requested, as for a stage.
    /// </summary>
    void GoAttack()
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;

        if (GData.PlayerParams.m_Member.uBossLevel == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(370).pString, IsOK, IsOK);
        }
        else if (GetTimesLeft() <= 0)
        {
            CommonAskWnd.CreateCommonYesNoWnd(string.Empty, string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1266).pString, _PRICEDATA_.GetGuildBossPrice()), BuyTimes, IsOK);
        }
        else
        {
            NetworkTask.PostPacket(new C2M_RequestMate(), this);
        }
    }

    bool BuyTimes()
    {
        if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetGuildBossPrice())
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString, IsOK, IsOK);
            return true;
        }
        NetworkTask.PostPacket(new C2M_GuildBossResume(), this);
        return true;
    }

    void SummonByPoint()
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;

        if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetCreateGuildBossPrice())
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString, IsOK, IsOK);
            return;
        }
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty, string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1267).pString, _PRICEDATA_.GetCreateGuildBossPrice()), delegate
        {
            NetworkTask.PostPacket(new C2M_CreateGuildBossByPoint(), this);
            return true;
        }, IsOK);
    }

    /// <summary>
    /// The item list in guild boss mode summons with an item; its reply goes back to this page.
    /// </summary>
    void Summon()
    {
        ItemListControl Wnd = ItemListControl.Create();
        Wnd.m_NowMode = ItemListControl.Mode.GUILD_BOSS;
        OpenNextWnd(Wnd);
    }

    void GoRank()
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;

        NetworkTask.PostPacket(new C2M_GoToGuild(), this);
    }

    /// <summary>
    /// The guild list came back; the ranking page sorts it by boss points.
    /// </summary>
    public void RankResponse()
    {
        MainScreenControll.g_Lock = false;
        OpenNextWnd(GuildRankPageControl.Create());
    }

    void GoAward()
    {
        WorldBossAwardControl Award = WorldBossAwardControl.Create();
        Award.m_Type = WorldBossAwardControl.Type.GUILD_BOSS;
        OpenNextWnd(Award);
    }

    /// <summary>
    /// The boss is fought on its point of group 6000: 6000 plus the member's boss level.
    /// </summary>
    public void RequesetMateResponse(M2C_RequestMate Protocol)
    {
        GData.PlayerParams.SetStanger(Protocol);
        MateSelectControl MateSelectWnd = MateSelectControl.Create();
        MateSelectWnd.m_PointID = 6000 + GData.PlayerParams.m_Member.uBossLevel;

        MateSelectWnd.gameObject.SetActive(false);
        MateSelectWnd.transform.parent = this.transform.parent;
        m_MainScreenControll.m_NextWnd = MateSelectWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    void OpenNextWnd(BaseWnd Wnd)
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;

        Wnd.transform.parent = transform.parent;
        Wnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = Wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    bool IsOK()
    {
        MainScreenControll.g_Lock = false;

        return true;
    }
}
