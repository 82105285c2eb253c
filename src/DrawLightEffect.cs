/*
 * Pulses a sprite's alpha while its object is active.
 */
using UnityEngine;

public class DrawLightEffect : MonoBehaviour {

    public UISprite m_Light;
    private float m_StartTime;

    public float m_Speed = 1.0f; 

    void Start()
    {
        m_StartTime = Time.time;
    }

    void Update()
    {
        if (this.gameObject.activeSelf && this.gameObject.activeInHierarchy)
        {
            // The phase restarts every m_Speed seconds, and alpha peaks at 0.8 halfway through
            // each cycle.
            m_Light.alpha = 0.8f * Mathf.Abs(Mathf.Sin((Time.time - m_StartTime) % m_Speed / m_Speed * Mathf.PI));
        }
    }
}
