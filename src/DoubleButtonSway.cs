/*
 * Sways two buttons along x or y with one shared sine phase, mirrored so they move in opposite
 * directions around their start positions; it runs every frame whatever the buttons' active state.
 */
using UnityEngine;

public class DoubleButtonSway : MonoBehaviour 
{
	public enum Direction { Horizontal, Vertical };
	public Direction direction;

	public GameObject m_Button1 = null;
	public GameObject m_Button2 = null;
	public float m_fSwaySpeed = 10.00f; //  아래 위로 왕복하는 시간 (초단위)
	public float m_fSwayRange = 25.00f; //  아래로 왕복거리

	private float m_fStartTime = 0.0f;
	private float m_fAngle = 0.0f;
	private Vector3 m_Btn1StartPos;
	private Vector3 m_Btn2StartPos;
	
	void Start() 
	{
		m_Btn1StartPos = m_Button1.transform.localPosition;
		m_Btn2StartPos = m_Button2.transform.localPosition;
		m_fStartTime = Time.time;
	}

	void Update()
	{
		m_fAngle = 360.0f * ((Time.time - m_fStartTime) % m_fSwaySpeed / m_fSwaySpeed);

		if (direction == Direction.Horizontal)
		{
			m_Button1.transform.localPosition = m_Btn1StartPos + new Vector3(m_fSwayRange * Mathf.Sin(m_fAngle / 180.0f * Mathf.PI), 0.0f, 0.0f);
			// sin(360 - a) equals -sin(a), so when button 1 is 25 to the right, button 2 is 25 to
			// the left.
			m_Button2.transform.localPosition = m_Btn2StartPos + new Vector3(m_fSwayRange * Mathf.Sin((360.0f - m_fAngle) / 180.0f * Mathf.PI), 0.0f, 0.0f);
		}
		if(direction == Direction.Vertical)
        {
			m_Button1.transform.localPosition = m_Btn1StartPos + new Vector3(0.0f, m_fSwayRange * Mathf.Sin(m_fAngle / 180.0f * Mathf.PI), 0.0f);
			m_Button2.transform.localPosition = m_Btn2StartPos + new Vector3(0.0f, m_fSwayRange * Mathf.Sin((360.0f - m_fAngle) / 180.0f * Mathf.PI), 0.0f);
        }
	}
}
