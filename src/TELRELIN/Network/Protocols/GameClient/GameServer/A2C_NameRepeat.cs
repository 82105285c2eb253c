/*
 * Carries one flag, bIsRepeat, as a message: PackMembers and UnpackMembers move it through the
 * binary packer after the base members, and Load builds an instance from received bytes.
 * DefaultToString writes a comma-separated text form, and DefaultParse reads it back in the same
 * order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2C_NameRepeat : ProtocolBase
	{
		public bool bIsRepeat;
		public A2C_NameRepeat()
		{
			ID = ProtocolID.A2C_NameRepeat;
		}

		public static A2C_NameRepeat Load(byte[] UnpackData)
		{
			A2C_NameRepeat kRet = new A2C_NameRepeat();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(bIsRepeat);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			bIsRepeat = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The flag is written as "1," or "0,", so a true value with no base text gives "1,".
			p += bIsRepeat ? "1," : "0,";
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
			if(ParseBool(ref p,ref bIsRepeat) == false) return false;
			return true;
		}
	}
}
