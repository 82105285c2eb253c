/*
 * Bundles a resources update, a points update, arrays of item and hero records, and one shop row,
 * in binary and text form. All four member methods use the same order: the two updates, then the
 * two arrays, then the shop row.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_BuyItemShop : ProtocolBase
	{
		public M2C_Resources Resource = new M2C_Resources();
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		/// <summary>
		/// Both arrays start empty rather than null until the message is loaded or parsed.
		/// </summary>
		public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0];
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];
		public DB_SHOP_DATA ShopData = new DB_SHOP_DATA();
		public M2C_BuyItemShop()
		{
			ID = ProtocolID.M2C_BuyItemShop;
		}

		public static M2C_BuyItemShop Load(byte[] UnpackData)
		{
			M2C_BuyItemShop kRet = new M2C_BuyItemShop();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(Resource, false);
			packer.PackProtocolBase(Points, false);
			packer.PackArray(Items);
			packer.PackArray(Heros);
			packer.PackProtocolBase(ShopData, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Resource = Unpacker.GetProtocolBase<M2C_Resources>(false);
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			// After this read, ShopData.GetItem or ShopData.GetHero may be null, because
			// DB_SHOP_DATA clears any part whose id is 0.
			ShopData = Unpacker.GetProtocolBase<DB_SHOP_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += "{" + Resource.ToString() + "},";
			p += "{" + Points.ToString() + "},";
			p += ArrayToString(Items) + ',';
			p += ArrayToString(Heros) + ',';
			// The shop row's text is wrapped in braces and followed by a comma, like the two
			// update records before it.
			p += "{" + ShopData.ToString() + "},";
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
			if(ParseProtocol(ref p, out Resource) == false) return false;
			if(ParseProtocol(ref p, out Points) == false) return false;
			if(ParseArray(ref p, out Items) == false) return false;
			if(ParseArray(ref p, out Heros) == false) return false;
			// ShopData is passed with out, so it is reassigned even when parsing fails;
			// DB_SHOP_DATA clears empty parts only when all of its own fields parse.
			if(ParseProtocol(ref p, out ShopData) == false) return false;
			return true;
		}
	}
}
