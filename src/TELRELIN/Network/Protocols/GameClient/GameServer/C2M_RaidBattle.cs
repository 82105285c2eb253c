/*
 * Client-to-server request with an unsigned 32-bit value, a 64-bit item id, a flag and a byte,
 * serialized to binary and to comma-separated text. Packing and unpacking share one field order
 * after the base members: uPoint, ItemUid, bCostPoint, NowType. The text writer and parser share
 * that order too. Load builds the message and hands its input to the inherited Unpack or Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class C2M_RaidBattle : ProtocolBase
    {
		public UInt32 uPoint;
		public Int64 ItemUid;
		public Boolean bCostPoint;
		public Byte NowType;
		
        public C2M_RaidBattle()
        {
            ID = ProtocolID.C2M_RaidBattle;
        }

        public static C2M_RaidBattle Load(byte[] UnpackData)
        {
            C2M_RaidBattle p = new C2M_RaidBattle();
            p.Unpack(UnpackData);
            return p;
        }

		public static C2M_RaidBattle Load(string p)
		{
			C2M_RaidBattle pkg = new C2M_RaidBattle();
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
			packer.Pack_uint32(uPoint);
			packer.Pack_int64(ItemUid);
			// The flag goes through Pack_boolean, which UnpackMembers mirrors with Get_boolean at
			// the same position.
			packer.Pack_boolean(bCostPoint);
			packer.Pack_byte(NowType);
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
			uPoint = Unpacker.Get_uint32();
			ItemUid = Unpacker.Get_int64();
			bCostPoint = Unpacker.Get_boolean();
			NowType = Unpacker.Get_byte();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			buffer += uPoint.ToString("x") + ",";
			buffer += ItemUid.ToString("x") + ",";
			// The flag is written as "1," or "0," rather than in hex, which is the form ParseBool
			// reads back at this position.
			buffer += bCostPoint ? "1," : "0,";
			// A byte prints in hex with no padding, so a NowType of 10 becomes "a,".
			buffer += NowType.ToString("x") + ",";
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

			// Field order here must match DefaultToString. A false return stops parsing, so the
			// remaining fields keep their previous values.
			if (!ParseUInt(ref p, ref uPoint)) return false;
			if (!ParseLong(ref p, ref ItemUid)) return false;
			if (!ParseBool(ref p, ref bCostPoint)) return false;
			if (!ParseByte(ref p, ref NowType)) return false;
			return true;
        }
    }
}
