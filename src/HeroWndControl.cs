/*
 * Runs the hero menu window: it loads its prefab, slides a title bar in and out and shows optional
 * activity tips on the combine and sell labels. Each menu handler takes the shared
 * MainScreenControll.g_Lock, builds a hidden child window, hands it to m_MainScreenControll as the
 * next window and then calls Leave. TitleLeave slides the title out, hides and resets the window,
 * and finally calls m_MainScreenControll.NextStep. Resume either rebuilds, reopens or just
 * releases the lock, depending on whether the window still exists and whether its menu is visible.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class HeroWndControl : BaseWnd
{
    public GameObject m_Title;
    public GameObject m_Menu;

    public UILabel m_CombineUp;
    public UILabel m_SellUp;

    /// <summary>
    /// Resting world position of the title, captured in Init; both slide coroutines measure their
    /// offsets from it.
    /// </summary>
    Vector3 m_TitleStartPos;

    public HeroWndControl()
    { }
    public static string m_Path = "THSGUIEx/HeroWnd/HeroWnd";
    /// <summary>
    /// Loads the prefab at m_Path, instantiates it and records the new GameObject as m_Instance,
    /// which Resume checks to decide whether to rebuild.
    /// </summary>
    static public HeroWndControl Create()
    {
        HeroWndControl wnd = (GameObject.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroWndControl>();
        wnd.m_Instance = wnd.gameObject;
        return wnd;
    }

    protected override void Init()
    {
        // Must be read before the shift below, or every later slide would be measured from the
        // off-screen position.
        m_TitleStartPos = m_Title.transform.position;

        // Parks the title 750 units to the left so TitleOpen can slide it back to m_TitleStartPos.
        m_Title.transform.position += new Vector3(-750, 0, 0);
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }
        m_Title.SetActive(true);
        m_Menu.SetActive(true);

        {
            string sTip = GData.PlayerParams.GetCombineActivity();
            // An empty tip hides the label, so no stale text from an earlier Init stays on screen.
            if (sTip != string.Empty)
            {
                m_CombineUp.gameObject.SetActive(true);
                m_CombineUp.text = sTip;
            }
            else m_CombineUp.gameObject.SetActive(false);
        }
        {
            string sTip = GData.PlayerParams.GetSellActivity();
            if (sTip != string.Empty)
            {
                m_SellUp.gameObject.SetActive(true);
                m_SellUp.text = sTip;
            }
            else m_SellUp.gameObject.SetActive(false);
        }
    }

    public override void Resume()
    {
        // A null m_Instance gets a new window; an instance whose menu was hidden by TitleLeave is
        // reopened; if the menu is still showing, only the lock is released.
        if(m_Instance == null)
        {
            HeroWndControl wnd = Create();
            wnd.Open();
        }
        else if(m_Instance != null && m_Menu.activeSelf == false)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    private void HeroOrganize()
    {
        // While another switch holds the shared lock, the tap is ignored; the lock is set before
        // any work so a second tap cannot start a second switch.
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        HeroOrganizeControl NewWnd = HeroOrganizeControl.Create();
        NewWnd.transform.parent = transform;
        // The child window stays inactive until m_MainScreenControll acts on LOAD_NEXT_WND.
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    private void HeroCombine()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        // Clears the shared selection and food list so the combine window does not start with
        // choices left over from an earlier visit.
        HeroCombineControl.m_SelectHero = null;
        HeroCombineControl.m_Foods.Clear();

        HeroCombineControl NewWnd = HeroCombineControl.Create();
        NewWnd.transform.parent = transform;
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }
    private void HeroRankUp()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        HeroRankUpControl NewWnd = HeroRankUpControl.Create();
        NewWnd.transform.parent = transform;
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    private void HeroSell()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        HeroSellControl NewWnd = HeroSellControl.Create();
        NewWnd.transform.parent = transform;
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    private void HeroList()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        HeroListControl NewWnd = HeroListControl.Create();
        NewWnd.transform.parent = transform;
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    private void ItemList()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        ItemListControl NewWnd = ItemListControl.Create();
        NewWnd.transform.parent = transform;
        // The item list is put in SELL mode before it is hidden and handed on.
        NewWnd.m_NowMode = ItemListControl.Mode.SELL;
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    private void FragmentList()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        FragmentListControl NewWnd = FragmentListControl.Create();
        NewWnd.transform.parent = transform;
        NewWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = NewWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    /// <summary>
    /// Slides the title from 750 units left back to its rest position over m_MoveSpeed seconds, one
    /// step per frame.
    /// </summary>
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            // fFactor runs from 0 to 1, so the offset shrinks to zero; with m_MoveSpeed 0.5 and
            // 0.25 s elapsed, fFactor is 0.5 and the title sits 375 units left.
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        // The loop stops before fFactor reaches 1, so the exact rest position is set here.
        m_Title.transform.position = m_TitleStartPos;

    }

    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            // The reverse of TitleOpen: the offset grows from zero to the full 750 units to the
            // left.
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;

        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        // Puts the objects at m_OpenX and the title back at its rest position while the window is
        // hidden.
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_Title.transform.position = m_TitleStartPos;

        // Lets m_MainScreenControll carry out whatever next step was queued, such as loading the
        // window set by a menu handler.
        m_MainScreenControll.NextStep();
    }

}
