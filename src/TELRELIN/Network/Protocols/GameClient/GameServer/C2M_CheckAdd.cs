/*
 * Carries two ID and name string pairs and an agree flag. PackMembers writes UserID, UserName,
 * FriendID, FriendName, then IsAgree, and UnpackMembers, DefaultToString and DefaultParse all keep
 * that same sequence. The four strings are told apart only by position, so swapping two lines on
 * one side alone swaps values without any error.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_CheckAdd : ProtocolBase
	{
		public string UserID = string.Empty;
		public string UserName = string.Empty;
		public string FriendID = string.Empty;
		public string FriendName = string.Empty;
		public bool IsAgree;
		public C2M_CheckAdd()
		{
			ID = ProtocolID.C2M_CheckAdd;
		}

		public static C2M_CheckAdd Load(byte[] UnpackData)
		{
			C2M_CheckAdd kRet = new C2M_CheckAdd();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(UserID);
			packer.Pack_string(UserName);
			packer.Pack_string(FriendID);
			packer.Pack_string(FriendName);
			packer.Pack_boolean(IsAgree);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UserID = Unpacker.Get_string();
			UserName = Unpacker.Get_string();
			FriendID = Unpacker.Get_string();
			FriendName = Unpacker.Get_string();
			IsAgree = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += UserID + ',';
			p += UserName + ',';
			p += FriendID + ',';
			p += FriendName + ',';
			// The flag ends the text as "1," or "0,". For example, UserID "a", UserName "b",
			// FriendID "c" and FriendName "d", with agreement and no base text, give "a,b,c,d,1,".
			p += IsAgree ? "1," : "0,";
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
			if(ParseString(ref p,ref UserID) == false) return false;
			if(ParseString(ref p,ref UserName) == false) return false;
			if(ParseString(ref p,ref FriendID) == false) return false;
			if(ParseString(ref p,ref FriendName) == false) return false;
			if(ParseBool(ref p,ref IsAgree) == false) return false;
			return true;
		}
	}
}
