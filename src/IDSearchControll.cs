/*
 * Looks up a player by invite ID and offers to send that player a friend request. Search posts the
 * text of m_SearchInput and holds MainScreenControll.g_Lock until SearchResponse; a found player
 * is kept in m_Friend and shown in m_SearchFriend, whose tap calls SendAddFriend. Confirming that
 * dialog runs AddFriendOK, which builds the request from m_Friend and the player's own data, and
 * AddFriendResponse frees the lock and shows the server's message. TitleLeave hides the page at
 * once, without a slide.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Finds a player by invite ID; tapping the found player's row asks to send a friend request.
/// </summary>
public class IDSearchControll : BaseWnd
{
    public GameObject m_Title;
    public GameObject m_Menu;
    public UIInput m_SearchInput;
    public FriendSet m_SearchFriend;

    M2C_DB_FRIEND_DATA m_Friend;

    public static string m_Path = "THSGUIEx/FriendWnd/03_IDSearch";
    public static IDSearchControll Create()
    {
        IDSearchControll wnd = (GameObject.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<IDSearchControll>();
        wnd.m_Instance = wnd.gameObject;
        return wnd;
    }

    protected override void Init()
    {
        base.Init();
        m_Title.SetActive(true);
        m_Menu.SetActive(true);
        // The result row stays hidden until a search finds someone.
        m_SearchFriend.gameObject.SetActive(false);
    }

    public override void Resume()
    {
        if (m_Instance == null)
        {
            IDSearchControll wnd = Create();
            wnd.Open();
        }
        else if (m_Instance != null && m_Menu.activeSelf == false)
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    void Search()
    {
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;

        NetworkTask.PostPacket(new C2M_FriendIDSearch() { pInviteId = m_SearchInput.text }, this);
    }

    /// <summary>
    /// An empty friend ID means no player has that ID.
    /// </summary>
    public void SearchResponse(M2C_DB_FRIEND_DATA Friend)
    {
        MainScreenControll.g_Lock = false;

        if (Friend.pFriendID != string.Empty)
        {
            m_Friend = Friend;
            m_SearchFriend.SetData(Friend);
            // SendAddFriend does not read its arguments; AddFriendOK sends to m_Friend, the last
            // player found.
            m_SearchFriend.m_ClickFunc = SendAddFriend;
            m_SearchFriend.gameObject.SetActive(true);
        }
        else
        {
            m_SearchFriend.gameObject.SetActive(false);
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(39).pString, null, null);
        }
    }

    void SendAddFriend(M2C_DB_FRIEND_DATA Friend, FriendSet NowFriend)
    {
        CommonAskWnd.CreateCommonYesNoWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(166).pString, AddFriendOK, null);
    }

    bool AddFriendOK()
    {
        // Returns false without posting while another request holds the lock.
        if (MainScreenControll.g_Lock) return false;
        MainScreenControll.g_Lock = true;

        NetworkTask.PostPacket(new C2M_AddFriendApply()
        {
            invitee_id = m_Friend.pFriendID,
            invite_id = GData.PlayerParams.m_pInviteId,
            invite_name = GData.PlayerParams.m_pName,
            invite_leader = GData.PlayerParams.m_lLeader,
            invite_level = GData.PlayerParams.m_cLevel
        }, this);
        return true;
    }

    public void AddFriendResponse(bool IsSuccess, string Msg)
    {
        MainScreenControll.g_Lock = false;

        // On success the box is titled with string 1035; on failure the message shows with no
        // title.
        if (IsSuccess)
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, Msg, null, null);
        else
            CommonAskWnd.CreateCommonAskWnd(string.Empty, Msg, null, null);
    }

    protected override IEnumerator TitleLeave()
    {
        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        m_MainScreenControll.NextStep();
        yield break;
    }
}
