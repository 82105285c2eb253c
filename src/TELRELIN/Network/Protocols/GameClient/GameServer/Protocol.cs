/*-------------------------不要修改此行以下内容------------------------------*/

namespace TELRELIN.Network.Protocols.GameClient.GameServer {

	/// <summary>
	/// Guild message classes, each pairing a set of public fields with two encodings: a binary form
	/// written with BinaryPacker and read with BinaryUnpacker, and a comma-separated text form
	/// written by DefaultToString and read by DefaultParse. Every class follows the same path: the
	/// constructor stamps its ProtocolID, DefaultPack optionally writes that ID as a U32 and then
	/// calls PackMembers, and DefaultUnpack optionally reads the ID back, calls UnpackMembers and
	/// stores the reader position in UnpackedIndex. The two static Load overloads build a fresh
	/// instance and hand the bytes to Unpack or the text to Parse. Within a class, PackMembers,
	/// UnpackMembers, DefaultToString and DefaultParse must list the fields in one identical order
	/// after the ProtocolBase part, or values land in the wrong fields.
	/// </summary>
	public class A2M_EditGuildIntro : ProtocolBase {
		/// <summary>
		/// isSuccess is declared first but goes onto the wire after pInvitedID, because PackMembers
		/// sets the layout and declaration order does not.
		/// </summary>
		public bool isSuccess;
		/// <summary>
		/// Starting as an empty string means a fresh instance packs and prints without a null
		/// string.
		/// </summary>
		public string pInvitedID = string.Empty;
		/// <summary>
		/// Member and Guild start as fresh objects so a new instance has nested data to pack or
		/// print; UnpackMembers and DefaultParse assign new objects to these fields rather than
		/// filling in the existing ones, so a reference taken earlier stops matching the field.
		/// </summary>
		public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
		public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
		
		/// <summary>
		/// DefaultPack writes this ID when packID is true; DefaultUnpack with unpackID true
		/// overwrites it with whatever U32 leads the buffer, and nothing checks that the two match.
		/// </summary>
		public A2M_EditGuildIntro() { ID = ProtocolID.A2M_EditGuildIntro; }
		/// <summary>
		/// Works on a brand-new instance, so any field that unpacking does not assign keeps its
		/// initial value from the declarations above.
		/// </summary>
		public static A2M_EditGuildIntro Load(byte[] UnpackData) {
			A2M_EditGuildIntro data = new A2M_EditGuildIntro();
			data.Unpack(UnpackData);
			return data;
		}
		/// <summary>
		/// Text counterpart of the byte overload; the caller gets back only the instance, with no
		/// parse outcome.
		/// </summary>
		public static A2M_EditGuildIntro Load(string p) {
			A2M_EditGuildIntro data = new A2M_EditGuildIntro();
			data.Parse(p);
			return data;
		}
		
		/// <summary>
		/// With packID true the buffer begins with the ID as a U32; with false it begins directly
		/// with the ProtocolBase part, and whoever reads it must then pass unpackID false to stay
		/// aligned.
		/// </summary>
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			// Data is replaced on every call, so it reflects the field values at the moment of
			// packing.
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// Wire order is the ProtocolBase part, pInvitedID, isSuccess, Member, Guild; UnpackMembers
		/// reads in exactly this order, so reordering or inserting here without the same change
		/// there shifts every later read.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_string(pInvitedID);
			packer.Pack_boolean(isSuccess);
			// The false flag for both nested objects must match the false given to GetProtocolBase
			// in UnpackMembers; changing it on one side alone misaligns everything after it.
			packer.PackProtocolBase(Member, false);
			packer.PackProtocolBase(Guild, false);
		}
		
