/*
 * Wraps a list of M2C_DB_CHECKFRIEND_DATA messages, so the whole list travels as one array after
 * the base class's fields. Each element packs and prints with its own methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetCheckFriend : ProtocolBase
	{
		public M2C_DB_CHECKFRIEND_DATA[] CheckFriends = new M2C_DB_CHECKFRIEND_DATA[0];
		public M2C_GetCheckFriend()
		{
			ID = ProtocolID.M2C_GetCheckFriend;
		}

		public static M2C_GetCheckFriend Load(byte[] UnpackData)
		{
			M2C_GetCheckFriend kRet = new M2C_GetCheckFriend();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(CheckFriends);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			CheckFriends = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// ArrayToString turns each element into text, and ParseArray in DefaultParse reads the
			// array back into CheckFriends.
			p += ArrayToString(CheckFriends) + ',';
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
			if(ParseArray(ref p, out CheckFriends) == false) return false;
			return true;
		}
	}
}
