/*
 * Message carrying hero records, item records and a nested resources message, in that order in
 * both the byte form and the text form. The arrays are read with GetArray_ProtocolBase and the
 * resources object with GetProtocolBase. Each read replaces the field's previous value.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UseFragmentItem : ProtocolBase
	{
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		/// <summary>
		/// A nested M2C_Resources message, created up front so packing and DefaultToString work
		/// before any unpack.
		/// </summary>
		public M2C_Resources Resources = new M2C_Resources();
		public M2C_UseFragmentItem()
		{
			ID = ProtocolID.M2C_UseFragmentItem;
		}

		public static M2C_UseFragmentItem Load(byte[] UnpackData)
		{
			M2C_UseFragmentItem kRet = new M2C_UseFragmentItem();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(Heros);
			packer.PackArray(items);
			packer.PackProtocolBase(Resources, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(Heros) + ',';
			p += ArrayToString(items) + ',';
			// Arrays print as ArrayToString's output plus a comma, while the nested object prints
			// inside braces.
			p += "{" + Resources.ToString() + "},";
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
			// Parsing stops at the first failed field, so after a false result the later fields
			// keep their earlier values.
			if(ParseArray(ref p, out Heros) == false) return false;
			if(ParseArray(ref p, out items) == false) return false;
			if(ParseProtocol(ref p, out Resources) == false) return false;
			return true;
		}
	}
}
