/*
 * Second help level, which lists the subheadings under the heading in m_BigTitle and opens a
 * HelpContentControl with the chosen one's text. Open scans string-table entries 801 to 1000. It
 * pairs each odd row's heading and subheading with the body in the even row that follows, storing
 * them in the sorted m_SubHelps. LoadSub then builds one button per key from m_CachedSubHelp. The
 * title slides like the top-level menu's, releasing g_Lock on open and calling NextStep after
 * leaving.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ParameterSpace;

public class HelpSubControl : BaseWnd
{
  public static string m_Path = "THSGUIEx/SetWnd/03_Help_Sub";

  //大標
  public GameObject m_SubTitle;
  public GameObject m_SubMenu;
  public UILabel m_SubTitleLabel;
  public Transform m_SubMenuTrans;
  public HelpSet m_CachedSubHelp;

  private Vector3 m_SubTitleStartPos;

  //小標資訊
  public string m_BigTitle = string.Empty;
  /// <summary>
  /// Maps each subheading to its body text. SortedList orders the keys, so the buttons appear in
  /// sorted order rather than table order.
  /// </summary>
  SortedList<string, string> m_SubHelps = new SortedList<string, string>();

  public static HelpSubControl Create()
  {
    GameObject wnd = Instantiate(Resources.Load(m_Path)) as GameObject;
    HelpSubControl control = wnd.GetComponent<HelpSubControl>();
    control.m_Instance = control.gameObject;
    return control;
  }

  protected override void Init()
  {
    m_SubTitleStartPos = m_SubTitle.transform.position;
    m_SubTitle.transform.position += new Vector3(-750.0f, 0, 0);
    m_SubTitle.SetActive(true);
    m_SubMenu.SetActive(true);
  }

  public override void Resume()
  {
    if (m_Instance == null)
    {
      HelpSubControl wnd = HelpSubControl.Create();
      // Fresh instances start with an empty m_BigTitle, so the heading is copied before Open
      // filters by it.
      wnd.m_BigTitle = m_BigTitle;
      wnd.Open();
    }
    else if (m_Instance != null && !m_SubTitle.activeSelf)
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
    m_SubTitleLabel.text = m_BigTitle;

    string bigTitle = string.Empty;
    string subTitle = string.Empty;
    foreach (var rowData in TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.RangeData(801u, 1000u))
    {
      if (rowData.id % 2 != 0)
      {
        string[] helps = rowData.pString.Split(new string[] { @"\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        if (helps.Length >= 2)
        {
          // Kept in the outer variables so that the next even row can tell which subheading its
          // body belongs to.
          bigTitle = helps[0];
          subTitle = helps[1];
          if (m_BigTitle == bigTitle)
          {
            // SortedList.Add throws on a duplicate key, and m_SubHelps persists across opens, so
            // existing keys are skipped.
            if (m_SubHelps.ContainsKey(subTitle) == false)
            {
              m_SubHelps.Add(subTitle, string.Empty);
            }
          }
        }
      }
      else
      {
        // A body is stored only when the row just before it set a matching heading and subheading,
        // and both are cleared after every even row. With m_BigTitle A, rows 801 A\nB and 802 text
        // give B mapped to text. An even row after a non-matching or unsplittable odd row is
        // ignored.
        if (bigTitle != string.Empty && subTitle != string.Empty
          && m_BigTitle == bigTitle && m_SubHelps.ContainsKey(subTitle) == true)
        {
          m_SubHelps[subTitle] = rowData.pString;
        }
        bigTitle = string.Empty;
        subTitle = string.Empty;
      }
    }
    LoadSub();
    base.Open();
  }

  void LoadSub()
  {
    m_Objs.Clear();
    for (int i = 0; i < m_SubMenuTrans.childCount; i++)
    {
      Destroy(m_SubMenuTrans.GetChild(i).gameObject);
    }
    // Destroy is deferred, so DetachChildren clears the container at once, before the new buttons
    // are added.
    m_SubMenuTrans.DetachChildren();
    string[] sub = GetSmallTitle();
    for (int i = 0; i < sub.Length; i++)
    {
      HelpSet clone = Instantiate(m_CachedSubHelp) as HelpSet;
      clone.transform.parent = m_SubMenuTrans;
      // Buttons are spaced 154 units apart, going down from the container origin.
      clone.transform.localPosition = new Vector3(0.0f, i * -154.0f, 0.0f);
      clone.m_BtnTitle.text = sub[i];
      clone.m_ClickFunc = GotoContent;
      clone.gameObject.SetActive(true);
      m_Objs.Add(clone.transform);
    }
  }

  string[] GetSmallTitle()
  {
    return m_SubHelps.Keys.ToArray();
  }

  void GotoContent(string SmallTilte)
  {
    HelpContentControl wnd = HelpContentControl.Create();
    wnd.m_SubTitle = SmallTilte;
    // A title without a stored entry gets empty body text.
    if (m_SubHelps.ContainsKey(SmallTilte))
    {
      wnd.m_Content = m_SubHelps[SmallTilte];
    }
    else
    {
      wnd.m_Content = string.Empty;
    }
    // The content window is parented here, registered as the controller's next window, and kept
    // inactive while this window leaves.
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
      m_SubTitle.transform.position = m_SubTitleStartPos + MoveDis * (1.0f - fFactor);
      yield return new WaitForEndOfFrame();
    }
    m_SubTitle.transform.position = m_SubTitleStartPos;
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
      m_SubTitle.transform.position = m_SubTitleStartPos + MoveDis * fFactor;
      yield return new WaitForEndOfFrame();
    }
    // The title is hidden at the offset and then returned to rest, and the buttons go back to
    // m_OpenX, so the next Init starts from the correct positions.
    m_SubTitle.transform.position = m_SubTitleStartPos + MoveDis;
    m_SubTitle.SetActive(false);
    m_SubMenu.SetActive(false);
    m_SubTitle.transform.position = m_SubTitleStartPos;
    foreach (Transform renew in m_Objs)
    {
      renew.localPosition = new Vector3(m_OpenX, renew.localPosition.y, renew.localPosition.z);
    }
    m_MainScreenControll.NextStep();
    yield break;
  }
}
