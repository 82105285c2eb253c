/// <summary>
/// Hero types as DB_HERO_DATA.type holds them (the rune sprites rune01..rune03).
/// </summary>
public enum DataUesType : byte
{
	EX_LIGHT = 1,
	EX_MIDDLE = 2,
	EX_HEAVY = 3,
}
