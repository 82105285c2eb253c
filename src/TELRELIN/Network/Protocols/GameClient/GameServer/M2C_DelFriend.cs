/*
 * Carries a single string after the base class's fields, packing and unpacking it in that order.
 * In text it is written as the braced base part followed by the string and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_DelFriend : ProtocolBase
	{
		public string pFriendID = string.Empty;
		public M2C_DelFriend()
		{
			ID = ProtocolID.M2C_DelFriend;
		}

		public static M2C_DelFriend Load(byte[] UnpackData)
		{
			M2C_DelFriend kRet = new M2C_DelFriend();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pFriendID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pFriendID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += pFriendID + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty text leaves pFriendID as it was and counts as success.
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
			if(ParseString(ref p,ref pFriendID) == false) return false;
			return true;
		}
	}
}
