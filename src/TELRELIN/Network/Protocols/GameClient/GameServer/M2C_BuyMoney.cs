/*
 * Carries a 64-bit money amount and an embedded points update, in binary and text form. Money is
 * handled first and the embedded record second in all four member methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_BuyMoney : ProtocolBase
	{
		/// <summary>
		/// Money is a long; the text form shows it in hex, so 1000 appears as "3e8".
		/// </summary>
		public long Money;
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		public M2C_BuyMoney()
		{
			ID = ProtocolID.M2C_BuyMoney;
		}

		public static M2C_BuyMoney Load(byte[] UnpackData)
		{
			M2C_BuyMoney kRet = new M2C_BuyMoney();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(Money);
			// The points record is embedded directly after the 8-byte money value.
			packer.PackProtocolBase(Points, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Money = Unpacker.Get_int64();
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += Money.ToString("x") + ',';
			p += "{" + Points.ToString() + "},";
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
			if(ParseLong(ref p,ref Money) == false) return false;
			// Points is passed with out, so it is reassigned even when this call returns false.
			if(ParseProtocol(ref p, out Points) == false) return false;
			return true;
		}
	}
}
