/*
 * Carries an array of DB_SHOP_DATA records and a 64-bit NextTime, kept in that order in both the
 * binary and text forms. Load builds a fresh instance and fills it through the inherited Unpack.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetItemShop : ProtocolBase
	{
		public DB_SHOP_DATA[] ItemShops = new DB_SHOP_DATA[0];
		public long NextTime;
		public M2C_GetItemShop()
		{
			ID = ProtocolID.M2C_GetItemShop;
		}

		public static M2C_GetItemShop Load(byte[] UnpackData)
		{
			M2C_GetItemShop kRet = new M2C_GetItemShop();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The array goes before NextTime, and UnpackMembers reads them in this same order, so
			// swapping either side misaligns the bytes.
			packer.PackArray(ItemShops);
			packer.Pack_int64(NextTime);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ItemShops = Unpacker.GetArray_ProtocolBase<DB_SHOP_DATA>();
			NextTime = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(ItemShops) + ',';
			// NextTime is written in lowercase hex, so a value of 255 becomes "ff,".
			p += NextTime.ToString("x") + ',';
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
			// The array must parse before NextTime is tried, and the first failure returns false.
			if(ParseArray(ref p, out ItemShops) == false) return false;
			if(ParseLong(ref p,ref NextTime) == false) return false;
			return true;
		}
	}
}
