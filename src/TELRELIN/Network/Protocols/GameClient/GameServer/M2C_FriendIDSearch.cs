/*
 * Carries two strings, a byte, a time and one nested hero record, in binary after the base class's
 * fields and in comma-separated text. Each field holds the same position in PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse. The packed width of each field must match its
 * reader, as Pack_byte and Get_byte do for level.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_FriendIDSearch : ProtocolBase
	{
		public string name = string.Empty;
		public byte level;
		public string invite_id = string.Empty;
		public DateTime login_time;
		public DB_HERO_DATA Leader = new DB_HERO_DATA();
		public M2C_FriendIDSearch()
		{
			ID = ProtocolID.M2C_FriendIDSearch;
		}

		public static M2C_FriendIDSearch Load(byte[] UnpackData)
		{
			M2C_FriendIDSearch kRet = new M2C_FriendIDSearch();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(name);
			packer.Pack_byte(level);
			packer.Pack_string(invite_id);
			packer.Pack_datetime(login_time);
			packer.PackProtocolBase(Leader, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			name = Unpacker.Get_string();
			level = Unpacker.Get_byte();
			invite_id = Unpacker.Get_string();
			login_time = Unpacker.Get_datetime();
			Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += name + ',';
			// A byte prints as hex with no padding, so 10 is "a," and 255 is "ff,".
			p += level.ToString("x") + ',';
			p += invite_id + ',';
			p += login_time.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			// The nested record goes out as its ToString in braces and comes back through
			// ParseProtocol.
			p += "{" + Leader.ToString() + "},";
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
			if(ParseString(ref p,ref name) == false) return false;
			if(ParseByte(ref p,ref level) == false) return false;
			if(ParseString(ref p,ref invite_id) == false) return false;
			if(ParseTime(ref p,ref login_time) == false) return false;
			if(ParseProtocol(ref p, out Leader) == false) return false;
			return true;
		}
	}
}
