/*
 * Client-to-server request naming one hero by a 64-bit id, plus a flag and two lists of 64-bit
 * ids, with binary and text serialization. PackMembers writes the base members, then Eater,
 * SpecialRankUp, MaterialItems and MaterialHeros, and UnpackMembers reads them back in exactly
 * that order. Because both arrays share an element type, swapping them on one side would go
 * unnoticed when parsing. DefaultToString and DefaultParse use the same order, writing the flag as
 * "1" or "0" and handling arrays through ArrayToString and ParseArray.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class C2M_RankUpHero : ProtocolBase
    {
		public Int64 Eater;
		public Boolean SpecialRankUp;
		/// <summary>
		/// Both lists start empty rather than null, so a new instance can be packed or printed
		/// before anything is assigned.
		/// </summary>
		public Int64[] MaterialItems = new Int64[0];
		public Int64[] MaterialHeros = new Int64[0];
		
        public C2M_RankUpHero()
        {
            ID = ProtocolID.C2M_RankUpHero;
        }

        public static C2M_RankUpHero Load(byte[] UnpackData)
        {
            C2M_RankUpHero p = new C2M_RankUpHero();
            p.Unpack(UnpackData);
            return p;
        }

		public static C2M_RankUpHero Load(string p)
		{
			C2M_RankUpHero pkg = new C2M_RankUpHero();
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
			packer.Pack_boolean(SpecialRankUp);
			packer.PackArray(MaterialItems);
			packer.PackArray(MaterialHeros);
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
			Eater = Unpacker.Get_int64();
			SpecialRankUp = Unpacker.Get_boolean();
			// Each array read replaces the field with the array the unpacker returns, rather than
			// filling the existing one.
			MaterialItems = Unpacker.GetArray_int64();
			MaterialHeros = Unpacker.GetArray_int64();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			buffer += Eater.ToString("x") + ",";
			buffer += SpecialRankUp ? "1," : "0,";
			buffer += ArrayToString(MaterialItems) + ",";
			buffer += ArrayToString(MaterialHeros) + ",";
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
			if (!ParseBool(ref p, ref SpecialRankUp)) return false;
			// ParseArray assigns through an out parameter, which the callee must set, so
			// MaterialItems is overwritten whenever this call returns, whatever it reports.
			if (!ParseArray(ref p, out MaterialItems)) return false;
			if (!ParseArray(ref p, out MaterialHeros)) return false;
			return true;
        }
    }
}
