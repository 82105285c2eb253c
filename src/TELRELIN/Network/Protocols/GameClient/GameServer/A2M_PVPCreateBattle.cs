/*
 * Moves a login identifier and two PVP snapshots, the player's and the rival's, in a binary form
 * and a comma-separated text form. DefaultPack and DefaultUnpack can put the numeric message ID in
 * front of the body, and they hand the fields to PackMembers and UnpackMembers. Those two must
 * write and read LoginID, SelfPVP and RivalPVP in the same order. DefaultToString and DefaultParse
 * keep that order in text, with any base-class text wrapped in braces ahead of this type's fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_PVPCreateBattle : ProtocolBase
    {
          public Int64 LoginID;
        public DB_PVP_DATA SelfPVP = new DB_PVP_DATA();
        public DB_PVP_DATA RivalPVP = new DB_PVP_DATA();
        public A2M_PVPCreateBattle()
        {
            ID = ProtocolID.A2M_PVPCreateBattle;
        }

        /// <summary>
        /// 从二进制数据加载数据
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static A2M_PVPCreateBattle Load(byte[] UnpackData)
        {
            A2M_PVPCreateBattle Protocol = new A2M_PVPCreateBattle();
            Protocol.Unpack(UnpackData);
            return Protocol;
        }

        /// <summary>
        /// 从字符串加载数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static A2M_PVPCreateBattle Load(string p)
        {
            A2M_PVPCreateBattle Protocol = new A2M_PVPCreateBattle();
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

            // The ID is written only when packID is set. DefaultUnpack must get the same flag, or
            // every later field is read four bytes off.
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
            packer.Pack_int64(LoginID);
            // The snapshots are written without their own IDs. This false must match the false
            // passed to GetProtocolBase in UnpackMembers.
            packer.PackProtocolBase(SelfPVP, false);
            packer.PackProtocolBase(RivalPVP, false);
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

            // UnpackedIndex keeps the reader position after the last field, so a caller can tell
            // how many bytes of UnpackData this message used.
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
            SelfPVP = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
            RivalPVP = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
        }

        /// <summary>
        /// 默认转换为字符串
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            // Base text gets braces only when it is non-empty, which gives DefaultParse the
            // leading '{' it checks for.
            if (p != string.Empty)
                p = "{" + p + "},";

            // LoginID is written in hexadecimal, so ParseLong has to accept hex for the text round
            // trip to hold.
            p += LoginID.ToString("x") + ",";
            p += "{" + SelfPVP.ToString() + "},";
            p += "{" + RivalPVP.ToString() + "},";
           
            return p;
        }

        /// <summary>
        /// 默认从字符串转换
        /// </summary>
        /// <param name="p"></param>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string base_str = p.Substring(1);
                if (base.DefaultParse(ref base_str))
                {
                    // p moves to just past the first "}," after the base fields. If the base parse
                    // fails or no "}," follows, p keeps its leading '{' and the member parse
                    // starts there.
                    int n = base_str.IndexOf("},");
                    if (n >= 0)
                        p = base_str.Substring(n + 2);
                }
            }

            // Fields are read in the order DefaultToString wrote them. The first failure returns
            // false and leaves the later fields untouched.
            if (!ParseLong(ref p, ref LoginID))
                return false;
            if (!ParseProtocol<DB_PVP_DATA>(ref p, out SelfPVP))
                return false;
            if (!ParseProtocol<DB_PVP_DATA>(ref p, out RivalPVP))
                return false;

            return true;
        }
    }
}
