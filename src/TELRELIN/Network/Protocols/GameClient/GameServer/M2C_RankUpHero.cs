/*
 * Server-to-client reply with one hero record, a list of item records, a list of 64-bit ids and a
 * 64-bit money value, in binary and in text form. The wire order after the base members is Eater,
 * MaterialItems, MaterialHeros, Money, which differs from the declaration order. Packing,
 * unpacking, printing and parsing all keep that wire order. MaterialItems holds full nested
 * records while MaterialHeros holds bare ids, so each list uses its own array overload on every
 * path.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class M2C_RankUpHero : ProtocolBase
    {
		public Int64 Money;
		/// <summary>
		/// Created up front so DefaultToString can call Eater.ToString() before a reply is filled
		/// in.
		/// </summary>
		public DB_HERO_DATA Eater = new DB_HERO_DATA();
		public DB_ITEM_DATA[] MaterialItems = new DB_ITEM_DATA[0];
		public Int64[] MaterialHeros = new Int64[0];
		
        public M2C_RankUpHero()
        {
            ID = ProtocolID.M2C_RankUpHero;
        }

        public static M2C_RankUpHero Load(byte[] UnpackData)
        {
            M2C_RankUpHero p = new M2C_RankUpHero();
            p.Unpack(UnpackData);
            return p;
        }

		public static M2C_RankUpHero Load(string p)
		{
			M2C_RankUpHero pkg = new M2C_RankUpHero();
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
			packer.PackProtocolBase(Eater, false);
			// Cast to ProtocolBase[] so the nested-record overload is used; MaterialHeros below
			// stays Int64[] and uses the numeric overload.
			packer.PackArray((ProtocolBase[])MaterialItems);
			packer.PackArray(MaterialHeros);
			packer.Pack_int64(Money);
        }
		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)p.GetU32();
            }

			UnpackMembers(ref p);

			UnpackedIndex = p.Index;
        }

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			Eater = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			MaterialItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			MaterialHeros = Unpacker.GetArray_int64();
			Money = Unpacker.Get_int64();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			buffer += "{" + Eater.ToString() + "},";
			buffer += ArrayToString((ProtocolBase[])MaterialItems) + ",";
			buffer += ArrayToString(MaterialHeros) + ",";
			// Money prints in hex, so 1000 becomes "3e8,".
			buffer += Money.ToString("x") + ",";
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

            // Order must match DefaultToString exactly. Parsing stops at the first field that
            // fails and keeps the values already parsed.
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out Eater)) return false;
            if (!ParseArray<DB_ITEM_DATA>(ref p, out MaterialItems)) return false;
			if (!ParseArray(ref p, out MaterialHeros)) return false;
			if (!ParseLong(ref p, ref Money)) return false;
			return true;
        }
    }
}
