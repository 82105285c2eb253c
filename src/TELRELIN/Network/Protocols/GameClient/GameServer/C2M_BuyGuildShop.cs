/*
 * Carries a single unsigned shop ID after the base-class data, as binary or as comma-separated
 * text. Load constructs an instance and fills it from bytes through Unpack or from text through
 * Parse. PackMembers and UnpackMembers must list fields in the same order, and so must
 * DefaultToString and DefaultParse.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region C2M_BuyGuildShop
    public class C2M_BuyGuildShop : ProtocolBase
    {
        public static C2M_BuyGuildShop Load(byte[] UnpackData)
        {
            C2M_BuyGuildShop prot = new C2M_BuyGuildShop();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static C2M_BuyGuildShop Load(string p)
        {
            C2M_BuyGuildShop prot = new C2M_BuyGuildShop();
            prot.Parse(p);
            return prot;
        }
        
		/// <summary>
		/// Packed as 32 bits and shown in hex, so 4096 becomes "1000,".
		/// </summary>
		public uint uShopID;
		
		public C2M_BuyGuildShop()
        {
            ID = ProtocolID.C2M_BuyGuildShop;
        }
        /// <summary>
        /// Writes the ID prefix only when packID is true. DefaultUnpack on the other side must be
        /// called with the matching unpackID.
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
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Saves the unpacker's position, which is the count of bytes this message consumed.
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			uShopID = Unpacker.Get_uint32();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                // Base text, when present, is wrapped as "{...}," so that DefaultParse can find
                // and skip it.
                str = "{" + str + "},"; 
            }
			str += uShopID.ToString("x") + ",";
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                return true;
            }
            // Only a leading brace triggers base parsing. Otherwise the shop ID is read straight
            // from the start of p.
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
			// A failed read of the shop ID makes the whole parse return false.
			if (!ParseUInt(ref p, ref uShopID)) return false;

            return true;
        }
    }
    #endregion
}
