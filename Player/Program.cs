// The host's part of the start, as Unity's player does it: point the engine at the project's Assets folder,
// create the scene's root GameObject carrying GameMainObject, and run frames until Application.Quit()
// or the frame limit given on the command line (0 or none: no limit).
// The player's touches come from standard input, one a line: a handler name is a tap on the button on screen
// that sends it (the newest such one: a script with that method, unless a button message of its own sends it that, or
// a UIButtonMessage sending it; none whose collider, or message sending it, is off), "type TEXT"
// types into the newest input field on screen ("type" alone empties it), "press" presses the newest object on
// screen that takes a press and lets go, "press #A #B" moves the finger from it over the Ath and Bth of those
// before letting go, "key NAME" presses a key for a frame; "#N " before a touch picks the Nth of those on screen
// instead (Player lists them when there are several). Each waits until the screen has offered it for half a second.
// The phone's side: "redirect TEXT" is the page the browser reached after a URL the game opened (Player prints
// each URL), "facebook ID TOKEN" signs that user in to Facebook's log-in dialog.
// What the screen shows is printed after each touch and at the end.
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
			int frames = 0, offered = 0, opened = 0;
			while (!EngineLoop.QuitRequested && (maxFrames <= 0 || frames < maxFrames))
			{
				EngineLoop.RunFrame();
				frames++;
				for (; opened < TELRELIN.Platform.Phone.OpenedUrls.Count; opened++)
					Console.WriteLine("The browser opens " + TELRELIN.Platform.Phone.OpenedUrls[opened]);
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
			string[] words = touch.Split(' ');
			if (look && (words[0] == "key" || words[0] == "redirect" || words[0] == "facebook")) return true;
			if (words[0] == "key") Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			if (words[0] == "redirect") TELRELIN.Platform.Phone.Redirect(touch.Substring(9));
			if (words[0] == "facebook") FB.SignIn(words[1], words[2]);
			if (words[0] == "key" || words[0] == "redirect" || words[0] == "facebook") return true;

			int pick = 0;
			if (touch.StartsWith("#") && touch.Contains(' '))
			{
				int.TryParse(touch.Substring(1, touch.IndexOf(' ') - 1), out pick);
				touch = touch.Substring(touch.IndexOf(' ') + 1);
			}
			bool typing = touch == "type" || touch.StartsWith("type ");
			bool pressing = touch == "press" || touch.StartsWith("press ");
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type[] parameters = pressing ? new[] { typeof(bool) } : Type.EmptyTypes;
			string method = pressing ? "OnPress" : touch;
			MonoBehaviour[] drawn = OnScreen().Where(mb => typing ? mb is UIInput : mb.enabled && (mb.GetType().GetMethod(method, flags, null, parameters, null) != null && !SentByButton(mb, method)
				|| mb is UIButtonMessage && ((UIButtonMessage)mb).functionName == method) && (pressing ? TakesTouches(mb, false) : !TurnedOff(mb, method))).ToArray();
			MonoBehaviour[] offers = drawn.Where(mb => !pressing || TakesTouches(mb, true)).ToArray();
			MonoBehaviour target = pick > 0 ? offers.ElementAtOrDefault(pick - 1) : offers.LastOrDefault();
			// The finger moves over what is drawn there, whether or not its camera takes touches now (a tutorial's guided link).
			MonoBehaviour[] over = pressing ? touch.Split(' ').Skip(1).Select(n => drawn.ElementAtOrDefault(int.Parse(n.Substring(1)) - 1)).ToArray() : new MonoBehaviour[0];
			if (target == null || over.Contains(null) || look) return target != null && !over.Contains(null);
			if (offers.Length > 1)
				Console.WriteLine((typing ? "type" : touch.Split(' ')[0]) + " is offered by: " + List(offers));
			if (drawn.Length > offers.Length && over.Length > 0)
				Console.WriteLine("the finger moves over: " + List(drawn));
			if (typing) ((UIInput)target).text = touch.Length > 5 ? touch.Substring(5) : "";
			else if (pressing) Press(target, over);
			else target.SendMessage(target is UIButtonMessage ? "OnClick" : touch);
			return true;
		}

		/// <summary>
		/// A finger pressed on one object, moved over others and let go, as NGUI tells it: OnPress(true) to the pressed
		/// object, OnDrag to it as the touch reaches each next object's point on screen, OnPress(false), and where the
		/// finger never moved, OnClick.
		/// </summary>
		static void Press(MonoBehaviour pressed, MonoBehaviour[] over)
		{
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = OnScreenAt(pressed) };
			Input.mousePosition = UICamera.currentTouch.pos;
			pressed.SendMessage("OnPress", true);
			foreach (MonoBehaviour mb in over)
			{
				Vector2 delta = OnScreenAt(mb) - UICamera.currentTouch.pos;
				UICamera.currentTouch.pos = OnScreenAt(mb);
				UICamera.currentTouch.totalDelta = (Vector2)((Vector3)UICamera.currentTouch.totalDelta + delta);
				Input.mousePosition = UICamera.currentTouch.pos;
				pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			}
			pressed.SendMessage("OnPress", false);
			if (over.Length == 0) pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Where the object is on screen, through the camera that draws it.</summary>
		static Vector2 OnScreenAt(MonoBehaviour mb)
		{
			UICamera camera = CameraOf(mb);
			return camera != null ? (Vector2)camera.camera.WorldToScreenPoint(mb.transform.position) : Vector2.zero;
		}

		/// <summary>The camera that draws the object: the one a script on it or above it points at, else the nearest one in its window; null for the screen's own.</summary>
		static UICamera CameraOf(MonoBehaviour mb)
		{
			for (Transform t = mb.transform; t != null; t = t.parent)
				foreach (MonoBehaviour script in t.GetComponents<MonoBehaviour>())
					foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (f.FieldType == typeof(UICamera) && f.GetValue(script) is UICamera held && held && held.camera != null) return held;
			for (Transform t = mb.transform; t != null && t.parent != null; t = t.parent)
				foreach (UICamera camera in t.GetComponentsInChildren<UICamera>(true))
					if (camera.camera != null) return camera;
			return null;
		}

		/// <summary>Whether NGUI would hand the object a touch: its collider is on and the camera that draws it (the screen's, which always does, where its window has none) is shown and (touches) takes touches.</summary>
		static bool TakesTouches(MonoBehaviour mb, bool touches)
		{
			UICamera camera = CameraOf(mb);
			return mb.collider != null && mb.collider.enabled && (camera == null || (camera.enabled || !touches) && camera.gameObject.activeInHierarchy);
		}

		/// <summary>The objects numbered as a touch's #N picks them, each with its name and what the user sees of it.</summary>
		static string List(MonoBehaviour[] mbs)
		{
			return string.Join(", ", mbs.Select((mb, i) => string.Join(" ", new[] { "#" + (i + 1), mb.name }.Concat(Shown(mb)))));
		}

		/// <summary>Whether the screen has turned the button off: its collider, or its message that sends the handler.</summary>
		static bool TurnedOff(MonoBehaviour mb, string method)
		{
			Collider collider = mb.GetComponent<Collider>();
			return collider != null && !collider.enabled || mb.GetComponents<UIButtonMessage>().Any(m => !m.enabled && m.functionName == method);
		}

		/// <summary>Whether a button message of the script's own, shown or not, sends the handler to it: then only that button reaches it.</summary>
		static bool SentByButton(MonoBehaviour mb, string method)
		{
			return mb.GetComponentsInChildren<UIButtonMessage>(true).Any(m => m.functionName == method && (m.target != null ? m.target : m.gameObject) == mb.gameObject);
		}

		/// <summary>What the user sees of an offered object: its first texts, or where it has none, its sprite's name.</summary>
		static string[] Shown(MonoBehaviour mb)
		{
			string[] texts = Texts(mb.GetComponentsInChildren<MonoBehaviour>()).Take(2).ToArray();
			return texts.Length > 0 ? texts : mb.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).Where(n => !string.IsNullOrEmpty(n)).Take(1).ToArray();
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
