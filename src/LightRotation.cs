/*
 * Every m_Speed seconds swaps the sprite between two names, resizing pixel-perfect only when
 * switching to the second.
 */
using UnityEngine;

public class LightRotation : MonoBehaviour {
    public UISprite m_Light;
    public float m_Speed = 1f;
    float m_Start;
	void Start () {
        m_Start = Time.time;
	}
	void Update () {
        if (Time.time - m_Start > m_Speed)
        {
            if (m_Light.spriteName == "0517")
            {
                m_Light.spriteName = "0517_1";
                m_Light.MakePixelPerfect();
            }
            else
            {
                m_Light.spriteName = "0517";
            }
            // The interval restarts from now, so a late frame delays every later swap.
            m_Start = Time.time;
        }
	}
}
