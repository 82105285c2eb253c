/*
 * Describes one trait by its name, type, element, up to three rules and a grid of parameters, all
 * read through base getters when an instance is built.
 */
using UnityEngine;
using TELRELIN.Text;
using TELRELIN.Util;

namespace TELRELIN
{
    namespace GameData
    {
        public class _PECULIARITYDATA_ : _GAMEDATA_<_PECULIARITYDATA_>
        {
            public _PECULIARITYDATA_()
            {

            }

            /// <summary>
            /// Starts at 1, so a rule slot holding 0 casts to a value with no named member.
            /// </summary>
            public enum Rule : int
            {
                AttrRate = 1,   //增加英雄的属性
                CondHP,         //增加英雄的状态
                Reduce,         //血最少的n个友方英雄上伤害减n%
                AvoidDead,      //受攻击即将死亡时，移除该状态不死
                CondEliminate,  //指定只有横n消的时候才有效
                Change,         //移动位置时变化该特性
                Resume,         //每个回合结束时回复生命力
                Gain,           //n回合后获得标识ID的特性
                CondHeroElement,//属性相性
                CondHeroType,   //属性相性
            }

            public string pName = GetString("name");
            public byte cType = GetByte("type");
            public byte cElement = GetByte("element");
            /// <summary>
            /// Always three slots, read from rule1 to rule3 in that order.
            /// </summary>
            public Rule[] cRule = new Rule[] { (Rule)GetByte("rule1"), (Rule)GetByte("rule2"), (Rule)GetByte("rule3") };
            public int[,] nParam = GetIntToArray2("param{0}_{1}", 3, 3);
            public string pCommon = GetString("common");
        }
    }
}
