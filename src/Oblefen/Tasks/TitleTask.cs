/*
 * Runs the title and login screen: it shows the title or character-creation window, checks that
 * the server is open and the client version matches, and then takes one of three login paths. It
 * also handles game-server replies that arrive as Message_Protocol. Each connection step is a
 * coroutine started on GData.gameMainObject. It posts a connect request to NetworkTask, checks
 * ConnectStatus once per frame until it settles, and only then sends its packet. Several pieces of
 * state are shared through GData and NetworkTask: g_pAccount, the PlayerParams login id, invite id
 * and verify values, and NetworkTask.m_MapConnectionMsg, which TitleClick reads to decide whether
 * to re-enter a map.
 */
using System.Collections;
using TELRELIN.Network;
using UnityEngine;
using TELRELIN.Tasks.Base;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.GameParameter;
using System.Text;

namespace Oblefen.Tasks
{
	public class TitleTask : Task
	{
		/// <summary>
		/// Message_Protocol carries a ProtocolBase in Param. Message_ExitCreateCharacter closes the
		/// creation window when it reaches this task, and the connect coroutines below also use it
		/// as the message id when they post to NetworkTask.
		/// </summary>
		public const int Message_Protocol = 20000;
		public const int Message_ExitCreateCharacter = 20001;

		/// <summary>
		/// Each window reference is null until its prefab is set up under GData.m_MainPanel.
		/// OnRelease destroys whichever of the two is still set.
		/// </summary>
		private CreateCharacterControll m_CreateCharacterControll;
		private TitleControll m_TitleControll;

		public TitleTask(int priority) : base(TaskType.TitleTask, priority) { }

		#region 상속받은 부모의 함수

		public override void OnAddTask()
		{
			// With the remembered map connection cleared, the first TitleClick cannot take the map
			// re-entry branch, so it opens character creation or starts C2A_Login.
			NetworkTask.m_MapConnectionMsg = null;
			ShowTitle();
		}

		public override void OnRelease()
		{
			if (m_CreateCharacterControll != null)
			{
				GameObject.Destroy(m_CreateCharacterControll.gameObject);
			}

			if (m_TitleControll != null)
			{
				GameObject.Destroy(m_TitleControll.gameObject);
			}
		}

		public override object HandleMessage(Message msg)
		{
			switch (msg.ID)
			{
				case Message_Protocol:
					// Each case decodes protocol.Data with the Load method of the reply type it
					// matches.
					ProtocolBase protocol = msg.Param as ProtocolBase;
					switch (protocol.ID)
					{
						case Protocols_GameServer.A2C_NameRepeat_RES:
							m_CreateCharacterControll.A2C_NameRepeat(TELRELIN.Network.Protocols.GameClient.GameServer.A2C_NameRepeat.Load(protocol.Data));
							break;

						case Protocols_GameServer.A2C_CreateCharacter_RES:
							TELRELIN.Network.Protocols.GameClient.GameServer.A2C_CreateCharacter kk = TELRELIN.Network.Protocols.GameClient.GameServer.A2C_CreateCharacter.Load(protocol.Data);
							// An empty account in the reply shows a prompt (strings 1017 and 612)
							// and leaves GData.g_pAccount unchanged.
							if (kk.pAccount == string.Empty)
								CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1017).pString,
																_GAMEDATA_<uint, _STRINGDATA_>.GetData(612).pString,
																null,
																null);
							else
							{
								// Accounts starting with "fb_" or "gl_" are kept in GData for this
								// session but are not written to the saved "Account" preference.
								if (!kk.pAccount.StartsWith("fb_") && !kk.pAccount.StartsWith("gl_"))
									PlayerPrefs.SetString("Account", kk.pAccount);

								GData.g_pAccount = kk.pAccount;
							}
							break;

						case Protocols_GameServer.A2C_ExitCreateCharacter_RES:
							// Follows the same sequence as the empty-account branch of TitleClick:
							// switching overlay first, then the creation window.
							Switching.CreateSwitching();
							ShowCreateCharacterWnd();
							break;

						case Protocols_GameServer.A2C_Note_RES:
							TELRELIN.Network.Protocols.GameClient.GameServer.A2C_Note note = TELRELIN.Network.Protocols.GameClient.GameServer.A2C_Note.Load(protocol.Data);
							CommonAskWnd.Func func = null;
							// Note id 208 is the same string ShowTitle uses for its version
							// prompt, so both buttons get OnProtocolVersionOK.
							if (note.uNoteID == 208)
								func = OnProtocolVersionOK;

							_STRINGDATA_ son = _GAMEDATA_<uint, _STRINGDATA_>.GetData(note.uNoteID);
							// If no string exists for the id but parameters were sent, the format
							// falls back to "{0}", so the first parameter is shown as-is.
							if (son != null || note.Params.Length > 0)
								CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
																string.Format(son != null ? son.pString : "{0}", note.Params),
																func,
																func);
							// ShowCreateCharacterWnd sets m_TitleControll to null, so a note that
							// arrives while the creation window is open brings the title window
							// back.
							if (m_TitleControll == null)
								ShowTitle();

