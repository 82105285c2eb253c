/*
 * Fills one row of the guild boss ranking: the guild name, boss level and boss points with their
 * labels, a guild picture and a placement label with an optional icon. The placement text depends
 * on the rank value passed in, with 0 meaning no placement is shown.
 */
using UnityEngine;
using TELRELIN;
using GameData = TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildRankObj : MonoBehaviour
{
    public UILabel m_GuildName;
    public UILabel m_BossLevel;
    public UILabel m_BossPoint;
    public UISprite m_Pic;
    public UILabel m_Rank;
    public UISprite m_RankIcon;

    void Start()
    {
    }

    public void SetData(string Name, uint BossLevel, long BossPoint, uint Pic, uint Rank)
    {
        m_GuildName.text = Name;
        m_BossLevel.text = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1282).pString + ":" + BossLevel.ToString();
        m_BossPoint.text = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(310).pString + ":" + BossPoint.ToString();
        gameObject.SetActive(true);

        // The atlas is loaded on every call, and the numeric picture ID becomes the sprite name,
        // so Pic 12 selects sprite "12".
        m_Pic.atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
        m_Pic.spriteName = Pic.ToString();

        // Ranks 1 to 3 get their own suffix and a visible icon. Rank 0 clears the label and hides
        // the icon; any other rank uses "th", so rank 4 shows "No.4th".
        if (Rank == 1)
        {
            m_Rank.text = "No.1st";
            m_RankIcon.spriteName = "0513";
            m_RankIcon.gameObject.SetActive(true);
        }
        else if (Rank == 2)
        {
            m_Rank.text = "No.2nd";
            m_RankIcon.spriteName = "0514";
            m_RankIcon.gameObject.SetActive(true);
        }
        else if (Rank == 3)
        {
            m_Rank.text = "No.3rd";
            m_RankIcon.spriteName = "0515";
            m_RankIcon.gameObject.SetActive(true);
        }
        else if (Rank == 0)
        {
            m_Rank.text = string.Empty;
            m_RankIcon.gameObject.SetActive(false);
        }
        else
        {
            m_Rank.text = "No." + Rank + "th";
            m_RankIcon.gameObject.SetActive(false);
        }
    }
}
