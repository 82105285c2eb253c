using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// The scripted tutorial battles are built on the client and never sent; BattleAI picks
	/// the tutorial battle class by the message type.
	/// </summary>
	public class M2C_CreateTutorialBattle : M2C_CreateBattle
	{
		public M2C_CreateTutorialBattle()
		{
			ID = ProtocolID.M2C_CreateTutorialBattle;
		}
	}

	public class M2C_CreateTutorialBattle2 : M2C_CreateBattle
	{
		public M2C_CreateTutorialBattle2()
		{
			ID = ProtocolID.M2C_CreateTutorialBattle2;
		}
	}

	public class M2C_CreateTutorialBattle3 : M2C_CreateBattle
	{
		public M2C_CreateTutorialBattle3()
		{
			ID = ProtocolID.M2C_CreateTutorialBattle3;
		}
	}
}
