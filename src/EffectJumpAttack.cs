using UnityEngine;

/// <summary>
/// The attacker jumps to the first defender, plays its attack there and jumps back. nParam[0] is
/// the length in milliseconds (each jump takes a quarter of it), nParam[1..3] the frame rate and
/// frames as in EffectAttack, nParam[4..6] the offset from the defender, turned with ScaleBase.
/// </summary>
public class EffectJumpAttack : EffectBase
{
	private Vector3 m_Pos;
	private Vector3 m_Target;
	private float m_fHeight = 80;

	protected override void OnStart()
	{
		m_Pos = transform.position;
		m_Target = m_Pos;
		var ar = m_Ar as BattleAI.AttackResult;
		if (ar.defenders.Count > 0 && m_BattleWnd.GetControllByIndex(ar.defenders[0]) != null)
		{
			m_Target = m_BattleWnd.GetControllByIndex(ar.defenders[0]).transform.position + Vector3.Scale(m_Adventure.ScaleBase,
			           new Vector3(m_EffectData.nParam[4], m_EffectData.nParam[5], m_EffectData.nParam[6]));
		}

		m_Adventure.m_Animation.namePrefix = m_Adventure.m_pPrefix + "atk";
		m_Adventure.m_Animation.loop = false;
		m_Adventure.m_Animation.framesPerSecond = m_EffectData.nParam[1] == 0 ? 9 : m_EffectData.nParam[1];
		m_Adventure.m_Animation.enabled = true;
		if (0 < m_EffectData.nParam[2] || 0 < m_EffectData.nParam[3])
			m_Adventure.m_Animation.Cut(0 < m_EffectData.nParam[2] ? m_EffectData.nParam[2] - 1 : 0, 0 < m_EffectData.nParam[3] ? m_EffectData.nParam[3] - 1 : m_Adventure.m_Animation.frames - 1);
	}

	protected override void OnUpdate(float time)
	{
		float jump = m_EffectData.nParam[0] / 4000f;
		float length = m_EffectData.nParam[0] / 1000f;
		if (time < jump)
		{
			transform.position = Vector3.Lerp(m_Pos, m_Target, time / jump) + Vector3.up * Mathf.Sin(time / jump * Mathf.PI) * m_fHeight;
		}
		else if (time < length - jump)
		{
			transform.position = m_Target;
		}
		else if (time < length)
		{
			float back = (time - length + jump) / jump;
			transform.position = Vector3.Lerp(m_Target, m_Pos, back) + Vector3.up * Mathf.Sin(back * Mathf.PI) * m_fHeight;
		}
		else
		{
			transform.position = m_Pos;
			m_Adventure.Idle();
			Destroy(this);
		}
	}
}
