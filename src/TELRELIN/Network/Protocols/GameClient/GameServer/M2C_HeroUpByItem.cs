/*
 * Server-to-client reply holding one hero record and one item record, each a nested protocol
 * object, serialized to binary and to text. PackMembers nests Hero and then Item into one buffer
 * with the false flag, and UnpackMembers reads them in that order with the same flag. In text form
 * each nested record is wrapped as "{...}," and ParseProtocol reads them back in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class M2C_HeroUpByItem : ProtocolBase
    {
		/// <summary>
		/// Both records are created up front so DefaultToString can call ToString on them before
		/// any data is assigned.
		/// </summary>
		public DB_HERO_DATA Hero = new DB_HERO_DATA();
		public DB_ITEM_DATA Item = new DB_ITEM_DATA();
		
        public M2C_HeroUpByItem()
        {
            ID = ProtocolID.M2C_HeroUpByItem;
        }

        public static M2C_HeroUpByItem Load(byte[] UnpackData)
        {
            M2C_HeroUpByItem p = new M2C_HeroUpByItem();
            p.Unpack(UnpackData);
            return p;
        }

		public static M2C_HeroUpByItem Load(string p)
		{
			M2C_HeroUpByItem pkg = new M2C_HeroUpByItem();
			pkg.Parse(p);
			return pkg;
		}
		
        public override void DefaultPack(bool packID) 
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
			{
				p.PackU32((uint)ID);
			}

			PackMembers(ref p);
            Data = p.GetBuffer();
        }

		public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.PackProtocolBase(Hero, false);
			packer.PackProtocolBase(Item, false);
        }
		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)p.GetU32();
            }

			UnpackMembers(ref p);

			// Records the reader position after both nested records, including the ID prefix when
			// one was read.
			UnpackedIndex = p.Index;
        }

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			Hero = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			Item = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			buffer += "{" + Hero.ToString() + "},";
			buffer += "{" + Item.ToString() + "},";
			return buffer;
		}

        public override bool DefaultParse(ref String p)
        {
			if(p==String.Empty)
			{
				return true;
			}

			if(p[0]=='{')
			{
                String left = p.Substring(1);

                if (base.DefaultParse(ref left))
                {
                    Int32 small = left.IndexOf("},");
                    if (small >= 0)
                    {
                        p = left.Substring(small + 2);
                    }
                }
			}

            // Hero must come before Item here, as in DefaultToString. A failure on Hero returns
            // before Item is touched.
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out Hero)) return false;
            if (!ParseProtocol<DB_ITEM_DATA>(ref p, out Item)) return false;
			return true;
        }
    }
}
