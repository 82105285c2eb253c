using UnityEngine;

/// <summary>
/// Throws the particle in an arc nParam[4] high onto the first defender, plus the offset
/// nParam[1..3] turned with the caster's ScaleBase, over nParam[0] milliseconds.
/// </summary>
public class EffectParticleParabola : EffectBase
{
	public EffectBase m_CreateParticle;
	Vector3 m_Pos = Vector3.zero;
	Vector3 m_Target = Vector3.zero;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_Pos = m_CreateParticle.GetTransform().position;
		}

		var ar = m_Ar as BattleAI.AttackResult;
		if (ar.defenders.Count <= 0 || m_BattleWnd.GetControllByIndex(ar.defenders[0]) == null)
		{
			Destroy(this);
			return;
		}
		m_Target = m_BattleWnd.GetControllByIndex(ar.defenders[0]).transform.position + Vector3.Scale(m_Adventure.ScaleBase,
		                                 new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
	}

	protected override void OnUpdate(float time)
	{
		float rate = Mathf.Clamp01(time * 1000 / m_EffectData.nParam[0]);
		if (m_CreateParticle.GetTransform() != null)
		{
			// The sine adds the height on top of the straight line: 0 at both ends, nParam[4] halfway.
			m_CreateParticle.GetTransform().position = Vector3.Lerp(m_Pos, m_Target, rate) + Vector3.up * Mathf.Sin(rate * Mathf.PI) * m_EffectData.nParam[4];
		}
		if (time * 1000 >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
