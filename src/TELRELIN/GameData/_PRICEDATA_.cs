/*
 * Holds price and switch rows, each with point, money and reputation amounts and two integer
 * parameters. Static getters look up fixed row ids. Most of them fall back when the row is absent:
 * prices to int.MaxValue, amounts to 0 and flags to false, while a few read the row with no
 * fallback. What the two parameters mean depends on the row, so one row can serve several getters.
 */
using System;
using UnityEngine;
using TELRELIN.Text;
using TELRELIN.Util;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN
{
    namespace GameData
    {
        public class _PRICEDATA_ : _GAMEDATA_<_PRICEDATA_>
        {
            public const uint ExploreStart = 101;
            public const uint ExploreTimeStart = 201;

            public _PRICEDATA_()
            {
            }

            /// <summary>
            /// The same two parameter slots are read under different names by the getters below.
            /// </summary>
            public int GetCostAP()
            {
                return nParam[0];
            }

            public int GetFeelingIncrease()
            {
                return nParam[1];
            }

            /// <summary>
            /// Base Point plus a per-unit amount: Point 10 and a first parameter of 5 with time 3
            /// give 25. time is cast to int, so values above int.MaxValue turn negative.
            /// </summary>
            public static int GetEnergyResume(uint time)
            {
                _PRICEDATA_ Data = GetData(6);
                if (Data != null)
                    return Data.Point + (int)time * Data.nParam[0];

                return 0;
            }

            /// <summary>
            /// A missing row yields int.MaxValue, the largest possible price, rather than 0.
            /// </summary>
            public static int GetFenceExpand()
            {
                _PRICEDATA_ Data = GetData(7);
                if (Data != null)
                    return Data.Point;

                return int.MaxValue;
            }

            public static int GetItemExpand()
            {
                _PRICEDATA_ Data = GetData(8);
                if (Data != null)
                    return Data.Point;

                return int.MaxValue;
            }

            public static int GetFriendExpand()
            {
                _PRICEDATA_ Data = GetData(9);
                if (Data != null)
                    return Data.Point;

                return int.MaxValue;
            }

            public static int GetReborn()
            {
                _PRICEDATA_ Data = GetData(10);
                if (Data != null)
                    return Data.Point;

                return int.MaxValue;
            }

            public static int GetAddExplore()
            {
                _PRICEDATA_ Data = GetData(14);
                if (Data != null)
                    return Data.Point;

                return int.MaxValue;
            }

            public static int GetRaidBattlePrice()
            {
                _PRICEDATA_ Data = GetData(15);
                if (Data != null)
                    return Data.Point;

                return int.MaxValue;
            }

            /// <summary>
            /// Row 602 gives its price in money rather than in points.
            /// </summary>
            public static int GetCreateGuildPrice()
            {
                _PRICEDATA_ Data = GetData(602);
                if (Data != null)
                    return Data.Money;

                return int.MaxValue;
            }

            /// <summary>
            /// Reads row 401 directly, with no fallback for a missing row.
            /// </summary>
            public static long GetWorldBossPrice()
            {
                return GetData(401).Point;
            }

            public static bool OpenDrawTenGift()
            {
                // The flag is on only when the first parameter is exactly 1.
                _PRICEDATA_ Data = GetData(500);
                if (Data != null)
                    return Data.nParam[0] == 1;
                
                return false;
            }

            public static bool OpenOneIABGift()
            {
                _PRICEDATA_ Data = GetData(501);
                if (Data != null)
                    return Data.nParam[0] == 1;
                
                return false;
            }

            /// <summary>
            /// Row 503 serves both this value, from its second parameter, and OpenFirstIAB, from
            /// its first.
            /// </summary>
            public static int OneIABPoint()
            {
                _PRICEDATA_ Data = GetData(503);
                if (Data != null)
                    return Data.nParam[1];

                return int.MaxValue;
            }

            /// <summary>
            /// The first parameter goes to CreateHero as a uint and the second as a byte, so a
            /// second value above 255 keeps only its low 8 bits.
            /// </summary>
            public static DB_HERO_DATA GetOneIABHero(Int64 LoginID)
            {
                _PRICEDATA_ Data = GetData(502);
                if (Data != null)
                    return DB_HERO_DATA.CreateHero((uint)Data.nParam[0], (byte)Data.nParam[1], LoginID);

                return null;
            }

            public static bool OpenFirstIAB()
            {
                _PRICEDATA_ Data = GetData(503);
                if (Data != null)
                    return Data.nParam[0] == 1;

                return false;
            }

            /// <summary>
            /// Row 504 supplies the reputation, the money and the hero in the next two getters.
            /// </summary>
            public static int GetFirstIABReputation()
            {
                _PRICEDATA_ Data = GetData(504);
                if (Data != null)
                    return Data.Reputation;

                return 0;
            }

            public static int GetFirstIABMoney()
            {
                _PRICEDATA_ Data = GetData(504);
                if (Data != null)
                    return Data.Money;

                return 0;
            }

            public static TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA GetFirstIABHero(Int64 LoginID)
            {
                _PRICEDATA_ Data = GetData(504);
                if (Data != null)
                    return DB_HERO_DATA.CreateHero((uint)Data.nParam[0], (byte)Data.nParam[1], LoginID);

                return null;
            }

            //探险------------------------------------------------------------------
            public static long FirstOverPoint()
            {
                _PRICEDATA_ Data = GetData(16);
                if (Data != null)
                    return (long)Data.Point;

                return 0;
            }

            /// <summary>
            /// Rows 17 and 18 return reputation rather than points, widened to long.
            /// </summary>
            public static long BattlePointNotFriend()
            {
                _PRICEDATA_ Data = GetData(17);
                if (Data != null)
                    return (long)Data.Reputation;

                return 0;
            }

            public static long BattlePointIsFriend()
            {
                _PRICEDATA_ Data = GetData(18);
                if (Data != null)
                    return (long)Data.Reputation;

                return 0;
            }

            /// <summary>
            /// Rows 601, 600 and 603 are read directly, with no fallback for a missing row.
            /// </summary>
            public static long GetGuildBossPrice()
            {
                return GetData(601).Point;
            }

            public static long GetGuildBossTimes()
            {
                return GetData(600).nParam[0];
            }

            public static long GetCreateGuildBossPrice()
            {
                return GetData(603).Point;
            }


            // Data
            public int Point = GetInt("point");
            public int Money = GetInt("money");
            public int Reputation = GetInt("reputation");
            /// <summary>
            /// Exactly two parameters are read, matching indices 0 and 1 used above.
            /// </summary>
            public int[] nParam = GetintToArray("param", 2);
        }
    }
}
