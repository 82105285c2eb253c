using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
namespace TELRELIN.GameData
{
    /// <summary>
    /// Skill rows. Each is also indexed by group and level so the level chain can be walked.
    /// </summary>
    public class _MAGICDATA_ : _GAMEDATA_<_MAGICDATA_>
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string pName = GetString("name");
        /// <summary>
        /// 魔法图标
        /// </summary>
        public string pSprite = GetString("sprite");
        /// <summary>
        /// 组编号
        /// </summary>
        public uint uGroup = GetUInt("group");
        /// <summary>
        /// 等级
        /// </summary>
        public byte cLevel = GetByte("level");
        /// <summary>
        /// 经验
        /// </summary>
        public int nExp = GetInt("exp");
        /// <summary>
        /// CD回合数
        /// </summary>
        public int nCD = GetInt("cd");

        /// <summary>
        /// 效果范围
        /// </summary>
        public enum c : int
        {
            None = 0,
            /// <summary>
            /// 同一
            /// </summary>
            Same = 1,
            /// <summary>
            /// 单人我
            /// </summary>
            OurSingle = 2,
            /// <summary>
            /// 单人敌
            /// </summary>
            EnemySingle = 3,
            /// <summary>
            /// 全体我
            /// </summary>
            OurAll = 4,
            /// <summary>
            /// 全体敌
            /// </summary>
            EnemyAll = 5,
            /// <summary>
            /// 随机1我
            /// </summary>
            OurRandom = 6,
            /// <summary>
            /// 随机1敌
            /// </summary>
            EnemyRandom = 7,
            /// <summary>
            /// 随机3我
            /// </summary>
            OurThree = 8,
            /// <summary>
            /// 随机3敌
            /// </summary>
            EnemyThree = 9,
            /// <summary>
            /// 该种类我
            /// </summary>
            OurType1 = 10,
            /// <summary>
            /// 该种类敌
            /// </summary>
            EnemyType1 = 11,

            /// <summary>
            /// 省略继续1个种类/2个发动
            /// </summary>
            OurType2 = 12,
            EnemyType2 = 13,

            /// <summary>
            /// 省略继续1个种类/3个发动
            /// </summary>

            OurType3 = 14,
            EnemyType3 = 15,

            /// <summary>
            /// Num counts the range kinds and is not a real range.
            /// </summary>
            Num = 16,
        }
        /// <summary>
        /// 效果范围列表
        /// </summary>
        public c[] cRange = new c[]
        {
            (c)GetByte("range1"),
            (c)GetByte("range2"),
        };
        /// <summary>
        /// 规则
        /// </summary>
        public enum Rule : int
        {
            /// <summary>
            /// 无
            /// </summary>
            None = 0,
            /// <summary>
            /// 伤害 attack 攻击力 %
            /// </summary>
            Damage = 1,
            /// <summary>
            /// 回复 resume 回复力 %
            /// </summary>
            Heal = 2,
            /// <summary>
            /// 追加回复 resume 回复力 %
            /// </summary>
            AddHP = 3,
            /// <summary>
            /// 中毒 resume 回复力 %(操你妹啊，明明是计数，表里是值.......)
            /// </summary>
            Poison = 4,
            /// <summary>
            /// 减CD cooldown 减CD量
            /// </summary>
            Cooldown = 5,
            /// <summary>
            /// 受到伤害Down % 受伤量 百分比
            /// </summary>
            Reduce = 6,
            /// <summary>
            /// 属性改变 Element 目标属性(英雄)   Target 改变目标数(目标放第二效果范围里)   ChangeMin 变色球个数下
            /// </summary>
            Change = 7,
            /// <summary>
            /// 攻击力UP % 攻击力 百分比 回合数扔param3
            /// </summary>
            AttackUp = 8,
            /// <summary>
            /// 防御力UP % 防御力 百分比 回合数扔param3
            /// </summary>
            DefendUp = 9,
            /// <summary>
            /// 时间防御力UP % 防御力 百分比 Time 回合数
            /// </summary>
            AttackUpTime = 10,
            /// <summary>
            /// 休眠 参数1，回合数
			/// （已废弃）能力封印 ==　休眠
            /// </summary>
            Seal = 11,
            /// <summary>
            /// 符文 Elemen
            /// </summary>
            RuneFlop = 12,
            /// <summary>
            /// 抗性UP % 抗性 百分比 回合数扔param3
            /// </summary>
            ResistUp = 13,
            /// <summary>
            /// 护盾 % 攻击力 百分比
            /// </summary>
            Shield = 14,
        }
        /// <summary>
        /// 规则列表
        /// </summary>
        public Rule[] cRule = new Rule[]
        {
            (Rule)GetByte("rule1"),
            (Rule)GetByte("rule2"),
        };
        /// <summary>
        /// 参数列表
        /// </summary>
        public int[,] nParam = GetIntToArray2("param{0}_{1}", 2, 4);
        /// <summary>
        /// 注释
        /// </summary>
        public string pComment = GetString("comment");

