/*
 * Message carrying a 64-bit lGuildID and a string pNewMaster. PackMembers writes them after the
 * base fields in that order, and UnpackMembers reads them in the same order. Text output gives the
 * ID in hex and then the raw string.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_MasterChange : ProtocolBase
	{
		public long lGuildID;
		public string pNewMaster = string.Empty;
		public C2M_MasterChange()
		{
			ID = ProtocolID.C2M_MasterChange;
		}

		public static C2M_MasterChange Load(byte[] UnpackData)
		{
			C2M_MasterChange kRet = new C2M_MasterChange();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(lGuildID);
			packer.Pack_string(pNewMaster);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lGuildID = Unpacker.Get_int64();
			pNewMaster = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// lGuildID 4096 and pNewMaster "abc" give "1000,abc,".
			p += lGuildID.ToString("x") + ',';
			p += pNewMaster + ',';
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
			// Parsing follows the order of DefaultToString and stops with false at the first field
			// that fails.
			if(ParseLong(ref p,ref lGuildID) == false) return false;
			if(ParseString(ref p,ref pNewMaster) == false) return false;
			return true;
		}
	}
}
