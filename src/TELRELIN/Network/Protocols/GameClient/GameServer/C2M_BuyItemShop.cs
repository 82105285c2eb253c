/*
 * Carries one 64-bit shop item UID, packed as int64 after the base members and shown in text as
 * lowercase hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_BuyItemShop : ProtocolBase
	{
		public long ItemShopUID;
		public C2M_BuyItemShop()
		{
			ID = ProtocolID.C2M_BuyItemShop;
		}

		public static C2M_BuyItemShop Load(byte[] UnpackData)
		{
			C2M_BuyItemShop kRet = new C2M_BuyItemShop();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(ItemShopUID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ItemShopUID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// A UID of 255 prints as "ff,", and a negative UID prints all 64 bits in two's
			// complement as sixteen hex digits.
			p += ItemShopUID.ToString("x") + ',';
			return p;
		}

		/// <summary>
		/// Reads the base section, if present, then the UID; an empty string returns true with
		/// ItemShopUID unchanged.
		/// </summary>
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
			if(ParseLong(ref p,ref ItemShopUID) == false) return false;
			return true;
		}
	}
}
