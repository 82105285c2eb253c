/*
 * Carries a PVP battle request between servers: a login identifier, the player's and the rival's
 * IDs, an array of attack-team entries and a boolean flag. It has the same fields as
 * C2M_PVPCreateBattle in the same relative order, with LoginID in front and bIsUpdata at the end.
 * The binary and text forms share this layout. The numeric message ID is written ahead only when
 * asked for, and any base-class text is braced ahead of the fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_PVPCreateBattle : ProtocolBase
    {
        public Int64 LoginID;
        public string pInvite;//玩家的ID
        /// <summary>
        /// Three zeros by default. Decoding replaces it with an array of whatever length was sent.
        /// </summary>
        public long[] PVPAtkTeam = new long[3];
        public string pRivalInviteId;//对手的ID
        public bool bIsUpdata;//是否刷新则不扣次数
        public M2A_PVPCreateBattle()
        {
            ID = ProtocolID.M2A_PVPCreateBattle;
        }

        /// <summary>
        /// 从二进制数据加载数据
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2A_PVPCreateBattle Load(byte[] UnpackData)
        {
            M2A_PVPCreateBattle Protocol = new M2A_PVPCreateBattle();
            Protocol.Unpack(UnpackData);
            return Protocol;
        }

        /// <summary>
        /// 从字符串加载数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2A_PVPCreateBattle Load(string p)
        {
            M2A_PVPCreateBattle Protocol = new M2A_PVPCreateBattle();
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

            // Optional ID header. The reading side must pass the same flag to DefaultUnpack, or
            // every field shifts by four bytes.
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
            // Wire order is LoginID, both strings, the array, then the flag. UnpackMembers and
            // DefaultParse rely on exactly this sequence.
            packer.Pack_int64(LoginID);
            packer.Pack_string(pInvite);
            packer.Pack_string(pRivalInviteId);
            packer.PackArray(PVPAtkTeam);
            packer.Pack_boolean(bIsUpdata);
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

            // Reader position after bIsUpdata, the number of bytes this message took.
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包成员数据
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            LoginID = Unpacker.Get_int64();
            pInvite = Unpacker.Get_string();
            pRivalInviteId = Unpacker.Get_string();
            PVPAtkTeam = Unpacker.GetArray_int64();
            bIsUpdata = Unpacker.Get_boolean();
        }

        /// <summary>
        /// 默认转换为字符串
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // LoginID is in hexadecimal, so ParseLong has to read hex.
            p += LoginID.ToString("x") + ",";
            p += pInvite + ",";
            p += pRivalInviteId + ",";
            p += ArrayToString(PVPAtkTeam) + ",";
            // The flag is written as "1" or "0" for ParseBool to read back.
            p += (bIsUpdata ? "1" : "0") + ",";
            return p;
        }

        /// <summary>
        /// 默认从字符串转换
        /// </summary>
        /// <param name="p"></param>
        public override bool DefaultParse(ref string p)
        {
            // Empty text leaves the fields as they are and returns true.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string base_str = p.Substring(1);
                if (base.DefaultParse(ref base_str))
                {
                    // p moves past the first "}," after the base text. Failing that, p keeps its
                    // leading '{'.
                    int n = base_str.IndexOf("},");
                    if (n >= 0)
                        p = base_str.Substring(n + 2);
                }
            }
            // Same order as DefaultToString. The first failing step returns false and leaves later
            // fields unchanged.
            if (!ParseLong(ref p, ref LoginID))
                return false;
            if (!ParseString(ref p, ref pInvite))
                return false;
            if (!ParseString(ref p, ref pRivalInviteId))
                return false;
            if (!ParseArray(ref p, out PVPAtkTeam))
                return false;
            if (!ParseBool(ref p, ref bIsUpdata))
                return false;
            return true;
        }
    }
}
