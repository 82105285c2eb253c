/*
 * Settings panel with on/off toggles for music, sound and several hint options, each persisted in
 * PlayerPrefs under its own key. Awake reads each key, treating a missing key as on, and sets the
 * paired On and Off sprites to match. OnSystemOn and OnSystemOff write the key and swap the pair.
 * Open captures the title and menu home positions in Init, then WndOpen slides them in from 750
 * units off to each side; Leave slides them back out, hides them and calls NextStep.
 * MainScreenControll.g_Lock is released when the opening slide ends or when Resume finds the panel
 * already showing.
 */
using UnityEngine;
using System.Collections;

public class SystemControll : BaseWnd 
{
    public GameObject m_Title;
    public GameObject m_Menu;


    /// 物件初始座標
    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;

    public static string m_Path = "THSGUIEx/SetWnd/02_System";

    /// <summary>
    /// On and Off sprites pair by index: element i of both arrays belongs to the same setting.
    /// </summary>
    public UISprite[] m_SystemOn = new UISprite[6];         // 音效/音樂開關on
    public UISprite[] m_SystemOff = new UISprite[6];        // 音效/音樂開關off 

    void Awake()
    {
        // 音樂
        m_SystemOff[0].name = m_SystemOn[0].name = "SystemMusic";
        string key = "SystemMusic";
        // The default of 1 makes a missing key count as enabled, and any nonzero stored value
        // counts as on.
        bool bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[0].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[0].spriteName = (bBool) ? "0073" : "0070";
        // The sprite matching the current state loses its collider, so only the opposite choice is
        // clickable. With music stored as 0, On gets "0073" with its collider enabled, and Off
        // gets "0070" with its collider disabled.
        m_SystemOn[0].collider.enabled = !bBool;
        m_SystemOff[0].collider.enabled = bBool;
        // 音效
        m_SystemOff[1].name = m_SystemOn[1].name = "SystemSound";
        key = "SystemSound";
        bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[1].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[1].spriteName = (bBool) ? "0073" : "0070";
        m_SystemOn[1].collider.enabled = !bBool;
        m_SystemOff[1].collider.enabled = bBool;

        // 屬性提示
        m_SystemOff[2].name = m_SystemOn[2].name = "SystemElement";
        key = "SystemElement";
        bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[2].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[2].spriteName = (bBool) ? "0073" : "0070";
        m_SystemOn[2].collider.enabled = !bBool;
        m_SystemOff[2].collider.enabled = bBool;

        // 職業提示
        m_SystemOff[3].name = m_SystemOn[3].name = "SystemType";
        key = "SystemType";
        bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[3].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[3].spriteName = (bBool) ? "0073" : "0070";
        m_SystemOn[3].collider.enabled = !bBool;
        m_SystemOff[3].collider.enabled = bBool;

        // 效果提示
        m_SystemOff[4].name = m_SystemOn[4].name = "SystemEffect";
        key = "SystemEffect";
        bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[4].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[4].spriteName = (bBool) ? "0073" : "0070";
        m_SystemOn[4].collider.enabled = !bBool;
        m_SystemOff[4].collider.enabled = bBool;

        // 施法提示
        m_SystemOff[5].name = m_SystemOn[5].name = "SystemCast";
        key = "SystemCast";
        bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[5].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[5].spriteName = (bBool) ? "0073" : "0070";
        m_SystemOn[5].collider.enabled = !bBool;
        m_SystemOff[5].collider.enabled = bBool;

        // 解謎提示
        m_SystemOff[6].name = m_SystemOn[6].name = "SystemPuzzle";
        key = "SystemPuzzle";
        bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[6].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[6].spriteName = (bBool) ? "0073" : "0070";
        m_SystemOn[6].collider.enabled = !bBool;
        m_SystemOff[6].collider.enabled = bBool;
        // 戰鬥說明
        m_SystemOff[7].name = m_SystemOn[7].name = "SystemBattleTip";
        key = "SystemBattleTip";
        bBool = PlayerPrefs.GetInt(key, 1) != 0;
        m_SystemOn[7].spriteName = (bBool) ? "0070" : "0073";
        m_SystemOff[7].spriteName = (bBool) ? "0073" : "0070";
        m_SystemOn[7].collider.enabled = !bBool;
        m_SystemOff[7].collider.enabled = bBool;
    }

