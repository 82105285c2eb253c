/*
 * Carries two ID strings, pUserID then pFriendID, through the binary packer and a comma-separated
 * text form, with each reader taking them in the writer's order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_DelFriend : ProtocolBase
	{
		/// <summary>
		/// Both IDs default to empty strings, so a fresh instance holds no null string.
		/// </summary>
		public string pUserID = string.Empty;
		public string pFriendID = string.Empty;
		public C2M_DelFriend()
		{
			ID = ProtocolID.C2M_DelFriend;
		}

		public static C2M_DelFriend Load(byte[] UnpackData)
		{
			C2M_DelFriend kRet = new C2M_DelFriend();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pUserID);
			packer.Pack_string(pFriendID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pUserID = Unpacker.Get_string();
			pFriendID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// IDs "u1" and "f2" with no base text give "u1,f2,".
			p += pUserID + ',';
			p += pFriendID + ',';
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
			// Parsing stops at the first failing field, so a failure on pFriendID leaves pUserID
			// already filled.
			if(ParseString(ref p,ref pUserID) == false) return false;
			if(ParseString(ref p,ref pFriendID) == false) return false;
			return true;
		}
	}
}
