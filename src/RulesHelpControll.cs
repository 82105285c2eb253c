/*
 * Shows a help page whose window title, reading title and body text are set through SetData. Init
 * records the title and menu start positions, moves every m_Objs transform to local x m_LeaveX,
 * and activates the title and menu. TitleOpen and TitleLeave override BaseWnd coroutines: they
 * slide the title in from 750 units left and the menu from 750 units right, then back out.
 * TitleLeave then hides both, moves m_Objs to m_OpenX, restores the start positions and calls
 * m_MainScreenControll.NextStep. A click is forwarded to m_ClickFunc.
 */
using UnityEngine;
using System.Collections;

public class RulesHelpControll : BaseWnd
{
    #region 物件
    /// <summary>
    /// 標題欄
    /// </summary>
    public GameObject m_Title = null;
    /// <summary>
    /// 選單欄位
    /// </summary>
    public GameObject m_Menu = null;
    /// <summary>
    /// 拖 Panel
    /// </summary>
    public UIDraggablePanel m_DragPanel = null;
    /// <summary>
    /// 面板的標題
    /// </summary>
    public UILabel m_TitleLabel = null;
    /// <summary>
    /// 閱讀標題
    /// </summary>
    public UILabel m_ReadTitle = null;
    /// <summary>
    /// 閱讀內容
    /// </summary>
    public UILabel m_ReadContect = null;
    public GameObject m_ReportMailBtn = null;

    /// <summary>
    /// Title起始位置
    /// </summary>
    private Vector3 m_TitleStartPos;
    /// <summary>
    /// 選單起始位置
    /// </summary>
    private Vector3 m_MenuStartPos;
    /// <summary>
    /// 閱讀起始位置
    /// </summary>
    private Vector3 m_ReadStartPos;
    /// <summary>
    /// 當前Mail
    /// </summary>
    MailSet m_NowMail;

    /// <summary>
    /// Wnd的路徑
    /// </summary>
    static public string m_Path = "THSGUIEx/VestigesWnd/RulesHelp";
    #endregion

    #region 產生方程式

    static public RulesHelpControll Create()
    {
        RulesHelpControll Wnd = ((GameObject)RulesHelpControll.Instantiate(Resources.Load(RulesHelpControll.m_Path))).GetComponent<RulesHelpControll>();
        Wnd.m_Instance = Wnd.gameObject;
        return Wnd;
    }

    #endregion

    #region 初始化

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        // Start positions are recorded without an offset. TitleOpen places the title and menu at
        // their offset positions on its first frame, since fFactor starts near 0.
        m_TitleStartPos = m_Title.transform.position;
        m_MenuStartPos = m_Menu.transform.position;

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }

   
        m_Title.SetActive(true);
        m_Menu.SetActive(true);

    }

    public override void Resume()
    {
        // Reopening here depends on the whole window's activeSelf, not the title. An active window
        // only releases g_Lock.
        if (m_Instance == null)
        {
            RulesHelpControll Wnd = RulesHelpControll.Create();
            Wnd.Open();
        }
        else if ( (this.m_Instance != null) && m_Instance.activeSelf == false)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// Sets the window title, reading title and body text labels, and touches no layout.
    /// </summary>
    public void SetData(string sWndTitel, string sReadTitle, string sReadContect)
    {
        m_TitleLabel.text = sWndTitel;

        m_ReadTitle.text = sReadTitle;
        m_ReadContect.text = sReadContect;
    }

    /// <summary>
    /// 返回按下
    /// </summary>
    private void OnClick()
    {
        // With no handler assigned, the click does nothing.
        if (m_ClickFunc != null)
        {
            m_ClickFunc(this);
        }
    }

    //Action設定
    public delegate void Click(RulesHelpControll NowSet);
    /// <summary>
    /// Receives this window on each click and may be left null.
    /// </summary>
    public Click m_ClickFunc;
    #endregion

    #region 延伸 BaseWnd
    /// <summary>
    /// Wnd開啟
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0F, 0.0F, 0.0F);
        Vector3 MenuMoveDis = new Vector3(750.0F, 0.0F, 0.0F);
        
        float fStartTime = Time.time;

        // fFactor runs from 0 toward 1 over m_MoveSpeed seconds. The loop ends before reaching 1,
        // so the positions are snapped to the start afterwards.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_Title.transform.position = Vector3.Lerp(m_TitleStartPos + TitleMoveDis, m_TitleStartPos, fFactor) ;
            m_Menu.transform.position = Vector3.Lerp(m_MenuStartPos + MenuMoveDis, m_MenuStartPos, fFactor) ;

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos;
        m_Menu.transform.position = m_MenuStartPos;

        yield break;
    }

    /// <summary>
    /// Wnd離開
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0F, 0.0F, 0.0F);
        Vector3 MenuMoveDis = new Vector3(750.0F, 0.0F, 0.0F);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_Title.transform.position = Vector3.Lerp(m_TitleStartPos, m_TitleStartPos + TitleMoveDis, fFactor);
            m_Menu.transform.position = Vector3.Lerp(m_MenuStartPos, m_MenuStartPos + MenuMoveDis, fFactor);

            yield return new WaitForEndOfFrame();
        }

        // Snaps to the fully offset positions before hiding.
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_Menu.transform.position = m_MenuStartPos + MenuMoveDis;

        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        // m_Objs go back to m_OpenX, the opposite of Init's m_LeaveX.
        foreach (Transform Obj in m_Objs)
        {      
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);     
        }
        
        // Start positions are restored while hidden so the next Init records them again.
        m_Title.transform.position = m_TitleStartPos;
        m_Menu.transform.position = m_MenuStartPos;
        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion
}
