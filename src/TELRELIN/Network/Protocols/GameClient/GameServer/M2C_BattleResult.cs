/*
 * Reports the outcome of a battle: the point fought, the team and reward counters, six arrays, and
 * four embedded records for resources, a friend, the point record and limit-point data.
 * PackMembers, UnpackMembers, DefaultToString and DefaultParse share one field order after the
 * base part, so any change must be made in all four at the same position. PointData and
 * VestigesData are not serialized; they look up game data table rows keyed by point, so their
 * results follow whatever point holds at the moment of access.
 */
using System;
using TELRELIN.GameData;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_BattleResult : ProtocolBase
	{
		public uint point;
		public byte NowType;
		public int nTeam;
		public int money;
		public int exp;
		public int FreePoint;
		/// <summary>
		/// Every array starts empty rather than null, so an instance that is never loaded still
		/// holds zero-length lists.
		/// </summary>
		public int[] drop_items = new int[0];
		public long[] drop_heros = new long[0];
		public uint[] uPec = new uint[0];
		public uint[] map = new uint[0];
		public uint[] mapN = new uint[0];
		public uint[] mapH = new uint[0];
		public M2C_Resources resources = new M2C_Resources();
		public M2C_DB_FRIEND_DATA Friend = new M2C_DB_FRIEND_DATA();
		public DB_POINT_RECORD point_record = new DB_POINT_RECORD();
		public DB_LIMITPOINT_DATA LimitPointData = new DB_LIMITPOINT_DATA();
		public M2C_BattleResult()
		{
			ID = ProtocolID.M2C_BattleResult;
		}

		public static M2C_BattleResult Load(byte[] UnpackData)
		{
			M2C_BattleResult kRet = new M2C_BattleResult();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(point);
			packer.Pack_byte(NowType);
			packer.Pack_int32(nTeam);
			packer.Pack_int32(money);
			packer.Pack_int32(exp);
			packer.Pack_int32(FreePoint);
			// Arrays are written in declaration order. drop_items holds ints, drop_heros holds
			// longs and the four remaining lists hold uints; each GetArray_ call in UnpackMembers
			// must use the matching element type.
			packer.PackArray(drop_items);
			packer.PackArray(drop_heros);
			packer.PackArray(uPec);
			packer.PackArray(map);
			packer.PackArray(mapN);
			packer.PackArray(mapH);
			// The four embedded records follow the arrays, and their order must match the
			// GetProtocolBase calls below.
			packer.PackProtocolBase(resources, false);
			packer.PackProtocolBase(Friend, false);
			packer.PackProtocolBase(point_record, false);
			packer.PackProtocolBase(LimitPointData, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			point = Unpacker.Get_uint32();
			NowType = Unpacker.Get_byte();
			nTeam = Unpacker.Get_int32();
			money = Unpacker.Get_int32();
			exp = Unpacker.Get_int32();
			FreePoint = Unpacker.Get_int32();
			drop_items = Unpacker.GetArray_int();
			drop_heros = Unpacker.GetArray_long();
			uPec = Unpacker.GetArray_uint();
			map = Unpacker.GetArray_uint();
			mapN = Unpacker.GetArray_uint();
			mapH = Unpacker.GetArray_uint();
			resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			Friend = Unpacker.GetProtocolBase<M2C_DB_FRIEND_DATA>(false);
			point_record = Unpacker.GetProtocolBase<DB_POINT_RECORD>(false);
			LimitPointData = Unpacker.GetProtocolBase<DB_LIMITPOINT_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += point.ToString("x") + ',';
			p += NowType.ToString("x") + ',';
			p += nTeam.ToString("x") + ',';
			p += money.ToString("x") + ',';
			p += exp.ToString("x") + ',';
			p += FreePoint.ToString("x") + ',';
			// Each array is written by ArrayToString followed by a comma, so it takes one field
			// slot in the text.
			p += ArrayToString(drop_items) + ',';
			p += ArrayToString(drop_heros) + ',';
			p += ArrayToString(uPec) + ',';
			p += ArrayToString(map) + ',';
			p += ArrayToString(mapN) + ',';
			p += ArrayToString(mapH) + ',';
			p += "{" + resources.ToString() + "},";
			p += "{" + Friend.ToString() + "},";
			p += "{" + point_record.ToString() + "},";
			p += "{" + LimitPointData.ToString() + "},";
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
			if(ParseUInt(ref p,ref point) == false) return false;
			if(ParseByte(ref p,ref NowType) == false) return false;
			if(ParseInt(ref p,ref nTeam) == false) return false;
			if(ParseInt(ref p,ref money) == false) return false;
			if(ParseInt(ref p,ref exp) == false) return false;
			if(ParseInt(ref p,ref FreePoint) == false) return false;
			// Each ParseArray call takes its element type from the out argument, so these calls
			// must follow the field order used in DefaultToString.
			if(ParseArray(ref p, out drop_items) == false) return false;
			if(ParseArray(ref p, out drop_heros) == false) return false;
			if(ParseArray(ref p, out uPec) == false) return false;
			if(ParseArray(ref p, out map) == false) return false;
			if(ParseArray(ref p, out mapN) == false) return false;
			if(ParseArray(ref p, out mapH) == false) return false;
			if(ParseProtocol(ref p, out resources) == false) return false;
			if(ParseProtocol(ref p, out Friend) == false) return false;
			if(ParseProtocol(ref p, out point_record) == false) return false;
			// LimitPointData is the last field; reaching this line means every earlier field
			// parsed.
			if(ParseProtocol(ref p, out LimitPointData) == false) return false;
			return true;
		}

		/// <summary>
		/// The table rows of the point fought and its group; they are looked up from point, not sent.
		/// </summary>
		public _POINTDATA_ PointData
		{
			// The lookup runs on every access and nothing is cached.
			get { return _GAMEDATA_<uint, _POINTDATA_>.GetData(point); }
		}

		public _VESTIGESDATA_ VestigesData
		{
			// Two lookups are chained: the point row's uGroup is the key into the vestiges table,
			// so each access first performs the PointData lookup.
			get { return _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(PointData.uGroup); }
		}
	}
}
