/*
 * Holds three 64-bit values (a notify id and two time values) and converts them between the binary
 * packet form and a hex text form. All four member methods keep the same field order after the
 * base part.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_TREASURE_DATA : ProtocolBase
	{
		public long NotifyID;
		/// <summary>
		/// GetTime and EndTime are plain longs; nothing here turns them into DateTime values,
		/// unlike fields packed with Pack_datetime.
		/// </summary>
		public long GetTime;
		public long EndTime;
		public DB_TREASURE_DATA()
		{
			ID = ProtocolID.DB_TREASURE_DATA;
		}

		public static DB_TREASURE_DATA Load(byte[] UnpackData)
		{
			DB_TREASURE_DATA kRet = new DB_TREASURE_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(NotifyID);
			packer.Pack_int64(GetTime);
			packer.Pack_int64(EndTime);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			NotifyID = Unpacker.Get_int64();
			GetTime = Unpacker.Get_int64();
			EndTime = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// For example, NotifyID 4096 is written as "1000,".
			p += NotifyID.ToString("x") + ',';
			p += GetTime.ToString("x") + ',';
			p += EndTime.ToString("x") + ',';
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
			// Parsing stops at the first field that fails and returns false; fields after that
			// point keep their earlier values.
			if(ParseLong(ref p,ref NotifyID) == false) return false;
			if(ParseLong(ref p,ref GetTime) == false) return false;
			if(ParseLong(ref p,ref EndTime) == false) return false;
			return true;
		}
	}
}
