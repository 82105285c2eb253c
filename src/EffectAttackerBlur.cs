/*
 * Leaves fading afterimages of the adventurer sprite along its path. For the first nParam[0]
 * milliseconds it spawns nParam[1] copies per second, tinted by nParam[2]. Each copy fades over
 * nParam[3] milliseconds, with curve exponent nParam[4]/100 (1 when not positive). All copies are
 * destroyed with the component.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;

public class EffectAttackerBlur : EffectBase
{
	private Vector3 m_Pos;
	private List<UISprite> m_Blurs = new List<UISprite>();

	protected override void OnStart ()
	{
		m_Pos = m_Adventure.m_Animation.transform.position;
	}

	protected override void OnUpdate (float time)
	{
		if (time * 1000 <= m_EffectData.nParam[0])
		{
			// Adds as many copies as are due by now minus those already made. For example, at 0.25
			// s with 20 per second, 5 are due; if 3 exist, 2 are placed at fractions 0 and 1/2 of
			// the way back toward last frame's position.
			for (int i = (int)(time * m_EffectData.nParam[1]) - m_Blurs.Count, j = 0; j < i; j++)
			{
				UISprite o = (UISprite)Instantiate(m_Adventure.m_Animation.GetComponent<UISprite>());
				o.alpha = Utility.NewColor((uint)m_EffectData.nParam[2]).a;
				o.color = Utility.NewColor((uint)(0xFF000000 | m_EffectData.nParam[2]));
				o.transform.parent = m_BattleWnd.m_BattleMainScreen;
				o.transform.localScale = Vector3.Scale(m_Adventure.m_Animation.transform.localScale, m_Adventure.m_Animation.transform.parent.localScale);
				o.transform.position = m_Adventure.m_Animation.transform.position + (m_Pos - m_Adventure.m_Animation.transform.position) * j / i + Vector3.forward * 2;
				m_Blurs.Add(o);
			}
			m_Pos = m_Adventure.m_Animation.transform.position;
		}
		float power = m_EffectData.nParam[4] / 100f;
		if (power <= 0)
			power = 1;
		for (int i = 0; i < m_Blurs.Count; i++)
		{
			// Copy i counts as born at (i+1)/nParam[1] seconds; its age is set against the fade
			// duration.
			float t = time - (float)(i + 1) / m_EffectData.nParam[1];
			if (t * 1000 >= m_EffectData.nParam[3])
			{
				m_Blurs[i].gameObject.SetActive(false);
				continue;
			}
			m_Blurs[i].alpha = Mathf.Lerp(0, Utility.NewColor((uint)m_EffectData.nParam[2]).a, Mathf.Pow(1 - t * 1000 / m_EffectData.nParam[3], power));
		}
		if (m_EffectData.nParam[0] + m_EffectData.nParam[3] <= time * 1000)
			Destroy(this);
	}

	void OnDestroy()
	{
		for (int i = 0; i < m_Blurs.Count; i++)
			Destroy(m_Blurs[i].gameObject);
	}
}
