/*
 * A tutorial battle with no drops: after the base class creates the monsters, every MonsterBattler
 * in m_Battlers has its item and hero drop cleared, and LoadOrder does nothing with the orders
 * given.
 */
using UnityEngine;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TutorialBattle3 : BattleAI
{
	public TutorialBattle3( _VESTIGESDATA_ vestigesData, _POINTDATA_ pointData, M2C_CreateBattle protocol )
		: base( vestigesData, pointData, protocol )
	{
	}
    protected override MonsterResult CreateMonsterResult()
    {
        var result = base.CreateMonsterResult();
        foreach (var battler in m_Battlers)
        {
            var mbattler = battler as MonsterBattler;
            if (mbattler == null) continue;
            mbattler.m_DropItem = null;
            mbattler.m_DropHero = null;
        }
        return result;
    }
	public override void LoadOrder( short[] orders )
	{
	}
}
