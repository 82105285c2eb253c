/*
 * Plays the adventurer's attack animation once and returns it to idle after nParam[0]
 * milliseconds; nParam[1] sets frames per second (0 means 9), and nParam[2]/nParam[3] are 1-based
 * first and last frames.
 */
using UnityEngine;

public class EffectAttack : EffectBase
{
	protected override void OnStart ()
	{
		m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "atk";
		m_Adventure.m_Animation.loop = false;
		m_Adventure.m_Animation.framesPerSecond = m_EffectData.nParam[1] == 0 ? 9 : m_EffectData.nParam[1];
		m_Adventure.m_Animation.enabled = true;
		if (0 < m_EffectData.nParam[2] || 0 < m_EffectData.nParam[3])
			m_Adventure.m_Animation.Cut(0 < m_EffectData.nParam[2] ? m_EffectData.nParam[2] - 1 : 0, 0 < m_EffectData.nParam[3] ? m_EffectData.nParam[3] - 1 : m_Adventure.m_Animation.frames - 1);
		// Destroys other started attack or cast effects on the same object, so only this one
		// drives the animation.
		foreach (EffectAttack i in GetComponents<EffectAttack>())
			if (i != this && i.m_bStarted)
				Destroy(i);
		foreach (EffectCast i in GetComponents<EffectCast>())
			if (i != this && i.m_bStarted)
				Destroy(i);
	}

	protected override void OnUpdate (float time)
	{
		if (time * 1000 < m_EffectData.nParam[0])
			return;
		m_Adventure.Idle();
		Destroy(this);
	}
}
