/*
 * Bundles arrays of nested records, one nested resources message and a uint array into one
 * message, in binary after the base class's fields and in text. The single nested message is
 * packed with PackProtocolBase and read with GetProtocolBase, with the same false argument on both
 * sides, and the field order matches across all four methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_FinishTutorial : ProtocolBase
	{
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		/// <summary>
		/// Starts as a fresh M2C_Resources so DefaultToString has an object to call ToString on
		/// even before unpacking.
		/// </summary>
		public M2C_Resources resources = new M2C_Resources();
		public uint[] map = new uint[0];
		public DB_POINT_RECORD[] point_record = new DB_POINT_RECORD[0];
		public DB_HEROBOOK_DATA[] herobooks = new DB_HEROBOOK_DATA[0];
		public M2C_FinishTutorial()
		{
			ID = ProtocolID.M2C_FinishTutorial;
		}

		public static M2C_FinishTutorial Load(byte[] UnpackData)
		{
			M2C_FinishTutorial kRet = new M2C_FinishTutorial();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(heros);
			packer.PackProtocolBase(resources, false);
			packer.PackArray(map);
			packer.PackArray(point_record);
			packer.PackArray(herobooks);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			map = Unpacker.GetArray_uint();
			point_record = Unpacker.GetArray_ProtocolBase<DB_POINT_RECORD>();
			herobooks = Unpacker.GetArray_ProtocolBase<DB_HEROBOOK_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(heros) + ',';
			// A nested message is written as its own ToString wrapped in braces, unlike the
			// arrays, which go through ArrayToString.
			p += "{" + resources.ToString() + "},";
			p += ArrayToString(map) + ',';
			p += ArrayToString(point_record) + ',';
			p += ArrayToString(herobooks) + ',';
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
			if(ParseArray(ref p, out heros) == false) return false;
			// ParseProtocol fills resources through out, replacing the object made by the field
			// initializer.
			if(ParseProtocol(ref p, out resources) == false) return false;
			if(ParseArray(ref p, out map) == false) return false;
			if(ParseArray(ref p, out point_record) == false) return false;
			if(ParseArray(ref p, out herobooks) == false) return false;
			return true;
		}
	}
}
