/*
 * Shows a picture from the government atlas chosen by the data's uPic, and passes drag, release
 * and click events to optional delegates set by the owner.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class SmallNewsSet : MonoBehaviour {

    public UISprite m_Picture;

    public delegate void Click();
    public Click m_ClickFunc;
    public delegate void Drag(Vector2 Delta);
    public Drag m_DragFunc;
    public delegate void Release();
    public Release m_ReleaseFunc;

    public void SetData(M2C_DB_GOVERNMENT_DATA data)
    {                
        m_Picture.atlas = GData.dataLoadManager.LoadObject("Data/government/government").GetComponent<UIAtlas>();
        // Unknown picture ids fall back to sprite "1".
        if (m_Picture.atlas.GetSprite(data.uPic.ToString()) != null)
        {
            m_Picture.spriteName = data.uPic.ToString();
        }
        else
            m_Picture.spriteName = "1";
    }

    void OnDrag(Vector2 Delta)
    {
        if (m_DragFunc != null)
        {
            m_DragFunc(Delta);
        }
    }

    void OnRelease()
    {
        if (m_ReleaseFunc != null)
        {
            m_ReleaseFunc();
            // Coroutines are stopped only when a release handler is set.
            StopAllCoroutines();
        }
    }

    void OnOpenClick()
    {
        // Clicks do nothing until the owner assigns m_ClickFunc.
        if (m_ClickFunc != null)
        {
            m_ClickFunc();
        }
    }
}
