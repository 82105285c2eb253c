// The host's part of the start, as Unity's player does it: point the engine at the project's Assets folder,
// create the scene's root GameObject carrying GameMainObject, and run frames until Application.Quit()
// or the frame limit given on the command line (0 or none: no limit).
// The player's touches come from standard input, one a line: a handler name is a tap on the button on screen
// that sends it (the newest such one), and "type TEXT" types into the newest input field on screen; "#N " before
// either picks the Nth of those on screen instead (Player lists them when there are several). Each waits
// until the screen has offered it for half a second. What the screen shows is printed after each touch and at the end.
// PlayerPrefs are kept in PlayerPrefs.json beside the Assets folder between starts, saved when the game ends.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 0;
			EngineLoop.AssetsPath = FindAssets();
			PlayerPrefs.FilePath = Path.GetFullPath(Path.Combine(EngineLoop.AssetsPath, "..", "PlayerPrefs.json"));
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; Application.Quit(); };
			ConcurrentQueue<string> touches = new ConcurrentQueue<string>();
			new Thread(() => { for (string line; (line = Console.In.ReadLine()) != null;) touches.Enqueue(line.Trim()); }) { IsBackground = true }.Start();

			new GameObject("GameMainObject").AddComponent<GameMainObject>();
			int frames = 0, offered = 0;
			while (!EngineLoop.QuitRequested && (maxFrames <= 0 || frames < maxFrames))
			{
				EngineLoop.RunFrame();
				frames++;
				if (!touches.TryPeek(out string touch))
					continue;
				offered = touch.Length == 0 || Touch(touch, offered < 15) ? offered + 1 : 0;
				if (offered > 15)
				{
					touches.TryDequeue(out touch);
					offered = 0;
					if (touch.Length > 0) PrintScreen(touch);
				}
			}
			PlayerPrefs.Save();
			PrintScreen("end");
			Console.WriteLine("Ran " + frames + " frames.");
			return 0;
		}

		static MonoBehaviour[] OnScreen()
		{
			return GData.m_MainPanel == null ? new MonoBehaviour[0] : GData.m_MainPanel.GetComponentsInChildren<MonoBehaviour>();
		}

		/// <summary>Tells whether the screen offers the touch; unless only looking, makes it.</summary>
		static bool Touch(string touch, bool look)
		{
			int pick = 0;
			if (touch.StartsWith("#") && touch.Contains(' '))
			{
				int.TryParse(touch.Substring(1, touch.IndexOf(' ') - 1), out pick);
				touch = touch.Substring(touch.IndexOf(' ') + 1);
			}
			bool typing = touch.StartsWith("type ");
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MonoBehaviour[] offers = OnScreen().Where(mb => typing ? mb is UIInput : mb.enabled && mb.GetType().GetMethod(touch, flags, null, Type.EmptyTypes, null) != null).ToArray();
			MonoBehaviour target = pick > 0 ? offers.ElementAtOrDefault(pick - 1) : offers.LastOrDefault();
			if (target == null || look) return target != null;
			if (offers.Length > 1)
				Console.WriteLine((typing ? "type" : touch) + " is offered by: " + string.Join(", ", offers.Select((mb, i) => string.Join(" ", new[] { "#" + (i + 1), mb.name }.Concat(Texts(mb.GetComponentsInChildren<MonoBehaviour>()).Take(2))))));
			if (typing) ((UIInput)target).text = touch.Substring(5);
			else target.SendMessage(touch);
			return true;
		}

		static string[] Texts(MonoBehaviour[] scripts)
		{
			return scripts.OfType<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
		}

		static void PrintScreen(string after)
		{
			Console.WriteLine("Screen after " + after + ": " + string.Join(" | ", Texts(OnScreen())));
		}

		/// <summary>The Assets folder of the checkout this program was built from.</summary>
		public static string FindAssets()
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "Assets");
				if (Directory.Exists(Path.Combine(path, "Resources"))) return path;
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}
	}
}
