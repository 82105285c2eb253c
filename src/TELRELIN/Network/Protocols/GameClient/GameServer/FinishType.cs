namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// The award type of a map; NONE (0) is a map that counts toward no award.
	/// </summary>
	public enum FinishType : byte
	{
		NONE = 0,
	}
}
