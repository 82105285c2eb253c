/*
 * Runs a daily activity window that shows ten activity rows and four score-tier rewards. It reads
 * each counter in GData.PlayerParams.m_DailyActivity and compares it with a target from the
 * _GAMEVAR_ table. Records 101–110 describe the activities and records 111–114 describe the tiers.
 * PlayerPrefs keeps the counters and total score seen on the previous visit, so only progress made
 * since then is animated. Open runs Init, AniSet, Load and then the slide-in coroutine. Row and
 * tier buttons send by method name to the handlers here; those handlers either post a request or
 * queue a next window on m_MainScreenControll and slide this one out.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class DailyActivityControl : BaseWnd
{
    /// <summary>
    /// Resources path of the prefab that Create instantiates.
    /// </summary>
    public static string m_Path = "THSGUIEx/VestigesWnd/DailyActivity";

    public GameObject m_Title;
    public GameObject m_Menu;

    /// <summary>
    /// Rest positions recorded by Init before the window is moved off screen; both slide coroutines
    /// measure from them.
    /// </summary>
    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;
    public float m_PressWaitTime = 0.5f;

    /// <summary>
    /// One-based tier number (1–4) that GetDailyActivityAward sends; set by Award1–Award4 before
    /// the confirm dialog opens.
    /// </summary>
    private int m_GetPos = 0;
    /// <summary>
    /// Total activity score computed by AniSet; Load compares it with each tier threshold to decide
    /// whether the claim button stays live.
    /// </summary>
    private int m_DBScore = 0;

    /// <summary>
    /// Per-tier widgets; index i belongs to _GAMEVAR_ record 111 + i and to bit (1 &lt;&lt; i) of
    /// m_DailyActivity[0].
    /// </summary>
    public TweenScale[] m_LineFront = new TweenScale[4];
    public UISpriteAnimation[] m_ScoreFront = new UISpriteAnimation[4];
    public CommonSet[] m_GetAwards = new CommonSet[4];
    public UILabel[] m_AwardScores = new UILabel[4];
    public UILabel[] m_AwardName = new UILabel[4];
    public UIButtonMessage[] m_AwardBtnMes = new UIButtonMessage[4];
    public GameObject[] m_Prison = new GameObject[4];
    public TweenPosition[] m_PrisonUp = new TweenPosition[4];
    public TweenPosition[] m_PrisonDown = new TweenPosition[4];
    public UISpriteAnimation[] m_Shining = new UISpriteAnimation[4];

    /// <summary>
    /// Per-row widgets; row i is filled from _GAMEVAR_ record 101 + i.
    /// </summary>
    public UILabel[] m_ActivityNames = new UILabel[10];
    public UILabel[] m_ActivityScores = new UILabel[10];
    public UILabel[] m_ActivityTimes = new UILabel[10];
    public GameObject[] m_ActivityMarks = new GameObject[10];
    public TweenPosition[] m_MarkAniPos = new TweenPosition[10];
    public TweenScale[] m_MarkAniSca = new TweenScale[10];
    public UIButtonMessage[] m_ActivityBtnMes = new UIButtonMessage[10];

    /// <summary>
    /// Per-tier state flags: reward already claimed, tier reached (prison opened), fill animation
    /// pending. m_IsMarkAniPlay marks rows whose completion animates.
    /// </summary>
    bool[] m_IsAwardGet = new bool[4];
    bool[] m_IsPrisonOpen = new bool[4];
    bool[] m_IsLineAniPlay = new bool[4];
    bool[] m_IsMarkAniPlay = new bool[10];

    

    /// <summary>
    /// Instantiates the prefab and stores its GameObject in m_Instance, which Resume uses to tell
    /// whether the window exists.
    /// </summary>
    public static DailyActivityControl Create()
    {
        GameObject obj = GameObject.Instantiate(Resources.Load(m_Path)) as GameObject;
        DailyActivityControl self = obj.GetComponent<DailyActivityControl>();
        self.m_Instance = self.gameObject;
        return self;
    }

    /// <summary>
    /// Records the rest positions first, then shifts the window left by 750 and the menu right by
    /// 750. WndOpen slides them back from that offset.
    /// </summary>
    protected override void Init()
    {
        m_TitleStartPos = this.m_Title.transform.position;
        m_MenuStartPos = this.m_Menu.gameObject.transform.position;

        this.transform.transform.position += new Vector3(-750, 0, 0);
        this.m_Menu.gameObject.transform.position += new Vector3(750, 0, 0);

        this.m_Title.SetActive(true);
        this.m_Menu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Creates and opens a new window if none exists. If the window is inactive, it is reactivated
    /// without replaying the opening. If its title is hidden (the state WndLeave leaves), it is
    /// fully reopened. Otherwise only the global lock is released.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            DailyActivityControl pInstance = DailyActivityControl.Create();
            pInstance.Open();
        }
        else if (m_Instance != null && !m_Instance.activeSelf)
        {
            this.gameObject.SetActive(true);
            m_Title.SetActive(true);
            m_Menu.gameObject.SetActive(true);
            MainScreenControll.g_Lock = false;
        }
        else if (m_Instance != null && !m_Title.activeSelf)
        {
            this.Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// Load must run before WndOpen starts, because Load calls StopAllCoroutines. Started the other
    /// way round, the slide-in would be stopped and g_Lock would never be released.
    /// </summary>
    public override void Open()
    {
        Init();

        AniSet();

        Load();

        StartCoroutine(WndOpen());
    }

    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    /// <summary>
    /// Works out what to animate by comparing the current counters with what PlayerPrefs saw last
    /// time. The stored values are updated as it goes, so each completion animates only once.
    /// </summary>
    void AniSet()
    {
        string s = PlayerPrefs.GetString("DailyActivityTime");
        // A missing key gives the empty string. It becomes 0 ticks, the earliest DateTime, so the
        // very first visit always counts as a new day.
        if (s == string.Empty)
        {
            s= "0";
        }
        long lastTime = Convert.ToInt64(s);
        DateTime time = new DateTime(lastTime);
        bool isRefresh = false;

        // Only the server date is compared, so a second visit on the same day keeps the stored
        // progress.
        if (GData.ServerTime.Date > time.Date)
        {
            isRefresh = true;
            PlayerPrefs.SetString("DailyActivityTime", GData.ServerTime.Ticks.ToString());
        }

        if (isRefresh)
        {
            // On a new day the stored score and per-activity counters are reset. Every completed
            // activity and reached tier then animates again, and row 0 always plays its mark
            // animation.
            PlayerPrefs.SetInt("DailyActivityScore", 0);
            m_IsMarkAniPlay[0] = true;
            for (int i = 2; i < GData.PlayerParams.m_DailyActivity.Length; i++)
            {
                string key = "DailyActivity" + i;
                PlayerPrefs.SetInt(key, 0);
            }
        }
        else
        {
            m_ActivityMarks[0].SetActive(true);
        }

        // Counter index i pairs with _GAMEVAR_ record 100 + i (Val2 is the target count) and with
        // row i - 1. A counter that meets its target animates if it grew since the stored value;
        // otherwise its mark is shown at once.
        for (int i = 2; i < GData.PlayerParams.m_DailyActivity.Length; i++)
        {
            string key = "DailyActivity" + i;
            int LastScore = PlayerPrefs.GetInt(key);

            if (GData.PlayerParams.m_DailyActivity[i] >= _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(100 + i)).Val2)
            {
                if (GData.PlayerParams.m_DailyActivity[i] > LastScore)
                {
                    m_IsMarkAniPlay[i - 1] = true;

                    string keys = "DailyActivity" + i;
                    PlayerPrefs.SetInt(keys, GData.PlayerParams.m_DailyActivity[i]);
                }
                else
                {
                    m_ActivityMarks[i - 1].SetActive(true);
                }
            }
        }

        // Read before the new total is stored below, so each tier can tell whether it was crossed
        // just now. After a day reset this reads 0.
        int LastScores = PlayerPrefs.GetInt("DailyActivityScore");
        // Record 101's points always count. Points from records 102–110 are added when the
        // matching counter meets its target. Example: 101.Val1 = 10, activity 3 done with 103.Val1
        // = 20, nothing else done → 30. This loop reads indices up to 10, so m_DailyActivity needs
        // at least 11 entries.
        int NowScores = _GAMEDATA_<uint, _GAMEVAR_>.GetData(101).Val1;
        for (int i = 2; i <= 10; i++)
        {
            if (GData.PlayerParams.m_DailyActivity[i] >= _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(100 + i)).Val2)
            {
                NowScores += _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(100 + i)).Val1;
            }
        }

        PlayerPrefs.SetInt("DailyActivityScore", NowScores);

        m_DBScore = NowScores;

        // For each tier, Val1 of record 111 + i is its score threshold. A missing record shows a
        // full bar. A threshold crossed on this visit queues the fill and prison animations. One
        // crossed earlier shows the final state at once: full bar, score sprite, prison hidden. A
        // threshold not yet reached leaves the tier unchanged.
        for (int i = 0; i < m_GetAwards.Length; i++)
        {
            _GAMEVAR_ pVar = _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(111 + i));
            if (pVar == null)
            {
                // An x scale of 101 is the full-bar state that the fill tween is expected to
                // reach.
                m_LineFront[i].scale = new Vector3(101, m_LineFront[i].scale.y, m_LineFront[i].scale.z);
                m_ScoreFront[i].gameObject.SetActive(true);
            }
            else
            {
                if (NowScores >= pVar.Val1 && LastScores < pVar.Val1)
                {
                    this.m_IsLineAniPlay[i] = true;
                    this.m_IsPrisonOpen[i] = true;
                }
                else if (LastScores >= pVar.Val1)
                {
                    m_LineFront[i].scale = new Vector3(101, m_LineFront[i].scale.y, m_LineFront[i].scale.z); 
                    m_ScoreFront[i].gameObject.SetActive(true);
                    this.m_IsPrisonOpen[i] = true;
                    this.m_Prison[i].SetActive(false);
                }

            }
        }
    }

    /// <summary>
    /// Fills the tier rewards and claim buttons, then the activity rows and their shortcut buttons,
    /// and restarts the animations. It relies on m_DBScore and the flags set by AniSet, so AniSet
    /// must run first.
    /// </summary>
    public void Load()
    {
        for (int i = 0; i < m_AwardScores.Length; i++)
        {
            _GAMEVAR_ pVar = _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(111 + i));

            // A missing tier record hides its reward and skips the rest of the loop. This is why
            // pVar1 below is never null.
            if (pVar == null)
            {
                m_GetAwards[i].gameObject.SetActive(false);
                continue;
            }
            m_AwardScores[i].text = pVar.Val1.ToString();

            // Val2 selects the reward kind. Kinds 1 and 2 build a hero or item from Val3 and Val4.
            // Kinds 3–5 show a CommonSet type with Val3 as the amount. Any other value hides the
            // reward.
            if ((byte)pVar.Val2 == (byte)1)
            {
                var pHeroData = DB_HERO_DATA.CreateHero((uint)(pVar.Val3), (byte)(pVar.Val4), 0);
                if (pHeroData != null)
                {
                    m_GetAwards[i].SetData(pHeroData, false);
                    m_AwardName[i].text = pHeroData.HeroData.pName;
                }
            }

            else if ((byte)pVar.Val2 == (byte)2)
            {
                DB_ITEM_DATA pItemData = DB_ITEM_DATA.CreateItem((uint)(pVar.Val3), pVar.Val4, 0);
                if (pItemData != null)
                {
                    m_GetAwards[i].SetData(pItemData, false);
                    m_AwardName[i].text = pItemData.ItemData.pName + "X" + pItemData.Num;
                }
            }
            else if ((byte)pVar.Val2 == (byte)3)
            {
                m_GetAwards[i].SetData(CommonSet.COMMONTYPE.BINDME, pVar.Val3, false);
                m_AwardName[i].text = pVar.Name + "\nX" + pVar.Val3;

            }
            else if ((byte)pVar.Val2 == (byte)4)
            {
                m_GetAwards[i].SetData(CommonSet.COMMONTYPE.GAMESCORE, pVar.Val3, false);
                m_AwardName[i].text = pVar.Name + "\nX" + pVar.Val3;
               
            }
            else if ((byte)pVar.Val2 == (byte)5)
            {
                m_GetAwards[i].SetData(CommonSet.COMMONTYPE.POINT, pVar.Val3, false);
                m_AwardName[i].text = pVar.Name + "\nX" + pVar.Val3;
            }
            else
            {
                m_GetAwards[i].gameObject.SetActive(false);
            }

            _GAMEVAR_ pVar1 = _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(111 + i));
            bool IsGet = false;

            // Tier i is claimed when bit (1 << i) of m_DailyActivity[0] is set. Example: a value
            // of 5 means tiers 0 and 2 were claimed. The button first gets its AwardN handler and
            // loses it if the tier was already claimed.
            if (i == 0)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 1) != 0);
                m_AwardBtnMes[i].functionName = "Award1";
            }
            else if (i == 1)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 2) != 0);
                m_AwardBtnMes[i].functionName = "Award2";
            }
            else if (i == 2)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 4) != 0);
                m_AwardBtnMes[i].functionName = "Award3";
            }
            else if (i == 3)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 8) != 0);
                m_AwardBtnMes[i].functionName = "Award4";
            }

            if (IsGet)
            {
                m_GetAwards[i].SetCommonMask();
                m_AwardBtnMes[i].functionName = string.Empty;
                m_IsAwardGet[i] = true;
            }

            // A tier whose threshold the current total has not reached also gets no handler, so
            // the button does nothing.
            if (m_DBScore < pVar1.Val1)
            {
                m_AwardBtnMes[i].functionName = string.Empty;
            }
        }

        // Val3 of each row record names both the counter index and the shortcut handler. The
        // button only works while that counter is below Val2. Because of the && order, the array
        // is indexed only when Val3 is 2–10; any other value clears the button.
        for (int i = 0; i < m_ActivityNames.Length; i++)
        {
            _GAMEVAR_ pVar = _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(101 + i));
            m_ActivityNames[i].text = pVar.Name;
            m_ActivityScores[i].text = "+" + pVar.Val1;
            if (pVar.Val3 == 2 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "OpenFriendList";
            }
            else if (pVar.Val3 == 3 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "HeroList";
            }
            else if (pVar.Val3 == 4 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "Explore";
            }
            else if (pVar.Val3 == 5 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "MainStory";
            }
            else if (pVar.Val3 == 6 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "Back";
            }
            else if (pVar.Val3 == 7 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "HeroCombine";
            }
            else if (pVar.Val3 == 8 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "OpenEnergyResume";
            }
            else if (pVar.Val3 == 9 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "BuyMoney";
            }
            else if (pVar.Val3 == 10 && GData.PlayerParams.m_DailyActivity[pVar.Val3] < pVar.Val2)
            {
                m_ActivityBtnMes[i].functionName = "PointDraw";
            }
            else
            {
                m_ActivityBtnMes[i].functionName = string.Empty;
            }
        }

        // Stops any earlier AniStart and the endless ShiniingSatrt loop before starting over. This
        // matters when Load runs again after an energy purchase.
        this.StopAllCoroutines();
        this.StartCoroutine(AniStart());
    }

    /// <summary>
    /// Each shortcut handler follows the same pattern. It returns at once if another action holds
    /// g_Lock, and takes the lock otherwise. It creates the target window under this one, keeps it
    /// inactive, and queues it as m_NextWnd with LOAD_NEXT_WND. Leave then slides this window out
    /// and calls NextStep.
    /// </summary>
    void OpenFriendList()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;
        FriendListControll cControll = FriendListControll.Create();
        cControll.transform.parent = this.transform;
        cControll.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = cControll;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    void HeroList()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;
        HeroListControl cControll = HeroListControl.Create();
        cControll.transform.parent = this.transform;
        cControll.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = cControll;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    void Explore()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;
        HeroExploreControl cControll = HeroExploreControl.Create();
        cControll.transform.parent = this.transform;

        m_MainScreenControll.m_NextWnd = cControll;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

        Leave();
    }

    void MainStory()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;
        VestigesMapControll cControll = VestigesMapControll.Create();
        // Both values are set to 101 before the map window is queued.
        cControll.m_Type = 101;
        cControll.m_Group = 101;
        cControll.transform.parent = this.transform;

        m_MainScreenControll.m_NextWnd = cControll;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

        Leave();
    }

    void HeroCombine()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        // Clears the static selection state of the combine window before creating it.
        HeroCombineControl.m_SelectHero = null;
        HeroCombineControl.m_Foods.Clear();

        HeroCombineControl pControl = HeroCombineControl.Create();
        pControl.transform.parent = this.transform;
        pControl.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = pControl;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    /// <summary>
    /// Asks for confirmation. The price comes from the number of energy purchases so far, and the
    /// limit text is shown as well. The purchase itself happens in EneryResumeEnter if the player
    /// agrees.
    /// </summary>
    void OpenEnergyResume()
    {
        CommonAskWnd.CreateCommonYesNoWnd(
          string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(359).pString, _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes)),
          string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(333).pString, GData.PlayerParams.GetEnergyResumeTimesLimit()),
          EneryResumeEnter,
          null);
    }

    /// <summary>
    /// Shows a message instead of buying when energy is already at its limit, or when paid plus
    /// free points cannot cover the price. Otherwise it takes g_Lock and posts the request, with
    /// this window passed to PostPacket. It returns true on every path.
    /// </summary>
    bool EneryResumeEnter()
    {
        if (GData.PlayerParams.GetEnergy() >= GData.PlayerParams.GetEnergyLimit())
        {
            CommonAskWnd.CreateCommonAskWnd(
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(335).pString,
                null,
                null);
        }
        else if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes))
        {
            CommonAskWnd.CreateCommonAskWnd(
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
              _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString,
               null,
               null);
        }
        else
        {
            if (MainScreenControll.g_Lock) return true;
            MainScreenControll.g_Lock = true;
            C2M_EnergyResume pPapcket = new C2M_EnergyResume();
            NetworkTask.PostPacket(pPapcket, this);
        }

        return true;
    }

    /// <summary>
    /// Releases the lock taken in EneryResumeEnter, plays a sound and shows a message. It then
    /// reruns AniSet and Load so the window shows the current counters and any threshold newly
    /// reached.
    /// </summary>
    public void OpenEnergyResumeSuccess()
    {
        MainScreenControll.g_Lock = false;
        AudioClip pClip = GData.dataLoadManager.LoadAsAudioClip("Data/snd904");
        if (pClip != null)
        {
            NGUITools.PlaySound(pClip);
        }

        CommonAskWnd.CreateCommonAskWnd(
                   _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString,
                   _GAMEDATA_<uint, _STRINGDATA_>.GetData(342).pString,
                   null,
                   null);

        AniSet();

        Load();
    }

    void BuyMoney()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;
        BuyMoneyControll pControll = BuyMoneyControll.Create();
        pControll.transform.parent = this.transform;
        pControll.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = pControll;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    void PointDraw()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        DrawPageControl pControl = DrawPageControl.Create();
        pControl.transform.parent = this.transform;
        pControl.m_NowDraw = DrawPageControl.DrawKind.POINT_DRAW;
        pControl.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = pControl;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();

    }

    /// <summary>
    /// Award1–Award4 differ only in the tier number they store before the same confirm dialog,
    /// whose yes callback is GetDailyActivityAward.
    /// </summary>
    void Award1()
    {
        m_GetPos = 1;
        CommonAskWnd.CreateCommonYesNoWnd(
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1609).pString,
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1607).pString,
                  GetDailyActivityAward,
                  null);
    }

    void Award2()
    {
        m_GetPos = 2;
        CommonAskWnd.CreateCommonYesNoWnd(
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1609).pString,
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1607).pString,
                  GetDailyActivityAward,
                  null);
    }

    void Award3()
    {
        m_GetPos = 3;
        CommonAskWnd.CreateCommonYesNoWnd(
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1609).pString,
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1607).pString,
                  GetDailyActivityAward,
                  null);
    }

    void Award4()
    {
        m_GetPos = 4;
        CommonAskWnd.CreateCommonYesNoWnd(
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1609).pString,
                  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1607).pString,
                  GetDailyActivityAward,
                  null);
    }

    /// <summary>
    /// Sends the tier stored in m_GetPos. Unlike the energy request, no window is passed to
    /// PostPacket and no lock is taken.
    /// </summary>
    bool GetDailyActivityAward()
    {
        C2M_GetDailyActivityAward pPacket = new C2M_GetDailyActivityAward();
        pPacket.AwardPos = m_GetPos;
        NetworkTask.PostPacket(pPacket);
        return true;
    }

    /// <summary>
    /// Re-reads the claimed bits from m_DailyActivity[0] and masks each claimed tier. Its button is
    /// disabled, and setting m_IsAwardGet also stops the shine loop from highlighting it.
    /// </summary>
    public void GetDailyActivityAwardResponse()
    {
        int NowScores = 0;
        NowScores += _GAMEDATA_<uint, _GAMEVAR_>.GetData(101).Val1;
        for (int i = 2; i <= 10; i++)
        {
            if (GData.PlayerParams.m_DailyActivity[i] >= _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(100 + i)).Val2)
            {
                NowScores += _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(100 + i)).Val1;
            }
        }

        for (int i = 0; i < m_AwardScores.Length; i++)
        {
            _GAMEVAR_ pVar = _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(111 + i));
            bool IsGet = false;

            if (i == 0)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 1) != 0);
            }
            else if (i == 1)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 2) != 0);
            }
            else if (i == 2)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 4) != 0);
            }
            else if (i == 3)
            {
                IsGet = ((GData.PlayerParams.m_DailyActivity[0] & 8) != 0);
            }

            if (IsGet)
            {
                m_GetAwards[i].SetCommonMask();
                m_IsAwardGet[i] = true;
                m_AwardBtnMes[i].functionName = string.Empty;
            }
        }
    }

    /// <summary>
    /// Starts every pending row-mark animation together and waits one second. It then starts the
    /// shine loop and fills each newly reached tier bar one after another, 0.6 s apart.
    /// </summary>
    System.Collections.IEnumerator AniStart()
    {
        for (int i = 0; i < m_MarkAniPos.Length; i++)
        {
            if (m_IsMarkAniPlay[i])
            {
                m_MarkAniPos[i].gameObject.SetActive(true);
                m_MarkAniPos[i].enabled = true;
                m_MarkAniSca[i].enabled = true;
            }
        }

        yield return new WaitForSeconds(1f);

        StartCoroutine(ShiniingSatrt());

        for (int i = 0; i < m_LineFront.Length; i++)
        {
            if (m_IsLineAniPlay[i])
            {
                LineFrontAni(i);
                yield return new WaitForSeconds(0.6f);
            }

        }
    }

    void LineFrontAni(int i)
    {
        this.m_LineFront[i].enabled = true;
    }

    /// <summary>
    /// Handles completion of tier 1's bar fill: shows and plays its score sprite, then opens its
    /// prison. The next three methods do the same for tiers 2–4.
    /// </summary>
    void LineFrontAniFinash1()
    {
        this.m_ScoreFront[0].gameObject.SetActive(true);
        this.m_ScoreFront[0].enabled = true;

        PrisonOn(0);
    }

    void LineFrontAniFinash2()
    {
        this.m_ScoreFront[1].gameObject.SetActive(true);
        this.m_ScoreFront[1].enabled = true;

        PrisonOn(1);
    }

    void LineFrontAniFinash3()
    {
        this.m_ScoreFront[2].gameObject.SetActive(true);
        this.m_ScoreFront[2].enabled = true;

        PrisonOn(2);
    }

    void LineFrontAniFinash4()
    {
        this.m_ScoreFront[3].gameObject.SetActive(true);
        this.m_ScoreFront[3].enabled = true;

        PrisonOn(3);
    }

    /// <summary>
    /// Enables the tweens that open the prison of tier i.
    /// </summary>
    void PrisonOn(int i)
    {
        this.m_PrisonUp[i].enabled = true;
        this.m_PrisonDown[i].enabled = true;
    }

    /// <summary>
    /// Every 1.5 s, replays the shine of each tier that is reached but not yet claimed. It loops
    /// until StopAllCoroutines runs or the object is disabled.
    /// </summary>
    System.Collections.IEnumerator ShiniingSatrt()
    {
        while (true)
        {
            if (m_IsPrisonOpen[0] && !m_IsAwardGet[0])
            {
                this.m_Shining[0].Reset();
                this.m_Shining[0].enabled = true;
            }

            if (m_IsPrisonOpen[1] && !m_IsAwardGet[1])
            {
                this.m_Shining[1].Reset();
                this.m_Shining[1].enabled = true;
            }

            if (m_IsPrisonOpen[2] && !m_IsAwardGet[2])
            {
                this.m_Shining[2].Reset();
                this.m_Shining[2].enabled = true;
            }

            if (m_IsPrisonOpen[3] && !m_IsAwardGet[3])
            {
                this.m_Shining[3].Reset();
                this.m_Shining[3].enabled = true;
            }

            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// Releases the global lock so the screen accepts input again.
    /// </summary>
    void OnTimeout()
    {
         MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Slides the title in from the left and the menu in from the right over m_MoveSpeed seconds.
    /// Example: with m_MoveSpeed 0.5 at 0.25 s, the factor is 0.5 and the title is 375 left of its
    /// rest position. It then snaps both to rest and releases g_Lock.
    /// </summary>
    System.Collections.IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750f, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < this.m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;

            this.m_Title.transform.position = (this.m_TitleStartPos + TitleMoveDis * (1f - fFactor));
            this.m_Menu.gameObject.transform.position = (this.m_MenuStartPos + MenuMoveDis * (1f - fFactor));
            yield return new WaitForEndOfFrame();
        }

        this.m_Title.transform.position = (this.m_TitleStartPos);
        this.m_Menu.gameObject.transform.position = (this.m_MenuStartPos);

        MainScreenControll.g_Lock = false;
        yield break;
    }

    /// <summary>
    /// Slides the title and menu out over m_MoveSpeed seconds. It then puts both back at their rest
    /// positions and hides them, so a later Open's Init records the same rest positions. Finally it
    /// hands control to NextStep.
    /// </summary>
    System.Collections.IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750f, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < this.m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;

            this.m_Title.transform.position = (this.m_TitleStartPos + TitleMoveDis * fFactor);
            this.m_Menu.gameObject.transform.position = (this.m_MenuStartPos + MenuMoveDis * fFactor);
            yield return new WaitForEndOfFrame();
        }

        this.m_Title.transform.position = (this.m_TitleStartPos + TitleMoveDis);
        this.m_Menu.gameObject.transform.position = (this.m_MenuStartPos + MenuMoveDis);

        this.m_Title.transform.position = (this.m_TitleStartPos);
        this.m_Menu.gameObject.transform.position = (this.m_MenuStartPos);

        this.m_Title.SetActive(false);
        this.m_Menu.gameObject.SetActive(false);
       
        m_MainScreenControll.NextStep();

        yield break;
    }

}
