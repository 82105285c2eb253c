/*
 * Fills one guild-application row with the applicant's name, level and icon, then sends the
 * guild's accept or reject answer for that applicant. SetData must run first, because both answer
 * methods post the login ID it stores, together with the player's current guild ID.
 */
using UnityEngine;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ApplyObj : MonoBehaviour {

    private long m_LoginID;
    public UILabel m_MemberName;
    public UILabel m_Level;
    public UISprite m_Pic;

    public void SetData(long loginID, string Name, byte Level, string Pic)
    {
        m_LoginID = loginID;
        m_MemberName.text = Name;
        // A level of 12 shows as "LV.12".
        m_Level.text = "LV." + Level.ToString();
        m_Pic.atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
        m_Pic.spriteName = Pic.ToString();
        gameObject.SetActive(true);
    }

    private void CheckApply()
    {
        NetworkTask.PostPacket
            (new C2M_GuildApplyCheck
            {
                pApplyLoginID = m_LoginID,
                lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
                bIsAgree = true
            });
    }

    private void DenyApply()
    {
        C2M_GuildApplyCheck NowPacket = new C2M_GuildApplyCheck();
        NowPacket.pApplyLoginID = m_LoginID;
        NowPacket.lGuildID = GData.PlayerParams.m_Guild.lUniqueID;
        NowPacket.bIsAgree = false;
        NetworkTask.PostPacket(NowPacket);
    }
}
