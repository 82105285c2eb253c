using UnityEngine;

/// <summary>
/// Plays the sound named by pParam once and removes itself.
/// </summary>
public class EffectSound : EffectBase
{
	protected override void OnStart()
	{
		AudioClip clip = GData.dataLoadManager.LoadAsAudioClip(m_EffectData.pParam);
		if (clip != null)
		{
			NGUITools.PlaySound(clip);
		}
		Destroy(this);
	}
}
