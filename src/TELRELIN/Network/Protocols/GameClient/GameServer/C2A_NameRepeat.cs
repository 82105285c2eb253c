/*
 * Carries a single name string through the binary packer and a comma-separated text form, with
 * Load as the way to build an instance from received bytes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2A_NameRepeat : ProtocolBase
	{
		public string pName = string.Empty;
		public C2A_NameRepeat()
		{
			ID = ProtocolID.C2A_NameRepeat;
		}

		public static C2A_NameRepeat Load(byte[] UnpackData)
		{
			C2A_NameRepeat kRet = new C2A_NameRepeat();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pName);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pName = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += pName + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty input counts as success and leaves pName as it was, which is empty for a
			// new instance.
			if(p == string.Empty) return true;
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					// Skips past the first "}," after the base text; index+2 steps over both
					// characters.
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseString(ref p,ref pName) == false) return false;
			return true;
		}
	}
}
