/*
 * Keeps at most one Switching object in g_Instance: CreateSwitching instantiates the loaded prefab
 * under GData.m_MainPanel and, unless told otherwise, starts Co, which destroys it at once, along
 * with its sprite's material.
 */
using UnityEngine;
using System.Collections;

public class Switching : MonoBehaviour
{
    public UISprite m_Sprite;
    protected static RenderTexture m_RT;

    public static Switching g_Instance;

    public static void CreateSwitching()
    {
        CreateSwitching(true);
    }

    public static void CreateSwitching(bool startco)
    {
        // A destroyed instance compares equal to null under Unity's equality, so a new one can be
        // created afterwards.
        if (g_Instance != null) return;

        g_Instance = ((GameObject)Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/Switching"))).GetComponent<Switching>();
		g_Instance.transform.parent = GData.m_MainPanel.transform;
        if (startco) g_Instance.StartCoroutine(g_Instance.Co());
    }

    #region MonoBehaviour
    void Awake()
    {
    }

    void OnDestroy()
    {
        if (m_Sprite.material != null)
        {
            Destroy(m_Sprite.material);
        }
    }
    #endregion

    public IEnumerator Co()
    {
        Destroy(gameObject);
        yield break;
    }
}
