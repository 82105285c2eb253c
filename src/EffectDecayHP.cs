/*
 * Animates a unit's HP bar from its current value to the rate carried by an HPResult. On damage it
 * also lays a fading dark-red copy of the bar behind it.
 */
using UnityEngine;

public class EffectDecayHP : EffectBase
{
    private float m_HPStart = 0;
    private float m_HPEnd = 0;
    private UISprite m_DecayHP;

    protected override void OnStart()
    {
        BattleAI.HPResult hpResult = m_Ar as BattleAI.HPResult;
        if (hpResult == null)
        {
            Destroy(this);
            return;
        }
        m_HPStart = m_Adventure.GetHP();
        m_HPEnd = hpResult.rate;
        if (hpResult.delta < 0)
        {
			m_DecayHP = Instantiate(m_Adventure.m_HP) as UISprite;
			m_DecayHP.color = new Color(0.5f, 0, 0);
			m_DecayHP.alpha = 1f;
			m_DecayHP.transform.position = m_Adventure.m_HP.transform.position + new Vector3(0, 0, 1);
			m_DecayHP.transform.parent = m_Adventure.m_HP.transform.parent;
        }
    }

    protected override void OnUpdate(float time)
    {
        // Despite its name this is the duration: the HP change divided by 1.5, so 1.0 to 0.4 lasts
        // 0.4 s. With no change it is 0, and the first update finishes.
        float speed = Mathf.Abs(m_HPEnd - m_HPStart) / 1.5f;
        if (time >= speed)
        {
            m_Adventure.SetHP(m_HPEnd);
            Destroy(this);
        }
        else
        {
            m_Adventure.SetHP(Mathf.Lerp(m_HPStart, m_HPEnd, Mathf.Pow(time / speed, 0.5f)));
            if (m_DecayHP != null)
            {
                m_DecayHP.alpha = 1 - Mathf.Pow(time / speed, 2.0f);
            }
        }
    }

	void OnDestroy()
	{
		if (m_DecayHP != null)
		{
			Destroy(m_DecayHP.gameObject);
		}
	}
}
