/*
 * Window that slides a title and a menu into view, shows the player's id, and sends a hashed
 * password to the server to produce a continue code. Init records the panels' rest positions and
 * pushes them 750 units apart. Open fills the labels and runs WndOpen to slide them back. Leave
 * runs WndLeave, which slides them out, hides them, restores the rest positions and calls NextStep
 * on the main screen controller. The static MainScreenControll.g_Lock is set while a request is
 * pending and is cleared by ProduceResponse, OnTimeout, the end of WndOpen, or a Resume that finds
 * the window already showing.
 */
using System.Collections;
using UnityEngine;
using ParameterSpace;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class ContinueCodeControl : BaseWnd
{
  public static string m_Path = "THSGUIEx/SetWnd/05_ContinueCode";

  public GameObject m_ContinueCodeTitle;
  public GameObject m_ContinueCodeMenu;
  public UIInput m_Password;
  public UILabel m_ContinueID;

  private Vector3 m_ContinueCodeTitleStartPos;
  private Vector3 m_ContinueCodeMenuStartPos;

  /// <summary>
  /// Instantiates the prefab at m_Path and stores its GameObject in m_Instance, which Resume tests
  /// to decide whether a new window is needed.
  /// </summary>
  public static ContinueCodeControl Create()
  {
    GameObject wnd = Instantiate(Resources.Load(m_Path)) as GameObject;
    ContinueCodeControl control = wnd.GetComponent<ContinueCodeControl>();
    control.m_Instance = control.gameObject;
    return control;
  }

  /// <summary>
  /// The rest positions are read from the current transforms, so they must already be at rest here;
  /// if they were not, the shifted position would be captured and the slide-in would end 750 units
  /// off.
  /// </summary>
  protected override void Init()
  {
    m_ContinueCodeTitleStartPos = m_ContinueCodeTitle.transform.position;
    m_ContinueCodeMenuStartPos = m_ContinueCodeMenu.transform.position;

    m_ContinueCodeTitle.transform.position += new Vector3(-750.0f, 0.0f, 0.0f);
    m_ContinueCodeMenu.transform.position += new Vector3(750.0f, 0.0f, 0.0f);

    m_ContinueCodeTitle.SetActive(true);
    m_ContinueCodeMenu.SetActive(true);
  }

  /// <summary>
  /// Creates and opens a fresh window when none exists, and reopens this one when its title is
  /// hidden. Otherwise it only releases g_Lock, because the window is already showing.
  /// </summary>
  public override void Resume()
  {
    if (m_Instance == null)
    {
      ContinueCodeControl wnd = ContinueCodeControl.Create();
      wnd.Open();
    }
    else if (m_Instance != null && !m_ContinueCodeTitle.activeSelf)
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
    // String entry 738 is used as a format string, filled with the player's invite id after it
    // passes through AddStringPoint.
    m_ContinueID.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(738u).pString, GData.PlayerParams.AddStringPoint(GData.PlayerParams.m_pInviteId));
    m_Password.defaultText = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(742u).pString;
    // The input starts out holding the same text as its default prompt, entry 742.
    m_Password.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(742u).pString;
    StartCoroutine(WndOpen());
  }

  public override void Leave()
  {
    StartCoroutine(WndLeave());
  }

  /// <summary>
  /// Validates the entry before sending; every failure shows a message and returns without touching
  /// g_Lock. An empty entry passes all three checks.
  /// </summary>
  void Produce()
  {
    if (m_Password.text.Length > 12)
    {
      CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1059u).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(743u).pString);
      return;
    }
    // Each ASCII letter or digit is one match, so any other character makes the count fall short:
    // "ab_1" gives 3 matches against a length of 4 and is rejected.
    if (System.Text.RegularExpressions.Regex.Matches(m_Password.text, @"[a-zA-Z0-9]").Count != m_Password.text.Length)
    {
      CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1011u).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(778u).pString);
      return;
    }
    foreach (char c in m_Password.text)
    {
      if (!char.IsNumber(c) && !char.IsLetter(c))
      {
        CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1059u).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(743u).pString);
        return;
      }
    }
    // Drops the request while another locked operation is pending; once set here, the lock stays
    // held until ProduceResponse or OnTimeout clears it.
    if (MainScreenControll.g_Lock == true)
      return;
    MainScreenControll.g_Lock = true;
    // Only the MD5 digest of the text is sent, encoded with the platform default encoding, not the
    // text itself.
    C2M_ProduceContinueCode packet = new C2M_ProduceContinueCode()
    {
      Password = TELRELIN.Utility.MD5(System.Text.Encoding.Default.GetBytes(m_Password.text)),
    };
    NetworkTask.PostPacket(packet, this);
  }

  /// <summary>
  /// Clears g_Lock and shows the deadline. The DateTime constructor reads Deadline as a tick count,
  /// which is then formatted as year/month/day hours:minutes:seconds.
  /// </summary>
  public void ProduceResponse(long Deadline)
  {
    MainScreenControll.g_Lock = false;
    CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1035u).pString, string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(734u).pString, new System.DateTime(Deadline).ToString("yyyy/MM/dd HH:mm:ss")));
  }

  void OnTimeout()
  {
    MainScreenControll.g_Lock = false;
  }

  IEnumerator WndOpen()
  {
    Vector3 TitleMoveDis = new Vector3(-750.0f, 0.0f, 0.0f);
    Vector3 MenuMoveDis = new Vector3(750.0f, 0.0f, 0.0f);
    float fStartTime = Time.time;
    // m_MoveSpeed acts as the slide duration in seconds: with 0.5, after 0.25 s fFactor is 0.5 and
    // the title sits 375 units left of rest.
    while (Time.time - fStartTime < m_MoveSpeed)
    {
      float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
      m_ContinueCodeTitle.transform.position = Vector3.Lerp(m_ContinueCodeTitleStartPos + TitleMoveDis, m_ContinueCodeTitleStartPos, fFactor);
      m_ContinueCodeMenu.transform.position = Vector3.Lerp(m_ContinueCodeMenuStartPos + MenuMoveDis, m_ContinueCodeMenuStartPos, fFactor);
      yield return new WaitForEndOfFrame();
    }
    // Snaps both panels to the exact rest position, because the loop exits before fFactor reaches
    // 1, and then releases g_Lock.
    m_ContinueCodeTitle.transform.position = m_ContinueCodeTitleStartPos;
    m_ContinueCodeMenu.transform.position = m_ContinueCodeMenuStartPos;
    MainScreenControll.g_Lock = false;
    yield break;
  }

  IEnumerator WndLeave()
  {
    Vector3 TitleMoveDis = new Vector3(-750.0f, 0.0f, 0.0f);
    Vector3 MenuMoveDis = new Vector3(750.0f, 0.0f, 0.0f);
    float fStartTime = Time.time;
    while (Time.time - fStartTime < m_MoveSpeed)
    {
      float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
      m_ContinueCodeTitle.transform.position = Vector3.Lerp(m_ContinueCodeTitleStartPos, m_ContinueCodeTitleStartPos + TitleMoveDis, fFactor);
      m_ContinueCodeMenu.transform.position = Vector3.Lerp(m_ContinueCodeMenuStartPos, m_ContinueCodeMenuStartPos + MenuMoveDis, fFactor);
      yield return new WaitForEndOfFrame();
    }
    m_ContinueCodeTitle.transform.position = m_ContinueCodeTitleStartPos + TitleMoveDis;
    m_ContinueCodeMenu.transform.position = m_ContinueCodeMenuStartPos + MenuMoveDis;
    // Hides both panels at the offset position, then resets them to rest so that a later Init
    // records the right start positions.
    m_ContinueCodeTitle.SetActive(false);
    m_ContinueCodeMenu.SetActive(false);
    m_ContinueCodeTitle.transform.position = m_ContinueCodeTitleStartPos;
    m_ContinueCodeMenu.transform.position = m_ContinueCodeMenuStartPos;
    m_MainScreenControll.NextStep();
    yield break;
  }
}