		/// <summary>
		/// unpackID must equal the packID used when the buffer was built; otherwise the leading U32
		/// is read as field data, or the first field is taken as the ID.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			// Records how far the reader advanced, so the position just after this message's last
			// field is known.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			pInvitedID = Unpacker.Get_string();
			isSuccess = Unpacker.Get_boolean();
			Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
			Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
		}
		/// <summary>
		/// Example: with an empty base part, pInvitedID "ab" and isSuccess true, the result is
		/// "ab,1,{...},{...}," where each brace pair holds a nested object's own text.
		/// </summary>
		public override string DefaultToString() {
			string s = base.DefaultToString();
			// The base part is wrapped as "{...}," only when non-empty, which is why DefaultParse
			// checks for a leading brace before the fields.
			if (s != string.Empty) { s = "{" + s + "},"; }
			s = s + pInvitedID + ",";
			s += isSuccess? "1," : "0,";
			s = s + "{" + Member.ToString() + "},";
			s = s + "{" + Guild.ToString() + "},";
			return s;
		}
		/// <summary>
		/// An empty string counts as success and leaves every field at its current value.
		/// </summary>
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			// Example: for p "{x},ab,1,..." left becomes "x},ab,1,...", and if the base parse
			// succeeds the first "}," left in left is found and p becomes "ab,1,..."; p moves past
			// the base part only when the base parse succeeds and that marker is found.
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			// Each helper consumes one field from the front of p; the first failure returns false
			// at once, leaving fields parsed before it already assigned and later ones untouched.
			if (!ParseString(ref p, ref pInvitedID)){ return false; }
			if (!ParseBool(ref p, ref isSuccess)){ return false; }
			// Because Member is an out argument, the helper must assign it before returning, so
			// the field is replaced even when this step reports failure.
			if (!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out Member)){ return false; }
			if (!ParseProtocol<M2C_DB_GUILD_DATA>(ref p, out Guild)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// Same layout as A2M_EditGuildIntro without pInvitedID, so a buffer or string of one cannot be
	/// read as the other: here the boolean comes first after the base part.
	/// </summary>
	public class M2C_EditGuildIntro : ProtocolBase {
		public bool isSuccess;
		public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
		public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
		
		public M2C_EditGuildIntro() { ID = ProtocolID.M2C_EditGuildIntro; }
		public static M2C_EditGuildIntro Load(byte[] UnpackData) {
			M2C_EditGuildIntro data = new M2C_EditGuildIntro();
			data.Unpack(UnpackData);
			return data;
		}
		public static M2C_EditGuildIntro Load(string p) {
			M2C_EditGuildIntro data = new M2C_EditGuildIntro();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			// Order here is the base part, isSuccess, Member, Guild, and UnpackMembers,
			// DefaultToString and DefaultParse follow it.
			packer.Pack_boolean(isSuccess);
			packer.PackProtocolBase(Member, false);
			packer.PackProtocolBase(Guild, false);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			isSuccess = Unpacker.Get_boolean();
			Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
			Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s += isSuccess? "1," : "0,";
			s = s + "{" + Member.ToString() + "},";
			s = s + "{" + Guild.ToString() + "},";
			return s;
		}
		/// <summary>
		/// The leading-brace handling mirrors DefaultToString, which emits "{...}," only when the
		/// base text is non-empty.
		/// </summary>
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			if (!ParseBool(ref p, ref isSuccess)){ return false; }
			if (!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out Member)){ return false; }
			if (!ParseProtocol<M2C_DB_GUILD_DATA>(ref p, out Guild)){ return false; }
			return true;
		}
	}
}
/*-------------------------不要修改此行以下内容------------------------------*/

namespace TELRELIN.Network.Protocols.GameClient.GameServer {

	/// <summary>
	/// Carries two 64-bit identifiers and an agree flag; in text the longs are written as lowercase
	/// hexadecimal without a prefix.
	/// </summary>
	public class C2M_GuildApplyCheck : ProtocolBase {
		public long pApplyLoginID;
		public long lGuildID;
		public bool bIsAgree;
		
