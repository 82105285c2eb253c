/*
 * Drives the game client through its home screen, settings windows and title-screen sign-in flows
 * against a scripted server, checking labels, saved preferences and the messages the client sent.
 * Each test starts its own Session, queues canned replies with Reply or ReplyLogin before the
 * action that triggers the request, then clicks or presses keys and uses RunUntil to wait for the
 * result. Idle is the usual wait: it is true once the wanted window is current and the global
 * screen lock has been released. ReplyHome, ToSettings and SignInAnswers set up state that many
 * tests share.
 */
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	public class HomeJobTests
	{
		/// <summary>A window the code made under c (GetComponentInChildren would add one to a placeholder).</summary>
		static T Child<T>(Component c) { return c.GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>
		/// True only when the current window is an instance of wnd and MainScreenControll.g_Lock is
		/// off, so a test waiting on this does not act while a window change is still running.
		/// </summary>
		static bool Idle(MainScreenControll main, System.Type wnd) { return wnd.IsInstanceOfType(main.m_NowWnd) && !MainScreenControll.g_Lock; }

		[Fact]
		public void HomeShowsMailAndAwardsAndTabsAndBackKeySwitchWindows()
		{
			using Session s = Session.Start();
			// The home screen's startup requests must be answered before the main screen is
			// reached, so these replies are queued first.
			s.Reply(ProtocolID.C2M_GetNotifyData, new M2C_GetNotifyData());
			s.Reply(ProtocolID.C2M_RequestInitAdventurerBook, new M2C_UpdateAdventurerBook());
			// Two activity awards are sent, so the award counter on the home page is expected to
			// read "2".
			s.Reply(ProtocolID.C2M_GetAward, new M2C_GetAward { ActivityAward = new[] { new DB_ACTIVITYAWARD_DATA { UniqID = 1 }, new DB_ACTIVITYAWARD_DATA { UniqID = 2 } } });
			MainScreenControll main = s.ToMainScreen(new M2C_SelfData
			{
				uFlag = 1,
				MailData = new[] { new M2C_DB_MAIL_DATA { UniqID = 1 }, new M2C_DB_MAIL_DATA { UniqID = 2, flag = 1 } },
				CheckCFriendList = new[] { new M2C_DB_CHECKFRIEND_DATA { UniqID = 5 } },
			});
			MainPageWndControl home = (MainPageWndControl)main.m_NowWnd;
			// The award count arrives through its own request, so the test waits for it rather
			// than asserting at once. The mail count is checked after it, and two mail entries
			// give "2".
			s.RunUntil(() => home.m_AwardCount.text == "2");
			Assert.Equal("2", home.m_MailCount.text);

			// Opening settings from a home tab leaves the window history empty. Opening Help from
			// settings then pushes SetWndControll onto m_WndStack.
			s.Click(main, "SetOnClick");
			s.RunUntil(() => Idle(main, typeof(SetWndControll)));
			Assert.Empty(main.m_WndStack);
			s.Click(main.m_NowWnd, "Helps");
			s.RunUntil(() => Idle(main, typeof(HelpControl)));
			Assert.IsType<SetWndControll>(main.m_WndStack.Peek());

			// Escape pops the history, returning to settings with an empty stack and its menu
			// shown.
			Input.PressKey(KeyCode.Escape);
			s.RunUntil(() => Idle(main, typeof(SetWndControll)));
			Assert.Empty(main.m_WndStack);
			Assert.True(((SetWndControll)main.m_NowWnd).m_Menu.activeSelf);

			s.Click(main, "MainPageOnClick");
			s.RunUntil(() => Idle(main, typeof(MainPageWndControl)));
			// Returning to the home page still shows the mail count from the login data.
			Assert.Equal("2", ((MainPageWndControl)main.m_NowWnd).m_MailCount.text);
		}

		/// <summary>The home screen's own requests answered, as the server does.</summary>
		static void ReplyHome(Session s)
		{
			s.Reply(ProtocolID.C2M_GetNotifyData, new M2C_GetNotifyData());
			s.Reply(ProtocolID.C2M_RequestInitAdventurerBook, new M2C_UpdateAdventurerBook());
		}

		[Fact]
		public void MonthLoginShowsTodaysAwardAndItsDays()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			// Reply to the monthly login request: an award record whose UpdateTime is in year 1,
			// January 1, and a point update of 5.
			s.Reply(ProtocolID.C2M_MONTHLOGIN, new M2C_MONTHLOGIN
			{
				AwardRecord = new DB_AWARD_RECORD { AwardType = 14, Count = 2, UpdateTime = new System.DateTime(1, 1, 1, 0, 0, 9).Ticks },
				points = new M2C_UpdatePoint { lPoint = 5 },
			});
			s.ReplyLogin(new M2C_SelfData { uFlag = 1, pInviteId = "INV1" });
			// The saved MonthLogin key is cleared so the monthly login check runs on this login.
			PlayerPrefs.DeleteKey("MonthLogin");
			s.Click(s.ToTitle(), "TouchClick");
			MainScreenControll main = s.WaitForMainScreen();

			// The monthly login panel opens on its own after login. The test waits for its TIP
			// scene, which shows today's award.
			s.RunUntil(() => main.m_MonthLoginControl != null && main.m_MonthLoginControl.m_NowScene == MonthLoginControl.Scene.TIP);
			MonthLoginControl month = main.m_MonthLoginControl;
			Assert.Equal("Today's award", month.m_TodayAwardTitle.text);
			Assert.Equal("You got 5 points.", month.m_TodayAwardLabel.text);
			// The points shown on the main screen come from the reply's lPoint of 5.
			Assert.Equal("5", main.m_MainPoint.text);
			// The saved value is the invite id "INV1" followed by "00010101", which is the date of
			// the award record's UpdateTime.
			Assert.Equal("INV100010101", PlayerPrefs.GetString("MonthLogin"));

			s.Click(month, "CloseTodayAward");
			// Clicking the third AwardSet (index 2) shows that day's award, titled "Day 3".
			s.Click(month.m_AwardTrans.GetComponentsInChildren<AwardSet>()[2], "ClickEvent");
			Assert.Equal("Day 3", month.m_TodayAwardTitle.text);
			Assert.Equal("30 reputation", month.m_TodayAwardLabel.text);
			s.Click(month, "CloseTodayAward");
			// Escape closes the monthly login panel. The test then waits until the control is gone
			// and the lock is released.
			Input.PressKey(KeyCode.Escape);
			s.RunUntil(() => main.m_MonthLoginControl == null && !MainScreenControll.g_Lock);

			// Opening settings afterwards must not send another C2M_MONTHLOGIN, so the count is
			// compared before and after.
			int asked = s.Received<C2M_MONTHLOGIN>().Length;
			s.Click(main, "SetOnClick");
			s.RunUntil(() => Idle(main, typeof(SetWndControll)));
			Assert.Equal(asked, s.Received<C2M_MONTHLOGIN>().Length);
		}

		/// <summary>
		/// No reply is queued for C2M_MONTHLOGIN here. After the first request is seen, 90 more
		/// frames must pass with no repeat request.
		/// </summary>
		[Fact]
		public void MonthLoginUnansweredIsNotAskedAgain()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			s.ReplyLogin(new M2C_SelfData { uFlag = 1, pInviteId = "INV1" });
			PlayerPrefs.DeleteKey("MonthLogin");
			s.Click(s.ToTitle(), "TouchClick");
			s.WaitForMainScreen();
			s.RunUntil(() => s.Received<C2M_MONTHLOGIN>().Length > 0);
			int asked = s.Received<C2M_MONTHLOGIN>().Length;
			s.Frames(90);
			Assert.Equal(asked, s.Received<C2M_MONTHLOGIN>().Length);
		}

		[Fact]
		public void PassiveUpdatesShowOnTheHomeScreen()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			s.ReplyLogin();
			s.Click(s.ToTitle(), "TouchClick");
			MainScreenControll main = s.WaitForMainScreen();

			// Several messages are pushed in one batch without any request from the client, and
			// each must update the home screen or the player data.
			s.Server.Push(new M2C_Government { governmentlist = new[] { new M2C_DB_GOVERNMENT_DATA { id = 1, content = "Welcome" } } },
				new M2C_Resources { level = 3, money = 1234, reputation = 56 },
				new M2C_UpdatePoint { lPoint = 7, lFreePoint = 3 },
				new M2C_Heros { heros = new[] { new DB_HERO_DATA { uniqID = 9, heroID = 1002, level = 1, rank = 3 } } },
				new M2C_Items { items = new[] { new DB_ITEM_DATA { UniqID = 4, ItemID = 11002, Num = 2 } } },
				new M2C_UpdateMessage { pMessage = "Hi all" },
				new M2C_GetNotifyData { uTimeDiffMinute = new uint[] { 30, 60 } });
			// The message update is last in the batch, so once it shows, the earlier pushes are
			// expected to have been handled too.
			s.RunUntil(() => GData.PlayerParams.m_pMessage == "Hi all");
			Assert.Equal("1234", main.m_MainCystal.text);
			Assert.Equal("56", main.m_MainReputation.text);
			Assert.Equal("3", main.m_MainLevel.text);
			// The point label is the sum of lPoint 7 and lFreePoint 3, which gives "10".
			Assert.Equal("10", main.m_MainPoint.text);
			Assert.Equal("Welcome", main.m_Marquee.text);
			Assert.True(GData.PlayerParams.m_HeroBookList.ContainsKey(1002));
			Assert.Equal(2, GData.PlayerParams.m_Items[4].Num);
		}

		/// <summary>
		/// Goes to the main screen, optionally with custom login data, opens the settings window
		/// and waits until it is idle. It returns the main screen controller.
		/// </summary>
		static MainScreenControll ToSettings(Session s, M2C_SelfData self = null)
		{
			MainScreenControll main = s.ToMainScreen(self);
			s.Click(main, "SetOnClick");
			s.RunUntil(() => Idle(main, typeof(SetWndControll)));
			return main;
		}

		[Fact]
		public void NewsListsTheServersNewsAndItsButtonsJumpOrOpenTheirPage()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			s.ReplyLogin();
			// Three entries are sent. The two with IsShow belong in the news list, and the one
			// marked IsMainBulletun is shown by the main bulletin button.
			s.Reply(ProtocolID.C2M_Government, new M2C_Government { governmentlist = new[] {
				new M2C_DB_GOVERNMENT_DATA { id = 2, sort = 2, content = "Back home", pUrl = "MAINPAGE", IsShow = true, lEndTime = new System.DateTime(1, 2, 3) },
				new M2C_DB_GOVERNMENT_DATA { id = 3, sort = 1, content = "Our page", pUrl = "http://127.0.0.1/news", IsShow = true },
				new M2C_DB_GOVERNMENT_DATA { id = 5, title = "Notice", content = "Maintenance at noon", IsMainBulletun = true, lEndTime = new System.DateTime(2100, 1, 1) },
			} });
			s.Click(s.ToTitle(), "TouchClick");
			MainScreenControll main = s.WaitForMainScreen();
			s.Click(main, "SetOnClick");
			s.RunUntil(() => Idle(main, typeof(SetWndControll)));

			// The bulletin opens as a ShowTextControll under the settings window without replacing
			// it, so Child is used to find it.
			s.Click(main.m_NowWnd, "ShowMainBulletin");
			ShowTextControll bulletin = Child<ShowTextControll>(main.m_NowWnd);
			Assert.Equal("Notice", bulletin.m_ReadTitle.text);
			Assert.Equal("Maintenance at noon", bulletin.m_ReadContect.text);

			s.Click(main.m_NowWnd, "News");
			s.RunUntil(() => Idle(main, typeof(NewsControl)));
			NewsBtnSet[] news = ((NewsControl)main.m_NowWnd).m_NewsList.GetComponentsInChildren<NewsBtnSet>();
			// The list is ordered by sort, so "Our page" (sort 1) comes before "Back home" (sort
			// 2).
			Assert.Equal(new[] { "Our page", "Back home" }, news.Select(n => n.m_Content.text));
			// The second entry's date range ends at its lEndTime's month and day, which gives
			// 02/03.
			Assert.Equal("01/01 - 02/03", news[1].m_Date.text);

			// A news button whose pUrl looks like a web address opens it in the browser. One whose
			// pUrl is "MAINPAGE" jumps to the home page and clears the window history.
			s.Click(news[0], "ShowMessage");
			Assert.Equal("http://127.0.0.1/news", Application.OpenedURLs.Last());
			s.Click(news[1], "ShowMessage");
			s.RunUntil(() => Idle(main, typeof(MainPageWndControl)));
			Assert.Empty(main.m_WndStack);
		}

		[Fact]
		public void AdventurerBookShowsTheBookAndItsDetailAndTheBonus()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			// The book reply lists hero 1001 at level 1, so only that hero counts as known.
			s.Reply(ProtocolID.C2M_RequestInitAdventurerBook, new M2C_UpdateAdventurerBook { dbBookData = new[] { new DB_HEROBOOK_DATA { hero = 1001, level = 1 } } });
			MainScreenControll main = ToSettings(s);
			s.RunUntil(() => GData.PlayerParams.m_HeroBookList.ContainsKey(1001));
			// Opening settings must send the book request exactly once.
			Assert.Single(s.Received<C2M_RequestInitAdventurerBook>());

			s.Click(main.m_NowWnd, "HeroBook");
			s.RunUntil(() => Idle(main, typeof(AdventurerBook)));
			AdventurerBook book = (AdventurerBook)main.m_NowWnd;
			AdventurerBookToken[] tokens = book.m_CommonList.m_Grid.GetComponentsInChildren<AdventurerBookToken>();
			// The grid has one token for every hero in the hero data. Known heroes hide their
			// question mark and unknown ones, such as 1002, show it.
			Assert.Equal(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetMaxCount(), tokens.Length);
			AdventurerBookToken aria = tokens.Single(t => t.m_ADSetHeadPhoto.spriteName == "1001");
			Assert.False(aria.m_Question.gameObject.activeSelf);
			Assert.True(tokens.Single(t => t.m_ADSetHeadPhoto.spriteName == "1002").m_Question.gameObject.activeSelf);

			// Clicking a known hero switches the book to its detail scene, showing that hero's
			// name.
			s.Click(aria, "BtnClick");
			Assert.Equal(AdventurerBook.Scene.DETAIL, book.m_NowScene);
			Assert.Equal("Aria", book.m_Detail.m_DetailName.text);

			// A bonus push raises hero 1001 to level 2 and grants 20 points. It shows an ask
			// window, updates the stored book level and updates the point label.
			s.Server.Push(new M2C_GettAdventurerBookBonus { dbBookData = new DB_HEROBOOK_DATA { hero = 1001, level = 2 }, bonusData = new DB_ACTIVITYAWARD_DATA { Point = 20 } });
			s.RunUntil(() => CommonAskWnd.AskCount > 0);
			Assert.Equal("Adventurer book bonus\n\nYou got 20 points.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.Equal(2, GData.PlayerParams.m_HeroBookList[1001].level);
			Assert.Equal("20", main.m_MainPoint.text);
		}

		[Fact]
		public void SerialCodeIsSentAndItsRewardsShown()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			MainScreenControll main = ToSettings(s);
			s.Click(main.m_NowWnd, "InputVItemNo");
			s.RunUntil(() => Idle(main, typeof(VItemControll)));
			VItemControll code = (VItemControll)main.m_NowWnd;

			// With the input still empty, the client shows a prompt and sends no
			// C2M_GetVItemForCardNo.
			s.Click(code, "OnInputVItemNo");
			Assert.Equal("Type a serial code first.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.Empty(s.Received<C2M_GetVItemForCardNo>());

			// The reply is queued before the code is typed and sent. Its money, points and item
			// are listed in a CommonGet shown under the serial code window.
			s.Reply(ProtocolID.C2M_GetVItemForCardNo, new M2C_GetVItemForCardNo { Money = 500, Point = 3, Item = new DB_ITEM_DATA { UniqID = 8, ItemID = 11002, Num = 1 } });
			code.m_Input.text = "ABCD1234";
			s.Click(code, "OnInputVItemNo");
			s.RunUntil(() => Child<CommonGet>(code) != null);
			Assert.Equal("ABCD1234", s.Received<C2M_GetVItemForCardNo>().Single().pCardno);
			Assert.Equal("Money +500\nPoints +3\nGot Point draw ticket", Child<CommonGet>(code).m_GetLabel.text);
			// The main screen labels take the reply's 500 money and 3 points directly.
			Assert.Equal("500", main.m_MainCystal.text);
			Assert.Equal("3", main.m_MainPoint.text);
		}

		/// <summary>
		/// Music counts as playing when any looping AudioSource on the "NGUI Audio" object is
		/// playing.
		/// </summary>
		static bool MusicPlaying() { return GameObject.Find("NGUI Audio").GetComponents<AudioSource>().Any(a => a.loop && a.isPlaying); }

		[Fact]
		public void SystemSwitchesAreKeptAndTurnTheMusicOff()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			MainScreenControll main = ToSettings(s);
			Assert.True(MusicPlaying());
			s.Click(main.m_NowWnd, "System");
			s.RunUntil(() => Idle(main, typeof(SystemControll)));
			SystemControll system = (SystemControll)main.m_NowWnd;

			// The switch handlers take the clicked button's object as the sender. Off on index 0
			// followed by OnSystemMusic turns the music off.
			s.Click(system, "OnSystemOff", system.m_SystemOff[0].gameObject);
			s.Click(system, "OnSystemMusic");
			// The default of 1 makes this assertion fail unless the key was actually written as 0.
			Assert.Equal(0, PlayerPrefs.GetInt("SystemMusic", 1));
			// The pressed Off button changes its sprite and turns off its collider, so it cannot
			// be pressed again while selected.
			Assert.Equal("0070", system.m_SystemOff[0].spriteName);
			Assert.False(system.m_SystemOff[0].collider.enabled);
			Assert.False(MusicPlaying());

			// Index 1 of the switches controls sound and is saved under SystemSound.
			s.Click(system, "OnSystemOff", system.m_SystemOff[1].gameObject);
			Assert.Equal(0, PlayerPrefs.GetInt("SystemSound", 1));
			// Turning music back on writes 1. The default of 0 here again needs the key to have
			// been written.
			s.Click(system, "OnSystemOn", system.m_SystemOn[0].gameObject);
			s.Click(system, "OnSystemMusic");
			Assert.Equal(1, PlayerPrefs.GetInt("SystemMusic", 0));
			Assert.True(MusicPlaying());
		}

		[Fact]
		public void HelpGoesFromTopicsToSubjectsToTheText()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			MainScreenControll main = ToSettings(s);
			s.Click(main.m_NowWnd, "Helps");
			s.RunUntil(() => Idle(main, typeof(HelpControl)));
			// The help window lists its topics as HelpSet buttons. Picking one opens the subject
			// list, and picking a subject opens its text.
			HelpSet[] topics = ((HelpControl)main.m_NowWnd).m_MainMenuTrans.GetComponentsInChildren<HelpSet>();
			Assert.Equal(new[] { "Battle", "Heroes" }, topics.Select(t => t.m_BtnTitle.text));

			s.Click(topics[0], "BtnClick");
			s.RunUntil(() => Idle(main, typeof(HelpSubControl)));
			HelpSet[] subjects = ((HelpSubControl)main.m_NowWnd).m_SubMenuTrans.GetComponentsInChildren<HelpSet>();
			Assert.Equal(new[] { "Elements", "Skills" }, subjects.Select(t => t.m_BtnTitle.text));

			s.Click(subjects[1], "BtnClick");
			s.RunUntil(() => Idle(main, typeof(HelpContentControl)));
			HelpContentControl content = (HelpContentControl)main.m_NowWnd;
			Assert.Equal("Skills", content.m_ContentTitleLabel.text);
			Assert.Equal("A skill fires when its gauge is full.", content.m_ContentLabel.text);

			// Escape from the text goes back one level to the subject list. Settings and the topic
			// list stay on the history stack, giving a count of 2.
			Input.PressKey(KeyCode.Escape);
			s.RunUntil(() => Idle(main, typeof(HelpSubControl)));
			Assert.Equal(2, main.m_WndStack.Count);
		}

		/// <summary>The outside sign-in services (Google's and Facebook's user info, the 1758 member API) as plain
		/// static answers on loopback: the patch server's folder, under signin/. A file answers only what the test wrote.</summary>
		static void SignInAnswers(Session s, string path, string json)
		{
			// All three sign-in base URLs are pointed at the same folder on the patch server, so
			// one helper can serve answers for any of them.
			GData.GoogleApiURL = GData.FacebookGraphURL = GData.MemberApiURL = GData.HttpServerURL + "signin/";
			string file = System.IO.Path.Combine(s.PatchFolder, "signin", path);
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
			System.IO.File.WriteAllText(file, json);
		}

		[Fact]
		public void BindingLinksFacebookGoogleAndMKAccounts()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			// "me" is answered for the Facebook lookup and oauth2/v1/userinfo for the Google
			// lookup, each with a fixed user id.
			SignInAnswers(s, "me", "{\"id\":\"555\"}");
			SignInAnswers(s, "oauth2/v1/userinfo", "{\"id\":\"777\"}");
			MainScreenControll main = ToSettings(s);

			// The server's pResult becomes the client's account, so waiting for "fb_555" shows
			// that the binding reply was handled.
			s.Reply(ProtocolID.C2M_AccountLock, new M2C_AccountLock { cLockType = 1, pResult = "fb_555" });
			s.Click(main.m_NowWnd, "FaceBookAccountLock");
			Assert.Equal("Link this account to Facebook?", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			// Confirming opens the platform sign-in page. Redirect then returns a token to the
			// client as the platform would.
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			Assert.Equal("http://127.0.0.1:7780/facebook", TELRELIN.Platform.Phone.OpenedUrls.Last());
			TELRELIN.Platform.Phone.Redirect("access_token=T1&expires_in=3600");
			s.RunUntil(() => GData.g_pAccount == "fb_555");
			C2M_AccountLock fb = s.Received<C2M_AccountLock>().Single();
			// The lock request carries type 1 and the account id built from the Facebook user id.
			Assert.Equal((1, "fb_555"), (fb.cLockType, fb.pLockID));
			Assert.Equal("Your account is now linked.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);

			// The account is set back before the Google binding, so the wait for "gl_777" below
			// only passes once the Google reply has been applied.
			GData.g_pAccount = "tester";
			s.Reply(ProtocolID.C2M_AccountLock, new M2C_AccountLock { cLockType = 2, pResult = "gl_777" });
			s.Click(main.m_NowWnd, "GoogleAccountLock");
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			Assert.Equal("http://127.0.0.1:7780/google", TELRELIN.Platform.Phone.OpenedUrls.Last());
			TELRELIN.Platform.Phone.Redirect("access_token=G1&token_type=Bearer");
			s.RunUntil(() => GData.g_pAccount == "gl_777");
			Assert.Equal("gl_777", s.Received<C2M_AccountLock>().Last().pLockID);

			// IsBind false means the MK id has no player yet, so the client asks whether to link
			// it. Accepting sends a lock request of type 3.
			s.Reply(ProtocolID.C2M_MKCheck, new M2C_MKCheck { MKID = "4242", IsBind = false });
			s.Reply(ProtocolID.C2M_AccountLock, new M2C_AccountLock { cLockType = 3, pResult = "mk_4242" });
			s.Click(main.m_NowWnd, "MKAccountLock");
			Assert.Equal("http://127.0.0.1:7780/mk", TELRELIN.Platform.Phone.OpenedUrls.Last());
			// The MK id sent in C2M_MKCheck is the trailing id in the redirect's openid.identity,
			// which is "4242".
			TELRELIN.Platform.Phone.Redirect("http://127.0.0.1:7780/mk/back?openid.mode=id_res&openid.identity=http%3A%2F%2Fmk.example%2Fid%2F4242");
			s.RunUntil(() => CommonAskWnd.AskCount > 0 && CommonAskWnd.g_Asks.Last().m_ContentLabel.text == "Link this account to your MK account?");
			Assert.Equal("4242", s.Received<C2M_MKCheck>().Single().MKID);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			// A successful MK link also saves the new account in PlayerPrefs.
			s.RunUntil(() => PlayerPrefs.GetString("Account") == "mk_4242");
			Assert.Equal(3, s.Received<C2M_AccountLock>().Last().cLockType);
		}

		[Fact]
		public void BindingGoogleWithoutAUserIdTakesTheLoadingAway()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			// An empty userinfo answer has no user id. The flow must still remove the loading
			// indicator, waiting with a limit of 3 passed to RunUntil.
			SignInAnswers(s, "oauth2/v1/userinfo", "{}");
			MainScreenControll main = ToSettings(s);
			s.Click(main.m_NowWnd, "GoogleAccountLock");
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			TELRELIN.Platform.Phone.Redirect("access_token=G1&token_type=Bearer");
			s.RunUntil(() => NowLoading.g_Instance == null, 3);
		}

		[Fact]
		public void ReportOpensAMailToSupport()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			MainScreenControll main = ToSettings(s);
			s.Click(main.m_NowWnd, "ReportMailWnd");
			s.RunUntil(() => Idle(main, typeof(RulesHelpControll)));
			RulesHelpControll report = (RulesHelpControll)main.m_NowWnd;
			Assert.Equal("Tell us about a problem by mail.", report.m_ReadContect.text);
			Assert.True(report.m_ReportMailBtn.activeSelf);

			s.Click(report, "OnClick");
			// Clicking the report button opens a mailto link with an empty subject and body.
			Assert.Equal("mailto:support@telrelin.example?subject=&body=", Application.OpenedURLs.Last());
		}

		/// <summary>
		/// Path prefix of the member API endpoints, used as the file path under the signin folder.
		/// </summary>
		const string Member = "MemberCenterServiceForSDK/Account/";

		[Fact]
		public void A1758MemberRegistersThenLogsIn()
		{
			using Session s = Session.Start(account: null);
			ReplyHome(s);
			s.ReplyLogin();
			// Each endpoint answers ReturnMsgNo 1. The login's account id comes from
			// GetAccountInfo's userId.
			SignInAnswers(s, Member + "JoinForFac", "{\"ReturnMsgNo\":1,\"otp\":\"OTP0\"}");
			SignInAnswers(s, Member + "LoginForFac", "{\"ReturnMsgNo\":1,\"otp\":\"OTP1\"}");
			SignInAnswers(s, Member + "GetAccountInfo", "{\"ReturnMsgNo\":1,\"userId\":\"u9\"}");
			TitleControll title = s.ToTitle();

			// The handlers are called with the title object as the sender. Registering with
			// matching passwords shows the login panel already filled in and hides the register
			// panel.
			s.Click(title, "OnClickRegisterAccount", title.gameObject);
			title.m_1758RegisterAccount.text = "alice";
			title.m_1758RegisterPW.text = title.m_1758RegisterRepeatPW.text = "pw1";
			s.Click(title, "Register", title.gameObject);
			s.RunUntil(() => title.m_1758Login.activeSelf);
			Assert.Equal("Your account has been made.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.Equal(("alice", "pw1"), (title.m_1758LgoinAccount.text, title.m_1758LgoinPW.text));
			Assert.False(title.m_1758Register.activeSelf);

			s.Click(title, "Login", title.gameObject);
			s.WaitForMainScreen();
			// The game login uses "1758_" followed by the member userId "u9".
			Assert.Equal("1758_u9", s.Received<C2A_Login>().Single().pAccount);
			Assert.Equal("alice", PlayerPrefs.GetString("LastLogin_1758Account"));
			// The member account name is saved for the next login, but the saved password is
			// empty.
			Assert.Equal("", PlayerPrefs.GetString("LastLogin_1758Pwd"));
		}

		[Fact]
		public void FacebookAndGoogleLogInOnlyWithAUserTheTestGave()
		{
			using Session s = Session.Start(account: null);
			ReplyHome(s);
			s.ReplyLogin();
			TitleControll title = s.ToTitle();
			// Facebook's signed-in user is global state, so the finally block clears it even if an
			// assertion fails. This keeps later tests from inheriting it.
			try
			{
				// With no Facebook user signed in, clicking does nothing: no login is sent within
				// 5 frames.
				s.Click(title, "onBundleAccountFaceBook");
				s.Frames(5);
				Assert.Empty(s.Received<C2A_Login>());

				FB.SignIn("42", "tok");
				s.Click(title, "onBundleAccountFaceBook");
				s.WaitForMainScreen();
				Assert.Equal("fb_42", s.Received<C2A_Login>().Single().pAccount);
			}
			finally { FB.SignIn(null, null); FB.Logout(); }

			using Session g = Session.Start(account: null);
			ReplyHome(g);
			g.ReplyLogin();
			SignInAnswers(g, "oauth2/v1/userinfo", "{\"id\":\"777\"}");
			g.Click(g.ToTitle(), "onBundleAccountGoogle");
			Assert.Equal("http://127.0.0.1:7780/google", TELRELIN.Platform.Phone.OpenedUrls.Last());
			TELRELIN.Platform.Phone.Redirect("access_token=G1&token_type=Bearer");
			g.WaitForMainScreen();
			Assert.Equal("gl_777", g.Received<C2A_Login>().Single().pAccount);
		}

		[Fact]
		public void A1758PasswordChangeAndQuickRegister()
		{
			using Session s = Session.Start(account: null);
			SignInAnswers(s, Member + "LoginForFac", "{\"ReturnMsgNo\":1,\"otp\":\"OTP1\"}");
			SignInAnswers(s, Member + "ChangePasswordForFac", "{\"ReturnMsgNo\":1}");
			SignInAnswers(s, Member + "GenAccountForFac", "{\"ReturnMsgNo\":1,\"accountId\":\"q123\",\"accountPwd\":\"p456\"}");
			TitleControll title = s.ToTitle();

			title.m_1758LgoinAccount.text = "alice";
			title.m_1758LgoinPW.text = "pw1";
			// ChangePW copies the login panel's account and password into the change panel and
			// swaps the two panels.
			s.Click(title, "ChangePW", title.gameObject);
			s.RunUntil(() => title.m_1758ChangePWAccount.text == "alice");
			Assert.Equal("pw1", title.m_1758ChangePWOldPW.text);
			Assert.True(title.m_1758ChangePW.activeSelf);
			Assert.False(title.m_1758Login.activeSelf);
			title.m_1758ChangePWNewPW.text = "pw2";
			title.m_1758ChangePWRepeatPW.text = "pwX";
			// A new password that differs from its repeat shows an ask and does not close the
			// panel.
			s.Click(title, "Change", title.gameObject);
			Assert.Equal("The passwords do not match.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			title.m_1758ChangePWRepeatPW.text = "pw2";
			s.Click(title, "Change", title.gameObject);
			// After a successful change the client returns to the login panel with the new
			// password filled in.
			s.RunUntil(() => title.m_1758Login.activeSelf);
			Assert.Equal("Your password has been changed.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.Equal("pw2", title.m_1758LgoinPW.text);
			Assert.False(title.m_1758ChangePW.activeSelf);

			// Quick register shows the generated account and password with "Account: " and
			// "Password: " prefixes.
			s.Click(title, "get1758QuickRegisterAccountAndPasswd");
			s.RunUntil(() => title.m_1758QuickRegisterAccount.text == "Account: q123");
			Assert.Equal("Password: p456", title.m_1758QuickRegisterPassword.text);
		}

		[Fact]
		public void TermsPageDownAndUpInSeventySevenCharacters()
		{
			using Session s = Session.Start();
			AgreeControl agree = s.ToTitle().GetComponentInChildren<AgreeControl>();
			string terms = agree.m_AgreeC.text;
			// The first page is set a frame after the title appears, so one frame is run before
			// checking it.
			s.Frames(1);
			Assert.Equal(terms.Substring(0, 77), agree.m_Agree1.text);

			// Pages are 77 characters. Two Down clicks reach offset 154, where the rest of the
			// text is shown. A third Down stays there, and Up goes back to offset 77.
			s.Click(agree, "Agree1Down");
			s.Click(agree, "Agree1Down");
			Assert.Equal(terms.Substring(154), agree.m_Agree1.text);
			s.Click(agree, "Agree1Down");
			Assert.Equal(terms.Substring(154), agree.m_Agree1.text);
			s.Click(agree, "Agree1Up");
			Assert.Equal(terms.Substring(77, 77), agree.m_Agree1.text);
			s.Click(agree, "Agree2Down");
			// The second terms box pages over m_AgreeA and m_AgreeB joined together, the same way.
			Assert.Equal((agree.m_AgreeA.text + agree.m_AgreeB.text).Substring(77, 77), agree.m_Agree2.text);
		}

		[Fact]
		public void AMainTabDropsTheWindowHistoryAndBackOnAnEmptyHistoryAsksToQuit()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			MainScreenControll main = ToSettings(s);
			SetWndControll set = (SetWndControll)main.m_NowWnd;
			s.Click(set, "Helps");
			s.RunUntil(() => Idle(main, typeof(HelpControl)));
			HelpControl help = (HelpControl)main.m_NowWnd;
			s.Click(help.m_MainMenuTrans.GetComponentsInChildren<HelpSet>()[0], "BtnClick");
			s.RunUntil(() => Idle(main, typeof(HelpSubControl)));
			Assert.Equal(2, main.m_WndStack.Count);

			// A main tab clears the whole history. Assert.False on the old windows relies on
			// Unity's bool conversion, which is false for destroyed objects.
			s.Click(main, "MainPageOnClick");
			s.RunUntil(() => Idle(main, typeof(MainPageWndControl)));
			Assert.Empty(main.m_WndStack);
			Assert.False(set);
			Assert.False(help);

			// Back with an empty history asks whether to quit and stays on the home page.
			Input.PressKey(KeyCode.Escape);
			s.Frames(1);
			Assert.Equal("Quit the game?", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.IsType<MainPageWndControl>(main.m_NowWnd);
		}

		[Fact]
		public void AnMKAccountThatHasAPlayerIsPlayedAfterLoggingInAgain()
		{
			using Session s = Session.Start();
			ReplyHome(s);
			MainScreenControll main = ToSettings(s);
			// IsBind true means the MK id already has a player. Accepting logs in again as that
			// account instead of linking.
			s.Reply(ProtocolID.C2M_MKCheck, new M2C_MKCheck { MKID = "4242", IsBind = true });
			s.Click(main.m_NowWnd, "MKAccountLock");
			TELRELIN.Platform.Phone.Redirect("http://127.0.0.1:7780/mk/back?openid.mode=id_res&openid.identity=http%3A%2F%2Fmk.example%2Fid%2F4242");
			s.RunUntil(() => CommonAskWnd.AskCount > 0 && CommonAskWnd.g_Asks.Last().m_ContentLabel.text == "That MK account already has a player. Play as that player?");
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");

			// The login restarts the main screen, so the test waits for a new MainScreenControll
			// instance showing the home page, with a limit of 20.
			s.RunUntil(() => MainScreenControll.g_Instance != main && MainScreenControll.g_Instance != null && MainScreenControll.g_Instance.m_NowWnd is MainPageWndControl, 20);
			// Two logins are seen: the session's first account, then the MK account. No lock
			// request is sent.
			Assert.Equal(new[] { "tester", "mk_4242" }, s.Received<C2A_Login>().Select(l => l.pAccount));
			Assert.Equal("mk_4242", PlayerPrefs.GetString("Account"));
			Assert.Empty(s.Received<C2M_AccountLock>());
		}
	}
}
