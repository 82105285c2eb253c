/*
 * Eases a spawned effect toward one defender, chosen by m_Index in the attack result's defender
 * list. The target is offset by nParam[1..3] scaled by the adventurer's ScaleBase.
 */
using UnityEngine;

public class EffectParticleTraceLinear : EffectBase
{
	public EffectBase m_CreateParticle;
	public int m_Index;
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
		// m_Index must be a valid index into defenders. A missing controller ends the effect
		// before anything moves.
		var ac = m_BattleWnd.GetControllByIndex(ar.defenders[m_Index]);
		if(ac == null)
		{
			Destroy(this);
			return;
		}
		m_Target = ac.transform.position + Vector3.Scale(m_Adventure.ScaleBase,
		                                                 new Vector3(m_EffectData.nParam[1],m_EffectData.nParam[2],m_EffectData.nParam[3]));
	}
	
	protected override void OnUpdate(float time)
	{
		float pow = m_EffectData.nParam[4] / 100.0f;
		if(pow <= 0)
		{
			pow = 1;
		}
		if(m_CreateParticle.GetTransform() != null)
		{
			// Progress is elapsed milliseconds over nParam[0], raised to nParam[4]/100. After the
			// time runs out, the effect is snapped exactly onto the target.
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
