/*
 * Runs a story selection window that slides its title in and out and hands off to a map window.
 * Init records the title start, parks the title 750 units left, moves every m_Objs transform to
 * local x m_LeaveX, and activates the title and menu. TitleOpen slides the title back; the menu is
 * not animated. Story and IslandStory each create the next window hidden under this one, store it
 * on m_MainScreenControll with LOAD_NEXT_WND, and call Leave. TitleLeave slides the title out,
 * hides the title and menu, restores the start position, returns m_Objs to m_OpenX and calls
 * NextStep.
 */
using UnityEngine;
using System.Collections;

public class StoryWndControll : BaseWnd
{
    #region 物件
    /// <summary>
    /// 標題列
    /// </summary>
    public GameObject m_Title = null;
    /// <summary>
    /// 選單列
    /// </summary>
    public GameObject m_Menu = null;
    /// <summary>
    /// 起始座標
    /// </summary>
    private Vector3 m_TitleStartPos;
    /// <summary>
    /// Wnd的路徑
    /// </summary>
    static public string m_Path = "THSGUIEx/VestigesWnd/VES_STORY";
    #endregion

    #region 產生方程式
    /// <summary>
    /// 產生
    /// </summary>
    /// <returns></returns>
    static public StoryWndControll Create()
    {
        StoryWndControll Wnd = ((GameObject)StoryWndControll.Instantiate(Resources.Load(StoryWndControll.m_Path))).GetComponent<StoryWndControll>();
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
        // Must be read before the shift below, because TitleOpen and TitleLeave compute positions
        // from it.
        m_TitleStartPos = m_Title.transform.position;
        m_Title.transform.position += new Vector3(-750.0F, 0.0F, 0.0F);

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    public override void Resume()
    {
        // A hidden title, which is how TitleLeave leaves it, triggers a reopen; otherwise g_Lock
        // is only released.
        if (m_Instance == null)
        {
            StoryWndControll Wnd = StoryWndControll.Create();
            Wnd.Open();
        }
        else if ((m_Instance != null) && m_Title.activeSelf == false)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }


    /// <summary>
    /// 前往劇情
    /// </summary>
    private void Story()
    {
        // The map is created inactive and parented here. m_NextWnd and m_NextAction are set before
        // Leave, so they are already stored when the window starts leaving.
        VestigesMapControll VesMap = VestigesMapControll.Create();
        VesMap.m_Type = 10u;
        VesMap.m_Group = 101u;
        VesMap.transform.parent = transform;
        VesMap.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = VesMap;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    /// <summary>
    /// 前往島嶼劇情
    /// </summary>
    private void IslandStory()
    {
        // Same hand-off as Story but with VestigesIslandControl and m_Type 11u; no group is set.
        VestigesIslandControl VesMap = VestigesIslandControl.Create();
        VesMap.m_Type = 11u;
        VesMap.transform.parent = transform;
        VesMap.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = VesMap;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    #endregion

    #region 延伸 BaseWnd
    /// <summary>
    /// Wnd的開啟
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0F, 0.0F, 0.0F);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            // The offset shrinks from full to zero: at fFactor 0.25 the title sits 562.5 units
            // left of its start.
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1.0F - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos;
        yield break;
    }

    /// <summary>
    /// Wnd的關閉
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0F, 0.0F, 0.0F);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            // The offset grows from zero: at fFactor 0.5 the title is 375 units left.
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;

        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        // Restored while hidden so the next Init records the true start.
        m_Title.transform.position = m_TitleStartPos;

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion
}
