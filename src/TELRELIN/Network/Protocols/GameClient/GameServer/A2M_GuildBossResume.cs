/*
 * Pairs a login ID with a nested M2C_DB_GUILDMEMBER_DATA record, and serialises both to a binary
 * buffer and to comma-separated text, with base-class data first in each. The layout matches
 * A2M_CreateGuildBossByPoint: the record comes first, then the login ID, in both forms. Load
 * returns a new instance filled by Unpack or Parse.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region A2M_GuildBossResume
    public class A2M_GuildBossResume : ProtocolBase
    {
        public static A2M_GuildBossResume Load(byte[] UnpackData)
        {
            A2M_GuildBossResume prot = new A2M_GuildBossResume();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static A2M_GuildBossResume Load(string p)
        {
            A2M_GuildBossResume prot = new A2M_GuildBossResume();
            prot.Parse(p);
            return prot;
        }
        
		public long lLogin_ID;
		public M2C_DB_GUILDMEMBER_DATA Member=new M2C_DB_GUILDMEMBER_DATA();
		
		public A2M_GuildBossResume()
        {
            ID = ProtocolID.A2M_GuildBossResume;
        }
        /// <summary>
        /// Data is replaced by the bytes of a packer created in this call. The leading 32-bit ID is
        /// optional and is controlled by packID.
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
			packer.PackProtocolBase(Member,false);
			// The wire order is the record and then the login ID, the reverse of the declaration
			// order. Changing it here alone breaks decoding in UnpackMembers.
			packer.Pack_int64( lLogin_ID );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                // Overwrites the ID set by the constructor with whatever value the buffer holds.
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			Member=Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
			lLogin_ID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
			// Member's own ToString text is wrapped in braces and followed by a comma, and then
			// the login ID comes in hex.
			str += "{" + Member.ToString() + "},";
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
                // Base text is parsed from the character after the brace. p jumps past the first
                // "}," only if that parse succeeds; for example, Content "ab},1," gives p = "1,".
                if(base.DefaultParse(ref Content))
                {
                    int LastIndex = Content.IndexOf("},");
                    if(LastIndex >= 0)
                    {
                        p = Content.Substring(LastIndex+2);
                    }
                }
            }
			if(!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p,out Member)) return false;
			if (!ParseLong(ref p, ref lLogin_ID)) return false;

            return true;
        }
    }
    #endregion
}