    public static SystemControll Create()
    {
        SystemControll ShopControl = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<SystemControll>();
        ShopControl.m_Instance = ShopControl.gameObject;
        return ShopControl;
    }
    protected override void Init()
    {
        // Positions must be captured before the shift below, otherwise the home position would
        // include the offset.
        m_TitleStartPos = m_Title.transform.position;
        m_MenuStartPos = m_Menu.transform.position;

        // The ±750 offsets match TitleMoveDis and MenuMoveDis in WndOpen, so the slide starts
        // exactly here.
        m_Title.transform.position = m_Title.transform.position + new Vector3(-750, 0, 0);
        m_Menu.transform.position = m_Menu.transform.position + new Vector3(750, 0, 0);

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }
    public override void Resume()
    {
        // There are three cases: no instance creates and opens a new panel, a hidden panel
        // reopens, and an already visible one only releases the lock.
        if (m_Instance == null)
        {
            SystemControll BuyPointCont = Create();
            BuyPointCont.Open();
        }
        else
        {
            if (m_Instance != null && m_Title.activeSelf == false)
            {
                Open();
            }
            else
            {
                // Nothing is animated in this case, so the lock that WndOpen would otherwise clear
                // is released here.
                MainScreenControll.g_Lock = false;
            }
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
    




    private void OnSystemOn(GameObject go)
    {
        int i;
        // Finds the clicked sprite by object identity; the index found also addresses the paired
        // Off sprite.
        for (i = 0; i < m_SystemOn.Length; i++)
        {
            if (m_SystemOn[i].gameObject == go)
                break;
        }

        // An object that is not one of the On sprites is ignored and nothing is written.
        if (i >= m_SystemOn.Length)
            return;

        // The key is the name given in Awake, and 1 reads back as on.
        PlayerPrefs.SetInt(go.name, 1);

        m_SystemOn[i].collider.enabled = false;
        m_SystemOn[i].spriteName = "0070";
        m_SystemOff[i].collider.enabled = true;
        m_SystemOff[i].spriteName = "0073";
    }
    private void OnSystemOff(GameObject go)
    {
        int i;
        for (i = 0; i < m_SystemOff.Length; i++)
        {
            if (m_SystemOff[i].gameObject == go)
                break;
        }

        if (i >= m_SystemOff.Length)
            return;

            // 0 reads back as off the next time Awake runs.
            PlayerPrefs.SetInt(go.name, 0);

        m_SystemOff[i].collider.enabled = false;
        m_SystemOff[i].spriteName = "0070";
        m_SystemOn[i].collider.enabled = true;
        m_SystemOn[i].spriteName = "0073";
    }

    private void OnSystemMusic()
    {
        MainScreenControll.g_Instance.OnMusic();
    }
    
    #region WndCation 
    /// Act/wnd Open/Leave
    /// <summary>
    /// wnd open時候執的動作
    /// </summary>
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

        float fStartTime = Time.time;
        // The factor runs from 0 toward 1. With m_MoveSpeed 0.5, after 0.25 s the factor is 0.5
        // and the title sits 375 units left of home. If m_MoveSpeed is 0 or less, the loop is
        // skipped.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = Vector3.Lerp(m_TitleStartPos + TitleMoveDis, m_TitleStartPos, fFactor);
            m_Menu.transform.position = Vector3.Lerp(m_MenuStartPos + MenuMoveDis, m_MenuStartPos, fFactor);

            yield return new WaitForEndOfFrame();
        }
        // Snaps to home, since the last loop frame left the factor below 1.
        m_Title.transform.position = m_TitleStartPos;
        m_Menu.transform.position = m_MenuStartPos;

        MainScreenControll.g_Lock = false;
    }
    /// <summary>
    /// wnd leave時候執行的動作
    /// </summary>
    IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = Vector3.Lerp(m_TitleStartPos, m_TitleStartPos + TitleMoveDis, fFactor);
            m_Menu.transform.position = Vector3.Lerp(m_MenuStartPos, m_MenuStartPos + MenuMoveDis, fFactor);

            yield return new WaitForEndOfFrame();
        }

        // Snaps to the off-screen end and hides both objects, then restores their home positions
        // while they are hidden so the next Init records the correct start.
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_Menu.transform.position = m_MenuStartPos + MenuMoveDis;
        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        m_Title.transform.position = m_TitleStartPos;
        m_Menu.transform.position = m_MenuStartPos;

        // Control passes to the main screen only after the exit slide finishes.
        m_MainScreenControll.NextStep();
    }
    #endregion
}
