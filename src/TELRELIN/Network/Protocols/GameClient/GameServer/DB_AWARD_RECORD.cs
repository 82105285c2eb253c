/*
 * Holds an award count: a type byte, an int Count and a 64-bit UpdateTime, packed and parsed in
 * that order after the inherited part.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_AWARD_RECORD : ProtocolBase
	{
		public byte AwardType;
		public int Count;
		/// <summary>
		/// A long, not a DateTime, so it goes over the wire with Pack_int64 and into text as
		/// lowercase hex rather than as a formatted time.
		/// </summary>
		public long UpdateTime;
		public DB_AWARD_RECORD()
		{
			ID = ProtocolID.DB_AWARD_RECORD;
		}

		public static DB_AWARD_RECORD Load(byte[] UnpackData)
		{
			DB_AWARD_RECORD kRet = new DB_AWARD_RECORD();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(AwardType);
			packer.Pack_int32(Count);
			packer.Pack_int64(UpdateTime);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			AwardType = Unpacker.Get_byte();
			Count = Unpacker.Get_int32();
			UpdateTime = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += AwardType.ToString("x") + ',';
			// AwardType 2, Count 20 and UpdateTime 255 with an empty base part give "2,14,ff,".
			p += Count.ToString("x") + ',';
			p += UpdateTime.ToString("x") + ',';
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
			// The first field that fails to parse ends the call with false.
			if(ParseByte(ref p,ref AwardType) == false) return false;
			if(ParseInt(ref p,ref Count) == false) return false;
			if(ParseLong(ref p,ref UpdateTime) == false) return false;
			return true;
		}
	}
}
