using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	/// <summary>Jobs of the start and the title: patch, title, log in, create character, continue code, reconnect.</summary>
	public class TitleJobTests
	{
		static string Dialog() { return CommonAskWnd.g_Asks.Last().m_ContentLabel.text; }

		static NetworkTask Net() { return (NetworkTask)GData.GetTask(TaskType.NetworkTask); }

		[Fact]
		public void PatchMountsTheSettingPackageThenTitleShowsItsServersAndTheVersion()
		{
			using Session s = Session.Start();
			using (ZipArchive zip = ZipFile.Open(Path.Combine(s.PatchFolder, "setting"), ZipArchiveMode.Create))
			using (StreamWriter w = new StreamWriter(zip.CreateEntry("connection.xml").Open()))
				w.Write("<connection><row id=\"1\" name=\"Patched\" ip=\"127.0.0.1\" port=\"" + s.Server.Port + "\" tw=\"1\" server_open=\"1\" /></connection>");
			File.AppendAllText(Path.Combine(s.PatchFolder, "version.txt"), "\nsetting\t1\t77\t" + new FileInfo(Path.Combine(s.PatchFolder, "setting")).Length + "\n");

			TitleControll title = s.ToTitle();

			Assert.Equal(77UL, GData.m_PatcherMainObject.m_uTotalCRC);
			Assert.Equal("Patched", title.m_ServerNow.text);
			Assert.Equal("1.0.0", title.m_Version.text);
			Assert.Empty(CommonAskWnd.g_Asks);
		}

		[Fact]
		public void AnotherProtocolVersionInThePatchShowsTheForcedUpdate()
		{
			using Session s = Session.Start(versionTxt: "5b9aae2c\t0\n");
			s.ToTitle();
			Assert.Equal("A new version is out. Please update the game.", Dialog());
		}

		[Fact]
		public void LogInShowsThePlayersDataOnTheMainScreen()
		{
			using Session s = Session.Start("acc-9");
			M2C_SelfData self = new M2C_SelfData { pName = "Alice", uFlag = 1, lPoints = 30, lFreePoints = 12 };
			self.ResourcesData.level = 5;
			self.ResourcesData.money = 1234;

			MainScreenControll main = s.ToMainScreen(self);

			Assert.Equal("acc-9", s.Received<C2A_Login>().Single().pAccount);
			Assert.Equal(77, s.Received<C2M_MapLogin>().Single().login_id);
			Assert.Equal("Alice", main.m_MainName.text);
			Assert.Equal("5", main.m_MainLevel.text);
			Assert.Equal("1234", main.m_MainCystal.text);
			Assert.Equal("42", main.m_MainPoint.text);
			Assert.Equal("0/25", main.m_MainEnergy.text);
		}

		[Fact]
		public void LogInRefusedWithANoteShowsItAndStaysOnTheTitle()
		{
			using Session s = Session.Start();
			s.Reply(ProtocolID.C2A_Login, new A2C_Note { uNoteID = 632, Params = new string[0] });
			s.Click(s.ToTitle(), "TouchClick");
			s.RunUntil(() => CommonAskWnd.AskCount > 0);

			Assert.Equal("The server is under maintenance.", Dialog());
			Assert.True(Session.Title != null);
			Assert.Null(GData.GetTask(TaskType.MainTask));
		}

		// The shipped scenario of the README's start, its map server moved to this test's port.
		static string[] NewPlayerScenario(Session s)
		{
			return File.ReadAllLines(Path.Combine(Game.AssetsPath(), "..", "stubs", "GameServer", "new-player.txt"))
				.Select(l => l.Replace(",1e14,", "," + s.Server.Port.ToString("x") + ",")).ToArray();
		}

		[Fact]
		public void NewPlayerCreatesACharacterAfterATakenNameAndLogsIn()
		{
			using Session s = Session.Start(account: null);
			s.Server.LoadScenario(NewPlayerScenario(s));
			s.Reply(ProtocolID.C2A_NameRepeat, new A2C_NameRepeat { bIsRepeat = true });
			s.Click(s.ToTitle(), "TouchClick");
			s.RunUntil(() => Session.Find<CreateCharacterControll>() != null);
			CreateCharacterControll create = Session.Find<CreateCharacterControll>();
			s.Frames(1);

			create.m_CreateName.text = "Alice";
			s.Click(create, "CheckNameRepeat");
			s.RunUntil(() => CommonAskWnd.AskCount > 0);
			Assert.Equal("That name is already used.", Dialog());
			Assert.True(create.m_PageName.activeSelf);
			s.Click(CommonAskWnd.g_Asks[0], "EnterClick");

			s.Server.LoadScenario(NewPlayerScenario(s));
			MainScreenControll main = CreateCharacter(s, create);

			Assert.Equal(new[] { "Alice", "Alice" }, s.Received<C2A_NameRepeat>().Select(r => r.pName));
			C2A_CreateCharacter sent = s.Received<C2A_CreateCharacter>().Single();
			Assert.Equal("Alice", sent.pName);
			Assert.Equal(2, sent.cType);
			Assert.Equal("player-1", PlayerPrefs.GetString("Account"));
			Assert.Equal("player-1", s.Received<C2M_MapLogin>().Single().account);
			Assert.Equal("Alice", main.m_MainName.text);
		}

		// The name is checked, the type chosen and the character made as the new-player scenario answers; then the home window.
		static MainScreenControll CreateCharacter(Session s, CreateCharacterControll create)
		{
			s.Click(create, "CheckNameRepeat");
			s.RunUntil(() => create.m_PageSelectType.activeSelf);
			s.Click(create, "OnTypeNext");
			s.RunUntil(() => GData.m_CameraMain.enabled);
			s.Click(create, "OnSelectTypeOK");
			s.Click(CommonAskWnd.g_Asks[0], "EnterClick");
			return s.WaitForMainScreen();
		}

		[Fact]
		public void APlayerMadeInOneRunLogsInWithItsSavedAccountOnTheNextStart()
		{
			string prefs = Path.Combine(Path.GetTempPath(), "telrelin-prefs-" + System.Guid.NewGuid().ToString("N"));
			using (Session s = Session.Start(account: null, prefs: prefs))
			{
				s.Server.LoadScenario(NewPlayerScenario(s));
				s.Click(s.ToTitle(), "TouchClick");
				s.RunUntil(() => Session.Find<CreateCharacterControll>() != null);
				s.Frames(1);
				Session.Find<CreateCharacterControll>().m_CreateName.text = "Alice";
				CreateCharacter(s, Session.Find<CreateCharacterControll>());
			}
			using (Session s = Session.Start(account: null, prefs: prefs))
			{
				s.ToMainScreen();

				Assert.Equal("player-1", s.Received<C2A_Login>().Single().pAccount);
				Assert.Empty(s.Received<C2A_CreateCharacter>());
			}
			File.Delete(prefs);
		}

		[Fact]
		public void ContinueCodeOnTheTitleLogsInWithTheTransferredAccount()
		{
			using Session s = Session.Start("old");
			TitleControll title = s.ToTitle();
			s.Reply(ProtocolID.C2A_InputContinueCode, new A2C_InputContinueCode { Account = "moved", ContinueID = "ID42" });
			s.Reply(ProtocolID.C2A_CheckContinueCode, new ProtocolBase { ID = ProtocolID.A2C_CheckContinueCode });
			s.ReplyLogin();

			s.Click(title, "ContinueCodeOpen");
			title.m_ContinueCodeID.text = "ID42";
			title.m_ContinueCodePassWord.text = "pass1";
			s.Click(title, "ContinueCodeEnter");
			s.Click(CommonAskWnd.g_Asks[0], "EnterClick");
			s.WaitForMainScreen();

			C2A_InputContinueCode input = s.Received<C2A_InputContinueCode>().Single();
			Assert.Equal("ID42", input.ContinueID);
			Assert.Equal(Utility.MD5(Encoding.Default.GetBytes("pass1")), input.Password);
			Assert.Equal("moved", s.Received<C2A_CheckContinueCode>().Single().Account);
			Assert.Equal("moved", s.Received<C2A_Login>().Single().pAccount);
			Assert.Equal("moved", PlayerPrefs.GetString("Account"));
		}

		[Fact]
		public void ContinueCodeMadeInGameShowsItsDeadline()
		{
			using Session s = Session.Start();
			MainScreenControll main = s.ToMainScreen();
			s.Click(main, "SetOnClick");
			s.RunUntil(() => main.m_NowWnd is SetWndControll);
			s.Click(main.m_NowWnd, "ContinueCode");
			s.RunUntil(() => main.m_NowWnd is ContinueCodeControl);
			ContinueCodeControl code = (ContinueCodeControl)main.m_NowWnd;
			s.Reply(ProtocolID.C2M_ProduceContinueCode, new M2C_ProduceContinueCode { DeadLine = new System.DateTime(2030, 1, 2, 3, 4, 5).Ticks });

			code.m_Password.text = "abc123";
			s.Click(code, "Produce");
			s.RunUntil(() => CommonAskWnd.AskCount > 0);

			Assert.Equal(Utility.MD5(Encoding.Default.GetBytes("abc123")), s.Received<C2M_ProduceContinueCode>().Single().Password);
			Assert.Equal("Your continue code is valid until 2030/01/02 03:04:05.", Dialog());
		}

		[Fact]
		public void ContinueCodeRefusedInGameShowsTheNoteAndUnlocksTheScreen()
		{
			using Session s = Session.Start();
			MainScreenControll main = s.ToMainScreen();
			s.Click(main, "SetOnClick");
			s.RunUntil(() => main.m_NowWnd is SetWndControll);
			s.Click(main.m_NowWnd, "ContinueCode");
			s.RunUntil(() => main.m_NowWnd is ContinueCodeControl && !MainScreenControll.g_Lock);
			s.Reply(ProtocolID.C2M_ProduceContinueCode, new M2C_Note { uNoteID = 339, Params = new string[0], bShowTitle = true });

			((ContinueCodeControl)main.m_NowWnd).m_Password.text = "abc123";
			s.Click(main.m_NowWnd, "Produce");
			s.RunUntil(() => CommonAskWnd.AskCount > 0);

			Assert.Equal("Not enough points.", Dialog());
			Assert.False(MainScreenControll.g_Lock);
		}

		[Fact]
		public void AfterADropTheNextRequestReconnectsAndIsSentOnceReconnected()
		{
			using Session s = Session.Start();
			MainScreenControll main = s.ToMainScreen();
			s.Reply(ProtocolID.C2M_Reconnect, new M2C_Reconnect { success = true });
			s.Server.Drop();
			s.RunUntil(() => Net().ConnectStatus == ConnectStatus.DisConnected);
			int before = s.Server.Received.Length;

			s.Click(main, "SetOnClick");
			s.RunUntil(() => s.Received<C2M_RequestInitAdventurerBook>().Length > 0);

			ProtocolBase[] after = s.Server.Received.Skip(before).ToArray();
			Assert.Equal(77, ((C2M_Reconnect)after[0]).login_id);
			Assert.IsType<C2M_RequestInitAdventurerBook>(after[1]);
			Assert.Equal(ConnectStatus.Connected, Net().ConnectStatus);
		}

		[Fact]
		public void ReconnectWithOtherDataRepatchesAndLogsInAgain()
		{
			using Session s = Session.Start();
			MainScreenControll main = s.ToMainScreen();
			s.Reply(ProtocolID.C2M_Reconnect, new M2C_Reconnect { success = true, crc = 99 });
			s.Server.Drop();
			s.RunUntil(() => Net().ConnectStatus == ConnectStatus.DisConnected);

			s.Click(main, "SetOnClick");
			s.RunUntil(() => s.Received<C2A_Login>().Length == 2);
			MainScreenControll again = s.WaitForMainScreen();

			Assert.NotSame(main, again);
			Assert.Empty(s.Received<C2M_RequestInitAdventurerBook>());
		}
	}
}
