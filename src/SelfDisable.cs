/*
 * Deactivates its GameObject once more than m_AutoDisableSec seconds have passed since the last
 * enable, as OnEnable restarts the timer.
 */
using UnityEngine;

public class SelfDisable : MonoBehaviour
{
    private float timer;
    public float m_AutoDisableSec = 0f;
    void Start()
    {
    }

    void Update()
    {
        if (Time.time > timer + m_AutoDisableSec)
            gameObject.SetActive(false);
    }

    void OnEnable()
    {
        timer = Time.time;
    }
}
