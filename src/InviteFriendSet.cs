using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One friend request row; its accept and refuse buttons report to m_AgreeFunc and m_RejectFunc.
/// </summary>
public class InviteFriendSet : MonoBehaviour
{
    public HeroSet m_HeroIcon;
    public UILabel m_InviteName;
    public UILabel m_InviteID;

    M2C_DB_CHECKFRIEND_DATA m_CheckFriend;

    [HideInInspector]
    public Check m_AgreeFunc;
    [HideInInspector]
    public Check m_RejectFunc;

    public void SetData(M2C_DB_CHECKFRIEND_DATA CheckFriend)
    {
        m_CheckFriend = CheckFriend;
        m_InviteName.text = CheckFriend.InviteName;
        m_InviteID.text = "ID:" + CheckFriend.InviteID;
        // A request carries no leader, so the icon stays empty.
        m_HeroIcon.SetNoHero();
    }

    void Agree()
    {
        if (m_AgreeFunc != null)
        {
            m_AgreeFunc(m_CheckFriend);
        }
    }

    void Reject()
    {
        if (m_RejectFunc != null)
        {
            m_RejectFunc(m_CheckFriend);
        }
    }

    public delegate void Check(M2C_DB_CHECKFRIEND_DATA CheckFriend);
}
