/*
 * Carries an int array, two nested messages and two arrays of nested records, in binary after the
 * base class's fields and in comma-separated text. The nested M2C_Resources and M2C_UpdatePoint
 * are packed and read with a false second argument on both sides. Each is written to text as its
 * ToString in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetDailyActivityAward : ProtocolBase
	{
		public int[] DailyActivity = new int[0];
		/// <summary>
		/// Both nested messages start as new objects, so DefaultToString can call ToString on them
		/// before any unpacking.
		/// </summary>
		public M2C_Resources resources = new M2C_Resources();
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] Items = new DB_ITEM_DATA[0];
		public M2C_GetDailyActivityAward()
		{
			ID = ProtocolID.M2C_GetDailyActivityAward;
		}

		public static M2C_GetDailyActivityAward Load(byte[] UnpackData)
		{
			M2C_GetDailyActivityAward kRet = new M2C_GetDailyActivityAward();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(DailyActivity);
			packer.PackProtocolBase(resources, false);
			packer.PackProtocolBase(Points, false);
			packer.PackArray(Heros);
			packer.PackArray(Items);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			DailyActivity = Unpacker.GetArray_int();
			resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			// Points must be read after resources, since PackMembers writes them in that order.
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			Items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(DailyActivity) + ',';
			p += "{" + resources.ToString() + "},";
			p += "{" + Points.ToString() + "},";
			p += ArrayToString(Heros) + ',';
			p += ArrayToString(Items) + ',';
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
			if(ParseArray(ref p, out DailyActivity) == false) return false;
			// A failure in either nested parse stops here and leaves the later arrays as they
			// were.
			if(ParseProtocol(ref p, out resources) == false) return false;
			if(ParseProtocol(ref p, out Points) == false) return false;
			if(ParseArray(ref p, out Heros) == false) return false;
			if(ParseArray(ref p, out Items) == false) return false;
			return true;
		}
	}
}
