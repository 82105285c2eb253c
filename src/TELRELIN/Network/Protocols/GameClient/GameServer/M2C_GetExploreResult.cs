/*
 * Carries a uint, two 64-bit numbers, three arrays of nested hero or item records and an int
 * array, in binary after the base class's fields and in comma-separated text. NewHeros and Heros
 * share the DB_HERO_DATA type, so only their position tells them apart. Every method keeps
 * NewHeros before NewItems and Heros, and swapping lines in one method but not the others would
 * mix them up.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetExploreResult : ProtocolBase
	{
		public uint ExploreMapID;
		public long Reputation;
		public long Money;
		public DB_HERO_DATA[] NewHeros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] NewItems = new DB_ITEM_DATA[0];
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];
		public int[] Awards = new int[0];
		public M2C_GetExploreResult()
		{
			ID = ProtocolID.M2C_GetExploreResult;
		}

		public static M2C_GetExploreResult Load(byte[] UnpackData)
		{
			M2C_GetExploreResult kRet = new M2C_GetExploreResult();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(ExploreMapID);
			// These are 64-bit values, unlike the 32-bit Money and Reputation in M2C_FastGet, so
			// Pack_int64 and Get_int64 must be used on both sides.
			packer.Pack_int64(Reputation);
			packer.Pack_int64(Money);
			packer.PackArray(NewHeros);
			packer.PackArray(NewItems);
			packer.PackArray(Heros);
			packer.PackArray(Awards);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ExploreMapID = Unpacker.Get_uint32();
			Reputation = Unpacker.Get_int64();
			Money = Unpacker.Get_int64();
			NewHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			NewItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			Awards = Unpacker.GetArray_int();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ExploreMapID.ToString("x") + ',';
			// Written in hex, so a Reputation of 1000 becomes "3e8,".
			p += Reputation.ToString("x") + ',';
			p += Money.ToString("x") + ',';
			p += ArrayToString(NewHeros) + ',';
			p += ArrayToString(NewItems) + ',';
			p += ArrayToString(Heros) + ',';
			p += ArrayToString(Awards) + ',';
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
			// Each parse step consumes its field from p in turn. The first one that fails returns
			// false and leaves the later fields untouched.
			if(ParseUInt(ref p,ref ExploreMapID) == false) return false;
			if(ParseLong(ref p,ref Reputation) == false) return false;
			if(ParseLong(ref p,ref Money) == false) return false;
			if(ParseArray(ref p, out NewHeros) == false) return false;
			if(ParseArray(ref p, out NewItems) == false) return false;
			if(ParseArray(ref p, out Heros) == false) return false;
			if(ParseArray(ref p, out Awards) == false) return false;
			return true;
		}
	}
}
