/*
 * Carries the MKID string and a bool IsBind, in that order in both the binary and text forms.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_MKCheck : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		public string MKID = string.Empty;
		public bool IsBind;
		public M2C_MKCheck()
		{
			ID = ProtocolID.M2C_MKCheck;
		}

		public static M2C_MKCheck Load(byte[] UnpackData)
		{
			M2C_MKCheck kRet = new M2C_MKCheck();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(MKID);
			packer.Pack_boolean(IsBind);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			MKID = Unpacker.Get_string();
			IsBind = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// MKID is written as its raw text followed by a comma, not as hex, so an MKID of "ab"
			// gives "ab,".
			p += MKID + ',';
			// IsBind prints as "1," when true and "0," when false.
			p += IsBind ? "1," : "0,";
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
			// The string is parsed before the flag, and the first failure returns false.
			if(ParseString(ref p,ref MKID) == false) return false;
			if(ParseBool(ref p,ref IsBind) == false) return false;
			return true;
		}
	}
}
