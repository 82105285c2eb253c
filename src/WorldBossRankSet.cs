/*
 * Shows one ranking row for a world-boss entry: leader, level, name, and either the last-round or
 * the current rank and score, depending on IsLast.
 */
using UnityEngine;

using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameServer = TELRELIN.Network.Protocols.GameClient.GameServer;

public class WorldBossRankSet : MonoBehaviour {

	public HeroSet m_WBLeader;
	public UILabel m_WBLevel;
	public UILabel m_WBRank;
	public UILabel m_WBScore;
	public UILabel m_WBName;

    public UISprite m_Crown;
	public void SetData(GameServer.DB_WORLDBOSS_DATA WorldBoss,bool IsLast)
	{
		uint Rank = IsLast?WorldBoss.LastRank:WorldBoss.Rank;
		m_WBLeader.SetData(WorldBoss.Leader);
		m_WBLevel.text = WorldBoss.Level.ToString();
		m_WBRank.text = "NO." + Rank.ToString();
		m_WBScore.text = IsLast ? WorldBoss.LastScore.ToString() : WorldBoss.Score.ToString();
		m_WBName.text = WorldBoss.Name;

		// Ranks 1 to 3 show the crown, each with its own sprite. Any other rank, including 0,
		// hides it.
		if (Rank == 1)
		{

		    m_Crown.gameObject.SetActive(true);
            m_Crown.spriteName = "0554";
		}
		else if (Rank == 2)
		{

            m_Crown.gameObject.SetActive(true);
            m_Crown.spriteName = "0555";
		}
		else if (Rank == 3)
		{

            m_Crown.gameObject.SetActive(true);
            m_Crown.spriteName = "0556";
		}
		else
		{

		    m_Crown.gameObject.SetActive(false);
		}
	}
}
