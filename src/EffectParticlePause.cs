using UnityEngine;

/// <summary>
/// Stops the particle's emitters for nParam[0] milliseconds, then lets them emit again.
/// </summary>
public class EffectParticlePause : EffectBase
{
	public EffectBase m_CreateParticle;

	protected override void OnStart()
	{
		SetEmit(false);
	}

	protected override void OnUpdate(float time)
	{
		if (time * 1000 >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}

	void OnDestroy()
	{
		SetEmit(true);
	}

	void SetEmit(bool emit)
	{
		// The arrays stay null until the particle itself has started.
		if (m_CreateParticle == null || m_CreateParticle.GetTransform() == null)
		{
			return;
		}
		foreach (ParticleSystem ps in m_CreateParticle.GetParticleSystems())
		{
			ps.enableEmission = emit;
		}
		foreach (ParticleEmitter pe in m_CreateParticle.GetParticleEmitters())
		{
			pe.emit = emit;
		}
	}
}
