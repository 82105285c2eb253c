/*
 * Carries a list of award records as its one field, in binary and text form. The array starts out
 * empty rather than null, so an instance that is never loaded still holds a zero-length list.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_AwardReocrd : ProtocolBase
	{
		public DB_AWARD_RECORD[] AwardRecords = new DB_AWARD_RECORD[0];
		public M2C_AwardReocrd()
		{
			ID = ProtocolID.M2C_AwardReocrd;
		}

		public static M2C_AwardReocrd Load(byte[] UnpackData)
		{
			M2C_AwardReocrd kRet = new M2C_AwardReocrd();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The whole array is written in one call; UnpackMembers reads it back with
			// GetArray_ProtocolBase using the same element type.
			packer.PackArray(AwardRecords);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			AwardRecords = Unpacker.GetArray_ProtocolBase<DB_AWARD_RECORD>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(AwardRecords) + ',';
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
			// AwardRecords is passed with out, so it is reassigned even when the parse returns
			// false.
			if(ParseArray(ref p, out AwardRecords) == false) return false;
			return true;
		}
	}
}
