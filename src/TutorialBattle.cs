/*
 * Scripts the tutorial battle. Runes refill from a fixed repeating sequence instead of random
 * draws, and selected monsters get set cooldowns and hero drops. The bonus link shows only in
 * round 2, and damage type coefficients are fixed. CreateRuneResult records each board state in
 * m_ActionResules, together with the multipliers worked out for that step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TutorialBattle : BattleAI
{
	/// <summary>
	/// Position in m_RuneSequence; it only grows and is taken modulo the sequence length.
	/// </summary>
	protected int m_RuneIndex;
	protected int[] m_RuneSequence = new int[]{ 3, 2, 1, 4, 3, 2, 4, 4, 1, 1, 1, 1, 3, 2, 2, 4, 4, 1, 3, 1, 4, 4, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 1, 1, 2, 2, 2 };
	public TutorialBattle( _VESTIGESDATA_ vestigesData, _POINTDATA_ pointData, M2C_CreateBattle protocol )
		: base( vestigesData, pointData, protocol )
	{
		// Slots 4 to 7 are indexed directly, so the battle must have at least eight battlers, and
		// slots 5 to 7 must be MonsterBattler for the casts below.
		m_Battlers[4].m_Cooldown = 4;
		m_Battlers[5].m_Cooldown = 2;
		m_Battlers[6].m_Cooldown = 2;
		m_Battlers[7].m_Cooldown = 2;

		(m_Battlers[5] as MonsterBattler).m_DropHero = null;
		(m_Battlers[5] as MonsterBattler).m_DropItem = null;
		(m_Battlers[6] as MonsterBattler).m_DropHero = null;
		(m_Battlers[6] as MonsterBattler).m_DropItem = null;
		(m_Battlers[7] as MonsterBattler).m_DropHero = null;
		(m_Battlers[7] as MonsterBattler).m_DropItem = null;

		// Battler 5's drop hero is read from its own table, which must be non-empty for heros[0]
		// to exist.
		if( m_Round < m_PointData.nRound( m_NowType ).Length && (m_Battlers[5] as MonsterBattler).m_MonsterData.uDropHero( m_NowType ).Length > 0 )
		{
			var heros = (m_Battlers[5] as MonsterBattler).m_MonsterData.uDropHero( m_NowType );
			(m_Battlers[5] as MonsterBattler).m_DropHero = _GAMEDATA_<uint, _HERODATA_>.GetData( heros[0] );
		}
		if( m_Round < m_PointData.nRound( m_NowType ).Length && (m_Battlers[7] as MonsterBattler).m_MonsterData.uDropHero( m_NowType ).Length > 0 )
		{
			var heros = (m_Battlers[7] as MonsterBattler).m_MonsterData.uDropHero( m_NowType );
			(m_Battlers[7] as MonsterBattler).m_DropHero = _GAMEDATA_<uint, _HERODATA_>.GetData( heros[0] );
		}
	}
	/// <summary>
	/// Empty, so the orders passed in are ignored.
	/// </summary>
	public override void LoadOrder( short[] orders )
	{
	}
	protected override void CreateRuneResult( List<int> targets, SortedList<int, int> eliminateTypes )
	{
		for( int i = 0; i < m_Runes.Length; ++i )
		{
			// Only empty cells (0) are refilled; the others keep their rune.
			if( m_Runes[i] != 0 ) continue;
			m_Runes[i] = m_RuneSequence[m_RuneIndex++ % m_RuneSequence.Length];
			if( m_Runes[i] >= 1 && m_Runes[i] <= 3 )
			{
				// Values 1 to 3 are rotated by the first hero's type: with type 2, 1 becomes 2, 2
				// becomes 3 and 3 becomes 1, while type 1 leaves them unchanged and 4 is never
				// changed.
				m_Runes[i] = ( m_Runes[i] + m_Protocol.heros[0].type + 1) % 3 + 1;
			}
			if( m_RuneFlopMagic != null ) m_RuneFlopMagic.OnFlop( i );
		}
		if( eliminateTypes != null )
		{
			var indexs = new List<int>();
			foreach( var id in eliminateTypes )
			{
				// Types removed fewer than twice get no bonus; for a count of 3, a random cell
				// holding that rune gets multiplier 130.
				if( id.Value < 2 ) continue;
				indexs.Clear();
				// Only the first 12 cells are scanned.
				for( int j=0 ; j<12 ; ++j )
				{
					if( m_Runes[j] == id.Key ) indexs.Add( j );
				}
				if( indexs.Count > 0 ) m_Multiply[indexs[Utility.GetRandomInt( m_Random, indexs.Count )]] = 100 + id.Value * 10;
			}
		}
		if( targets != null )
		{
			// Targets are set after the bonuses, so a target cell ends at 100 whatever it had.
			foreach( var i in targets)
				m_Multiply[i] = 100;
		}
		RuneResult res = new RuneResult();
		// Copies are stored so that later changes to m_Runes and m_Multiply leave this recorded
		// result intact.
		res.runes = new List<int>( m_Runes ).ToArray();
		res.targets = targets == null ? null : new List<int>( targets );
		res.multiply = new List<int>( m_Multiply ).ToArray();
		m_ActionResules.Add( res );
	}
	public override uint[] GetBonusLink()
	{
		if( m_Round == 2 )
		{
			// The hero's type and the next type in the cycle; type 3 gives {3, 1}.
			return new uint[] { m_Protocol.heros[0].type, (uint)( m_Protocol.heros[0].type % 3 + 1 ) };
		}
		else
		{
			return new uint[0];
		}
	}
	protected override void CreateDeadResult( Battler defender )
	{
		var bAttackers = m_Battlers;
		// The base method runs against an empty battler array, and the real array is put back
		// afterwards.
		m_Battlers = new Battler[0];
		base.CreateDeadResult( defender );
		m_Battlers = bAttackers;
	}
	protected override int GetTypeCoeff( Battler attacker, Battler defender )
	{
		// Every hero attacker gets 2 and every other attacker gets 150.
		if( attacker is HeroBattler )
		{
			return 2;
		}
		else
		{
			return 150;
		}
	}
}
