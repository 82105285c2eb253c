/*
 * Carries an array of strings named pToken. It is packed with PackArray, read back with
 * GetArray_string, and printed and parsed as one array member after the base text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_InAppBilling : ProtocolBase
	{
		/// <summary>
		/// Empty by default; UnpackMembers and DefaultParse replace it as a whole rather than
		/// adding to it.
		/// </summary>
		public string[] pToken = new string[0];
		public M2C_InAppBilling()
		{
			ID = ProtocolID.M2C_InAppBilling;
		}

		public static M2C_InAppBilling Load(byte[] UnpackData)
		{
			M2C_InAppBilling kRet = new M2C_InAppBilling();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(pToken);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pToken = Unpacker.GetArray_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(pToken) + ',';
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
			// A failed array parse returns false; otherwise the message parse succeeds.
			if(ParseArray(ref p, out pToken) == false) return false;
			return true;
		}
	}
}
