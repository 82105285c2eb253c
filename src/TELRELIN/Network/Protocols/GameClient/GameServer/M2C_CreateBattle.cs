/*
 * Carries the data for starting a battle. It holds the numbers point, NowType, nTeam and seed, a
 * friend ID, hero records, two Int16 arrays, three Int16 rates, a free-text param and three 64-bit
 * values. It also holds three nested records: a point record, resources and limited-map data. The
 * binary and text forms share one order that differs from the declaration: feeling follows the
 * three rates, and the nested records come last. The pack, unpack, print and parse methods each
 * list that order by hand, so they must change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CreateBattle : ProtocolBase
    {
        /// <summary>
        /// 一场战斗怪物点
        /// </summary>
        public uint point;
        /// <summary>
        /// 当前类型
        /// </summary>
        public byte NowType;
        public Int32 nTeam;
        /// <summary>
        /// 随机种子
        /// </summary>
        public Int32 seed;

        public string FriendID = string.Empty;

        /// <summary>
        /// 代得英雄
        /// </summary>
        public DB_HERO_DATA[] heros = new DB_HERO_DATA[] { };
        /// <summary>
        /// Empty by default. Unpacking and parsing replace it with the array that arrived, of any
        /// length.
        /// </summary>
        public Int16[] reborn_ticket = new Int16[] { };
        /// <summary>
        /// 情缘点化的英雄点数
        /// </summary>
        public Int16[] feeling = new Int16[] { };

        public Int16 rate_exp;
        public Int16 rate_money;
        public Int16 rate_drop;

        public string param = string.Empty;

        /// <summary>
        /// Each nested record starts as an empty instance, so the message can be packed or printed
        /// before it is filled.
        /// </summary>
        public DB_POINT_RECORD PointRecord = new DB_POINT_RECORD();

        /// <summary>
        /// 掉落的物品列表
        /// </summary>
        public M2C_Resources Resource = new M2C_Resources();

        /// <summary>
        /// 限时地图数据
        /// </summary>
        public DB_LIMITPOINT_DATA LimitPointData = new DB_LIMITPOINT_DATA();

        public long BossHurt;

        public long lGuildID;
        public long GuildBossHurt;

        public M2C_CreateBattle()
        {
            ID = ProtocolID.M2C_CreateBattle;
        }

        /// <summary>
        /// 从二进制数据加载数据
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2C_CreateBattle Load(byte[] UnpackData)
        {
            M2C_CreateBattle Protocol = new M2C_CreateBattle();
            Protocol.Unpack(UnpackData);
            return Protocol;
        }

        /// <summary>
        /// 从字符串加载数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2C_CreateBattle Load(string p)
        {
            M2C_CreateBattle Protocol = new M2C_CreateBattle();
            Protocol.Parse(p);
            return Protocol;
        }

        /// <summary>
        /// 默认打包
        /// </summary>
        /// <param name="packID"></param>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            // The ID header is written only when packID is set. DefaultUnpack must be given the
            // same flag.
            if (packID)
                Packer.PackU32((UInt32)ID);

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }

        /// <summary>
        /// 打包成员数据
        /// </summary>
        /// <param name="Packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // point, NowType, nTeam and seed lead the body in this order. Each Get call in
            // UnpackMembers must pair with the call at the same position here.
            packer.Pack_uint32(point);
            packer.Pack_byte(NowType);
            packer.Pack_int32(nTeam);
            packer.Pack_int32(seed);

            packer.Pack_string(FriendID);
            // Hero records are written as an array of nested records and read back by
            // GetArray_ProtocolBase.
            packer.PackArray(heros);
            packer.PackArray(reborn_ticket);
            packer.Pack_int16(rate_exp);
            packer.Pack_int16(rate_money);
            packer.Pack_int16(rate_drop);
            // feeling is written after the three rates, not beside reborn_ticket where it is
            // declared. UnpackMembers reads it at the same place.
            packer.PackArray(feeling);
            packer.Pack_string(param);
            packer.Pack_int64(BossHurt);
            packer.Pack_int64(lGuildID);
            packer.Pack_int64(GuildBossHurt);
            // Nested records go last and without their own IDs. Each false here pairs with
            // GetProtocolBase(false) in UnpackMembers.
            packer.PackProtocolBase(PointRecord, false);
            packer.PackProtocolBase(Resource, false);
            packer.PackProtocolBase(LimitPointData, false);
        }

        /// <summary>
        /// 默认解包
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <param name="Index"></param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // Position after LimitPointData, the bytes this message took from UnpackData.
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包成员数据
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            point = Unpacker.Get_uint32();
            NowType = Unpacker.Get_byte();
            nTeam = Unpacker.Get_int32();
            seed = Unpacker.Get_int32();
            FriendID = Unpacker.Get_string();
            heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            reborn_ticket = Unpacker.GetArray_int16();
            rate_exp = Unpacker.Get_int16();
            rate_money = Unpacker.Get_int16();
            rate_drop = Unpacker.Get_int16();
            feeling = Unpacker.GetArray_int16();
            param = Unpacker.Get_string();
            BossHurt = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
            GuildBossHurt = Unpacker.Get_int64();

            PointRecord = Unpacker.GetProtocolBase<DB_POINT_RECORD>(false);
            Resource = Unpacker.GetProtocolBase<M2C_Resources>(false);
            LimitPointData = Unpacker.GetProtocolBase<DB_LIMITPOINT_DATA>(false);
        }

        /// <summary>
        /// 默认转换为字符串
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            // Numbers are printed in hexadecimal, which the Parse helpers must read back.
            p += point.ToString("x") + ",";
            p += NowType.ToString("x") + ",";
            p += nTeam.ToString("x") + ",";
            p += seed.ToString("x") + ",";

            p += FriendID + ",";
            p += ArrayToString(heros) + ",";
            p += ArrayToString(reborn_ticket) + ",";
            p += rate_exp.ToString("x") + ",";
            p += rate_money.ToString("x") + ",";
            p += rate_drop.ToString("x") + ",";
            p += ArrayToString(feeling) + ",";
            p += param + ",";
            p += BossHurt.ToString("x") + ",";
            p += lGuildID.ToString("x") + ",";
            p += GuildBossHurt.ToString("x") + ",";

            // Each nested record's text is wrapped in braces and followed by a comma, the form
            // handed back to ParseProtocol.
            p += "{" + PointRecord.ToString() + "},";
            p += "{" + Resource.ToString() + "},";
            p += "{" + LimitPointData.ToString() + "},";

            return p;
        }

        /// <summary>
        /// 默认从字符串转换
        /// </summary>
        /// <param name="p"></param>
        public override bool DefaultParse(ref string p)
        {
            // Empty text changes nothing and returns true.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string base_str = p.Substring(1);
                if (base.DefaultParse(ref base_str))
                {
                    // p moves past the first "}," after the base text. If the base parse fails or
                    // there is no match, p keeps its leading '{'.
                    int n = base_str.IndexOf("},");
                    if (n >= 0)
                        p = base_str.Substring(n + 2);
                }
            }

            // Each helper consumes one field in the printed order. The first failure returns
            // false, with later fields left as they were.
            if (!ParseUInt(ref p, ref point))
                return false;
            if (!ParseByte(ref p, ref NowType))
                return false;
            if (!ParseInt(ref p, ref nTeam))
                return false;
            if (!ParseInt(ref p, ref seed))
                return false;
            if (!ParseString(ref p, ref FriendID))
                return false;
            if (!ParseArray(ref p, out heros))
                return false;
            if (!ParseArray(ref p, out reborn_ticket))
                return false;
            if (!ParseShort(ref p, ref rate_exp))
                return false;
            if (!ParseShort(ref p, ref rate_money))
                return false;
            if (!ParseShort(ref p, ref rate_drop))
                return false;
            if (!ParseArray(ref p, out feeling))
                return false;
            if (!ParseString(ref p, ref param))
                return false;
            if (!ParseLong(ref p, ref BossHurt))
                return false;
            if (!ParseLong(ref p, ref lGuildID))
                return false;
            if (!ParseLong(ref p, ref GuildBossHurt))
                return false;
            // The nested records are parsed last, matching their place at the end of
            // DefaultToString.
            if (!ParseProtocol<DB_POINT_RECORD>(ref p, out PointRecord))
                return false;
            if (!ParseProtocol<M2C_Resources>(ref p, out Resource))
                return false;
            if (!ParseProtocol<DB_LIMITPOINT_DATA>(ref p, out LimitPointData))
                return false;

            return true;
        }
    }
}
