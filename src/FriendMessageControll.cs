/*
 * Fills the floating friend detail panel from one friend record and forwards its button presses to
 * delegates supplied by the owning list window. SetData writes the name, ID and leader, and uses
 * the lock flag and the server time to decide whether delete, send and receive are available,
 * graying out and disabling the send and receive buttons when they are not. Each button handler
 * checks its delegate before calling out, and most also check the stored friend, so they do
 * nothing until the owner has set the callbacks and SetData has run.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

/// <summary>
/// 好友信息浮动面板
/// </summary>
public class FriendMessageControll : MonoBehaviour 
{
    /// <summary>
    /// 队长数据
    /// </summary>
    public HeroMsgControl m_HeroMsgControl;
    /// <summary>
    /// 好友名称
    /// </summary>
    public UILabel m_FriendName;
    /// <summary>
    /// 好友ID
    /// </summary>
    public UILabel m_FriendID;
    /// <summary>
    /// 删除好友按钮
    /// </summary>
    public GameObject m_DelectBtn;
    /// <summary>
    /// 删除/锁定按钮文本
    /// </summary>
    public UILabel m_DelectLabel;
    /// <summary>
    /// 发送按钮背景
    /// </summary>
    public UISprite m_SendBG;
    /// <summary>
    /// 领取按钮背景
    /// </summary>
    public UISprite m_GetBG;
    /// <summary>
    /// 发送按钮BOX
    /// </summary>
    public BoxCollider m_SendBox;
    /// <summary>
    /// 领取按钮BOX
    /// </summary>
    public BoxCollider m_GetBox;
    /// <summary>
    /// 发送按钮文本
    /// </summary>
    public UILabel m_SendLabel;
    /// <summary>
    /// 领取按钮文本
    /// </summary>
    public UILabel m_GetLabel;

    //当前面板使用的好友数据
    M2C_DB_FRIEND_DATA m_Friend;
    //当发送/领取体力按钮置灰时所用的材质
    Material m_GrayMat;

    public MsgDetail m_Detail;
    public MsgFriendLock m_Lock;
    public MsgClose m_Close;
    public FriendDelect m_FriendDelect;
    public Send m_SendEnergy;
    public Recive m_ReciveEnergy;

    /// <summary>
    /// 设置当前面板使用的数据源
    /// </summary>
    /// <param name="Friend">好友数据源</param>
    public void SetData(M2C_DB_FRIEND_DATA Friend)
    {
        // A null friend leaves the panel and the stored friend unchanged.
        if (Friend != null)
        {
            m_Friend = Friend;

            m_FriendName.text = Friend.pFriendName;
            m_FriendID.text = "ID:" + Friend.pFriendID;

            if (Friend.Leader != null)
            {
                m_HeroMsgControl.SetData(Friend.Leader);
            }
            if (m_DelectLabel != null)
            {
                // A locked friend hides the delete button, and the label switches between tip
                // strings 422 and 417.
                if (Friend.IsLock())
                {
                    m_DelectLabel.text = GData.GetTipString(422);
                    m_DelectBtn.SetActive(false);
                }
                else
                {
                    m_DelectLabel.text = GData.GetTipString(417);
                    m_DelectBtn.SetActive(true);
                }
            }
            if (m_SendBG != null && m_SendBox != null)
            {
                //通过传入的当前时间判断该玩家是否已经发送过体力
                if (Friend.IsSendEnergy(GData.ServerTime))
                {
                    // One gray copy of the button material is made when first needed and then
                    // shared by the send and receive buttons; OnDestroy frees it.
                    if (m_GrayMat == null)
                    {
                        m_GrayMat = new Material(m_SendBG.material);
                        m_GrayMat.shader = Shader.Find("FY/GuiGray");
                    }

                    m_SendBG.material = m_GrayMat;
                    // Disabling the collider stops clicks, so a grayed button cannot send a second
                    // request.
                    m_SendBox.enabled = false;
                    m_SendLabel.text = GData.GetTipString(261);
                }
                else
                {
                    // The enabled state puts back the atlas's sprite material in place of the gray
                    // copy.
                    m_SendBG.material = m_SendBG.atlas.spriteMaterial;
                    m_SendBox.enabled = true;
                    m_SendLabel.text = GData.GetTipString(259);
                }
            }
            if (m_GetBG != null && m_GetBox != null)
            {
                //通过传入的当前时间判断该玩家是否已经领取过体力
                int retEnergy = Friend.IsGetEnergy(GData.ServerTime.Ticks);
                // Zero or below grays the button, with tip 263 for exactly 0 and tip 262 for a
                // negative value; any positive value enables it with tip 260.
                if (retEnergy <= 0)
                {
                    if (m_GrayMat == null)
                    {
                        m_GrayMat = new Material(m_GetBG.material);
                        m_GrayMat.shader = Shader.Find("FY/GuiGray");
                    }

                    m_GetBG.material = m_GrayMat;
                    m_GetBox.enabled = false;
                    m_GetLabel.text = GData.GetTipString(retEnergy == 0 ? 263 : 262);
                }
                else
                {
                    m_GetBG.material = m_SendBG.atlas.spriteMaterial;
                    m_GetBox.enabled = true;
                    m_GetLabel.text = GData.GetTipString(260);
                }
            }
        }
    }

    void Close()
    {
        if (m_Close != null)
        {
            m_Close();
        }
    }

    void Delect()
    {
        if (m_FriendDelect != null && m_Friend != null)
        {
            m_FriendDelect(m_Friend);
        }
    }

    void Detail()
    {
        // A leader is required as well, because the detail view is opened for the leader hero.
        if (m_Detail != null && m_Friend != null && m_Friend.Leader != null)
        {
            m_Detail(m_Friend.Leader);
        }
    }

    void Lock()
    {
        if (m_Lock != null)
        {
            // Asks for the opposite of the current lock state, so one button both locks and
            // unlocks.
            m_Lock(m_Friend, !m_Friend.IsLock());
        }
    }

    void SendEnergy()
    {
        if (m_SendEnergy != null && m_Friend != null)
        {
            m_SendEnergy(m_Friend.pFriendID);
        }
    }

    void GetEnergy()
    {
        if (m_ReciveEnergy != null && m_Friend != null)
        {
            m_ReciveEnergy(m_Friend.pFriendID);
        }
    }

    void OnDestroy()
    {
        // The gray material was created at runtime with new Material, so it is destroyed here
        // together with the panel.
        if (m_GrayMat != null)
        {
            Destroy(m_GrayMat);
        }
    }

    public delegate void MsgDetail(DB_HERO_DATA Hero);
    public delegate void MsgFriendLock(M2C_DB_FRIEND_DATA Friend, bool IsLock);
    public delegate void MsgClose();
    public delegate void FriendDelect(M2C_DB_FRIEND_DATA Friend);
    public delegate void Send(string FriendID);
    public delegate void Recive(string FriendID);
}
