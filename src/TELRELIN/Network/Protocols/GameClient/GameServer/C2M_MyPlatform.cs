/*
 * Message with one signed 32-bit nPlatformType, packed as int32 after the base fields and read
 * back in the same position. The text form writes it in hex followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_MyPlatform : ProtocolBase
	{
		public int nPlatformType;
		public C2M_MyPlatform()
		{
			ID = ProtocolID.C2M_MyPlatform;
		}

		public static C2M_MyPlatform Load(byte[] UnpackData)
		{
			C2M_MyPlatform kRet = new C2M_MyPlatform();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(nPlatformType);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			nPlatformType = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Negative values print in two's complement, so -1 becomes "ffffffff,".
			p += nPlatformType.ToString("x") + ',';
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
			// ParseInt restores the value, and false here fails the whole parse.
			if(ParseInt(ref p,ref nPlatformType) == false) return false;
			return true;
		}
	}
}
