/*
 * Plays the adventurer's cast animation once, or its attack animation when no cast frames exist,
 * then returns the unit to idle and removes itself.
 */
using UnityEngine;

public class EffectCast : EffectBase
{
	protected override void OnStart()
	{
		m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "cast";
		if ( m_Adventure.m_Animation.frames <= 0 )
		{
			m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "atk";
		}

		m_Adventure.m_Animation.loop = false;
		// A zero nParam[1] falls back to 9 frames per second.
		m_Adventure.m_Animation.framesPerSecond = (m_EffectData.nParam[1] == 0) ? 9 : m_EffectData.nParam[1];

		m_Adventure.m_Animation.enabled = true;

		if (m_EffectData.nParam[2] > 0 || m_EffectData.nParam[3] > 0)
		{
			// nParam[2] and nParam[3] are 1-based first and last frames, with 0 meaning the clip
			// start or end; 3 and 0 on a 10-frame clip plays frames 2 to 9.
			m_Adventure.m_Animation.Cut(m_EffectData.nParam[2] > 0 ? m_EffectData.nParam[2] - 1 : 0, m_EffectData.nParam[3] > 0 ? m_EffectData.nParam[3] - 1 : m_Adventure.m_Animation.frames - 1);
		}

		// Older, already-started attack and cast effects are removed so they no longer drive the
		// same animation.
		foreach (EffectAttack atk in GetComponents<EffectAttack>())
		{
			if (atk != this && atk.m_bStarted) Destroy(atk);
		}

		foreach (EffectCast cast in GetComponents<EffectCast>())
		{
			if (cast != this && cast.m_bStarted) Destroy(cast);
		}
	}
	protected override void OnUpdate(float time)
	{
		// Waits while a clip with frames is still playing, then until time*1000 reaches nParam[0].
		if (m_Adventure.m_Animation.frames > 0 && m_Adventure.m_Animation.enabled) return;
		if (time * 1000 < m_EffectData.nParam[0]) return;
		
		m_Adventure.Idle();
		Destroy(this);
	}
}
