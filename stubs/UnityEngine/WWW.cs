// Stand-in for Unity's WWW: http(s) through HttpClient in the background, file:// from the file system;
// a coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IYieldWait, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		byte[] m_Bytes;
		string m_Error;
		float m_Progress;
		volatile bool m_Done;
		AssetBundle m_AssetBundle;

		public WWW(string url) : this(url, null) { }

		/// <summary>A download kept in Caching under cacheKey, or answered from there.</summary>
		WWW(string url, string cacheKey)
		{
			if (cacheKey != null)
				lock (Caching.s_Bundles) Caching.s_Bundles.TryGetValue(cacheKey, out m_Bytes);
			if (m_Bytes != null)
			{
				m_Done = true;
				return;
			}
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://"))
						m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath);
					else
						await Download(url);
					if (cacheKey != null && m_Bytes != null)
						lock (Caching.s_Bundles) Caching.s_Bundles[cacheKey] = m_Bytes;
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
				m_Done = true;
			});
		}

		async Task Download(string url)
		{
			using (HttpResponseMessage response = await s_Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
			{
				if (!response.IsSuccessStatusCode)
				{
					m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					return;
				}
				long total = response.Content.Headers.ContentLength ?? 0;
				MemoryStream data = new MemoryStream();
				using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
				{
					byte[] buffer = new byte[81920];
					int read;
					while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
					{
						data.Write(buffer, 0, read);
						if (total > 0) m_Progress = (float)data.Length / total;
					}
				}
				m_Bytes = data.ToArray();
			}
		}

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : null; } }
		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(m_Bytes); } }
		bool IYieldWait.keepWaiting { get { return !m_Done; } }

		/// <summary>The downloaded bytes read as a zip bundle (the same bundle on every read).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && bytes != null) m_AssetBundle = new AssetBundle(m_Bytes);
				return m_AssetBundle;
			}
		}

		public void Dispose() { m_Cancel.Cancel(); }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		/// <summary>Answers from Caching when url and version were downloaded before; the crc is not checked.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
		{
			return new WWW(url, Caching.Key(url, version));
		}
	}
}
