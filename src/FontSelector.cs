/*
 * Points m_Font's replacement at the TW or JP font by GData.g_FontType, leaving other types
 * unchanged, then destroys this component.
 */
using UnityEngine;

public class FontSelector : MonoBehaviour
{
    public UIFont m_TW;
    public UIFont m_JP;
    public UIFont m_Font;

    void Start()
    {
        if (GData.g_FontType == GData.FontType.TW)
        {
            m_Font.replacement = m_TW;
        }
        else if (GData.g_FontType == GData.FontType.JP)
        {
            m_Font.replacement = m_JP;
        }
        Destroy(this);
    }
}
