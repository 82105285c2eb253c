/*
 * Carries two signed 64-bit values, login_id and then lGuildID, after the base-class data, as
 * binary or comma-separated text. Load fills a new instance from either form. Because the two
 * values have the same type, swapping their order in one method but not in its partner would not
 * fail at runtime; it would silently exchange them.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region M2A_GetMember
    public class M2A_GetMember : ProtocolBase
    {
        public static M2A_GetMember Load(byte[] UnpackData)
        {
            M2A_GetMember prot = new M2A_GetMember();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static M2A_GetMember Load(string p)
        {
            M2A_GetMember prot = new M2A_GetMember();
            prot.Parse(p);
            return prot;
        }
        
		public long login_id;
		public long lGuildID;
		
		public M2A_GetMember()
        {
            ID = ProtocolID.M2A_GetMember;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if(packID)
            {
                Packer.PackU32((uint)ID);
            }
            PackMembers(ref Packer);
            // Data is replaced with the bytes from this call's packer.
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_int64( login_id );
			// The order is login_id and then lGuildID, and UnpackMembers matches it.
			packer.Pack_int64( lGuildID );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // The number of bytes consumed, including the ID prefix when it was read.
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			lGuildID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
			str += login_id.ToString("x") + ",";
			// Both values print in hex, so a login_id of 16 and a lGuildID of 255 give "10,ff,".
			str += lGuildID.ToString("x") + ",";
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                return true;
            }
            // Base text, if any, sits in a leading "{...}," block that is parsed and then skipped.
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
			if (!ParseLong(ref p, ref login_id)) return false;
			// If login_id fails to parse, this line never runs, lGuildID is not touched, and false
			// is returned.
			if (!ParseLong(ref p, ref lGuildID)) return false;

            return true;
        }
    }
    #endregion
}
