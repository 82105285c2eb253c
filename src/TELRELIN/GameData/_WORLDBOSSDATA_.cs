/*
 * Holds boss reward rows, each with rank and percent bounds, reward item ids and a param1 link.
 * The constants fix reward id bases for the world boss and guild boss. GetGuildBossRewardList
 * selects the rows whose param1 matches a given point id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRELIN.GameData
{
	public class _WORLDBOSSDATA_ : _GAMEDATA_<_WORLDBOSSDATA_>
	{
        public const uint RANK_AWARD_START      = 10001;

        /// <summary>
        /// 最后一击获得
        /// </summary>
        public const uint WORLD_BOSS_FINAL = 22;

        /// <summary>
        /// 公会boss参与奖
        /// </summary>
        public const uint GUILDBOSS_AWARD_COMMON = 20001;
        /// <summary>
        /// 公会boss最后一击奖励
        /// </summary>
        public const uint GUILDBOSS_AWARD_LAST_FIGHT = 21001;
        /// <summary>
        /// 公会boss额外奖励
        /// </summary>
        public const uint GUILDBOSS_AWARD_EXTRA = 22001;
        /// <summary>
        /// 公会boss击杀奖励
        /// </summary>
        public const uint GUILDBOSS_AWARD_FINISH = 23000;

        public uint RankUp = GetUInt("rank_up");
        public uint RankDown = GetUInt("rank_down");
        public uint PercentUP = GetUInt("percent_up");
        public uint PercentDown = GetUInt("percent_down");
        public uint[] Item = GetUIntArray("item");
        public uint param1 = GetUInt("param1");
        public static List<_WORLDBOSSDATA_> GetGuildBossRewardList(uint pointXmlID)
        {
            // Copies all loaded rows into a new list and filters it, so each call is a linear
            // scan. The result is an empty list, not null, when no row's param1 matches.
            return m_datas.Values.ToList().FindAll(data=>data.param1 == pointXmlID);
        }
    }

}
