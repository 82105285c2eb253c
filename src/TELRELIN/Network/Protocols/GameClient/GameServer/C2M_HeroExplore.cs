/*
 * Message holding an explore map ID and an array of 64-bit hero values. PackMembers writes them
 * after the base fields in that order, and UnpackMembers reads them back in the same order. The
 * text form puts the map ID in hex and then the array text from ArrayToString.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_HeroExplore : ProtocolBase
	{
		public uint ExploreMapID;
		/// <summary>
		/// Starts as a zero-length array rather than null, so a freshly built message has a defined
		/// empty list.
		/// </summary>
		public long[] Heros = new long[0];
		public C2M_HeroExplore()
		{
			ID = ProtocolID.C2M_HeroExplore;
		}

		public static C2M_HeroExplore Load(byte[] UnpackData)
		{
			C2M_HeroExplore kRet = new C2M_HeroExplore();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(ExploreMapID);
			packer.PackArray(Heros);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ExploreMapID = Unpacker.Get_uint32();
			Heros = Unpacker.GetArray_long();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ExploreMapID.ToString("x") + ',';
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
			if(ParseUInt(ref p,ref ExploreMapID) == false) return false;
			if(ParseArray(ref p, out Heros) == false) return false;
			return true;
		}
	}
}
