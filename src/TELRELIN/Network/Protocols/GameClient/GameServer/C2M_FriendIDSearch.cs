/*
 * Carries one search string, pInviteId, packed after the base members and read back the same way.
 * Its text form appends the string followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_FriendIDSearch : ProtocolBase
	{
		public string pInviteId = string.Empty;
		public C2M_FriendIDSearch()
		{
			ID = ProtocolID.C2M_FriendIDSearch;
		}

		public static C2M_FriendIDSearch Load(byte[] UnpackData)
		{
			C2M_FriendIDSearch kRet = new C2M_FriendIDSearch();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pInviteId);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pInviteId = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += pInviteId + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			if(p[0] == '{')
			{
				// Works on a copy without the opening brace, so p itself is only replaced once the
				// base part has parsed.
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			// ParseString reads pInviteId from what is left of p, after the braced base part when
			// there was one.
			if(ParseString(ref p,ref pInviteId) == false) return false;
			return true;
		}
	}
}
