/*
 * Holds the rank-up requirements for one id. For each of ranks 1 to 9 there are three number
 * lists: items, item counts and heroes, each read from columns with the rank number at the end.
 * Load keys records by the "id" column. GetRankItems and GetRankItemsNum take a rank and return
 * that rank's item list or count list. The hero lists have no getter and are read straight from
 * the fields.
 */
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData {
    public class _RANKUPDATA_ : _GAMEDATA_<uint, _RANKUPDATA_>  {
        public const int MAX_MATERIAL_NUMBER = 5;
        public const uint ELEMENT_START = 10;
        public const uint TYPE_START = 20;
        /// <summary>
        /// The pattern is the same for every rank: "ItemN", "ItemN_num" and "HeroN" fill
        /// RankNItems, RankNItemsNum and RankNHeros. Adding a rank needs new fields and a new
        /// branch in both getters.
        /// </summary>
        public uint[] Rank1Items = GetUIntArray ("Item1");
        public uint[] Rank1ItemsNum = GetUIntArray ("Item1_num");
        public uint[] Rank1Heros = GetUIntArray ("Hero1");
        public uint[] Rank2Items = GetUIntArray ("Item2");
        public uint[] Rank2ItemsNum = GetUIntArray ("Item2_num");
        public uint[] Rank2Heros = GetUIntArray ("Hero2");
        public uint[] Rank3Items = GetUIntArray ("Item3");
        public uint[] Rank3ItemsNum = GetUIntArray ("Item3_num");
        public uint[] Rank3Heros = GetUIntArray ("Hero3");
        public uint[] Rank4Items = GetUIntArray ("Item4");
        public uint[] Rank4ItemsNum = GetUIntArray ("Item4_num");
        public uint[] Rank4Heros = GetUIntArray ("Hero4");
        public uint[] Rank5Items = GetUIntArray ("Item5");
        public uint[] Rank5ItemsNum = GetUIntArray ("Item5_num");
        public uint[] Rank5Heros = GetUIntArray ("Hero5");
        public uint[] Rank6Items = GetUIntArray ("Item6");
        public uint[] Rank6ItemsNum = GetUIntArray ("Item6_num");
        public uint[] Rank6Heros = GetUIntArray ("Hero6");
        public uint[] Rank7Items = GetUIntArray ("Item7");
        public uint[] Rank7ItemsNum = GetUIntArray ("Item7_num");
        public uint[] Rank7Heros = GetUIntArray ("Hero7");
        public uint[] Rank8Items = GetUIntArray ("Item8");
        public uint[] Rank8ItemsNum = GetUIntArray ("Item8_num");
        public uint[] Rank8Heros = GetUIntArray ("Hero8");
        public uint[] Rank9Items = GetUIntArray ("Item9");
        public uint[] Rank9ItemsNum = GetUIntArray ("Item9_num");
        public uint[] Rank9Heros = GetUIntArray ("Hero9");

        /*********************************************/

        public static void Load(List<Hashtable> Data_list) {
          // The "id" column gives the key. An id of 0 makes the callback return false, which marks
          // that row as having no key.
          _GAMEDATA_<uint, _RANKUPDATA_>.Load(Data_list, delegate(out uint key) {
            key = GetUInt ("id");
            return key != 0;
          });
        }

        /// <summary>
        /// Ranks 1 to 9 return the stored array itself, not a copy. Rank 0 or anything above 9
        /// returns a new empty array, so callers never get null for an out-of-range rank.
        /// </summary>
        public uint[] GetRankItems(byte rank) {
          if (rank == 1) {
            return Rank1Items;
          } else if (rank == 2) {
            return Rank2Items;
          } else if (rank == 3) {
            return Rank3Items;
          } else if (rank == 4) {
            return Rank4Items;
          } else if (rank == 5) {
            return Rank5Items;
          } else if (rank == 6) {
            return Rank6Items;
          } else if (rank == 7) {
            return Rank7Items;
          } else if (rank == 8) {
            return Rank8Items;
          } else if (rank == 9) {
            return Rank9Items;
          } else {
            return new uint[0];
          }//if
        }

        /// <summary>
        /// Picks the rank the same way as GetRankItems but returns the count list. Ranks outside 1
        /// to 9 also give a new empty array.
        /// </summary>
        public uint[] GetRankItemsNum(byte rank) {
          if (rank == 1) {
            return Rank1ItemsNum;
          } else if (rank == 2) {
            return Rank2ItemsNum;
          } else if (rank == 3) {
            return Rank3ItemsNum;
          } else if (rank == 4) {
            return Rank4ItemsNum;
          } else if (rank == 5) {
            return Rank5ItemsNum;
          } else if (rank == 6) {
             return Rank6ItemsNum;
          } else if (rank == 7) {
            return Rank7ItemsNum;
          } else if (rank == 8) {
            return Rank8ItemsNum;
          } else if (rank == 9) {
            return Rank9ItemsNum;
          } else {
            return new uint[0];
          }//if
        }
    }
}
