/*
 * Carries two arrays of nested reward records and one unsigned count, in binary after the base
 * class's fields and in comma-separated text. The field order is the same in the pack, unpack,
 * print and parse methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetAward : ProtocolBase
	{
		public M2C_DB_AWARD_DATA[] Award = new M2C_DB_AWARD_DATA[0];
		public DB_ACTIVITYAWARD_DATA[] ActivityAward = new DB_ACTIVITYAWARD_DATA[0];
		public uint uInviteNumber;
		public M2C_GetAward()
		{
			ID = ProtocolID.M2C_GetAward;
		}

		public static M2C_GetAward Load(byte[] UnpackData)
		{
			M2C_GetAward kRet = new M2C_GetAward();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(Award);
			packer.PackArray(ActivityAward);
			// The count goes last in the binary form, so UnpackMembers reads both arrays before
			// it.
			packer.Pack_uint32(uInviteNumber);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Award = Unpacker.GetArray_ProtocolBase<M2C_DB_AWARD_DATA>();
			ActivityAward = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYAWARD_DATA>();
			uInviteNumber = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(Award) + ',';
			p += ArrayToString(ActivityAward) + ',';
			// Written in hex, so a count of 12 becomes "c,".
			p += uInviteNumber.ToString("x") + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and keeps all three fields.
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
			if(ParseArray(ref p, out Award) == false) return false;
			if(ParseArray(ref p, out ActivityAward) == false) return false;
			if(ParseUInt(ref p,ref uInviteNumber) == false) return false;
			return true;
		}
	}
}
