/*
 * Message with a single string, MKID, packed via Pack_string after the base fields and read back
 * via Get_string. Its text form is the string followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_MKCheck : ProtocolBase
	{
		/// <summary>
		/// Initialised to an empty string so that packing or printing a new instance does not meet
		/// null.
		/// </summary>
		public string MKID = string.Empty;
		public C2M_MKCheck()
		{
			ID = ProtocolID.C2M_MKCheck;
		}

		public static C2M_MKCheck Load(byte[] UnpackData)
		{
			C2M_MKCheck kRet = new C2M_MKCheck();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(MKID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			MKID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The value is appended as-is, and ParseString reads it back on the parse side.
			p += MKID + ',';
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
			if(ParseString(ref p,ref MKID) == false) return false;
			return true;
		}
	}
}
