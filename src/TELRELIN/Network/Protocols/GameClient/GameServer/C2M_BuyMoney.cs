/*
 * Carries one 32-bit BuyID, moved through the binary packer after the base members and through a
 * hex text form, with Load building an instance from bytes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_BuyMoney : ProtocolBase
	{
		public int BuyID;
		public C2M_BuyMoney()
		{
			ID = ProtocolID.C2M_BuyMoney;
		}

		public static C2M_BuyMoney Load(byte[] UnpackData)
		{
			C2M_BuyMoney kRet = new C2M_BuyMoney();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(BuyID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			BuyID = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// BuyID 100 prints as "64,", and negative IDs print as eight hex digits.
			p += BuyID.ToString("x") + ',';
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
			// BuyID is read from the text left after the braced base section, or from the whole
			// text when there is none.
			if(ParseInt(ref p,ref BuyID) == false) return false;
			return true;
		}
	}
}
