using UnityEngine;

/// <summary>
/// Turns the particle by the angles nParam[1..3] (degrees) over nParam[0] milliseconds; nParam[4]
/// is the easing exponent in hundredths.
/// </summary>
public class EffectParticleRotate : EffectBase
{
	public EffectBase m_CreateParticle;
	Quaternion m_From = Quaternion.identity;

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_From = m_CreateParticle.GetTransform().rotation;
		}
	}

	protected override void OnUpdate(float time)
	{
		float pow = m_EffectData.nParam[4] / 100.0f;
		if (pow <= 0)
		{
			pow = 1;
		}
		float rate = Mathf.Pow(Mathf.Clamp01(time * 1000 / m_EffectData.nParam[0]), pow);
		if (m_CreateParticle.GetTransform() != null)
		{
			m_CreateParticle.GetTransform().rotation = m_From * Quaternion.Euler(new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]) * rate);
		}
		if (time * 1000 >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
