// Stand-in for Unity's Caching: the bundles WWW.LoadFromCacheOrDownload fetched in this run, by URL and version.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Caching
	{
		internal static readonly Dictionary<string, byte[]> s_Bundles = new Dictionary<string, byte[]>();

		internal static string Key(string url, int version) { return version + " " + url; }

		public static bool IsVersionCached(string url, int version)
		{
			lock (s_Bundles) return s_Bundles.ContainsKey(Key(url, version));
		}
	}
}
