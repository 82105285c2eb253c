/*
 * Slides a unit from where it is to an offset from its resting position over nParam[0]
 * milliseconds, then returns it home if no other move remains.
 */
using UnityEngine;

public class EffectDefenderMove : EffectBase
{
    private Vector3 m_BackupPos;
    private Vector3          m_From = Vector3.zero;
    private Vector3          m_To = Vector3.zero;

    private void Awake()
    {
		m_BackupPos = transform.position;
    }

    protected override void OnStart()
    {
        // With nParam[4] set and no hurt or dead effect present, the move runs only when an
        // EffectBuff lists this attack result; the reborn, particle and scale effects use the same
        // gate.
        if (m_EffectData.nParam[4] != 0 && GetComponent<EffectHurt>() == null && GetComponent<EffectDead>() == null)
        {
            EffectBuff buff = GetComponent<EffectBuff>();
            if (buff == null || !buff.m_AttackResults.Contains(m_Ar))
            {
                Destroy(this);
                return;
            }
        }

		// Starting from the current position lets a new move take over smoothly from any move it
		// cancels below.
		m_From = transform.position;

		m_To = m_BackupPos + Vector3.Scale(m_Adventure.ScaleBase, new Vector3(m_EffectData.nParam[1], m_EffectData.nParam[2], m_EffectData.nParam[3]));

        foreach (EffectDefenderMove move in GetComponents<EffectDefenderMove>())
        {
            if (move != this && move.m_bStarted)
            {
                Destroy(move);
            }
        }
    }

    protected override void OnUpdate(float time)
    {
        if (time * 1000 < m_EffectData.nParam[0])
        {
			transform.position = Vector3.Lerp(m_From, m_To, time * 1000 / m_EffectData.nParam[0]);
        }
        else
        {
			transform.position = m_To;
        }
        if (time * 1000 >= m_EffectData.nParam[0])
        {
            EffectDefenderMove[] moves = GetComponents<EffectDefenderMove>();
            if (moves.Length == 1 && moves[0] == this)
            {
				transform.position = m_BackupPos;
            }

            // A lone move that ends while a reborn effect is attached leaves the unit hidden at
            // zero scale.
            if (moves.Length == 1 && moves[0] == this && GetComponent<EffectDefenderReborn>() != null)
            {
				transform.localScale = Vector3.zero;
            }

            Destroy(this);
        }
    }
}
