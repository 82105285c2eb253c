/*
 * Client-to-server request naming one hero by a 64-bit id plus a list of 64-bit ids, carried both
 * as a binary message and as comma-separated text. Load builds an instance and passes the bytes or
 * text to the inherited Unpack or Parse. The binary path writes the optional 32-bit ID, then the
 * base members, then Eater, then Foods, and UnpackMembers must read in that same order. The text
 * path writes each value in hex followed by a comma, and DefaultParse consumes the values in the
 * same sequence.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class C2M_CombineHero : ProtocolBase
    {
		public Int64 Eater;
		/// <summary>
		/// Starts as an empty array rather than null, so a freshly built request can be packed and
		/// printed with zero entries.
		/// </summary>
		public Int64[] Foods = new Int64[0];
		
        public C2M_CombineHero()
        {
            ID = ProtocolID.C2M_CombineHero;
        }

        public static C2M_CombineHero Load(byte[] UnpackData)
        {
            C2M_CombineHero p = new C2M_CombineHero();
            p.Unpack(UnpackData);
            return p;
        }

		public static C2M_CombineHero Load(string p)
		{
			C2M_CombineHero pkg = new C2M_CombineHero();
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
			packer.Pack_int64(Eater);
			packer.PackArray(Foods);
        }
		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)p.GetU32();
            }

			UnpackMembers(ref p);

			// Records how many bytes the reader consumed, including the four-byte ID prefix when
			// unpackID is true.
			UnpackedIndex = p.Index;
        }

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			Eater = Unpacker.Get_int64();
			Foods = Unpacker.GetArray_int64();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			// Hex without a prefix, so an Eater of 255 becomes "ff,", and ParseLong reads this
			// field back at the same position.
			buffer += Eater.ToString("x") + ",";
			buffer += ArrayToString(Foods) + ",";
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

			if (!ParseLong(ref p, ref Eater)) return false;
			if (!ParseArray(ref p, out Foods)) return false;
			return true;
        }
    }
}
