/*
 * Defines a message with no fields of its own. Every pack, unpack, print and parse method only
 * forwards to the base members, so what sets it apart is the ProtocolID set in its constructor.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_AwardRecord : ProtocolBase
	{
		public C2M_AwardRecord()
		{
			ID = ProtocolID.C2M_AwardRecord;
		}

		public static C2M_AwardRecord Load(byte[] UnpackData)
		{
			C2M_AwardRecord kRet = new C2M_AwardRecord();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			// With no base text the result is the empty string; otherwise it is the base text
			// wrapped as "{...},".
			if(p != string.Empty) p = '{' + p + "},";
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
			return true;
		}
	}
}
