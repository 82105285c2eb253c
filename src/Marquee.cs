/*
 * Slides m_Message from m_StartPos to m_EndPos over m_fMoveSpeed seconds, then jumps back and
 * repeats; with 10, it is halfway at 15 s.
 */
using UnityEngine;

public class Marquee : MonoBehaviour {
    public GameObject m_Message;
    public Vector3 m_StartPos = new Vector3(375, 0, -1f);
    public Vector3 m_EndPos = new Vector3(-1050f, 0f, -1f);
    float m_fStartTime;
    public float m_fMoveSpeed = 10f;
	void Start () {
        m_fStartTime = Time.time;
	}
	
	void Update () {
        m_Message.transform.localPosition = Vector3.Lerp(m_StartPos, m_EndPos, ((Time.time - m_fStartTime) % m_fMoveSpeed) / m_fMoveSpeed);
	}
}
