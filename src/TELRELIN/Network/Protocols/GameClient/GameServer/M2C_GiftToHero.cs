/*
 * Carries a 64-bit gift id, a 32-bit unsigned hero number and a 16-bit newfeeling, packed, printed
 * and parsed in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GiftToHero : ProtocolBase
	{
		public long gift;
		public uint hero;
		public short newfeeling;
		public M2C_GiftToHero()
		{
			ID = ProtocolID.M2C_GiftToHero;
		}

		public static M2C_GiftToHero Load(byte[] UnpackData)
		{
			M2C_GiftToHero kRet = new M2C_GiftToHero();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(gift);
			packer.Pack_uint32(hero);
			// newfeeling is 16 bits in the binary form, so UnpackMembers reads it back with
			// Get_int16 rather than a wider getter.
			packer.Pack_int16(newfeeling);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			gift = Unpacker.Get_int64();
			hero = Unpacker.Get_uint32();
			newfeeling = Unpacker.Get_int16();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += gift.ToString("x") + ',';
			p += hero.ToString("x") + ',';
			// A short prints at its own width, so a newfeeling of -1 becomes "ffff," and 20
			// becomes "14,".
			p += newfeeling.ToString("x") + ',';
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
			// The three values parse in print order, and the first failure returns false.
			if(ParseLong(ref p,ref gift) == false) return false;
			if(ParseUInt(ref p,ref hero) == false) return false;
			if(ParseShort(ref p,ref newfeeling) == false) return false;
			return true;
		}
	}
}
