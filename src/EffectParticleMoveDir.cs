using UnityEngine;

/// <summary>
/// Moves the particle by the offset nParam[1..3], turned with the caster's ScaleBase, over nParam[0]
/// milliseconds; nParam[4] is the easing exponent in hundredths.
/// </summary>
public class EffectParticleMoveDir : EffectBase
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
		m_Target = m_Pos + Vector3.Scale(m_Adventure.ScaleBase,
		                                 new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
	}

	protected override void OnUpdate(float time)
	{
		float pow = m_EffectData.nParam[4] / 100.0f;
		if (pow <= 0)
		{
			pow = 1;
		}
		if (m_CreateParticle.GetTransform() != null)
		{
			m_CreateParticle.GetTransform().position = Vector3.Lerp(m_Pos, m_Target, Mathf.Pow(Mathf.Clamp01(time * 1000 / m_EffectData.nParam[0]), pow));
		}
		if (time * 1000 >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
