/*
 * Holds six long combat stats, fills them from one table row through a caller-supplied delegate
 * that is asked for each stat by a fixed column name, and combines instances with field-wise +, *,
 * scalar * and / operators. Every operator builds a new instance and leaves both operands
 * unchanged. Callers use the two loaders as field initializers: _HERODATA_ reads plain and scaled
 * "_add" columns, and _MONSTERDATA_ reads three difficulty sets by passing 1, 2 or 3 through the
 * Special loader.
 */
using UnityEngine;
namespace TELRELIN.GameData
{
    /// <summary>
    /// 属性数据
    /// </summary>
    public class _ATTRIBDATA_
        : TELRELIN.GameData._GAMEDATA_<uint, _ATTRIBDATA_>
    {

        /// <summary>
        /// HP上限
        /// </summary>
        public long nMaxHP = 0;
        /// <summary>
        /// 攻击力
        /// </summary>
        public long nATK = 0;
        /// <summary>
        /// 恢复力
        /// </summary>
        public long nResume = 0;
        /// <summary>
        /// 防御力
        /// </summary>
        public long nDEF = 0;
        /// <summary>
        /// 暴击率
        /// </summary>
        public long nCritical = 0;
        /// <summary>
        /// 抗性
        /// </summary>
        public long nResist = 0;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public _ATTRIBDATA_()
        {
            nMaxHP = 0;			//	HPMax
            nATK = 0;			//	ATK
            nResume = 0;			//	Resume
            nDEF = 0;			//	DEF
            nCritical = 0;		//	Crt
            nResist = 0;			//	Resist
        }

        /// <summary>
        /// 带构造函数
        /// </summary>
        /// <param name="max_hp">HP上限</param>
        /// <param name="atk">攻击力</param>
        /// <param name="resume">恢复力</param>
        /// <param name="def">防御力</param>
        /// <param name="critical">暴击率</param>
        /// <param name="resist">抗性</param>
        public _ATTRIBDATA_(long max_hp, long atk, long resume, long def, long critical, long resist)
        {
            nMaxHP = max_hp;		//	HPMax
            nATK = atk;			//	ATK
            nResume = resume;		//	Resume
            nDEF = def;			//	DEF
            nCritical = critical;	//	Crt
            nResist = resist;		//	Resist
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="attr">源属性</param>
        public _ATTRIBDATA_(TELRELIN.GameData._ATTRIBDATA_ attr)
        {
            // Copies the six values into an independent instance, so later changes to either
            // object do not reach the other; a null source throws NullReferenceException.
            nMaxHP = attr.nMaxHP;		//	HPMax
            nATK = attr.nATK;			//	ATK
            nResume = attr.nResume;	//	Resume
            nDEF = attr.nDEF;			//	DEF
            nCritical = attr.nCritical;	//	Crt
            nResist = attr.nResist;		//	Resist
        }

        /// <summary>
        /// 数据加载通用方法委托
        /// </summary>
        /// <param name="p">参数名</param>
        /// <returns>参数值</returns>
        public delegate long LoadFunc(string p);
        /// <summary>
        /// 数据加载通用方法委托,有额外参数用的
        /// </summary>
        /// <param name="p">参数名</param>
        /// <param name="set">额外参数</param>
        /// <returns>参数值</returns>
        public delegate long LoadFuncSpecial(string p,int set);

        /// <summary>
        /// 读表通用调用方法1
        /// </summary>
        /// <param name="func">委托方法</param>
        public static TELRELIN.GameData._ATTRIBDATA_ TryLoadAttribData(LoadFunc func)
        {
            // Calls func once per stat, in the order max_hp, attack, resume, defend, critical,
            // resist, and stores each result as-is. _HERODATA_.Add passes a delegate that reads p
            // + "_add" as a float and multiplies by 100 before the truncating cast, so an
            // attack_add of 0.25 becomes nATK 25.
            TELRELIN.GameData._ATTRIBDATA_ attr = new TELRELIN.GameData._ATTRIBDATA_();
            attr.nMaxHP = func("max_hp");
            attr.nATK = func("attack");
            attr.nResume = func("resume");
            attr.nDEF = func("defend");
            attr.nCritical = func("critical");
            attr.nResist = func("resist");
            return attr;

        }
        /// <summary>
        /// 读表通用调用方法2
        /// </summary>
        /// <param name="func">委托方法</param>
        /// <param name="set">参数,与委托方法里配合特殊处理</param>
        public static TELRELIN.GameData._ATTRIBDATA_ TryLoadAttribDataSpecial(LoadFuncSpecial func,int set)
        {
            // Forwards set unchanged to every one of the six calls, so the delegate alone decides
            // how set changes which column is read; _MONSTERDATA_ passes 1, 2 and 3 for its easy,
            // normal and hard stats.
            TELRELIN.GameData._ATTRIBDATA_ attr = new TELRELIN.GameData._ATTRIBDATA_();
            attr.nMaxHP = func("max_hp",set);
            attr.nATK = func("attack",set);
            attr.nResume = func("resume",set);
            attr.nDEF = func("defend",set);
            attr.nCritical = func("critical",set);
            attr.nResist = func("resist",set);
            return attr;
        }


        /// <summary>
        /// 相加
        /// </summary>
        /// <param name="attr1">数1</param>
        /// <param name="attr2">数2</param>
        /// <returns>相加结果</returns>
        public static TELRELIN.GameData._ATTRIBDATA_ operator +(TELRELIN.GameData._ATTRIBDATA_ attr1, TELRELIN.GameData._ATTRIBDATA_ attr2)
        {
            // Field-wise sum into a fresh instance, e.g. ATK 100 + ATK 20 gives 120. Sums past
            // long.MaxValue wrap in the default unchecked context, and a null operand throws
            // NullReferenceException.
            return new _ATTRIBDATA_()
            {
                nMaxHP = attr1.nMaxHP + attr2.nMaxHP,
                nATK = attr1.nATK + attr2.nATK,
                nResume = attr1.nResume + attr2.nResume,
                nDEF = attr1.nDEF + attr2.nDEF,
                nCritical = attr1.nCritical + attr2.nCritical,
                nResist = attr1.nResist + attr2.nResist,
            };
        }

        /// <summary>
        /// 相乘
        /// </summary>
        /// <param name="attr1">数1</param>
        /// <param name="attr2">数2</param>
        /// <returns>相乘结果</returns>
        public static TELRELIN.GameData._ATTRIBDATA_ operator *(TELRELIN.GameData._ATTRIBDATA_ attr1, TELRELIN.GameData._ATTRIBDATA_ attr2)
        {
            // Field-wise product of two instances, e.g. DEF 50 * DEF 3 gives 150. Any field that
            // is 0 on either side yields 0 for that stat.
            return new _ATTRIBDATA_()
            {
                nMaxHP = attr1.nMaxHP * attr2.nMaxHP,
                nATK = attr1.nATK * attr2.nATK,
                nResume = attr1.nResume * attr2.nResume,
                nDEF = attr1.nDEF * attr2.nDEF,
                nCritical = attr1.nCritical * attr2.nCritical,
                nResist = attr1.nResist * attr2.nResist,
            };
        }
        /// <summary>
        /// 相乘
        /// </summary>
        /// <param name="attr1">数1</param>
        /// <param name="n">数2</param>
        /// <returns>相乘结果</returns>
        public static TELRELIN.GameData._ATTRIBDATA_ operator *(TELRELIN.GameData._ATTRIBDATA_ attr1, int n)
        {
            // The int factor is widened to long before each multiply, e.g. ATK 120 * 3 gives 360;
            // a negative n flips the sign of every stat.
            return new _ATTRIBDATA_()
            {
                nMaxHP = attr1.nMaxHP * n,
                nATK = attr1.nATK * n,
                nResume = attr1.nResume * n,
                nDEF = attr1.nDEF * n,
                nCritical = attr1.nCritical * n,
                nResist = attr1.nResist * n,
            };
        }
        /// <summary>
        /// 除
        /// </summary>
        /// <param name="attr1">数1</param>
        /// <param name="n">数2</param>
        /// <returns>除数</returns>
        public static TELRELIN.GameData._ATTRIBDATA_ operator /(TELRELIN.GameData._ATTRIBDATA_ attr1, int n)
        {
            // Integer division truncates toward zero on each field, e.g. 7 / 2 gives 3 and -7 / 2
            // gives -3. An n of 0 throws DivideByZeroException.
            return new _ATTRIBDATA_()
            {
                nMaxHP = attr1.nMaxHP / n,
                nATK = attr1.nATK / n,
                nResume = attr1.nResume / n,
                nDEF = attr1.nDEF / n,
                nCritical = attr1.nCritical / n,
                nResist = attr1.nResist / n,
            };
        }
    }
}
