/*
 * Runs the EffectReborn behaviour behind the shared defender gate, first cancelling every
 * EffectDefenderMove so none moves the unit during rebirth; Awake records the starting local scale
 * in m_Scale.
 */
using UnityEngine;

public class EffectDefenderReborn : EffectReborn
{
	private void Awake()
	{
		m_Scale = transform.localScale;
	}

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

		foreach (EffectDefenderMove move in GetComponents<EffectDefenderMove>())
		{
			Destroy(move);
		}

        base.OnStart();
    }
}
