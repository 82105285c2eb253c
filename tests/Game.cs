using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, as Unity's is: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELRELIN.Tests
{
	/// <summary>Starts the game as the player does: the scene's GameMainObject on a fresh frame loop.</summary>
	public static class Game
	{
		public static GameMainObject Start()
		{
			EngineLoop.Reset();
			EngineLoop.AssetsPath = AssetsPath();
			return new GameObject("GameMainObject").AddComponent<GameMainObject>();
		}

		internal static string AssetsPath([CallerFilePath] string here = "")
		{
			return Path.Combine(Path.GetDirectoryName(here), "..", "Assets");
		}
	}
}
