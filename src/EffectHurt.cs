/*
 * Shows a unit's hurt frames for 0.3 s, then its fight frames. It re-enables the animation and
 * ends only after any defender scale, move or reborn effect is gone.
 */
using UnityEngine;

public class EffectHurt : EffectBase
{
	protected Vector3 m_Pos;
	protected Vector3 m_ShadowPos;

	private void Awake()
	{
		m_Adventure = GetComponent<AdventurerControll>();
		
		m_Pos = m_Adventure.m_Animation.transform.position;
		m_ShadowPos = m_Adventure.m_Shadow.transform.position;
	}
	
    protected override void OnStart()
    {
		// Stays disabled for the whole effect; only the end of OnUpdate turns it back on.
		m_Adventure.m_Animation.enabled = false;
    }

    protected override void OnUpdate(float time)
    {
        if (time < 0.3f)
        {
            m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "hurt";
        }
        else
        {
			m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "fight";
			if (GetComponent<EffectDefenderScale>() != null)
			{
				return;
			}
			if (GetComponent<EffectDefenderMove>() != null)
			{
				return;
			}
			if (GetComponent<EffectDefenderReborn>() != null)
			{
				return;
			}
            m_Adventure.m_Animation.enabled = true;
            Destroy(this);
        }
    }
}
