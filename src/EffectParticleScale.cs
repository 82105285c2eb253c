using UnityEngine;

/// <summary>
/// Scales the particle to nParam[1..3] percent of its scale over nParam[0] milliseconds; nParam[4]
/// is the easing exponent in hundredths.
/// </summary>
public class EffectParticleScale : EffectBase
{
	public EffectBase m_CreateParticle;
	Vector3 m_From = Vector3.one;
	Vector3 m_To = Vector3.one;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_From = m_CreateParticle.GetTransform().localScale;
		}
		m_To = Vector3.Scale(m_From, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]) / 100);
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
			m_CreateParticle.GetTransform().localScale = Vector3.Lerp(m_From, m_To, Mathf.Pow(Mathf.Clamp01(time * 1000 / m_EffectData.nParam[0]), pow));
		}
		if (time * 1000 >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
