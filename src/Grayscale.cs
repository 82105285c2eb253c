/*
 * Camera image effect that blits each rendered frame through a material built from the FY/GuiGray
 * shader; Gray reads and writes that material's _Blend value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Grayscale : MonoBehaviour
{
    private Material m_GrayMaterial;

    public float Gray
    {
        get { return m_GrayMaterial.GetFloat("_Blend"); }
        set { m_GrayMaterial.SetFloat("_Blend", value); }
    }

    void Awake()
    {
        m_GrayMaterial = new Material(Shader.Find("FY/GuiGray"));
    }

    void OnDestroy()
    {
        Destroy(m_GrayMaterial);
    }


    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, m_GrayMaterial);
    }
}
