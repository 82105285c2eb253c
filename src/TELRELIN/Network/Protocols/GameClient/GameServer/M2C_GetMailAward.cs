/*
 * Carries the result of one mail award: an id, nested M2C_UpdatePoint and M2C_Resources messages,
 * and arrays of hero and item records. Each nested message is packed in place with a false flag
 * and read back with the same flag. Every member keeps one order across PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse, so a new member must go at the same position in
 * all four.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetMailAward : ProtocolBase
	{
		public long UniqID;
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		public M2C_Resources Resources = new M2C_Resources();
		public DB_HERO_DATA[] heros = new DB_HERO_DATA[0];
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		public M2C_GetMailAward()
		{
			ID = ProtocolID.M2C_GetMailAward;
		}

		public static M2C_GetMailAward Load(byte[] UnpackData)
		{
			M2C_GetMailAward kRet = new M2C_GetMailAward();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UniqID);
			// The same false flag is passed to GetProtocolBase when this member is read back.
			packer.PackProtocolBase(Points, false);
			packer.PackProtocolBase(Resources, false);
			packer.PackArray(heros);
			packer.PackArray(items);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqID = Unpacker.Get_int64();
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += UniqID.ToString("x") + ',';
			// Nested messages print through their own ToString inside braces, so the text nests; a
			// UniqID of 16 prints as "10,".
			p += "{" + Points.ToString() + "},";
			p += "{" + Resources.ToString() + "},";
			p += ArrayToString(heros) + ',';
			p += ArrayToString(items) + ',';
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
			// Each Parse call takes its value from p in turn, and the first failure returns false,
			// leaving the members parsed before it already set.
			if(ParseLong(ref p,ref UniqID) == false) return false;
			if(ParseProtocol(ref p, out Points) == false) return false;
			if(ParseProtocol(ref p, out Resources) == false) return false;
			if(ParseArray(ref p, out heros) == false) return false;
			if(ParseArray(ref p, out items) == false) return false;
			return true;
		}
	}
}
