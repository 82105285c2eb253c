/*
 * Carries one account string. Both its binary and text forms hold only pAccount after whatever the
 * base writes, and Load builds it from bytes that start with the message ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2C_CreateCharacter : ProtocolBase
	{
		public string pAccount = string.Empty;
		public A2C_CreateCharacter()
		{
			// Pack writes this ID first; Unpack through Load replaces it with the ID read from the
			// bytes.
			ID = ProtocolID.A2C_CreateCharacter;
		}

		public static A2C_CreateCharacter Load(byte[] UnpackData)
		{
			A2C_CreateCharacter kRet = new A2C_CreateCharacter();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pAccount);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pAccount = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += pAccount + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty text counts as success and leaves pAccount as it was.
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
			if(ParseString(ref p,ref pAccount) == false) return false;
			return true;
		}
	}
}
