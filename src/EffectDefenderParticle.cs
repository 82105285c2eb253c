/*
 * Spawns a particle prefab named by pParam at an offset from a unit, under the battle screen. It
 * exposes the spawned transform, particle components and materials through the EffectBase
 * overrides, and the effect lives until the spawned object is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectDefenderParticle : EffectBase
{
	protected GameObject m_GO;
	protected ParticleSystem[] m_ParticleSystems;
	protected ParticleEmitter[] m_ParticleEmitters;
	protected List<Material> m_Materials;

	public override Transform GetTransform()
	{ 
		return m_GO == null ? null : m_GO.transform; 
	}
	public override ParticleSystem[] GetParticleSystems() { return m_ParticleSystems; }
	public override ParticleEmitter[] GetParticleEmitters() { return m_ParticleEmitters; }

	/// <summary>
	/// Built on the first call from the shared materials of every collected particle system and
	/// emitter renderer, then cached, so later calls return the same list.
	/// </summary>
	public override List<Material> GetMaterials()
	{
		if (m_Materials == null)
		{
			m_Materials = new List<Material>();
			foreach (ParticleSystem ps in m_ParticleSystems)
			{
				m_Materials.AddRange(ps.renderer.sharedMaterials);
			}
			foreach (ParticleEmitter pe in m_ParticleEmitters)
			{
				m_Materials.AddRange(pe.GetComponent<ParticleRenderer >().sharedMaterials);
			}
		}
		return m_Materials; 
	}

	/// <summary>
	/// A positive nParam[0] gives the spawned object the unit's ScaleBase instead of unit scale.
	/// </summary>
	public override bool IsMirror() { return m_EffectData.nParam[0] > 0; }

    protected override void OnStart()
    {
        if (m_EffectData.nParam[4] != 0 && GetComponent<EffectHurt>() == null && GetComponent<EffectDead>() == null)
        {
            EffectBuff buff = GetComponent<EffectBuff>();
            if (buff == null || !buff.m_AttackResults.Contains(m_Ar))
            {
                Destroy(this);
                return;
            }
        }
        // Holds the loaded prefab until the Instantiate below replaces it with the live copy.
        m_GO = GData.dataLoadManager.LoadObject(m_EffectData.pParam);
        if (m_GO == null)
        {
            Destroy(this);
            return;
        }
        m_GO = (GameObject)Instantiate(m_GO);
        m_GO.transform.localScale = IsMirror() ? m_Adventure.ScaleBase : Vector3.one;
        NGUITools.SetLayer(m_GO, LayerMask.NameToLayer("Battle"));
        m_GO.SetActive(true);
        m_ParticleSystems = m_GO.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in m_ParticleSystems)
        {
            ps.gameObject.AddComponent<ParticleScaler>();
        }
        m_ParticleEmitters = m_GO.GetComponentsInChildren<ParticleEmitter>();
        foreach (ParticleEmitter pe in m_ParticleEmitters)
        {
            pe.gameObject.AddComponent<ParticleScaler>();
        }

        m_GO.transform.parent = m_BattleWnd.m_BattleMainScreen;
        // The offset in nParam[1..3] is multiplied per axis by ScaleBase, as in
        // EffectDefenderMove.
        m_GO.transform.position = m_Adventure.transform.position + Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
    }

    protected override void OnUpdate(float time)
    {
		// Nothing here destroys the spawned object; once it is destroyed elsewhere, Unity's null
		// check turns true and the effect ends.
		if (m_GO == null)
		{
			Destroy(this);
		}
    }
}
