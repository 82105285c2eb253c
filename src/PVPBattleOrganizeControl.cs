/*
 * Drives the screen where the player arranges a three-slot PVP attack team against a chosen rival
 * and then starts the battle. Create clones the saved attack team ids into a working array, and
 * Open runs Init, Load and the slide-in tween in that order. Tapping an attack slot hands off to a
 * HeroOrganizeSelect window, which later calls SetHero or CancelHero to edit the working array.
 * Tapping a rival slot opens a read-only HeroDetail. Each hand-off queues the next window on
 * m_MainScreenControll and plays WndLeave, which calls NextStep when it ends.
 * MainScreenControll.g_Lock is set on hand-off and cleared when a window finishes opening.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PVPBattleOrganizeControl : BaseWnd
{
    /// <summary>
    /// The title panel slides in from the left and the menu panel from the right, each over 750
    /// units.
    /// </summary>
    public GameObject m_PVPDefOrganizeTitle;
    public GameObject m_PVPDefOrganizeMenu;

    /// <summary>
    /// Resting positions, captured by Init before the panels are pushed off-screen; both tweens
    /// measure from them.
    /// </summary>
    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;

    public float m_PressWaitTime = 0.5f;

    /// <summary>
    /// Slot i of each row shows uid i of the matching team: m_DefHeros takes m_Rival.DefTeamIDs and
    /// m_AtkHeros takes m_AtkTeamUids.
    /// </summary>
    public HeroSet[] m_DefHeros;
    public HeroSet[] m_AtkHeros;

    /// <summary>
    /// Working attack team, where 0 marks an empty slot. Edits stay here until SaveAtkTeam sends
    /// them.
    /// </summary>
    public long[] m_AtkTeamUids = new long[] { 0, 0, 0 };

    public UILabel m_RivalName;
    public UILabel m_MeName;

    /// <summary>
    /// Opponent record; its DefTeamIDs, DefTeams, Name and InviteID fill the rival row and the
    /// battle request.
    /// </summary>
    public DB_PVP_DATA m_Rival;

    public static string m_Path = "THSGUIEx/VestigesWnd/PVPBattleOrganize";

    public static PVPBattleOrganizeControl Create()
    {
        // Instantiates the prefab at m_Path and registers its root as m_Instance, which Resume
        // tests.
        PVPBattleOrganizeControl Script = (Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<PVPBattleOrganizeControl>();
        Script.m_Instance = Script.gameObject;

        // Cloned so that edits before a save do not touch the stored GData team, and SaveAtkTeam
        // can compare the two.
        Script.m_AtkTeamUids = (long[])GData.PlayerParams.m_PVP.AtkTeamIDs.Clone();

        return Script;
    }

    #region function

    protected override void Init()
    {
        // Must run before the offsets below, or the tweens would treat the off-screen spot as
        // home.
        m_TitleStartPos = m_PVPDefOrganizeTitle.transform.position;
        m_MenuStartPos = m_PVPDefOrganizeMenu.gameObject.transform.position;

        m_PVPDefOrganizeTitle.transform.position += new Vector3(-750, 0, 0);
        m_PVPDefOrganizeMenu.gameObject.transform.position += new Vector3(750, 0, 0);

        m_PVPDefOrganizeTitle.SetActive(true);
        m_PVPDefOrganizeMenu.gameObject.SetActive(true);
    }

    public override void Resume()
    {
        // There are four cases. With no instance, a fresh window is built and opened. With an
        // inactive root, the window is only reactivated, with no tween. With inactive panels, Open
        // replays Init, Load and the slide-in. Otherwise the window is already showing, so only
        // the lock is released.
        if (m_Instance == null)
        {
            PVPBattleOrganizeControl Script = PVPBattleOrganizeControl.Create();
            Script.Open();
        }
        else if (m_Instance != null && !m_Instance.activeSelf)
        {
            gameObject.SetActive(true);
            m_PVPDefOrganizeTitle.SetActive(true);
            m_PVPDefOrganizeMenu.gameObject.SetActive(true);
            MainScreenControll.g_Lock = false;
        }
        else if (m_Instance != null && !m_PVPDefOrganizeTitle.activeSelf)
        {
            Open();
        }
        else
            MainScreenControll.g_Lock = false;
    }

    public override void Open()
    {
        // Init must come before WndOpen, because the tween reads the start positions that Init
        // records.
        Init();
        Load();
        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    #endregion

    #region Load && RefreshHero
    public void Load()
    {
        // A slot whose uid is not among the player's heroes is hidden; this includes 0, unless a
        // hero is keyed by 0.
        for (int i = 0; i < 3; ++i)
        {
            DB_HERO_DATA Data;
            if (GData.PlayerParams.m_Heros.TryGetValue(m_AtkTeamUids[i], out Data))
            {
                if (Data != null)
                {
                    m_AtkTeamUids[i] = Data.uniqID;

                    m_AtkHeros[i].SetData(Data);
                    // Each slot gets its own parameterless wrapper, because m_ReleaseFunc passes
                    // no slot index.
                    switch (i)
                    {
                        case 0:
                            m_AtkHeros[i].m_ReleaseFunc = SelectHero1;
                            break;
                        case 1:
                            m_AtkHeros[i].m_ReleaseFunc = SelectHero2;
                            break;
                        case 2:
                            m_AtkHeros[i].m_ReleaseFunc = SelectHero3;
                            break;
                    }

                    m_AtkHeros[i].gameObject.SetActive(true);
                }
                else
                {
                    m_AtkHeros[i].gameObject.SetActive(false);
                }
            }
            else
            {
                m_AtkHeros[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < 3; ++i)
        {
            // A 0 uid means the rival left this defense slot empty.
            long uid = m_Rival.DefTeamIDs[i];
            if (uid == 0)
            {
                m_DefHeros[i].gameObject.SetActive(false);
                continue;
            }

            DB_HERO_DATA Data = new DB_HERO_DATA();
            // Matches by uniqID with no break, so if uids repeat, the last match wins.
            foreach (DB_HERO_DATA hData in m_Rival.DefTeams)
            {
                if (hData.uniqID == uid)
                    Data = hData;
            }

            if (Data != null)
            {
                m_DefHeros[i].SetData(Data);
                // Every rival slot gets the same handler, because DetailOpen receives the hero
                // itself.
                switch (i)
                {
                    case 0:
                        m_DefHeros[i].m_ClickFunc = DetailOpen;
                        break;
                    case 1:
                        m_DefHeros[i].m_ClickFunc = DetailOpen;
                        break;
                    case 2:
                        m_DefHeros[i].m_ClickFunc = DetailOpen;
                        break;
                }

                m_DefHeros[i].gameObject.SetActive(true);
            }
            else
            {
                m_DefHeros[i].gameObject.SetActive(false);
            }
        }

        m_RivalName.text = m_Rival.Name;
        m_MeName.text = GData.PlayerParams.m_pName;
    }

    private void SelectHero1()
    {
        SelectHero(0);
    }
    private void SelectHero2()
    {
        SelectHero(1);
    }
    private void SelectHero3()
    {
        SelectHero(2);
    }
    /// <summary>
    /// Returns at once while g_Lock is set, so taps during a tween or hand-off are ignored.
    /// </summary>
    private void SelectHero(int pos)
    {
        if (MainScreenControll.g_Lock)
            return;

        // Counts empty slots. For example, {5, 0, 0} gives 2, so a team with at most one hero sets
        // m_PVPSelectBeOne.
        int nCount = 0;
        foreach (long l in m_AtkTeamUids)
        {
            if (l == 0)
                nCount += 1;
        }

        // Locked until the next window's open tween clears it.
        MainScreenControll.g_Lock = true;
        HeroOrganizeSelect Script = HeroOrganizeSelect.Create();
        Script.m_SelectType = HeroOrganizeSelect.TYPE.PVPTEAM;
        Script.m_NowCost = 0;
        Script.m_SelectHeroPos = pos;
        Script.m_SelectHeroUid = m_AtkTeamUids[pos];
        //只有一个英雄才不能取消
        if (nCount >= 2)
            Script.m_PVPSelectBeOne = true;
        Script.m_Select = SetHero;
        Script.m_CancelSelect = CancelHero;
        // The selector is reparented beside this window and kept inactive until the main screen
        // loads it as m_NextWnd.
        Script.transform.parent = transform.parent;
        Script.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Script;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    /// <summary>
    /// The selector calls this with the chosen hero and slot. It places a new hero in the slot or
    /// swaps heroes already in the team, then redraws the row.
    /// </summary>
    public void SetHero(DB_HERO_DATA Hero, int Pos)
    {
        int nNowPos = -1;

        for (int i = 0; i < 3; ++i)
            if (m_AtkTeamUids[i] == Hero.uniqID)
                nNowPos = i;

        if (nNowPos == Pos) // 选中自己这个位置
        {
            return;
        }
        if (nNowPos == -1) // 不在阵形中的英雄
        {
            m_AtkTeamUids[Pos] = Hero.uniqID;
        }
        else if (nNowPos >= 0) // 两个阵形中的英雄位置替换
        {
            // With {A, B, 0}, choosing B for slot 0 gives nNowPos 1, and the swap yields {B, A,
            // 0}. Choosing C for slot 2 only writes slot 2: {A, B, C}.
            long nTemp = m_AtkTeamUids[Pos];
            m_AtkTeamUids[Pos] = Hero.uniqID;
            m_AtkTeamUids[nNowPos] = nTemp;
        }

        HeroSetReset();
    }

    /// <summary>
    /// Redraws the attack row from m_AtkTeamUids after an edit and rebinds the per-slot release
    /// wrappers.
    /// </summary>
    public void HeroSetReset()
    {
        for (int i = 0; i < m_AtkTeamUids.Length; ++i)
        {
            DB_HERO_DATA Data;
            if (GData.PlayerParams.m_Heros.TryGetValue(m_AtkTeamUids[i], out Data))
            {
                m_AtkHeros[i].SetData(Data);
                Debug.Log(Data.HeroData.pName);
                switch (i)
                {
                    case 0:
                        m_AtkHeros[i].m_ReleaseFunc = SelectHero1;
                        break;
                    case 1:
                        m_AtkHeros[i].m_ReleaseFunc = SelectHero2;
                        break;
                    case 2:
                        m_AtkHeros[i].m_ReleaseFunc = SelectHero3;
                        break;
                }

                m_AtkHeros[i].gameObject.SetActive(true);
            }
            else
            {
                m_AtkHeros[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the selector for every slot that holds this hero's uid.
    /// </summary>
    public void HeroSetSelectHero(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        for (int i = 0; i < m_AtkTeamUids.Length; ++i)
        {
            if (m_AtkTeamUids[i] == Hero.uniqID)
            {
                SelectHero(i);
            }
        }
    }

    /// <summary>
    /// Empties the slot in the working array, and hides its widget only if that widget still shows
    /// the same hero.
    /// </summary>
    public void CancelHero(DB_HERO_DATA Hero, int Pos)
    {
        m_AtkTeamUids[Pos] = 0;
        if (m_AtkHeros[Pos].m_HeroData.uniqID == Hero.uniqID)
            m_AtkHeros[Pos].gameObject.SetActive(false);
    }

    #endregion

    #region HeroDetail
    /// <summary>
    /// Shows the hero in a HeroDetail with its action, lock, combine and arrow controls hidden and
    /// dragging off, so the view can't change anything.
    /// </summary>
    private void DetailOpen(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        HeroDetail Script = HeroDetail.Create();
        Script.m_Action.SetActive(false);
        Script.m_ActionSD.SetActive(false);
        Script.m_LockBtn.SetActive(false);
        Script.m_CombineBtn.SetActive(false);
        Script.m_DetailLeftBtn.SetActive(false);
        Script.m_DetailRightBtn.SetActive(false);
        Script.m_Momo.SetActive(false);
        Script.m_IsShare = false;
        Script.m_IsOpenPoint = false;
        Script.m_DragBox.enabled = false;
        // The arrow references are cleared only after their objects have been hidden above.
        Script.m_DetailLeftBtn = null;
        Script.m_DetailRightBtn = null;
        Script.m_HeroData = Hero;
        Script.transform.parent = transform.parent;

        // Leave's tween calls NextStep, which acts on this queued window and action.
        m_MainScreenControll.m_NextWnd = Script;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }
    #endregion

    #region SaveAtkTeam

    /// <summary>
    /// The packet is sent only if some slot differs from the stored team; an unchanged team goes
    /// straight back.
    /// </summary>
    public void SaveAtkTeam()
    {
        bool bIsChange = false;
        for (int i = 0; i < GData.PlayerParams.m_PVP.AtkTeamIDs.Length; ++i)
            if (m_AtkTeamUids[i] != GData.PlayerParams.m_PVP.AtkTeamIDs[i])
                bIsChange = true;

        if (bIsChange)
        {
            C2M_PVPSaveTeam Packet = new C2M_PVPSaveTeam();
            // Assigned the working array itself, with no copy.
            Packet.HeroUIDs = m_AtkTeamUids;
            Packet.IsDef = false;

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(Packet, this);
        }
        else
            Back();
    }

    /// <summary>
    /// Back waits until this runs, so the window stays up while the save is in flight.
    /// </summary>
    public void SaveAtkTeamResponse()
    {
        Back();
    }
    
    #endregion

    #region BattleStart
    /// <summary>
    /// Refuses to start with all three slots empty and shows a text from the game string table
    /// instead.
    /// </summary>
    public void BattleStart()
    {
        int nCount = 0;
        foreach (ulong l in m_AtkTeamUids)
        {
            if (l == 0)
                nCount += 1;
        }
        if (nCount >= 3)
        {
            string strHero = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1728).pString;
            CommonAskWnd.CreateCommonAskWnd(string.Empty, strHero, null, null);

            return;
        }

        // The request names both sides by invite id and carries the working attack team as it
        // stands, unsaved.
        C2M_PVPCreateBattle Packet = new C2M_PVPCreateBattle();
        Packet.pInvite = GData.PlayerParams.m_pInviteId;
        Packet.pRivalInviteId = m_Rival.InviteID;
        Packet.PVPAtkTeam = m_AtkTeamUids;

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(Packet, this);
    }
    #endregion

    #region Tweener

    /// <summary>
    /// Releases the global input lock.
    /// </summary>
    void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Moves the panels from their Init offsets back to their start positions over m_MoveSpeed
    /// seconds, then releases g_Lock.
    /// </summary>
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        // The offset shrinks linearly. With m_MoveSpeed 0.4, at 0.1 s the factor is 0.25, so the
        // title sits at start minus 562.5 on x.
        while ((Time.time - fStartTime) < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f - fFactor);
            m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos;
        m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos;

        // Until this runs, SelectHero ignores taps.
        MainScreenControll.g_Lock = false;

        yield break;
    }

    /// <summary>
    /// Mirrors WndOpen, growing the offset from 0 to the full 750, then hides the panels and hands
    /// control on.
    /// </summary>
    IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos + TitleMoveDis;
        m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos + MenuMoveDis;

        // The panels return to their start positions while hidden, so the next Init records the
        // same resting spots.
        m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos;
        m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos;

        m_PVPDefOrganizeTitle.SetActive(false);
        m_PVPDefOrganizeMenu.gameObject.SetActive(false);

        // Acts on m_NextWnd and m_NextAction, set by SelectHero or DetailOpen before Leave.
        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion
}
