/*
 * Holds one monster row whose drops, stats, skills and buffs vary by stage difficulty. Most of
 * these are read as three column sets tagged 1, 2 and 3. Each matching accessor returns the set
 * for EASY, NORMAL or HARD from _POINTDATA_.Type, and falls back to the set-1 data for any other
 * type. Drop rank and action count are instead single arrays indexed by position, with fallbacks
 * that depend on the array length. Accessors return the stored arrays and _ATTRIBDATA_ objects
 * themselves, so changing a returned value changes the loaded monster.
 */
using System;
using UnityEngine;
namespace TELRELIN.GameData
{
	public class _MONSTERDATA_ : _GAMEDATA_<_MONSTERDATA_>
	{
        /// <summary>
        /// 名字
        /// </summary>
        public string pName = GetString("name");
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
        public float fScale = GetFloat("scale",1.0f);
        /// <summary>
        /// 种类
        /// </summary>
        public int[] nType = GetIntArray("type");

        private byte[] cDropRankArray = GetByteToArraySpecial("drop_rank");
        /// <summary>
        /// 应根据关卡取值
        /// </summary>
        public byte cDropRank(_POINTDATA_.Type NowType)
        {
            // An empty array yields 0, and one entry serves every type. A type whose numeric value
            // is 0 takes index 0, and two entries give index 1 to every other type. With three or
            // more entries, e.g. {1,3,5}, NORMAL gets 3 and HARD gets 5.
            if(cDropRankArray.Length == 0)
            { 
                return 0;
            }
            else if(cDropRankArray.Length == 1)
            {
                return cDropRankArray[0];
            }
            else if (NowType == 0)
            {
                //这里 因为无法判断三种情况，所以最低值保留  基本上不是最低就是最高设计，所以    正常是一不在第0位，三是在最后一位）
                return cDropRankArray[0];
            }
            else if (cDropRankArray.Length ==2)
            {
                return cDropRankArray[1];
            }
            else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return cDropRankArray[1];
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return cDropRankArray[2];
            }
            else
            {
                // Reached only with three or more entries for a nonzero type that is neither
                // NORMAL nor HARD.
                return 0;
            }
        }

        /// <summary>
        /// Sets 1, 2 and 3 map to EASY, NORMAL and HARD in uDropHero. Unlike uMagics, these drop
        /// accessors return the chosen set even when it is empty.
        /// </summary>
        private uint[] uDropHeroEasy = GetUIntArraySpecial("drop_hero",1);
        private uint[] uDropHeroNormal = GetUIntArraySpecial( "drop_hero",2);
        private uint[] uDropHeroHard = GetUIntArraySpecial("drop_hero",3);

