using UnityEngine;
using System;
using TELRELIN.GameData;

namespace TELRELIN.GameData
{
    /// <summary>
    /// 奖励数据。
    /// </summary>
	public class _AWARDDATA_
        : _GAMEDATA_<_AWARDDATA_>
    {
        /// <summary>
        /// 奖励类型。
        /// </summary>
        public enum AwardType : byte
        {
            /// <summary>
            /// Values start at 1, so a zero read from the "type" column matches no member.
            /// </summary>
            DAY = 1,
            SET,
        }
        public enum AwardFinType : byte
        {
            /// <summary>
            /// These numbers are cast straight from the "fintype" column, so a table row and its
            /// member must keep the same value.
            /// </summary>
            LOGIN=1,
            SENDENERGYONEDAY=2,
            INVITECOUNT=3,
            POINT=4,
            LEVELCLEAR=5,
            HARDCLEARPOINT=6,
            HELPCOUNT=7,
            HELPOTHERCOUNT=8,
            LV=9,
            COLLECT=10,
            CARBONCLEAR=11,
            FRIEND=12,
            CLEARPOINT=13,
            EXPCLEAR=14,
            MONEYCLEAR=15,
            HEROLVCOUNT=16,
            CLEARPIECE=17,
            ACTIVITYCONTINUITY=18,
        }
        /// <summary>
        /// This is a shared id constant declared here. Nothing in this class reads it.
        /// </summary>
        public const uint AWARD_STRING = 1501;
        /// <summary>
        /// 任務名。
        /// </summary>
		public string Name = GetString("name");

        /// <summary>
        /// 任務條件
        /// </summary>
        public string Condition = GetString("condition");

        /// <summary>
        /// 類型。
        /// </summary>
		public AwardType Type = (AwardType)GetByte("type");

        /// <summary>
        /// 前置任務。
        /// </summary>
		public uint Before = GetUInt("before");

        /// <summary>
        /// 完成條件。
        /// </summary>
		public AwardFinType FinType = (AwardFinType)GetByte("fintype");

        /// <summary>
        /// 完成條件。
        /// </summary>
        public uint Finterm = GetUInt("finterm");

        /// <summary>
        /// 完成條件值。
        /// </summary>
        public int Finval = GetInt("finval");

        /// <summary>
        /// 奖励声望。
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
