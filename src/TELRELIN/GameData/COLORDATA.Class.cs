/*
 * Reads color rows under a packed uint key and, through Range, asks RangeData for the key band
 * from rank 0 up to a given rank for an id and element, returning the band's last element or null
 * when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
namespace TELRELIN.GameData
{
	public class _COLORDATA_ : _GAMEDATA_<_COLORDATA_>
	{
		public uint element = GetUInt("element");
		public uint rank = GetUInt("rank");
        //图集名
        public string pAtlas = GetString("atlas");
        //图片名
        public string pSprite = GetString("sprite");
        protected static new KeyFunc m_KeyFunc = Key;
        private static bool Key(out uint key)
        {
            // Packs id*1000 + element*100 + rank, e.g. id 3, element 2, rank 4 gives 3204; the
            // parts stay apart only while rank < 100 and element < 10, and a key of 0 skips the
            // row.
            key = GetUInt("id") * 1000 + (GetUInt("element") * 100) + GetUInt("rank");
            if (key == 0)
                return false;
            return true;
        }
        public static new void Load(System.Collections.Generic.List<System.Collections.Hashtable> Data_list)
        {
            _GAMEDATA_<UInt32, _COLORDATA_>.Load(Data_list, m_KeyFunc);
        }

        public static _COLORDATA_ Range(UInt32 id, byte element, byte rank)
        {
            uint downStep = id * 1000 + (uint)element * 100;
            uint upStep = id * 1000 + (uint)element * 100 + rank;
            List<_COLORDATA_> rankList = _GAMEDATA_<UInt32, _COLORDATA_>.RangeData(downStep, upStep);
            if (!(rankList.Count > 0))
                return null;
            return rankList[rankList.Count - 1];
        }
    }
}
