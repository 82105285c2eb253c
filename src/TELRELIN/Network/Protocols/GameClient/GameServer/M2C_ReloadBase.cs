/*
 * Three message types share one layout. M2C_ReloadBase packs five arrays of government, activity,
 * friend, friend-check and mail records, and M2C_Reload and M2C_Reconnect extend it by calling the
 * base members first and then appending their own fields. Each subclass constructor runs after the
 * base one, so the ID it assigns replaces M2C_ReloadBase's. In the text form each level wraps its
 * parent's output in braces, so a derived string nests the ReloadBase text, which may itself nest
 * ProtocolBase text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// What changed on the server since the client last heard: M2C_Reload and M2C_Reconnect
	/// carry it, and MainTask.M2C_ReloadBase applies it.
	/// </summary>
	public class M2C_ReloadBase : ProtocolBase
	{
		/// <summary>
		/// Each array starts empty rather than null, and an unpack replaces it wholesale with what
		/// was received.
		/// </summary>
		public M2C_DB_GOVERNMENT_DATA[] new_governments = new M2C_DB_GOVERNMENT_DATA[0];
		public DB_ACTIVITY_DATA[] new_activities = new DB_ACTIVITY_DATA[0];
		public M2C_DB_FRIEND_DATA[] new_friends = new M2C_DB_FRIEND_DATA[0];
		public M2C_DB_CHECKFRIEND_DATA[] new_check_friends = new M2C_DB_CHECKFRIEND_DATA[0];
		public M2C_DB_MAIL_DATA[] new_mails = new M2C_DB_MAIL_DATA[0];
		public M2C_ReloadBase()
		{
			ID = ProtocolID.M2C_ReloadBase;
		}

		public static M2C_ReloadBase Load(byte[] UnpackData)
		{
			M2C_ReloadBase kRet = new M2C_ReloadBase();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The order of the five arrays is the wire layout: UnpackMembers reads them back in
			// exactly this sequence, and the subclasses' own fields follow them.
			packer.PackArray(new_governments);
			packer.PackArray(new_activities);
			packer.PackArray(new_friends);
			packer.PackArray(new_check_friends);
			packer.PackArray(new_mails);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			new_governments = Unpacker.GetArray_ProtocolBase<M2C_DB_GOVERNMENT_DATA>();
			new_activities = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();
			new_friends = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			new_check_friends = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
			new_mails = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(new_governments) + ',';
			p += ArrayToString(new_activities) + ',';
			p += ArrayToString(new_friends) + ',';
			p += ArrayToString(new_check_friends) + ',';
			p += ArrayToString(new_mails) + ',';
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
			// A failed array stops parsing at once, so earlier arrays keep what was just parsed
			// and later ones are left untouched.
			if(ParseArray(ref p, out new_governments) == false) return false;
			if(ParseArray(ref p, out new_activities) == false) return false;
			if(ParseArray(ref p, out new_friends) == false) return false;
			if(ParseArray(ref p, out new_check_friends) == false) return false;
			if(ParseArray(ref p, out new_mails) == false) return false;
			return true;
		}
	}

	public class M2C_Reload : M2C_ReloadBase
	{
		/// <summary>
		/// Appended after the inherited five arrays in both the binary and text forms.
		/// </summary>
		public ulong android_crc;
		public ulong iphone_crc;
		public M2C_Reload()
		{
			ID = ProtocolID.M2C_Reload;
		}

		public static M2C_Reload Load(byte[] UnpackData)
		{
			M2C_Reload kRet = new M2C_Reload();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Calling base first writes the ProtocolBase data and then the five ReloadBase arrays,
			// so these two values always come last.
			base.PackMembers(ref packer);
			packer.Pack_uint64(android_crc);
			packer.Pack_uint64(iphone_crc);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			android_crc = Unpacker.Get_uint64();
			iphone_crc = Unpacker.Get_uint64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Printed as plain hex, so a value of 65535 is written as "ffff,".
			p += android_crc.ToString("x") + ',';
			p += iphone_crc.ToString("x") + ',';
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
			// The base call above has already consumed the brace-wrapped ReloadBase text, so these
			// two reads start right after its "},".
			if(ParseULong(ref p,ref android_crc) == false) return false;
			if(ParseULong(ref p,ref iphone_crc) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Reconnect variant of the reload message: after the inherited arrays it adds a success flag,
	/// one unsigned 64-bit value and the server's time.
	/// </summary>
	public class M2C_Reconnect : M2C_ReloadBase
	{
		public bool success;
		public ulong crc;
		public DateTime server_time;
		public M2C_Reconnect()
		{
			ID = ProtocolID.M2C_Reconnect;
		}

		public static M2C_Reconnect Load(byte[] UnpackData)
		{
			M2C_Reconnect kRet = new M2C_Reconnect();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(success);
			packer.Pack_uint64(crc);
			packer.Pack_datetime(server_time);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			success = Unpacker.Get_boolean();
			crc = Unpacker.Get_uint64();
			server_time = Unpacker.Get_datetime();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The flag is written as "1," or "0," rather than as true or false.
			p += success ? "1," : "0,";
			p += crc.ToString("x") + ',';
			// The text form drops sub-second parts because the pattern stops at seconds, and '/'
			// in a .NET custom pattern is the current culture's date separator.
			p += server_time.ToString("yyyy/MM/dd HH:mm:ss") + ',';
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
			// Fields are read in the order DefaultToString writes them: the flag, then crc, then
			// the time.
			if(ParseBool(ref p,ref success) == false) return false;
			if(ParseULong(ref p,ref crc) == false) return false;
			if(ParseTime(ref p,ref server_time) == false) return false;
			return true;
		}
	}
}
