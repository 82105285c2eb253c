/*
 * Holds one large player record: point totals, limits, profile strings, invite and energy
 * counters, a resource record, three map arrays, world-boss and PVP records, and lists of friends,
 * friend checks, activity logs, hero book entries, mail, explored maps and limit data. PackMembers
 * and UnpackMembers walk the same 38 fields in one fixed order after the base-class data, and
 * DefaultToString and DefaultParse use that same order for the comma-separated text form. Nested
 * records become brace-wrapped text and arrays go through ArrayToString, so every field keeps a
 * fixed position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SelfData : ProtocolBase
	{
		public long login_id;
		public string pName = string.Empty;
		public long lPoints;
		public long lFreePoints;
		public long lTotalPoints;
		public long lTotalFreePoints;
		/// <summary>
		/// cType and cServant are single bytes, printed in hex and parsed with ParseByte.
		/// </summary>
		public byte cType;
		public uint uFlag;
		public byte cServant;
		public int HeroLimit;
		public int ItemLimit;
		public int FriendLimitEx;
		/// <summary>
		/// Arrays of ints and uints go through the typed GetArray_int and GetArray_uint readers, so
		/// changing an element type means changing both the pack and the unpack side.
		/// </summary>
		public int[] DailyActivity = new int[0];
		public long MomoHead;
		public string pMessage = string.Empty;
		public long lgovernment;
		public string pInviteId = string.Empty;
		public long lFriendNumber;
		public long lLeader;
		public uint InviteNumber;
		public bool IsInvite;
		public uint uBuyEnergyTimes;
		/// <summary>
		/// Kept as a raw long, unlike lBirth_Date, so it is packed and printed as a 64-bit number
		/// and not through the datetime encoding or date pattern.
		/// </summary>
		public long lBuyEnergyTimesDate;
		public long lCostOnPoint;
		/// <summary>
		/// Despite the l prefix this is a DateTime, handled by Pack_datetime and Get_datetime and
		/// printed with a seconds-precision pattern.
		/// </summary>
		public DateTime lBirth_Date;
		/// <summary>
		/// Nested records start as new instances so DefaultToString can call ToString on them
		/// before any unpack, and unpacking replaces them.
		/// </summary>
		public M2C_Resources ResourcesData = new M2C_Resources();
		/// <summary>
		/// Three separate uint arrays packed one after another, so their relative order must be
		/// kept or their contents swap on read.
		/// </summary>
		public uint[] Map = new uint[0];
		public uint[] MapN = new uint[0];
		public uint[] MapH = new uint[0];
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
		public DB_PVP_DATA PVPData = new DB_PVP_DATA();
		public M2C_DB_FRIEND_DATA[] FriendList = new M2C_DB_FRIEND_DATA[0];
		public M2C_DB_CHECKFRIEND_DATA[] CheckCFriendList = new M2C_DB_CHECKFRIEND_DATA[0];
		public M2C_ACTIVITYLOG_DATA[] ActivityLogData = new M2C_ACTIVITYLOG_DATA[0];
		public DB_HEROBOOK_DATA[] HeroBook = new DB_HEROBOOK_DATA[0];
		public M2C_DB_MAIL_DATA[] MailData = new M2C_DB_MAIL_DATA[0];
		public DB_EXPLOREMAP_DATA[] ExploreMaps = new DB_EXPLOREMAP_DATA[0];
		public DB_LIMITPOINT_DATA[] LimitDataList = new DB_LIMITPOINT_DATA[0];
		public M2C_SelfData()
		{
			ID = ProtocolID.M2C_SelfData;
		}

		public static M2C_SelfData Load(byte[] UnpackData)
		{
			M2C_SelfData kRet = new M2C_SelfData();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The 38 writes below are the wire layout. UnpackMembers must read the same types in
			// the same order, and a new field has to go in at the same position in all four
			// methods.
			packer.Pack_int64(login_id);
			packer.Pack_string(pName);
			packer.Pack_int64(lPoints);
			packer.Pack_int64(lFreePoints);
			packer.Pack_int64(lTotalPoints);
			packer.Pack_int64(lTotalFreePoints);
			packer.Pack_byte(cType);
			packer.Pack_uint32(uFlag);
			packer.Pack_byte(cServant);
			packer.Pack_int32(HeroLimit);
			packer.Pack_int32(ItemLimit);
			packer.Pack_int32(FriendLimitEx);
			packer.PackArray(DailyActivity);
			packer.Pack_int64(MomoHead);
			packer.Pack_string(pMessage);
			packer.Pack_int64(lgovernment);
			packer.Pack_string(pInviteId);
			packer.Pack_int64(lFriendNumber);
			packer.Pack_int64(lLeader);
			packer.Pack_uint32(InviteNumber);
			packer.Pack_boolean(IsInvite);
			packer.Pack_uint32(uBuyEnergyTimes);
			packer.Pack_int64(lBuyEnergyTimesDate);
			packer.Pack_int64(lCostOnPoint);
			// DateTime values, nested records and arrays each use their own packer call, and the
			// false passed to PackProtocolBase is matched by GetProtocolBase in UnpackMembers.
			packer.Pack_datetime(lBirth_Date);
			packer.PackProtocolBase(ResourcesData, false);
			packer.PackArray(Map);
			packer.PackArray(MapN);
			packer.PackArray(MapH);
			packer.PackProtocolBase(WorldBoss, false);
			packer.PackProtocolBase(PVPData, false);
			packer.PackArray(FriendList);
			packer.PackArray(CheckCFriendList);
			packer.PackArray(ActivityLogData);
			packer.PackArray(HeroBook);
			packer.PackArray(MailData);
			packer.PackArray(ExploreMaps);
			packer.PackArray(LimitDataList);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			pName = Unpacker.Get_string();
			lPoints = Unpacker.Get_int64();
			lFreePoints = Unpacker.Get_int64();
			lTotalPoints = Unpacker.Get_int64();
			lTotalFreePoints = Unpacker.Get_int64();
			cType = Unpacker.Get_byte();
			uFlag = Unpacker.Get_uint32();
			cServant = Unpacker.Get_byte();
			HeroLimit = Unpacker.Get_int32();
			ItemLimit = Unpacker.Get_int32();
			FriendLimitEx = Unpacker.Get_int32();
			// The order here mirrors PackMembers one to one, so reading a field with a different
			// width would shift every value after it.
			DailyActivity = Unpacker.GetArray_int();
			MomoHead = Unpacker.Get_int64();
			pMessage = Unpacker.Get_string();
			lgovernment = Unpacker.Get_int64();
			pInviteId = Unpacker.Get_string();
			lFriendNumber = Unpacker.Get_int64();
			lLeader = Unpacker.Get_int64();
			InviteNumber = Unpacker.Get_uint32();
			IsInvite = Unpacker.Get_boolean();
			uBuyEnergyTimes = Unpacker.Get_uint32();
			lBuyEnergyTimesDate = Unpacker.Get_int64();
			lCostOnPoint = Unpacker.Get_int64();
			lBirth_Date = Unpacker.Get_datetime();
			ResourcesData = Unpacker.GetProtocolBase<M2C_Resources>(false);
			Map = Unpacker.GetArray_uint();
			MapN = Unpacker.GetArray_uint();
			MapH = Unpacker.GetArray_uint();
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
			PVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
			FriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			CheckCFriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_CHECKFRIEND_DATA>();
			ActivityLogData = Unpacker.GetArray_ProtocolBase<M2C_ACTIVITYLOG_DATA>();
			HeroBook = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
			MailData = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
			ExploreMaps = Unpacker.GetArray_ProtocolBase<DB_EXPLOREMAP_DATA>();
			LimitDataList = Unpacker.GetArray_ProtocolBase<DB_LIMITPOINT_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += login_id.ToString("x") + ',';
			// Strings are appended unchanged, with no quoting, between the hex numbers, so a pName
			// of "abc" adds "abc,".
			p += pName + ',';
			p += lPoints.ToString("x") + ',';
			p += lFreePoints.ToString("x") + ',';
			p += lTotalPoints.ToString("x") + ',';
			p += lTotalFreePoints.ToString("x") + ',';
			p += cType.ToString("x") + ',';
			p += uFlag.ToString("x") + ',';
			p += cServant.ToString("x") + ',';
			// Signed ints print as 32-bit hex, so a HeroLimit of 100 becomes "64," and -1 becomes
			// "ffffffff,".
			p += HeroLimit.ToString("x") + ',';
			p += ItemLimit.ToString("x") + ',';
			p += FriendLimitEx.ToString("x") + ',';
			p += ArrayToString(DailyActivity) + ',';
			p += MomoHead.ToString("x") + ',';
			p += pMessage + ',';
			p += lgovernment.ToString("x") + ',';
			p += pInviteId + ',';
			p += lFriendNumber.ToString("x") + ',';
			p += lLeader.ToString("x") + ',';
			p += InviteNumber.ToString("x") + ',';
			// The bool is written as "1," or "0,".
			p += IsInvite ? "1," : "0,";
			p += uBuyEnergyTimes.ToString("x") + ',';
			p += lBuyEnergyTimesDate.ToString("x") + ',';
			p += lCostOnPoint.ToString("x") + ',';
			p += lBirth_Date.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			// Nested records are wrapped as "{...}," around their own ToString output, so each
			// one's inner fields sit inside its braces.
			p += "{" + ResourcesData.ToString() + "},";
			p += ArrayToString(Map) + ',';
			p += ArrayToString(MapN) + ',';
			p += ArrayToString(MapH) + ',';
			p += "{" + WorldBoss.ToString() + "},";
			p += "{" + PVPData.ToString() + "},";
			p += ArrayToString(FriendList) + ',';
			p += ArrayToString(CheckCFriendList) + ',';
			p += ArrayToString(ActivityLogData) + ',';
			p += ArrayToString(HeroBook) + ',';
			p += ArrayToString(MailData) + ',';
			p += ArrayToString(ExploreMaps) + ',';
			p += ArrayToString(LimitDataList) + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string parses as success, with every field left as it was.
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
			// Fields are read back in the order DefaultToString writes them. The first failing
			// step returns false, leaving earlier fields updated and later ones unchanged.
			if(ParseLong(ref p,ref login_id) == false) return false;
			if(ParseString(ref p,ref pName) == false) return false;
			if(ParseLong(ref p,ref lPoints) == false) return false;
			if(ParseLong(ref p,ref lFreePoints) == false) return false;
			if(ParseLong(ref p,ref lTotalPoints) == false) return false;
			if(ParseLong(ref p,ref lTotalFreePoints) == false) return false;
			if(ParseByte(ref p,ref cType) == false) return false;
			if(ParseUInt(ref p,ref uFlag) == false) return false;
			if(ParseByte(ref p,ref cServant) == false) return false;
			if(ParseInt(ref p,ref HeroLimit) == false) return false;
			if(ParseInt(ref p,ref ItemLimit) == false) return false;
			if(ParseInt(ref p,ref FriendLimitEx) == false) return false;
			if(ParseArray(ref p, out DailyActivity) == false) return false;
			if(ParseLong(ref p,ref MomoHead) == false) return false;
			if(ParseString(ref p,ref pMessage) == false) return false;
			if(ParseLong(ref p,ref lgovernment) == false) return false;
			if(ParseString(ref p,ref pInviteId) == false) return false;
			if(ParseLong(ref p,ref lFriendNumber) == false) return false;
			if(ParseLong(ref p,ref lLeader) == false) return false;
			if(ParseUInt(ref p,ref InviteNumber) == false) return false;
			if(ParseBool(ref p,ref IsInvite) == false) return false;
			if(ParseUInt(ref p,ref uBuyEnergyTimes) == false) return false;
			if(ParseLong(ref p,ref lBuyEnergyTimesDate) == false) return false;
			if(ParseLong(ref p,ref lCostOnPoint) == false) return false;
			if(ParseTime(ref p,ref lBirth_Date) == false) return false;
			// ParseProtocol and ParseArray take out parameters, so the nested records and arrays
			// are reassigned by these calls rather than filled in place.
			if(ParseProtocol(ref p, out ResourcesData) == false) return false;
			if(ParseArray(ref p, out Map) == false) return false;
			if(ParseArray(ref p, out MapN) == false) return false;
			if(ParseArray(ref p, out MapH) == false) return false;
			if(ParseProtocol(ref p, out WorldBoss) == false) return false;
			if(ParseProtocol(ref p, out PVPData) == false) return false;
			if(ParseArray(ref p, out FriendList) == false) return false;
			if(ParseArray(ref p, out CheckCFriendList) == false) return false;
			if(ParseArray(ref p, out ActivityLogData) == false) return false;
			if(ParseArray(ref p, out HeroBook) == false) return false;
			if(ParseArray(ref p, out MailData) == false) return false;
			if(ParseArray(ref p, out ExploreMaps) == false) return false;
			if(ParseArray(ref p, out LimitDataList) == false) return false;
			return true;
		}
	}
}
