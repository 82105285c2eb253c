/*
 * Server-to-client list of item records in a single message, with binary and text serialization.
 * Packing writes the optional 32-bit ID, the base members and then the item array. Unpacking reads
 * the same sequence and stores how far it got in UnpackedIndex. Text output wraps any base text in
 * braces and appends the item list through ArrayToString, and DefaultParse reverses that.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{	
    public class M2C_Items : ProtocolBase
    {
		/// <summary>
		/// Empty by default, so an unfilled reply is a zero-item list rather than null.
		/// </summary>
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		
        public M2C_Items()
        {
            ID = ProtocolID.M2C_Items;
        }

        public static M2C_Items Load(byte[] UnpackData)
        {
            M2C_Items p = new M2C_Items();
            p.Unpack(UnpackData);
            return p;
        }

		public static M2C_Items Load(string p)
		{
			M2C_Items pkg = new M2C_Items();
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
			// Viewing the DB_ITEM_DATA[] as ProtocolBase[] through array covariance picks the
			// protocol-object PackArray overload without copying the array.
			packer.PackArray((ProtocolBase[])items);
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
			// Returns typed DB_ITEM_DATA entries, matching how they were packed as protocol
			// objects.
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }

		public override String DefaultToString()
		{
			String buffer = base.DefaultToString();
			if(buffer != String.Empty)
			{
				buffer = "{" + buffer + "},";
			}
			buffer += ArrayToString((ProtocolBase[])items) + ",";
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

            if (!ParseArray<DB_ITEM_DATA>(ref p, out items)) return false;
			return true;
        }
    }
}
