/*
 * Carries one nested explore map record, two 64-bit numbers, new hero and item arrays and a single
 * int, in binary after the base class's fields and in comma-separated text. The nested record
 * comes first in every method. It is packed with PackProtocolBase and read with GetProtocolBase,
 * both with false, and appears in text as its own ToString in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetExploreTreasure : ProtocolBase
	{
		/// <summary>
		/// Starts as a new object so DefaultToString can print it before any unpacking.
		/// </summary>
		public DB_EXPLOREMAP_DATA ExploreMap = new DB_EXPLOREMAP_DATA();
		public long Reputation;
		public long Money;
		public DB_HERO_DATA[] NewHeros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] NewItems = new DB_ITEM_DATA[0];
		public int Award;
		public M2C_GetExploreTreasure()
		{
			ID = ProtocolID.M2C_GetExploreTreasure;
		}

		public static M2C_GetExploreTreasure Load(byte[] UnpackData)
		{
			M2C_GetExploreTreasure kRet = new M2C_GetExploreTreasure();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(ExploreMap, false);
			packer.Pack_int64(Reputation);
			packer.Pack_int64(Money);
			packer.PackArray(NewHeros);
			packer.PackArray(NewItems);
			// Award is a single int here, packed last, where M2C_GetExploreResult carries an int
			// array instead.
			packer.Pack_int32(Award);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ExploreMap = Unpacker.GetProtocolBase<DB_EXPLOREMAP_DATA>(false);
			Reputation = Unpacker.Get_int64();
			Money = Unpacker.Get_int64();
			NewHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			NewItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Award = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += "{" + ExploreMap.ToString() + "},";
			p += Reputation.ToString("x") + ',';
			p += Money.ToString("x") + ',';
			p += ArrayToString(NewHeros) + ',';
			p += ArrayToString(NewItems) + ',';
			// Written in hex, so an Award of -1 becomes "ffffffff,".
			p += Award.ToString("x") + ',';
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
			// ParseProtocol assigns ExploreMap through out, so the initial object is replaced.
			if(ParseProtocol(ref p, out ExploreMap) == false) return false;
			if(ParseLong(ref p,ref Reputation) == false) return false;
			if(ParseLong(ref p,ref Money) == false) return false;
			if(ParseArray(ref p, out NewHeros) == false) return false;
			if(ParseArray(ref p, out NewItems) == false) return false;
			if(ParseInt(ref p,ref Award) == false) return false;
			return true;
		}
	}
}
