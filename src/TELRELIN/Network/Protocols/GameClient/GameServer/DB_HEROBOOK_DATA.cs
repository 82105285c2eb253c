/*
 * Holds a hero's book entry: a uint hero, a byte level and a short feeling, packed and parsed in
 * that order after the inherited part. CreateHeroBook builds a new entry with only hero set.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_HEROBOOK_DATA : ProtocolBase
	{
		public uint hero;
		public byte level;
		/// <summary>
		/// A signed 16-bit value written with Pack_int16; in text a negative value prints in two's
		/// complement, so -1 becomes "ffff".
		/// </summary>
		public short feeling;
		public DB_HEROBOOK_DATA()
		{
			ID = ProtocolID.DB_HEROBOOK_DATA;
		}

		public static DB_HEROBOOK_DATA Load(byte[] UnpackData)
		{
			DB_HEROBOOK_DATA kRet = new DB_HEROBOOK_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(hero);
			packer.Pack_byte(level);
			packer.Pack_int16(feeling);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			hero = Unpacker.Get_uint32();
			level = Unpacker.Get_byte();
			feeling = Unpacker.Get_int16();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += hero.ToString("x") + ',';
			p += level.ToString("x") + ',';
			p += feeling.ToString("x") + ',';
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
			if(ParseUInt(ref p,ref hero) == false) return false;
			if(ParseByte(ref p,ref level) == false) return false;
			// feeling is read with ParseShort, which matches its 16-bit type.
			if(ParseShort(ref p,ref feeling) == false) return false;
			return true;
		}

		/// <summary>
		/// The book entry of a hero just met: level and feeling start at 0.
		/// </summary>
		public static DB_HEROBOOK_DATA CreateHeroBook(uint hero)
		{
			// The constructor has already set ID to DB_HEROBOOK_DATA before hero is filled in.
			DB_HEROBOOK_DATA ret = new DB_HEROBOOK_DATA();
			ret.hero = hero;
			return ret;
		}
	}
}
