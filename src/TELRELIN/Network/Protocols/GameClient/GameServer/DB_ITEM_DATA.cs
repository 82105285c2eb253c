/*
 * Holds one item record: a 64-bit unique ID, a 64-bit player ID, a uint item type ID, an int count
 * and a flag byte. The binary and text forms use that field order after the inherited part.
 * ItemData looks up the game data row for ItemID, and CreateItem fills a new instance from its
 * arguments.
 */
using System;
using TELRELIN.GameData;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_ITEM_DATA : ProtocolBase
	{
		public long UniqID;
		public long PlayerID;
		public uint ItemID;
		public int Num;
		/// <summary>
		/// CreateItem does not set cFlag, so created items start with 0.
		/// </summary>
		public byte cFlag;
		public DB_ITEM_DATA()
		{
			ID = ProtocolID.DB_ITEM_DATA;
		}

		public static DB_ITEM_DATA Load(byte[] UnpackData)
		{
			DB_ITEM_DATA kRet = new DB_ITEM_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UniqID);
			packer.Pack_int64(PlayerID);
			packer.Pack_uint32(ItemID);
			packer.Pack_int32(Num);
			packer.Pack_byte(cFlag);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqID = Unpacker.Get_int64();
			PlayerID = Unpacker.Get_int64();
			ItemID = Unpacker.Get_uint32();
			Num = Unpacker.Get_int32();
			cFlag = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += UniqID.ToString("x") + ',';
			p += PlayerID.ToString("x") + ',';
			p += ItemID.ToString("x") + ',';
			p += Num.ToString("x") + ',';
			p += cFlag.ToString("x") + ',';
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
			if(ParseLong(ref p,ref UniqID) == false) return false;
			if(ParseLong(ref p,ref PlayerID) == false) return false;
			if(ParseUInt(ref p,ref ItemID) == false) return false;
			// Num is a signed int parsed with ParseInt, matching Pack_int32.
			if(ParseInt(ref p,ref Num) == false) return false;
			if(ParseByte(ref p,ref cFlag) == false) return false;
			return true;
		}

		public _ITEMDATA_ ItemData
		{
			// Looks the row up in the shared _GAMEDATA_ table on every read and keeps no copy
			// here, so if ItemID changes, the next read follows it.
			get { return _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemID); }
		}

		/// <summary>
		/// An item that is not stored yet, as a reward to show. The unique ID comes from the current time.
		/// </summary>
		public static DB_ITEM_DATA CreateItem(uint item, int num, long loginID = 0)
		{
			DB_ITEM_DATA ret = new DB_ITEM_DATA();
			ret.UniqID = Utility.BigTime();
			// loginID defaults to 0, so an item made without it carries PlayerID 0.
			ret.PlayerID = loginID;
			ret.ItemID = item;
			ret.Num = num;
			return ret;
		}
	}
}
