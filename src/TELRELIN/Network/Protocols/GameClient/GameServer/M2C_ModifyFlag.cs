/*
 * Carries one 32-bit unsigned flag after the base state, in the binary and text forms alike.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ModifyFlag : ProtocolBase
	{
		public uint flag;
		public M2C_ModifyFlag()
		{
			ID = ProtocolID.M2C_ModifyFlag;
		}

		public static M2C_ModifyFlag Load(byte[] UnpackData)
		{
			M2C_ModifyFlag kRet = new M2C_ModifyFlag();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Packed as 32-bit unsigned and read back with Get_uint32 in UnpackMembers.
			packer.Pack_uint32(flag);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			flag = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The flag prints in lowercase hex, so a flag of 255 prints as "ff,".
			p += flag.ToString("x") + ',';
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
			// If ParseUInt fails, false is returned.
			if(ParseUInt(ref p,ref flag) == false) return false;
			return true;
		}
	}
}
