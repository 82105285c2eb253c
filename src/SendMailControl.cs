/*
 * Runs a friend-mail screen with two panels, a friend list and a compose form, that slide past
 * each other horizontally. Open rebuilds the list from the player's friends. Clicking a friend
 * fills the compose form and slides it in, and SendMail checks the inputs, asks for confirmation,
 * then posts the mail packet, with SendMailResponse showing the result. The static
 * MainScreenControll.g_Lock flag is shared across these steps: handlers set it before an animation
 * or a send, and coroutines or dialog callbacks clear it, so taps made while it is set are
 * ignored. Leave and Back pick their animation by whether the compose form is showing.
 */
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

public class SendMailControl : BaseWnd
{
    public GameObject m_SendTitle;
    public GameObject m_SendMenu;
    public Transform m_SendGrid;
    public UIDraggablePanel m_SendDragPanel;
    public UILabel m_SendTitleLabel;
    public GameObject m_Send;
    public UIInput m_SendMailTitle;
    public UIInput m_SendMailContect;

    /// <summary>
    /// Resting world positions, read in Init before it pushes the panels off screen. Every slide
    /// animation lerps relative to these, so they must be captured before those offsets are
    /// applied.
    /// </summary>
    private Vector3 m_SendTitleStartPos;
    private Vector3 m_SendMenuStartPos;
    private Vector3 m_SendStartPos;
    /// <summary>
    /// The friend chosen in Click. The confirmation text and SendMailOK read its name and ID, so
    /// Click has to run before SendMail.
    /// </summary>
    private M2C_DB_FRIEND_DATA m_NowFriend;

    public static string m_Path = "THSGUIEx/FriendWnd/05_SendMail";
    /// <summary>
    /// Instantiates the prefab at m_Path and records its GameObject in m_Instance, which Resume
    /// checks to decide whether a window already exists.
    /// </summary>
    public static SendMailControl Create()
    {
        SendMailControl Wnd = ((Instantiate(Resources.Load(m_Path)) as GameObject)).GetComponent<SendMailControl>();
        Wnd.m_Instance = Wnd.gameObject;
        return Wnd;
    }

    protected override void Init()
    {
        m_SendTitleStartPos = m_SendTitle.transform.position;
        m_SendMenuStartPos = m_SendMenu.transform.position;
        m_SendStartPos = m_Send.transform.position;

        // The title starts 750 units to the left and the compose form 750 units to the right, the
        // same offsets that TitleOpen and SendOpen slide in from.
        m_SendTitle.transform.position += new Vector3(-750, 0, 0);
        m_Send.transform.position += new Vector3(750, 0, 0);
        foreach (Transform obj in m_Objs)
        {
            obj.localPosition = new Vector3(m_LeaveX, obj.localPosition.y, obj.localPosition.z);
        }

        m_SendTitle.SetActive(true);
        m_SendMenu.SetActive(true);
        // At first only the title and the list are visible; the compose form stays hidden until a
        // friend is clicked.
        m_Send.SetActive(false);
    }

    public override void Resume()
    {
        // Three cases: with no instance, a new window is created and opened; an inactive one is
        // reopened; one that is already showing only has the lock released.
        if (m_Instance == null)
        {
            SendMailControl Wnd = Create();
            Wnd.Open();
        }
        else if (m_Instance != null && !m_Instance.activeSelf)
        {
            Open();
        }
        else
            MainScreenControll.g_Lock = false;
    }

    public override void Open()
    {
        LoadFriend();
        m_SendTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(29).pString;
        base.Open();
    }

    public override void Leave()
    {
        // With the compose form up, SendLeave slides the form and the title away and calls
        // NextStep itself, instead of using the base leave.
        if (m_Send.activeSelf)
        {
            StartCoroutine(SendLeave());
        }
        else
        {
            base.Leave();
        }
    }

