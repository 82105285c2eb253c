/*
 * Base component for delayed battle effects on an adventurer's object. Start caches the enclosing
 * BattleWnd, the AdventurerControll and the start time. Update then waits nStartTime milliseconds,
 * calls OnStart once, and calls OnUpdate on later frames. Subclasses override these hooks and the
 * getters, whose defaults return nothing.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using static BattleAI;
using UnityEngine;

public class EffectBase : MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////////////
    // Data
    protected BattleWnd             m_BattleWnd;
    protected AdventurerControll    m_Adventure;
    protected float                 m_fStartTime;
	
	public bool                     m_bStarted;
	public _EFFECTDATA_			    m_EffectData;
	public ActionResult	            m_Ar;
	public float					m_fEnableTime;

    ///////////////////////////////////////////////////////////////////////////////
    // Functions
    void Start()
	{
		m_BattleWnd = NGUITools.FindInParents<BattleWnd>(this.gameObject);
		m_Adventure = GetComponent<AdventurerControll>();
		m_fStartTime = Time.time;

        // Without effect data there is no delay, so the effect starts at once.
        if (m_EffectData == null || m_EffectData.nStartTime <= 0)
        {
            m_bStarted = true;
            OnStart();
        }
    }
	
	void Update()
	{
		float fDeltaTime = Time.time - m_fStartTime;
        if (m_EffectData != null)
        {
            // nStartTime is in milliseconds; for example, 500 with 0.7 s elapsed gives 0.2.
            fDeltaTime -= m_EffectData.nStartTime / 1000.0f; 
        }

		// The frame that starts the effect skips OnUpdate, which only sees time past the delay.
		if( !m_bStarted && fDeltaTime >= 0 ) {
			m_bStarted = true;
			OnStart();
		} else if( fDeltaTime >= 0 ) {
			OnUpdate(fDeltaTime);
		}
	}
	
	protected virtual void OnStart()
	{
	}
	
	protected virtual void OnUpdate(float time)
	{
	}
	
	public virtual Transform GetTransform()
	{
	    return null;
	}
	
	public virtual ParticleSystem[] GetParticleSystems()
	{
	    return new ParticleSystem[0];
	}
	
	public virtual ParticleEmitter[] GetParticleEmitters()
	{
	    return new ParticleEmitter[0];
	}

    public virtual List<Material> GetMaterials()
	{
	    return new List<Material>();
	}
	
	public virtual bool IsMirror()
	{
		return true;
	}
	
	public virtual void Interrupt()
	{
		Destroy(this);
	}
}
