/*
 * Reports a sale with a 64-bit item value, a 32-bit count and a 64-bit money value after the
 * base-class data, in both a binary packet and a hex comma-separated text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SellItem : ProtocolBase
	{
		public long item;
		public int num;
		public long money;
		public M2C_SellItem()
		{
			ID = ProtocolID.M2C_SellItem;
		}

		public static M2C_SellItem Load(byte[] UnpackData)
		{
			M2C_SellItem kRet = new M2C_SellItem();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(item);
			// num alone is 32-bit, so it uses Pack_int32 here and Get_int32 on read, sitting
			// between the two int64 fields.
			packer.Pack_int32(num);
			packer.Pack_int64(money);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			item = Unpacker.Get_int64();
			num = Unpacker.Get_int32();
			money = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += item.ToString("x") + ',';
			// num prints as 32-bit hex, so 16 becomes "10," and -1 becomes "ffffffff," with eight
			// digits rather than the sixteen a long would give.
			p += num.ToString("x") + ',';
			p += money.ToString("x") + ',';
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
			if(ParseLong(ref p,ref item) == false) return false;
			// ParseInt matches num's int type, while the fields on either side use ParseLong.
			if(ParseInt(ref p,ref num) == false) return false;
			if(ParseLong(ref p,ref money) == false) return false;
			return true;
		}
	}
}
