/*
 * Defines the message classes of a game protocol, each derived from ProtocolBase, which convert
 * between fields in memory, a binary buffer and a comma-separated text form. Every class follows
 * the same pattern. The constructor stamps its ProtocolID, Load(byte[]) builds an instance and
 * calls Unpack, and Load(string) builds one and calls Parse. DefaultPack optionally writes the ID
 * as a 32-bit value, then PackMembers writes the base members followed by the class's own fields
 * and stores the bytes in Data. DefaultUnpack reads them back in the same order and records its
 * position in UnpackedIndex, and DefaultToString and DefaultParse do the same for text, with the
 * base part wrapped as "{...},".
 */
using System;
using System.Xml.Serialization;
using TELRELIN.Network.Protocols.Base;
using TELRELIN.Network.Protocols.GameClient;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries no fields of its own, so its binary body is the optional ID plus whatever the base
	/// class packs, and its text form is either empty or the wrapped base string.
	/// </summary>
	public class CMD_Disconnect : ProtocolBase
	{
		public CMD_Disconnect()
		{
			// This ID is what DefaultPack writes first when packID is true, so whoever reads that
			// leading value can tell which class to build.
			ID = ProtocolID.CMD_Disconnect;			
		}

		/// <summary>
		/// Builds a fresh instance and fills it from the byte buffer by calling the inherited
		/// Unpack; a new object is returned on every call.
		/// </summary>
		public static CMD_Disconnect Load(byte[] UnpackData)
		{
			CMD_Disconnect kRet = new CMD_Disconnect();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		/// <summary>
		/// Text counterpart of the byte loader; the string must follow the layout that DefaultParse
		/// expects, with the base section first and then the fields in order.
		/// </summary>
		public static CMD_Disconnect Load(string p)
		{
			CMD_Disconnect kRet = new CMD_Disconnect();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			// When packID is false the buffer starts directly with the members, so the reader must
			// also skip the ID or every field is read four bytes off.
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			// A new packer is made on every call, so calling DefaultPack again replaces Data
			// rather than appending to it.
			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			// Reading the ID only when unpackID is true keeps the read position aligned with how
			// the buffer was packed.
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			// Stores the unpacker's position after the last field, so a caller holding a longer
			// buffer can see where this message's bytes ended.
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			// An empty base string adds nothing; otherwise base text "a,b," becomes "{a,b,},",
			// which DefaultParse later recognises by the leading brace.
			if(p != string.Empty) p = '{' + p + "},";
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field with the value it already
			// had.
			if(p == string.Empty) return true;

			// Only a leading brace marks a base section; without one, the whole string is left for
			// this class's own fields.
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Adds a single 64-bit login_id after the base members, in the same position in both the
	/// binary and the text form.
	/// </summary>
	public class ProtocolToClient : ProtocolBase
	{
		public long login_id;
		public ProtocolToClient()
		{
			ID = ProtocolID.ProtocolToClient;			
		}

		public static ProtocolToClient Load(byte[] UnpackData)
		{
			ProtocolToClient kRet = new ProtocolToClient();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static ProtocolToClient Load(string p)
		{
			ProtocolToClient kRet = new ProtocolToClient();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Must stay in the same place as the Get_int64 in UnpackMembers, because binary fields
			// carry no tags and only their order identifies them.
			packer.Pack_int64(login_id);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Written as lowercase hex with no prefix, so a login_id of 255 appears as "ff," and
			// 4096 as "1000,".
			p += login_id.ToString("x") + ',';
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
					// The first "}," after the brace ends the base section, and p moves to just
					// past it; for "{a,},ff," p becomes "ff," before login_id is parsed.
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			// A false result from the helper makes DefaultParse return false at once, so no later
			// field is attempted.
			if(ParseLong(ref p,ref login_id) == false) return false;
			return true;
		}
	}

	public class C2A_NotifyToken : ProtocolBase
	{
		/// <summary>
		/// platform is meant to hold one of these three codes and type one of the two TYPE codes;
		/// nothing in this class checks them, so any byte value is packed and unpacked unchanged.
		/// </summary>
		public const byte PLATFORM_EDITOR = 0;
		public const byte PLATFORM_ANDROID = 1;
		public const byte PLATFORM_IPHONE = 2;
		public const byte TYPE_SOLO = 0;
		public const byte TYPE_ALL = 1;
		public byte platform;
		/// <summary>
		/// Starts as an empty string rather than null, so a message built by the constructor
		/// already has a token value to pack or print.
		/// </summary>
		public string token = string.Empty;
		public byte type;
		public C2A_NotifyToken()
		{
			ID = ProtocolID.C2A_NotifyToken;			
		}

		public static C2A_NotifyToken Load(byte[] UnpackData)
		{
			C2A_NotifyToken kRet = new C2A_NotifyToken();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static C2A_NotifyToken Load(string p)
		{
			C2A_NotifyToken kRet = new C2A_NotifyToken();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The wire order is platform, token, type, and UnpackMembers reads the same three in
			// the same order; reordering either list alone would swap the meaning of the bytes.
			packer.Pack_byte(platform);
			packer.Pack_string(token);
			packer.Pack_byte(type);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			platform = Unpacker.Get_byte();
			token = Unpacker.Get_string();
			type = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += platform.ToString("x") + ',';
			// The token text is inserted as it is, not turned into hex the way the byte fields on
			// either side of it are.
			p += token + ',';
			p += type.ToString("x") + ',';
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
			if(ParseByte(ref p,ref platform) == false) return false;
			// The fields are parsed in the order DefaultToString wrote them: platform, token,
			// type.
			if(ParseString(ref p,ref token) == false) return false;
			if(ParseByte(ref p,ref type) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Carries a list of DB_NOTIFY_DATA entries after the base members.
	/// </summary>
	public class M2A_Notify : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array rather than null, so a message that is packed or printed
		/// without an assignment has zero entries.
		/// </summary>
		public DB_NOTIFY_DATA[] Notifys = new DB_NOTIFY_DATA[0];
		public M2A_Notify()
		{
			ID = ProtocolID.M2A_Notify;			
		}

		public static M2A_Notify Load(byte[] UnpackData)
		{
			M2A_Notify kRet = new M2A_Notify();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static M2A_Notify Load(string p)
		{
			M2A_Notify kRet = new M2A_Notify();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// PackArray here and GetArray_ProtocolBase in UnpackMembers are the only pair that
			// touch this field, so they must agree on how the count and the elements are laid out.
			packer.PackArray(Notifys);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The array is replaced by a new one built from the buffer, not filled in place.
			Notifys = Unpacker.GetArray_ProtocolBase<DB_NOTIFY_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// ArrayToString produces the text for the whole list, and ParseArray must read that
			// same form back.
			p += ArrayToString(Notifys) + ',';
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
			// ParseArray takes Notifys as an out argument, so the field is overwritten with
			// whatever the helper produces.
			if(ParseArray<DB_NOTIFY_DATA>(ref p, out Notifys) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Carries one 64-bit NotifyID after the base members; otherwise it follows the same layout as
	/// ProtocolToClient.
	/// </summary>
	public class M2A_DelNotify : ProtocolBase
	{
		public long NotifyID;
		public M2A_DelNotify()
		{
			ID = ProtocolID.M2A_DelNotify;			
		}

		public static M2A_DelNotify Load(byte[] UnpackData)
		{
			M2A_DelNotify kRet = new M2A_DelNotify();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static M2A_DelNotify Load(string p)
		{
			M2A_DelNotify kRet = new M2A_DelNotify();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(NotifyID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			NotifyID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Hex text form, so a NotifyID of 26 is written as "1a,".
			p += NotifyID.ToString("x") + ',';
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
			if(ParseLong(ref p,ref NotifyID) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Sends an account string followed by a 32-bit unsigned uVersion.
	/// </summary>
	public class C2A_Login : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty string rather than null, so a new instance has an account value to
		/// pack.
		/// </summary>
		public string pAccount = string.Empty;
		public uint uVersion;
		public C2A_Login()
		{
			ID = ProtocolID.C2A_Login;			
		}

		public static C2A_Login Load(byte[] UnpackData)
		{
			C2A_Login kRet = new C2A_Login();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static C2A_Login Load(string p)
		{
			C2A_Login kRet = new C2A_Login();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pAccount);
			// uVersion follows the account string, so the reader must take the whole string before
			// reading the 32-bit value.
			packer.Pack_uint32(uVersion);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pAccount = Unpacker.Get_string();
			uVersion = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += pAccount + ',';
			// In hex, a uVersion of 10 is written as "a," and 300 as "12c,".
			p += uVersion.ToString("x") + ',';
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
			// The account is read as a plain string token, then uVersion is read; the first false
			// result stops the parse.
			if(ParseString(ref p,ref pAccount) == false) return false;
			if(ParseUInt(ref p,ref uVersion) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Carries login_id, three strings, a 16-bit port and a server timestamp after the base
	/// members.
	/// </summary>
	public class A2C_EntryWorld : ProtocolBase
	{
		public long login_id;
		/// <summary>
		/// The three string fields start empty rather than null, so a new instance can be packed or
		/// printed at once.
		/// </summary>
		public string pInviteID = string.Empty;
		public string pVerify = string.Empty;
		public string pIP = string.Empty;
		public ushort wPort;
		public DateTime server_time;
		public A2C_EntryWorld()
		{
			ID = ProtocolID.A2C_EntryWorld;			
		}

		public static A2C_EntryWorld Load(byte[] UnpackData)
		{
			A2C_EntryWorld kRet = new A2C_EntryWorld();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static A2C_EntryWorld Load(string p)
		{
			A2C_EntryWorld kRet = new A2C_EntryWorld();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The binary order is login_id, pInviteID, pVerify, pIP, wPort, server_time, and
			// UnpackMembers must read them in exactly this order; inserting a field in only one
			// list shifts every later read.
			packer.Pack_int64(login_id);
			packer.Pack_string(pInviteID);
			packer.Pack_string(pVerify);
			packer.Pack_string(pIP);
			// wPort is 16 bits wide, so ports from 0 to 65535 fit; in text, 8080 is written as
			// "1f90,".
			packer.Pack_uint16(wPort);
			packer.Pack_datetime(server_time);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			pInviteID = Unpacker.Get_string();
			pVerify = Unpacker.Get_string();
			pIP = Unpacker.Get_string();
			wPort = Unpacker.Get_uint16();
			server_time = Unpacker.Get_datetime();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += login_id.ToString("x") + ',';
			p += pInviteID + ',';
			p += pVerify + ',';
			p += pIP + ',';
			p += wPort.ToString("x") + ',';
			// The text form keeps only whole seconds, so milliseconds are lost in a text round
			// trip; in a .NET custom format, "/" is written as the current culture's date
			// separator.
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
			// The fields are parsed in the same order as they are packed and printed, ending with
			// ParseTime for server_time.
			if(ParseLong(ref p,ref login_id) == false) return false;
			if(ParseString(ref p,ref pInviteID) == false) return false;
			if(ParseString(ref p,ref pVerify) == false) return false;
			if(ParseString(ref p,ref pIP) == false) return false;
			if(ParseUShort(ref p,ref wPort) == false) return false;
			if(ParseTime(ref p,ref server_time) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Carries no fields of its own; like CMD_Disconnect, its body is the optional ID plus the base
	/// members.
	/// </summary>
	public class C2M_RequestSelfData : ProtocolBase
	{
		public C2M_RequestSelfData()
		{
			ID = ProtocolID.C2M_RequestSelfData;			
		}

		public static C2M_RequestSelfData Load(byte[] UnpackData)
		{
			C2M_RequestSelfData kRet = new C2M_RequestSelfData();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static C2M_RequestSelfData Load(string p)
		{
			C2M_RequestSelfData kRet = new C2M_RequestSelfData();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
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
			return true;
		}
	}

	/// <summary>
	/// Carries a level, several 64-bit counters, a float energy and an extraenergy counter.
	/// </summary>
	public class M2C_Resources : ProtocolBase
	{
		/// <summary>
		/// level is a single byte, so only 0 to 255 can be sent; in text the largest value is "ff".
		/// </summary>
		public byte level;
		public long exp;
		public long money;
		public long reputation;
		public long pvp_point;
		public long pve_point;
		/// <summary>
		/// energy is the only floating-point field; every other field in this class is an integer.
		/// </summary>
		public float energy;
		public long extraenergy;
		public M2C_Resources()
		{
			ID = ProtocolID.M2C_Resources;			
		}

		public static M2C_Resources Load(byte[] UnpackData)
		{
			M2C_Resources kRet = new M2C_Resources();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static M2C_Resources Load(string p)
		{
			M2C_Resources kRet = new M2C_Resources();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The packing order here sets the byte layout: level, exp, money, reputation,
			// pvp_point, pve_point, energy, extraenergy. UnpackMembers reads them back in the same
			// sequence.
			packer.Pack_byte(level);
			packer.Pack_int64(exp);
			packer.Pack_int64(money);
			packer.Pack_int64(reputation);
			packer.Pack_int64(pvp_point);
			packer.Pack_int64(pve_point);
			packer.Pack_single(energy);
			packer.Pack_int64(extraenergy);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			level = Unpacker.Get_byte();
			exp = Unpacker.Get_int64();
			money = Unpacker.Get_int64();
			reputation = Unpacker.Get_int64();
			pvp_point = Unpacker.Get_int64();
			pve_point = Unpacker.Get_int64();
			// Get_single must sit between the two Get_int64 calls that match its position in
			// PackMembers, or energy and extraenergy would read the wrong bytes.
			energy = Unpacker.Get_single();
			extraenergy = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += level.ToString("x") + ',';
			p += exp.ToString("x") + ',';
			p += money.ToString("x") + ',';
			p += reputation.ToString("x") + ',';
			p += pvp_point.ToString("x") + ',';
			p += pve_point.ToString("x") + ',';
			// energy is the only field written in decimal via float.ToString() with the invariant
			// culture rather than hex, and ParseFloat reads it back. All the neighbouring integer fields are hex.
			p += energy.ToString(System.Globalization.CultureInfo.InvariantCulture) + ',';
			p += extraenergy.ToString("x") + ',';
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
			// The parse order matches DefaultToString field by field; ParseFloat is used only
			// where energy was written in decimal.
			if(ParseByte(ref p,ref level) == false) return false;
			if(ParseLong(ref p,ref exp) == false) return false;
			if(ParseLong(ref p,ref money) == false) return false;
			if(ParseLong(ref p,ref reputation) == false) return false;
			if(ParseLong(ref p,ref pvp_point) == false) return false;
			if(ParseLong(ref p,ref pve_point) == false) return false;
			if(ParseFloat(ref p,ref energy) == false) return false;
			if(ParseLong(ref p,ref extraenergy) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Carries a note ID, a list of string parameters and a flag.
	/// </summary>
	public class M2C_Note : ProtocolBase
	{
		public uint uNoteID;
		/// <summary>
		/// Params has no initializer, so it stays null until it is assigned, unpacked or parsed.
		/// </summary>
		public string[] Params;
		public bool bShowTitle;
		public M2C_Note()
		{
			ID = ProtocolID.M2C_Note;			
		}

		public static M2C_Note Load(byte[] UnpackData)
		{
			M2C_Note kRet = new M2C_Note();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static M2C_Note Load(string p)
		{
			M2C_Note kRet = new M2C_Note();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(uNoteID);
			packer.PackArray(Params);
			// The flag comes last, after the parameter array, both on the wire and in the text
			// form.
			packer.Pack_boolean(bShowTitle);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uNoteID = Unpacker.Get_uint32();
			// GetArray_string replaces Params with a new array read from the buffer.
			Params = Unpacker.GetArray_string();
			bShowTitle = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += uNoteID.ToString("x") + ',';
			p += ArrayToString(Params) + ',';
			// The flag is written as "1," or "0," rather than as True or False, and ParseBool
			// reads it back.
			p += bShowTitle ? "1," : "0,";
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
			if(ParseUInt(ref p,ref uNoteID) == false) return false;
			// The untyped ParseArray overload is used for the string array, while arrays of
			// protocol objects use the generic form.
			if(ParseArray(ref p, out Params) == false) return false;
			if(ParseBool(ref p,ref bShowTitle) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Bundles an M2C_UpdatePoint, an M2C_Resources, an array of DB_HERO_DATA, the note fields from
	/// M2C_Note and a 64-bit uCostPrice.
	/// </summary>
	public class M2C_IabNote : ProtocolBase
	{
		/// <summary>
		/// Both nested messages are created up front, so packing or printing a new instance has
		/// objects to work on; unpacking and parsing replace them with new instances.
		/// </summary>
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		public M2C_Resources Resources = new M2C_Resources();
		/// <summary>
		/// heros has no initializer and stays null until it is assigned, unpacked or parsed.
		/// </summary>
		public DB_HERO_DATA[] heros;
		public uint uNoteID;
		public string[] Params;
		public bool bShowTitle;
		public long uCostPrice;
		public M2C_IabNote()
		{
			ID = ProtocolID.M2C_IabNote;			
		}

		public static M2C_IabNote Load(byte[] UnpackData)
		{
			M2C_IabNote kRet = new M2C_IabNote();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static M2C_IabNote Load(string p)
		{
			M2C_IabNote kRet = new M2C_IabNote();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Both nested messages are packed with false, and UnpackMembers reads them with the
			// same false; the two sides must change together or every later offset shifts.
			packer.PackProtocolBase(Points,false);
			packer.PackProtocolBase(Resources,false);
			packer.PackArray(heros);
			packer.Pack_uint32(uNoteID);
			packer.PackArray(Params);
			packer.Pack_boolean(bShowTitle);
			packer.Pack_int64(uCostPrice);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Points is read first and Resources second, and each takes as many bytes as its own
			// members need, so changing the fields of M2C_Resources also moves everything after it
			// here.
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			uNoteID = Unpacker.Get_uint32();
			Params = Unpacker.GetArray_string();
			bShowTitle = Unpacker.Get_boolean();
			uCostPrice = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Each nested message's ToString output is wrapped in its own braces and followed by a
			// comma, separate from the "{...}," wrapper used for the base section.
			p += '{' + Points.ToString() + "},";
			p += '{' + Resources.ToString() + "},";
			p += ArrayToString(heros) + ',';
			p += uNoteID.ToString("x") + ',';
			p += ArrayToString(Params) + ',';
			p += bShowTitle ? "1," : "0,";
			p += uCostPrice.ToString("x") + ',';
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
			// ParseProtocol takes Points as an out argument, so the field is replaced by the
			// parsed instance; a false result stops the parse before Resources and the later
			// fields are read.
			if(ParseProtocol<M2C_UpdatePoint>(ref p,out Points) == false) return false;
			if(ParseProtocol<M2C_Resources>(ref p,out Resources) == false) return false;
			if(ParseArray<DB_HERO_DATA>(ref p, out heros) == false) return false;
			if(ParseUInt(ref p,ref uNoteID) == false) return false;
			if(ParseArray(ref p, out Params) == false) return false;
			if(ParseBool(ref p,ref bShowTitle) == false) return false;
			if(ParseLong(ref p,ref uCostPrice) == false) return false;
			return true;
		}
	}

	/// <summary>
	/// Carries a note ID and string parameters; it has the same layout as M2C_Note except for the
	/// trailing flag.
	/// </summary>
	public class A2C_Note : ProtocolBase
	{
		public uint uNoteID;
		/// <summary>
		/// Params has no initializer and stays null until it is assigned, unpacked or parsed.
		/// </summary>
		public string[] Params;
		public A2C_Note()
		{
			ID = ProtocolID.A2C_Note;			
		}

		public static A2C_Note Load(byte[] UnpackData)
		{
			A2C_Note kRet = new A2C_Note();
			kRet.Unpack(UnpackData);
			return kRet;
		}


		public static A2C_Note Load(string p)
		{
			A2C_Note kRet = new A2C_Note();
			kRet.Parse(p);
			return kRet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker kPacker = new BinaryPacker();
			if(packID) kPacker.PackU32((uint)ID);

			PackMembers(ref kPacker);

			Data = kPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(uNoteID);
			// The array follows the 32-bit note ID, and UnpackMembers reads them in that same
			// order.
			packer.PackArray(Params);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) ID = (ProtocolID)Unpacker.GetU32();
						
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uNoteID = Unpacker.Get_uint32();
			Params = Unpacker.GetArray_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += uNoteID.ToString("x") + ',';
			// ArrayToString writes the parameter list, and the untyped ParseArray overload reads
			// it back in DefaultParse.
			p += ArrayToString(Params) + ',';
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
			if(ParseUInt(ref p,ref uNoteID) == false) return false;
			if(ParseArray(ref p, out Params) == false) return false;
			return true;
		}
	}
}