		public C2M_GuildApplyCheck() { ID = ProtocolID.C2M_GuildApplyCheck; }
		public static C2M_GuildApplyCheck Load(byte[] UnpackData) {
			C2M_GuildApplyCheck data = new C2M_GuildApplyCheck();
			data.Unpack(UnpackData);
			return data;
		}
		public static C2M_GuildApplyCheck Load(string p) {
			C2M_GuildApplyCheck data = new C2M_GuildApplyCheck();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(pApplyLoginID);
			packer.Pack_int64(lGuildID);
			packer.Pack_boolean(bIsAgree);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			pApplyLoginID = Unpacker.Get_int64();
			lGuildID = Unpacker.Get_int64();
			bIsAgree = Unpacker.Get_boolean();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			// Example: 255 prints as "ff", and a negative value prints as its 64-bit
			// two's-complement form, so -1 becomes "ffffffffffffffff".
			s = s + pApplyLoginID.ToString("x") + ",";
			s = s + lGuildID.ToString("x") + ",";
			s += bIsAgree? "1," : "0,";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			// ParseLong consumes the field that DefaultToString wrote in hexadecimal, so both
			// sides must agree on that form for text to round-trip.
			if (!ParseLong(ref p, ref pApplyLoginID)){ return false; }
			if (!ParseLong(ref p, ref lGuildID)){ return false; }
			if (!ParseBool(ref p, ref bIsAgree)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// Same fields as C2M_GuildApplyCheck with login_id placed first on the wire and in text, ahead
	/// of pApplyLoginID.
	/// </summary>
	public class M2A_GuildApplyCheck : ProtocolBase {
		public long login_id;
		public long pApplyLoginID;
		public long lGuildID;
		public bool bIsAgree;
		
		public M2A_GuildApplyCheck() { ID = ProtocolID.M2A_GuildApplyCheck; }
		public static M2A_GuildApplyCheck Load(byte[] UnpackData) {
			M2A_GuildApplyCheck data = new M2A_GuildApplyCheck();
			data.Unpack(UnpackData);
			return data;
		}
		public static M2A_GuildApplyCheck Load(string p) {
			M2A_GuildApplyCheck data = new M2A_GuildApplyCheck();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			// login_id is written before the other two longs; UnpackMembers and DefaultParse read
			// it first as well.
			packer.Pack_int64(login_id);
			packer.Pack_int64(pApplyLoginID);
			packer.Pack_int64(lGuildID);
			packer.Pack_boolean(bIsAgree);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			pApplyLoginID = Unpacker.Get_int64();
			lGuildID = Unpacker.Get_int64();
			bIsAgree = Unpacker.Get_boolean();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s = s + login_id.ToString("x") + ",";
			s = s + pApplyLoginID.ToString("x") + ",";
			s = s + lGuildID.ToString("x") + ",";
			s += bIsAgree? "1," : "0,";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			if (!ParseLong(ref p, ref login_id)){ return false; }
			if (!ParseLong(ref p, ref pApplyLoginID)){ return false; }
			if (!ParseLong(ref p, ref lGuildID)){ return false; }
			if (!ParseBool(ref p, ref bIsAgree)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// Adds two arrays of nested records after the login id and the two flags; both arrays start at
	/// length zero so a new instance packs and prints with no null arrays.
	/// </summary>
	public class A2M_GuildApplyCheck : ProtocolBase {
		public long login_id;
		public bool bIsAgree;
		public bool bIsSuccess;
		public M2C_DB_GUILDMEMBER_DATA[] Members = new M2C_DB_GUILDMEMBER_DATA[0];
		public M2C_DB_GUILDAPPLY_DATA[] Applys = new M2C_DB_GUILDAPPLY_DATA[0];
		
		public A2M_GuildApplyCheck() { ID = ProtocolID.A2M_GuildApplyCheck; }
		public static A2M_GuildApplyCheck Load(byte[] UnpackData) {
			A2M_GuildApplyCheck data = new A2M_GuildApplyCheck();
			data.Unpack(UnpackData);
			return data;
		}
		public static A2M_GuildApplyCheck Load(string p) {
			A2M_GuildApplyCheck data = new A2M_GuildApplyCheck();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_boolean(bIsAgree);
			packer.Pack_boolean(bIsSuccess);
			// Arrays are packed after the scalar fields; UnpackMembers reads them back with
			// GetArray_ProtocolBase in the same order, members before applications.
			packer.PackArray(Members);
			packer.PackArray(Applys);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			bIsAgree = Unpacker.Get_boolean();
			bIsSuccess = Unpacker.Get_boolean();
			// Each array field is assigned the array returned by the unpacker, so an array held
			// from before unpacking is no longer the one in the field.
			Members = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
			Applys = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s = s + login_id.ToString("x") + ",";
			s += bIsAgree? "1," : "0,";
			s += bIsSuccess? "1," : "0,";
			// ArrayToString produces the whole array's text, and one comma is appended after it as
			// for any other field.
			s = s + ArrayToString(Members) + ",";
			s = s + ArrayToString(Applys) + ",";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			if (!ParseLong(ref p, ref login_id)){ return false; }
			if (!ParseBool(ref p, ref bIsAgree)){ return false; }
			if (!ParseBool(ref p, ref bIsSuccess)){ return false; }
			// Both arrays are out arguments, so each is assigned by its helper before the next
			// step runs, even if that helper reports failure.
			if (!ParseArray<M2C_DB_GUILDMEMBER_DATA>(ref p, out Members)){ return false; }
			if (!ParseArray<M2C_DB_GUILDAPPLY_DATA>(ref p, out Applys)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// Differs from A2M_GuildApplyCheck by dropping login_id and adding pMsg between the flags and
	/// the arrays.
	/// </summary>
	public class M2C_GuildApplyCheck : ProtocolBase {
		public bool bIsAgree;
		public bool bIsSuccess;
		public string pMsg = string.Empty;
		public M2C_DB_GUILDMEMBER_DATA[] Members = new M2C_DB_GUILDMEMBER_DATA[0];
		public M2C_DB_GUILDAPPLY_DATA[] Applys = new M2C_DB_GUILDAPPLY_DATA[0];
		
		public M2C_GuildApplyCheck() { ID = ProtocolID.M2C_GuildApplyCheck; }
		public static M2C_GuildApplyCheck Load(byte[] UnpackData) {
			M2C_GuildApplyCheck data = new M2C_GuildApplyCheck();
			data.Unpack(UnpackData);
			return data;
		}
		public static M2C_GuildApplyCheck Load(string p) {
			M2C_GuildApplyCheck data = new M2C_GuildApplyCheck();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_boolean(bIsAgree);
			packer.Pack_boolean(bIsSuccess);
			// pMsg sits between the booleans and the arrays, and all four member methods keep it
			// in that position.
			packer.Pack_string(pMsg);
			packer.PackArray(Members);
			packer.PackArray(Applys);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			bIsAgree = Unpacker.Get_boolean();
			bIsSuccess = Unpacker.Get_boolean();
			pMsg = Unpacker.Get_string();
			Members = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
			Applys = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s += bIsAgree? "1," : "0,";
			s += bIsSuccess? "1," : "0,";
			// pMsg is written as-is followed by a comma, with no quoting around it.
			s = s + pMsg + ",";
			s = s + ArrayToString(Members) + ",";
			s = s + ArrayToString(Applys) + ",";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			if (!ParseBool(ref p, ref bIsAgree)){ return false; }
			if (!ParseBool(ref p, ref bIsSuccess)){ return false; }
			if (!ParseString(ref p, ref pMsg)){ return false; }
			if (!ParseArray<M2C_DB_GUILDMEMBER_DATA>(ref p, out Members)){ return false; }
			if (!ParseArray<M2C_DB_GUILDAPPLY_DATA>(ref p, out Applys)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// pInviteCode has no initializer, so on a new instance it is null; in DefaultToString that
	/// null concatenates as an empty string, giving text such as "1f,," for lGuildID 31.
	/// </summary>
	public class C2M_DelMember : ProtocolBase {
		public long lGuildID;
		public string pInviteCode;
		
		public C2M_DelMember() { ID = ProtocolID.C2M_DelMember; }
		public static C2M_DelMember Load(byte[] UnpackData) {
			C2M_DelMember data = new C2M_DelMember();
			data.Unpack(UnpackData);
			return data;
		}
		public static C2M_DelMember Load(string p) {
			C2M_DelMember data = new C2M_DelMember();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(lGuildID);
			// The string follows the 64-bit guild id; UnpackMembers reads them in the same order.
			packer.Pack_string(pInviteCode);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			lGuildID = Unpacker.Get_int64();
			pInviteCode = Unpacker.Get_string();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s = s + lGuildID.ToString("x") + ",";
			s = s + pInviteCode + ",";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			if (!ParseLong(ref p, ref lGuildID)){ return false; }
			if (!ParseString(ref p, ref pInviteCode)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// Same as C2M_DelMember with login_id placed first; pInviteCode again starts as null.
	/// </summary>
	public class M2A_DelMember : ProtocolBase {
		public long login_id;
		public long lGuildID;
		public string pInviteCode;
		
		public M2A_DelMember() { ID = ProtocolID.M2A_DelMember; }
		public static M2A_DelMember Load(byte[] UnpackData) {
			M2A_DelMember data = new M2A_DelMember();
			data.Unpack(UnpackData);
			return data;
		}
		public static M2A_DelMember Load(string p) {
			M2A_DelMember data = new M2A_DelMember();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_int64(lGuildID);
			packer.Pack_string(pInviteCode);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			lGuildID = Unpacker.Get_int64();
			pInviteCode = Unpacker.Get_string();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s = s + login_id.ToString("x") + ",";
			s = s + lGuildID.ToString("x") + ",";
			s = s + pInviteCode + ",";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			// Fields are parsed in the order login_id, lGuildID, pInviteCode, matching
			// DefaultToString.
			if (!ParseLong(ref p, ref login_id)){ return false; }
			if (!ParseLong(ref p, ref lGuildID)){ return false; }
			if (!ParseString(ref p, ref pInviteCode)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// Outcome message holding login_id, a one-byte result code and the member list; the nested
	/// Result enum names the code values.
	/// </summary>
	public class A2M_DelMember : ProtocolBase {
		public long login_id;
		/// <summary>
		/// Kept as a raw byte rather than the enum type, so comparisons need a cast such as
		/// (byte)Result.NOT_LEADER, and a byte outside the enum's values is still stored and sent.
		/// </summary>
		public byte result;
		public M2C_DB_GUILDMEMBER_DATA[] Members = new M2C_DB_GUILDMEMBER_DATA[0];
		
		public A2M_DelMember() { ID = ProtocolID.A2M_DelMember; }
		public static A2M_DelMember Load(byte[] UnpackData) {
			A2M_DelMember data = new A2M_DelMember();
			data.Unpack(UnpackData);
			return data;
		}
		public static A2M_DelMember Load(string p) {
			A2M_DelMember data = new A2M_DelMember();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_byte(result);
			packer.PackArray(Members);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			result = Unpacker.Get_byte();
			Members = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s = s + login_id.ToString("x") + ",";
			// A byte in hexadecimal: NOT_LEADER (2) prints as "2", while a value of 16 or more
			// takes two digits, such as 255 as "ff".
			s = s + result.ToString("x") + ",";
			s = s + ArrayToString(Members) + ",";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			if (!ParseLong(ref p, ref login_id)){ return false; }
			// ParseByte reads back the code that DefaultToString wrote in hexadecimal.
			if (!ParseByte(ref p, ref result)){ return false; }
			if (!ParseArray<M2C_DB_GUILDMEMBER_DATA>(ref p, out Members)){ return false; }
			return true;
		}
		
		/// <summary>
		/// Named values for the result byte: 0 is success, 1 is error, 2 is not leader.
		/// </summary>
		public enum Result : byte {
			SUCCESS = 0,
			ERROR = 1,
			NOT_LEADER = 2,
		}
	}

	/// <summary>
	/// Same as A2M_DelMember without login_id: the result byte comes first after the base part,
	/// then the member array.
	/// </summary>
	public class M2C_DelMember : ProtocolBase {
		public byte result;
		public M2C_DB_GUILDMEMBER_DATA[] Members = new M2C_DB_GUILDMEMBER_DATA[0];
		
		public M2C_DelMember() { ID = ProtocolID.M2C_DelMember; }
		public static M2C_DelMember Load(byte[] UnpackData) {
			M2C_DelMember data = new M2C_DelMember();
			data.Unpack(UnpackData);
			return data;
		}
		public static M2C_DelMember Load(string p) {
			M2C_DelMember data = new M2C_DelMember();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_byte(result);
			packer.PackArray(Members);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			result = Unpacker.Get_byte();
			Members = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
		}
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			s = s + result.ToString("x") + ",";
			s = s + ArrayToString(Members) + ",";
			return s;
		}
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			if (!ParseByte(ref p, ref result)){ return false; }
			if (!ParseArray<M2C_DB_GUILDMEMBER_DATA>(ref p, out Members)){ return false; }
			return true;
		}
	}

	/// <summary>
	/// Carries no fields of its own, so its binary form is the optional ID plus whatever the
	/// ProtocolBase part writes.
	/// </summary>
	public class C2M_GetGuildBoss : ProtocolBase {
		
		public C2M_GetGuildBoss() { ID = ProtocolID.C2M_GetGuildBoss; }
		public static C2M_GetGuildBoss Load(byte[] UnpackData) {
			C2M_GetGuildBoss data = new C2M_GetGuildBoss();
			data.Unpack(UnpackData);
			return data;
		}
		public static C2M_GetGuildBoss Load(string p) {
			C2M_GetGuildBoss data = new C2M_GetGuildBoss();
			data.Parse(p);
			return data;
		}
		
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID) { packer.PackU32((uint)ID); }
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		/// <summary>
		/// Only the base part is written; a buffer packed with packID false holds nothing else from
		/// this class.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID) { ID = (ProtocolID)Unpacker.GetU32(); }
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
		}
		/// <summary>
		/// Returns an empty string when the base part is empty, and otherwise "{...}," around it.
		/// </summary>
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if (s != string.Empty) { s = "{" + s + "},"; }
			return s;
		}
		/// <summary>
		/// After skipping an optional leading base part, no field is read, so any text left after
		/// it is ignored.
		/// </summary>
		public override bool DefaultParse(ref string p) {
			if (p == string.Empty) { return true; }
			if (p[0] == '{') {
				string left = p.Substring(1);
				if (base.DefaultParse(ref left)) {
					int nextmark = left.IndexOf("},");
					if (nextmark >= 0) {
						p = left.Substring(nextmark + 2);
					}
				}
			}
			// Always reports success, since there are no fields whose parsing could fail.
			return true;
		}
	}
}
