using UnityEngine;

/// <summary>
/// The number that jumps up from a fighter: the HP change of an HPResult (green for healing, red
/// and larger for a critical hit) or "Miss" for a MissResult. It rises for 0.3 s, holds, fades out
/// and is gone after 1 s. Combo hits stack 30 units higher each.
/// </summary>
public class EffectJumpHP : EffectBase
{
	private UILabel m_Label;
	private Vector3 m_PosBegin = Vector3.zero;
	private Vector3 m_PosEnd = Vector3.zero;

	protected override void OnStart()
	{
		m_Label = Instantiate(m_BattleWnd.m_CachedHP) as UILabel;
		m_Label.transform.parent = m_BattleWnd.m_BattleMainScreen;
		m_Label.gameObject.layer = this.gameObject.layer;
		m_Label.gameObject.SetActive(true);

		BattleAI.HPResult hpResult = m_Ar as BattleAI.HPResult;
		int hit = 0;
		if (hpResult == null)
		{
			m_Label.text = "Miss";
		}
		else
		{
			hit = hpResult.hit;
			m_Label.text = System.Math.Abs(hpResult.delta).ToString();
			if (hpResult.delta > 0)
			{
				m_Label.color = Color.green;
			}
			else if (hpResult.critical)
			{
				m_Label.color = Color.red;
				m_Label.transform.localScale *= 1.5f;
			}
		}
		// 200 closer to the camera, so the number draws in front of the fighters.
		m_PosBegin = m_Adventure.transform.position + new Vector3(0, 30 * hit, -200);
		m_PosEnd = m_PosBegin + new Vector3(0, 60, 0);
		m_Label.transform.position = m_PosBegin;
	}

	protected override void OnUpdate(float time)
	{
		m_Label.transform.position = Vector3.Lerp(m_PosBegin, m_PosEnd, Mathf.Sin(Mathf.Clamp01(time / 0.3f) * Mathf.PI / 2));
		m_Label.alpha = time < 0.7f ? 1 : 1 - (time - 0.7f) / 0.3f;
		if (time >= 1)
		{
			Destroy(this);
		}
	}

	private void OnDestroy()
	{
		if (m_Label != null)
		{
			Destroy(m_Label.gameObject);
		}
	}
}
