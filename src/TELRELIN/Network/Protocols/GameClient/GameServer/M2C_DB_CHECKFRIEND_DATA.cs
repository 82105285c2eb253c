/*
 * Carries one 64-bit number and two strings, going to and from binary through PackMembers and
 * UnpackMembers after the base class's fields. It goes to and from comma-separated text through
 * DefaultToString and DefaultParse, with the field order the same in all four methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_DB_CHECKFRIEND_DATA : ProtocolBase
	{
		public long UniqID;
		public string InviteID = string.Empty;
		public string InviteName = string.Empty;
		public M2C_DB_CHECKFRIEND_DATA()
		{
			ID = ProtocolID.M2C_DB_CHECKFRIEND_DATA;
		}

		public static M2C_DB_CHECKFRIEND_DATA Load(byte[] UnpackData)
		{
			M2C_DB_CHECKFRIEND_DATA kRet = new M2C_DB_CHECKFRIEND_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UniqID);
			packer.Pack_string(InviteID);
			packer.Pack_string(InviteName);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqID = Unpacker.Get_int64();
			InviteID = Unpacker.Get_string();
			InviteName = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The number is written in lowercase hex, so 255 becomes "ff,".
			p += UniqID.ToString("x") + ',';
			p += InviteID + ',';
			p += InviteName + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			// With a leading '{', the base class parses a copy without the brace and advances that
			// copy past its own fields. The text after the next "}," in what is left then becomes
			// p, so the fields below start reading just past the braced base part.
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseLong(ref p,ref UniqID) == false) return false;
			if(ParseString(ref p,ref InviteID) == false) return false;
			if(ParseString(ref p,ref InviteName) == false) return false;
			return true;
		}
	}
}
