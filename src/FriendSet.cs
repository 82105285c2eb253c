/*
 * Shows one friend as a list row: leader icon, name, level, leader type icon, time since last
 * login, a lock mark and a new mark, and reports clicks on the row together with its friend data.
 */
using System;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class FriendSet : MonoBehaviour 
{
    /// <summary>
    /// 好友队长信息
    /// </summary>
    public HeroSet m_FriendLeader;
    /// <summary>
    /// 好友名称
    /// </summary>
    public UILabel m_FriendName;
    /// <summary>
    /// 好友等级
    /// </summary>
    public UILabel m_FriendLevel;
    /// <summary>
    /// 好友上线时间
    /// </summary>
    public UILabel m_FriendLoginTime;
    /// <summary>
    /// 好友队长类别图标
    /// </summary>
    public UISprite m_FriendType;
    /// <summary>
    /// 好友锁定图标
    /// </summary>
    public GameObject m_FriendLock;
    /// <summary>
    /// 好友新标签
    /// </summary>
    public UISprite m_New;

    //当前obj所属的好友数据
    M2C_DB_FRIEND_DATA m_Friend;

    /// <summary>
    /// 当前点击之后的回调
    /// </summary>
    [HideInInspector]
    public Click m_ClickFunc;

    /// <summary>
    /// 设置Obj显示数据
    /// </summary>
    /// <param name="Friend">好友数据</param>
    public void SetData(M2C_DB_FRIEND_DATA Friend)
    {
        if (Friend == null)
            return;
        m_Friend = Friend;
        if (Friend.Leader != null)
        {
            m_FriendLeader.SetData(Friend.Leader);
        }
        m_FriendName.text = Friend.pFriendName;
        m_FriendLevel.text = "LV." + Friend.cLevel.ToString();

        // The type atlas is static, so it is loaded once and shared by every row.
        if (m_TypeAtlas == null)
            m_TypeAtlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
        m_FriendType.atlas = m_TypeAtlas;
        m_FriendType.spriteName = _HERODATA_.GetHeroType(Friend.Type);
        m_FriendType.MakePixelPerfect();
        // A zero login time is shown as 0 seconds instead of the span since year one.
        if (Friend.lLoginTime.Ticks != 0)
        {
            TimeSpan Span = GData.ServerTime - Friend.lLoginTime;
            m_FriendLoginTime.text = string.Format(GData.GetTipString(6), TimeCal(Span.TotalSeconds));
        }
        else
        {
            m_FriendLoginTime.text = string.Format(GData.GetTipString(6), TimeCal(0));
        }

        if (m_FriendLock != null)
        {
            if (Friend.IsLock())
            {
                m_FriendLock.SetActive(true);
            }
            else
            {
                m_FriendLock.SetActive(false);
            }
        }

        if (m_New != null)
        {
            // Marked new when the friend's unique ID is above the highest ID stored in player
            // data.
            m_New.gameObject.SetActive(Friend.lUniqueID > GData.PlayerParams.m_lFriendNumber);
        }
    }

    private static UIAtlas m_TypeAtlas = null;

    /// <summary>
    /// Picks the largest unit the span exceeds: 90000 s gives 1 day, 7200 s gives 2 hours, and
    /// exactly 3600 s is not above 3600, so it shows 60 minutes; values are truncated, not rounded.
    /// </summary>
    string TimeCal(double time)
    {
        if (time > 3600 * 24)
        {
            return string.Format(GData.GetTipString(5), ((int)(time / (3600 * 24))).ToString());
        }
        else if (time > 3600)
        {
            return string.Format(GData.GetTipString(4), ((int)(time / 3600)).ToString());
        }
        else if (time > 60)
        {
            return string.Format(GData.GetTipString(3), ((int)(time / 60)).ToString());
        }
        else
        {
            return string.Format(GData.GetTipString(2), ((int)(time)).ToString());
        }
    }

    void OnClick()
    {
        // NGUI sends OnClick to the row; nothing is reported before SetData has stored a friend.
        if (m_ClickFunc != null && m_Friend != null)
        {
            m_ClickFunc(m_Friend, this);
        }
    }

    public delegate void Click(M2C_DB_FRIEND_DATA Friend, FriendSet NowFriend);
}
