/*
 * Carries a PVP point total with hero and item records, and moves them between a binary packet and
 * a comma-separated text form. Both forms put base-class data first, then PVP_Point, Heros and
 * Items in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_PVPBuySomething : ProtocolBase
	{
		public long PVP_Point;
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0];
		public M2C_PVPBuySomething()
		{
			ID = ProtocolID.M2C_PVPBuySomething;
		}

		public static M2C_PVPBuySomething Load(byte[] UnpackData)
		{
			M2C_PVPBuySomething kRet = new M2C_PVPBuySomething();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The field order here must match UnpackMembers exactly, because the reader takes
			// values back by position only.
			packer.Pack_int64(PVP_Point);
			packer.PackArray(Heros);
			packer.PackArray(Items);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			PVP_Point = Unpacker.Get_int64();
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Numbers are written in hexadecimal, so a PVP_Point of 255 becomes "ff,".
			p += PVP_Point.ToString("x") + ',';
			p += ArrayToString(Heros) + ',';
			p += ArrayToString(Items) + ',';
			return p;
		}

		/// <summary>
		/// Parses the base text inside a leading brace, then skips past the first "}," that follows
		/// it, and reads the three fields in write order.
		/// </summary>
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
			if(ParseLong(ref p,ref PVP_Point) == false) return false;
			if(ParseArray(ref p, out Heros) == false) return false;
			if(ParseArray(ref p, out Items) == false) return false;
			return true;
		}
	}
}
