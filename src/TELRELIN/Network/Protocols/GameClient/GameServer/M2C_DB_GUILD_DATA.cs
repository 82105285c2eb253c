/*
 * Guild summary record holding identity, leader, size, score and ranking fields. It converts to
 * and from a binary packet and a comma-separated text line. Load creates an instance from either
 * form. Each path handles the base-class members first and then the 16 fields in one fixed order.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_GUILD_DATA : ProtocolBase//公会数据		
    {
        public long lUniqueID;//唯一ID		
        public string pName = string.Empty;//公会名字		
        public byte cLevel;//等级		
        public uint uPic;//图标		
        public string pIntroduction = string.Empty;//简介		
        public DateTime lCreateTime;//创建时间		
        public uint uTerritory;//领地	
        public string pMasterName = string.Empty;//会长名字
        public uint uMasterPic;//会长头像
        public uint uMemberNumber;//成员数量	
        public uint uContribution;//工会积分
        public long lAddContribution;//本周贡献
        /// <summary>
        /// Despite the u prefix this is a signed 64-bit field. It is packed with Pack_int64, read
        /// with Get_int64 and parsed with ParseLong, not handled as a uint32.
        /// </summary>
        public long uBossPoint;//公会副本积分
        public uint uBossLevel; //公会副本难度
        public uint uRank;//排名
        /// <summary>
        /// Percent is the only signed 32-bit field, packed with Pack_int32. In text a negative
        /// value prints as two's-complement hex, so -1 becomes "ffffffff,".
        /// </summary>
        public int Percent;//百分比

        //构造消息	
        public M2C_DB_GUILD_DATA()
        {
            ID = ProtocolID.M2C_DB_GUILD_DATA;
        }
        //数组形式加载消息内容	
        public static M2C_DB_GUILD_DATA Load(byte[] UnpackData)
        {
            M2C_DB_GUILD_DATA msg = new M2C_DB_GUILD_DATA();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static M2C_DB_GUILD_DATA Load(string p)
        {
            M2C_DB_GUILD_DATA msg = new M2C_DB_GUILD_DATA();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // The ID precedes the members only when packID is true.
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // This sequence is the binary layout. UnpackMembers, DefaultToString and DefaultParse
            // repeat it field for field.
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqueID);
            packer.Pack_string(pName);
            packer.Pack_byte(cLevel);
            packer.Pack_uint32(uPic);
            packer.Pack_string(pIntroduction);
            packer.Pack_datetime(lCreateTime);
            packer.Pack_uint32(uTerritory);
            packer.Pack_string(pMasterName);
            packer.Pack_uint32(uMasterPic);
            packer.Pack_uint32(uMemberNumber);
            packer.Pack_uint32(uContribution);
            packer.Pack_int64(lAddContribution);
            packer.Pack_int64(uBossPoint);
            packer.Pack_uint32(uBossLevel);
            packer.Pack_uint32(uRank);
            packer.Pack_int32(Percent);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex records the position reached after Percent.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqueID = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            cLevel = Unpacker.Get_byte();
            uPic = Unpacker.Get_uint32();
            pIntroduction = Unpacker.Get_string();
            lCreateTime = Unpacker.Get_datetime();
            uTerritory = Unpacker.Get_uint32();
            pMasterName = Unpacker.Get_string();
            uMasterPic = Unpacker.Get_uint32();
            uMemberNumber = Unpacker.Get_uint32();
            uContribution = Unpacker.Get_uint32();
            lAddContribution = Unpacker.Get_int64();
            uBossPoint = Unpacker.Get_int64();
            uBossLevel = Unpacker.Get_uint32();
            uRank = Unpacker.Get_uint32();
            Percent = Unpacker.Get_int32();
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            if (sb != string.Empty) sb = "{" + sb + "},";
            sb = sb + lUniqueID.ToString("x") + ",";
            sb = sb + pName + ",";
            sb = sb + cLevel.ToString("x") + ",";
            sb = sb + uPic.ToString("x") + ",";
            sb = sb + pIntroduction + ",";
            // The creation time uses "yyyy/MM/dd HH:mm:ss", whose separators follow the current
            // culture.
            sb = sb + lCreateTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            sb = sb + uTerritory.ToString("x") + ",";
            sb = sb + pMasterName + ",";
            sb = sb + uMasterPic.ToString("x") + ",";
            sb = sb + uMemberNumber.ToString("x") + ",";
            sb = sb + uContribution.ToString("x") + ",";
            sb = sb + lAddContribution.ToString("x") + ",";
            // uBossPoint is printed from its 64-bit value, so up to sixteen hex digits can appear.
            sb = sb + uBossPoint.ToString("x") + ",";
            sb = sb + uBossLevel.ToString("x") + ",";
            sb = sb + uRank.ToString("x") + ",";
            sb = sb + Percent.ToString("x") + ",";
            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted as success and changes nothing.
            if (p == string.Empty) return true;
            // Base-class text in braces is consumed only when the base parse succeeds and a "},"
            // follows in p2.
            if (p[0] == '{')
            {
                string p2 = p.Substring(1);
                if (base.DefaultParse(ref p2))
                {
                    int Index = p2.IndexOf("},");
                    if (Index >= 0) p = p2.Substring(Index + 2);
                }
            }
            // The parse order matches DefaultToString. A false from any step returns at once, so
            // the fields after it are left unchanged.
            if (!ProtocolBase.ParseLong(ref p, ref lUniqueID)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pName)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref cLevel)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uPic)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pIntroduction)) return false;
            if (!ProtocolBase.ParseTime(ref p, ref lCreateTime)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uTerritory)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pMasterName)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uMasterPic)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uMemberNumber)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uContribution)) return false;
            if (!ProtocolBase.ParseLong(ref p, ref lAddContribution)) return false;
            if (!ProtocolBase.ParseLong(ref p, ref uBossPoint)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uBossLevel)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uRank)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref Percent)) return false;
            return true;
        }
    }
}
