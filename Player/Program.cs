// The host's part of the start, as Unity's player does it: point the engine at the project's Assets folder,
// create the scene's root GameObject carrying GameMainObject, and run frames until Application.Quit()
// or the frame limit given on the command line (0 or none: no limit).
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 0;
			EngineLoop.AssetsPath = FindAssets();
			new GameObject("GameMainObject").AddComponent<GameMainObject>();
			int frames = EngineLoop.Run(maxFrames);
			Console.WriteLine("Ran " + frames + " frames.");
			return 0;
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
