/*
 * Message with two unsigned 32-bit values, add and del, packed as uint32 after the base fields in
 * that order and unpacked the same way. The text form gives each in hex with a trailing comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_ModifyFlag : ProtocolBase
	{
		public uint add;
		public uint del;
		public C2M_ModifyFlag()
		{
			ID = ProtocolID.C2M_ModifyFlag;
		}

		public static C2M_ModifyFlag Load(byte[] UnpackData)
		{
			C2M_ModifyFlag kRet = new C2M_ModifyFlag();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(add);
			packer.Pack_uint32(del);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			add = Unpacker.Get_uint32();
			del = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// add 1 and del 8 with an empty base string give "1,8,"; del 255 would show as "ff,".
			p += add.ToString("x") + ',';
			p += del.ToString("x") + ',';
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
			// add is parsed before del, and a failure on either returns false.
			if(ParseUInt(ref p,ref add) == false) return false;
			if(ParseUInt(ref p,ref del) == false) return false;
			return true;
		}
	}
}
