/*
 * Window that shows one help entry's heading and body text, sliding its title in from the left and
 * its menu in from the right. Callers set m_SubTitle and m_Content before Open. Init copies them
 * into the labels, records the rest positions and shifts the panels 750 units out. WndOpen slides
 * the panels back; WndLeave slides them out, hides them, restores the rest positions, resets the
 * scroll and calls NextStep.
 */
using System.Collections;
using UnityEngine;
using ParameterSpace;

public class HelpContentControl : BaseWnd
{
  public static string m_Path = "THSGUIEx/SetWnd/03_Help_Content";

  public GameObject m_ContentTitle;
  public GameObject m_ContentMenu;
  public UILabel m_ContentTitleLabel;
  public UILabel m_ContentLabel;
  public UIDraggablePanel m_ContentPanel;

  private Vector3 m_ContentTitleStartPos;
  private Vector3 m_ContentMenuStartPos;

  //資訊
  public string m_SubTitle = string.Empty;
  /// <summary>
  /// Body text for m_ContentLabel; it is left empty when the chosen subheading has no stored entry.
  /// </summary>
  public string m_Content = string.Empty;

  public static HelpContentControl Create()
  {
    GameObject wnd = Instantiate(Resources.Load(m_Path)) as GameObject;
    HelpContentControl control = wnd.GetComponent<HelpContentControl>();
    control.m_Instance = control.gameObject;
    return control;
  }

  protected override void Init()
  {
    m_ContentTitleStartPos = m_ContentTitle.transform.position;
    m_ContentMenuStartPos = m_ContentMenu.transform.position;

    m_ContentTitle.transform.position += new Vector3(-750, 0, 0);
    m_ContentMenu.transform.position += new Vector3(750, 0, 0);

    m_ContentTitleLabel.text = m_SubTitle;
    m_ContentLabel.text = m_Content;

    m_ContentTitle.SetActive(true);
    m_ContentMenu.SetActive(true);
  }

  public override void Resume()
  {
    if (m_Instance == null)
    {
      HelpContentControl wnd = HelpContentControl.Create();
      // Create returns a fresh instance, so the heading and body are copied across before Open,
      // which reads them in Init.
      wnd.m_SubTitle = m_SubTitle;
      wnd.m_Content = m_Content;
      wnd.Open();
    }
    else if (m_Instance != null && !m_ContentTitle.activeSelf)
    {
      Open();
    }
    else
    {
      MainScreenControll.g_Lock = false;
    }
  }

  public override void Open()
  {
    Init();
    StartCoroutine(WndOpen());
  }

  public override void Leave()
  {
    StartCoroutine(WndLeave());
  }

  IEnumerator WndOpen()
  {
    Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
    Vector3 MenuMoveDis = new Vector3(750, 0, 0);
    float fStartTime = Time.time;
    while (Time.time - fStartTime < m_MoveSpeed)
    {
      float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
      // The offset shrinks linearly: with fFactor at 0.25, the title is 562.5 units left of rest.
      m_ContentTitle.transform.position = m_ContentTitleStartPos + TitleMoveDis * (1.0f - fFactor);
      m_ContentMenu.transform.position = m_ContentMenuStartPos + MenuMoveDis * (1.0f - fFactor);
      yield return new WaitForEndOfFrame();
    }
    m_ContentTitle.transform.position = m_ContentTitleStartPos;
    m_ContentMenu.transform.position = m_ContentMenuStartPos;
    MainScreenControll.g_Lock = false;
    yield break;
  }

  IEnumerator WndLeave()
  {
    Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
    Vector3 MenuMoveDis = new Vector3(750, 0, 0);
    float fStartTime = Time.time;
    while (Time.time - fStartTime < m_MoveSpeed)
    {
      float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
      m_ContentTitle.transform.position = m_ContentTitleStartPos + TitleMoveDis * fFactor;
      m_ContentMenu.transform.position = m_ContentMenuStartPos + MenuMoveDis * fFactor;
      yield return new WaitForEndOfFrame();
    }
    m_ContentTitle.transform.position = m_ContentTitleStartPos + TitleMoveDis;
    m_ContentMenu.transform.position = m_ContentMenuStartPos + MenuMoveDis;
    m_ContentTitle.SetActive(false);
    m_ContentMenu.SetActive(false);
    // Restored to rest after hiding, so the next Init captures the true rest positions.
    m_ContentTitle.transform.position = m_ContentTitleStartPos;
    m_ContentMenu.transform.position = m_ContentMenuStartPos;
    // Resets the draggable panel's drag amount to (0,0), so the next view does not keep the
    // previous scroll.
    m_ContentPanel.SetDragAmount(0.0f, 0.0f, true);
    m_MainScreenControll.NextStep();
    yield break;
  }
}
