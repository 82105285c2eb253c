using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

namespace TELRELIN.Tests
{
	/// <summary>
	/// One run of the game as the player starts it: the patch server (python3 http.server) and the game-server
	/// stand-in on free loopback ports, GameMainObject on a fresh frame loop pointed at them.
	/// </summary>
	public sealed class Session : IDisposable
	{
		public readonly GameServerStandIn Server = new GameServerStandIn();
		public readonly string PatchFolder;
		Process m_Patch;

		Session(string versionTxt)
		{
			PatchFolder = Path.Combine(Path.GetTempPath(), "telrelin-patch-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(PatchFolder);
			File.WriteAllText(Path.Combine(PatchFolder, "version.txt"), versionTxt ?? File.ReadAllText(Path.Combine(Game.AssetsPath(), "Patch", "version.txt")));
		}

		/// <summary>Starts both servers and the game (account: PlayerPrefs "Account", none for a new player); versionTxt replaces the patch's version.txt;
		/// prefs: the file PlayerPrefs are read from at the start and saved to at the end, as Player keeps them (none: in memory).</summary>
		public static Session Start(string account = "tester", string versionTxt = null, string prefs = null)
		{
			Session s = new Session(versionTxt);
			s.Server.Start();
			int port = FreePort();
			s.m_Patch = Process.Start(new ProcessStartInfo("python3", $"-m http.server --bind 127.0.0.1 {port} --directory {s.PatchFolder}") { RedirectStandardError = true, RedirectStandardOutput = true });
			s.m_Patch.BeginErrorReadLine();
			WaitForHttp("http://127.0.0.1:" + port + "/version.txt");

			PlayerPrefs.FilePath = prefs;
			if (account != null) PlayerPrefs.SetString("Account", account);
			TitleControll.m_ConnectionData = null;
			MainScreenControll.g_Lock = false;
			NetworkTasks.NetworkTask.m_MapConnectionMsg = null;
			GData.PlayerParams = new TELRELIN.Data.PlayerParams();
			Game.Start();
			GData.HttpServerURL = "http://127.0.0.1:" + port + "/";
			for (int i = 0; _CONNECTION_.GetByIndex(i) != null; i++)
				_CONNECTION_.GetByIndex(i).wPort = (ushort)s.Server.Port;
			return s;
		}

		/// <summary>The title's controller once the patch has ended and the title lists its servers.</summary>
		public TitleControll ToTitle()
		{
			RunUntil(() => Title != null && TitleControll.m_ConnectionData != null, 20);
			return Title;
		}

		public static TitleControll Title { get { return Find<TitleControll>(); } }

		/// <summary>Logs in through the title (TouchClick) as an existing player and waits for the home window.</summary>
		public MainScreenControll ToMainScreen(M2C_SelfData self = null)
		{
			ReplyLogin(self);
			Click(ToTitle(), "TouchClick");
			return WaitForMainScreen();
		}

		/// <summary>The server's side of a login: C2A_Login enters the world on this server, the map login succeeds, self data is this (tutorial done by default).</summary>
		public void ReplyLogin(M2C_SelfData self = null)
		{
			Server.Reply(ProtocolID.C2A_Login, new A2C_EntryWorld { login_id = 77, pIP = "127.0.0.1", wPort = (ushort)Server.Port });
			Server.Reply(ProtocolID.C2M_MapLogin, new M2C_MapLogin { is_succeeded = true });
			Server.Reply(ProtocolID.C2M_Government, new M2C_Government());
			self = self ?? new M2C_SelfData { pName = "Tester", uFlag = 1 };
			if (self.login_id == 0) self.login_id = 77;
			// This device already showed today's month login bonus (the key CheckMonthLogin compares: invite id and the
			// server's date, here the default server_time's); a test that wants the bonus deletes it.
			PlayerPrefs.SetString("MonthLogin", self.pInviteId + default(DateTime).ToString("yyyyMMdd"));
			Server.Reply(ProtocolID.C2M_RequestSelfData, self);
		}

		/// <summary>Runs until the main screen shows its home window.</summary>
		public MainScreenControll WaitForMainScreen()
		{
			RunUntil(() => MainScreenControll.g_Instance != null && MainScreenControll.g_Instance.m_NowWnd is MainPageWndControl home && home.gameObject.activeInHierarchy, 20);
			return MainScreenControll.g_Instance;
		}

		/// <summary>A click as NGUI's UIButtonMessage sends it, then a frame; throws on a script exception.</summary>
		public void Click(Component target, string handler, object arg = null) { Click(target.gameObject, handler, arg); }

		public void Click(GameObject target, string handler, object arg = null)
		{
			target.SendMessage(handler, arg);
			RunUntil(() => true);
			EngineLoop.RunFrame();
			RunUntil(() => true);
		}

		/// <summary>Runs frames until the condition holds or the seconds pass; fails the test on a timeout or a script exception.</summary>
		public void RunUntil(Func<bool> condition, float seconds = 10)
		{
			bool held = EngineLoop.RunUntil(() => EngineLoop.Exceptions.Count > 0 || condition(), seconds);
			if (EngineLoop.Exceptions.Count > 0) throw new Exception("script exception", EngineLoop.Exceptions[0]);
			if (!held) throw new TimeoutException("condition not met in " + seconds + " s");
		}

		public void Frames(int n) { for (int i = 0; i < n; i++) EngineLoop.RunFrame(); }

		/// <summary>The requests of type T the server received so far.</summary>
		public T[] Received<T>() where T : ProtocolBase { return Server.Received.OfType<T>().ToArray(); }

		public void Reply(ProtocolID request, params ProtocolBase[] replies) { Server.Reply(request, replies); }

		/// <summary>The first active component of type T under the main panel.</summary>
		public static T Find<T>() where T : Component
		{
			return GData.m_MainPanel ? GData.m_MainPanel.GetComponentInChildren<T>() : null;
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		static void WaitForHttp(string url)
		{
			using HttpClient http = new HttpClient();
			for (DateTime end = DateTime.Now.AddSeconds(10); ; System.Threading.Thread.Sleep(50))
			{
				try { http.GetStringAsync(url).Wait(); return; }
				catch (AggregateException) when (DateTime.Now < end) { }
			}
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			PlayerPrefs.Save();
			Server.Drop();
			Server.Dispose();
			if (!m_Patch.HasExited) m_Patch.Kill();
			m_Patch.WaitForExit();
			Directory.Delete(PatchFolder, true);
		}
	}
}
