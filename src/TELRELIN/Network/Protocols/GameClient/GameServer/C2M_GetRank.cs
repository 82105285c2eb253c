/*
 * Client-to-server message carrying one unsigned RankType. Load builds an instance and fills it
 * from bytes via Unpack. PackMembers and UnpackMembers write and read the base fields and then
 * RankType in the same order. DefaultToString and DefaultParse give a comma-separated text form
 * that DefaultParse reads back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetRank : ProtocolBase
	{
		public uint RankType;
		public C2M_GetRank()
		{
			ID = ProtocolID.C2M_GetRank;
		}

		public static C2M_GetRank Load(byte[] UnpackData)
		{
			C2M_GetRank kRet = new C2M_GetRank();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(RankType);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			RankType = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Written as hex with no prefix, so RankType 26 gives "1a,".
			p += RankType.ToString("x") + ',';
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
			if(ParseUInt(ref p,ref RankType) == false) return false;
			return true;
		}
	}
}
