/*
 * Moves a ten-field record between its object form, a binary form and a comma-separated text form.
 * PackMembers writes the base class's fields and then these in declaration order. UnpackMembers
 * must read them back in exactly that order, since the binary form carries no field names.
 * DefaultToString and DefaultParse do the same for text, with the base class's part wrapped in
 * braces at the front.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_DB_GOVERNMENT_DATA : ProtocolBase
	{
		public long id;
		public int sort;
		public string title = string.Empty;
		public string content = string.Empty;
		public int uPic;
		public string pUrl = string.Empty;
		public DateTime lStartTime;
		public DateTime lEndTime;
		public bool IsShow;
		public bool IsMainBulletun;
		public M2C_DB_GOVERNMENT_DATA()
		{
			ID = ProtocolID.M2C_DB_GOVERNMENT_DATA;
		}

		public static M2C_DB_GOVERNMENT_DATA Load(byte[] UnpackData)
		{
			M2C_DB_GOVERNMENT_DATA kRet = new M2C_DB_GOVERNMENT_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base fields go first to match UnpackMembers, which also reads base first. Moving a
			// line here without moving the matching line there shifts every later field.
			base.PackMembers(ref packer);
			packer.Pack_int64(id);
			packer.Pack_int32(sort);
			packer.Pack_string(title);
			packer.Pack_string(content);
			packer.Pack_int32(uPic);
			packer.Pack_string(pUrl);
			packer.Pack_datetime(lStartTime);
			packer.Pack_datetime(lEndTime);
			packer.Pack_boolean(IsShow);
			packer.Pack_boolean(IsMainBulletun);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			id = Unpacker.Get_int64();
			sort = Unpacker.Get_int32();
			title = Unpacker.Get_string();
			content = Unpacker.Get_string();
			uPic = Unpacker.Get_int32();
			pUrl = Unpacker.Get_string();
			lStartTime = Unpacker.Get_datetime();
			lEndTime = Unpacker.Get_datetime();
			IsShow = Unpacker.Get_boolean();
			IsMainBulletun = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += id.ToString("x") + ',';
			p += sort.ToString("x") + ',';
			p += title + ',';
			p += content + ',';
			p += uPic.ToString("x") + ',';
			p += pUrl + ',';
			// Times use a fixed year/month/day hour:minute:second pattern with no fractional
			// seconds or zone, so milliseconds are not kept in the text form.
			p += lStartTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			p += lEndTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			// Booleans are written as 1 or 0 rather than True or False.
			p += IsShow ? "1," : "0,";
			p += IsMainBulletun ? "1," : "0,";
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
			if(ParseLong(ref p,ref id) == false) return false;
			if(ParseInt(ref p,ref sort) == false) return false;
			if(ParseString(ref p,ref title) == false) return false;
			if(ParseString(ref p,ref content) == false) return false;
			if(ParseInt(ref p,ref uPic) == false) return false;
			if(ParseString(ref p,ref pUrl) == false) return false;
			if(ParseTime(ref p,ref lStartTime) == false) return false;
			if(ParseTime(ref p,ref lEndTime) == false) return false;
			if(ParseBool(ref p,ref IsShow) == false) return false;
			if(ParseBool(ref p,ref IsMainBulletun) == false) return false;
			return true;
		}
	}
}
