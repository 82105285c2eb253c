/*
 * Carries three nested messages: a DB_AWARD_RECORD, an M2C_Resources and an M2C_UpdatePoint. Each
 * is packed in place with a false flag and read back with the same flag. All three keep the same
 * order across the binary and text forms.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_MONTHLOGIN : ProtocolBase
	{
		public DB_AWARD_RECORD AwardRecord = new DB_AWARD_RECORD();
		public M2C_Resources Resources = new M2C_Resources();
		public M2C_UpdatePoint points = new M2C_UpdatePoint();
		public M2C_MONTHLOGIN()
		{
			ID = ProtocolID.M2C_MONTHLOGIN;
		}

		public static M2C_MONTHLOGIN Load(byte[] UnpackData)
		{
			M2C_MONTHLOGIN kRet = new M2C_MONTHLOGIN();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(AwardRecord, false);
			packer.PackProtocolBase(Resources, false);
			packer.PackProtocolBase(points, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Each GetProtocolBase result replaces the default object created with the field.
			AwardRecord = Unpacker.GetProtocolBase<DB_AWARD_RECORD>(false);
			Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Each nested message prints as its own ToString inside braces plus a comma, so the
			// text nests as "{award},{resources},{points}," after any base part.
			p += "{" + AwardRecord.ToString() + "},";
			p += "{" + Resources.ToString() + "},";
			p += "{" + points.ToString() + "},";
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
			// The three nested parses run in order; if Resources fails, points is not parsed and
			// keeps its prior object.
			if(ParseProtocol(ref p, out AwardRecord) == false) return false;
			if(ParseProtocol(ref p, out Resources) == false) return false;
			if(ParseProtocol(ref p, out points) == false) return false;
			return true;
		}
	}
}
