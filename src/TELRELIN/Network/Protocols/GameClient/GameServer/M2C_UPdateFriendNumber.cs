/*
 * Message carrying one 64-bit friend count, with the binary and text forms kept in the same field
 * order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UPdateFriendNumber : ProtocolBase
	{
		public long lFriendNumber;
		public M2C_UPdateFriendNumber()
		{
			ID = ProtocolID.M2C_UPdateFriendNumber;
		}

		public static M2C_UPdateFriendNumber Load(byte[] UnpackData)
		{
			M2C_UPdateFriendNumber kRet = new M2C_UPdateFriendNumber();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(lFriendNumber);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lFriendNumber = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Written as lower-case hex with no prefix: 255 gives "ff,", and -1 gives sixteen f
			// digits, its two's-complement form.
			p += lFriendNumber.ToString("x") + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty text counts as success and leaves lFriendNumber unchanged; a leading brace
			// marks a base part to parse and skip first.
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
			if(ParseLong(ref p,ref lFriendNumber) == false) return false;
			return true;
		}
	}
}
