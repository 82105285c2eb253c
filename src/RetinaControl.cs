/*
 * At start, shows m_UpDown for camera aspects narrower than 9:16, m_RightLeft for wider ones, and
 * neither at exactly 0.5625.
 */
using UnityEngine;

public class RetinaControl : MonoBehaviour {
    public GameObject m_UpDown;
    public GameObject m_RightLeft;
    void Start()
    {
        if (camera.aspect < 0.5625f)
        {
            m_RightLeft.SetActive(false);
            m_UpDown.SetActive(true);
        }
        else if(camera.aspect > 0.5625f)
        {
            m_RightLeft.SetActive(true);
            m_UpDown.SetActive(false);
        }
        else
        {
            m_RightLeft.SetActive(false);
            m_UpDown.SetActive(false);
        }
    }
    
}
