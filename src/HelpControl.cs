/*
 * Top-level help menu that builds one button per distinct heading found in string-table entries
 * 801 to 1000; choosing a button hands its heading to a new HelpSubControl. Open collects the
 * headings into m_Helps, LoadMain rebuilds the button list from the m_CachedHelp template, and
 * base.Open runs the shared open sequence. Only the title slides here: TitleOpen and TitleLeave
 * move it 750 units and then release g_Lock or call NextStep. The buttons in m_Objs are placed at
 * m_LeaveX in Init and back at m_OpenX after leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ParameterSpace;

public class HelpControl : BaseWnd
{
  public static string m_Path = "THSGUIEx/SetWnd/03_Help";

  public GameObject m_MainTitle;
  public GameObject m_MainMenu;
  public UILabel m_MainTitleLabel;
  public Transform m_MainMenuTrans;
  public HelpSet m_CachedHelp;

  private Vector3 m_MainTitleStartPos;
  private Vector3 m_MainPanelStartPos;
  /// <summary>
  /// Keeps the panel's rest position from being read again on later opens, after the panel may have
  /// moved.
  /// </summary>
  private bool m_MainPanelStartSaved = false;

  //大標
  protected List<string> m_Helps = new List<string>();

  void Awake()
  {

  }

  public static HelpControl Create()
  {
    GameObject wnd = Instantiate(Resources.Load(m_Path)) as GameObject;
    HelpControl control = wnd.GetComponent<HelpControl>();
    control.m_Instance = control.gameObject;
    return control;
  }

  /// <summary>
  /// Records the title's rest position, pushes the title 750 units left, and moves every existing
  /// button to m_LeaveX ahead of the slide-in.
  /// </summary>
  protected override void Init()
  {
    m_MainTitleStartPos = m_MainTitle.transform.position;

    m_MainTitle.transform.position += new Vector3(-750, 0, 0);
    foreach (Transform renew in m_Objs)
    {
      renew.localPosition = new Vector3(m_LeaveX, renew.localPosition.y, renew.localPosition.z);
    }

    m_MainTitle.SetActive(true);
    m_MainMenu.SetActive(true);
  }

  public override void Resume()
  {
    if (m_Instance == null)
    {
      HelpControl control = HelpControl.Create();
      control.Open();
    }
    else if (m_Instance != null && !m_MainTitle.activeSelf)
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
    m_MainTitleLabel.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(702u).pString;
    if (!m_MainPanelStartSaved)
    {
      m_MainPanelStartPos = m_MainPanel.gameObject.transform.position;
      m_MainPanelStartSaved = true;
    }

    // Only odd ids are read here. Each is split on the literal characters backslash and n, and the
    // first part becomes a heading when there are at least two parts, so A\nB adds A. m_Helps
    // survives between opens, so Contains stops duplicates.
    foreach (var rowData in TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.RangeData(801u, 1000u))
    {
      if (rowData.id % 2 != 0)
      {
        string[] helps = rowData.pString.Split(new string[] { @"\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        if (helps.Length >= 2)
        {
          if (m_Helps.Contains(helps[0]) == false)
          {
            m_Helps.Add(helps[0]);
          }
        }
      }
    }
    LoadMain();
    base.Open();
  }

  void LoadMain()
  {
    // Destroy only takes effect later in the frame, so DetachChildren empties the container at
    // once. The panel is then moved back and its clip offset zeroed, keeping its size.
    m_Objs.Clear();
    for (int i = 0; i < m_MainMenuTrans.childCount; i++)
    {
      Destroy(m_MainMenuTrans.GetChild(i).gameObject);
    }
    m_MainMenuTrans.DetachChildren();
    m_MainPanel.gameObject.transform.position = m_MainPanelStartPos;
    m_MainPanel.clipRange = new Vector4(0.0f, 0.0f, m_MainPanel.clipRange.z, m_MainPanel.clipRange.w);
    for (int i = 0; i < m_Helps.Count; i++)
    {
      HelpSet clone = Instantiate(m_CachedHelp) as HelpSet;
      clone.transform.parent = m_MainMenuTrans;
      // Buttons stack 154 units apart going down: the third one (i = 2) sits at y = -308.
      clone.transform.localPosition = new Vector3(0.0f, i * -154.0f, 0.0f);
      clone.m_BtnTitle.text = m_Helps[i];
      clone.m_ClickFunc = GotoSub;
      clone.gameObject.SetActive(true);
      m_Objs.Add(clone.transform);
    }
  }

  /// <summary>
  /// Parents the new sub window under this one, registers it as the controller's next window with
  /// LOAD_NEXT_WND and keeps it inactive, then starts this window's leave.
  /// </summary>
  void GotoSub(string Title)
  {
    HelpSubControl wnd = HelpSubControl.Create();
    wnd.m_BigTitle = Title;
    wnd.transform.parent = this.transform;
    m_MainScreenControll.m_NextWnd = wnd;
    m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
    m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
    Leave();
  }

  protected override IEnumerator TitleOpen()
  {
    Vector3 MoveDis = new Vector3(-750, 0, 0);
    float fStartTime = Time.time;
    while (Time.time - fStartTime < m_MoveSpeed)
    {
      float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
      m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis * (1.0f - fFactor);
      yield return new WaitForEndOfFrame();
    }
    m_MainTitle.transform.position = m_MainTitleStartPos;
    MainScreenControll.g_Lock = false;
    yield break;
  }

  protected override IEnumerator TitleLeave()
  {
    Vector3 MoveDis = new Vector3(-750, 0, 0);
    float fStartTime = Time.time;
    while (Time.time - fStartTime < m_MoveSpeed)
    {
      float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
      m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis * fFactor;
      yield return new WaitForEndOfFrame();
    }
    // The title is hidden at the offset, then moved back to rest so the next Init reads the
    // correct start position.
    m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis;
    m_MainTitle.SetActive(false);
    m_MainMenu.SetActive(false);
    m_MainTitle.transform.position = m_MainTitleStartPos;
    foreach (Transform renew in m_Objs)
    {
      renew.localPosition = new Vector3(m_OpenX, renew.localPosition.y, renew.localPosition.z);
    }
    m_MainScreenControll.NextStep();
    yield break;
  }
}
