/*
 * Shows the player's world-boss panel: score, rank with percentage and remaining attempts. While
 * an event is active it also shows a boss portrait, a background and two copies of one effect
 * prefab. SetData reads the activity from GData.PlayerParams and chooses between the active view
 * and the last-round view. The rank and attack handlers pass the stored activity to callbacks
 * assigned from outside, and Refresh calls the update callback. Each handler does nothing when its
 * callback is null.
 */
using UnityEngine;

using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameData = TELRELIN.GameData;
using GameServer = TELRELIN.Network.Protocols.GameClient.GameServer;

public class WorldBossSet : MonoBehaviour {
	public delegate void UpdateData();
	public delegate void Rank(GameServer.DB_ACTIVITY_DATA WorldBoss);
	public delegate void Attakc(GameServer.DB_ACTIVITY_DATA WorldBoss);

    public UISprite m_BossPhoto;
	public Transform m_BgTransform;
	public UILabel m_Score;
	public UILabel m_Rank;
	public UILabel m_Times;
	public UpdateData   m_UpdateFunc;
	public Attakc m_AttackFunc;
	public Rank m_RankFunc;

	private UITexture   m_Background;
	private GameServer.DB_ACTIVITY_DATA m_WorldBoss;

	private GameObject par1;
	private GameObject par2;

	public void SetData()
	{
		m_WorldBoss = GData.PlayerParams.GetWorldBoss();

		// With no activity, or one not active at server time, the panel shows last-round score and
		// rank. The attempts read 0 against the limit from price entry 400.
		if (m_WorldBoss == null || (m_WorldBoss!=null &&  !m_WorldBoss.IsActive(GData.ServerTime)))
		{
            m_BossPhoto.gameObject.SetActive(false);
			m_Score.text = GData.PlayerParams.m_WorldBoss.LastScore.ToString();
			// A rank of 0 is shown as "--". Otherwise rank 12 with percent 5 reads "12(5%)".
			m_Rank.text = GData.PlayerParams.m_WorldBoss.LastRank <= 0 ? "--" : GData.PlayerParams.m_WorldBoss.LastRank + "(" + GData.PlayerParams.m_WorldBoss.LastPercent.ToString() + "%)";
			m_Times.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(377).pString, 0,GameData._GAMEDATA_<uint,GameData._PRICEDATA_>.GetData(400).nParam[0]);
		}

		else if(m_WorldBoss!=null && m_WorldBoss.IsActive(GData.ServerTime))
		{
            // The portrait uses the first boss monster of the activity's target point. Without
            // one, or with an invalid one, the portrait is hidden.
            GameData._POINTDATA_ PointData = GameData._GAMEDATA_<uint, GameData._POINTDATA_>.GetData(m_WorldBoss.target);
            GameData._MONSTERDATA_ MonsterData = null;
            if (PointData.uBoss(GameData._POINTDATA_.Type.POINT_GROUP_BOSS).Length > 0)
            {
                uint[] Monsters = PointData.uBoss(GameData._POINTDATA_.Type.POINT_GROUP_BOSS);
                MonsterData = GameData._GAMEDATA_<uint, GameData._MONSTERDATA_>.GetData(Monsters[0]);
            }
            
            if (MonsterData != null&&MonsterData.Valid)
            {
                m_BossPhoto.gameObject.SetActive(true);
                m_BossPhoto.atlas = GData.dataLoadManager.LoadObject(MonsterData.pAtlas).GetComponent<UIAtlas>();
                // param4 picks the head sprite suffix: 1, 2 and 3 put A, H or S before "head",
                // while 0 and any other value use plain "head".
                if (m_WorldBoss.param4 == 0)
                {
                    m_BossPhoto.spriteName = MonsterData.pSprite + "head";
                }
                else if (m_WorldBoss.param4 == 1)
                {
                    m_BossPhoto.spriteName = MonsterData.pSprite + "Ahead";
                }
                else if (m_WorldBoss.param4 == 2)
                {
                    m_BossPhoto.spriteName = MonsterData.pSprite + "Hhead";
                }
                else if (m_WorldBoss.param4 == 3)
                {
                    m_BossPhoto.spriteName = MonsterData.pSprite + "Shead";
                }
                else
                {
                    m_BossPhoto.spriteName = MonsterData.pSprite + "head";
                }

                m_BossPhoto.MakePixelPerfect();
            }
            else
            {
                m_BossPhoto.gameObject.SetActive(false);
            }

            //换场景的时候就会被销毁，不用销毁
			if(m_Background == null)
			{
				m_Background = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject(PointData.pBackground))).GetComponent<UITexture>();
				m_Background.transform.parent = m_BgTransform;
			}

            if (par1 == null)
            {
                // Both effect copies sit 150 units above the background origin and are moved to
                // this object's layer.
                par1 = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000zz")));
                par1.transform.parent = m_BgTransform;
                par1.transform.localPosition = new Vector3(0.0f, 150.0f, 0.0f);
                NGUITools.SetLayer(par1, this.gameObject.layer);
            }

            if (par2 == null)
            {
                par2 = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000zz")));
                par2.transform.parent = m_BgTransform;
                par2.transform.localPosition = new Vector3(0.0f, 150.0f, 0.0f);
                NGUITools.SetLayer(par2, this.gameObject.layer);
            }

			// Used attempts count only if the last update fell on the current server day. With a
			// limit of 3 and 1 used today the label shows 2 of 3, while an update from an earlier
			// day shows 3 of 3.
			uint UsedTimes = GData.PlayerParams.m_WorldBoss.UpdateTime.Date == GData.ServerTime.Date?GData.PlayerParams.m_WorldBoss.Times : 0;
			m_Score.text = GData.PlayerParams.m_WorldBoss.Score.ToString();
			m_Rank.text = GData.PlayerParams.m_WorldBoss.Rank <= 0 ? "--" : GData.PlayerParams.m_WorldBoss.Rank + "(" + GData.PlayerParams.m_WorldBoss.Percent.ToString() + "%)";
			m_Times.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(377).pString, GameData._GAMEDATA_<uint,GameData._PRICEDATA_>.GetData(400).nParam[0] - UsedTimes, GameData._GAMEDATA_<uint,GameData._PRICEDATA_>.GetData(400).nParam[0]);
		}
	}

	private void Refresh()
	{
		if (m_UpdateFunc != null)
            m_UpdateFunc();

	}
	private void GoRank()
	{
		// m_WorldBoss is whatever SetData last read, which can be null when no activity exists.
		if (m_RankFunc != null)
			m_RankFunc(m_WorldBoss);
	}
	private void GoAttack()
	{
        if (m_AttackFunc != null)
			m_AttackFunc(m_WorldBoss);
	}
}