    public override void Back()
    {
        if (m_Send.activeSelf)
        {
            // Back returns to the list straight away only when both the title and the content are
            // empty or still at their default text. Any typed text first asks for confirmation,
            // and the yes answer runs BackToSend.
            if (m_SendMailTitle.text == m_SendMailTitle.defaultText || m_SendMailTitle.text == string.Empty)
            {
                if (m_SendMailContect.text == m_SendMailContect.defaultText || m_SendMailContect.text == string.Empty)
                {
                    if (MainScreenControll.g_Lock)
                        return;
                    MainScreenControll.g_Lock = true;
                    StartCoroutine(SendBack());
                }
                else
                {
                    CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1018).pString,
                                                 _GAMEDATA_<uint, _STRINGDATA_>.GetData(9).pString,
                                                 BackToSend, null);
                }
            }
            else
            {
                CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1018).pString,
                                                 _GAMEDATA_<uint, _STRINGDATA_>.GetData(9).pString,
                                                 BackToSend, null);
            }
        }
        else
        {
            base.Back();
        }
    }

    /// <summary>
    /// Returns true even when the lock is held and nothing happens.
    /// </summary>
    private bool BackToSend()
    {
        if (MainScreenControll.g_Lock)
            return true;
        MainScreenControll.g_Lock = true;
        StartCoroutine(SendBack());
        return true;
    }

    private void LoadFriend()
    {
        // m_Objs is cleared first because Init and TitleLeave reposition every transform in it, so
        // stale rows must not remain.
        m_Objs.Clear();
        for (int i = 0; i < m_SendGrid.childCount; i++)
        {
            // Destroy only takes effect at the end of the frame, so DetachChildren takes the old
            // rows off the grid at once, before the new rows are parented.
            Destroy(m_SendGrid.GetChild(i).gameObject);
        }
        m_SendGrid.DetachChildren();

        List<M2C_DB_FRIEND_DATA> FriendList = GData.PlayerParams.GetFriendList();
        Object FriendObj = Resources.Load("THSGUIEx/FriendWnd/Friend");
        for (int i = 0; i < FriendList.Count; i++)
        {
            FriendSet NowFriend = ((Instantiate(FriendObj)) as GameObject).GetComponent<FriendSet>();
            NowFriend.gameObject.transform.parent = m_SendGrid;
            // Rows stack downward 165 units apart. The third friend (i = 2) sits at y = -330.
            NowFriend.gameObject.transform.localPosition = new Vector3(0, -165 * i, 0);
            NowFriend.SetData(FriendList[i]);
            NowFriend.m_ClickFunc = Click;
            NowFriend.m_FriendLeader.m_ClickFunc = IconClick;
            m_Objs.Add(NowFriend.transform);
        }
    }

    /// <summary>
    /// Ignored while locked. The lock set here is released by SendOpen once the form has slid in.
    /// </summary>
    private void Click(M2C_DB_FRIEND_DATA Friend, FriendSet NowFriend)
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;
        m_NowFriend = Friend;
        m_SendTitleLabel.text = Friend.pFriendName;
        // The inputs get placeholder texts and are emptied, so each friend starts with a blank
        // mail.
        m_SendMailTitle.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(7).pString;
        m_SendMailContect.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(8).pString;
        m_SendMailTitle.text = string.Empty;
        m_SendMailContect.text = string.Empty;

        StartCoroutine(SendOpen());
    }

    private void SendMail()
    {
        // A mail is rejected only when both the title and the content are empty or still at their
        // default text. If either one has text, both are checked against the filtered words and
        // then confirmed with the friend's name. Every failure dialog routes both of its buttons
        // to SendIsFail, which clears the lock.
        if (m_SendMailTitle.text == m_SendMailTitle.defaultText || m_SendMailTitle.text == string.Empty)
        {
            if (m_SendMailContect.text == m_SendMailContect.defaultText || m_SendMailContect.text == string.Empty)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(12).pString, SendIsFail, SendIsFail);
            }
            else
            {
                if (_STRINGDATA_.IsFilterWord(m_SendMailTitle.text) ||
                    _STRINGDATA_.IsFilterWord(m_SendMailContect.text))
                {
                    CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(40).pString, SendIsFail, SendIsFail);
                }
                else
                {
                    // string.Format puts the friend's name into the confirmation text.
                    CommonAskWnd.CreateCommonYesNoWnd(string.Empty,
                        string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(10).pString, m_NowFriend.pFriendName),
                        SendMailOK, SendMailCancel);
                }
            }
        }
        else
        {
            if (_STRINGDATA_.IsFilterWord(m_SendMailTitle.text) ||
                _STRINGDATA_.IsFilterWord(m_SendMailContect.text))
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(40).pString, SendIsFail, SendIsFail);
            }
            else
            {
                CommonAskWnd.CreateCommonYesNoWnd(string.Empty,
                    string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(10).pString, m_NowFriend.pFriendName),
                    SendMailOK, SendMailCancel);
            }
        }
    }

    private bool SendMailOK()
    {
        // Returns false without sending while the lock is held.
        if (MainScreenControll.g_Lock)
            return false;
        MainScreenControll.g_Lock = true;
        // The lock set above stays on until SendIsSuccess (through SendBack), SendIsFail or
        // OnTimeout clears it.
        NetworkTask.PostPacket
            (
            new C2M_SendMail
                {
                    ReceiverID = m_NowFriend.pFriendID, 
                    Receiver = m_NowFriend.pFriendName, 
                    Title = m_SendMailTitle.text,
                    Content = m_SendMailContect.text,
                }
            ,this);
        return true;
    }

    private bool SendMailCancel()
    {
        MainScreenControll.g_Lock = false;
        return true;
    }

    /// <summary>
    /// On success, shows a result dialog and plays a sound; the dialog's callback slides the form
    /// back. On failure, shows Msg as given and then releases the lock.
    /// </summary>
    public void SendMailResponse(bool IsSuccess, string Msg)
    {

        if (IsSuccess)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(11).pString, SendIsSuccess, SendIsSuccess);
            NGUITools.PlaySound(GData.dataLoadManager.LoadAsAudioClip("Data/snd912"));
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, Msg, SendIsFail, SendIsFail);
        }
    }

    /// <summary>
    /// Opens the hero detail window in a view-only state: its action, lock, combine, arrow and
    /// other controls are hidden and dragging is off. It is parented under this window and then
    /// handed to MainScreenControll as the next window to load.
    /// </summary>
    private void IconClick(DB_HERO_DATA Hero, HeroSet NowHero)
    {
        HeroDetail Wnd = HeroDetail.Create();
        Wnd.m_Action.SetActive(false);
        Wnd.m_ActionSD.SetActive(false);
        Wnd.m_LockBtn.SetActive(false);
        Wnd.m_CombineBtn.SetActive(false);
        Wnd.m_DetailLeftBtn.SetActive(false);
        Wnd.m_DetailRightBtn.SetActive(false);
        Wnd.m_Momo.SetActive(false);
        Wnd.m_IsShare = false;
        Wnd.m_IsOpenPoint = false;
        Wnd.m_DragBox.enabled = false;
        Wnd.m_DetailLeftBtn = null;
        Wnd.m_DetailRightBtn = null;
        Wnd.m_HeroData = Hero;
        Wnd.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = Wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// SendBack clears the lock when it finishes.
    /// </summary>
    private bool SendIsSuccess()
    {
        StartCoroutine(SendBack());
        return true;
    }

    private bool SendIsFail()
    {
        MainScreenControll.g_Lock = false;
        return true;
    }

    private void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    #region Animation
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        float fStartTime = Time.time;

        // Each frame, fFactor = elapsed / m_MoveSpeed and runs from 0 toward 1. For example, with
        // m_MoveSpeed 0.5 and 0.25 s elapsed, the title sits halfway between its offscreen spot
        // and its rest position. The last frame's factor is below 1, so the assignment after the
        // loop snaps the title exactly into place.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_SendTitle.transform.position = Vector3.Lerp(m_SendTitleStartPos + TitleMoveDis, m_SendTitleStartPos, fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_SendTitle.transform.position = m_SendTitleStartPos;
    }

    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_SendTitle.transform.position = Vector3.Lerp(m_SendTitleStartPos, m_SendTitleStartPos + TitleMoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }

        // Once it is off screen, both panels are hidden and the list rows are reset to m_OpenX.
        // The title is put back at its rest position while hidden, and NextStep hands control on.
        m_SendTitle.transform.position = m_SendTitleStartPos + TitleMoveDis;
        m_SendTitle.SetActive(false);
        m_SendMenu.SetActive(false);

        foreach (Transform obj in m_Objs)
        {
            obj.localPosition = new Vector3(m_OpenX, obj.localPosition.y, obj.localPosition.z);
        }

        m_SendTitle.transform.position = m_SendTitleStartPos;
        m_MainScreenControll.NextStep();
    }

    private IEnumerator SendOpen()
    {
        Vector3 SendMoveDis = new Vector3(750, 0, 0);
        // The form slides in from the right while the list slides the same 750 units left. The
        // list is then hidden and the lock released.
        m_Send.SetActive(true);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Send.transform.position = Vector3.Lerp(m_SendStartPos + SendMoveDis, m_SendStartPos, fFactor);
            m_SendMenu.transform.position = Vector3.Lerp(m_SendMenuStartPos, m_SendMenuStartPos - SendMoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_Send.transform.position = m_SendStartPos;
        m_SendMenu.transform.position = m_SendMenuStartPos - SendMoveDis;
        m_SendMenu.SetActive(false);

        MainScreenControll.g_Lock = false;
    }

    private IEnumerator SendBack()
    {
        Vector3 SendMoveDis = new Vector3(750, 0, 0);
        // This is the reverse of SendOpen. The list is reactivated first so it is visible while it
        // slides back, and the title label returns to the list's title text.
        m_SendMenu.SetActive(true);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Send.transform.position = Vector3.Lerp(m_SendStartPos, m_SendStartPos + SendMoveDis, fFactor);
            m_SendMenu.transform.position = Vector3.Lerp(m_SendMenuStartPos - SendMoveDis, m_SendMenuStartPos, fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_Send.transform.position = m_SendStartPos + SendMoveDis;
        m_SendMenu.transform.position = m_SendMenuStartPos;
        m_Send.SetActive(false);
        m_SendTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(29).pString;
        MainScreenControll.g_Lock = false;
    }

    private IEnumerator SendLeave()
    {
        // The form slides right and the title slides left together. m_SendTitleStartPos minus
        // (750, 0, 0) is the same offscreen spot that TitleOpen slides in from, so reopening
        // starts from a matching position.
        Vector3 SendMoveDis = new Vector3(750, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Send.transform.position = Vector3.Lerp(m_SendStartPos, m_SendStartPos + SendMoveDis, fFactor);
            m_SendTitle.transform.position = Vector3.Lerp(m_SendTitleStartPos, m_SendTitleStartPos - SendMoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_Send.transform.position = m_SendStartPos + SendMoveDis;
        m_SendTitle.transform.position = m_SendTitleStartPos - SendMoveDis;
        m_SendTitle.SetActive(false);
        m_Send.SetActive(false);
        m_MainScreenControll.NextStep();
    }
    #endregion
}
