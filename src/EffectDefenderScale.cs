/*
 * Scales the parent of a unit's animation to a percentage of its original scale over nParam[0]
 * milliseconds. A newly started scale cancels earlier started ones and continues from the current
 * scale.
 */
using UnityEngine;

public class EffectDefenderScale : EffectBase
{
    private Vector3          m_Origin;
    private Vector3          m_From = Vector3.zero;
    private Vector3          m_To = Vector3.zero;

	protected void Awake()
	{
		m_Adventure = GetComponent<AdventurerControll>();
		m_Origin = m_Adventure.m_Animation.transform.parent.localScale;
	}

    protected override void OnStart()
    {
        if (m_EffectData.nParam[4] != 0 && GetComponent<EffectHurt>() == null && GetComponent<EffectDead>() == null)
        {
            EffectBuff buff = GetComponent<EffectBuff>();
            if (buff == null || !buff.m_AttackResults.Contains(m_Ar))
            {
                // Setting m_To to the current scale first means that if OnDestroy takes its m_To
                // branch, it leaves the scale unchanged.
                m_To = m_Adventure.m_Animation.transform.parent.localScale;
                Destroy(this);
                return;
            }
        }

        // 이보다 앞선 이펙트들 또는 지금 시작한 이펙트가 스케일링 이펙트라면, 이전 스케일링 이펙트들을 취소시킨다.
        foreach (EffectDefenderScale scale in GetComponents<EffectDefenderScale>())
        {
            if (scale != this && scale.m_bStarted)
            {
                Destroy(scale);
            }
        }

		m_From = m_Adventure.m_Animation.transform.parent.localScale;

		// Parameters are percentages of the scale saved in Awake: 150, 150, 100 gives 1.5x in x
		// and y and leaves z unchanged.
		m_To = Vector3.Scale(m_Origin, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]) / 100);
    }

    protected override void OnUpdate(float time)
    {
        if (time * 1000 > m_EffectData.nParam[0])
        {
			m_Adventure.m_Animation.transform.parent.localScale = m_To;
            Destroy(this);
        }
        else
        {
			m_Adventure.m_Animation.transform.parent.localScale = Vector3.Lerp(m_From, m_To, time * 1000 / m_EffectData.nParam[0]);
        }
    }

    /// <summary>
    /// Restores the original scale when no scale effect is found or this one is listed first;
    /// otherwise it leaves this effect's target in place.
    /// </summary>
    protected void OnDestroy()
    {
        EffectDefenderScale[] scales = m_Adventure.GetComponents<EffectDefenderScale>();
        if (scales.Length <= 0 || scales[0] == this)
        {
			m_Adventure.m_Animation.transform.parent.localScale = m_Origin;
        }
        else
        {
			m_Adventure.m_Animation.transform.parent.localScale = m_To;
        }
    }
}
