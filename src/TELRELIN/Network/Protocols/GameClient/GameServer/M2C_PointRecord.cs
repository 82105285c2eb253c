/*
 * Wraps an array of point records, packed after the base-class data in binary and written after
 * any brace-wrapped base text in the comma-separated text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_PointRecord : ProtocolBase
	{
		public DB_POINT_RECORD[] point_records = new DB_POINT_RECORD[0];
		public M2C_PointRecord()
		{
			ID = ProtocolID.M2C_PointRecord;
		}

		public static M2C_PointRecord Load(byte[] UnpackData)
		{
			M2C_PointRecord kRet = new M2C_PointRecord();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(point_records);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			point_records = Unpacker.GetArray_ProtocolBase<DB_POINT_RECORD>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			// Base-class text, when there is any, is wrapped as "{...}," so DefaultParse can
			// recognise it by the leading brace and skip past the closing "},".
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(point_records) + ',';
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
			// The array is the only field, so success here is success for the whole message.
			if(ParseArray(ref p, out point_records) == false) return false;
			return true;
		}
	}
}
