/*
 * Carries one DB_EXPLOREMAP_DATA record followed by an array of DB_HERO_DATA, kept in that order
 * for packing, unpacking, printing and parsing.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_HeroExplore : ProtocolBase
	{
		public DB_EXPLOREMAP_DATA ExploreMap = new DB_EXPLOREMAP_DATA();
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];
		public M2C_HeroExplore()
		{
			ID = ProtocolID.M2C_HeroExplore;
		}

		public static M2C_HeroExplore Load(byte[] UnpackData)
		{
			M2C_HeroExplore kRet = new M2C_HeroExplore();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The map is packed in place with a false flag, then the hero array; UnpackMembers
			// reads the map back with the same flag before the array.
			packer.PackProtocolBase(ExploreMap, false);
			packer.PackArray(Heros);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ExploreMap = Unpacker.GetProtocolBase<DB_EXPLOREMAP_DATA>(false);
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The map prints as its own ToString in braces, ahead of the hero array text.
			p += "{" + ExploreMap.ToString() + "},";
			p += ArrayToString(Heros) + ',';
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
			// The map is parsed first, so if it fails, false is returned and Heros keeps its
			// earlier value.
			if(ParseProtocol(ref p, out ExploreMap) == false) return false;
			if(ParseArray(ref p, out Heros) == false) return false;
			return true;
		}
	}
}
