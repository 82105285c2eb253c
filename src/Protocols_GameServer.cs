using TELRELIN.Network;

/// <summary>
/// The names TitleTask's account-server switch uses: X_RES is the reply message X, except the two
/// replies TitleTask answers without loading one (see README "ProtocolID names").
/// </summary>
public static class Protocols_GameServer
{
	public const ProtocolID A2C_NameRepeat_RES = ProtocolID.A2C_NameRepeat;
	public const ProtocolID A2C_CreateCharacter_RES = ProtocolID.A2C_CreateCharacter;
	public const ProtocolID A2C_ExitCreateCharacter_RES = ProtocolID.A2C_NoAccount;
	public const ProtocolID A2C_Note_RES = ProtocolID.A2C_Note;
	public const ProtocolID A2C_InputContinueCode_RES = ProtocolID.A2C_InputContinueCode;
	public const ProtocolID A2C_EntryWorld_RES = ProtocolID.A2C_CheckContinueCode;
}
