/*
 * Carries a 64-bit Money value and an array of 64-bit hero values after the base-class data, in
 * both a binary packet and a comma-separated text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SellHeros : ProtocolBase
	{
		public long Money;
		public long[] heros = new long[0];
		public M2C_SellHeros()
		{
			ID = ProtocolID.M2C_SellHeros;
		}

		public static M2C_SellHeros Load(byte[] UnpackData)
		{
			M2C_SellHeros kRet = new M2C_SellHeros();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(Money);
			packer.PackArray(heros);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Money = Unpacker.Get_int64();
			// GetArray_long is the reader that matches the long[] passed to PackArray in
			// PackMembers.
			heros = Unpacker.GetArray_long();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += Money.ToString("x") + ',';
			// The array follows Money, matching the order in which ParseArray reads into heros
			// below.
			p += ArrayToString(heros) + ',';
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
			// Money is read before heros, so swapping these two lines would break parsing of text
			// produced by DefaultToString.
			if(ParseLong(ref p,ref Money) == false) return false;
			if(ParseArray(ref p, out heros) == false) return false;
			return true;
		}
	}
}
