/*
 * Flies a spawned effect from where it stood at start toward the average position of the active
 * units on the side the attack's owner is not on. Elapsed time is in seconds and is compared in
 * milliseconds against nParam[0], the travel time. The effect removes itself once that time has
 * passed.
 */
using UnityEngine;

public class EffectParticleTraceAll : EffectBase
{
	public EffectBase m_CreateParticle;
	Vector3 m_Pos = Vector3.zero;
	Vector3 m_Target = Vector3.zero;

	protected override void OnStart()
	{
		if(m_CreateParticle.GetTransform() != null)
		{
			m_Pos = m_CreateParticle.GetTransform().position;
		}
		
		var ar = m_Ar as BattleAI.AttackResult;
		if(ar.defenders.Count <= 0)
		{
			Destroy(this);
			return;
		}

		AdventurerControll[] Adventurers;
		// Owner indices below heros.Length pick the enemies as targets. Any other index picks the
		// adventurers.
		if(ar.owner < m_BattleWnd.m_CreateBattle.heros.Length)
		{
			Adventurers = m_BattleWnd.m_Enemys;
		}
		else
		{
			Adventurers = m_BattleWnd.m_Adventurers;
		}
		Vector3 pos = Vector3.zero;
		float count = 0;
		for(int i = 0;i < Adventurers.Length;i ++)
		{
			if(!Adventurers[i].gameObject.activeSelf) continue;
			pos += Adventurers[i].gameObject.transform.position;
			count ++;
		}
		// With no active unit, pos stays zero, so the target is just the scaled offset.
		if(count != 0)
		{
			pos /= count;
		}
		m_Target = pos + Vector3.Scale(m_Adventure.ScaleBase,
		                             new Vector3(m_EffectData.nParam[1],m_EffectData.nParam[2],m_EffectData.nParam[3]));
	}
	
	protected override void OnUpdate(float time)
	{
		// nParam[4] is an easing exponent in hundredths, and zero or less means linear. For
		// example, with nParam[0]=500 and nParam[4]=200, at time 0.25 the ratio 0.5 squared puts
		// the effect a quarter of the way.
		float pow = m_EffectData.nParam[4] / 100.0f;
		if(pow <= 0)
		{
			pow = 1;
		}
		if(m_CreateParticle.GetTransform() != null)
		{
			if(time * 1000 < m_EffectData.nParam[0])
			{
				m_CreateParticle.GetTransform().position = Vector3.Lerp(m_Pos,m_Target,Mathf.Pow(time * 1000 / m_EffectData.nParam[0],pow));
			}
			else
			{
				m_CreateParticle.GetTransform().position = m_Target;
			}
		}
		if(time * 1000 >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
