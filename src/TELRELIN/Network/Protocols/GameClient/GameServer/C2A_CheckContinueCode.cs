/*
 * Holds an account string and a continue-code string and moves them between binary and text forms.
 * UnpackMembers must read Account then ContinueID in the order PackMembers writes them, and
 * DefaultParse reads the text back in the order DefaultToString writes it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2A_CheckContinueCode : ProtocolBase
	{
		/// <summary>
		/// Both strings start empty rather than null, so a freshly built instance can be packed or
		/// printed at once.
		/// </summary>
		public string Account = string.Empty;
		public string ContinueID = string.Empty;
		public C2A_CheckContinueCode()
		{
			ID = ProtocolID.C2A_CheckContinueCode;
		}

		public static C2A_CheckContinueCode Load(byte[] UnpackData)
		{
			C2A_CheckContinueCode kRet = new C2A_CheckContinueCode();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(Account);
			packer.Pack_string(ContinueID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Account = Unpacker.Get_string();
			ContinueID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Strings are appended as they stand with no escaping, so Account "abc" and ContinueID
			// "7" give "abc,7,".
			p += Account + ',';
			p += ContinueID + ',';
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
			if(ParseString(ref p,ref Account) == false) return false;
			if(ParseString(ref p,ref ContinueID) == false) return false;
			return true;
		}
	}
}
