/*
 * Carries a 32-bit map ID and a 64-bit time value. PackMembers writes the uint32 before the int64,
 * and UnpackMembers takes them in that same order, so the two methods must change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetExploreTreasure : ProtocolBase
	{
		public uint ExploreMapID;
		/// <summary>
		/// Printed in hex like the other numbers, so a value of 255 becomes "ff".
		/// </summary>
		public long TreasureGetTime;
		public C2M_GetExploreTreasure()
		{
			ID = ProtocolID.C2M_GetExploreTreasure;
		}

		public static C2M_GetExploreTreasure Load(byte[] UnpackData)
		{
			C2M_GetExploreTreasure kRet = new C2M_GetExploreTreasure();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(ExploreMapID);
			packer.Pack_int64(TreasureGetTime);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ExploreMapID = Unpacker.Get_uint32();
			TreasureGetTime = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Map 1 and time 16 with no base text give "1,10,".
			p += ExploreMapID.ToString("x") + ',';
			p += TreasureGetTime.ToString("x") + ',';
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
			// The map ID is parsed first, matching DefaultToString; if it fails, TreasureGetTime
			// is not touched.
			if(ParseUInt(ref p,ref ExploreMapID) == false) return false;
			if(ParseLong(ref p,ref TreasureGetTime) == false) return false;
			return true;
		}
	}
}
