using UnityEngine;

/// <summary>
/// The boss warning of a battle. It shows for m_ShowTime seconds and then removes itself, so
/// BattleWnd.m_Warning reads null again.
/// </summary>
public class WarningControl : MonoBehaviour
{
	public float m_ShowTime = 2.0f;
	private float m_StartTime;

	void Start()
	{
		m_StartTime = Time.time;
	}

	void Update()
	{
		if (Time.time - m_StartTime >= m_ShowTime)
		{
			Destroy(gameObject);
		}
	}
}
