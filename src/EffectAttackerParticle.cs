/*
 * Spawns a particle object for an attacking adventurer once the effect's delay elapses, and can be
 * limited to attacks that actually reached a defender. OnStart runs once, called by the base
 * class. It loads and instantiates the object, attaches a ParticleScaler to each particle object,
 * and places the copy under the battle screen at an offset from the attacker. That copy then backs
 * the transform, particle and material getters. The component removes itself when the copy is gone
 * or when Interrupt is called.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using static BattleAI;

public class EffectAttackerParticle : EffectBase
{
	protected GameObject			    m_GO;
	protected ParticleSystem[]          m_ParticleSystems;
	protected ParticleEmitter[]         m_ParticleEmitters;
	/// <summary>
	/// Built by GetMaterials on its first call and reused afterwards; system materials come first,
	/// then emitter materials.
	/// </summary>
	protected List<Material>            m_Materials;
	
	///////////////////////////////////////////////////////////////////////////////
	public override Transform GetTransform()
	{
		return m_GO != null ? m_GO.transform : null;
	}
	
	///////////////////////////////////////////////////////////////////////////////
	public override ParticleSystem[] GetParticleSystems()
	{
	    return m_ParticleSystems;
	}

    ///////////////////////////////////////////////////////////////////////////////
    public override ParticleEmitter[] GetParticleEmitters()
	{
	    return m_ParticleEmitters;
	}

    ///////////////////////////////////////////////////////////////////////////////
	public override List<Material> GetMaterials()
	{
		if( m_Materials == null ) {
			m_Materials = new List<Material>();
			
			foreach( ParticleSystem ps in m_ParticleSystems ) {
				m_Materials.AddRange( ps.renderer.sharedMaterials );
			}
			foreach( ParticleEmitter pe in m_ParticleEmitters ) {
				// Legacy emitters draw through a separate ParticleRenderer on the same object, so
				// their materials are read from that component.
				m_Materials.AddRange( pe.GetComponent<ParticleRenderer>().sharedMaterials );
			}
		}
		
		return m_Materials;
	}
	
	///////////////////////////////////////////////////////////////////////////////
	public override bool IsMirror()
	{
		// A zero or negative nParam[0] means unmirrored, which gives the spawned object unit scale
		// in OnStart.
		return m_EffectData.nParam[0] > 0;
	}

    ///////////////////////////////////////////////////////////////////////////////
    protected override void OnStart()
	{
        // Only show when attack hit
        if( m_EffectData.nParam[4] != 0 ) {
		    bool bShow = false;
		    // The effect shows if any defender that still resolves to a controller carries an
		    // EffectBuff listing this result, or has an EffectHurt or EffectDead component.
		    // Otherwise the component removes itself before loading anything.
		    foreach( int index in (m_Ar as AttackResult).defenders ) {
                AdventurerControll be = m_BattleWnd.GetControllByIndex(index);
                if( be == null ) {
                    continue;
                }

			    EffectBuff buff = be.GetComponent<EffectBuff>();
                if (buff != null && buff.m_AttackResults.Contains(m_Ar))
                {
                    bShow = true;
                    break;
                }

                EffectHurt hurt = be.GetComponent<EffectHurt>();
                EffectDead dead = be.GetComponent<EffectDead>();

                if (hurt == null && dead == null)
                {
                    continue;
                }

                bShow = true;
                break;
		    }

		    if( !bShow ) {
			    Destroy(this);
			    return;
		    }
        }
	
        // Instantiate game object
        m_GO = GData.dataLoadManager.LoadObject(m_EffectData.pParam);
		if( m_GO == null ) {
			Destroy(this);
			return;
		}
		
		// The loaded object serves as a template, so m_GO is replaced by its instance, and later
		// moves and Destroy calls act on the copy.
		m_GO = Object.Instantiate(m_GO) as GameObject;
		m_GO.transform.localScale = IsMirror() ? m_Adventure.ScaleBase : Vector3.one;
		NGUITools.SetLayer(m_GO, LayerMask.NameToLayer("Battle"));
		m_GO.SetActive(true);
		
		m_ParticleSystems = m_GO.GetComponentsInChildren<ParticleSystem>();
		foreach (var ps in m_ParticleSystems)
		{
		    ps.gameObject.AddComponent<ParticleScaler>();
		}
		
		m_ParticleEmitters = m_GO.GetComponentsInChildren<ParticleEmitter>();
		foreach (var pe in m_ParticleEmitters)
		{
		    pe.gameObject.AddComponent<ParticleScaler>();
		}
		
		m_GO.transform.parent = m_BattleWnd.m_BattleMainScreen;
		// World position is the attacker's position plus nParam[1..3], scaled per axis by
		// ScaleBase; for example, ScaleBase (-1,1,1) with offsets (2,3,0) gives the attacker's
		// position + (-2,3,0).
		m_GO.transform.position = m_Adventure.transform.position + Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));
	}
	
	///////////////////////////////////////////////////////////////////////////////
	protected override void OnUpdate(float time)
	{
		// Once the spawned object is gone, the component has nothing left to drive.
		if( m_GO == null ) {
			Destroy(this);
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////
	public override void Interrupt()
	{
		// An effect still waiting on its delay is removed as well, so it never spawns its object.
		if( m_GO != null ) {
			Destroy( m_GO );
		}
		Destroy(this);
	}
}
