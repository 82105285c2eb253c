/*
 * Holds one point's counters (a uint point, three int counts and a long update_time) and moves
 * them between the binary packet form and a comma-separated hex text form. PackMembers and
 * UnpackMembers write and read the fields in one fixed order after the base part. DefaultToString
 * and DefaultParse keep that same order in text, so a field added in one method must be added at
 * the same place in the other three.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_POINT_RECORD : ProtocolBase
	{
		public uint point;
		public int count;
		public int normal_count;
		public int hard_count;
		public long update_time;
		public DB_POINT_RECORD()
		{
			ID = ProtocolID.DB_POINT_RECORD;
		}

		public static DB_POINT_RECORD Load(byte[] UnpackData)
		{
			DB_POINT_RECORD kRet = new DB_POINT_RECORD();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The widths here must match the Get_ calls in UnpackMembers: 4 bytes for point and
			// for each count, and 8 bytes for update_time.
			packer.Pack_uint32(point);
			packer.Pack_int32(count);
			packer.Pack_int32(normal_count);
			packer.Pack_int32(hard_count);
			packer.Pack_int64(update_time);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			point = Unpacker.Get_uint32();
			count = Unpacker.Get_int32();
			normal_count = Unpacker.Get_int32();
			hard_count = Unpacker.Get_int32();
			update_time = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += point.ToString("x") + ',';
			// Signed counts go through ToString("x") as two's complement, so a count of -1 is
			// written as "ffffffff".
			p += count.ToString("x") + ',';
			p += normal_count.ToString("x") + ',';
			p += hard_count.ToString("x") + ',';
			p += update_time.ToString("x") + ',';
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
					// The code skips past the first "}," after the base part. If no "}," is found,
					// or the base parse returns false, p keeps its leading '{' and field parsing
					// starts from there.
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseUInt(ref p,ref point) == false) return false;
			if(ParseInt(ref p,ref count) == false) return false;
			if(ParseInt(ref p,ref normal_count) == false) return false;
			if(ParseInt(ref p,ref hard_count) == false) return false;
			// update_time is read as a long, matching the 8-byte Pack_int64 write.
			if(ParseLong(ref p,ref update_time) == false) return false;
			return true;
		}
	}
}