							break;

						case Protocols_GameServer.A2C_InputContinueCode_RES:
							TELRELIN.Network.Protocols.GameClient.GameServer.A2C_InputContinueCode ccode = TELRELIN.Network.Protocols.GameClient.GameServer.A2C_InputContinueCode.Load(protocol.Data);
							GData.gameMainObject.StartCoroutine(_A2C_InputContinueCode(ccode));
							break;

						case Protocols_GameServer.A2C_EntryWorld_RES:
							// Because the map connection is cleared first, TitleClick skips
							// re-entry and goes to account login or creation, after its stage and
							// version checks.
							NetworkTask.m_MapConnectionMsg = null;
							TitleClick();
							break;

						default:
							break;
					}
					break;

				case Message_ExitCreateCharacter:
					GameObject.Destroy(m_CreateCharacterControll.gameObject);
					ShowTitle();
					break;

				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// A port of 0 resets the connection and stops. Otherwise the coroutine disconnects from
		/// the account server, waits for the patcher's settings thread, stores the login id, invite
		/// id and verify values, connects to the map server and sends C2M_MapLogin.
		/// M2C_ResponseMapLogin handles the reply.
		/// </summary>
		public static IEnumerator A2C_EntryWorld(A2C_EntryWorld protocol)
		{
			if (protocol.wPort == 0)
			{
				GData.PostMessage(TELRELIN.Tasks.Base.TaskType.NetworkTask, NetworkTask.MessageHandle_ResetConnect, null);
				yield break;
			}

			GData.PostMessage(TELRELIN.Tasks.Base.TaskType.NetworkTask,
				NetworkTask.MessageHandle_SendPacketAccount,
				new CMD_Disconnect());

			// If there is no patcher object or no thread, the wait is skipped.
			while (GData.m_PatcherMainObject != null &&
					GData.m_PatcherMainObject.m_LoadSettingThread != null &&
					GData.m_PatcherMainObject.m_LoadSettingThread.IsAlive == true)
			{
				yield return null;
			}

			// These values and m_MapConnectionMsg let TitleClick rebuild this same request later.
			GData.PlayerParams.m_lLoginID = protocol.login_id;
			GData.PlayerParams.m_pInviteId = protocol.pInviteID;
			GData.PlayerParams.m_pVerify = protocol.pVerify;

			NetworkTask.m_MapConnectionMsg =
					new MessageObject_ConnectServer(
													protocol.pIP,
													protocol.wPort,
													3.0f);

			GData.PostMessage(TELRELIN.Tasks.Base.TaskType.NetworkTask,
									Message_ExitCreateCharacter,
										NetworkTask.m_MapConnectionMsg);

			NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
			// The loop has no time limit of its own; it checks once per frame until the status is
			// Connected, FailedConnect or DisConnected.
			while (nettask.ConnectStatus != ConnectStatus.Connected &&
					nettask.ConnectStatus != ConnectStatus.FailedConnect &&
					nettask.ConnectStatus != ConnectStatus.DisConnected)
			{
				yield return null;
			}

			if (nettask.ConnectStatus == ConnectStatus.FailedConnect ||
				nettask.ConnectStatus == ConnectStatus.DisConnected)
			{
				yield break;
			}

			NetworkTask.PostPacket(new C2M_MapLogin
			{
				login_id = protocol.login_id,
				account = GData.g_pAccount,
				invite_id = GData.PlayerParams.m_pInviteId,
				verify = GData.PlayerParams.m_pVerify,
				notify_token = GData.g_NotifyToken,
			});
		}

