/*
 * Message carrying two signed 64-bit values, HeroID then ItemID. The binary and text paths both
 * keep that order after the base fields, so swapping lines in only one method would cross the two
 * values on the other side.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_HeroUpByItem : ProtocolBase
	{
		public long HeroID;
		public long ItemID;
		public C2M_HeroUpByItem()
		{
			ID = ProtocolID.C2M_HeroUpByItem;
		}

		public static C2M_HeroUpByItem Load(byte[] UnpackData)
		{
			C2M_HeroUpByItem kRet = new C2M_HeroUpByItem();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(HeroID);
			packer.Pack_int64(ItemID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			HeroID = Unpacker.Get_int64();
			ItemID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Example: HeroID 255 and ItemID 16 with an empty base string give "ff,10,".
			p += HeroID.ToString("x") + ',';
			p += ItemID.ToString("x") + ',';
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
			// Each value must parse in the order it was written, and the first failure returns
			// false.
			if(ParseLong(ref p,ref HeroID) == false) return false;
			if(ParseLong(ref p,ref ItemID) == false) return false;
			return true;
		}
	}
}
