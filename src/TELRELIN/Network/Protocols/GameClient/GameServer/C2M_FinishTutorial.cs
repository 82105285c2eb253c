/*
 * Carries one string, pInvite, through the binary packer and a comma-separated text form, with
 * Load building an instance from received bytes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_FinishTutorial : ProtocolBase
	{
		public string pInvite = string.Empty;
		public C2M_FinishTutorial()
		{
			ID = ProtocolID.C2M_FinishTutorial;
		}

		public static C2M_FinishTutorial Load(byte[] UnpackData)
		{
			C2M_FinishTutorial kRet = new C2M_FinishTutorial();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pInvite);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pInvite = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The string is written as it stands, so pInvite "abc" with no base text gives "abc,"
			// and an empty pInvite gives ",".
			p += pInvite + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			// Only a leading '{' marks a base section; any other first character means the text
			// holds pInvite alone.
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseString(ref p,ref pInvite) == false) return false;
			return true;
		}
	}
}
