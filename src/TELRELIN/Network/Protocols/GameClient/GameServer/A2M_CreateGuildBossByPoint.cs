/*
 * Holds a login ID and one nested M2C_DB_GUILDMEMBER_DATA record, and converts them to and from
 * binary and comma-separated text. The nested record is packed, printed and parsed through its own
 * methods, so its layout comes from that type, not from this class. Load fills a new instance from
 * either form.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region A2M_CreateGuildBossByPoint
    public class A2M_CreateGuildBossByPoint : ProtocolBase
    {
        public static A2M_CreateGuildBossByPoint Load(byte[] UnpackData)
        {
            A2M_CreateGuildBossByPoint prot = new A2M_CreateGuildBossByPoint();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static A2M_CreateGuildBossByPoint Load(string p)
        {
            A2M_CreateGuildBossByPoint prot = new A2M_CreateGuildBossByPoint();
            prot.Parse(p);
            return prot;
        }
        
		public long lLogin_ID;
		/// <summary>
		/// Created up front so that packing and DefaultToString have an object before any unpack.
		/// UnpackMembers and DefaultParse replace it with the instance they obtain.
		/// </summary>
		public M2C_DB_GUILDMEMBER_DATA Member=new M2C_DB_GUILDMEMBER_DATA();
		
		public A2M_CreateGuildBossByPoint()
        {
            ID = ProtocolID.A2M_CreateGuildBossByPoint;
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
			// The nested record goes out before lLogin_ID even though it is declared after it. The
			// wire order is this call order, and UnpackMembers reads in the same order. The false
			// flag must match the one GetProtocolBase receives.
			packer.PackProtocolBase(Member,false);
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
            // Records how many bytes were consumed, including the ID prefix when unpackID is true.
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
			// The nested record's text is wrapped in braces as "{...},", and the login ID follows
			// in hex.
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
                if(base.DefaultParse(ref Content))
                {
                    int LastIndex = Content.IndexOf("},");
                    if(LastIndex >= 0)
                    {
                        p = Content.Substring(LastIndex+2);
                    }
                }
            }
			// ParseProtocol must consume the braced record before ParseLong sees the hex login ID.
			// A false from either call stops parsing at once.
			if(!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p,out Member)) return false;
			if (!ParseLong(ref p, ref lLogin_ID)) return false;

            return true;
        }
    }
    #endregion
}
