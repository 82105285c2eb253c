/*
 * Holds one mail and moves it between object, binary and comma-separated text forms, with the base
 * class's fields always first. The two reward arrays travel as whole int arrays. flag is an
 * unsigned 32-bit word whose three low bits the helpers at the end read and change without
 * touching the other bits.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// A mail. get1 and get2 are its two rewards: [type, id or amount, count]. Bit 0 of flag
	/// marks it read, bit 1 its reward taken, bit 2 a mail from the system.
	/// </summary>
	public class M2C_DB_MAIL_DATA : ProtocolBase
	{
		public long UniqID;
		public string Sender = string.Empty;
		public string Title = string.Empty;
		public string Content = string.Empty;
		public DateTime SendTime;
		/// <summary>
		/// Both reward arrays start as empty arrays, not null, so a mail that was never unpacked
		/// still has arrays of Length 0.
		/// </summary>
		public int[] get1 = new int[0];
		public int[] get2 = new int[0];
		public uint flag;
		public M2C_DB_MAIL_DATA()
		{
			ID = ProtocolID.M2C_DB_MAIL_DATA;
		}

		public static M2C_DB_MAIL_DATA Load(byte[] UnpackData)
		{
			M2C_DB_MAIL_DATA kRet = new M2C_DB_MAIL_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UniqID);
			packer.Pack_string(Sender);
			packer.Pack_string(Title);
			packer.Pack_string(Content);
			packer.Pack_datetime(SendTime);
			packer.PackArray(get1);
			packer.PackArray(get2);
			packer.Pack_uint32(flag);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqID = Unpacker.Get_int64();
			Sender = Unpacker.Get_string();
			Title = Unpacker.Get_string();
			Content = Unpacker.Get_string();
			SendTime = Unpacker.Get_datetime();
			get1 = Unpacker.GetArray_int();
			get2 = Unpacker.GetArray_int();
			flag = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += UniqID.ToString("x") + ',';
			p += Sender + ',';
			p += Title + ',';
			p += Content + ',';
			p += SendTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			p += ArrayToString(get1) + ',';
			p += ArrayToString(get2) + ',';
			p += flag.ToString("x") + ',';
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
			if(ParseLong(ref p,ref UniqID) == false) return false;
			if(ParseString(ref p,ref Sender) == false) return false;
			if(ParseString(ref p,ref Title) == false) return false;
			if(ParseString(ref p,ref Content) == false) return false;
			if(ParseTime(ref p,ref SendTime) == false) return false;
			if(ParseArray(ref p, out get1) == false) return false;
			if(ParseArray(ref p, out get2) == false) return false;
			if(ParseUInt(ref p,ref flag) == false) return false;
			return true;
		}

		public bool IsRead()
		{
			// Only bit 0 is tested: flag 0x5 gives true, 0x6 gives false.
			return (flag & 0x00000001) != 0;
		}

		/// <summary>
		/// Sets or clears bit 0 and leaves the rest, so with flag 0x7, SetRead(false) gives 0x6.
		/// </summary>
		public void SetRead(bool Read)
		{
			// The clear uses ~0x00000001u, a uint mask of 0xFFFFFFFE, so the and keeps every bit
			// but bit 0.
			if (Read)
				flag |= 0x00000001;
			else
				flag &= ~0x00000001u;
		}

		public bool IsGetAward()
		{
			return (flag & 0x00000002) != 0;
		}

		/// <summary>
		/// Only sets bit 1, and nothing here clears it. It stays set on this object until flag is
		/// overwritten, as by UnpackMembers or DefaultParse.
		/// </summary>
		public void SetGetAward()
		{
			flag |= 0x00000002;
		}

		/// <summary>
		/// Bit 2 is only read here; nothing in this class sets it.
		/// </summary>
		public bool IsSystemMail()
		{
			return (flag & 0x00000004) != 0;
		}
	}
}
