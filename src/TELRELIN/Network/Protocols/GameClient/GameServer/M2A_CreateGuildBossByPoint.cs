/*
 * Carries only a signed 64-bit login ID after the base-class data, in binary or comma-separated
 * text. Load builds a new instance and fills it through Unpack or Parse, and the constructor sets
 * ID to ProtocolID.M2A_CreateGuildBossByPoint.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region M2A_CreateGuildBossByPoint
    public class M2A_CreateGuildBossByPoint : ProtocolBase
    {
        public static M2A_CreateGuildBossByPoint Load(byte[] UnpackData)
        {
            M2A_CreateGuildBossByPoint prot = new M2A_CreateGuildBossByPoint();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static M2A_CreateGuildBossByPoint Load(string p)
        {
            M2A_CreateGuildBossByPoint prot = new M2A_CreateGuildBossByPoint();
            prot.Parse(p);
            return prot;
        }
        
		public long lLogin_ID;
		
		public M2A_CreateGuildBossByPoint()
        {
            ID = ProtocolID.M2A_CreateGuildBossByPoint;
        }
        /// <summary>
        /// Builds a fresh buffer with the optional 32-bit ID first, then the base members, then
        /// lLogin_ID. The result replaces Data.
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
			packer.Pack_int64( lLogin_ID );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                // Read only when unpackID is true. A sender that packed with packID false leaves
                // no ID here, and reading one would shift every later field.
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			// Read at the same point it was written in PackMembers, right after the base members.
			lLogin_ID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
			// lLogin_ID is written in hex, so 26 becomes "1a,".
			str += lLogin_ID.ToString("x") + ",";
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                // Empty input counts as success and changes nothing.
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
			// A false from ParseLong is passed straight back to the caller.
			if (!ParseLong(ref p, ref lLogin_ID)) return false;

            return true;
        }
    }
    #endregion
}
