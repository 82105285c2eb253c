/*
 * Loads effect steps grouped by id with the same key scheme as the dialog data. Each id owns the
 * keys id*65536 to id*65536+65535, and adjacent rows for one id take successive keys. Range
 * returns every step of one id. Each instance reads its start time, type and parameters through
 * base getters when it is built.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Text;
using TELRELIN.Util;

namespace TELRELIN
{
    namespace GameData
    {
        public class _EFFECTDATA_ : _GAMEDATA_<_EFFECTDATA_>
        {
            public _EFFECTDATA_()
            {
            }

            static _EFFECTDATA_()
            {
                m_qLastKey = 0;

                if (m_KeyFunc == null)
                {
                    // Rows of one id must be adjacent: rows with id 2 get 131072, 131073 and so
                    // on. An id of 0 makes the function return false, and ids of 65536 or more
                    // wrap in the uint multiplication.
                    m_KeyFunc = delegate(out uint key)
                        {
                            key = GetUInt("id") * 65536;
                            if (key == 0)
                                return false;

                            if (m_qLastKey / 65536 == key / 65536)
                                key = ++m_qLastKey;
                            else
                                m_qLastKey = key;

                            return true;
                        };
                }
            }

            public static void Load(List<Hashtable> Data_list)
            {
                Load(Data_list, m_KeyFunc);
            }

            public static List<_EFFECTDATA_> Range(uint id)
            {
                // Spans the full block of one id, which holds every step the key function can
                // assign to it.
                return RangeData(id * 65536, id * 65536 + 65535);
            }

            private static uint m_qLastKey;
            protected static KeyFunc m_KeyFunc;

			//攻击类型
            public enum Type : int
            {
                /// <summary>
                /// Numbering starts at 1 and the later members follow on, so START_TIME is 9 and
                /// PARTICLE_TRACE_ALL is 24.
                /// </summary>
                ATTACKER_JUMP_ATTACK = 1,     //攻击者跑动到攻击点后攻击
                ATTACKER_ATTACK,             //攻击者移动攻击
                ATTACKER_CAST,               //攻击者出招
                ATTACKER_OPACITY,               //攻击者模糊（放在招式后面用于直线冲锋招式）
                ATTACKER_COLOR,              //攻击者变色
                DEFENDER_SCALE,              //防御者缩放
                DEFENDER_MOVE,               //防御者移动
                DEFENDER_REBORN,             //防御者苏生
                START_TIME,                        //受击
                ATTACKER_PARTICLE,     //创建攻击者特效
                DEFENDER_PARTICLE,     //创建防守者特效
                WORLD_PARTICLE,        //创建世界特效
                PARTICLE_REMOVE,             //粒子移除
                PARTICLE_FADE,               //粒子淡入
                PARTICLE_SCALE,              //粒子缩放
                PARTICLE_MOVE_DIRECTION,            //粒子按方向移动
                PARTICLE_TRACE_LINEAR,        //粒子跟踪（线性移动）
                PARTICLE_PARABOLA,           //粒子抛物线弹落
                PARTICLE_DRAG,               //粒子落下蓄电
                PARTICLE_ROTATE,             //粒子旋转
                PARTICLE_PAUSE,              //特效暂停特定时间
                CAMERA_MAIN_POST_SOUND,                  //播放声音
                CAMERA_MAIN_POST_VIRBRATE,                 //播放地震
                PARTICLE_TRACE_ALL,             //粒子跟踪（线性移动）所以战士 
            }

            // Data
            public int nStartTime = GetInt("start_time");
            /// <summary>
            /// The stored value is read as a byte and cast, so a stored 0 maps to no named member;
            /// every named value fits in a byte.
            /// </summary>
            public Type cType = (Type)GetByte("type");
            public string pParam = GetString("param");
            /// <summary>
            /// The same param entry is kept both as the raw string above and as an array of 7 ints
            /// built by the base getter.
            /// </summary>
            public int[] nParam = GetintToArray("param", 7);
        }
    }
}
