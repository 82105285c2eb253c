/*
 * Copies each camera frame into m_RT, creating an RGB565 bilinear texture on first use and
 * destroying it with the component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrintScreen : MonoBehaviour
{
    public RenderTexture m_RT;

    void OnDestroy()
    {
        if (m_RT != null)
        {
            Destroy(m_RT);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (m_RT == null)
        {
            // Four pixels per world unit of the orthographic view, e.g. size 5 and aspect 1.5 give
            // 30 by 20.
            m_RT = new RenderTexture((int)(camera.orthographicSize * camera.aspect * 4), (int)(camera.orthographicSize * 4), 0);
            m_RT.format = RenderTextureFormat.RGB565;
            m_RT.filterMode = FilterMode.Bilinear;
            m_RT.anisoLevel = 0;
            
        }
        Graphics.Blit(source, m_RT);
    }

}
