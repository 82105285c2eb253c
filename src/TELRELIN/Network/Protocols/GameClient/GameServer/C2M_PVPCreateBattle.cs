/*
 * Carries a PVP battle request: the player's ID, the rival's ID and an array of attack-team
 * entries, in binary and in comma-separated text. PackMembers and UnpackMembers use the order
 * pInvite, pRivalInviteId, PVPAtkTeam, which differs from the declaration order. DefaultToString
 * and DefaultParse follow that same order. The numeric message ID is written ahead of the body
 * only when the pack flag asks for it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PVPCreateBattle:ProtocolBase
    {
        public string pInvite;//玩家的ID
        /// <summary>
        /// Starts with three zeros, but UnpackMembers and DefaultParse replace it with an array of
        /// whatever length arrived.
        /// </summary>
        public long[] PVPAtkTeam = new long[3];
        public string pRivalInviteId;//对手的ID
        public C2M_PVPCreateBattle()
        {
            ID = ProtocolID.C2M_PVPCreateBattle;
        }

        /// <summary>
        /// 从二进制数据加载数据
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static C2M_PVPCreateBattle Load(byte[] UnpackData)
        {
            C2M_PVPCreateBattle Protocol = new C2M_PVPCreateBattle();
            Protocol.Unpack(UnpackData);
            return Protocol;
        }

        /// <summary>
        /// 从字符串加载数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static C2M_PVPCreateBattle Load(string p)
        {
            C2M_PVPCreateBattle Protocol = new C2M_PVPCreateBattle();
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

            // Writing the ID is optional. The matching DefaultUnpack call must use the same flag,
            // or every field shifts by four bytes.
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
            packer.Pack_string(pInvite);
            packer.Pack_string(pRivalInviteId);
            // The array is written after both strings and UnpackMembers reads it in that position,
            // so moving one call means moving the other.
            packer.PackArray(PVPAtkTeam);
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

            // Records where reading stopped, which shows how many bytes of UnpackData this message
            // used.
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包成员数据
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pInvite = Unpacker.Get_string();
            pRivalInviteId = Unpacker.Get_string();
            PVPAtkTeam = Unpacker.GetArray_int64();
        }

        /// <summary>
        /// 默认转换为字符串
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            // Base text gets braces only when non-empty, and DefaultParse detects it by that
            // leading '{'.
            if (p != string.Empty)
                p = "{" + p + "},";
            p += pInvite + ",";
            p += pRivalInviteId + ",";
            // ArrayToString output has to be what ParseArray reads back for the text round trip to
            // hold.
            p += ArrayToString(PVPAtkTeam) + ",";
            return p;
        }

        /// <summary>
        /// 默认从字符串转换
        /// </summary>
        /// <param name="p"></param>
        public override bool DefaultParse(ref string p)
        {
            // Empty text changes nothing and counts as success.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string base_str = p.Substring(1);
                if (base.DefaultParse(ref base_str))
                {
                    // p moves past the first "}," after the base fields. If there is no match or
                    // the base parse fails, p still starts with '{'.
                    int n = base_str.IndexOf("},");
                    if (n >= 0)
                        p = base_str.Substring(n + 2);
                }
            }
            // Read in the written order. The first failure returns false, and later fields keep
            // their old values.
            if (!ParseString(ref p, ref pInvite))
                return false;
            if (!ParseString(ref p, ref pRivalInviteId))
                return false;
            if (!ParseArray(ref p, out PVPAtkTeam))
                return false;
            return true;
        }
    }
}
