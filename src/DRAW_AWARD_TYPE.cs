/// <summary>
/// Keys of the draw counters in PlayerParams.m_AwardRecords, after the keys the award checks read.
/// Each draw kind keeps a daily count and a total count.
/// </summary>
public enum DRAW_AWARD_TYPE : byte
{
	DRAW_HERO_COST_ITEM_TEN_TIMES = 19,
	DRAW_HERO_HIGH_RATE_TEN_TIMES,
	DRAW_HERO_COST_POINT_TEN_TIMES,
	DRAW_HERO_LOW_RATE_TEN_TIMES,
	DRAW_HERO_SECRET_COST_POINT,
	DRAW_HERO_SECRET,
	DRAW_HERO_ELITE_COST_POINT,
	DRAW_HERO_ELITE,
}
