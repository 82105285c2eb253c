/*
 * Sets up a player-versus-player battle whose opposing team comes from defender data in the
 * server's create-battle protocol rather than from monster tables. The constructor reads the
 * parsed PVP parameters through GetPVPBattleParam and adds a peculiarity chosen by score.
 * CreateMonsterResult later turns up to three defender heroes into PVPBattler entries placed right
 * after the player's heroes in m_Battlers, which ReAllocBattlers first resizes to hold them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PVPBattle : BattleAI
{
	/// <summary>
	/// Parsed PVP parameters, filled on the first call to GetPVPBattleParam and reused afterwards.
	/// </summary>
	DB_PVP_DATA m_Param;
	public PVPBattle( _VESTIGESDATA_ vestigesData, _POINTDATA_ pointData, M2C_CreateBattle protocol )
		: base( vestigesData, pointData, protocol )
	{
		var pvpParam = GetPVPBattleParam();
		_PECULIARITYDATA_ pvpAssetBonus = null;
		// Thresholds are tested from highest down, so a score takes only the first tier it
		// reaches; 2200 fails 3000 and 2500 and gets entry 303, while any score under 1000 gets no
		// bonus.
		if( pvpParam.Score >=3000 )
		{
			pvpAssetBonus = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData( 305 );
		}
		else if( pvpParam.Score >=2500 )
		{
			pvpAssetBonus = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData( 304 );
		}
		else if( pvpParam.Score >=2000 )
		{
			pvpAssetBonus = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData( 303 );
		}
		else if( pvpParam.Score >=1500 )
		{
			pvpAssetBonus = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData( 302 );
		}
		else if( pvpParam.Score >=1000 )
		{
			pvpAssetBonus = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData( 301 );
		}
		if( pvpAssetBonus != null ) CreatePeculiarity( pvpAssetBonus, 2 );
	}
	public DB_PVP_DATA GetPVPBattleParam()
	{
		if( m_Param == null )
		{
			m_Param = new DB_PVP_DATA();
			// The parser expects ',' where the protocol string has '#'; parsing happens once,
			// whichever caller comes first.
			m_Param.Parse( m_Protocol.param.Replace( '#', ',' ) );
		}
		return m_Param;
	}
	protected _MONSTERDATA_[] GetMonsterDatas()
	{
		return null;
	}
	protected override MonsterResult CreateMonsterResult()
	{
		var enemys = new DB_HERO_DATA[3];
		var pvp_data = GetPVPBattleParam();
		var pvp_teams = new List<DB_HERO_DATA>();
		var pvp_elements = new List<uint>();
		// Defenders with uniqID 0 are skipped, so the remaining ones are packed to the front
		// before the first three are taken.
		foreach( var item in pvp_data.DefTeams )
		{
			if( item.uniqID != 0 )
				pvp_teams.Add( item );
		}
		for( int i = 0; i < enemys.Length && i < pvp_teams.Count; ++i )
		{
			enemys[i] = pvp_teams[i];
			if( enemys[i].uniqID != 0 )
			{
				if( !pvp_elements.Contains( enemys[i].heroID ) )
				{
					pvp_elements.Add( enemys[i].heroID );
				}
				// Only the first defender's peculiarity is applied, and not at all when the
				// point's group is 4000.
				if( i == 0 && enemys[i].PeculiarityData != null && m_PointData.uGroup != 4000 )
				{
					CreatePeculiarity( enemys[i].PeculiarityData, 2 );
				}
			}
			else
			{
				enemys[i] = null;
			}
		}
		ReAllocBattlers();
		for( int i = 0; i < enemys.Length; ++i )
		{
			if( enemys[i] == null )
			{
				m_Battlers[m_Protocol.heros.Length + i] = null;
			}
			else
			{
				var battler = new PVPBattler();
				battler.m_Hero = enemys[i];
				battler.m_AI = this;
				// Enemy i sits at heros.Length + i, directly after the player's heroes.
				battler.m_nIndex = m_Protocol.heros.Length + i;
				battler.m_Element = enemys[i].element;
				battler.m_Type = enemys[i].type;
				battler.m_AttackPeriod = enemys.Length;
				battler.m_InitAttr = enemys[i].Attr;
				if( enemys[i].HeroData != null )
				{
					battler.m_MagicData = _MAGICDATA_.GetMagicGroupLevel( enemys[i].HeroData.uNormalAttack, 1 );
				}
				battler.CalcAttr();
				// Cooldowns 1, 2 and 3 stagger the defenders' first attacks.
				battler.m_Cooldown = i + 1;
				m_Battlers[m_Protocol.heros.Length + i] = battler;
			}
		}
		for( int i = m_Protocol.heros.Length + enemys.Length; i < m_Battlers.Length; ++i )
		{
			m_Battlers[i] = null;
		}
		return null;
	}
	private void ReAllocBattlers()
	{
		var battlers = new List<Battler>();
		for( int i=0 ; i<m_Battlers.Length ; ++i )
		{
			battlers.Add( m_Battlers[i] );
		}
		// The new length is heros.Length + 3; existing entries are kept up to that length and any
		// beyond it are dropped.
		m_Battlers = new Battler[m_Protocol.heros.Length + 3];
		for( int i=0 ; i<m_Battlers.Length && i<battlers.Count ; ++i )
		{
			m_Battlers[i] = battlers[i];
		}
	}
	public bool Rebornable
	{
		get
		{
			return false;
		}
	}
}
