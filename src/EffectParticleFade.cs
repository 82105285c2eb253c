using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fades the particle's materials from their alpha to nParam[1] percent over nParam[0]
/// milliseconds; nParam[4] is the easing exponent in hundredths.
/// </summary>
public class EffectParticleFade : EffectBase
{
	public EffectBase m_CreateParticle;
	List<Material> m_Materials = new List<Material>();
	List<float> m_Alphas = new List<float>();

	protected override void OnStart()
	{
		if (m_CreateParticle.GetTransform() != null)
		{
			m_Materials = m_CreateParticle.GetMaterials();
			foreach (Material mat in m_Materials)
			{
				m_Alphas.Add(mat.color.a);
			}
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
		for (int i = 0; i < m_Materials.Count; i++)
		{
			Color c = m_Materials[i].color;
			c.a = Mathf.Lerp(m_Alphas[i], m_EffectData.nParam[1] / 100.0f, rate);
			m_Materials[i].color = c;
		}
		if (time * 1000 >= m_EffectData.nParam[0])
		{
			Destroy(this);
		}
	}
}
