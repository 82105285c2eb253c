/*
 * A drop-down selector: ComboBtn children register themselves, the box keeps the selected index
 * and shows the matching label, and clicking a button hides the list, updates the selection and
 * calls the optional select and click callbacks.
 */
using TELRELIN;
using UnityEngine;
using System.Collections.Generic;

public class ComboBox : MonoBehaviour
{
    #region 变量

    public UIGrid m_ComboBtnList;
    public UILabel m_NowVal;

    public delegate void ClickFunc(ComboBtn aComboBtn);
    public delegate void SltFunc(ComboBtn aComboBtn, bool bSlt);
    public ClickFunc m_ClickFunc;
    public SltFunc m_SltFunc;

    public int m_nSelect;
    
    public List<ComboBtn> m_ComboBtns = new List<ComboBtn>();

    public bool m_bListShow = false;
    
    #endregion

    #region 标准函式
    
    protected virtual void Start()
    {
        m_ComboBtnList.gameObject.SetActive(false);

        // The `r &&` test uses Unity's bool conversion to skip destroyed entries before comparing
        // indexes.
        ComboBtn tComboBtn = m_ComboBtns.Find(r => r && r.m_nIndex == m_nSelect);
        if (tComboBtn != null)
             m_NowVal.text = tComboBtn.m_BtnVal.text;

        m_ComboBtnList.Reposition();
    }

    protected virtual void Update()
    {

    }

    #endregion

    #region 逻辑

    public virtual void AddComboBtn(ComboBtn aComboBtn)
    {
        if (aComboBtn == null)
            return;

        // Nulls and duplicates are ignored, so a button that registers twice appears once.
        if (m_ComboBtns.Find(r => r == aComboBtn) != null)
            return;

        m_ComboBtns.Add(aComboBtn);
        m_ComboBtnList.Reposition();

        // A button that registers after Start still sets the shown text when its index is the
        // selected one.
        if (aComboBtn.m_nIndex == m_nSelect)
             m_NowVal.text = aComboBtn.m_BtnVal.text;
    }

    protected virtual void ClickComboList()
    {
        // Each call flips visibility, while HideComboBtnList always forces the list closed.
        m_bListShow = !m_bListShow;
        m_ComboBtnList.gameObject.SetActive(m_bListShow);
    }

    public void HideComboBtnList()
    {
        m_bListShow = false;
        m_ComboBtnList.gameObject.SetActive(false);
    }

    public virtual void ClickComboBtn(ComboBtn aComboBtn)
    {
        if (aComboBtn == null)
            return;

        HideComboBtnList();

        m_nSelect = aComboBtn.m_nIndex;
        m_NowVal.text = aComboBtn.m_BtnVal.text;

        foreach (ComboBtn r in m_ComboBtns)
        {
            if (r == null)
                continue;

            // m_SltFunc is called once per live button, with true only for the clicked one, and
            // m_ClickFunc runs after all of them.
            if (m_SltFunc != null) 
                m_SltFunc(r, r == aComboBtn);
        }

        if (m_ClickFunc != null)
            m_ClickFunc(aComboBtn);
    }

    #endregion
}
