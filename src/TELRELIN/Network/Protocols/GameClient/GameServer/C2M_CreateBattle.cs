/*
 * Client-to-server request carrying a team number, a string, two unsigned 32-bit values, a byte
 * and a 64-bit id, in binary and in text form. Binary packing and unpacking follow one fixed order
 * after the base members: nTeam, pInvite, uPoint, uActivityID, NowType, GuildID. Reordering one
 * side without the other misreads every later field. The text form uses the same order, with each
 * value followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class C2M_CreateBattle : ProtocolBase
    {
		public Int32 nTeam;
		public String pInvite;
		public UInt32 uPoint;
		public UInt32 uActivityID;
		public Byte NowType;
		public Int64 GuildID;
		
        public C2M_CreateBattle()
        {
            ID = ProtocolID.C2M_CreateBattle;
        }

        public static C2M_CreateBattle Load(byte[] UnpackData)
        {
            C2M_CreateBattle p = new C2M_CreateBattle();
            p.Unpack(UnpackData);
            return p;
        }

		public static C2M_CreateBattle Load(string p)
		{
			C2M_CreateBattle pkg = new C2M_CreateBattle();
			pkg.Parse(p);
			return pkg;
		}
		
        public override void DefaultPack(bool packID) 
        {
            // The packer is local to this call, and only its finished buffer survives, stored in
            // Data.
            BinaryPacker p = new BinaryPacker();
            if(packID)
			{
				// The ID is written as a 32-bit prefix only when packID is set, so DefaultUnpack
				// must be called with the matching unpackID flag or the first four bytes are read
				// as the wrong field.
				p.PackU32((uint)ID);
			}

			PackMembers(ref p);
            Data = p.GetBuffer();
        }

		public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_int32(nTeam);
			packer.Pack_string(pInvite);
			packer.Pack_uint32(uPoint);
			packer.Pack_uint32(uActivityID);
			packer.Pack_byte(NowType);
			packer.Pack_int64(GuildID);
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
			nTeam = Unpacker.Get_int32();
			pInvite = Unpacker.Get_string();
			uPoint = Unpacker.Get_uint32();
			uActivityID = Unpacker.Get_uint32();
			NowType = Unpacker.Get_byte();
			GuildID = Unpacker.Get_int64();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			// Signed values print as two's-complement hex, so an nTeam of -1 becomes "ffffffff,".
			buffer += nTeam.ToString("x") + ",";
			// The only field written as-is rather than in hex, and ParseString reads it back at
			// this position.
			buffer += pInvite + ",";
			buffer += uPoint.ToString("x") + ",";
			buffer += uActivityID.ToString("x") + ",";
			buffer += NowType.ToString("x") + ",";
			buffer += GuildID.ToString("x") + ",";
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

			// Parsing stops at the first failure and returns false; fields parsed before that keep
			// their new values, and later ones keep their old values.
			if (!ParseInt(ref p, ref nTeam)) return false;
			if (!ParseString(ref p, ref pInvite)) return false;
			if (!ParseUInt(ref p, ref uPoint)) return false;
			if (!ParseUInt(ref p, ref uActivityID)) return false;
			if (!ParseByte(ref p, ref NowType)) return false;
			if (!ParseLong(ref p, ref GuildID)) return false;
			return true;
        }
    }
}
