/*
 * Client request that carries one card-number string and can be turned into a binary packet or a
 * comma-separated text line. Load builds a message from either form. The binary path and the text
 * path both write the base-class members first and pCardno after them, so both readers must
 * consume them in that same order.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetVItemForCardNo : ProtocolBase
    {
        public string pCardno; //卡号

        //构造消息	
        public C2M_GetVItemForCardNo()
        {
            ID = ProtocolID.C2M_GetVItemForCardNo;
        }
        //数组形式加载消息内容	
        public static C2M_GetVItemForCardNo Load(byte[] UnpackData)
        {
            C2M_GetVItemForCardNo msg = new C2M_GetVItemForCardNo();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static C2M_GetVItemForCardNo Load(string p)
        {
            C2M_GetVItemForCardNo msg = new C2M_GetVItemForCardNo();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // The 32-bit message ID goes ahead of the members only when packID is true. The
            // matching DefaultUnpack call must pass the same choice for unpackID, or every field
            // is read from the wrong offset.
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pCardno);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex keeps the reader position reached after the last member.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pCardno = Unpacker.Get_string();
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            // Non-empty base text is wrapped as "{...}," so DefaultParse can tell it apart from
            // pCardno.
            if (sb != string.Empty) sb = "{" + sb + "},";
            sb = sb + pCardno + ",";
            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves pCardno unchanged.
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
            if (!ProtocolBase.ParseString(ref p, ref pCardno)) return false;
            return true;
        }
    }
}
