// Stand-in for NGUI's NGUITools (with this game's PlayMusic): sounds and music go to two audio sources on one object
// and are held there; layers, activation and the search up the parents work as in NGUI.
using UnityEngine;

public static class NGUITools
{
	static GameObject s_Audio;
	static AudioSource s_Sound, s_Music;

	static AudioSource Source(ref AudioSource source)
	{
		if (s_Audio == null) s_Audio = new GameObject("NGUI Audio");
		if (source == null) source = s_Audio.AddComponent<AudioSource>();
		return source;
	}

	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		AudioSource source = Source(ref s_Sound);
		source.clip = clip;
		source.Play();
		return source;
	}

	/// <summary>The game's addition: plays clip as the background music, in a loop, in place of the one playing; null stops it.</summary>
	public static void PlayMusic(AudioClip clip)
	{
		AudioSource music = Source(ref s_Music);
		music.Stop();
		music.clip = clip;
		music.loop = true;
		if (clip != null) music.Play();
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}
}
