/*
 * Carries a signed 64-bit login ID after the base-class data, and converts it to and from binary
 * and comma-separated text. Its field layout is the same as M2A_CreateGuildBossByPoint; it differs
 * only in the ID its constructor sets.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region M2A_GuildBossResume
    public class M2A_GuildBossResume : ProtocolBase
    {
        public static M2A_GuildBossResume Load(byte[] UnpackData)
        {
            M2A_GuildBossResume prot = new M2A_GuildBossResume();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static M2A_GuildBossResume Load(string p)
        {
            M2A_GuildBossResume prot = new M2A_GuildBossResume();
            prot.Parse(p);
            return prot;
        }
        
		/// <summary>
		/// A signed 64-bit value; in text, -2 prints as "fffffffffffffffe".
		/// </summary>
		public long lLogin_ID;
		
		public M2A_GuildBossResume()
        {
            ID = ProtocolID.M2A_GuildBossResume;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // When packID is false, the buffer starts directly with the base members.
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
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // UnpackedIndex is the number of bytes read, including the ID prefix when unpackID is
            // true.
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			lLogin_ID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                // Base text is wrapped as "{...}," only when it is non-empty, so plain output
                // starts straight with the hex login ID.
                str = "{" + str + "},"; 
            }
			str += lLogin_ID.ToString("x") + ",";
            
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
                    // IndexOf finds the first "}," in Content; for example, "x},5," gives index 1,
                    // and p becomes "5,".
                    if(LastIndex >= 0)
                    {
                        p = Content.Substring(LastIndex+2);
                    }
                }
            }
			// Returns false if the login ID cannot be parsed.
			if (!ParseLong(ref p, ref lLogin_ID)) return false;

            return true;
        }
    }
    #endregion
}
