/*
 * Holds a score record: an int ID, a uint Vestiges_id, a 64-bit Score, an update time and an array
 * of DB_POINT_RECORD entries. The binary and text forms use that order after the inherited part.
 * The nested records go through PackArray and the generic array reader in binary, and through
 * ArrayToString and ParseArray in text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_LIMITPOINT_DATA : ProtocolBase
	{
		public int UniqueID;
		public uint Vestiges_id;
		public long Score;
		public DateTime UpdataTime;
		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		public DB_POINT_RECORD[] LimitPointRecords = new DB_POINT_RECORD[0];
		public DB_LIMITPOINT_DATA()
		{
			ID = ProtocolID.DB_LIMITPOINT_DATA;
		}

		public static DB_LIMITPOINT_DATA Load(byte[] UnpackData)
		{
			DB_LIMITPOINT_DATA kRet = new DB_LIMITPOINT_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(UniqueID);
			packer.Pack_uint32(Vestiges_id);
			packer.Pack_int64(Score);
			packer.Pack_datetime(UpdataTime);
			packer.PackArray(LimitPointRecords);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqueID = Unpacker.Get_int32();
			Vestiges_id = Unpacker.Get_uint32();
			Score = Unpacker.Get_int64();
			UpdataTime = Unpacker.Get_datetime();
			LimitPointRecords = Unpacker.GetArray_ProtocolBase<DB_POINT_RECORD>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += UniqueID.ToString("x") + ',';
			p += Vestiges_id.ToString("x") + ',';
			p += Score.ToString("x") + ',';
			// Only whole seconds survive the text form, so UpdataTime read back from text can
			// differ from the packed value by under a second.
			p += UpdataTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			p += ArrayToString(LimitPointRecords) + ',';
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
			if(ParseInt(ref p,ref UniqueID) == false) return false;
			if(ParseUInt(ref p,ref Vestiges_id) == false) return false;
			if(ParseLong(ref p,ref Score) == false) return false;
			if(ParseTime(ref p,ref UpdataTime) == false) return false;
			// The record array is read last, so a failure in any earlier field ends parsing before
			// it is read.
			if(ParseArray(ref p, out LimitPointRecords) == false) return false;
			return true;
		}
	}
}
