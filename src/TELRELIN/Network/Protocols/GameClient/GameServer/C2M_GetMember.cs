/*
 * Carries one signed 64-bit guild ID after the base-class data, in binary or comma-separated text
 * form. Load creates an instance and fills it through Unpack or Parse. The binary methods and the
 * text methods each handle lGuildID in the same single slot.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region C2M_GetMember
    public class C2M_GetMember : ProtocolBase
    {
        public static C2M_GetMember Load(byte[] UnpackData)
        {
            C2M_GetMember prot = new C2M_GetMember();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static C2M_GetMember Load(string p)
        {
            C2M_GetMember prot = new C2M_GetMember();
            prot.Parse(p);
            return prot;
        }
        
		/// <summary>
		/// Packed as 64 bits. In text it appears in hex, and a negative value prints in its
		/// 16-digit two's-complement form, so -1 gives "ffffffffffffffff".
		/// </summary>
		public long lGuildID;
		
		public C2M_GetMember()
        {
            ID = ProtocolID.C2M_GetMember;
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
			packer.Pack_int64( lGuildID );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                // Replaces the constructor's ID with the value stored in the buffer.
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			lGuildID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
			// The value ends with a comma, so 10 prints as "a,".
			str += lGuildID.ToString("x") + ",";
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                return true;
            }
            // A leading brace means base text is present. p advances past the first "}," only
            // after the base parse succeeds; otherwise p still starts with the brace when
            // ParseLong runs.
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
			if (!ParseLong(ref p, ref lGuildID)) return false;

            return true;
        }
    }
    #endregion
}
