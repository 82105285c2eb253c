/*
 * Server-to-client reply carrying a full hero record, a list of 64-bit ids and a 64-bit money
 * value, in binary and in text form. The hero record is itself a protocol object. In binary it is
 * nested into the same buffer through PackProtocolBase and read back with GetProtocolBase; in text
 * it is nested between braces. The wire order is Eater, Foods, Money rather than the fields'
 * declaration order, and every pack, unpack, print and parse method follows that wire order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class M2C_CombineHero : ProtocolBase
    {
		public Int64 Money;
		/// <summary>
		/// Created up front so DefaultToString can call Eater.ToString() on a fresh reply without a
		/// null reference.
		/// </summary>
		public DB_HERO_DATA Eater = new DB_HERO_DATA();
		public Int64[] Foods = new Int64[0];
		
        public M2C_CombineHero()
        {
            ID = ProtocolID.M2C_CombineHero;
        }

        public static M2C_CombineHero Load(byte[] UnpackData)
        {
            M2C_CombineHero p = new M2C_CombineHero();
            p.Unpack(UnpackData);
            return p;
        }

		public static M2C_CombineHero Load(string p)
		{
			M2C_CombineHero pkg = new M2C_CombineHero();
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
			// The nested record is packed with the false flag, and UnpackMembers reads it with the
			// same flag; the two must agree.
			packer.PackProtocolBase(Eater, false);
			packer.PackArray(Foods);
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
			Foods = Unpacker.GetArray_int64();
			Money = Unpacker.Get_int64();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			// The nested record's text is wrapped in braces and followed by a comma, which is the
			// framing ParseProtocol consumes at this position.
			buffer += "{" + Eater.ToString() + "},";
			buffer += ArrayToString(Foods) + ",";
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

            if (!ParseProtocol<DB_HERO_DATA>(ref p, out Eater)) return false;
			if (!ParseArray(ref p, out Foods)) return false;
			if (!ParseLong(ref p, ref Money)) return false;
			return true;
        }
    }
}
