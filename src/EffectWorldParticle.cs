/*
 * Instantiates the prefab named by pParam under the battle main screen at the nParam[1..3] offset
 * scaled by ScaleBase, and adds a ParticleScaler to each particle system and legacy emitter inside
 * it. Other effects reach the spawned object through GetTransform, the particle getters and
 * GetMaterials.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectWorldParticle : EffectBase
{
	protected GameObject m_GO = null;
	protected ParticleSystem[] m_ParticleSystems;
	protected ParticleEmitter[] m_ParticleEmitters;
	protected List<Material> m_Materials;

	public override Transform GetTransform(){return m_GO == null ? null : m_GO.transform;}
	public override ParticleSystem[] GetParticleSystems(){return m_ParticleSystems;}
	public override ParticleEmitter[] GetParticleEmitters(){return m_ParticleEmitters;}
	public override List<Material> GetMaterials()
	{
		// Materials are gathered on the first call and cached, so OnStart must already have filled
		// both arrays. Later calls return the same list.
		if(m_Materials == null)
		{
			m_Materials = new List<Material>();
			foreach(var a in m_ParticleSystems)
			{
				m_Materials.AddRange(a.renderer.sharedMaterials);
			}
			foreach(var a in m_ParticleEmitters)
			{
				m_Materials.AddRange(a.GetComponent<ParticleRenderer>().sharedMaterials);
			}
		}
		return m_Materials;
	}

	/// <summary>
	/// A positive nParam[0] mirrors the effect: the spawned object takes ScaleBase as its scale
	/// instead of one.
	/// </summary>
	public override bool IsMirror() {return m_EffectData.nParam[0] > 0;}

	protected override void OnStart()
	{
		m_GO = GData.dataLoadManager.LoadObject(m_EffectData.pParam);
		if(m_GO == null)
		{
			Destroy(this);
			return;
		}

		// The loaded object is only a template, so m_GO is replaced with the live copy.
		m_GO = Instantiate(m_GO) as GameObject;
		m_GO.transform.localScale = IsMirror() ? m_Adventure.ScaleBase : Vector3.one;
		NGUITools.SetLayer(m_GO, LayerMask.NameToLayer("Battle"));
		m_GO.SetActive(true);

		m_ParticleSystems = m_GO.GetComponentsInChildren<ParticleSystem>();
		foreach(var a in m_ParticleSystems)
		{
			a.gameObject.AddComponent<ParticleScaler>();
		}

		m_ParticleEmitters = m_GO.GetComponentsInChildren<ParticleEmitter>();
		foreach(var a in m_ParticleEmitters)
		{
			a.gameObject.AddComponent<ParticleScaler>();
		}

		// The position is set after parenting, so the offset is relative to the battle screen.
		m_GO.transform.parent = m_BattleWnd.m_BattleMainScreen;
		m_GO.transform.localPosition = Vector3.Scale(m_Adventure.ScaleBase,
		                                        new Vector3(m_EffectData.nParam[1],m_EffectData.nParam[2],m_EffectData.nParam[3]));
	}
	
	protected override void OnUpdate(float time)
	{
		// If the spawned object is destroyed elsewhere, Unity's null comparison turns true and
		// this effect removes itself.
		if(m_GO == null)
		{
			Destroy(this);
		}
	}
}
