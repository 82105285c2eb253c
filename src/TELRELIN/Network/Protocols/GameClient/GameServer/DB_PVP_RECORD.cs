/*
 * Stores one PVP match entry: a unique number, the attacker's and defender's IDs, whether the
 * attack failed, a timestamp and a snapshot of the rival, in binary and in comma-separated text.
 * PackMembers and UnpackMembers use the declaration order, and DefaultToString and DefaultParse
 * follow it too, with any base-class text in braces up front. The nested Rival goes through its
 * own pack and print methods, with no message ID of its own.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_PVP_RECORD:ProtocolBase
    {
        public Int64 UniqID;
        public string AtkerID=string.Empty;
        public string DeferID=string.Empty;
        public bool IsAtkFail;
        public DateTime UpdataTime;
        /// <summary>
        /// Starts as an empty snapshot so a new record can be packed or printed before it is set.
        /// Unpacking and parsing replace it with a new instance.
        /// </summary>
        public DB_PVP_DATA Rival = new DB_PVP_DATA();

        public DB_PVP_RECORD()
        {
            ID = ProtocolID.DB_PVP_RECORD;
        }

        /// <summary>
        /// 从二进制数据加载数据
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static DB_PVP_RECORD Load(byte[] UnpackData)
        {
            DB_PVP_RECORD result = new DB_PVP_RECORD();
            result.Unpack(UnpackData);
            return result;
        }

        /// <summary>
        /// 从字符串加载数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static DB_PVP_RECORD Load(string p)
        {
            DB_PVP_RECORD result = new DB_PVP_RECORD();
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

            // Written only when packID is set. DefaultUnpack needs the same flag to stay aligned.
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
            packer.Pack_int64(UniqID);
            packer.Pack_string(AtkerID);
            packer.Pack_string(DeferID);
            packer.Pack_boolean(IsAtkFail);
            packer.Pack_datetime(UpdataTime);
            // Rival is written without its own ID. This false pairs with GetProtocolBase(false) in
            // UnpackMembers.
            packer.PackProtocolBase(Rival, false);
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

            // Position after the last field, showing how many bytes this record took.
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包成员数据
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            UniqID = Unpacker.Get_int64();
            AtkerID = Unpacker.Get_string();
            DeferID = Unpacker.Get_string();
            IsAtkFail = Unpacker.Get_boolean();
            UpdataTime = Unpacker.Get_datetime();
            Rival = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
        }

        /// <summary>
        /// 默认转换为字符串
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            // UniqID is printed in hexadecimal, so ParseLong must read hex back.
            p += UniqID.ToString("x") + ",";
            p += AtkerID + ",";
            p += DeferID + ",";
            // The flag is printed as "1" or "0", the form ParseBool has to accept.
            p += (IsAtkFail ? "1" : "0") + ",";
            // Keeps whole seconds only, so a text round trip drops any fraction of a second. In a
            // .NET custom format, '/' and ':' stand for the current culture's date and time
            // separators, and ParseTime must read the same pattern.
            p += UpdataTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p += "{" + Rival.ToString() + "},";
            return p;
        }

        /// <summary>
        /// 默认从字符串转换
        /// </summary>
        /// <param name="p"></param>
        public override bool DefaultParse(ref string p)
        {
            // Empty text changes nothing and reports success.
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
            // Read in printed order. The first failure returns false and later fields stay
            // unchanged.
            if (!ParseLong(ref p, ref UniqID))
                return false;
            if (!ParseString(ref p, ref AtkerID))
                return false;
            if (!ParseString(ref p, ref DeferID))
                return false;
            if (!ParseBool(ref p, ref IsAtkFail))
                return false;
            if (!ParseTime(ref p, ref UpdataTime))
                return false;
            if (!ParseProtocol(ref p, out Rival))
                return false;
            return true;
        }
    }
}
