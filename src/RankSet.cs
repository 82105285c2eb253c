/*
 * Shows one ranking entry: the leader hero, level, rank text, a crown for ranks 1 to 3, and an
 * add-friend button. SetData fills the widgets from a DB_RANK_DATA, while SetRankData only
 * replaces the stored record. AddFriendEvent passes the stored record's InviteID to
 * m_AddFriendFunc, and only while this component is enabled. Clone adds a second, disabled RankSet
 * to the same object that shares the widget references.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class RankSet : MonoBehaviour
{
    public HeroSet m_RankLeader;
    public UILabel m_RankLevel;
    public UILabel m_Rank;
    public UILabel m_RankMsg;
    public UILabel m_RankName;
    public UISprite m_Crown;
    public GameObject m_AddFriendBtn;

    public Vector3 m_LocalCenter;
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_RANK_DATA m_RankData;

    #region 委托
    public delegate void AddFriend(string InviteID);
    public AddFriend m_AddFriendFunc;
    #endregion

    UIPanel m_Panel;

    public Vector3 Center
    {
        get
        {
            return m_LocalCenter;
        }
        set
        {
            m_LocalCenter = value;
        }
    }

    /// <summary>
    /// The clone shares the same widgets but copies neither m_RankData nor m_LocalCenter. Because
    /// it starts disabled, its AddFriendEvent does nothing until it is enabled.
    /// </summary>
    public RankSet Clone()
    {
        RankSet Clone = gameObject.AddComponent<RankSet>();
        Clone.m_RankLeader = m_RankLeader;
        Clone.m_RankLevel = m_RankLevel;
        Clone.m_Rank = m_Rank;
        Clone.m_RankMsg = m_RankMsg;
        Clone.m_RankName = m_RankName;
        Clone.m_Crown = m_Crown;
        Clone.m_AddFriendBtn = m_AddFriendBtn;
        Clone.enabled = false;
        Clone.CreatePanel();
        return Clone;
    }

    void CreatePanel()
    {
        if (m_Panel == null)
        {
            // Searches once and caches the result. Both Clone and Start call this, so the lookup
            // is not repeated.
            m_Panel = UIPanel.Find(this.transform);
        }
    }

    void Start()
    {
        CreatePanel();
    }
    
    /// <summary>
    /// A null record is ignored and leaves the widgets showing their previous values.
    /// </summary>
    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_RANK_DATA RankData)
    {
        if (RankData == null)
        {
            return;
        }

        m_RankData = RankData;

        m_RankLeader.SetData(RankData.Leader);
        m_RankLevel.text = RankData.Level.ToString();
        // The value 0xFFFFFFFF, the largest uint, is shown as "--" instead of a rank number.
        if (RankData.Rank != 0xFFFFFFFF)
        {
            m_Rank.text = "NO." + RankData.Rank.ToString();
        }
        else
        {
            m_Rank.text = "--";
        }
        m_RankName.text = RankData.Name;
        m_RankMsg.text = string.Empty;
        if( RankData.Rank == 1)
        {
            m_Crown.gameObject.SetActive(true);
            m_Crown.spriteName = "0295";
        }
        else if (RankData.Rank == 2)
        {
            m_Crown.gameObject.SetActive(true);
            m_Crown.spriteName = "0296";
        }
        else if (RankData.Rank == 3)
        {
            m_Crown.gameObject.SetActive(true);
            m_Crown.spriteName = "0297";
        }
        else
        {
            m_Crown.gameObject.SetActive(false);
        }

        if (m_AddFriendBtn != null)
        {
            // Hidden for the player's own entry and for anyone already in the friends map;
            // otherwise shown.
            m_AddFriendBtn.SetActive(RankData.InviteID != GData.PlayerParams.m_pInviteId && !GData.PlayerParams.m_Friends.ContainsKey(RankData.InviteID));
        }
        
    }

    /// <summary>
    /// Picks the largest unit whose threshold is strictly exceeded and truncates toward zero. For
    /// example, 90000 seconds is above 86400 and gives 1 with string 5, while exactly 3600 is not
    /// above 3600 and gives 60 with string 3.
    /// </summary>
    string TimeCal(double time)
    {
        if (time > 3600 * 24)
        {
            return string.Format(_STRINGDATA_.GetData(5).pString, ((int)(time / (3600 * 24))).ToString());
        }
        else
            if (time > 3600)
            {
                return string.Format(_STRINGDATA_.GetData(4).pString, ((int)(time / 3600)).ToString());
            }
            else
                if (time > 60)
                {
                    return string.Format(_STRINGDATA_.GetData(3).pString, ((int)(time / 60)).ToString());
                }
                else
                {
                    return string.Format(_STRINGDATA_.GetData(2).pString, ((int)time).ToString());
                }
    }

    /// <summary>
    /// Replaces only the stored record used by AddFriendEvent; the widgets are not refreshed, and a
    /// null record is ignored.
    /// </summary>
    public void SetRankData( DB_RANK_DATA RankData )
    {
        if( RankData != null )
        {
            m_RankData = RankData;
        }
    }

    void AddFriendEvent()
    {
        // Requires a handler and a stored record, and the component must be enabled, which keeps a
        // disabled clone from firing.
        if (m_AddFriendFunc != null && m_RankData != null && enabled == true )
        {
            m_AddFriendFunc(m_RankData.InviteID);
        }
    }
}
