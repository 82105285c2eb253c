/*
 * Carries a timed server activity: its ID, a type byte, a target, a start and end time, five int
 * parameters, Pos and Banner, three draw flags and four Vestiges values. The binary and text forms
 * both keep that field order after the inherited part, and the text form writes numbers as
 * lowercase hex, flags as 1 or 0 and times as "yyyy/MM/dd HH:mm:ss". IsActive and Remains compare
 * a time passed in by the caller against StartTime and EndTime, so the caller chooses the clock.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// An event the server runs from StartTime to EndTime; type says what kind, target what it
	/// applies to, and the params tune it.
	/// </summary>
	public class DB_ACTIVITY_DATA : ProtocolBase
	{
		/// <summary>
		/// Members after SOUL_DRAW count up from 11, so POINT_DRAW is 12, SPECIAL_DRAW 13,
		/// SPECIAL_DRAW2 14, SPECIAL_DRAW3 15 and SPECIAL_DRAW4 16; all fit in a byte.
		/// </summary>
		public enum DB_ACTIVITY_TYPE
		{
			SOUL_DRAW = 11,
			POINT_DRAW,
			SPECIAL_DRAW,
			SPECIAL_DRAW2,
			SPECIAL_DRAW3,
			SPECIAL_DRAW4,
		}

		public uint id;
		/// <summary>
		/// Takes one byte on the wire and in text, so any value from 0 to 255 can be stored,
		/// whether or not an enum member has that value.
		/// </summary>
		public byte type;
		public uint target;
		/// <summary>
		/// Start and end are packed with Pack_datetime in binary, but the text form keeps only
		/// whole seconds.
		/// </summary>
		public DateTime StartTime;
		public DateTime EndTime;
		public int param0;
		public int param1;
		public int param2;
		public int param4;
		public int param5;
		public int Pos;
		public int Banner;
		public bool DrawOpen;
		public bool TenDrawOpen;
		public bool TenDrawHandselOpen;
		public int VestigesExp;
		public int VestigesMoney;
		public int VestigesDrop;
		public int VestigesDecAP;
		public DB_ACTIVITY_DATA()
		{
			ID = ProtocolID.DB_ACTIVITY_DATA;
		}

		public static DB_ACTIVITY_DATA Load(byte[] UnpackData)
		{
			DB_ACTIVITY_DATA kRet = new DB_ACTIVITY_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(id);
			packer.Pack_byte(type);
			packer.Pack_uint32(target);
			packer.Pack_datetime(StartTime);
			packer.Pack_datetime(EndTime);
			packer.Pack_int32(param0);
			packer.Pack_int32(param1);
			packer.Pack_int32(param2);
			packer.Pack_int32(param4);
			packer.Pack_int32(param5);
			packer.Pack_int32(Pos);
			packer.Pack_int32(Banner);
			packer.Pack_boolean(DrawOpen);
			packer.Pack_boolean(TenDrawOpen);
			packer.Pack_boolean(TenDrawHandselOpen);
			packer.Pack_int32(VestigesExp);
			packer.Pack_int32(VestigesMoney);
			packer.Pack_int32(VestigesDrop);
			packer.Pack_int32(VestigesDecAP);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			id = Unpacker.Get_uint32();
			type = Unpacker.Get_byte();
			target = Unpacker.Get_uint32();
			StartTime = Unpacker.Get_datetime();
			EndTime = Unpacker.Get_datetime();
			param0 = Unpacker.Get_int32();
			param1 = Unpacker.Get_int32();
			param2 = Unpacker.Get_int32();
			param4 = Unpacker.Get_int32();
			param5 = Unpacker.Get_int32();
			Pos = Unpacker.Get_int32();
			Banner = Unpacker.Get_int32();
			DrawOpen = Unpacker.Get_boolean();
			TenDrawOpen = Unpacker.Get_boolean();
			TenDrawHandselOpen = Unpacker.Get_boolean();
			VestigesExp = Unpacker.Get_int32();
			VestigesMoney = Unpacker.Get_int32();
			VestigesDrop = Unpacker.Get_int32();
			VestigesDecAP = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += id.ToString("x") + ',';
			p += type.ToString("x") + ',';
			p += target.ToString("x") + ',';
			// Fractions of a second are dropped here, so a text round trip can move StartTime or
			// EndTime earlier by under a second.
			p += StartTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			p += EndTime.ToString("yyyy/MM/dd HH:mm:ss") + ',';
			p += param0.ToString("x") + ',';
			p += param1.ToString("x") + ',';
			p += param2.ToString("x") + ',';
			p += param4.ToString("x") + ',';
			p += param5.ToString("x") + ',';
			p += Pos.ToString("x") + ',';
			p += Banner.ToString("x") + ',';
			// Each flag becomes "1," or "0,", so DrawOpen true, TenDrawOpen false and
			// TenDrawHandselOpen true give "1,0,1,".
			p += DrawOpen ? "1," : "0,";
			p += TenDrawOpen ? "1," : "0,";
			p += TenDrawHandselOpen ? "1," : "0,";
			p += VestigesExp.ToString("x") + ',';
			p += VestigesMoney.ToString("x") + ',';
			p += VestigesDrop.ToString("x") + ',';
			p += VestigesDecAP.ToString("x") + ',';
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
			if(ParseUInt(ref p,ref id) == false) return false;
			if(ParseByte(ref p,ref type) == false) return false;
			if(ParseUInt(ref p,ref target) == false) return false;
			if(ParseTime(ref p,ref StartTime) == false) return false;
			if(ParseTime(ref p,ref EndTime) == false) return false;
			if(ParseInt(ref p,ref param0) == false) return false;
			if(ParseInt(ref p,ref param1) == false) return false;
			if(ParseInt(ref p,ref param2) == false) return false;
			if(ParseInt(ref p,ref param4) == false) return false;
			if(ParseInt(ref p,ref param5) == false) return false;
			if(ParseInt(ref p,ref Pos) == false) return false;
			if(ParseInt(ref p,ref Banner) == false) return false;
			if(ParseBool(ref p,ref DrawOpen) == false) return false;
			if(ParseBool(ref p,ref TenDrawOpen) == false) return false;
			if(ParseBool(ref p,ref TenDrawHandselOpen) == false) return false;
			if(ParseInt(ref p,ref VestigesExp) == false) return false;
			if(ParseInt(ref p,ref VestigesMoney) == false) return false;
			if(ParseInt(ref p,ref VestigesDrop) == false) return false;
			if(ParseInt(ref p,ref VestigesDecAP) == false) return false;
			return true;
		}

		/// <summary>
		/// The range is half-open: true from StartTime up to but not including EndTime. With
		/// EndTime at 18:00, a Now of 17:59:59 is active and 18:00 is not; if EndTime is not after
		/// StartTime, this is never true.
		/// </summary>
		public bool IsActive(DateTime Now)
		{
			return Now >= StartTime && Now < EndTime;
		}

		/// <summary>
		/// A plain difference of EndTime minus Now, negative once the activity has ended; 30
		/// minutes past EndTime gives -00:30:00, so callers check the sign or IsActive themselves.
		/// </summary>
		public TimeSpan Remains(DateTime Now)
		{
			return EndTime - Now;
		}
	}
}
