/*
 * Holds a shop ID, a login ID and a text code, and converts them to and from a binary buffer and a
 * comma-separated text line. In all four serialisation methods the fields follow the base-class
 * data in the order uShopID, lLogin_ID, pInviteCode, and that order must be kept in step. Load
 * creates an instance from either form.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region M2A_BuyGuildShop
    public class M2A_BuyGuildShop : ProtocolBase
    {
        public static M2A_BuyGuildShop Load(byte[] UnpackData)
        {
            M2A_BuyGuildShop prot = new M2A_BuyGuildShop();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static M2A_BuyGuildShop Load(string p)
        {
            M2A_BuyGuildShop prot = new M2A_BuyGuildShop();
            prot.Parse(p);
            return prot;
        }
        
		public uint uShopID;
		public long lLogin_ID;
		public string pInviteCode=string.Empty;
		
		public M2A_BuyGuildShop()
        {
            ID = ProtocolID.M2A_BuyGuildShop;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if(packID)
            {
                Packer.PackU32((uint)ID);
            }
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_uint32( uShopID );
			packer.Pack_int64( lLogin_ID );
			// The string is the last binary field, and Get_string in UnpackMembers reads it back
			// last.
			packer.Pack_string( pInviteCode );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Holds the byte offset reached after the string, which is the size of the data read.
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			uShopID = Unpacker.Get_uint32();
			lLogin_ID = Unpacker.Get_int64();
			pInviteCode = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
			str += uShopID.ToString("x") + ",";
			str += lLogin_ID.ToString("x") + ",";
			// The code is appended as it is, with no hex conversion or braces, unlike the two
			// numbers before it.
			str += pInviteCode + ",";
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                return true;
            }
            // Base text inside a leading "{...}," block is parsed first and then cut off at the
            // first "}," in the remaining text.
            if(p[0] == '{')
            {
                string Content = p.Substring(1);
                if(base.DefaultParse(ref Content))
                {
                    int LastIndex = Content.IndexOf("},");
                    if(LastIndex >= 0)
                    {
                        p = Content.Substring(LastIndex+2);
                    }
                }
            }
			if (!ParseUInt(ref p, ref uShopID)) return false;
			if (!ParseLong(ref p, ref lLogin_ID)) return false;
			// Fields are consumed in the order they were written. If either number fails to parse,
			// pInviteCode keeps its previous value.
			if (!ParseString(ref p, ref pInviteCode)) return false;

            return true;
        }
    }
    #endregion
}
