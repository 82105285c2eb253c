/*
 * Carries one unsigned map ID, packed as 32 bits after the base members and written in text as
 * lowercase hex, with Load building an instance from received bytes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_AddExplore : ProtocolBase
	{
		public uint ExploreMapID;
		public C2M_AddExplore()
		{
			ID = ProtocolID.C2M_AddExplore;
		}

		public static C2M_AddExplore Load(byte[] UnpackData)
		{
			C2M_AddExplore kRet = new C2M_AddExplore();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(ExploreMapID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ExploreMapID = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// A map ID of 4096 prints as "1000,", the hex form rather than decimal.
			p += ExploreMapID.ToString("x") + ',';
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
			// When ParseUInt reports failure the whole parse returns false; an empty input never
			// reaches this line and returns true.
			if(ParseUInt(ref p,ref ExploreMapID) == false) return false;
			return true;
		}
	}
}
