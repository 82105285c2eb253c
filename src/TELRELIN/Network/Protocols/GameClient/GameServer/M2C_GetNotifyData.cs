/*
 * Request and reply pair for notification data. C2M_GetNotifyData has no fields of its own, and
 * M2C_GetNotifyData carries an array of minute differences. Both follow the same pattern as the
 * other messages: base-class members are written and read first, the ID optionally goes ahead of
 * them in binary, and non-empty base text is wrapped in braces.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// With no members, its binary body is only what the base writes, preceded by the 32-bit ID
    /// when packID is true.
    /// </summary>
    public class C2M_GetNotifyData : ProtocolBase//获得通知数据
    {
        //构造消息	
        public C2M_GetNotifyData()
        {
            ID = ProtocolID.C2M_GetNotifyData;
        }
        //数组形式加载消息内容	
        public static C2M_GetNotifyData Load(byte[] UnpackData)
        {
            C2M_GetNotifyData msg = new C2M_GetNotifyData();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static C2M_GetNotifyData Load(string p)
        {
            C2M_GetNotifyData msg = new C2M_GetNotifyData();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex keeps the reader position after the base members, which is the end of
            // this message.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            // With no fields, the text is only the wrapped base text, or an empty string when the
            // base writes nothing.
            if (sb != string.Empty) sb = "{" + sb + "},";

            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string p2 = p.Substring(1);
                if (base.DefaultParse(ref p2))
                {
                    int Index = p2.IndexOf("},");
                    if (Index >= 0) p = p2.Substring(Index + 2);
                }
            }
            // Returns true once any base text is handled, since there is nothing further to parse.
            return true;
        }
    }
    public class M2C_GetNotifyData : ProtocolBase//返回数据
    {
        //回复消息		
        public uint[] uTimeDiffMinute = new uint[0];//时间差（分钟）

        //构造消息	
        public M2C_GetNotifyData()
        {
            ID = ProtocolID.M2C_GetNotifyData;
        }
        //数组形式加载消息内容	
        public static M2C_GetNotifyData Load(byte[] UnpackData)
        {
            M2C_GetNotifyData msg = new M2C_GetNotifyData();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static M2C_GetNotifyData Load(string p)
        {
            M2C_GetNotifyData msg = new M2C_GetNotifyData();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The whole array goes out through PackArray and is read back by GetArray_uint32, so
            // the element type must stay uint32 on both sides.
            packer.PackArray(uTimeDiffMinute);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The array returned by GetArray_uint32 replaces the current one.
            uTimeDiffMinute = Unpacker.GetArray_uint32();
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            if (sb != string.Empty) sb = "{" + sb + "},";
            // ArrayToString supplies the array's text, followed by the field's comma.
            sb = sb + ArrayToString(uTimeDiffMinute) + ",";
            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string p2 = p.Substring(1);
                if (base.DefaultParse(ref p2))
                {
                    int Index = p2.IndexOf("},");
                    if (Index >= 0) p = p2.Substring(Index + 2);
                }
            }
            // ParseArray assigns through an out parameter, so uTimeDiffMinute is replaced by
            // whatever array it produces, even when it returns false.
            if (!ParseArray(ref p, out uTimeDiffMinute)) return false;
            return true;
        }
    }
}
