/*
 * Row button: BtnClick passes its label text to m_ClickFunc when one is assigned.
 */
using UnityEngine;

public class HelpSet : MonoBehaviour
{
  public UILabel m_BtnTitle;
  public Click m_ClickFunc;

  public delegate void Click(string Title);

  void BtnClick()
  {
    if (m_ClickFunc != null)
    {
      m_ClickFunc(m_BtnTitle.text);
    }
  }
}
