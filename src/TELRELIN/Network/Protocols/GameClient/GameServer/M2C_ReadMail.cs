/*
 * Carries a single 64-bit UniqID after the base-class data, packed to binary and written to or
 * parsed from comma-separated hex text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ReadMail : ProtocolBase
	{
		public long UniqID;
		public M2C_ReadMail()
		{
			ID = ProtocolID.M2C_ReadMail;
		}

		public static M2C_ReadMail Load(byte[] UnpackData)
		{
			M2C_ReadMail kRet = new M2C_ReadMail();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// UnpackMembers reads this back with Get_int64, so the width used here and there must
			// stay the same.
			packer.Pack_int64(UniqID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Negative values print as two's-complement hex, so -1 becomes "ffffffffffffffff,".
			p += UniqID.ToString("x") + ',';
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
			if(ParseLong(ref p,ref UniqID) == false) return false;
			return true;
		}
	}
}
