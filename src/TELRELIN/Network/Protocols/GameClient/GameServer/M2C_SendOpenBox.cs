/*
 * Message with a list of hero records and a list of item records, kept in that order in both the
 * byte form and the text form. Both arrays start empty, not null, so packing or printing a fresh
 * message writes two empty lists.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SendOpenBox : ProtocolBase
	{
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		public M2C_SendOpenBox()
		{
			ID = ProtocolID.M2C_SendOpenBox;
		}

		public static M2C_SendOpenBox Load(byte[] UnpackData)
		{
			M2C_SendOpenBox kRet = new M2C_SendOpenBox();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(heros);
			packer.PackArray(items);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(heros) + ',';
			p += ArrayToString(items) + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			// A leading brace holds the base part: the base fields are parsed from the text after
			// it, then p skips past the first "}," found. Without a brace, parsing starts at the
			// first array.
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseArray(ref p, out heros) == false) return false;
			if(ParseArray(ref p, out items) == false) return false;
			return true;
		}
	}
}