		/// <summary>
		/// On success, a MainTask with priority 50 is added only if none exists yet. The hero list
		/// is then cleared and the government and self data are requested. On failure the network
		/// connection is reset.
		/// </summary>
		public static void M2C_ResponseMapLogin(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MapLogin protocol)
		{
			if (protocol.is_succeeded)
			{
				// 메인테스크 생성합니다
				if (GData.GetTask(TaskType.MainTask) == null)
				{
					GData.AddTask(new MainTask(50));
				}
				GData.PlayerParams.m_Heros.Clear();

				C2M_Government sen = new C2M_Government();
				NetworkTask.PostPacket(sen);

				C2M_RequestSelfData ws = new C2M_RequestSelfData();
				NetworkTask.PostPacket(ws);
			}
			else
			{
				GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_ResetConnect, null);
			}
		}

		/// <summary>
		/// Either check can show a dialog and return false, in which case nothing is sent.
		/// </summary>
		public void SendContinueCode(string ContinueCodeID, string ContinueCodePassword)
		{
			if (!CheckConnectionStage())
				return;

			if (!CheckConnectionVersion())
				return;

			GData.gameMainObject.StartCoroutine(ContinueCode(ContinueCodeID, ContinueCodePassword));
		}

		/// <summary>
		/// If the patcher's maintenance flag is nonzero, the loading timeout text is replaced with
		/// string 252. The coroutine then connects to the account server named in
		/// TitleControll.m_ConnectionData and waits for the status to settle before sending.
		/// </summary>
		System.Collections.IEnumerator ContinueCode(string ContinueCodeID, string ContinueCodePassword)
		{
			NowLoading.CreateNowLoading(10, GData.gameMainObject);
			if (GData.m_PatcherMainObject != null)
			{
				if (GData.m_PatcherMainObject.m_nIsMaintain != 0)
				{
					NowLoading.g_Instance.m_TimeoutMsg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(252).pString;
				}
			}

			#region 서버에 연결
			GData.PostMessage(TaskType.NetworkTask,
								Message_ExitCreateCharacter,
									new MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP,
				TitleControll.m_ConnectionData.wPort,
				3));

			NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
			while (nettask.ConnectStatus != ConnectStatus.Connected &&
					nettask.ConnectStatus != ConnectStatus.FailedConnect &&
					nettask.ConnectStatus != ConnectStatus.DisConnected)
			{
				yield return null;
			}
			#endregion

			C2A_InputContinueCode send = new C2A_InputContinueCode();
			send.ContinueID = ContinueCodeID;
			// The password is converted to bytes with Encoding.Default, which depends on the
			// platform's code page, and is sent as its MD5 hash.
			send.Password = TELRELIN.Utility.MD5(Encoding.Default.GetBytes(ContinueCodePassword));
			GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketAccount, send);
		}

		/// <summary>
		/// Only a non-empty account continues. It is saved to the "Account" preference with no
		/// prefix filter, the client reconnects to the account server, and C2A_CheckContinueCode is
		/// sent with that account and continue id.
		/// </summary>
		System.Collections.IEnumerator _A2C_InputContinueCode(A2C_InputContinueCode protocol)
		{
			Debug.Log("protocol.Account received");
			if (!string.IsNullOrEmpty(protocol.Account))
			{
				GData.g_pAccount = protocol.Account;

				PlayerPrefs.SetString("Account", protocol.Account);

				NowLoading.CreateNowLoading(10, GData.gameMainObject);
				if (GData.m_PatcherMainObject != null)
				{
					if (GData.m_PatcherMainObject.m_nIsMaintain != 0)
					{
						NowLoading.g_Instance.m_TimeoutMsg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(252).pString;
					}
				}

				#region 서버에 연결
				GData.PostMessage(TaskType.NetworkTask,
									Message_ExitCreateCharacter,
										new MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP,
																		TitleControll.m_ConnectionData.wPort,
																		3));

				NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
				while (nettask.ConnectStatus != ConnectStatus.Connected &&
						nettask.ConnectStatus != ConnectStatus.FailedConnect &&
						nettask.ConnectStatus != ConnectStatus.DisConnected)
				{
					yield return null;
				}
				#endregion

				C2A_CheckContinueCode send = new C2A_CheckContinueCode();
				send.Account = protocol.Account;
				send.ContinueID = protocol.ContinueID;
				GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketAccount, send);
			}
		}
		#endregion

		#region 유니크 함수
		private void ShowTitle()
		{
			// The prefab is instantiated even when GData.m_MainPanel is null, but m_TitleControll
			// is only assigned when both the panel and the instance exist.
			GameObject go = GameObject.Instantiate(Resources.Load("THSGUIEx/TitleWnd/TitleWnd")) as GameObject;
			if (GData.m_MainPanel != null && go != null)
			{
				go.transform.parent = GData.m_MainPanel.transform;
				m_TitleControll = go.GetComponent<TitleControll>();
				m_TitleControll.m_TitleTask = this;
			}

			//현재 구버전이면 강제 업데이트 윈도우를 띄운다.
			if (GData.m_PatcherMainObject != null &&
				((uint)ProtocolID.ProtocolVersion).ToString("x") != GData.m_PatcherMainObject.m_ProtocolVersion)
			{
				// The version check compares ProtocolVersion, written as lowercase hex, with the
				// patcher's string exactly. For example 0x1A2B becomes "1a2b", and "1A2B" would
				// not match.
				CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
												_GAMEDATA_<uint, _STRINGDATA_>.GetData(208).pString,
												new CommonAskWnd.Func(OnProtocolVersionOK),
												new CommonAskWnd.Func(OnProtocolVersionOK));
			}
		}

		/// <summary>
		/// On Android and iOS this opens a download URL and then kills the process. On other
		/// platforms it only returns true, and the game keeps running.
		/// </summary>
		private bool OnProtocolVersionOK()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL(TELRELIN.Native.GetExecutableURL());
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.OpenURL(_GAMEDATA_<uint, _STRINGDATA_>.GetData(249).pString);
			}
			else
			{
				return true;
			}
			System.Diagnostics.Process.GetCurrentProcess().Kill();
			return true;
		}

		/// <summary>
		/// m_TitleControll is set to null so that later null checks rebuild the title window.
		/// </summary>
		private void ShowCreateCharacterWnd()
		{
			if (m_TitleControll != null)
			{
				UnityEngine.Object.Destroy(m_TitleControll.gameObject);
				m_TitleControll = null;
			}

			GameObject go = GameObject.Instantiate(Resources.Load("THSGUIEx/CreateCharacterWnd/CreateCharacterWnd")) as GameObject;
			if (GData.m_MainPanel != null && go != null)
			{
				go.transform.parent = GData.m_MainPanel.transform;
				m_CreateCharacterControll = go.GetComponent<CreateCharacterControll>();
			}
		}

		/// <summary>
		/// An existing loading indicator is reused by setting its maximum time to 10; otherwise a
		/// new one is created. If the connection fails or drops, the coroutine stops without
		/// sending C2A_Login.
		/// </summary>
		public static IEnumerator C2A_Login()
		{
			if (NowLoading.g_Instance == null)
			{
				NowLoading.CreateNowLoading(10, null);
			}
			else
			{
				NowLoading.g_Instance.SetMaxTime(10);
			}
			if (GData.m_PatcherMainObject != null)
			{
				if (GData.m_PatcherMainObject.m_nIsMaintain != 0)
				{
					NowLoading.g_Instance.m_TimeoutMsg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(252).pString;
				}
			}
			#region 서버에 연결
			GData.PostMessage(TaskType.NetworkTask,
				Message_ExitCreateCharacter,
				new MessageObject_ConnectServer(
												TitleControll.m_ConnectionData.pIP,
												TitleControll.m_ConnectionData.wPort,
												3));

			NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
			while (nettask.ConnectStatus != ConnectStatus.Connected &&
					nettask.ConnectStatus != ConnectStatus.FailedConnect &&
					nettask.ConnectStatus != ConnectStatus.DisConnected){
				yield return null;
			}

			if (nettask.ConnectStatus == ConnectStatus.FailedConnect ||
				nettask.ConnectStatus == ConnectStatus.DisConnected){
				yield break;
			}
			#endregion
			C2A_Login send = new C2A_Login();
			send.pAccount = GData.g_pAccount;
			// The server receives the numeric protocol version, the same value ShowTitle compares
			// as hex.
			send.uVersion = (uint)ProtocolID.ProtocolVersion;
			GData.PostMessage(TELRELIN.Tasks.Base.TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketAccount, send);
		}

		/// <summary>
		/// The branches are tried in this order: an empty account goes to character creation; a
		/// nonzero login id together with a remembered map connection re-enters the map; anything
		/// else logs in to the account server.
		/// </summary>
		public void TitleClick()
		{
			if (!CheckConnectionStage())
				return;

			if (!CheckConnectionVersion())
				return;

			if (GData.g_pAccount == string.Empty)
			{
				// 캐릭터 생성창으로 가게 될거에요
				Switching.CreateSwitching();
				ShowCreateCharacterWnd();
			}
			else if (GData.PlayerParams.m_lLoginID != 0 && NetworkTask.m_MapConnectionMsg != null)
			{
				// The reply is rebuilt from saved state, so map re-entry runs through the same
				// coroutine as a reply sent by the server.
				A2C_EntryWorld ew = new A2C_EntryWorld();
				ew.login_id = GData.PlayerParams.m_lLoginID;
				ew.pInviteID = GData.PlayerParams.m_pInviteId;
				ew.pVerify = GData.PlayerParams.m_pVerify;
				ew.pIP = NetworkTask.m_MapConnectionMsg.ipaddress;
				ew.wPort = NetworkTask.m_MapConnectionMsg.port;
				GData.gameMainObject.StartCoroutine(TitleTask.A2C_EntryWorld(ew));
			}
			else
			{
				GData.gameMainObject.StartCoroutine(C2A_Login());
			}
		}

		public bool CheckConnectionStage()
		{
			// When the server is not open, its stage text is shown and QuitGame is bound to the
			// confirm button.
			if (TitleControll.m_ConnectionData.IsServerOpen())
				return true;
			else
			{
				CommonAskWnd.CreateCommonAskWnd(
								string.Empty,
								TitleControll.m_ConnectionData.pStage,
								QuitGame,
								null);
				return false;
			}
		}

		public bool CheckConnectionVersion()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Debug.Log(TitleControll.m_ConnectionData.pAndroidVersion);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Debug.Log(TitleControll.m_ConnectionData.pIOSVersion);
			}
			else
			{
				Debug.Log("0.0.0");
			}

			// Only Android or iOS with the matching check flag set go on to the comparison; every
			// other case returns true.
			bool checkTarget = false;
			if (Application.platform == RuntimePlatform.Android)
			{
				checkTarget = TitleControll.m_ConnectionData.AndroidVersionDeter();
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				checkTarget = TitleControll.m_ConnectionData.IOSVersionDeter();
			}

			if (!checkTarget)
				return true;

			string buildVersion = TELRELIN.Native.GetVersionName();

			string compareVersion = string.Empty;
			if (Application.platform == RuntimePlatform.Android)
			{
				compareVersion = TitleControll.m_ConnectionData.pAndroidVersion;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				compareVersion = TitleControll.m_ConnectionData.pIOSVersion;
			}
			else
			{
				compareVersion = buildVersion;
			}

			// The comparison is an exact string match, so "1.2" and "1.2.0" count as different. A
			// mismatch shows the version prompt, makes sure the title window exists and returns
			// false so the caller stops.
			if (buildVersion != compareVersion)
			{
				_STRINGDATA_ son = _GAMEDATA_<uint, _STRINGDATA_>.GetData(208);
				if (son != null)
					CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
													string.Format(son != null ? son.pString : "{0}", new string[0]),
													OnProtocolVersionOK,
													OnProtocolVersionOK);

				if (m_TitleControll == null)
					ShowTitle();

				return false;
			}

			return true;
		}

		/// <summary>
		/// Only Android and iOS actually quit. On other platforms this just logs and returns true.
		/// </summary>
		private bool QuitGame()
		{
			Debug.Log("QuitGame");
			if (Application.platform == RuntimePlatform.Android)
			{
				Application.Quit();
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.Quit();
			}
			return true;
		}

		#endregion
	}
}
