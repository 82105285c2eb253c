/*
 * Message pairing a signed 64-bit gift value with an unsigned 32-bit hero value. Both the binary
 * and text forms put gift first and hero second, after the base fields, and DefaultParse stops
 * with false at the first field that fails.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GiftToHero : ProtocolBase
	{
		public long gift;
		public uint hero;
		public C2M_GiftToHero()
		{
			ID = ProtocolID.C2M_GiftToHero;
		}

		public static C2M_GiftToHero Load(byte[] UnpackData)
		{
			C2M_GiftToHero kRet = new C2M_GiftToHero();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(gift);
			packer.Pack_uint32(hero);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			gift = Unpacker.Get_int64();
			hero = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Hex of a long uses two's complement for negatives, so gift -1 prints as
			// "ffffffffffffffff,".
			p += gift.ToString("x") + ',';
			p += hero.ToString("x") + ',';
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
			if(ParseLong(ref p,ref gift) == false) return false;
			if(ParseUInt(ref p,ref hero) == false) return false;
			return true;
		}
	}
}
