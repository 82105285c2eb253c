/*
 * Holds a nested M2C_DB_GUILDMEMBER_DATA record followed by a nested M2C_UpdatePoint after the
 * base-class data, and converts them to and from binary and comma-separated text. Its layout
 * matches M2C_CreateGuildBossByPoint; only the constructor's ID differs. Load returns a new
 * instance filled from bytes by Unpack or from text by Parse.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region M2C_GuildBossResume
    public class M2C_GuildBossResume : ProtocolBase
    {
        public static M2C_GuildBossResume Load(byte[] UnpackData)
        {
            M2C_GuildBossResume prot = new M2C_GuildBossResume();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static M2C_GuildBossResume Load(string p)
        {
            M2C_GuildBossResume prot = new M2C_GuildBossResume();
            prot.Parse(p);
            return prot;
        }
        
		/// <summary>
		/// Initialised so that DefaultToString can call Member.ToString before any unpack or parse
		/// has run.
		/// </summary>
		public M2C_DB_GUILDMEMBER_DATA Member=new M2C_DB_GUILDMEMBER_DATA();
		public M2C_UpdatePoint UpdatePoint=new M2C_UpdatePoint();
		
		public M2C_GuildBossResume()
        {
            ID = ProtocolID.M2C_GuildBossResume;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if(packID)
            {
                // The 32-bit ID is written only when packID is true. DefaultUnpack must be called
                // with the same choice, or every following field is misread.
                Packer.PackU32((uint)ID);
            }
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.PackProtocolBase(Member,false);
			packer.PackProtocolBase(UpdatePoint,false);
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
			Member=Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
			// Member is read first and UpdatePoint second, mirroring PackMembers. Each call's
			// false flag must match the flag used there.
			UpdatePoint=Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
			str += "{" + Member.ToString() + "},";
			// Produces two braced blocks, Member then UpdatePoint, each followed by a comma.
			str += "{" + UpdatePoint.ToString() + "},";
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                return true;
            }
            // Base parsing starts one character in, which skips the opening brace. On success, p
            // is cut after the first "},".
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
			if(!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p,out Member)) return false;
			// Because UpdatePoint is an out argument, ParseProtocol must assign it whenever it
			// returns. The earlier object is therefore replaced even when false comes back.
			if(!ParseProtocol<M2C_UpdatePoint>(ref p,out UpdatePoint)) return false;

            return true;
        }
    }
    #endregion
}
