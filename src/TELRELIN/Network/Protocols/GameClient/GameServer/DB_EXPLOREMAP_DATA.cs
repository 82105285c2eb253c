/*
 * Tracks one exploration: its ID, an end time in ticks, the heroes sent as 64-bit values and a
 * list of DB_TREASURE_DATA records. Arrays are packed with PackArray and read back with the
 * matching GetArray call, and IsExploreEnd compares EndTime against a time passed in by the
 * caller.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_EXPLOREMAP_DATA : ProtocolBase
	{
		public uint ExploreID;
		public long EndTime;
		/// <summary>
		/// Both arrays start as empty arrays rather than null.
		/// </summary>
		public long[] ExploreHeros = new long[0];
		public DB_TREASURE_DATA[] Treasures = new DB_TREASURE_DATA[0];
		public DB_EXPLOREMAP_DATA()
		{
			ID = ProtocolID.DB_EXPLOREMAP_DATA;
		}

		public static DB_EXPLOREMAP_DATA Load(byte[] UnpackData)
		{
			DB_EXPLOREMAP_DATA kRet = new DB_EXPLOREMAP_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(ExploreID);
			packer.Pack_int64(EndTime);
			packer.PackArray(ExploreHeros);
			packer.PackArray(Treasures);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ExploreID = Unpacker.Get_uint32();
			EndTime = Unpacker.Get_int64();
			ExploreHeros = Unpacker.GetArray_long();
			// Each treasure is rebuilt as a DB_TREASURE_DATA through the generic reader, so the
			// element type must match what PackArray wrote.
			Treasures = Unpacker.GetArray_ProtocolBase<DB_TREASURE_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ExploreID.ToString("x") + ',';
			p += EndTime.ToString("x") + ',';
			p += ArrayToString(ExploreHeros) + ',';
			p += ArrayToString(Treasures) + ',';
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
			if(ParseUInt(ref p,ref ExploreID) == false) return false;
			if(ParseLong(ref p,ref EndTime) == false) return false;
			if(ParseArray(ref p, out ExploreHeros) == false) return false;
			if(ParseArray(ref p, out Treasures) == false) return false;
			return true;
		}

		public bool IsExploreEnd(DateTime Now)
		{
			// EndTime is compared as raw ticks, so it must hold DateTime.Ticks values; an EndTime
			// of 0 makes this true for any Now.
			return Now.Ticks >= EndTime;
		}
	}
}
