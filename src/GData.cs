using System;
using System.IO;
using UnityEngine;
using TELRELIN.Tasks.Base;
using TELRELIN.Data;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Global game state: the settings, the player's data, and the entry points of the task scheduler
/// that GameMainObject owns.
/// </summary>
public static class GData
{
	public enum FontType { TW, JP }
	public enum PatchType { EDITOR, FY_ANDROID, TW_TEST_ANDROID, TW_ANDROID, JP_TEST_ANDROID, JP_ANDROID, FY_IPHONE, TW_TEST_IPHONE, TW_IPHONE, JP_TEST_IPHONE, JP_IPHONE }
	public enum SERVERTYPE { FY, TW_TEST, TW, JP_TEST, JP }
	// Patch: the tables come from the patch's setting package; Resources: from the client's own files.
	public enum SettingType { Patch, Resources }

	public static GameMainObject gameMainObject;

	public static string HttpServerURL = string.Empty;
	public static string HttpFrontURL = string.Empty;
	// The outside sign-in services: Google's and Facebook's user info, and the 1758 member API.
	public static string GoogleApiURL = string.Empty;
	public static string FacebookGraphURL = string.Empty;
	public static string MemberApiURL = string.Empty;
	public static PatchType g_PatchType;
	public static SERVERTYPE g_ServerType;
	public static SettingType g_SettingType;
	public static FontType g_FontType;

	public static DataLoadManager dataLoadManager = new DataLoadManager();
	public static PlayerParams PlayerParams = new PlayerParams();
	public static PatcherMainObject m_PatcherMainObject;
	public static string g_pAccount = string.Empty;
	public static C2A_NotifyToken g_NotifyToken = new C2A_NotifyToken();

	// The scene's panel and cameras, made by GameMainObject.
	public static GameObject m_MainPanel;
	public static Camera m_CameraMain;
	public static Camera m_CameraBattle;
	public static Camera m_CameraForeground;
	public static Camera m_CameraBackground;
	public static CameraTalk m_CameraTalk;

	// What this client offers.
	public static bool IsTutorial = true;
	public static bool g_bGooglePlay = true;
	public static bool g_bMyCard = true;
	public static bool g_bPVP = true;
	public static bool g_bDailyActivity = true;
	public static bool g_bRaidBattle = true;

	private static DateTime m_ServerTime = DateTime.Now;
	private static float m_fServerTimeAt;

	/// <summary>
	/// The server's clock: the time it last sent, run on by the time passed since.
	/// </summary>
	public static DateTime ServerTime
	{
		get { return m_ServerTime.AddSeconds(Time.realtimeSinceStartup - m_fServerTimeAt); }
		set
		{
			m_ServerTime = value;
			m_fServerTimeAt = Time.realtimeSinceStartup;
		}
	}

	public static string GetTipString(int id)
	{
		return _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)id).pString;
	}

	/// <summary>
	/// Reads the settings file (Resources "Settings"): one "name=value" a line.
	/// </summary>
	public static void LoadSettings()
	{
		g_pAccount = PlayerPrefs.GetString("Account", string.Empty);

		TextAsset settings = Resources.Load("Settings") as TextAsset;
		foreach (string line in settings.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split < 0)
				continue;
			string name = line.Substring(0, split).Trim();
			string value = line.Substring(split + 1).Trim();
			switch (name)
			{
				case "HttpServerURL": HttpServerURL = value; break;
				case "HttpFrontURL": HttpFrontURL = value; break;
				case "GoogleApiURL": GoogleApiURL = value; break;
				case "FacebookGraphURL": FacebookGraphURL = value; break;
				case "MemberApiURL": MemberApiURL = value; break;
				case "PatchType": g_PatchType = (PatchType)Enum.Parse(typeof(PatchType), value); break;
				case "ServerType": g_ServerType = (SERVERTYPE)Enum.Parse(typeof(SERVERTYPE), value); break;
				case "SettingType": g_SettingType = (SettingType)Enum.Parse(typeof(SettingType), value); break;
				case "FontType": g_FontType = (FontType)Enum.Parse(typeof(FontType), value); break;
			}
		}
	}

	public static uint AddTask(Task task)
	{
		return gameMainObject.m_TaskScheduler.AddTask(task);
	}

	public static Task GetTask(TaskType type)
	{
		return gameMainObject.m_TaskScheduler.GetTask(type);
	}

	public static void ReleaseTask(TaskType type)
	{
		gameMainObject.m_TaskScheduler.ReleaseTask(type);
	}

	public static object PostMessage(TaskType type, int messageID, object param)
	{
		return gameMainObject.m_TaskScheduler.PostMessage(type, messageID, param);
	}
}
