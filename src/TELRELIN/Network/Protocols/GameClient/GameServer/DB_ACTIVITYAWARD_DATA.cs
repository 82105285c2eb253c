/*
 * Carries an award entry: a uint UniqID, two strings Name and Condition, seven more uint amounts
 * from Reputation to Hero, and two bytes, Rank and Level. PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse all walk the fields in declared order after the inherited part,
 * so a new field has to go into all four at the same position. The text form writes numbers as
 * lowercase hex and strings as they are, each closed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_ACTIVITYAWARD_DATA : ProtocolBase
	{
		/// <summary>
		/// Unsigned 32-bit and packed with Pack_uint32; in text the largest value, 4294967295, is
		/// "ffffffff".
		/// </summary>
		public uint UniqID;
		public string Name = string.Empty;
		public string Condition = string.Empty;
		public uint Reputation;
		public uint Money;
		public uint Point;
		public uint AP;
		public uint Exp;
		public uint Item;
		public uint Hero;
		/// <summary>
		/// Rank and Level are bytes, so each holds 0 to 255 and takes one byte on the wire.
		/// </summary>
		public byte Rank;
		public byte Level;
		public DB_ACTIVITYAWARD_DATA()
		{
			ID = ProtocolID.DB_ACTIVITYAWARD_DATA;
		}

		public static DB_ACTIVITYAWARD_DATA Load(byte[] UnpackData)
		{
			DB_ACTIVITYAWARD_DATA kRet = new DB_ACTIVITYAWARD_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(UniqID);
			packer.Pack_string(Name);
			packer.Pack_string(Condition);
			packer.Pack_uint32(Reputation);
			packer.Pack_uint32(Money);
			packer.Pack_uint32(Point);
			packer.Pack_uint32(AP);
			packer.Pack_uint32(Exp);
			packer.Pack_uint32(Item);
			packer.Pack_uint32(Hero);
			packer.Pack_byte(Rank);
			packer.Pack_byte(Level);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqID = Unpacker.Get_uint32();
			Name = Unpacker.Get_string();
			Condition = Unpacker.Get_string();
			Reputation = Unpacker.Get_uint32();
			Money = Unpacker.Get_uint32();
			Point = Unpacker.Get_uint32();
			AP = Unpacker.Get_uint32();
			Exp = Unpacker.Get_uint32();
			Item = Unpacker.Get_uint32();
			Hero = Unpacker.Get_uint32();
			Rank = Unpacker.Get_byte();
			Level = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += UniqID.ToString("x") + ',';
			p += Name + ',';
			p += Condition + ',';
			p += Reputation.ToString("x") + ',';
			p += Money.ToString("x") + ',';
			p += Point.ToString("x") + ',';
			p += AP.ToString("x") + ',';
			p += Exp.ToString("x") + ',';
			p += Item.ToString("x") + ',';
			p += Hero.ToString("x") + ',';
			p += Rank.ToString("x") + ',';
			p += Level.ToString("x") + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty text succeeds and leaves every field as it was.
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
			// Fields are parsed in declaration order, and the first failure returns false without
			// reading the rest; a bad Money value, for instance, means Point through Level are not
			// read by this call.
			if(ParseUInt(ref p,ref UniqID) == false) return false;
			if(ParseString(ref p,ref Name) == false) return false;
			if(ParseString(ref p,ref Condition) == false) return false;
			if(ParseUInt(ref p,ref Reputation) == false) return false;
			if(ParseUInt(ref p,ref Money) == false) return false;
			if(ParseUInt(ref p,ref Point) == false) return false;
			if(ParseUInt(ref p,ref AP) == false) return false;
			if(ParseUInt(ref p,ref Exp) == false) return false;
			if(ParseUInt(ref p,ref Item) == false) return false;
			if(ParseUInt(ref p,ref Hero) == false) return false;
			if(ParseByte(ref p,ref Rank) == false) return false;
			if(ParseByte(ref p,ref Level) == false) return false;
			return true;
		}
	}
}
