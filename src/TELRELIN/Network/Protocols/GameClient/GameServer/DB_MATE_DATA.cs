/*
 * Carries one mate entry (an invite code, a name, a level byte, a type byte, a login time and a
 * nested leader hero record) between the binary packet form and a comma-separated text form. Load
 * creates an empty instance and hands the bytes to Unpack. PackMembers and UnpackMembers write and
 * read the same fields in one fixed order after the base part, and DefaultToString and
 * DefaultParse follow that order in text. A new field must be added at the same position in all
 * four methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_MATE_DATA : ProtocolBase
	{
		public string InviteID = string.Empty;
		public string Name = string.Empty;
		public byte Level;
		public byte Type;
		public DateTime LoginTime;
		public DB_HERO_DATA Leader = new DB_HERO_DATA();
		public DB_MATE_DATA()
		{
			// The id is set in the constructor, so every instance is tagged with it, including
			// those built by Load.
			ID = ProtocolID.DB_MATE_DATA;
		}

		public static DB_MATE_DATA Load(byte[] UnpackData)
		{
			DB_MATE_DATA kRet = new DB_MATE_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(InviteID);
			packer.Pack_string(Name);
			packer.Pack_byte(Level);
			packer.Pack_byte(Type);
			packer.Pack_datetime(LoginTime);
			packer.PackProtocolBase(Leader, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			InviteID = Unpacker.Get_string();
			Name = Unpacker.Get_string();
			Level = Unpacker.Get_byte();
			Type = Unpacker.Get_byte();
			LoginTime = Unpacker.Get_datetime();
			// Leader is assigned whatever record the unpacker returns, so the instance from the
			// field initializer is replaced.
			Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += InviteID + ',';
			p += Name + ',';
			// Numbers are written in lowercase hex with no prefix; for example, Level 10 becomes
			// "a" and Type 255 becomes "ff".
			p += Level.ToString("x") + ',';
			p += Type.ToString("x") + ',';
			p += LoginTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			p += "{" + Leader.ToString() + "},";
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string leaves every field unchanged and still counts as success.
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
			// Each helper receives p by reference in field order. The first false return ends the
			// parse, and the fields read before it keep their new values.
			if(ParseString(ref p,ref InviteID) == false) return false;
			if(ParseString(ref p,ref Name) == false) return false;
			if(ParseByte(ref p,ref Level) == false) return false;
			if(ParseByte(ref p,ref Type) == false) return false;
			if(ParseTime(ref p,ref LoginTime) == false) return false;
			if(ParseProtocol(ref p, out Leader) == false) return false;
			return true;
		}
	}
}
