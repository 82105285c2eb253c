/*
 * Describes one shop row: an id, a name, three prices, a sell count, and an item part and a hero
 * part for what the row gives. Both read paths end in DropEmptyParts, which sets a part whose id
 * is 0 to null. Both write paths go through ItemPart and HeroPart, which supply an empty record in
 * place of a null part. A newly constructed row holds two empty, non-null parts until it is loaded
 * or parsed.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_SHOP_DATA : ProtocolBase
	{
		public long UID;
		public string Name = string.Empty;
		public int NeedMoney;
		public int NeedPoint;
		public int NeedReputation;
		public int SellCount;
		public DB_ITEM_DATA GetItem = new DB_ITEM_DATA();
		public DB_HERO_DATA GetHero = new DB_HERO_DATA();
		// A row sells an item or a hero: the part it does not hold (id 0) is null, and is packed and written as an empty one.
		private DB_ITEM_DATA ItemPart { get { return GetItem ?? new DB_ITEM_DATA(); } }
		/// <summary>
		/// A new empty hero is built on each access and never stored back into GetHero.
		/// </summary>
		private DB_HERO_DATA HeroPart { get { return GetHero ?? new DB_HERO_DATA(); } }
		/// <summary>
		/// This runs after both parts have been read, so code that uses GetItem or GetHero on a
		/// loaded row must check for null. For example, an item row read with heroID 0 keeps
		/// GetItem and ends with GetHero null.
		/// </summary>
		private void DropEmptyParts()
		{
			if(GetItem.ItemID == 0) GetItem = null;
			if(GetHero.heroID == 0) GetHero = null;
		}
		public DB_SHOP_DATA()
		{
			ID = ProtocolID.DB_SHOP_DATA;
		}

		public static DB_SHOP_DATA Load(byte[] UnpackData)
		{
			DB_SHOP_DATA kRet = new DB_SHOP_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UID);
			packer.Pack_string(Name);
			packer.Pack_int32(NeedMoney);
			packer.Pack_int32(NeedPoint);
			packer.Pack_int32(NeedReputation);
			packer.Pack_int32(SellCount);
			// Both parts are written one after the other whatever the row sells, so the reader
			// always finds two embedded records at this position.
			packer.PackProtocolBase(ItemPart, false);
			packer.PackProtocolBase(HeroPart, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UID = Unpacker.Get_int64();
			Name = Unpacker.Get_string();
			NeedMoney = Unpacker.Get_int32();
			NeedPoint = Unpacker.Get_int32();
			NeedReputation = Unpacker.Get_int32();
			SellCount = Unpacker.Get_int32();
			GetItem = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
			GetHero = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			// Clearing comes only after both parts are read, because it tests the ids of both.
			DropEmptyParts();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += UID.ToString("x") + ',';
			p += Name + ',';
			p += NeedMoney.ToString("x") + ',';
			p += NeedPoint.ToString("x") + ',';
			p += NeedReputation.ToString("x") + ',';
			p += SellCount.ToString("x") + ',';
			// Going through ItemPart and HeroPart keeps a null part from being dereferenced and
			// prints it as an empty record.
			p += "{" + ItemPart.ToString() + "},";
			p += "{" + HeroPart.ToString() + "},";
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
			if(ParseLong(ref p,ref UID) == false) return false;
			if(ParseString(ref p,ref Name) == false) return false;
			if(ParseInt(ref p,ref NeedMoney) == false) return false;
			if(ParseInt(ref p,ref NeedPoint) == false) return false;
			if(ParseInt(ref p,ref NeedReputation) == false) return false;
			if(ParseInt(ref p,ref SellCount) == false) return false;
			if(ParseProtocol(ref p, out GetItem) == false) return false;
			if(ParseProtocol(ref p, out GetHero) == false) return false;
			// This step is reached only when every field parsed; an early false return leaves both
			// parts exactly as parsed, zero ids included.
			DropEmptyParts();
			return true;
		}
	}
}
