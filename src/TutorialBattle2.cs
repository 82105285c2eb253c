/*
 * A tutorial battle in which item drops are removed and hero drops come only in two randomly
 * chosen rounds. The base class builds the monsters, and only their drop fields are rewritten
 * afterwards.
 */
using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TutorialBattle2 : BattleAI
{
	/// <summary>
	/// One flag per round, read at m_Round - 1 and built once on first use.
	/// </summary>
	bool[] m_RoundDrop;

	public TutorialBattle2( _VESTIGESDATA_ vestigesData, _POINTDATA_ pointData, M2C_CreateBattle protocol )
		: base( vestigesData, pointData, protocol )
	{
	}
    protected override MonsterResult CreateMonsterResult()
    {
        var result = base.CreateMonsterResult();
        if (m_RoundDrop == null)
        {
            m_RoundDrop = new bool[m_PointData.nRound(m_NowType).Length];
            for (int i = 0; i < m_RoundDrop.Length; ++i)
            {
                // The first two flags are set true, then every position is swapped with a random
                // one, so the two drop rounds can land anywhere; with fewer than two rounds, every
                // round is a drop round.
                m_RoundDrop[i] = i < 2;
            }
            for (int i = 0; i < m_RoundDrop.Length; ++i)
            {
                var index = Utility.GetRandomInt(m_Random, m_RoundDrop.Length);
                var temp = m_RoundDrop[index];
                m_RoundDrop[index] = m_RoundDrop[i];
                m_RoundDrop[i] = temp;
            }
        }
        foreach (var battler in m_Battlers)
        {
            var mbattler = battler as MonsterBattler;
            if (mbattler == null) continue;
            mbattler.m_DropItem = null;
            var boss = m_PointData.uBoss(m_NowType);
            // The monster whose id matches the first listed boss never drops a hero.
            if (m_PointData.uBoss(m_NowType).Length > 0 && mbattler.m_MonsterData.id == boss[0])
            {
                mbattler.m_DropHero = null;
            }
            else if (m_RoundDrop[m_Round - 1] && mbattler.m_MonsterData.uDropHero(m_NowType).Length > 0)
            {
                // Every other monster drops hero 3001 in a drop round, provided its own drop table
                // is non-empty.
                mbattler.m_DropHero = _GAMEDATA_<uint, _HERODATA_>.GetData(3001);
            }
            else
            {
                mbattler.m_DropHero = null;
            }
        }
        return result;
    }
	public override void LoadOrder( short[] orders )
	{
	}
}
