/*
 * Holds a shop ID, a login ID and a success flag, and converts them to and from a binary buffer
 * and a comma-separated text form. Load creates an instance and fills it from either form.
 * PackMembers and UnpackMembers set the binary field order, and DefaultToString and DefaultParse
 * set the text order; each pair must stay in step. Base-class fields always come first.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region A2M_BuyGuildShop
    public class A2M_BuyGuildShop : ProtocolBase
    {
        public static A2M_BuyGuildShop Load(byte[] UnpackData)
        {
            A2M_BuyGuildShop prot = new A2M_BuyGuildShop();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static A2M_BuyGuildShop Load(string p)
        {
            A2M_BuyGuildShop prot = new A2M_BuyGuildShop();
            prot.Parse(p);
            return prot;
        }
        
		public uint uShopID;
		public long lLogin_ID;
		public bool isSuccess;
		
		public A2M_BuyGuildShop()
        {
            ID = ProtocolID.A2M_BuyGuildShop;
        }
        /// <summary>
        /// Uses a new packer on each call and stores the bytes in Data. The 32-bit ID prefix is
        /// written only when packID is true, so the reader must pass the same choice as unpackID.
        /// </summary>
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
			// UnpackMembers must read in exactly this order, since the buffer carries no field
			// names.
			packer.Pack_boolean( isSuccess );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			uShopID = Unpacker.Get_uint32();
			lLogin_ID = Unpacker.Get_int64();
			isSuccess = Unpacker.Get_boolean();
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
			// Numbers are written in hex, so a uShopID of 255 gives "ff," and a lLogin_ID of -1
			// gives sixteen f digits. The flag becomes 1 or 0.
			str += (isSuccess?"1,":"0,");
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                return true;
            }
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
			// Fields are read in the order DefaultToString writes them. The first helper that
			// fails returns false and leaves the later fields as they were.
			if (!ParseUInt(ref p, ref uShopID)) return false;
			if (!ParseLong(ref p, ref lLogin_ID)) return false;
			if (!ParseBool(ref p, ref isSuccess)) return false;

            return true;
        }
    }
    #endregion
}
