using System;
using UnityEngine;
namespace TELRELIN.GameData
{
	/// <summary>
	/// Hero profile row, with the static helpers that turn codes into sprite names.
	/// </summary>
	public class _HERODATA_ : _GAMEDATA_<_HERODATA_>
	{
		public string pName = GetString("name");
		public const string HeroAtlas = "Data/icon1/icon1";
        /// <summary>
        /// 图集名
        /// </summary>
        public string pAtlas = GetString("atlas");

        /// <summary>
        /// 图片名
        /// </summary>
        public string pSprite = GetString("sprite");
        /// <summary>
        /// 缩放
        /// </summary>
        public float fScale = GetFloat("scale", 1.0f);
		/// <summary>
		/// 动画铺垫
		/// </summary>
		public float Cutin = GetFloat("cutin");

		/// <summary>
		/// 主画面MOMO套装(与战斗衣服无关, 特指主界面, 图鉴, 查看详情三处用的衣服)
		/// </summary>
		public int[,] MomoSet = GetIntArrayMomoHeadUse("momoset");

		/// <summary>
		/// 等级
		/// </summary>
		public byte cRank = GetByte("rank");

		/// <summary>
		/// 最大等级
		/// </summary>
		public byte cMaxRank = GetByte("max_rank");

		/// <summary>
		/// 种类
		/// </summary>
		public byte cType = GetByte("type");

		/// <summary>
		/// 硬币消耗
		/// </summary>
		public uint uCost = GetUInt("cost");

		/// <summary>
		/// 神气系
		/// </summary>
		public byte cRule = GetByte("rule");

		/// <summary>
		/// 怪物的“命运” ID
		/// </summary>
		public uint uNormalAttack = GetUInt("normal_attack");

		/// <summary>
		/// 性格
		/// </summary>
		public uint uPeculiarity = GetUInt("peculiarity");

		/// <summary>
		/// 技能
		/// </summary>
		public uint uSkill = GetUInt("skill");

		/// <summary>
		/// 序列
		/// </summary>
		public int[] nPuzzle = GetIntArray("puzzle");

		/// <summary>
		/// 变色球技能
		/// </summary>
		public uint uPuzzleSkill = GetUInt("puzzle_skill");


        /// <summary>
        /// 无属性
        /// </summary>
        public _ATTRIBDATA_ Attr = _ATTRIBDATA_.TryLoadAttribData(delegate(string p) { return GetLong(p); });

        /// <summary>
        /// 怪物属性加成比例
        /// </summary>
  
        public _ATTRIBDATA_ Add = _ATTRIBDATA_.TryLoadAttribData(delegate(string p) { return (Int64)(GetFloat(p + "_add") * 100); });

		/// <summary>
		/// 合成硬币消耗
		/// </summary>
		public int nMerge = GetInt("merge");

		/// <summary>
		/// 购买硬币消耗
		/// </summary>
		public int nPrice = GetInt("price");

        /// <summary>
        /// 战斗结束语
        /// </summary>
        public string BattleEndText = GetString("battle_end_text");

        /// <summary>
        /// 战斗结束语Voice
        /// </summary>
        public string BattleEndVoice = GetString("battle_end_voice");

        /// <summary>
        /// 抽Voice
        /// </summary>
        public string[] DrawVoice = GetStringArray("draw_voice");

        /// <summary>
        /// 技能takani台词？？
        /// </summary>
        public string[] SkillVoice = GetStringArray("skill_voice");

        /// <summary>
        /// 变色球技能台词
        /// </summary>
        public string[] PuzzleSkillVoice = GetStringArray("puzzle_skill_voice");
		
		/// <summary>
		/// レベルアップ台詞
		/// </summary>
		public string[] LevelUpVoice = GetStringArray("level_up_voice");

        /// <summary>
        /// 注释
        /// </summary>
        public string pComment = GetString("comment");

        /// <summary>
        /// CV
        /// </summary>
        public string[] CV = GetStringArray("cv");

		/// <summary>
		/// 获取英雄神气系
		/// </summary>
		/// <param name="cType">类型</param>
		/// <returns>神气系</returns>
		public static string GetHeroType(byte cType)
		{
			// Type 1 and type 2 have their own sprites. Every other value, including 0, uses
			// rune03.
			switch (cType)
			{
				case 1: return "rune01";
				case 2: return "rune02";
				default: return "rune03";
			}
		}

		/// <summary>
		/// 获取英雄属性
		/// </summary>
		/// <param name="cElement">属性</param>
		/// <returns>属性</returns>
		public static string GetHeroElement(byte cElement)
		{
			// Elements 1 to 5 map to their own sprite names. Any other value uses the last one.
			switch (cElement)
			{
                case 1: 
                    return "0031";
                case 2: 
                    return "0032";
                case 3: 
                    return "0033";
                case 4: 
                    return "0034";
                case 5: 
                    return "0035";
				default: 
                    return "0036";
			}
		}

		/// <summary>
		/// Ranks pair into frames: 1–2, 3–4, up to 11–12. Rank 0 and ranks above 12 use the top
		/// frame.
		/// </summary>
		public static string GetHeroRankFrame(byte cRank)
		{
			switch (cRank)
			{
				case 1:	
                case 2: 
                    return "iconlv01";
				case 3: 
                case 4:	
                    return "iconlv02";
				case 5:	
                case 6: 
                    return "iconlv03";
				case 7: 
                case 8:	
                    return "iconlv04";
				case 9: 
                case 10:	
                    return "iconlv05";
				case 11:	
                case 12:	
                    return "iconlv06";
				default:	return "iconlv06";
			}
		}
	}
}
