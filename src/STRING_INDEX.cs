/// <summary>
/// _STRINGDATA_ ids of the guild window's texts.
/// </summary>
public enum STRING_INDEX : uint
{
	GUILD_NAME_INPUT = 1200,
	LEVEL_UP_TO_CREATE_GUILD = 1202,
	GUILD_NAME_FILTERED = 1203,
	SME_CONFIRM_CREATE_GUILD = 1205,
}
