/*
 * Drives the game's main screen: it owns the current window, keeps a history stack of earlier
 * windows and swaps them through a two-step request, where a handler stores the next window and an
 * Action and then NextStep carries the change out. On start it picks a tutorial, battle or
 * main-page entry path, sends the platform type and a batch of startup data requests, and checks
 * the month-login reward. Each real second Update redraws the energy text, the ten-segment energy
 * bar, the recovery timer and the award badge. It also maps Escape to the topmost dialog or to
 * going back. Every 60 seconds it refreshes the marquee. The remaining methods refresh the header
 * from GData.PlayerParams, trim the history before battles and handle the quit prompt, the daily
 * 03:00 rollover prompt and buying energy.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using TELRELIN.NetworkTasks;

/// <summary>
/// Main screen control.
/// </summary>
public class MainScreenControll : MonoBehaviour
{
    /// <summary>
    /// Tells NextStep what to do with m_NowWnd, m_NextWnd and m_WndStack; NextStep resets it to
    /// NONE before acting, so each request is carried out once.
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// It means to do nothing.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Back to last Window.
        /// </summary>
        BACK,
        /// <summary>
        /// Load next Window.
        /// </summary>
        LOAD_NEXT_WND,
        /// <summary>
        /// Load next main Window.
        /// </summary>
        LOAD_NEXT_MAIN_WND,
    };

    /// <summary>
    /// Now window.
    /// </summary>
    public BaseWnd m_NowWnd = null;

    /// <summary>
    /// My only.
    /// </summary>
    public static MainScreenControll g_Instance = null;

	/// <summary>
	/// Non-null while the month-login panel is open. It gets first claim on Escape in Update, and
	/// CheckMonthLogin, MonthLogin and MonthLoginDis will not open a second panel while it is set.
	/// </summary>
	public MonthLoginControl m_MonthLoginControl;

    /// <summary>
    /// History's window type.
    /// </summary>
    public Stack<BaseWnd> m_WndStack = new Stack<BaseWnd>();

    /// <summary>
    /// Update data.
    /// </summary>
    public UILabel m_MainName = null;
    /// <summary>
    /// These labels and sprites form the always-visible header, filled by LoadSelfData,
    /// UpdatePlayer, SetLeaderIcon and the per-second part of Update.
    /// </summary>
    public UILabel m_MainLevel = null;
    public UILabel m_MainCystal = null;
    public UILabel m_MainReputation = null;
    public UILabel m_MainPoint = null;
    public UILabel m_MainEnergy = null;
    public UILabel m_MainAddTime = null;
    public UILabel m_MainNextExp = null;
    public UILabel m_Marquee = null;

    /// <summary>
    /// Ten segment objects per bar; a bar at fill fraction f shows the segments with index up to
    /// FloorToInt(f * 10 - 1).
    /// </summary>
    public GameObject[] m_Exps = new GameObject[10];
    public GameObject[] m_Energys = new GameObject[10];

    public UISprite m_MainTypeIcon = null;
    public UISprite m_MainLeaderIcon = null;
    public UISprite m_MainLeaderTypeIcon = null;
    public UISprite m_MainLeaderRankFrame = null;
    public UILabel m_MainLeaderLevel = null;
    public UILabel m_MainLeaderRank = null;

    /// <summary>
    /// Check Exit Game.
    /// </summary>
    private bool m_IsShowTip = false;

    /// <summary>
    /// Server time of the last daily-rollover acknowledgement, compared by CheckTime against 03:00
    /// of the current server date.
    /// </summary>
    DateTime m_ChangeTime = new DateTime();
    /// <summary>
    /// Is the battle.
    /// </summary>
    public bool m_IsBattle = false;
    public uint m_ActivityBattleID = 0;

    /// <summary>
    /// Last point.
    /// </summary>
    public uint m_uBattlePoint = 0;

    /// <summary>
    /// Real time of the last per-second refresh in Update; realtimeSinceStartup is not affected by
    /// Time.timeScale, so the refresh keeps running while the game is paused.
    /// </summary>
    float m_fRsLastUpdateTime;

    /// <summary>
    /// Battle is win.
    /// </summary>
    public bool m_IsWin = false;

    /// <summary>
    /// Exp bar size..
    /// </summary>
    float m_fExpBarStartScale = 1.0f;

    /// <summary>
    /// Energy bar size..
    /// </summary>
    float m_fEnergyBarStartScale = 1.0f;

    /// <summary>
    /// Dialog created by CheckTime; while it is set, CheckTime will not create another.
    /// </summary>
    CommonAskWnd m_ChangeTimeAsk = null;

    /// <summary>
    /// Award count cached by SetNewAwardIcon, reused each second by Update so the awards are not
    /// recounted every frame.
    /// </summary>
    int m_NowAwardNumber = 0;

    /// <summary>
    /// Next action.
    /// </summary>
    public Action m_NextAction = Action.NONE;

    /// <summary>
    /// Next window.
    /// </summary>
    public BaseWnd m_NextWnd = null;

    /// <summary>
    /// Whether assets need to be unloaded.
    /// </summary>
    public bool m_bNeedUnloadAssets = false;

    /// <summary>
    /// Received Award .
    /// </summary>
    public UILabel m_NewAward;
    public UISprite m_NewAwardIcon;

    public UILabel m_FriendRequest;
    public UISprite m_FriendRequestIcon;

    /// <summary>
    /// 登陆检查用的。
    /// </summary>
    public static bool g_Lock = false;

    /// <summary>
    /// Next marquee refresh as DateTime ticks; a tick is 100 ns, so 600000000 ticks is 60 seconds
    /// after construction.
    /// </summary>
    long m_MarqueeUpdataTime = DateTime.Now.Ticks + 600000000;
	
    /// <summary>
    /// Awake.
    /// </summary>
    void Awake()
    {
        // Publishes this instance as the static singleton in Awake, which Unity runs before Start,
        // so other components can reach it early.
        g_Instance = this;
    }

    /// <summary>
    /// Sets up the main screen and requests the initial data.
    /// </summary>
	void Start () 
    {
        // Releases the title task, since the title screen has been replaced by this one.
        GData.ReleaseTask(TELRELIN.Tasks.Base.TaskType.TitleTask);

        m_fRsLastUpdateTime = Time.realtimeSinceStartup;

        // Tutorial path, taken only when the tutorial is active and bit 0x1 of m_uFlag is clear;
        // it opens no main page and runs no NextStep here.
        if (GData.IsTutorial && (GData.PlayerParams.m_uFlag & 0x1) == 0)
        {
            // A stored SystemMusic value of 0 mutes; a missing key counts as 1, so music plays by
            // default.
            if (PlayerPrefs.GetInt("SystemMusic", 1) != 0)
            {
                NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_ORG_OdayakanaAsa"));
            }

            TutorialWnd.CreateTutorialWnd(1);
        }
        else if (m_NowWnd is BattleWnd)
        {
            m_IsBattle = true;
            m_uBattlePoint = ((BattleWnd)m_NowWnd).m_PointData.id;

            MainPageWndControl wndMain = MainPageWndControl.Create();

            wndMain.m_MailClick = MainPageMailClick;

            wndMain.transform.parent = transform;

            wndMain.m_MainScreenControll = this;

            wndMain.Open();

            m_WndStack.Push(wndMain);
        }
        else
        {
            m_NextWnd = MainPageWndControl.Create();

            if (m_NextWnd is MainPageWndControl)
            {
                (m_NextWnd as MainPageWndControl).m_MailClick = MainPageMailClick;
            }

            m_NextWnd.transform.parent = transform;

            m_NextWnd.gameObject.SetActive(false);

            m_NextAction = Action.LOAD_NEXT_MAIN_WND;

            NextStep();
        }

        C2M_MyPlatform protocol = new C2M_MyPlatform();

        // Platform type is 1 on iOS and 2 on Android; any other platform sends the protocol's
        // default value.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            protocol.nPlatformType = 1;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            protocol.nPlatformType = 2;
        }
		NetworkTask.PostPacket(protocol);
		NetworkTask.PostPacket (new C2M_GetAward ());
        NetworkTask.PostPacket(new C2M_GetNotifyData());       //查询当前系统消息
        NetworkTask.PostPacket(new C2M_SelfMember());         //查询自己成员组合
        NetworkTask.PostPacket(new C2M_GetActivity());         //查询活动
        NetworkTask.PostPacket(new C2M_PointRecord());
        NetworkTask.PostPacket(new C2M_AwardRecord());
		NetworkTask.PostPacket (new C2M_GetNotifyData ());

        // Runs the Switching coroutine on that object, so its lifetime stays tied to Switching and
        // not to this screen.
        if (Switching.g_Instance != null)
        {
            Switching.g_Instance.StartCoroutine(Switching.g_Instance.Co());
        }

        OnMusic();
        // Records the startup server time as the rollover baseline before CheckTime compares it.
        m_ChangeTime = GData.ServerTime;

		CheckMonthLogin();

        SetFriendRequestIcon();

        CheckTime();
    }

    /// <summary>
    /// Picks the one music owner by priority: mute when SystemMusic is 0, then an active and
    /// enabled CalculationWnd, then an active and enabled DialogWnd, then the current window. With
    /// no current window, nothing happens.
    /// </summary>
    public void OnMusic()
    {
        if (PlayerPrefs.GetInt("SystemMusic", 1) == 0)
        {
            NGUITools.PlayMusic(null);
        }
        else if (CalculationWnd.g_Instance != null && CalculationWnd.g_Instance.gameObject.activeInHierarchy && CalculationWnd.g_Instance.enabled)
        {
            CalculationWnd.g_Instance.OnMusic();
        }
        else if (DialogWnd.g_Instance != null && DialogWnd.g_Instance.gameObject.activeInHierarchy && DialogWnd.g_Instance.enabled)
        {
            DialogWnd.g_Instance.OnMusic();
        }
        else if(m_NowWnd is BattleWnd)
        {            
            m_NowWnd.OnMusic();
        }
        else if (m_NowWnd != null)
        {            
            m_NowWnd.OnMusic();
        }
    }

    /// <summary>
    ///Is called in frame by frame
    /// </summary>
	void Update () 
    {
        // Throttles this block to once per real second. The timer text comes from GetResumeTime
        // seconds, so 125 seconds shows "02:05".
        if (Time.realtimeSinceStartup - m_fRsLastUpdateTime >= 1)
        {
            int iMinute = (int)(GData.PlayerParams.GetResumeTime() / 60);
            int iSecond = (int)(GData.PlayerParams.GetResumeTime() % 60);

            m_MainEnergy.text = GData.PlayerParams.GetEnergy().ToString() + "/" + GData.PlayerParams.GetEnergyLimit().ToString();


            // Fill fraction is capped at 1. For example 37/50 gives 0.74, then FloorToInt(6.4) =
            // 6, so segments 0 to 6 show; 0 energy gives -1 and none show; full energy gives 9 and
            // all ten show.
            float fPercent = (float)GData.PlayerParams.GetEnergy() / (float)GData.PlayerParams.GetEnergyLimit();
            if (fPercent > 1) fPercent = 1;
            int iIndex = Mathf.FloorToInt(fPercent * 10 - 1);
            for (int i = 0; i < m_Energys.Length; i++)
            {
                m_Energys[i].SetActive((i <= iIndex));
            }

            m_MainAddTime.text = string.Format("{0:00}", iMinute) + ":" + string.Format("{0:00}", iSecond);

            // The badge total is cached awards plus finished explorations plus unread mails,
            // matching SetNewAwardIcon except that the award part is not recalculated here.
            int iAllNumber = m_NowAwardNumber + GData.PlayerParams.GetExploreEnd();

            foreach (M2C_DB_MAIL_DATA data in GData.PlayerParams.m_Mails.Values)
            {
                if (!data.IsRead()) iAllNumber++;
            }

            if (iAllNumber > 0)
            {
                m_NewAward.text = iAllNumber.ToString();
                m_NewAward.gameObject.SetActive(true);
                m_NewAwardIcon.gameObject.SetActive(true);
            }
            else
            {
                m_NewAward.gameObject.SetActive(false);
                m_NewAwardIcon.gameObject.SetActive(false);
            }

            m_fRsLastUpdateTime = Time.realtimeSinceStartup;
        }

        // Escape is ignored while a NowLoading instance exists. Otherwise the first match handles
        // it: the month-login panel, the topmost active ask dialog, the FirstOverPoint screen,
        // back navigation when flag bit 1 is set, and the quit prompt otherwise.
        if (Input.GetKeyDown(KeyCode.Escape) && NowLoading.g_Instance == null)
        {
            if (m_MonthLoginControl != null)
            {
                m_MonthLoginControl.TouchBack();
            }
            else if (CommonAskWnd.g_Asks.Count > 0 && CommonAskWnd.g_Asks[CommonAskWnd.g_Asks.Count - 1].gameObject.activeSelf)
            {
                CommonAskWnd.g_Asks[CommonAskWnd.g_Asks.Count - 1].BlackMarkClick();
			}
            else if (FirstOverPoint.g_Instance != null)
            {
                FirstOverPoint.g_Instance.Back();
            }
            else if ((GData.PlayerParams.m_uFlag & 1) != 0)
            {
                TouchBack();
            }
            else
            {
                AppQuit();
            }
        }

        // Compares against the wall clock rather than the server time, so the marquee refreshes
        // every 60 local seconds.
        if (DateTime.Now.Ticks > m_MarqueeUpdataTime)
        {
            UpdataMarquee();

            m_MarqueeUpdataTime = DateTime.Now.Ticks + 600000000;
        }
	}

    public void AppQuit()
    {
        // m_IsShowTip keeps repeated quit requests from stacking prompts; only IsCancle clears it.
        if (!m_IsShowTip)
        {
            m_IsShowTip = true;
            CommonAskWnd.CreateCommonYesNoWnd(DataTools.GetWord(1011), DataTools.GetWord(1023), IsQuit, IsCancle);
        }
    }

    /// <summary>
    /// Yes button of the quit prompt: ends the process immediately, with no further cleanup.
    /// </summary>
    bool IsQuit()
    {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
        return true;
    }

    bool IsCancle()
    {
        m_IsShowTip = false;
        return true;
    }

    /// <summary>
    /// Goes back through the current window only when there is history to return to; otherwise it
    /// asks to quit.
    /// </summary>
    void TouchBack()
    {
        if (m_WndStack.Count > 0 && m_NowWnd != null)
        {
            m_NowWnd.Back();
        }
        else
        {
            AppQuit();
        }
    }   

    /// <summary>
    /// Main Page button click.
    /// </summary>
    public void MainPageOnClick()
    {
        // Each switch handler returns early while g_Lock is set or when the requested window type
        // is already shown. Otherwise it creates the new window hidden, queues LOAD_NEXT_MAIN_WND,
        // then calls Leave on the current window, or calls NextStep directly when there is none.
        // The main page also gets MainPageMailClick as its mail callback.
        if (g_Lock || m_NowWnd is MainPageWndControl) return;

        m_NextWnd = MainPageWndControl.Create();
        if (m_NextWnd is MainPageWndControl)
        {
            (m_NextWnd as MainPageWndControl).m_MailClick = MainPageMailClick;
        }
        m_NextWnd.transform.parent = transform;

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    /// <summary>
    /// Main Page button click.
    /// </summary>
    public void MainPageBtnOnClick()
    {
        // Same sequence as MainPageOnClick; only the order of parenting and assigning the mail
        // callback differs.
        if (g_Lock || m_NowWnd is MainPageWndControl) return;

        m_NextWnd = MainPageWndControl.Create();
        m_NextWnd.transform.parent = transform;

        if (m_NextWnd is MainPageWndControl)
        {
            (m_NextWnd as MainPageWndControl).m_MailClick = MainPageMailClick;
        }

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    /// <summary>
    /// Hero button is clicked.
    /// </summary>
    public void HeroOnClick()
    {
        // Hero window switch; because it is a main-level switch, NextStep discards all stacked
        // history when it runs.
        if (g_Lock || m_NowWnd is HeroWndControl) return;

        m_NextWnd = HeroWndControl.Create();
        m_NextWnd.transform.parent = transform;

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    /// <summary>
    /// Shop button is clicked.
    /// </summary>
    public void ShopOnClick()
    {
        // Shop window switch, same queue-then-Leave sequence.
        if (g_Lock || m_NowWnd is ShopWndControll) return;

        m_NextWnd = ShopWndControll.Create();
        m_NextWnd.transform.parent = transform;

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    /// <summary>
    /// Draw button is clicked.
    /// </summary>
    public void DrawOnClick()
    {
        // Draw window switch, same queue-then-Leave sequence.
        if (g_Lock || m_NowWnd is DrawWndControl) return;

        m_NextWnd = DrawWndControl.Create();
        m_NextWnd.transform.parent = transform;

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    /// <summary>
    /// Friend button is clicked.
    /// </summary>
    public void FriendOnClick()
    {
        // The guard also checks the mode, so a FriendWndControll showing mail can still be
        // switched to friend mode, creating a new window.
        if (g_Lock || (m_NowWnd is FriendWndControll && (m_NowWnd as FriendWndControll).m_NowMode == FriendWndControll.Mode.FRIEND)) return;

        m_NextWnd = FriendWndControll.Create();
        if (m_NextWnd is FriendWndControll)
        {
            (m_NextWnd as FriendWndControll).m_NowMode = FriendWndControll.Mode.FRIEND;
        }
        m_NextWnd.transform.parent = transform;

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    /// <summary>
    /// Settings button is clicked.
    /// </summary>
    public void SetOnClick()
    {
        // Settings window switch, same queue-then-Leave sequence.
        if (g_Lock || m_NowWnd is SetWndControll) return;

        m_NextWnd = SetWndControll.Create();
        m_NextWnd.transform.parent = transform;

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    /// <summary>
    /// Mail button is clicked.
    /// </summary>
    public void MainPageMailClick()
    {
        // Mail shares FriendWndControll with the friend list and differs only in m_NowMode, so
        // this guard only blocks a repeat when mail mode is already shown.
        if (g_Lock || (m_NowWnd is FriendWndControll && (m_NowWnd as FriendWndControll).m_NowMode == FriendWndControll.Mode.MAIL)) return;

        m_NextWnd = FriendWndControll.Create();
        if (m_NextWnd is FriendWndControll)
        {
            (m_NextWnd as FriendWndControll).m_NowMode = FriendWndControll.Mode.MAIL;
        }
        m_NextWnd.transform.parent = transform;

        m_NextAction = Action.LOAD_NEXT_MAIN_WND;

        m_NextWnd.gameObject.SetActive(false);

        if (m_NowWnd != null) m_NowWnd.Leave();
        else NextStep();

		CheckMonthLogin();
    }

    void CheckTime()
    {
        // Prompts when the stored time is before 03:00 of the current server date and the server
        // time is at or after it. For example, a stored 02:59 and a server time of 03:01 trigger
        // the prompt. Without a prompt, the month-login check runs at once.
        if (m_ChangeTimeAsk == null && m_ChangeTime.Ticks < GData.ServerTime.Date.AddHours(3).Ticks && GData.ServerTime.Ticks >= GData.ServerTime.Date.AddHours(3).Ticks)
        {
            m_ChangeTimeAsk = CommonAskWnd.CreateCommonAskWnd(string.Empty, DataTools.GetWord(1060), ChangeOK, ChangeOK);
        }
		else
        {
			CheckMonthLogin();
        }
    }

    /// <summary>
    /// Used for both buttons of the rollover dialog: moves the baseline to now so the same rollover
    /// does not prompt again, posts C2M_NothingToDo, then checks the month login.
    /// </summary>
    bool ChangeOK()
    {
        m_ChangeTime = GData.ServerTime;

        C2M_NothingToDo protocol = new C2M_NothingToDo();
        NetworkTask.PostPacket(protocol);

		CheckMonthLogin();

        return true;
    }

    /// <summary>
	/// To loads the next window, hide the window.
    /// </summary>
    public void NextStep() 
    {
        switch (m_NextAction)
        {
            // BACK destroys the current window and resumes the most recent stacked one; with empty
            // history it shows the quit prompt and keeps the current window.
            case Action.BACK:
                {
                    m_NextAction = Action.NONE;
                    if (m_WndStack.Count > 0)
                    {
                        Destroy(m_NowWnd.gameObject);

                        m_NowWnd = m_WndStack.Pop();
                        m_NowWnd.m_MainScreenControll = this;
                        m_NowWnd.Resume();
                    }
                    else
                    {
                        AppQuit();
                    }
                }
                break;

            // LOAD_NEXT_WND keeps the current window alive in the history so a later BACK can
            // resume it. With no m_NextWnd, the current window is still pushed but nothing
            // replaces it.
            case Action.LOAD_NEXT_WND:
                {
                    m_NextAction = Action.NONE;

                    if (m_NowWnd != null)
                    {
                        m_WndStack.Push(m_NowWnd);
                    }

                    if (m_NextWnd != null)
                    {
                        m_NowWnd = m_NextWnd;
                        m_NowWnd.m_MainScreenControll = this;

                        m_NowWnd.gameObject.SetActive(true);
                        m_NowWnd.Open();
                    }
                    m_NextWnd = null;
                }
                break;
			// LOAD_NEXT_MAIN_WND destroys the current window and every stacked window, so a
			// main-level switch starts with empty history. It does nothing when m_NextWnd is null.
			case Action.LOAD_NEXT_MAIN_WND:
				{
					m_NextAction = Action.NONE;
					if(m_NextWnd != null)
					{
						if(m_NowWnd != null)
						{
							Destroy(m_NowWnd.gameObject);
						}

                        while (m_WndStack.Count > 0)
                        {
                            BaseWnd wnd = m_WndStack.Pop();

                            if (wnd.gameObject != null)
                            {
                                Destroy(wnd.gameObject);
                            }
                        }

						m_NowWnd = m_NextWnd;
						m_NowWnd.m_MainScreenControll = this;

						m_NowWnd.gameObject.SetActive(true);
						m_NowWnd.Open();
					}
					m_NextWnd = null;
				}
				break;
            default:
                {
                    m_NextAction = Action.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// Updates the marquee text.
    /// </summary>
    public void UpdataMarquee()
    {
        M2C_DB_GOVERNMENT_DATA marquee;

        // Prefers government entry 4 while its lEndTime is after the server time, then falls back
        // to entry 1, and clears the text when neither applies.
        if (GData.PlayerParams.m_GovernmentList.TryGetValue(4, out marquee))
        {
            if (marquee.lEndTime > GData.ServerTime)
            {
                m_Marquee.text = marquee.content;
            }
            else
            {
                M2C_DB_GOVERNMENT_DATA data;

                if (GData.PlayerParams.m_GovernmentList.TryGetValue(1, out data))
                {
                    m_Marquee.text = data.content;
                }
                else
                {
                    m_Marquee.text = string.Empty;
                }
            }
        }
        else
        {
            M2C_DB_GOVERNMENT_DATA data;

            if (GData.PlayerParams.m_GovernmentList.TryGetValue(1, out data))
            {
                m_Marquee.text = data.content;
            }
            else
            {
                m_Marquee.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Loads the player's own data.
    /// </summary>
    public void LoadSelfData()
    {
        // Full header refresh: the point label shows GetPoint plus GetFreePoint, and NEXT shows
        // the higher exp boundary minus the current exp.
        m_MainName.text = GData.PlayerParams.m_pName;

        m_MainLevel.text = GData.PlayerParams.m_cLevel.ToString();
        m_MainPoint.text = (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()).ToString();
        m_MainEnergy.text = GData.PlayerParams.GetEnergy().ToString() + "/" + GData.PlayerParams.GetEnergyLimit().ToString();
		m_MainCystal.text = GData.PlayerParams.m_lMoney.ToString();
        m_MainReputation.text = GData.PlayerParams.GetReputation().ToString();
        m_MainNextExp.text = "NEXT " + (GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExp).ToString();

        UpdataMarquee();

        #region 经验。

        float fPercent = 0;
        // Exp fill is measured within the current level band. With lower 100, upper 200 and exp
        // 150 it is 0.5, giving index 4 and five lit segments; a band width of 0 or less counts as
        // full.
        float AA = GData.PlayerParams.m_lExp - GData.PlayerParams.m_lExpLowerBoundary;
        float BB = GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExpLowerBoundary;
        fPercent = BB > 0 ? AA / BB : 1.0f;

        if (fPercent > 1) fPercent = 1;
        int iIndex = Mathf.FloorToInt(fPercent * 10 - 1);
        for (int i = 0; i < m_Exps.Length; i++)
        {
            m_Exps[i].SetActive((i <= iIndex));
        }

        #endregion

        #region 体力。

        fPercent = (float)GData.PlayerParams.GetEnergy() / (float)GData.PlayerParams.GetEnergyLimit();
        if (fPercent > 1) fPercent = 1;
        iIndex = Mathf.FloorToInt(fPercent * 10 - 1);
        for (int i = 0; i < m_Energys.Length; i++)
        {
            m_Energys[i].SetActive((i <= iIndex));
        }

        #endregion

        #region Cystal.

        m_MainCystal.text = GData.PlayerParams.m_lMoney.ToString();

        #endregion

        // The leader icon is refreshed only here and not in UpdatePlayer.
        SetLeaderIcon();
    }

    /// <summary>
    /// To set the main window of the leader team Icon.
    /// </summary>
    public void SetLeaderIcon()
    {
        // Looks up the leader hero by m_lLeader. The icon is hidden when the hero is missing or
        // has no HeroData; the level label shows "LV MAX" once level reaches GetLevelLimit.
        long id = GData.PlayerParams.m_lLeader;
        DB_HERO_DATA values = new DB_HERO_DATA();

        if (GData.PlayerParams.m_Heros.TryGetValue(id, out values))
        {
            if (values.HeroData != null)
            {
                m_MainLeaderLevel.text = values.level >= values.GetLevelLimit() ? "LV MAX" : "LV." + values.level.ToString();
                m_MainLeaderRank.text = values.rank.ToString();

                m_MainLeaderIcon.gameObject.SetActive(true);

                m_MainLeaderIcon.atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent< UIAtlas > (); 
                m_MainLeaderIcon.spriteName = values.HeroData.pSprite;
                m_MainLeaderIcon.MakePixelPerfect();

                // Type icon and rank frame reuse the atlas just loaded for the leader icon instead
                // of loading it again.
                m_MainLeaderTypeIcon.atlas = m_MainLeaderIcon.atlas;
                m_MainLeaderTypeIcon.spriteName = _HERODATA_.GetHeroType(values.type);
                m_MainLeaderTypeIcon.MakePixelPerfect();

                m_MainLeaderRankFrame.atlas = m_MainLeaderIcon.atlas;
                m_MainLeaderRankFrame.spriteName = _HERODATA_.GetHeroRankFrame(values.rank);
                m_MainLeaderRankFrame.MakePixelPerfect();
            }
            else
            {
                m_MainLeaderIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            m_MainLeaderIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// To update the data of a single person.
    /// </summary>
    public void UpdatePlayer()
    {
        // Lighter refresh than LoadSelfData: the name and leader icon are untouched, and the
        // marquee reads only entry 1, ignoring entry 4.
        m_MainLevel.text = GData.PlayerParams.m_cLevel.ToString();
        m_MainPoint.text = (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()).ToString();
        m_MainEnergy.text = GData.PlayerParams.GetEnergy().ToString() + "/" + GData.PlayerParams.GetEnergyLimit().ToString();
        m_MainCystal.text = GData.PlayerParams.m_lMoney.ToString();
        m_MainReputation.text = GData.PlayerParams.GetReputation().ToString();
        m_MainNextExp.text = "NEXT " + (GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExp).ToString();

        M2C_DB_GOVERNMENT_DATA data;

        if (GData.PlayerParams.m_GovernmentList.TryGetValue(1, out data))
        {
            m_Marquee.text = data.content;
        }
        else
        {
            m_Marquee.text = string.Empty;
        }

        #region 经验。

        float fPercent = 0;
        float BB = GData.PlayerParams.m_lExpHigherBoundary - GData.PlayerParams.m_lExpLowerBoundary;
        float AA = GData.PlayerParams.m_lExp - GData.PlayerParams.m_lExpLowerBoundary;
        fPercent = BB > 0 ? AA / BB : 1.0f;

        if (fPercent > 1) fPercent = 1;
        int iIndex = Mathf.FloorToInt(fPercent * 10 - 1);
        for (int i = 0; i < m_Exps.Length; i++)
        {
            m_Exps[i].SetActive((i <= iIndex));
        }

        #endregion

        #region 体力。

        fPercent = (float)GData.PlayerParams.GetEnergy() / (float)GData.PlayerParams.GetEnergyLimit();
        if (fPercent > 1) fPercent = 1;
        iIndex = Mathf.FloorToInt(fPercent * 10 - 1);
        for (int i = 0; i < m_Energys.Length; i++)
        {
            m_Energys[i].SetActive((i <= iIndex));
        }

        #endregion
    }

    /// <summary>
    /// Updates the new award counter.
    /// </summary>
    public void SetNewAwardIcon()
    {
        // Recalculates awards and caches the count for Update. The badge adds finished
        // explorations and unread mails, so 2 awards, 1 exploration and 3 unread mails show 6; the
        // badge hides at 0.
        GData.PlayerParams.CalAward();
        m_NowAwardNumber = GData.PlayerParams.GetAllAwardCount();
        int iAllNumber = m_NowAwardNumber + GData.PlayerParams.GetExploreEnd();

        foreach (M2C_DB_MAIL_DATA data in GData.PlayerParams.m_Mails.Values)
        {
            if (!data.IsRead()) iAllNumber++;
        }

        m_NewAward.text = iAllNumber.ToString();
        m_NewAward.gameObject.SetActive(iAllNumber > 0);
        m_NewAwardIcon.gameObject.SetActive(iAllNumber > 0);

        // The main page shows its own award display, so it is refreshed here as well.
        if (m_NowWnd is MainPageWndControl)
        {
            MainPageWndControl page = (MainPageWndControl)m_NowWnd;

            page.UpdateAwards();
        }
    }

    /// <summary>
    /// To set to the main window of the friend icon.
    /// </summary>
    public void SetFriendRequestIcon()
    {
        // Counts only non-null entries of the pending friend list; the badge hides when the count
        // is 0.
        int count = 0;

        foreach (var data in GData.PlayerParams.GetCheckFriendList())
        {
            if (data != null)
                count++;
        }

        m_FriendRequest.text = count.ToString();
        m_FriendRequest.gameObject.SetActive(count > 0);
        m_FriendRequestIcon.gameObject.SetActive(count > 0);
    }

    /// <summary>
    /// Teams organized by the start of the battle.
    /// </summary>
    public void BattleStart()
    {
        // Before a battle, removes a TeamSelectControl on top of the history and a
        // MateSelectControl right under it, so going back afterwards skips the team setup. Any
        // other window popped along the way is pushed back.
        if (m_WndStack.Count > 0)
        {
            BaseWnd wnd = m_WndStack.Pop();

            if (wnd is TeamSelectControl)
            {
                if (wnd.gameObject != null)
                {
                    Destroy(wnd.gameObject);
                }

                wnd = m_WndStack.Pop();

                if (wnd is MateSelectControl)
                {
                    if (wnd.gameObject != null)
                    {
                        Destroy(wnd.gameObject);
                    }
                }
                else
                {
                    m_WndStack.Push(wnd);
                }
            }
            else
            {
                m_WndStack.Push(wnd);
            }
        }
    }


    /// <summary>
    /// PVP form of BattleStart, removing PVPBattleOrganizeControl and then PVPRivalControl from the
    /// history top.
    /// </summary>
    public void PVPBattleStart()
    {
        if (m_WndStack.Count > 0)
        {
            BaseWnd wnd = m_WndStack.Pop();

            if (wnd is PVPBattleOrganizeControl)
            {
                if (wnd.gameObject != null)
                {
                    Destroy(wnd.gameObject);
                }

                wnd = m_WndStack.Pop();

                if (wnd is PVPRivalControl)
                {
                    if (wnd.gameObject != null)
                    {
                        Destroy(wnd.gameObject);
                    }
                }
                else
                {
                    m_WndStack.Push(wnd);
                }
            }
            else
            {
                m_WndStack.Push(wnd);
            }
        }
    }

    /// <summary>
    /// Runs after a battle result: shows the point's after-dialog when uAfterDialog1 is non-zero,
    /// asks a VestigesPointControll to run its first-clear check when FreePoint is positive, then
    /// refreshes the award badge.
    /// </summary>
    public void CalculationOver(uint PointID, DB_POINT_RECORD PointRecord, _POINTDATA_.Type NowType, long FreePoint)
    {
        _POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(PointID);

        if (data != null && data.uAfterDialog1 != 0)
        {
            DialogWnd.CreateDialogWnd(data.uAfterDialog1, true);
        }

        if (m_NowWnd is VestigesPointControll && FreePoint > 0)
        {
            (m_NowWnd as VestigesPointControll).FirstOverCheck(PointID, NowType, FreePoint);
        }

        SetNewAwardIcon();
    }

	/// <summary>
	/// Asks the server for the month login only when flag bit 1 is set, no battle is shown and no
	/// panel is open. The request is sent only when the stored key differs from today's invite id
	/// plus the server date as yyyyMMdd, so after a panel saves the key, later checks on the same
	/// day post nothing.
	/// </summary>
	void CheckMonthLogin()
	{
        if ((GData.PlayerParams.m_uFlag & 1) != 0 && !(m_NowWnd is BattleWnd) && m_MonthLoginControl == null)
        {
			string lastTime = PlayerPrefs.GetString("MonthLogin", "000");

            string now = GData.PlayerParams.m_pInviteId + GData.ServerTime.Year.ToString("0000") + GData.ServerTime.Month.ToString("00") + GData.ServerTime.Day.ToString("00");

            if (lastTime != now)
            {
				NetworkTask.PostPacket(new C2M_MONTHLOGIN());
            }
        }
	}

	/// <summary>
	/// Opens the panel from award record 14 when it exists, with m_bAni set to false. The saved key
	/// uses the record's UpdateTime date, not the server date.
	/// </summary>
	public void MonthLoginDis()
	{
        DB_AWARD_RECORD data = new DB_AWARD_RECORD();

        if (GData.PlayerParams.m_AwardRecords.TryGetValue(14, out data))
		{
            if (m_MonthLoginControl != null) return;

            m_MonthLoginControl = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/MainScreen/MonthLogin"))).GetComponent<MonthLoginControl>();

            if (m_MonthLoginControl != null)
            {
                DateTime data1 = new DateTime(data.UpdateTime);

                PlayerPrefs.SetString("MonthLogin", GData.PlayerParams.m_pInviteId + data1.Year.ToString("0000") + data1.Month.ToString("00") + data1.Day.ToString("00"));

                m_MonthLoginControl.transform.parent = GData.m_MainPanel.transform;
                m_MonthLoginControl.m_MainScreenControl = this;
                m_MonthLoginControl.m_bAni = false;
                m_MonthLoginControl.Open(data);
            }
		}
	}

	/// <summary>
	/// Opens the panel from a record supplied by the caller; unlike MonthLoginDis, it leaves m_bAni
	/// unchanged.
	/// </summary>
	public void MonthLogin(DB_AWARD_RECORD AwardRecord)
	{
        if (m_MonthLoginControl != null) return;

		m_MonthLoginControl = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("THSGUIEx/MainScreen/MonthLogin"))).GetComponent<MonthLoginControl>();

		if (m_MonthLoginControl != null) 
		{
            DateTime data = new DateTime(AwardRecord.UpdateTime);

            PlayerPrefs.SetString("MonthLogin", GData.PlayerParams.m_pInviteId + data.Year.ToString("0000") + data.Month.ToString("00") + data.Day.ToString("00"));

			m_MonthLoginControl.transform.parent = GData.m_MainPanel.transform;
			m_MonthLoginControl.m_MainScreenControl = this;
			m_MonthLoginControl.Open(AwardRecord);
		}
	}

    /// <summary>
    /// Does nothing at full energy. If the points are below the resume price for m_uBuyEnergyTimes,
    /// it shows an information dialog with no callbacks; otherwise it asks for confirmation with
    /// the price inserted into the text.
    /// </summary>
    void TouchAP()
    {
        if (GData.PlayerParams.GetEnergy() < GData.PlayerParams.GetEnergyLimit())
        {
            if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes))
            {
                CommonAskWnd.CreateCommonAskWnd(DataTools.GetWord(1011), DataTools.GetWord(339), null, null);
            }
            else
            {
                string str = string.Format(DataTools.GetWord(509), _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes));
                CommonAskWnd.CreateCommonYesNoWnd(DataTools.GetWord(1011), str, EnegyResume, null);
            }
        }
    }

    /// <summary>
    /// Yes button of the energy purchase: posts C2M_EnergyResume with this object passed as the
    /// second argument.
    /// </summary>
    bool EnegyResume()
    {
        C2M_EnergyResume protocol = new C2M_EnergyResume();
        NetworkTask.PostPacket(protocol, this);

        return true;
    }

    public void aaa(M2C_CreateBattle protocol, _POINTDATA_ pointData)
    {
    }
}
