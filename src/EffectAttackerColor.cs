/*
 * Fades the adventurer sprite from its color at start to the color in nParam[1] over nParam[0]
 * milliseconds.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class EffectAttackerColor : EffectBase
{
	protected Color m_Old;
	protected Color m_Target;

	protected override void OnStart ()
	{
		m_Old = m_Adventure.m_Animation.GetComponent<UISprite>().color;
		m_Target = Utility.NewColor((uint)m_EffectData.nParam[1]);
	}

	protected override void OnUpdate (float time)
	{
		float fValue = time * 1000 / m_EffectData.nParam[0];
		if (fValue >= 1)
		{
			Destroy(this);
			return;
		}
		m_Adventure.m_Animation.GetComponent<UISprite>().color = Color.Lerp(m_Old, m_Target, fValue);
	}

	void OnDestroy()
	{
		// Only a started effect has colors to apply; the target is set so an early or final
		// destroy always ends on it.
		if (!m_bStarted)
			return;
		m_Adventure.m_Animation.GetComponent<UISprite>().color = m_Target;
	}
}
