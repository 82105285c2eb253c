/*
 * Drops the adventurer from 512 units above onto its spot over 0.4 seconds while the shadow stays
 * on the ground and fades in. The animation is paused on the fight01 sprite and re-enabled on
 * landing.
 */
using UnityEngine;

public class EffectReborn : EffectBase
{
	Vector3 m_Pos = Vector3.zero;
	Vector3 m_ShadowPos = Vector3.zero;
	float m_fShadowAlpha = 1.0f;
	protected Vector3 m_Scale = Vector3.one;
	
	void Awake()
	{
		// Keeps the authored scale and hides the effect object until OnStart restores it.
		m_Scale = transform.localScale;
		transform.localScale = Vector3.zero;
	}
	
	protected override void OnStart()
	{
		transform.localScale = m_Scale;
		m_Adventure.m_Animation.GetComponent<UISprite>().spriteName = m_Adventure.m_pPrefix + "fight01";
		m_Adventure.m_Animation.GetComponent<UISprite>().MakePixelPerfect();
		m_Adventure.m_Animation.enabled = false;
		m_Pos = m_Adventure.transform.position;
		m_ShadowPos = m_Pos;
		m_fShadowAlpha = m_Adventure.m_Shadow.alpha;
		m_Adventure.transform.position = m_Pos + new Vector3(0,512,0);
	}
	
	protected override void OnUpdate(float time)
	{
		if(time < 0.4f)
		{
			// Height is sqrt(cos(t·π/2))·512 with t = time/0.4. At t=0.5 that gives about 0.84·512
			// ≈ 430, so most of the drop happens near the end.
			m_Adventure.transform.position = m_Pos + new Vector3(0,Mathf.Pow(Mathf.Cos(time / 0.4f * Mathf.PI / 2),0.5f) * 512,0);
			// The shadow is put back at ground level every frame while its body falls.
			m_Adventure.m_Shadow.transform.position = m_ShadowPos;
			m_Adventure.m_Shadow.alpha = time / 0.4f * m_fShadowAlpha;
		}
		else
		{
			m_Adventure.transform.position = m_Pos;
			m_Adventure.m_Shadow.transform.position = m_ShadowPos;
			m_Adventure.m_Shadow.alpha = m_fShadowAlpha;
			m_Adventure.m_Animation.enabled = true;
			Destroy(this);
		}
	}
}
