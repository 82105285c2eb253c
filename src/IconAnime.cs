/*
 * Pulses the scale of up to two objects between their start scale and that scale times
 * m_fAddScale, skipping any that are null or inactive.
 */
using UnityEngine;

public class IconAnime : MonoBehaviour {
    public GameObject m_Obj1;
    public GameObject m_Obj2;
    float m_fStartTime = Time.time;
    public float m_fSpeed = 23f;
    public float m_fAddScale = 1.2f;
    Vector3 StartScale1, StartScale2;
	void Start () {
        m_fStartTime = Time.time;
        if (m_Obj1 != null)
            StartScale1 = m_Obj1.transform.localScale;
        if (m_Obj2 != null)
            StartScale2 = m_Obj2.transform.localScale;
	}
	
	void Update () {
        if (m_Obj1 != null && m_Obj1.activeSelf == true)
        {
            // The phase restarts every m_fSpeed seconds, and Lerp clamps the sine to 0..1, so
            // negative sine values hold the start scale; at t=0 the sine is 0 and the object is at
            // its start scale.
            m_Obj1.transform.localScale = Vector3.Lerp(StartScale1, StartScale1 * m_fAddScale, Mathf.Sin((180f * ((Time.time - m_fStartTime) % m_fSpeed)) / m_fSpeed));
        }
        if (m_Obj2 != null && m_Obj2.activeSelf == true)
        {
            m_Obj2.transform.localScale = Vector3.Lerp(StartScale2, StartScale2*m_fAddScale, Mathf.Sin((180f * ((Time.time - m_fStartTime) % m_fSpeed)) / m_fSpeed));
        }
	}
}
