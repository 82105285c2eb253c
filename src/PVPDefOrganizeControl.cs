/*
 * Lets the player edit their three-slot PVP defense team and see its summed stats. Create clones
 * the stored defense ids into m_DefTeamUids, and Open runs Init, Load and the slide-in tween. Load
 * fills the hero slots and totals HP, resume and attack. Tapping a slot queues a
 * HeroOrganizeSelect window, which writes back through SetHero or CancelHero. SaveDefTeam sends
 * the team only when it differs from the stored one. Window changes go through
 * m_MainScreenControll, with MainScreenControll.g_Lock held from the hand-off until the next open
 * tween finishes.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PVPDefOrganizeControl : BaseWnd
{
    /// <summary>
    /// Despite the shared prefix, the title panel tweens left and the menu panel right.
    /// </summary>
    public GameObject m_PVPDefOrganizeTitle;
    public GameObject m_PVPDefOrganizeMenu;

    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;

    public float m_PressWaitTime = 0.5f;

    /// <summary>
    /// Slot i shows m_DefTeamUids[i].
    /// </summary>
    public HeroSet[] m_Hero;
    
    /// <summary>
    /// Each title label pairs with the value label below it; Load fills both.
    /// </summary>
    public UILabel m_HPTitle;
    public UILabel m_ResumeTitle;
    public UILabel m_ATKTitle01;
    public UILabel m_ATKTitle02;
    public UILabel m_ATKTitle03;
    public UILabel m_HP;
    public UILabel m_Resume;
    public UILabel m_ATK01;
    public UILabel m_ATK02;
    public UILabel m_ATK03;

    /// <summary>
    /// Working defense team, where 0 is an empty slot. Create replaces this default with a copy of
    /// the stored ids.
    /// </summary>
    long[] m_DefTeamUids = new long[] { 0, 0, 0 };

    public static string m_Path = "THSGUIEx/VestigesWnd/PVPDefOrganize";

    public static PVPDefOrganizeControl Create()
    {
        // The new root becomes m_Instance, which Resume uses to tell a destroyed window from a
        // hidden one.
        PVPDefOrganizeControl Script = (Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<PVPDefOrganizeControl>();
        Script.m_Instance = Script.gameObject;

        // Because this is a copy, SaveDefTeam can detect edits by comparing it with
        // GData.PlayerParams.m_PVP.DefTeamIDs.
        Script.m_DefTeamUids = (long[])GData.PlayerParams.m_PVP.DefTeamIDs.Clone();

        return Script;
    }

    protected override void Init()
    {
        // Record the resting spots first, then push each panel 750 units off-screen for WndOpen to
        // slide back.
        m_TitleStartPos = m_PVPDefOrganizeTitle.transform.position;
        m_MenuStartPos = m_PVPDefOrganizeMenu.gameObject.transform.position;

        m_PVPDefOrganizeTitle.transform.position += new Vector3(-750, 0, 0);
        m_PVPDefOrganizeMenu.gameObject.transform.position += new Vector3(750, 0, 0);

        m_PVPDefOrganizeTitle.SetActive(true);
        m_PVPDefOrganizeMenu.gameObject.SetActive(true);
    }

    public override void Resume()
    {
        // The cases are: rebuild if destroyed; reactivate if hidden, with no tween; replay Open if
        // only the panels are off; otherwise just unlock.
        if (m_Instance == null)
        {
            PVPDefOrganizeControl Script = PVPDefOrganizeControl.Create();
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
        // Load follows Init and runs before the tween, so the slots and stats are filled while the
        // panels slide in.
        Init();
        Load();
        base.StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }
    #region Load && RefreshHero
    public void Load()
    {
        // Missing or zero uids hide their slot, as long as no hero is keyed by 0.
        for (int i = 0; i < m_DefTeamUids.Length; ++i)
        {
            DB_HERO_DATA Data;
            if (GData.PlayerParams.m_Heros.TryGetValue(m_DefTeamUids[i], out Data))
            {
                if (Data != null)
                {
                    m_DefTeamUids[i] = Data.uniqID;

                    m_Hero[i].SetData(Data);
                    // Slot-specific wrappers supply the index that m_ReleaseFunc cannot pass.
                    switch (i)
                    {
                        case 0:
                            m_Hero[i].m_ReleaseFunc = SelectHero1;
                            break;
                        case 1:
                            m_Hero[i].m_ReleaseFunc = SelectHero2;
                            break;
                        case 2:
                            m_Hero[i].m_ReleaseFunc = SelectHero3;
                            break;
                    }

                    m_Hero[i].gameObject.SetActive(true);
                }
                else
                {
                    m_Hero[i].gameObject.SetActive(false);
                }
            }
            else
            {
                m_Hero[i].gameObject.SetActive(false);
            }
        }

        // Titles are looked up from the game string table; all three attack titles share one
        // entry.
        m_HPTitle.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(484).pString + ":";
        m_ResumeTitle.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(486).pString + ":";
        m_ATKTitle01.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(485).pString + ":";
        m_ATKTitle02.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(485).pString + ":";
        m_ATKTitle03.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(485).pString + ":";

        // Totals are rebuilt from scratch on every Load, skipping uids with no hero or with null
        // HeroData.
        long nHP = 0;
        long nResume = 0;
        long nATK01 = 0;
        long nATK02 = 0;
        long nATK03 = 0;
        foreach (long uid in m_DefTeamUids)
        {
            DB_HERO_DATA Data;
            if (GData.PlayerParams.m_Heros.TryGetValue(uid, out Data) && Data.HeroData != null)
            {
                nHP += Data.Attr.nMaxHP;
                nResume += Data.Attr.nResume;
                // Attack is grouped by hero type. For example, types 1, 1 and 3 with ATK 100, 200
                // and 50 give ATK01 300, ATK02 0 and ATK03 50. Every type other than 1 or 2 falls
                // into the third total.
                switch((int)Data.type)
                {
                    case 1:
                        nATK01 += Data.Attr.nATK;
                        break;
                    case 2:
                        nATK02 += Data.Attr.nATK;
                        break;
                    default:
                        nATK03 += Data.Attr.nATK;
                        break;
                }
            }
        }

        m_HP.text = nHP.ToString();
        m_Resume.text = nResume.ToString();
        m_ATK01.text = nATK01.ToString();
        m_ATK02.text = nATK02.ToString();
        m_ATK03.text = nATK03.ToString();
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
    /// Ignored while g_Lock is held. Otherwise it locks, builds the selector for this slot, queues
    /// it as the next window and plays the leave tween.
    /// </summary>
    private void SelectHero(int pos)
    {
        if (MainScreenControll.g_Lock)
            return;

        // Counts empty slots. Two or more, as in {7, 0, 0}, mark the selection as the team's only
        // hero via m_PVPSelectBeOne.
        int nCount = 0;
        foreach (long l in m_DefTeamUids)
        {
            if (l == 0)
                nCount += 1;
        }

        MainScreenControll.g_Lock = true;
        HeroOrganizeSelect Script = HeroOrganizeSelect.Create();
        Script.m_SelectType = HeroOrganizeSelect.TYPE.PVPTEAM;
        Script.m_NowCost = 0;
        Script.m_SelectHeroPos = pos;
        Script.m_SelectHeroUid = m_DefTeamUids[pos];
        //只有一个英雄才不能取消
        if (nCount >= 2)
            Script.m_PVPSelectBeOne = true;
        Script.m_Select = SetHero;
        Script.m_CancelSelect = CancelHero;
        Script.transform.parent = transform.parent;
        // Stays inactive until the main screen loads it after WndLeave.
        Script.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Script;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    /// <summary>
    /// If the hero is already at Pos, nothing changes. If it is not in the team, it fills Pos.
    /// Otherwise the two slots swap. For example, {A, 0, C} with C for slot 1 becomes {A, C, 0}.
    /// </summary>
    public void SetHero(DB_HERO_DATA Hero, int Pos)
    {
        int nNowPos = -1;

        for (int i = 0; i < m_DefTeamUids.Length; ++i)
            if (m_DefTeamUids[i] == Hero.uniqID)
                nNowPos = i;

        if (nNowPos == Pos) // 选中自己这个位置
        {
            return;
        }
        if (nNowPos == -1) // 不在阵形中的英雄
        {
            m_DefTeamUids[Pos] = Hero.uniqID;
        }
        else if (nNowPos >= 0) // 两个阵形中的英雄位置替换
        {
            long nTemp = m_DefTeamUids[Pos];
            m_DefTeamUids[Pos] = Hero.uniqID;
            m_DefTeamUids[nNowPos] = nTemp;
        }

        // Only the slots are redrawn; the stat labels keep the values from the last Load until
        // Load runs again.
        HeroSetReset();
    }

    /// <summary>
    /// Rebinds each slot's widget and release wrapper from the current working array.
    /// </summary>
    public void HeroSetReset()
    {
        for (int i = 0; i < m_DefTeamUids.Length; ++i)
        {
            DB_HERO_DATA Data;
            if (GData.PlayerParams.m_Heros.TryGetValue(m_DefTeamUids[i], out Data))
            {
                m_Hero[i].SetData(Data);
                switch (i)
                {
                    case 0:
                        m_Hero[i].m_ReleaseFunc = SelectHero1;
                        break;
                    case 1:
                        m_Hero[i].m_ReleaseFunc = SelectHero2;
                        break;
                    case 2:
                        m_Hero[i].m_ReleaseFunc = SelectHero3;
                        break;
                }

                m_Hero[i].gameObject.SetActive(true);
            }
            else
            {
                m_Hero[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the selector for each slot that holds this hero.
    /// </summary>
    public void HeroSetSelectHero(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        for (int i = 0; i < m_DefTeamUids.Length; ++i)
        {
            if (m_DefTeamUids[i] == Hero.uniqID)
            {
                SelectHero(i);
            }
        }
    }

    /// <summary>
    /// Clears the slot, then hides the widget only if it is still showing the cancelled hero.
    /// </summary>
    public void CancelHero(DB_HERO_DATA Hero, int Pos)
    {
        m_DefTeamUids[Pos] = 0;
        if (m_Hero[Pos].m_HeroData.uniqID == Hero.uniqID)
            m_Hero[Pos].gameObject.SetActive(false);
    }

    #endregion

    #region HeroDetail
    /// <summary>
    /// Builds a read-only HeroDetail for the hero, with no actions, lock, combine, arrows or
    /// dragging, and queues it as the next window before leaving.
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
        // Nulled after they are hidden, so the detail window holds no arrow references.
        Script.m_DetailLeftBtn = null;
        Script.m_DetailRightBtn = null;
        Script.m_HeroData = Hero;
        Script.transform.parent = transform.parent;
        
        m_MainScreenControll.m_NextWnd = Script;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }
    #endregion

    #region SaveDefTeam

    /// <summary>
    /// Compares slot by slot with the stored ids. Any difference posts a save, and no difference
    /// returns at once.
    /// </summary>
    public void SaveDefTeam()
    {
        bool bIsChange = false;
        for (int i = 0; i < GData.PlayerParams.m_PVP.DefTeamIDs.Length; ++i)
            if (m_DefTeamUids[i] != GData.PlayerParams.m_PVP.DefTeamIDs[i])
                bIsChange = true;
        
        if (bIsChange)
        {
            C2M_PVPSaveTeam Packet = new C2M_PVPSaveTeam();
            // Shares the working array with the packet; IsDef marks it as the defense team.
            Packet.HeroUIDs = m_DefTeamUids;
            Packet.IsDef = true;

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(Packet, this);
        }
        else
            Back();
    }

    /// <summary>
    /// Back runs here rather than in SaveDefTeam, so the window stays until this is called.
    /// </summary>
    public void SaveDefTeamResponse()
    {
        Back();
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
    /// Slides both panels home over m_MoveSpeed seconds by scaling the offset with 1 minus
    /// elapsed/m_MoveSpeed, then snaps them exactly and unlocks.
    /// </summary>
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f - fFactor);
            m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos;
        m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos;

        MainScreenControll.g_Lock = false;

        yield break;
    }

    /// <summary>
    /// The offset grows from 0 to 750. The panels are then reset and hidden, and NextStep opens
    /// whatever SelectHero or DetailOpen queued.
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

        // Returned home while hidden, so the next Init records the true resting positions rather
        // than off-screen ones.
        m_PVPDefOrganizeTitle.transform.position = m_TitleStartPos;
        m_PVPDefOrganizeMenu.gameObject.transform.position = m_MenuStartPos;

        m_PVPDefOrganizeTitle.SetActive(false);
        m_PVPDefOrganizeMenu.gameObject.SetActive(false);

        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion
}
