/*
 * Message carrying two string arrays, pJson and pSignature, packed and unpacked in that order
 * after the base fields. The text form appends ArrayToString of each, and DefaultParse reads them
 * back with ParseArray, returning false as soon as one fails.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_InAppBilling : ProtocolBase
	{
		/// <summary>
		/// Both arrays start empty rather than null, and UnpackMembers replaces them with whatever
		/// GetArray_string returns.
		/// </summary>
		public string[] pJson = new string[0];
		public string[] pSignature = new string[0];
		public C2M_InAppBilling()
		{
			ID = ProtocolID.C2M_InAppBilling;
		}

		public static C2M_InAppBilling Load(byte[] UnpackData)
		{
			C2M_InAppBilling kRet = new C2M_InAppBilling();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(pJson);
			packer.PackArray(pSignature);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pJson = Unpacker.GetArray_string();
			pSignature = Unpacker.GetArray_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(pJson) + ',';
			p += ArrayToString(pSignature) + ',';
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
			// ParseArray uses out, so pJson is reassigned by the call whether or not it succeeds.
			if(ParseArray(ref p, out pJson) == false) return false;
			if(ParseArray(ref p, out pSignature) == false) return false;
			return true;
		}
	}
}
