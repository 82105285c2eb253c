/*
 * Carries a rank type number and an array of DB_RANK_DATA records, kept in the same order in the
 * binary and text forms.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetRank : ProtocolBase
	{
		public uint RankType;
		public DB_RANK_DATA[] Ranks = new DB_RANK_DATA[0];
		public M2C_GetRank()
		{
			ID = ProtocolID.M2C_GetRank;
		}

		public static M2C_GetRank Load(byte[] UnpackData)
		{
			M2C_GetRank kRet = new M2C_GetRank();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// RankType is a 32-bit unsigned value written ahead of the array, and UnpackMembers
			// reads it back first with Get_uint32.
			packer.Pack_uint32(RankType);
			packer.PackArray(Ranks);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			RankType = Unpacker.Get_uint32();
			Ranks = Unpacker.GetArray_ProtocolBase<DB_RANK_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Numbers are written in lowercase hex, so a RankType of 10 prints as "a,".
			p += RankType.ToString("x") + ',';
			p += ArrayToString(Ranks) + ',';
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
			// ParseUInt must succeed before the array is tried; if it fails, false is returned and
			// Ranks is left unchanged.
			if(ParseUInt(ref p,ref RankType) == false) return false;
			if(ParseArray(ref p, out Ranks) == false) return false;
			return true;
		}
	}
}
