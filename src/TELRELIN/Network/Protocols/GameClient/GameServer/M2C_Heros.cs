/*
 * Server-to-client list of hero records sent as one message, in binary and in text form. The
 * single array field is packed as an array of protocol objects, and GetArray_ProtocolBase reads it
 * back as typed DB_HERO_DATA entries. The text form goes through ArrayToString and
 * ParseArray<DB_HERO_DATA>. Load creates the message and passes its input to the inherited Unpack
 * or Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class M2C_Heros : ProtocolBase
    {
		/// <summary>
		/// Starts empty, so a reply built without heroes still packs and prints as a zero-length
		/// list.
		/// </summary>
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		
        public M2C_Heros()
        {
            ID = ProtocolID.M2C_Heros;
        }

        public static M2C_Heros Load(byte[] UnpackData)
        {
            M2C_Heros p = new M2C_Heros();
            p.Unpack(UnpackData);
            return p;
        }

		public static M2C_Heros Load(string p)
		{
			M2C_Heros pkg = new M2C_Heros();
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
			// The cast relies on C# array covariance and makes the static type ProtocolBase[], so
			// the protocol-object overload of PackArray is chosen; no elements are copied.
			packer.PackArray((ProtocolBase[])heros);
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
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			buffer += ArrayToString((ProtocolBase[])heros) + ",";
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

            // The generic argument tells the parser which record type to build for each element.
            if (!ParseArray<DB_HERO_DATA>(ref p, out heros)) return false;
			return true;
        }
    }
}
