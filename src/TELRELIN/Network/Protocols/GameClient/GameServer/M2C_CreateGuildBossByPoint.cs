/*
 * Bundles two nested messages, an M2C_DB_GUILDMEMBER_DATA record and an M2C_UpdatePoint, after the
 * base-class data, in binary or comma-separated text. Each nested object serialises itself:
 * through PackProtocolBase and GetProtocolBase in binary, and through ToString and ParseProtocol
 * in text. Member always comes before UpdatePoint. Load fills a new instance from bytes or text.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region M2C_CreateGuildBossByPoint
    public class M2C_CreateGuildBossByPoint : ProtocolBase
    {
        public static M2C_CreateGuildBossByPoint Load(byte[] UnpackData)
        {
            M2C_CreateGuildBossByPoint prot = new M2C_CreateGuildBossByPoint();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static M2C_CreateGuildBossByPoint Load(string p)
        {
            M2C_CreateGuildBossByPoint prot = new M2C_CreateGuildBossByPoint();
            prot.Parse(p);
            return prot;
        }
        
		public M2C_DB_GUILDMEMBER_DATA Member=new M2C_DB_GUILDMEMBER_DATA();
		/// <summary>
		/// Both nested fields start as new objects so that packing or printing a fresh message has
		/// something to work on. Unpacking and parsing replace them.
		/// </summary>
		public M2C_UpdatePoint UpdatePoint=new M2C_UpdatePoint();
		
		public M2C_CreateGuildBossByPoint()
        {
            ID = ProtocolID.M2C_CreateGuildBossByPoint;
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
			packer.PackProtocolBase(Member,false);
			// Both calls pass false, and UnpackMembers passes false to GetProtocolBase for each
			// object. Changing one side alone breaks decoding.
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
            // The number of bytes consumed, covering both nested objects.
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			Member=Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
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
			// Each nested object's text is wrapped in braces, giving "{member},{points}," with
			// their own ToString output inside.
			str += "{" + UpdatePoint.ToString() + "},";
            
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
                        // p moves past the base block only when the base parse succeeds and a "},"
                        // is found.
                        p = Content.Substring(LastIndex+2);
                    }
                }
            }
			if(!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p,out Member)) return false;
			// If Member fails to parse, this call never runs, so UpdatePoint keeps its earlier
			// object.
			if(!ParseProtocol<M2C_UpdatePoint>(ref p,out UpdatePoint)) return false;

            return true;
        }
    }
    #endregion
}
