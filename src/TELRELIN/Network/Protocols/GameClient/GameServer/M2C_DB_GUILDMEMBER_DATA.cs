/*
 * Guild-member record made of identity, contribution, activity-time and boss-run fields. It can be
 * packed to binary and unpacked from it, or printed as a comma-separated text line and parsed
 * back. Load builds an instance from either form. Both paths handle the base-class members first
 * and then all 23 fields in one sequence, so PackMembers, UnpackMembers, DefaultToString and
 * DefaultParse must change together.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_GUILDMEMBER_DATA : ProtocolBase//公会成员数据	
    {
        public long lUniqueID;//唯一ID		
        /// <summary>
        /// String fields start as empty strings rather than null, so a new record already has a
        /// value for each of them.
        /// </summary>
        public string pName = string.Empty;//公会成员名字		
        public string pInviteCode = string.Empty;//邀请码		
        public long lGuildID;//工会唯一号ID		
        public byte cType;//成员类型		
        public uint uPic;//成员图标		
        public string pTitle = string.Empty;//成员衔头		
        public byte cLevel;//成员等级	
        public long lAddContribution;//贡献金额
        public byte cContributionTimes;//当日可获贡献次数		
        /// <summary>
        /// DateTime fields have no initializer, so they start at DateTime.MinValue, which
        /// DefaultToString prints with year 0001.
        /// </summary>
        public DateTime lContributionUpdateTime;//更新时间		
        public byte cPointContributionTimes;//当日可获贡献次数		
        public DateTime lPointContributionUpdateTime;//当日可获贡献次数更新时间		
        public uint uPost;//发帖次数		
        public uint uReply;//回复次数		
        public DateTime lJoinTime;//加入公会的时间		
        public DateTime lLoginTime;//上次登录时间		
        public string pComment = string.Empty;//邀请附言		
        public byte bBossTimes;//公会副本出击次数		
        public long lBossPoint;//公会副本积分
        public uint uBossLevel;//公会副本难度
        public long lBossHurt;//公会副本伤害
        public uint uNowPoint;//当前工会点数

        //构造消息	
        public M2C_DB_GUILDMEMBER_DATA()
        {
            ID = ProtocolID.M2C_DB_GUILDMEMBER_DATA;
        }
        //数组形式加载消息内容	
        public static M2C_DB_GUILDMEMBER_DATA Load(byte[] UnpackData)
        {
            M2C_DB_GUILDMEMBER_DATA msg = new M2C_DB_GUILDMEMBER_DATA();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static M2C_DB_GUILDMEMBER_DATA Load(string p)
        {
            M2C_DB_GUILDMEMBER_DATA msg = new M2C_DB_GUILDMEMBER_DATA();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // The 32-bit ID is written first only when packID is true; the reader must pass the
            // same choice as unpackID.
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The order here is the wire layout. Inserting a field in the middle shifts every
            // later field for any reader still using the old layout.
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqueID);
            packer.Pack_string(pName);
            packer.Pack_string(pInviteCode);
            packer.Pack_int64(lGuildID);
            packer.Pack_byte(cType);
            packer.Pack_uint32(uPic);
            packer.Pack_string(pTitle);
            packer.Pack_byte(cLevel);
            packer.Pack_int64(lAddContribution);
            packer.Pack_byte(cContributionTimes);
            // The four DateTime fields go through Pack_datetime and come back through
            // Get_datetime, so those two calls must stay matched.
            packer.Pack_datetime(lContributionUpdateTime);
            packer.Pack_byte(cPointContributionTimes);
            packer.Pack_datetime(lPointContributionUpdateTime);
            packer.Pack_uint32(uPost);
            packer.Pack_uint32(uReply);
            packer.Pack_datetime(lJoinTime);
            packer.Pack_datetime(lLoginTime);
            packer.Pack_string(pComment);
            packer.Pack_byte(bBossTimes);
            packer.Pack_int64(lBossPoint);
            packer.Pack_uint32(uBossLevel);
            packer.Pack_int64(lBossHurt);
            packer.Pack_uint32(uNowPoint);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex keeps the reader position after uNowPoint.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqueID = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            pInviteCode = Unpacker.Get_string();
            lGuildID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();
            uPic = Unpacker.Get_uint32();
            pTitle = Unpacker.Get_string();
            cLevel = Unpacker.Get_byte();
            lAddContribution = Unpacker.Get_int64();
            cContributionTimes = Unpacker.Get_byte();
            lContributionUpdateTime = Unpacker.Get_datetime();
            cPointContributionTimes = Unpacker.Get_byte();
            lPointContributionUpdateTime = Unpacker.Get_datetime();
            uPost = Unpacker.Get_uint32();
            uReply = Unpacker.Get_uint32();
            lJoinTime = Unpacker.Get_datetime();
            lLoginTime = Unpacker.Get_datetime();
            pComment = Unpacker.Get_string();
            bBossTimes = Unpacker.Get_byte();
            lBossPoint = Unpacker.Get_int64();
            uBossLevel = Unpacker.Get_uint32();
            lBossHurt = Unpacker.Get_int64();
            uNowPoint = Unpacker.Get_uint32();
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            // The base text, when there is any, is wrapped as "{...}," ahead of the member fields.
            if (sb != string.Empty) sb = "{" + sb + "},";
            // Integers, signed or not, are printed as lowercase hex: a uPic of 300 becomes "12c,"
            // and a cLevel of 15 becomes "f,".
            sb = sb + lUniqueID.ToString("x") + ",";
            sb = sb + pName + ",";
            sb = sb + pInviteCode + ",";
            sb = sb + lGuildID.ToString("x") + ",";
            sb = sb + cType.ToString("x") + ",";
            sb = sb + uPic.ToString("x") + ",";
            sb = sb + pTitle + ",";
            sb = sb + cLevel.ToString("x") + ",";
            sb = sb + lAddContribution.ToString("x") + ",";
            sb = sb + cContributionTimes.ToString("x") + ",";
            // In the custom format "yyyy/MM/dd HH:mm:ss", the "/" and ":" are replaced by the
            // current culture's date and time separators. The text can therefore differ between
            // machines, and ParseTime has to read the same form back.
            sb = sb + lContributionUpdateTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            sb = sb + cPointContributionTimes.ToString("x") + ",";
            sb = sb + lPointContributionUpdateTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            sb = sb + uPost.ToString("x") + ",";
            sb = sb + uReply.ToString("x") + ",";
            sb = sb + lJoinTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            sb = sb + lLoginTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            sb = sb + pComment + ",";
            sb = sb + bBossTimes.ToString("x") + ",";
            sb = sb + lBossPoint.ToString("x") + ",";
            sb = sb + uBossLevel.ToString("x") + ",";
            sb = sb + lBossHurt.ToString("x") + ",";
            sb = sb + uNowPoint.ToString("x") + ",";
            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true without changing any field.
            if (p == string.Empty) return true;
            // A leading brace starts the base-class text. p moves past the first "}," in p2 only
            // after the base parse succeeds.
            if (p[0] == '{')
            {
                string p2 = p.Substring(1);
                if (base.DefaultParse(ref p2))
                {
                    int Index = p2.IndexOf("},");
                    if (Index >= 0) p = p2.Substring(Index + 2);
                }
            }
            // Fields are parsed in the order DefaultToString printed them. The first parser
            // returning false stops the parse, and later fields keep their earlier values.
            if (!ProtocolBase.ParseLong(ref p, ref lUniqueID)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pName)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pInviteCode)) return false;
            if (!ProtocolBase.ParseLong(ref p, ref lGuildID)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref cType)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uPic)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pTitle)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref cLevel)) return false;
            if (!ProtocolBase.ParseLong(ref p, ref lAddContribution)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref cContributionTimes)) return false;
            // Each of the four time fields is read with ParseTime, which must accept the
            // culture-dependent date text that DefaultToString writes.
            if (!ProtocolBase.ParseTime(ref p, ref lContributionUpdateTime)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref cPointContributionTimes)) return false;
            if (!ProtocolBase.ParseTime(ref p, ref lPointContributionUpdateTime)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uPost)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uReply)) return false;
            if (!ProtocolBase.ParseTime(ref p, ref lJoinTime)) return false;
            if (!ProtocolBase.ParseTime(ref p, ref lLoginTime)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pComment)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref bBossTimes)) return false;
            if (!ProtocolBase.ParseLong(ref p, ref lBossPoint)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uBossLevel)) return false;
            if (!ProtocolBase.ParseLong(ref p, ref lBossHurt)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uNowPoint)) return false;
            return true;
        }
    }
}
