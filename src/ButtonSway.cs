/*
 * Moves one button back and forth along x or y as a sine wave around its start position, only
 * while the button is active in the hierarchy.
 */
using UnityEngine;

public class ButtonSway : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical };
	public Direction direction;

	public GameObject m_Button	= null;
	public bool m_bInverse		= false;

	public float m_fSwaySpeed	= 10.0f;	//  아래 위로 왕복하는 시간 (초단위)
	public float m_fSwayRange	= 25.0f;	//  아래로 왕복거리

	private float m_fAngle = 0.0f;
	private float m_fStartTime = 0.0f;
	private Vector3 m_StartPos;

	void Start()
	{
		m_fStartTime = Time.time;
		m_StartPos = m_Button.transform.localPosition;
	}

	void Update()
	{
		if(m_Button.activeSelf && m_Button.activeInHierarchy)
		{
			// Elapsed time modulo the period becomes an angle in degrees; e.g. a period of 10 with
			// 2.5 s elapsed gives 90, so sin is 1 and the offset is the full m_fSwayRange of 25.
			m_fAngle = 360.0f * ((Time.time - m_fStartTime) % m_fSwaySpeed / m_fSwaySpeed);

			if (direction == Direction.Horizontal)
				m_Button.transform.localPosition = m_StartPos + new Vector3(m_fSwayRange * Mathf.Sin(m_fAngle / 180.0f * Mathf.PI), 0.0f, 0.0f);

			if (direction == Direction.Vertical)
				m_Button.transform.localPosition = m_StartPos + new Vector3(0.0f, m_fSwayRange * Mathf.Sin(m_fAngle / 180.0f * Mathf.PI), 0.0f);
		}
	}
}
