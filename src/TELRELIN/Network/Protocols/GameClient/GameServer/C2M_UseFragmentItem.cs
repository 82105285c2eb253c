/*
 * Client message with a 64-bit item value and an int ChangeCount, packed and parsed in that order
 * after the inherited part.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_UseFragmentItem : ProtocolBase
	{
		public long item;
		public int ChangeCount;
		public C2M_UseFragmentItem()
		{
			ID = ProtocolID.C2M_UseFragmentItem;
		}

		public static C2M_UseFragmentItem Load(byte[] UnpackData)
		{
			C2M_UseFragmentItem kRet = new C2M_UseFragmentItem();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(item);
			// ChangeCount is written with Pack_int32 and read back with Get_int32, so both ends
			// must treat it as a signed 32-bit value.
			packer.Pack_int32(ChangeCount);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			item = Unpacker.Get_int64();
			ChangeCount = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += item.ToString("x") + ',';
			// Item 0x1a and ChangeCount 3 with an empty base part print as "1a,3,".
			p += ChangeCount.ToString("x") + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseLong(ref p,ref item) == false) return false;
			// ChangeCount is read only after item parses, so a bad item stops parsing with false.
			if(ParseInt(ref p,ref ChangeCount) == false) return false;
			return true;
		}
	}
}
