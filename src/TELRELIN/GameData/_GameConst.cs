/*
 * Declares three record types on the generic _GAMEDATA_ base, each filling its fields from that
 * base's keyed getters when an instance is created. Field initializers run in declaration order,
 * so keys are read top to bottom. _SPECIALSHOP_ keeps its pvp flag private and exposes it only
 * through IsPVPOpen.
 */
using System.Xml.XPath;

namespace TELRELIN.GameData
{
    public class _SPECIALSHOP_ : _GAMEDATA_<_SPECIALSHOP_>
    {
        /// <summary>
        /// HERO is 1 and ITEM follows as 2.
        /// </summary>
        public enum TYPE : byte
        {
            HERO = 1,
            ITEM,
        }

        public string Name = GetString("name");
        private byte PVPOpen = GetByte("pvp_open");
        public byte PVEOpen = GetByte("pve_open");
        public byte cType = GetByte("type");
        public uint TypeID = GetUInt("type_id");
        public int TypeStage = GetInt("type_stage");
        public int PVPPrice = GetInt("pvp_cost");
        public int PVEPrice = GetInt("pve_cost");

        public bool IsPVPOpen()
        {
            // Only a stored value of exactly 1 counts as open; 0, 2 or any other byte gives false.
            if (PVPOpen == 1)
                return true;

            return false;
        }

    }

	public class _GAMEVAR_ : _GAMEDATA_<_GAMEVAR_>
	{
        public string Name = GetString("name");
        public int Val1 = GetInt("val1");
        public int Val2 = GetInt("val2");
        public int Val3 = GetInt("val3");
        public int Val4 = GetInt("val4");
        public int Val5 = GetInt("val5");
        public int Val6 = GetInt("val6");
        public int Val7 = GetInt("val7");
        public int Val8 = GetInt("val8");
        public int Val9 = GetInt("val9");
        public int Val10= GetInt("val10");
        public enum DAILY_ACTIVITY_AWARD_TYPE
        {
            /// <summary>
            /// Numbered from 1, so POINT is 5.
            /// </summary>
            HERO = 1,
            ITEM,
            MONEY,
            REPUTATION,
            POINT,
        }
        public enum DAILY_ACTIVITY_TYPE
        {
            /// <summary>
            /// Starts at 2, so the following members run 3 through 10, ending with POINT_DRAW as
            /// 10.
            /// </summary>
            SEND_AP = 2,
            SEND_GIFT,
            EXPLORE,
            MAIN_STORY,
            ACTIVITY,
            COMBINE_HERO,
            ENERGY_RESUME,
            BUY_MONEY,
            POINT_DRAW,
        }

	}

    public class _LOADPATCHSTRING : _GAMEDATA_<_LOADPATCHSTRING>
    {
        public string pString = GetString("text");
        public string pStringTW = GetString("text2");
    }


}
