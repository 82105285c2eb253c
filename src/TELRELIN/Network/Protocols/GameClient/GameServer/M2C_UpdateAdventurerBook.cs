/*
 * Message carrying an array of book records, each a nested protocol object. The binary form goes
 * through PackArray and GetArray_ProtocolBase, the text form through ArrayToString and ParseArray.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateAdventurerBook : ProtocolBase
	{
		public DB_HEROBOOK_DATA[] dbBookData = new DB_HEROBOOK_DATA[0];
		public M2C_UpdateAdventurerBook()
		{
			ID = ProtocolID.M2C_UpdateAdventurerBook;
		}

		public static M2C_UpdateAdventurerBook Load(byte[] UnpackData)
		{
			M2C_UpdateAdventurerBook kRet = new M2C_UpdateAdventurerBook();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(dbBookData);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Assigns a new array read from the bytes, so an array a caller took from this field
			// earlier is left as it was.
			dbBookData = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(dbBookData) + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and keeps the current records.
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
			if(ParseArray(ref p, out dbBookData) == false) return false;
			return true;
		}
	}
}
