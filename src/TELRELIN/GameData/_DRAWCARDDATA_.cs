/*
 * Turns a table of draw probabilities into twenty fixed entries, one per probability column, and
 * exposes them through named static fields. Load discards earlier entries and sizes each entry's
 * array to the number of rows. It then transposes the rows so that column probN of every row lands
 * in entry N. Finally it binds the static fields to entries 0 to 19 by position, so those fields
 * stay null until Load has run.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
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
        public class _DRAWCARDDATA_ : _GAMEDATA_<_DRAWCARDDATA_>
        {
            public const int FREE_DRAW              = 1;        // 免费抽卡
            public const int POINT_DRAW             = 2;        // 钻石抽卡
            public const int SPECIAL_DRAW           = 3;        // 活动抽卡
            public const byte RARE_RANK = 4;                    // 需要放入背包的稀有度


            public const int SPECIAL_DRAW2          = 5;        // 活动抽卡2
            public const int SPECIAL_DRAW3          = 6;        // 活动抽卡3
            public const int SPECIAL_DRAW4          = 7;        // 活动抽卡4
            public _DRAWCARDDATA_()
            {

            }

            /// <summary>
            /// One weight per counted row, in row order; slots for rows skipped during filling stay
            /// 0 at the end of the array.
            /// </summary>
            public int[] nProbs;

            public static _DRAWCARDDATA_ g_Hero;
            public static _DRAWCARDDATA_ g_Rank;
            public static _DRAWCARDDATA_ g_FirstDraw;

            public static _DRAWCARDDATA_ g_PointOneDraw;
            public static _DRAWCARDDATA_ g_PointTenDraw;
            public static _DRAWCARDDATA_ g_PointTenDrawAdd;
            public static _DRAWCARDDATA_ g_FreeOneDraw;
            public static _DRAWCARDDATA_ g_FreeTenDraw;

            public static _DRAWCARDDATA_ g_Special_1_OneDraw;
            public static _DRAWCARDDATA_ g_Special_1_TenDraw;
            public static _DRAWCARDDATA_ g_Special_1_TenDrawAdd;
            public static _DRAWCARDDATA_ g_Special_2_OneDraw;
            public static _DRAWCARDDATA_ g_Special_2_TenDraw;
            public static _DRAWCARDDATA_ g_Special_2_TenDrawAdd;
            public static _DRAWCARDDATA_ g_Special_3_OneDraw;
            public static _DRAWCARDDATA_ g_Special_3_TenDraw;
            public static _DRAWCARDDATA_ g_Special_3_TenDrawAdd;
            public static _DRAWCARDDATA_ g_Special_4_OneDraw;
            public static _DRAWCARDDATA_ g_Special_4_TenDraw;
            public static _DRAWCARDDATA_ g_Special_4_TenDrawAdd;

            public static void Load(List<Hashtable> Data_list)
            {
                // A null list leaves the previous entries and static fields as they were.
                if (Data_list == null)
                    return;

                if (m_datas != null)
                {
                    // Old entries are flagged with m_Valid false before the list is dropped, so
                    // references still held elsewhere are marked stale.
                    foreach (_DRAWCARDDATA_ pData in m_datas.Values)
                        pData.m_Valid = false;

                    m_datas.Clear();
                }

                m_datas = new System.Collections.Generic.SortedList<uint, _DRAWCARDDATA_>();

                int cnt = 0;
                // Counts the rows that carry a prob0 key; this count becomes the length of every
                // entry's array.
                foreach(Hashtable TempDictionary in Data_list)
                {
                    if (TempDictionary.Contains("prob0"))
                        cnt++;
                }

                // Keys 0 to 19 are added in order, so Values[i] below is the entry with id i.
                for (uint ui = 0; ui < 20; ui++)
                {
                    _DRAWCARDDATA_ pData = new _DRAWCARDDATA_();
                    pData.id = ui;
                    pData.nProbs = new int[cnt];
                    m_datas.Add(ui, pData);
                }

                int index = 0;
                foreach (Hashtable TempDictionary in Data_list)
                {
                    m_Table = TempDictionary;
                    // A row whose prob0 reads as 0 is skipped without using a slot, although the
                    // first pass counted it when the key was present.
                    if (GetUInt("prob0") == 0)
                        continue;

                    // Transposes one row: with three rows, g_Hero.nProbs ends up as the three
                    // prob0 values in row order, and entry 19 gets the three prob19 values. index
                    // advances only for rows that pass the check above.
                    for (int i = 0; i < 20; i++)
                        m_datas.Values[i].nProbs[index] = GetInt("prob" + i);
                    index++;
                }

                // Binding is by position, so this order must match the order of the prob columns
                // in the table.
                g_Hero = m_datas.Values[0];
                g_Rank = m_datas.Values[1];
                g_FirstDraw = m_datas.Values[2];
                g_FreeOneDraw = m_datas.Values[3];
                g_FreeTenDraw = m_datas.Values[4];
                g_PointOneDraw = m_datas.Values[5];
                g_PointTenDraw = m_datas.Values[6];
                g_PointTenDrawAdd = m_datas.Values[7];

                g_Special_1_OneDraw = m_datas.Values[8];
                g_Special_1_TenDraw = m_datas.Values[9];
                g_Special_1_TenDrawAdd = m_datas.Values[10];
                g_Special_2_OneDraw = m_datas.Values[11];
                g_Special_2_TenDraw = m_datas.Values[12];
                g_Special_2_TenDrawAdd = m_datas.Values[13];
                g_Special_3_OneDraw = m_datas.Values[14];
                g_Special_3_TenDraw = m_datas.Values[15];
                g_Special_3_TenDrawAdd = m_datas.Values[16];
                g_Special_4_OneDraw = m_datas.Values[17];
                g_Special_4_TenDraw = m_datas.Values[18];
                g_Special_4_TenDrawAdd = m_datas.Values[19];
            }
        }
    }
}
