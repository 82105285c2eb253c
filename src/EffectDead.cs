/*
 * Plays a unit's death: the sprite is frozen on its hurt frame, then flung sideways along a rising
 * arc while it spins and grows, and a broken-glass sprite is attached to it. On start it also
 * removes competing effects (reborn effects that have data, defender moves, attack, cast and jump
 * attack) and cancels buffs. After the throw and a 0.3 s hold, and once no other EffectBase is
 * left on the object, the transform values cached in Awake are restored and the unit's object is
 * deactivated.
 */
using UnityEngine;

public class EffectDead : EffectBase
{
    /// <summary>
    /// Created once during the hold window and owned by this effect; OnDestroy removes it.
    /// </summary>
    private UISprite m_BrokeGlass;
	private AdventurerControll adventer;
	private Vector3 m_Pos = Vector3.zero;
	private Vector3 m_Dir = new Vector3(40, 0, 0);
	private Vector3 m_Rot = new Vector3(0, 0, -960);
	private float m_fHeight = 200;
    private float m_fSpeed = 0.5f;
    private float m_fScaleUp = 1;
	private Vector3 m_BackupPos = Vector3.zero;
	private Vector3 m_BackupScale = Vector3.zero;
	private Quaternion m_BackupRot = Quaternion.identity;
	
	/// <summary>
	/// Runs before OnStart, so the position, scale and rotation saved here are the resting values
	/// put back at the end.
	/// </summary>
	private void Awake()
	{
		adventer = GetComponent<AdventurerControll>();
		m_BackupPos = transform.position;
		m_BackupScale = adventer.m_Animation.transform.localScale;
		m_BackupRot = adventer.m_Animation.transform.rotation;
	}

    protected override void OnStart()
    {
		m_Adventure.m_Animation.enabled = false;
		m_Adventure.m_Animation.GetComponent<UISprite>().spriteName = m_Adventure.m_pPrefix + "hurt";
        m_Adventure.m_Animation.GetComponent<UISprite>().MakePixelPerfect();
		m_Pos = transform.position;
        float side = TELRELIN.Utility.GetRandomFloat(0, 400);
        m_fHeight = TELRELIN.Utility.GetRandomFloat(100, 350);
		gameObject.transform.position += new Vector3(0,0,-5);

        // The throw heads away from the side the unit stands on: x below 0 moves by +side,
        // otherwise by -side, and the spin sign flips the same way.
        m_Dir = new Vector3(m_Pos.x < 0 ? side : -side, 0, -100f);
        m_Rot = new Vector3(0, 0, m_Pos.x < 0 ? - 680f : 680f);

        foreach (EffectDefenderReborn reborn in GetComponents<EffectDefenderReborn>())
        {
			if (reborn.m_EffectData != null)
			{
	            Destroy(reborn);
			}
        }
        foreach (EffectDefenderMove move in GetComponents<EffectDefenderMove>())
        {
            Destroy(move);
        }
        adventer.DeadBuffEffectCancel();

        EffectBase effect = GetComponent<EffectAttack>();
        if (effect != null)
        {
            Destroy(effect);
        }
        effect = GetComponent<EffectCast>();
        if (effect != null)
        {
            Destroy(effect);
        }
        effect = GetComponent<EffectJumpAttack>();
        if (effect != null)
        {
            Destroy(effect);
        }

        AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("Data/snd908");
        if (clip != null)
        {
            NGUITools.PlaySound(clip);
        }
    }

    protected override void OnUpdate(float time)
    {
        // With f = time / m_fSpeed: at time 0.25 and m_fSpeed 0.5, f is 0.5, so the unit is
        // halfway along m_Dir, lifted sin(45°) ≈ 0.71 of m_fHeight, and scaled 1.5x.
        if (time < m_fSpeed)
        {
            transform.position = m_Pos + m_Dir * time / m_fSpeed;
            
			m_Adventure.m_Animation.transform.localPosition = new Vector3(0, Mathf.Sin(time / m_fSpeed * Mathf.PI * 0.5f) * m_fHeight, 0);
			m_Adventure.m_Animation.transform.rotation = Quaternion.Euler(m_Rot * time / m_fSpeed);
			m_Adventure.m_Animation.transform.localScale = new Vector3(
				m_BackupScale.x * (1 + m_fScaleUp * time / m_fSpeed),
                m_BackupScale.y * (1 + m_fScaleUp * time / m_fSpeed),
				m_BackupScale.z);
        }

        // The null check makes this block run once, on the first frame between 0.5 s and 0.8 s,
        // snapping to the end pose before the glass is placed over the sprite at z -1.
        if (m_BrokeGlass == null && 
            time >= m_fSpeed &&
            time < m_fSpeed + 0.3f)
        {
            transform.position = m_Pos + m_Dir;
			m_Adventure.m_Animation.transform.localPosition = new Vector3(0, Mathf.Sin(Mathf.PI * 0.5f) * m_fHeight, 0);
			m_Adventure.m_Animation.transform.localScale = new Vector3(
				m_BackupScale.x * (1 + m_fScaleUp),
				m_BackupScale.y * (1 + m_fScaleUp),
				m_BackupScale.z);


            m_BrokeGlass = Instantiate(m_BattleWnd.m_CachedGlass) as UISprite;
			m_BrokeGlass.transform.parent = transform;
			m_BrokeGlass.transform.localPosition = new Vector3(m_Adventure.m_Animation.gameObject.transform.localPosition.x, m_Adventure.m_Animation.gameObject.transform.localPosition.y, -1f);
			m_BrokeGlass.gameObject.layer = this.gameObject.layer;
		}

        // The restore waits until this is the only EffectBase left, so any other effect on the
        // unit finishes first.
        if (time >= m_fSpeed + 0.3f && GetComponents<EffectBase>().Length <= 1)
        {
			transform.position = m_BackupPos;
            m_Adventure.m_Animation.transform.rotation = m_BackupRot;
			m_Adventure.m_Animation.transform.localPosition = Vector3.zero;
			m_Adventure.m_Animation.transform.localScale = m_BackupScale;
            m_Adventure.m_Animation.enabled = true;
			m_Adventure.gameObject.SetActive(false);
			Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (m_BrokeGlass != null)
        {
            Destroy(m_BrokeGlass.gameObject);
        }
    }
}
