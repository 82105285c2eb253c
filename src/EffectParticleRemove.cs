using UnityEngine;

/// <summary>
/// Removes the particle that m_CreateParticle made.
/// </summary>
public class EffectParticleRemove : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnStart()
	{
		if (m_CreateParticle != null)
		{
			m_CreateParticle.Interrupt();
		}
		Destroy(this);
	}
}
