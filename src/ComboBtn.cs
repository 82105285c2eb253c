/*
 * A selectable entry of a ComboBox: on Start it finds the nearest parent ComboBox if none is set,
 * wires a UIButtonMessage to call ClickBtn on itself, and registers with the box.
 */
using TELRELIN;
using UnityEngine;

public class ComboBtn : MonoBehaviour
{
    #region 变量

    public int m_nIndex;

    public UILabel m_BtnVal;
    public UISprite m_BtnBG;

    public ComboBox m_ComboBox;
    
    #endregion

    #region 标准函式
    
    protected virtual void Start()
    {
        if (m_ComboBox == null)
            FindComBox();

        gameObject.AddComponent<UIButtonMessage>();
        gameObject.GetComponent<UIButtonMessage>().target = gameObject;
        gameObject.GetComponent<UIButtonMessage>().functionName = "ClickBtn";

        // A button with no ComboBox in its parents registers nowhere, and its clicks do nothing.
        if (m_ComboBox != null)
            m_ComboBox.AddComboBtn(this);
    }

    protected virtual void Update()
    {

    }

    #endregion

    #region 逻辑

    protected void FindComBox()
    {
        m_ComboBox = NGUITools.FindInParents<ComboBox>(this.gameObject);
    }

    protected virtual void ClickBtn(GameObject go)
    {
        if (m_ComboBox == null) 
            return;

        m_ComboBox.ClickComboBtn(this);
    }

    #endregion
}
