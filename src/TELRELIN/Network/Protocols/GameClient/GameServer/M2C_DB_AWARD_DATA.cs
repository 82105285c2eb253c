/*
 * Carries an award id and the time the award was finished, in binary and text form. The id is
 * handled before the time in all four member methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_DB_AWARD_DATA : ProtocolBase
	{
		public uint uAwardID;
		/// <summary>
		/// The finish time is a DateTime, packed with Pack_datetime and read back with
		/// Get_datetime.
		/// </summary>
		public DateTime lFinishTime;
		public M2C_DB_AWARD_DATA()
		{
			ID = ProtocolID.M2C_DB_AWARD_DATA;
		}

		public static M2C_DB_AWARD_DATA Load(byte[] UnpackData)
		{
			M2C_DB_AWARD_DATA kRet = new M2C_DB_AWARD_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(uAwardID);
			packer.Pack_datetime(lFinishTime);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uAwardID = Unpacker.Get_uint32();
			lFinishTime = Unpacker.Get_datetime();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += uAwardID.ToString("x") + ',';
			// The text form keeps whole seconds only, so any fraction of a second is dropped.
			p += lFinishTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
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
			if(ParseUInt(ref p,ref uAwardID) == false) return false;
			// The time field is parsed after the award id, in the order DefaultToString writes
			// them.
			if(ParseTime(ref p,ref lFinishTime) == false) return false;
			return true;
		}
	}
}
