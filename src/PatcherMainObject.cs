/*
 * Runs the patch stage before play: Awake loads local XML tables, prepares the status label and
 * starts music. Start then fetches a version list from the HTTP server, records the protocol
 * version and maintenance flag, and loads every listed asset bundle from cache or network,
 * mounting each one that finishes without error. In patch mode the bundle keyed "_setting" is
 * split into XML readers that a worker thread parses. PatcherAniStart rotates a random hero
 * portrait, voice and intro text meanwhile. m_UpdateSucess turns true only after all bundles are
 * done and that thread has ended.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using TELRELIN;


public class PatcherMainObject : MonoBehaviour
{
	public UILabel m_UpdateStateText;
	string m_UpdateStateFormat;

	public bool m_UpdateSucess;

	public string m_ProtocolVersion;

	public int m_nIsMaintain; // 是否需要停機維修, 0-None, 1-Show正在維修中, 2-Show維修時間, 3-Quit
	public ulong m_uTotalCRC;

	public SDWalk m_SDWalk;
	public UILabel m_HeroIntroduction;
	public UISprite m_HeroHead;
	public UISprite m_HeroShadow;

	public GameObject m_Ani;

	public Thread m_LoadSettingThread;

	IEnumerator Start()
	{
		WWW version;

		do
		{
			// The list is requested again, with the current tick count appended so each URL
			// differs, until a request finishes without error; nothing else runs before that.
			version = new WWW(GData.HttpServerURL + "version.txt?t=" + DateTime.Now.Ticks);
			yield return version;
		}
		while (!string.IsNullOrEmpty(version.error));

		
		StartCoroutine( PatcherAniStart() );

		int totalDownloadSize = 0;
		HashSet<AssetBundleInfo> cached = new HashSet<AssetBundleInfo>();
		SortedList<string, AssetBundleInfo> abInfos = new SortedList<string, AssetBundleInfo>();
		// Lines with one or two tab-separated fields set the protocol version and maintenance
		// flag, e.g. "A1B\t2" gives "a1b" and 2, and the last such line wins; every other line,
		// empty ones included, goes to AssetBundleInfo.Parse and is kept only if it returns
		// non-null.
		string[] lines = version.text.Split("\r\n".ToCharArray());
		foreach (var line in lines)
		{
			string[] entries = line.Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			AssetBundleInfo abInfo = null;

			if (entries.Length == 2)
			{
				m_ProtocolVersion = entries[0].ToLower();
				m_nIsMaintain = int.Parse(entries[1]);
			}
			else if (entries.Length == 1)
			{
				m_ProtocolVersion = entries[0].ToLower();
				m_nIsMaintain = 0; //預設不須維護
			}
			else 
			{
				if( ( abInfo = AssetBundleInfo.Parse(entries) ) != null ) 
				{
					// The settings bundle is stored under the key "_setting", which later code
					// checks to pass its CRC to the cache loader and to route it into table
					// parsing; SortedList.Add throws on a duplicate key.
					abInfos.Add(abInfo.Filename == "setting" ? "_setting" : abInfo.Filename, abInfo);
					m_uTotalCRC += abInfo.CRC;
				}
			}
			if (abInfo == null)
				continue;

			// Bundles already cached at this version start loading now and add nothing to the
			// download total; the rest add their size and wait for the launch loop below.
			if (Caching.IsVersionCached(GData.HttpServerURL + abInfo.Filename + "?crc=" + abInfo.CRC, abInfo.VersionNum))
			{
				cached.Add(abInfo);
				abInfo.Link = WWW.LoadFromCacheOrDownload(GData.HttpServerURL + abInfo.Filename + "?crc=" + abInfo.CRC, abInfo.VersionNum, abInfo.Filename == "setting" ? abInfo.CRC : 0U );

			}
			else
			{
				totalDownloadSize += abInfo.Size;
			}
		}
		
		
		m_UpdateStateText.gameObject.SetActive(true);
		
		showDownloadProgress(0, totalDownloadSize);
		int currentDownloadSize = 0;
		
		// All mounted bundles are dropped before the new set is mounted one by one as requests
		// finish.
		GData.dataLoadManager.UnmountAll();
		
		float nNextCheckTime = 0.0f;
		
		// Each frame measures in-flight progress, restarts stalled or failed requests, mounts and
		// removes finished bundles, then starts new ones; the loop ends once every entry has been
		// removed.
		while (abInfos.Count > 0)
		{
			int downloadingSize = 0;
			int downloadingCount = 0;
			for (int i = 0; i < abInfos.Count; ++i)
			{
				if (abInfos.Values[i].Link == null)
					continue;

				if (!abInfos.Values[i].Link.isDone && !cached.Contains(abInfos.Values[i]) )
				{
					// Progress becomes bytes by scaling the bundle size, e.g. 0.5 of a
					// 2,000,000-byte bundle adds 1,000,000.
					downloadingSize += (int)(abInfos.Values[i].Link.progress * abInfos.Values[i].Size);
					downloadingCount++;
				}

				// A request older than 30 seconds is checked at most once per 20-second window
				// shared by all bundles: unchanged progress since the last saved value restarts it
				// with a new start time, otherwise the progress is saved and the window moves
				// forward.
				if (!abInfos.Values[i].Link.isDone && Time.realtimeSinceStartup - abInfos.Values[i].fStartTime >= 30.0f && !abInfos.Values[i].Link.isDone && Time.realtimeSinceStartup  >= nNextCheckTime )
				{
					if (abInfos.Values[i].fTmpProgress == abInfos.Values[i].Link.progress)
					{
						Debug.Log(abInfos.Values[i].fTmpProgress +" = "+ abInfos.Values[i].Link.progress);
						Debug.Log("[" + abInfos.Values[i].Filename + "] downland timeout and no progress, reload.");


						abInfos.Values[i].Link.Dispose();

						abInfos.Values[i].fStartTime = Time.realtimeSinceStartup;
						abInfos.Values[i].Link = WWW.LoadFromCacheOrDownload(GData.HttpServerURL + abInfos.Values[i].Filename + "?crc=" + abInfos.Values[i].CRC, abInfos.Values[i].VersionNum, abInfos.Keys[i] == "_setting" ? abInfos.Values[i].CRC : 0U );


						continue;

					}else{
						Debug.Log(abInfos.Values[i].Filename + " downland over 30s, check progress.");
						nNextCheckTime = Time.realtimeSinceStartup + 20.0f;
						abInfos.Values[i].fTmpProgress = abInfos.Values[i].Link.progress;
					}

				}


				if (!abInfos.Values[i].Link.isDone)
					continue;

				// A failed request is disposed and started again, so a bundle stays in the list
				// until it loads without error.
				if (!string.IsNullOrEmpty(abInfos.Values[i].Link.error))
				{
					Debug.Log(abInfos.Values[i].Filename +" "+ abInfos.Values[i].Link.error);
					
					abInfos.Values[i].Link.Dispose();
					abInfos.Values[i].fStartTime = Time.realtimeSinceStartup;
					abInfos.Values[i].Link = WWW.LoadFromCacheOrDownload(GData.HttpServerURL + abInfos.Values[i].Filename + "?crc=" + abInfos.Values[i].CRC, abInfos.Values[i].VersionNum, abInfos.Keys[i] == "_setting" ? abInfos.Values[i].CRC : 0U );
					continue;
				}else
				{
					
					// In any setting type other than Patch the settings bundle is removed without
					// being mounted or parsed; in Patch mode each TextAsset becomes a reader keyed
					// by asset name, with XmlResolver null so external resources are not resolved.
					if( abInfos.Keys[i] != "_setting" )
						GData.dataLoadManager.MountAdd(abInfos.Values[i].Filename, abInfos.Values[i].Link.assetBundle);
					else if (GData.g_SettingType == GData.SettingType.Patch	) {
							// 处理表
							SortedList<string, XmlTextReader> xmls = new SortedList <string, XmlTextReader>();
							UnityEngine.Object[] objs = abInfos.Values[i].Link.assetBundle.LoadAll ();	
							for (int j = 0; j < objs.Length; j++)
							{	
								if (objs[j] is TextAsset)
								{
									xmls.Add(objs[j].name, new XmlTextReader(new StringReader((objs[j] as TextAsset).text)) { XmlResolver = null });
								}
							}
							abInfos.Values[i].Link.assetBundle.Unload(false);
							GData.dataLoadManager.MountAdd(abInfos.Values[i].Filename, abInfos.Values[i].Link.assetBundle);
							m_LoadSettingThread = new Thread(LoadDataTheard1);
							m_LoadSettingThread.Name = "LoadDataTheard1";
							m_LoadSettingThread.Start(xmls);

					}
					Debug.Log("abInfos.Values["+i+"] "+abInfos.Values[i].Filename +" progress = "+ abInfos.Values[i].Link.progress );

					// Only uncached bundles count toward currentDownloadSize, matching how
					// totalDownloadSize was summed.
					if(!cached.Contains(abInfos.Values[i]))
					{
						currentDownloadSize += abInfos.Values[i].Size;
					}


					
					// Decrementing i after the removal keeps the loop from skipping the entry that
					// shifts into slot i.
					abInfos.RemoveAt(i--);
				}
			}
			
			// downloadingCount counted only unfinished uncached requests, so cached links do not
			// use up the eight slots.
			for (int i = 0; i < abInfos.Count && downloadingCount < 8; ++i)
			{
				if (abInfos.Values[i].Link != null)
					continue;
				
				abInfos.Values[i].fStartTime = Time.realtimeSinceStartup;
				abInfos.Values[i].Link = WWW.LoadFromCacheOrDownload(GData.HttpServerURL + abInfos.Values[i].Filename + "?crc=" + abInfos.Values[i].CRC, abInfos.Values[i].VersionNum , abInfos.Keys[i] == "_setting" ? abInfos.Values[i].CRC : 0U );
				downloadingCount++;
			}
			
			showDownloadProgress(currentDownloadSize + downloadingSize, totalDownloadSize);
			
			yield return null;
			
		}

		//添加数据表的解析。
		while (m_LoadSettingThread != null && m_LoadSettingThread.Name == "LoadDataTheard1" && m_LoadSettingThread.IsAlive)
		{
			yield return null; //等待结果
		}
		m_UpdateSucess = true;

		
		yield return null;
	}

	/// <summary>
	/// Runs on a worker thread with the reader list from Start; the callback gives LoadDataFromXML1
	/// the reader for a table name, or null for "set", "drawcard" and names the bundle lacks.
	/// </summary>
	void LoadDataTheard1(object obj)
	{

		SortedList <string, XmlTextReader > xmls = obj as SortedList <string, XmlTextReader> ;
		// 解析设置
		TELRELIN.GameData._GAMEDATA_.LoadDataFromXML1(name =>
		                                     {
		if (name == "set" || name == "drawcard")
			return null;
		
		XmlTextReader asset = null;
		if( xmls.TryGetValue(name, out asset))
		{
			return asset;
		}
		return null;
		
		
		});
	}

	void showDownloadProgress(int current, int total)
	{
		// Integer division truncates to whole mebibytes, e.g. 3,500,000 bytes shows 3; the format
		// comes from Awake and takes current then total.
		m_UpdateStateText.text = string.Format(m_UpdateStateFormat, current / (1024*1024), total / (1024*1024) );
	}


	public IEnumerator PatcherAniStart()
	{
		string path = "Data/aloaduse/";
		string[] pAtlas = new string[] { "apatchmon001", "apatchmon002", "apatchmon003", "apatchmon004" };
		int[]	nSprite = new int[]		{ 1001,	1002,	1003,	1004,	1005,	1006,	1007,	1017,	1023,	1032	};
		int[]	nSets = new int[]	{ 0,	0,	0,	0,	1,	1,	1,	2,	2,	3	 };
		
		// A tick is 100 nanoseconds, so adding 100,000,000 schedules the next change ten seconds
		// later; the first change happens on the first frame.
		long lChangeTime = DateTime.Now.Ticks;

		while (true)
		{
			if( lChangeTime <= DateTime.Now.Ticks )
			{
				lChangeTime = DateTime.Now.Ticks + 100000000L;
				// The index picks a sprite number and, through nSets, the atlas holding it, e.g.
				// index 7 gives sprite 1017 in "apatchmon003".
				int num = Utility.GetRandomInt(0, 9);
				string pFinalPath = path + pAtlas[nSets[num]];
				
				if ( m_HeroHead != null && m_HeroShadow != null)
				{
					m_HeroHead.atlas = GData.dataLoadManager.LoadObject( pFinalPath ).GetComponent<UIAtlas>();
					m_HeroHead.spriteName = nSprite[num].ToString() + "head";
					m_HeroHead.MakePixelPerfect();
					
					m_HeroShadow.atlas = m_HeroHead.atlas;
					m_HeroShadow.spriteName = m_HeroHead.spriteName;
					m_HeroShadow.MakePixelPerfect();

					string VoicePath = "Data/aloaduse/voice/" + nSprite[num].ToString() + "_hello01";
					AudioClip clip = GData.dataLoadManager.LoadAsAudioClip(VoicePath);
					if (clip != null)
						NGUITools.PlaySound(clip);
					
				}
				if (m_SDWalk != null)
				{
					m_SDWalk.enabled = true;
					m_SDWalk.gameObject.SetActive(true);
					m_SDWalk.SetData(pFinalPath, nSprite[num].ToString());
				}


				// The intro text is looked up by the same sprite number, using the JP string for
				// that font type and the TW string otherwise.
				if (GData.g_FontType == GData.FontType.JP)
					m_HeroIntroduction.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._LOADPATCHSTRING>.GetData((uint)nSprite[num]).pString;
				else
					m_HeroIntroduction.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._LOADPATCHSTRING>.GetData((uint)nSprite[num]).pStringTW;
				
				if (m_Ani != null && !m_Ani.activeSelf) {
					m_Ani.SetActive(true);
				}

			}

			yield return null;
		}
	}


	/// <summary>
	/// Supplies readers from Resources for Awake's local table load, skipping "set" and "drawcard"
	/// and returning null when no asset exists.
	/// </summary>
	XmlTextReader XmlReaderFunc(string name)
	{
		if (name == "set" || name == "drawcard")
			return null;
		
		TextAsset asset = Resources.Load("Data/aloaduse/" + name) as TextAsset;
		if (asset != null)
			return new XmlTextReader(new StringReader(asset.text));
		
		return null;
	}

	void Awake()
	{

		Utility.Initialize();
		TELRELIN.GameData._GAMEDATA_.LoadDataFromXML3(XmlReaderFunc);



		Resources.UnloadUnusedAssets();

		// Table entry 1 becomes the format used by showDownloadProgress, shown with empty
		// arguments until downloads begin; Unity runs Awake before Start, so the format is ready
		// in time.
		m_UpdateStateText.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._LOADPATCHSTRING>.GetData(1u).pString;
		m_UpdateStateFormat = m_UpdateStateText.text;
		m_UpdateStateText.text = string.Format(m_UpdateStateFormat, string.Empty, string.Empty);
		m_UpdateStateText.m_nStringID = 0;
		m_UpdateSucess = false;


		// This default is the hex form of Version1's ID plus one, overwritten by any one- or
		// two-field line in the version list.
		m_ProtocolVersion = ((uint)TELRELIN.Network.ProtocolID.Version1 + 1).ToString("x");
		m_uTotalCRC = 0;


		// Play BGM
		if (PlayerPrefs.GetInt("SystemMusic", 1) != 0)
		{
			// Music plays unless the SystemMusic preference is stored as 0; a missing key counts
			// as on.
			NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/RGZ_GRD_Comical"));
		}

	}
		
	 
	bool QuitGame()
	{
		Application.Quit();
		return true;
	}
}
