/*
 * Message carrying one date and time, packed with Pack_datetime and written in text as
 * year/month/day hour:minute:second.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateBirthDate : ProtocolBase
	{
		/// <summary>
		/// Holds DateTime's default value until it is set or unpacked.
		/// </summary>
		public DateTime BirthDate;
		public M2C_UpdateBirthDate()
		{
			ID = ProtocolID.M2C_UpdateBirthDate;
		}

		public static M2C_UpdateBirthDate Load(byte[] UnpackData)
		{
			M2C_UpdateBirthDate kRet = new M2C_UpdateBirthDate();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_datetime(BirthDate);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			BirthDate = Unpacker.Get_datetime();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The text keeps whole seconds only, so fractions are dropped: 12:30:45.750 prints as
			// 12:30:45.
			p += BirthDate.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and leaves BirthDate as it is.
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
			if(ParseTime(ref p,ref BirthDate) == false) return false;
			return true;
		}
	}
}
