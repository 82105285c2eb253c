/*
 * Message carrying two strings, pReciverID then pSenderID, packed and unpacked in that order after
 * the base fields. The text form appends each as-is followed by a comma, and DefaultParse reads
 * them back in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_ReciveEnergy : ProtocolBase
	{
		/// <summary>
		/// Both strings start empty rather than null.
		/// </summary>
		public string pReciverID = string.Empty;
		public string pSenderID = string.Empty;
		public C2M_ReciveEnergy()
		{
			ID = ProtocolID.C2M_ReciveEnergy;
		}

		public static C2M_ReciveEnergy Load(byte[] UnpackData)
		{
			C2M_ReciveEnergy kRet = new C2M_ReciveEnergy();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pReciverID);
			packer.Pack_string(pSenderID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pReciverID = Unpacker.Get_string();
			pSenderID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// With pReciverID "a", pSenderID "b" and an empty base string, the result is "a,b,".
			p += pReciverID + ',';
			p += pSenderID + ',';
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
			// The receiver is parsed before the sender, mirroring the output order.
			if(ParseString(ref p,ref pReciverID) == false) return false;
			if(ParseString(ref p,ref pSenderID) == false) return false;
			return true;
		}
	}
}