        /// <summary>
        /// 掉落英雄id
        /// </summary>
        public uint[] uDropHero(_POINTDATA_.Type NowType)
        {
            if (NowType == _POINTDATA_.Type.EASY)
           {
               return uDropHeroEasy;
            }
           else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return uDropHeroNormal;
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return uDropHeroHard;
            }
            else
            {
                // Any type other than EASY, NORMAL or HARD gets the set-1 heroes.
                return uDropHeroEasy;
                }
		}		


        private uint[] uDropItemEasy = GetUIntArraySpecial("drop_item",1);
        private uint[] uDropItemNormal = GetUIntArraySpecial("drop_item",2);
        private uint[] uDropItemHard = GetUIntArraySpecial("drop_item",3);
        /// <summary>
        /// 掉落道具id
        /// </summary>
        public uint[] uDropItem(_POINTDATA_.Type NowType)
        {
            if (NowType == _POINTDATA_.Type.EASY)
            {
                return uDropItemEasy;
            }
            else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return uDropItemNormal;
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return uDropItemHard;
            }
            else
            {
                return uDropItemEasy;
            }
        }

        /// <summary>
        /// Probability sets follow the same 1/2/3 split as the hero and item drops; nDropProb picks
        /// among them with the same type mapping.
        /// </summary>
        private int[] nDropProbEasy = GetIntArraySpecial("drop_prob",1);
        private int[] nDropProbNormal = GetIntArraySpecial("drop_prob",2);
        private int[] nDropProbHard = GetIntArraySpecial("drop_prob",3);
        /// <summary>
        /// 掉落概率
        /// </summary>
        public int[] nDropProb(_POINTDATA_.Type NowType)
        {
            if (NowType == _POINTDATA_.Type.EASY)
            {
                return nDropProbEasy;
            }
            else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return nDropProbNormal;
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return nDropProbHard;
            }
            else
            {
                return nDropProbEasy;
            }
	     }

        /// <summary>
        /// 属性
        /// </summary>
       
        public _ATTRIBDATA_ AttrEasy = _ATTRIBDATA_.TryLoadAttribDataSpecial(delegate(string x, int y) { return GetLongSpecial(x, y); }, 1);//1为简单，2为普通，3为困难
        /// <summary>
        /// Each stat object is built once, when the row is loaded, and Attr hands out that same
        /// instance. Callers that need to adjust stats should copy it with the _ATTRIBDATA_ copy
        /// constructor or combine it through its operators, which return new objects.
        /// </summary>
        public _ATTRIBDATA_ AttrNormal = _ATTRIBDATA_.TryLoadAttribDataSpecial(delegate(string x, int y) { return GetLongSpecial(x, y); }, 2);//1为简单，2为普通，3为困难
        public _ATTRIBDATA_ AttrHard = _ATTRIBDATA_.TryLoadAttribDataSpecial(delegate(string x, int y) { return GetLongSpecial(x, y); }, 3);//1为简单，2为普通，3为困难

        public _ATTRIBDATA_ Attr(_POINTDATA_.Type NowType)
        {
            if (NowType == _POINTDATA_.Type.EASY)
            {
                return AttrEasy;
            }
            else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return AttrNormal;
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return AttrHard;
            }
            else
            {
                return AttrEasy;
            }
        }
        /// <summary>
        /// 行动次数
        /// </summary>
        private int[] nActionArray = GetIntArraySpecial("action");
       /// <summary>
       /// 应根据关卡取值
       /// </summary>
        public int nAction(_POINTDATA_.Type NowType)
        {
            // An empty array means 1 action, not 0, and a single entry serves every type.
            // Otherwise the indexing matches cDropRank: e.g. {1,2} gives 2 to any nonzero type,
            // and {1,2,3} gives 3 to HARD.
            if(nActionArray.Length==0)
            {
                return 1;
            }
            else if(nActionArray.Length==1)
            {
                return nActionArray[0];
            }
            else if (NowType == 0)
            {
                //这里 因为无法判断三种情况，所以最低值保留  基本上不是最低就是最高设计，所以    正常是一不在第0位，三是在最后一位）
                return nActionArray[0];
            }
            else if (nActionArray.Length== 2)
            {
                return nActionArray[1];
            }
            else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return nActionArray[1];
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return nActionArray[2];
            }
            else
            {
                // Three or more entries with a nonzero type other than NORMAL or HARD fall back to
                // 1 action.
                return 1;
            }
        }
        /// <summary>
        /// 自己的技能
        /// </summary>
        private uint[] uMagicsEasy = GetUIntArraySpecial("magics",1);
        private uint[] uMagicsNormal = GetUIntArraySpecial("magics",2);
        private uint[] uMagicsHard = GetUIntArraySpecial("magics",3);
        /// <summary>
        /// 应根据关卡取值
        /// </summary>
        public uint[] uMagics(_POINTDATA_.Type NowType)
        {
            // NORMAL with an empty normal set falls back to the easy skills. The empty-hard check
            // runs before the HARD test, so HARD with no hard skills also gets the easy set. E.g.
            // easy {10}, normal {}, hard {} gives {10} for all three types.
            if (NowType == _POINTDATA_.Type.EASY)
            {
                return uMagicsEasy;
            }
            else if (uMagicsNormal.Length == 0 && NowType == _POINTDATA_.Type.NORMAL)
            {
                return uMagicsEasy;
            }
            else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return uMagicsNormal;
            }
            else if (uMagicsHard.Length == 0)
            {
                return uMagicsEasy;
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return uMagicsHard;
            }
            else
            {
                return uMagicsEasy;
            }
        }
        /// <summary>
        /// Buff sets have no empty-set fallback: NORMAL or HARD gets its own array even when it
        /// holds nothing.
        /// </summary>
        private uint[] uBuffsEasy = GetUIntArraySpecial("buffs",1);
        private uint[] uBuffsNormal = GetUIntArraySpecial("buffs", 2);
        private uint[] uBuffsHard = GetUIntArraySpecial("buffs", 3);
         /// <summary>
        /// 应根据关卡取值
        /// </summary>
        public uint[] uBuffs(_POINTDATA_.Type NowType)
        {
            if (NowType == _POINTDATA_.Type.EASY)
            {
                return uBuffsEasy;
            }
            else if (NowType == _POINTDATA_.Type.NORMAL)
            {
                return uBuffsNormal;
            }
            else if (NowType == _POINTDATA_.Type.HARD)
            {
                return uBuffsHard;
            }
            else
            {
                return uBuffsEasy;
            }
        }
	}
}
