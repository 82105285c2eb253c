/*
 * Message reporting an item use: the item record, a nested resources message, a nested points
 * message and three int limits. All six fields follow the same order in PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse. The nested objects reuse their own packing and
 * text code, so the points part is laid out as in M2C_UpdatePoint.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UseItem : ProtocolBase
	{
		public DB_ITEM_DATA item = new DB_ITEM_DATA();
		public M2C_Resources resources = new M2C_Resources();
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();
		/// <summary>
		/// The three limits are plain 32-bit ints, packed after the nested objects.
		/// </summary>
		public int nFriendLimit;
		public int nHeroLimit;
		public int nItemLimit;
		public M2C_UseItem()
		{
			ID = ProtocolID.M2C_UseItem;
		}

		public static M2C_UseItem Load(byte[] UnpackData)
		{
			M2C_UseItem kRet = new M2C_UseItem();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(item, false);
			packer.PackProtocolBase(resources, false);
			packer.PackProtocolBase(Points, false);
			packer.Pack_int32(nFriendLimit);
			packer.Pack_int32(nHeroLimit);
			packer.Pack_int32(nItemLimit);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			item = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
			resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			nFriendLimit = Unpacker.Get_int32();
			nHeroLimit = Unpacker.Get_int32();
			nItemLimit = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += "{" + item.ToString() + "},";
			p += "{" + resources.ToString() + "},";
			p += "{" + Points.ToString() + "},";
			// Ints print as lower-case hex: a hero limit of 200 writes "c8,".
			p += nFriendLimit.ToString("x") + ',';
			p += nHeroLimit.ToString("x") + ',';
			p += nItemLimit.ToString("x") + ',';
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
			// The nested objects are parsed first, in the order written, then the three hex ints.
			// A failed read returns false and stops there.
			if(ParseProtocol(ref p, out item) == false) return false;
			if(ParseProtocol(ref p, out resources) == false) return false;
			if(ParseProtocol(ref p, out Points) == false) return false;
			if(ParseInt(ref p,ref nFriendLimit) == false) return false;
			if(ParseInt(ref p,ref nHeroLimit) == false) return false;
			if(ParseInt(ref p,ref nItemLimit) == false) return false;
			return true;
		}
	}
}
