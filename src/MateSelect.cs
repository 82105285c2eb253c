/*
 * Shows one candidate partner in a selection list: name, level, leader hero, whether they are a
 * friend, the battle points earned with them, and the time since their last login. SetData fills
 * the row and keeps the leader, partner id and friend flag, which OnClick passes to the caller's
 * m_ClickFunc.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MateSelect : MonoBehaviour
{
    public HeroSet m_MateLeader;
    public UILabel m_MateName;
    public UILabel m_MateLevel;
    public UILabel m_MateLoginTime;
    public UILabel m_MateRelation;
    public UILabel m_FriendPoint;
    public UISprite m_MateType;

    [HideInInspector]
    public Click m_ClickFunc;
    public delegate void Click(DB_HERO_DATA Leader, string MateID, bool IsFriend);

    private bool m_IsFriend = false;
	private DB_HERO_DATA m_Leader;
    private string m_MateID = string.Empty;

    //--------------------
    static UIAtlas m_TypeAtlas = null;
    //--------------------

    public void SetData(M2C_DB_FRIEND_DATA data)
    {
        m_MateName.text = data.pFriendName;
        m_MateLevel.text = "LV." + data.cLevel.ToString();
        m_MateID = data.pFriendID;
        // Any non-empty user id marks the partner as a friend, which picks relation string 155
        // over 156 and the friend battle point price.
        m_IsFriend = data.pUserID != string.Empty;

        // Without a leader, m_Leader keeps its old value or stays null, and a null leader keeps
        // OnClick from firing.
        if (data.Leader != null)
        {
			m_Leader = data.Leader;
            m_MateLeader.SetData(data.Leader);
        }
        m_MateRelation.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)(m_IsFriend ? 155 : 156)).pString;
        m_FriendPoint.text = m_IsFriend ? _PRICEDATA_.BattlePointIsFriend().ToString() : _PRICEDATA_.BattlePointNotFriend().ToString();

        // Zero ticks means no login time, shown as 0 in the seconds format.
        if (data.lLoginTime.Ticks != 0)
        {
            System.TimeSpan webNow = GData.ServerTime - data.lLoginTime;


            m_MateLoginTime.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1).pString, TimeCal(webNow.TotalSeconds));
        }
        else
        {
            m_MateLoginTime.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1).pString, TimeCal(0));
        }
    }

    /// <summary>
    /// Picks the largest unit strictly exceeded: 7200 seconds gives 2 with string 4, while exactly
    /// 3600 falls to minutes and gives 60.
    /// </summary>
    string TimeCal(double time)
    {
        if (time > 86400)
        {
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(5).pString, ((int)(time / 86400)).ToString());
        }
        else if (time > 3600)
        {
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(4).pString, ((int)(time / 3600)).ToString());
        }
        else if (time > 60)
        {
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3).pString, ((int)(time / 60)).ToString());
        }

        return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2).pString, ((int)time).ToString());

    }

    private void OnClick()
    {
        if (m_ClickFunc != null && m_Leader != null && m_MateID != string.Empty)
        {
            m_ClickFunc(m_Leader, m_MateID, m_IsFriend);
        }
    }
}
