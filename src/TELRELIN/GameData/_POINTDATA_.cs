/*
 * Holds one stage's data, most of it chosen by difficulty. Field initializers read every column
 * before the constructor body runs. The constructor then merges the raid and ordinary monster
 * lists for each difficulty, fills in the missing spawn odds and registers the stage in two static
 * collections. The difficulty accessors pick among the easy, normal and hard arrays and fall back
 * when a tier is empty. Load clears the static collections before calling the base loader, and
 * GetMapData returns the stages of one group.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Text;
using TELRELIN.Util;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN
{
    namespace GameData
    {
        public class _POINTDATA_ : _GAMEDATA_<_POINTDATA_>
        {
            public const uint TUTORIAL_POINT = 100;
            public const uint TUTORIAL_POINT2 = 101;
            public const uint TUTORIAL_POINT3 = 102;

            public _POINTDATA_()
            {
                // EASY
                List<uint> pList_easy = new List<uint>(GetUIntArraySpecial("raid_monster", 1));
                pList_easy.AddRange(GetUIntArraySpecial("monster", 1));
                List<int> pProb_easy = new List<int>(GetIntArraySpecial("raid_prob", 1));

                int Prob_easy = 100;
                foreach (int nProb in pProb_easy)
                {
                    // Whatever the listed raid odds leave out of 100 is shared by the monsters
                    // that have no entry; a sum over 100 leaves a negative share.
                    Prob_easy -= nProb;
                }

                if (pProb_easy.Count < pList_easy.Count)
                {
                    // Integer division drops the remainder: raid_prob [20,10] with two raid and
                    // three ordinary monsters leaves 70, which gives 23 each and odds
                    // [20,10,23,23,23] that sum to 99.
                    Prob_easy /= pList_easy.Count - pProb_easy.Count;
                }

                // Pads the odds to the monster count; if raid_prob is at least as long as the
                // list, nothing is added and no division happens.
                while (pProb_easy.Count < pList_easy.Count)
                {
                    pProb_easy.Add(Prob_easy);
                }

                uMonster_Easy = pList_easy.ToArray();
                nProb_Easy = pProb_easy.ToArray();

                pList_easy.Clear();
                pProb_easy.Clear();

                // NORMAL
                pList_easy = new List<uint>(GetUIntArraySpecial("raid_monster", 2));
                pList_easy.AddRange(GetUIntArraySpecial("monster", 2));
                pProb_easy = new List<int>(GetIntArraySpecial("raid_prob", 2));

                Prob_easy = 100;
                foreach (int nProb in pProb_easy)
                {
                    Prob_easy -= nProb;
                }

                if (pProb_easy.Count < pList_easy.Count)
                {
                    Prob_easy /= pList_easy.Count - pProb_easy.Count;
                }

                while (pProb_easy.Count < pList_easy.Count)
                {
                    pProb_easy.Add(Prob_easy);
                }

                uMonster_Normal = pList_easy.ToArray();
                nProb_Normal = pProb_easy.ToArray();

                pList_easy.Clear();
                pProb_easy.Clear();

                // HARD
                pList_easy = new List<uint>(GetUIntArraySpecial("raid_monster", 3));
                pList_easy.AddRange(GetUIntArraySpecial("monster", 3));
                pProb_easy = new List<int>(GetIntArraySpecial("raid_prob", 3));

                Prob_easy = 100;
                foreach (int nProb in pProb_easy)
                {
                    Prob_easy -= nProb;
                }

                if (pProb_easy.Count < pList_easy.Count)
                {
                    Prob_easy /= pList_easy.Count - pProb_easy.Count;
                }

                while (pProb_easy.Count < pList_easy.Count)
                {
                    pProb_easy.Add(Prob_easy);
                }

                uMonster_Hard = pList_easy.ToArray();
                nProb_Hard = pProb_easy.ToArray();

                // The key packs the group into the high 32 bits and the id into the low 32: group
                // 5 with id 3 gives 21474836483. SortedList.Add throws if that pair is already
                // present.
                if (uGroup > 0)
                {
                    g_PointGroup.Add(uGroup * 4294967296ul + this.id, this);
                }

                // Stages with a positive day_clear value are also collected in g_DailyClear.
                if (nDayClear > 0)
                    g_DailyClear.Add(this);
            }

            /// <summary>
            /// Stages keyed by group and id, filled only from the constructor; GetMapData reads
            /// ranges of it.
            /// </summary>
            protected static SortedList<ulong, _POINTDATA_> g_PointGroup = new SortedList<ulong, _POINTDATA_>();
            public static HashSet<_POINTDATA_> g_DailyClear = new HashSet<_POINTDATA_>();

            /// <summary>
            /// Merged monster ids per tier, built in the constructor; the odds arrays below match
            /// their length whenever raid_prob is no longer than the list.
            /// </summary>
            private uint[] uMonster_Easy;
            private uint[] uMonster_Normal;
            private uint[] uMonster_Hard;
            private int[] nProb_Easy;
            private int[] nProb_Normal;
            private int[] nProb_Hard;

            /// <summary>
            /// EASY, NORMAL and HARD are 0, 1 and 2; every other name is an alias, so EXTRAEASY and
            /// POINT_GROUP_BOSS both equal NORMAL.
            /// </summary>
            public enum Type : int
            {
                EASY,
                NORMAL,
                HARD,
                NOMAL = NORMAL,
                Normal = NORMAL,
                Hard = HARD,
                EXTRAEASY = NORMAL,
                EXTRAHARD = HARD,
                POINT_GROUP_BOSS = NORMAL,
            }

            /// <summary>
            /// The number of entries decides first: none gives 0, and a single entry serves every
            /// tier. With two entries EASY takes the first and any other tier the second, so
            /// [100,150] gives 150 for HARD. With three or more, NORMAL and HARD take entries 1 and
            /// 2, and any other value gives 0.
            /// </summary>
            public int nMoney(Type NowType = Type.EASY)
            {
                if (nMoneyArray.Length == 0)
                    return 0;

                if (nMoneyArray.Length == 1)
                    return nMoneyArray[0];

                if (NowType == Type.EASY)
                    return nMoneyArray[0];
                else if (nMoneyArray.Length == 2)
                        return nMoneyArray[1];

                if (NowType == Type.NORMAL)
                    return nMoneyArray[1];
                else if (NowType == Type.HARD)
                    return nMoneyArray[2];

                return 0;
            }

            /// <summary>
            /// Same choice as nMoney, made over the exp entries.
            /// </summary>
            public int nExp(Type NowType = Type.EASY)
            {
                if (nExpArray.Length == 0)
                    return 0;

                if (nExpArray.Length == 1)
                    return nExpArray[0];

                if (NowType == Type.EASY)
                    return nExpArray[0];
                else if (nExpArray.Length == 2)
                    return nExpArray[1];

                if (NowType == Type.NORMAL)
                    return nExpArray[1];
                else if (NowType == Type.HARD)
                    return nExpArray[2];

                return 0;
            }

            /// <summary>
            /// Same choice again, over the ap entries, but the caller must always name a tier.
            /// </summary>
            public int nAp(Type NowType)
            {
                if (nApArray.Length == 0)
                    return 0;

                if (nApArray.Length == 1)
                    return nApArray[0];

                if (NowType == Type.EASY)
                    return nApArray[0];
                else if (nApArray.Length == 2)
                    return nApArray[1];

                if (NowType == Type.NORMAL)
                    return nApArray[1];
                else if (NowType == Type.HARD)
                    return nApArray[2];

                return 0;
            }

            /// <summary>
            /// EASY always gets the easy array, and an empty normal tier sends every other tier to
            /// easy. Otherwise NORMAL gets normal, and HARD gets hard when it has entries. An empty
            /// hard tier falls back to easy, not to normal. Values outside the three tiers also get
            /// easy.
            /// </summary>
            public int[] nRound(Type NowType)
            {
                if (NowType == Type.EASY)
                    return nRound_Easy;
                else if (nRound_Normal.Length == 0)
                    return nRound_Easy;

                if (NowType == Type.NORMAL)
                    return nRound_Normal;
                else if (nRound_Hard.Length == 0)
                    return nRound_Easy;

                if (NowType == Type.HARD)
                    return nRound_Hard;

                return nRound_Easy;
            }

            /// <summary>
            /// Same fallback order as nRound, over the boss arrays.
            /// </summary>
            public uint[] uBoss(Type NowType)
            {
                if (NowType == Type.EASY)
                    return uBoss_Easy;
                else if (uBoss_Normal.Length == 0)
                    return uBoss_Easy;

                if (NowType == Type.NORMAL)
                    return uBoss_Normal;
                else if (uBoss_Hard.Length == 0)
                    return uBoss_Easy;

                if (NowType == Type.HARD)
                    return uBoss_Hard;

                return uBoss_Easy;
            }

            /// <summary>
            /// Same fallback order as nRound, over the chief arrays.
            /// </summary>
            public uint[] uChief(Type NowType)
            {
                if (NowType == Type.EASY)
                    return uChief_Easy;
                else if (uChief_Normal.Length == 0)
                    return uChief_Easy;

                if (NowType == Type.NORMAL)
                    return uChief_Normal;
                else if (uChief_Hard.Length == 0)
                    return uChief_Easy;

                if (NowType == Type.HARD)
                    return uChief_Hard;

                return uChief_Easy;
            }

            /// <summary>
            /// Same fallback order as nRound, over the merged monster arrays built in the
            /// constructor.
            /// </summary>
            public uint[] uMonster(Type NowType)
            {
                if (NowType == Type.EASY)
                    return uMonster_Easy;
                else if (uMonster_Normal.Length == 0)
                    return uMonster_Easy;

                if (NowType == Type.NORMAL)
                    return uMonster_Normal;
                else if (uMonster_Hard.Length == 0)
                    return uMonster_Easy;

                if (NowType == Type.HARD)
                    return uMonster_Hard;

                return uMonster_Easy;
            }

            /// <summary>
            /// Falls back like uMonster, but it checks the lengths of the odds arrays themselves.
            /// </summary>
            public int[] nProb(Type NowType)
            {
                if (NowType == Type.EASY)
                    return nProb_Easy;
                else if (nProb_Normal.Length == 0)
                    return nProb_Easy;

                if (NowType == Type.NORMAL)
                    return nProb_Normal;
                else if (nProb_Hard.Length == 0)
                    return nProb_Easy;

                if (NowType == Type.HARD)
                    return nProb_Hard;

                return nProb_Easy;
            }

            // Data
            public string pName = GetString("name");
            public string pBackground = GetString("background");
            public uint uGroup = GetUInt("group");
            public uint[] uNeedHero = GetUIntArray("need_hero");
            public uint[] uScoreHero = GetUIntArray("score_hero");
            public uint[] uGetItem = GetUIntArray("get_item");
            public uint uOpen = GetUInt("open");
            public int nDayClear = GetInt("day_clear");
            public uint uBeforeDialog1 = GetUInt("before_dialog1");
            public uint uAfterDialog1 = GetUInt("after_dialog1");
            public int[] nRuneProb = GetintToArray("rune_prob", 6);
            public uint[] uBonusLink = GetUIntArray("bonus_link");

            /// <summary>
            /// Read with no tier index; nMoney, nExp and nAp choose among these entries by
            /// position.
            /// </summary>
            private int[] nMoneyArray = GetIntArraySpecial("money");
            private int[] nExpArray = GetIntArraySpecial("exp");
            private int[] nApArray = GetIntArraySpecial("ap");
            
            /// <summary>
            /// Indices 1, 2 and 3 select the easy, normal and hard tiers, here and in the
            /// constructor.
            /// </summary>
            private int[] nRound_Easy = GetIntArraySpecial("round", 1);
            private int[] nRound_Normal = GetIntArraySpecial("round", 2);
            private int[] nRound_Hard = GetIntArraySpecial("round", 3);

            private uint[] uBoss_Easy = GetUIntArraySpecial("boss", 1);
            private uint[] uBoss_Normal = GetUIntArraySpecial("boss", 2);
            private uint[] uBoss_Hard = GetUIntArraySpecial("boss", 3);

            private uint[] uChief_Easy = GetUIntArraySpecial("chief", 1);
            private uint[] uChief_Normal = GetUIntArraySpecial("chief", 2);
            private uint[] uChief_Hard = GetUIntArraySpecial("chief", 3);

            public static void Load(List<Hashtable> Data_list)
            {
                // The constructor adds each stage to these collections, so they are emptied before
                // the base loader runs. Otherwise stages from an earlier load would stay, and
                // adding the same group and id again would throw.
                g_PointGroup.Clear();
                g_DailyClear.Clear();

                _GAMEDATA_<_POINTDATA_>.Load(Data_list);
            }

            public static List<_POINTDATA_> GetMapData(uint group)
            {
                // The upper bound group*2^32+uint.MaxValue covers every id in the group: group 5
                // spans 21474836480 to 25769803775.
                return Utility.RangeValue(g_PointGroup, group * 4294967296ul, group * 4294967296ul + uint.MaxValue);
            }
        }
    }
}
