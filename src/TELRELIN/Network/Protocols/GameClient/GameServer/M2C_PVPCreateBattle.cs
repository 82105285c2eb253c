/*
 * Wraps a player's PVP snapshot together with a full battle-start message, so both travel as one
 * unit in binary or comma-separated text. Each method handles only the two nested objects, SelfPVP
 * first and Battle second, and passes their contents to their own pack, unpack, print and parse
 * code. The numeric message ID is written ahead only when the pack flag asks for it, and any
 * base-class text is braced ahead of the nested records.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PVPCreateBattle : ProtocolBase
    {
        public DB_PVP_DATA SelfPVP = new DB_PVP_DATA();
        /// <summary>
        /// Both nested objects start empty, so a new message can be packed or printed before they
        /// are set.
        /// </summary>
        public M2C_CreateBattle Battle=new M2C_CreateBattle();
        public M2C_PVPCreateBattle()
        {
            ID = ProtocolID.M2C_PVPCreateBattle;
        }

        /// <summary>
        /// 从二进制数据加载数据
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2C_PVPCreateBattle Load(byte[] UnpackData)
        {
            M2C_PVPCreateBattle result = new M2C_PVPCreateBattle();
            result.Unpack(UnpackData);
            return result;
        }

        /// <summary>
        /// 从字符串加载数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2C_PVPCreateBattle Load(string p)
        {
            M2C_PVPCreateBattle result = new M2C_PVPCreateBattle();
            result.Parse(p);
            return result;
        }

        /// <summary>
        /// 默认打包
        /// </summary>
        /// <param name="packID"></param>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            // Optional ID header. DefaultUnpack must use the same flag.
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
            // Neither nested object carries its own ID. These false flags pair with the false
            // given to GetProtocolBase in UnpackMembers, and the order must stay SelfPVP then
            // Battle.
            packer.PackProtocolBase(SelfPVP, false);
            packer.PackProtocolBase(Battle, false);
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

            // Position after Battle, which shows how many bytes this message took.
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包成员数据
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            SelfPVP = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
            Battle = Unpacker.GetProtocolBase<M2C_CreateBattle>(false);
        }

        /// <summary>
        /// 默认转换为字符串
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();

            if (p != string.Empty)
                p = "{" + p + "},";

            // Each nested text is wrapped in braces and followed by a comma, the shape
            // ParseProtocol is handed back.
            p += "{" + SelfPVP.ToString() + "},";
            p += "{" + Battle.ToString() + "},";

            return p;
        }

        /// <summary>
        /// 默认从字符串转换
        /// </summary>
        /// <param name="p"></param>
        public override bool DefaultParse(ref string p)
        {
            // Empty text leaves both objects as they are and returns true.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string base_str = p.Substring(1);
                if (base.DefaultParse(ref base_str))
                {
                    // p moves past the first "}," after the base text. Otherwise p keeps its
                    // leading '{'.
                    int n = base_str.IndexOf("},");
                    if (n >= 0)
                        p = base_str.Substring(n + 2);
                }
            }

            // Parse order must match the print order. If SelfPVP fails, false is returned and
            // Battle is left as it was.
            if (!ParseProtocol<DB_PVP_DATA>(ref p, out SelfPVP))
                return false;
            if (!ParseProtocol<M2C_CreateBattle>(ref p, out Battle))
                return false;

            return true;
        }
    }
}
