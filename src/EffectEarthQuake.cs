/*
 * Shakes the battle camera and background along sine curves for nParam[0] ms, with amplitudes
 * nParam[1] and nParam[2] and half-cycle counts nParam[3] and nParam[4].
 */
using UnityEngine;

public class EffectEarthQuake : EffectBase
{
    private Vector3 m_Pos;
    private TextureWrapMode m_WrapMode;

    protected override void OnStart()
    {
        m_Pos = m_BattleWnd.m_Background.transform.position;
        m_WrapMode = m_BattleWnd.m_Background.mainTexture.wrapMode;
        // Repeat wrapping lets the shifted uvRect tile the texture; OnDestroy puts the original
        // mode back.
        m_BattleWnd.m_Background.mainTexture.wrapMode = TextureWrapMode.Repeat;
    }

    protected override void OnUpdate(float time)
    {
        if (time * 1000 > m_EffectData.nParam[0])
        {
            Destroy(this);
        }
        else
        {
            float x = Mathf.Sin(time * 1000 / m_EffectData.nParam[0] * Mathf.PI * m_EffectData.nParam[3]) * m_EffectData.nParam[1];
            float y = Mathf.Sin(time * 1000 / m_EffectData.nParam[0] * Mathf.PI * m_EffectData.nParam[4]) * m_EffectData.nParam[2];
            GData.m_CameraBattle.transform.position = new Vector3(x, y, 0);
            m_BattleWnd.m_Background.transform.position = m_Pos + new Vector3(x, y, 0);
            // The offset is turned into a fraction of the view size: with orthographic size 1 and
            // aspect 1.5, x = 0.3 shifts u by 0.3 / 1 / 1.5 / 2 = 0.1.
            m_BattleWnd.m_Background.uvRect = new Rect(x / GData.m_CameraBattle.camera.orthographicSize / GData.m_CameraBattle.camera.aspect / 2, y / GData.m_CameraBattle.camera.orthographicSize / 2, 1, 1);
        }
    }

    private void OnDestroy()
    {
        if (!m_bStarted)
            return;
        GData.m_CameraBattle.transform.position = Vector3.zero;
        m_BattleWnd.m_Background.transform.position = m_Pos;
        m_BattleWnd.m_Background.uvRect = new Rect(0, 0, 1, 1);
        m_BattleWnd.m_Background.mainTexture.wrapMode = m_WrapMode;
    }
}
