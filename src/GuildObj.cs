/*
 * Represents one guild row in the directory: SetData fills the labels and shows either an apply or
 * a cancel button depending on whether the player has already applied. The click handlers send a
 * join or cancel-application packet for the stored guild ID, or open the guild's status page
 * through the owning list page.
 */
using UnityEngine;
using TELRELIN;
using GameData = TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildObj : MonoBehaviour
{
    long m_GuildID;
    public UILabel m_GuildName;
    public UILabel m_MemberNumber;
    public UILabel m_MasterName;
    public GameObject m_ApplyButton;
    public GameObject m_CancelButton;

    public GuildListPageControl m_GuildListPageCotrol;

    void Start()
    {
    }

    public void SetData(long GuildID, string Name, uint MemberNumber, string MasterName)
    {
        m_GuildID = GuildID;
        m_GuildName.text = Name;
        m_MemberNumber.text = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1259).pString + MemberNumber.ToString();
        m_MasterName.text = MasterName;
        gameObject.SetActive(true);

        m_ApplyButton.SetActive(true);
        m_CancelButton.SetActive(false);
        // The apply button is the default; if any entry in the player's application list has this
        // guild ID, the cancel button is shown instead.
        foreach (M2C_DB_GUILDAPPLY_DATA Data in GData.PlayerParams.m_MyApplyList)
        {
            if (Data.lGid == GuildID)
            {
                m_ApplyButton.SetActive(false);
                m_CancelButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only the stored guild ID goes into the packet, so SetData must run before this handler
    /// fires.
    /// </summary>
    void SendJoin()
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GuildApply C2M_Join = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GuildApply();
        C2M_Join.lGuildID = m_GuildID;
        NetworkTask.PostPacket(C2M_Join);
    }

    void CancelApply()
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CancelApply MyApplyTask = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CancelApply();
        MyApplyTask.lGuildID = m_GuildID;
        NetworkTask.PostPacket(MyApplyTask);
    }

    /// <summary>
    /// Needs m_GuildListPageCotrol, which the list page sets when it creates the row.
    /// </summary>
    void GuildStatus()
    {
        m_GuildListPageCotrol.GoGuildStatus(m_GuildID);
    }
}
