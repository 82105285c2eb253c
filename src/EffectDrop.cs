/*
 * Plays a one-second drop animation. A copy of the cached drop sprite fades in, hops and spins
 * over the unit, squashes on landing and fades out, and then OnDestroy removes it and refreshes
 * the drop count label.
 */
using UnityEngine;

public class EffectDrop : EffectBase
{
    private UISprite   m_Drop;
    private Vector3    m_PosBegin = Vector3.zero;
    private Vector3    m_PosEnd = Vector3.zero;
    private Vector3    m_Scale = Vector3.zero;

    protected override void OnStart()
    {
		m_Drop = Instantiate(m_BattleWnd.m_CachedDrop) as UISprite;
        m_Drop.transform.parent = m_BattleWnd.m_BattleMainScreen;
		m_Drop.transform.position = m_Adventure.transform.position;
		m_Drop.alpha = 0.0f;
        m_Drop.gameObject.layer = this.gameObject.layer;
        m_Drop.gameObject.SetActive(true);
		m_PosBegin = m_Adventure.transform.position + new Vector3(0, 0, -200);
		m_PosEnd = m_Adventure.transform.position + new Vector3(0, 70, -200);
        m_Scale = m_Drop.transform.localScale;

        AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("Data/snd909");
        if (clip != null)
        {
            NGUITools.PlaySound(clip);
        }
    }

    protected override void OnUpdate(float time)
    {
        if (time < 0.3f)
        {
            m_Drop.alpha = time / 0.3f;
        }
        else if (time > 0.8f)
        {
            m_Drop.alpha = 1 - (time - 0.8f) / 0.2f;
        }
        else
        {
            m_Drop.alpha = 1;
        }
        if (time < 0.4f)
        {
            // The sine runs from 45° to 180°: the sprite starts at about 0.71 of the 70-unit rise,
            // peaks at time ≈ 0.13 s and lands on m_PosBegin at 0.4 s, while drifting 80 units
            // left.
            m_Drop.transform.position = Vector3.Lerp(m_PosBegin, m_PosEnd, Mathf.Sin(time / 0.4f * 3 * 3.1415926f / 4 + 3.1415926f / 4)) + Vector3.left * (time / 0.4f) * 80;
        }
        else
        {
            // Snaps to the landing point only on the first frame at or past 0.4 s, because the
            // pivot is set to Bottom right after.
            if (m_Drop.pivot != UIWidget.Pivot.Bottom)
			    m_Drop.transform.position = m_PosBegin + Vector3.left * 80;
        }
        if (time >= 0.4f)
        {
            m_Drop.pivot = UIWidget.Pivot.Bottom;
        }



    if (time < 0.3f)
			m_Drop.transform.localScale = m_Scale * (0.5f + (time/0.3f)/2);
        else if (time < 0.4f)
        {
                m_Drop.transform.localScale = m_Scale;
        }
        else if (time < 0.6f)
        {
			// One full sine cycle over 0.2 s: the y scale drops to 0.6 at 0.45 s, is back to 1 at
			// 0.5 s and peaks at 1.4 at 0.55 s.
			m_Drop.transform.localScale = Vector3.Scale(m_Scale, new Vector3(1, 1 - Mathf.Sin((time - 0.4f) / 0.2f * 2 * 3.1415926f) * 0.4f, 1));
        }
        else
        {
            m_Drop.transform.localScale = m_Scale;
        }

        if (time < 0.4f)
        {
			m_Drop.transform.rotation = Quaternion.Euler(0, 0, 180 + (time / 0.4f) * 180);
        }
        else
        {
			m_Drop.transform.rotation = Quaternion.identity;
        }



        if (time >= 1)
        {
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (m_Drop != null)
        {
            Destroy(m_Drop.gameObject);
        }
		m_BattleWnd.m_DropCount.text = ":" + m_BattleWnd.m_BattleAI.m_Drops.Count.ToString();
    }
}
