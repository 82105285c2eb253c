/*
 * Client-to-server request carrying two 64-bit ids, lEaterID then lSacrificeID, in binary and in
 * text form. Load creates the message and passes the bytes or string to the inherited Unpack or
 * Parse. Both the binary path and the text path put the base members first and then the two ids in
 * that order. Because both ids have the same type, swapping them on one side only would silently
 * exchange them.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class C2M_PeculiarityChange : ProtocolBase
    {
		public Int64 lEaterID;
		public Int64 lSacrificeID;
		
        public C2M_PeculiarityChange()
        {
            ID = ProtocolID.C2M_PeculiarityChange;
        }

        public static C2M_PeculiarityChange Load(byte[] UnpackData)
        {
            C2M_PeculiarityChange p = new C2M_PeculiarityChange();
            p.Unpack(UnpackData);
            return p;
        }

		public static C2M_PeculiarityChange Load(string p)
		{
			C2M_PeculiarityChange pkg = new C2M_PeculiarityChange();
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
			packer.Pack_int64(lEaterID);
			packer.Pack_int64(lSacrificeID);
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
			lEaterID = Unpacker.Get_int64();
			lSacrificeID = Unpacker.Get_int64();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			buffer += lEaterID.ToString("x") + ",";
			buffer += lSacrificeID.ToString("x") + ",";
			return buffer;
		}

        public override bool DefaultParse(ref String p)
        {
			// An empty string counts as success and leaves both ids at their current values, which
			// is zero on a fresh instance.
			if(p==String.Empty)
			{
				return true;
			}

			// A leading brace marks base-member text as written by DefaultToString.
			// base.DefaultParse consumes from the text after the brace. p jumps past the closing
			// "}," only when the base parse succeeds and that marker is found; otherwise p is left
			// as it was.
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

			if (!ParseLong(ref p, ref lEaterID)) return false;
			if (!ParseLong(ref p, ref lSacrificeID)) return false;
			return true;
        }
    }
}
