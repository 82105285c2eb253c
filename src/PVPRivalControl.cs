/*
 * Shows up to four PVP opponents picked at random from the player's rival list, plus the player's
 * score, with a title and menu that slide in from opposite sides. Rivals are loaded once at
 * creation, and Open only animates. Choosing a rival first checks a cooldown, measured in ticks
 * since the player's last PVP update. If the cooldown has passed, a hidden
 * PVPBattleOrganizeControl is queued and this window leaves; its WndLeave ends with NextStep.
 * While the cooldown runs, ReserPVPTime can offer to post a C2M_PVPTimeResult request. Open and
 * Leave drive custom coroutines instead of BaseWnd's.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PVPRivalControl : BaseWnd
{
    public GameObject m_Title;
    public GameObject m_Menu;

    /// <summary>
    /// Both start positions are captured in Init before the offsets are applied; WndOpen and
    /// WndLeave move relative to them.
    /// </summary>
    Vector3 m_TitleStartPos;
    Vector3 m_MenuStartPos;

    public Transform m_RivalGrid;
    public UILabel m_Score;

    /// <summary>
    /// A single HeroDetail is created lazily on the first HeroPress and reused afterwards.
    /// </summary>
    HeroDetail m_HeroDetail;
    /// <summary>
    /// Remembers the pressed HeroSet so DetailClose can clear its m_IsDetail flag.
    /// </summary>
    HeroSet m_NowHeroDetail;

    DB_PVP_DATA m_Rival;

    List<PVPRivalSet> m_RivalSets = new List<PVPRivalSet>();

    public static string m_Path = "THSGUIEx/VestigesWnd/PVPRivalsList";
    /// <summary>
    /// Unlike the other list windows, rivals are picked here rather than in Open. A window reopened
    /// through Resume keeps its current picks until ReloadRivals is called.
    /// </summary>
    public static PVPRivalControl Create()
    {
        PVPRivalControl pvprivalcontroll = ((GameObject)GameObject.Instantiate(Resources.Load(m_Path)))
                                            .GetComponent<PVPRivalControl>();
        pvprivalcontroll.m_Instance = pvprivalcontroll.gameObject;
        pvprivalcontroll.LoadRival();
        return pvprivalcontroll;
    }

    /// <summary>
    /// Pushes the title 750 left and the menu 750 right so WndOpen can slide both back. The score
    /// label is string entry 1718 followed by the player's current PVP score.
    /// </summary>
    protected override void Init()
    {
        m_TitleStartPos = m_Title.transform.position;
        m_Title.transform.position += new Vector3(-750, 0, 0);
        m_MenuStartPos = m_Menu.transform.position;
        m_Menu.transform.position += new Vector3(750, 0, 0);
        foreach (var v in m_Objs)
        {
            v.localPosition = new Vector3(m_LeaveX, v.localPosition.y, v.localPosition.z);
        }
        m_Score.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1718).pString + GData.PlayerParams.m_PVP.Score.ToString();

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    /// <summary>
    /// Same three-way decision as the other list windows, but it tests the menu's active state,
    /// since WndLeave hides the menu.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            PVPRivalControl instance = Create();
            instance.Open();
        }
        else if (m_Instance != null && !m_Menu.activeSelf)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    void LoadRival()
    {
        m_RivalSets.Clear();
        for (int i = 0; i < m_RivalGrid.childCount; ++i)
        {
            GameObject.Destroy(m_RivalGrid.GetChild(i).gameObject);
        }
        // Destroy is deferred to the end of the frame; DetachChildren clears the grid immediately
        // so new rows start from an empty parent.
        m_RivalGrid.DetachChildren();
        Object obj = Resources.Load("THSGUIEx/VestigesWnd/PVPRival");
        List<DB_PVP_DATA> PVPs = GetRandomRivals();
        for (int i = 0; i < PVPs.Count; ++i)
        {
            GameObject go = GameObject.Instantiate(obj) as GameObject;
            PVPRivalSet pvprivalset = go.GetComponent<PVPRivalSet>();
            pvprivalset.transform.parent = m_RivalGrid;
            pvprivalset.transform.localPosition = new Vector3(0, -165f * (float)i, 0);
            pvprivalset.SetData(PVPs[i]);
            pvprivalset.m_ClickFunc = RivalClick;
            m_RivalSets.Add(pvprivalset);
        }
    }

    void ReloadRivals()
    {
        LoadRival();
    }

    /// <summary>
    /// With four or fewer rivals, the shared GData list itself is returned, not a copy. Otherwise
    /// random indices are drawn repeatedly, and a rival is kept only if its InviteID is not already
    /// chosen, until four are collected.
    /// </summary>
    List<DB_PVP_DATA> GetRandomRivals()
    {
        List<DB_PVP_DATA> PVPs = GData.PlayerParams.m_PVPRivals;
        if (PVPs.Count <= 4)
        {
            return PVPs;
        }
        List<DB_PVP_DATA> rivals = new List<DB_PVP_DATA>();
        while (rivals.Count < 4)
        {
            int randomIndex = Utility.GetRandomInt(0, GData.PlayerParams.m_PVPRivals.Count - 1);
            DB_PVP_DATA rival = GData.PlayerParams.m_PVPRivals[randomIndex];
            bool isRepeat = false;
            foreach (var v in rivals)
            {
                if (v.InviteID == rival.InviteID)
                {
                    isRepeat = true;
                }
            }
            if (!isRepeat)
            {
                rivals.Add(rival);
            }
        }
        return rivals;
    }

    /// <summary>
    /// base.Open is not called: Init resets the offsets, and WndOpen animates and releases g_Lock
    /// when it finishes.
    /// </summary>
    public override void Open()
    {
        Init();
        StartCoroutine(WndOpen());
    }

    void RivalClick(DB_PVP_DATA PVP)
    {
        // DateTime ticks are 100 ns, so 10,000,000 ticks make one second and price entry 34's
        // nParam[0] acts as seconds. With a value of 600, a rival is accepted only after more than
        // 6,000,000,000 ticks since m_PVP.UpdateTime. Otherwise string entry 1726 is shown.
        long timeSpan = GData.ServerTime.Ticks - GData.PlayerParams.m_PVP.UpdateTime;
        if (timeSpan > (long)10000000 * _GAMEDATA_<uint, _PRICEDATA_>.GetData(34).nParam[0])
        {
            PVPBattleOrganizeControl pvpbattleorganizecontrol = PVPBattleOrganizeControl.Create();
            pvpbattleorganizecontrol.transform.parent = this.transform;
            pvpbattleorganizecontrol.m_Rival = PVP;
            // The organize window is created hidden and queued as the next window. Leave runs
            // WndLeave, whose closing NextStep loads it.
            pvpbattleorganizecontrol.gameObject.SetActive(false);
            m_MainScreenControll.m_NextWnd = pvpbattleorganizecontrol;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            Leave();
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1726).pString, null, null);
        }
    }

    void HeroPress(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        m_NowHeroDetail = NowHero;
        if (m_HeroDetail == null)
        {
            m_HeroDetail = ((GameObject)GameObject.Instantiate(Resources.Load("THSGUIEx/HeroWnd/HeroDetail"))).GetComponent<HeroDetail>();
            m_HeroDetail.gameObject.transform.parent = this.gameObject.transform;
        }
        m_HeroDetail.gameObject.SetActive(true);
        m_HeroDetail.m_Close = DetailClose;
        m_HeroDetail.SetData(Hero);
        m_HeroDetail.StartTextRun();
    }

    void DetailClose()
    {
        GData.m_CameraMain.gameObject.SetActive(true);
        m_NowHeroDetail.m_IsDetail = false;
    }

    void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    public void ReserPVPTime()
    {
        // This is the same cooldown test inverted, so the offer appears only while still waiting.
        // Price entry 20's Point is formatted into string entry 1722, and a yes answer calls
        // ReserPVPTimeOK.
        if (GData.ServerTime.Ticks - GData.PlayerParams.m_PVP.UpdateTime < (long)10000000 *  _GAMEDATA_<uint, _PRICEDATA_>.GetData(34).nParam[0])
        {        
            CommonAskWnd.CreateCommonYesNoWndWithNoTitle(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1722).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(20).Point), ReserPVPTimeOK, null);
        }
    }

    public bool ReserPVPTimeOK()
    {
        C2M_PVPTimeResult c2m = new C2M_PVPTimeResult();
        NetworkTask.PostPacket(c2m, this);

        return true;
    }

    public void ReserPVPTimeResponse()
    {

    }

    public override void Leave()
    {
        base.Leave();
        StartCoroutine(WndLeave());
    }

    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            // The factor runs from 0 to 1 over m_MoveSpeed seconds, shrinking each offset from
            // full to zero.
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);
            m_Menu.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }
        m_Title.transform.position = m_TitleStartPos;
        m_Menu.gameObject.transform.position = m_MenuStartPos;

        MainScreenControll.g_Lock = false;
    }

    IEnumerator WndLeave()
    {
        // Leaving moves in the opposite directions to entry: the title goes right and the menu
        // goes left.
        Vector3 TitleMoveDis = new Vector3(750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            m_Menu.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_Menu.gameObject.transform.position = m_MenuStartPos + MenuMoveDis;
        // After the snap to the off-screen end, both objects are returned to their start positions
        // while being hidden. The next Init then captures correct start positions before
        // offsetting them again.
        m_Title.transform.position = m_TitleStartPos;
        m_Menu.gameObject.transform.position = m_MenuStartPos;
        m_Title.SetActive(false);
        m_Menu.gameObject.SetActive(false);
        m_MainScreenControll.NextStep();
    }
}
