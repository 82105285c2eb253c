using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads art by path: from the mounted patch packages first, then from Resources. Missing art is a
/// blank placeholder.
/// </summary>
public class DataLoadManager
{
	SortedList<string, AssetBundle> m_Bundles = new SortedList<string, AssetBundle>();

	public void MountAdd(string name, AssetBundle bundle)
	{
		m_Bundles[name] = bundle;
	}

	public void UnmountAll()
	{
		m_Bundles.Clear();
	}

	Object Load(string path)
	{
		foreach (AssetBundle bundle in m_Bundles.Values)
		{
			Object asset = bundle.Load(path);
			if (asset != null)
				return asset;
		}
		return Resources.Load(path);
	}

	public GameObject LoadObject(string path)
	{
		return Load(path) as GameObject;
	}

	public AudioClip LoadAsAudioClip(string path)
	{
		return Load(path) as AudioClip ?? new AudioClip { name = path };
	}
}
