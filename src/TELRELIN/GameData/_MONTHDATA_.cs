using System.Collections.Generic;
using UnityEngine;
namespace TELRELIN.GameData
{
	/// <summary>
	/// These are monthly login rewards. Ids are grouped by hundreds, one block for each alternating
	/// month.
	/// </summary>
	public class _MONTHDATA_ : _GAMEDATA_<_MONTHDATA_>
	{
        /// <summary>
        /// Even months use block 2 and odd months use block 1. For example, Month 4 gives the range
        /// 200 to 300, and Month 7 gives 100 to 200. Any integer maps to one of the two blocks,
        /// including zero and negatives.
        /// </summary>
        static public List<_MONTHDATA_> GetMonthData(int Month){
			int tCircleIndex = (Month%2==0) ? 2 : 1;
			// Whether the upper bound is included depends on RangeData. If it is, the row with id
			// 300 (or 200) falls into both blocks.
			return RangeData((uint)tCircleIndex*100,(uint)tCircleIndex*100+100);
		}
        /// <summary>
        /// 声望。
        /// </summary>
		public uint Reputation = GetUInt("reputation");
		
		/// <summary>
		/// 奖励金钱。
		/// </summary>
		public uint Money = GetUInt("money");
		
		/// <summary>
		/// 奖励點數。
		/// </summary>
		public uint Point = GetUInt("point");
		
		/// <summary>
		/// 奖励AP。
		/// </summary>
		public uint AP = GetUInt("ap");
		
		/// <summary>
		/// 奖励BP。
		/// </summary>
		public uint Exp = GetUInt("exp");

        /// <summary>
        /// 奖励道具。
        /// </summary>
        public uint[] Item = GetUIntArray("item");
        
        /// <summary>
        /// 奖励英雄。
        /// </summary>
        public uint[] Hero = GetUIntArray("hero");
        
        /// <summary>
        /// 英雄星级。
        /// </summary>
        public byte[] HeroRank = GetByteToArray("rank");
        
        /// <summary>
        /// 英雄类型。
        /// </summary>
        public byte[] HeroType = GetByteToArray("hero_type");
        
        /// <summary>
        /// 英雄属性。
        /// </summary>
        public byte[] HeroElement = GetByteToArray("element");

        /// <summary>
        /// 英雄性格。
        /// </summary>
        public uint[] HeroPeculiarity = GetUIntArray("peculiarity");
        
        /// <summary>
        /// 英雄主动技能。
        /// </summary>
        public uint[] HeroSkill = GetUIntArray("skill");
        
        /// <summary>
        /// 英雄等级。
        /// </summary>
        public byte[] HeroLevel = GetByteToArray("level");
    }
}