        /// <summary>
        /// 默认構造函數
        /// </summary>
        public _MAGICDATA_()
        {
            // The group*256+level key requires level 1 to 255, which a byte already guarantees.
            // For example, group 3 level 2 gives 770. A duplicate group and level makes
            // SortedList.Add throw.
            if (uGroup > 0 && cLevel > 0)
                g_MagicGroups.Add(uGroup * 256 + cLevel, this);
        }

        /// <summary>
        ///是否是普通攻击
        /// </summary>
        public bool IsNormal()
        {
            // Ids up to 1000 are treated as normal attacks.
            return id <= 1000;
        }

        /// <summary>
        ///该技能是否和其他技能一起释放的 参与目标少20个百分点
        /// </summary>
        public bool CastTogether()
        {
            return uGroup == 1;
        }

        /// <summary>
        /// This is static and shared by all instances. Load clears it before rows are added again.
        /// </summary>
        static SortedList<uint, _MAGICDATA_> g_MagicGroups = new SortedList<uint, _MAGICDATA_>();

        /// <summary>
        /// 显性能按组等级查找指定魔法
        /// </summary>
        /// <param name="group">组</param>
        /// <param name="level">等级，从1开始</param>
        public static _MAGICDATA_ GetMagicGroupLevel(uint group, byte level)
        {
            _MAGICDATA_ magic = null;
            // Gives null when that group has no such level, such as the level after the top one.
            if (!g_MagicGroups.TryGetValue(group * 256 + level, out magic))
            {
                return null;
            }
            return magic;
        }

        /// <summary>
        /// 滞后读取的一段经验上限，
        /// </summary>
        private int nExpUpper = Int32.MinValue;
        /// <summary>
        /// 获取一段经验的上限
        /// </summary>
        /// <returns>上限</returns>
        public int GetExpUpper()
        {
            if (nExpUpper >= nExp)
            {
                return nExpUpper;
            }
            else
            {
                // The upper bound is the next level's threshold. At the top level it is this
                // level's own nExp. Max keeps the bound from dropping below nExp if the table's
                // values go down.
                _MAGICDATA_ next = GetMagicGroupLevel(uGroup, (byte)(cLevel + 1));
                if (next == null)
                {
                    nExpUpper = nExp;
                }
                else
                {
                    nExpUpper = Math.Max(nExp, next.nExp);
                }
                return nExpUpper;
            }
        }

        /// <summary>
        /// 显性能按组经验查找指定魔法
        /// </summary>
        /// <param name="group">组</param>
        /// <param name="exp">经验</param>
        public static _MAGICDATA_ GetMagicGroupExp(uint group, int exp)
        {
            // Every level of one group lies in the keys group*256 to group*256+255, in ascending
            // level order.
            List<_MAGICDATA_> list = Utility.RangeValue<UInt32, _MAGICDATA_>(g_MagicGroups, group * 256, group * 256 + 255);
            if (list.Count <= 0)
                return null;
            for (int i = 0; i < list.Count - 1; i++)
            {
                // Picks the level whose band holds exp. On an exact boundary value, the lower
                // level is returned, because it is checked first.
                if (exp >= list[i].nExp && exp <= list[i + 1].nExp)
                {
                    return list[i];
                }
            }
            // Exp at or past the last threshold gives the top level. Exp below the first threshold
            // gives null.
            if (exp >= list[list.Count - 1].nExp)
            {
                return list[list.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// 读表
        /// </summary>
        /// <param name="Data_list">表数据</param>
        public static new void Load(List<Hashtable> Data_list)
        {
            // The index has to be cleared before the base load rebuilds the rows, because each
            // constructor adds itself to it again.
            g_MagicGroups.Clear();
            _GAMEDATA_<_MAGICDATA_>.Load(Data_list);
        }
    }
}
