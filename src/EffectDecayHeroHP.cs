/*
 * Animates the hero HP bar and label from the value shown in the label (the text before '/') to
 * the battle AI's current hero HP, with a darkening copy of the bar while HP drops.
 */
using UnityEngine;

public class EffectDecayHeroHP : EffectBase
{
    private int m_OldHP;
    private UISprite m_Decay1;

    protected override void OnStart()
    {
        m_OldHP = int.Parse(m_BattleWnd.m_HeroHPText.text.Split('/')[0]);
		if(m_BattleWnd.m_BattleAI.m_HerosHP < m_OldHP && m_BattleWnd.m_HeroHP1.gameObject.activeInHierarchy) 
		{
			m_Decay1 = Instantiate(m_BattleWnd.m_HeroHP1) as UISprite;
			m_Decay1.transform.parent = m_BattleWnd.m_HeroHP1.transform.parent;
			m_Decay1.transform.position += Vector3.forward * 2;
		}
    }

    protected override void OnUpdate(float time)
    {
        float speed = Mathf.Abs((float)(m_BattleWnd.m_BattleAI.m_HerosHP - m_OldHP)/((float)m_BattleWnd.m_BattleAI.m_HerosMaxHP))*1.5f;
        if (time >= speed)
        {
            m_BattleWnd.SetHeroHPBar(m_BattleWnd.m_BattleAI.m_HerosHP);
            m_BattleWnd.SetHeroHPText(m_BattleWnd.m_BattleAI.m_HerosHP);
            Destroy(this);
        }
        else
        {
			int ss =  (int)Mathf.Lerp(m_OldHP, m_BattleWnd.m_BattleAI.m_HerosHP, Mathf.Pow(time / speed, 0.5f));
			m_BattleWnd.SetHeroHPBar(ss);
			// The label moves in 0.1 s steps: with old 80, new 50 and max 100 the duration is 0.45
			// s, and at 0.25 s the step 0.2 gives 80 - 30 × 0.444 ≈ 66.
			ss = (int)Mathf.Lerp(m_OldHP, m_BattleWnd.m_BattleAI.m_HerosHP, ((int)(time / 0.1f))*0.1f/speed);
			m_BattleWnd.SetHeroHPText(ss);
            if (m_Decay1 != null)
            {
                m_Decay1.color = Color.Lerp(Color.gray, Color.black, time / speed);
            }
        }
    }

    void OnDestroy()
    {
        if (m_Decay1 != null)
        {
            Destroy(m_Decay1.gameObject);
        }
    }

}
