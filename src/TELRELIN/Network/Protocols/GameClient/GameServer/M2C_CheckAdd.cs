/*
 * Carries two flags and an embedded friend record, in binary and text form. The two booleans come
 * first and the friend record last in every member method.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_CheckAdd : ProtocolBase
	{
		public bool IsAgree;
		public bool IsAdd;
		public M2C_DB_FRIEND_DATA Friend = new M2C_DB_FRIEND_DATA();
		public M2C_CheckAdd()
		{
			ID = ProtocolID.M2C_CheckAdd;
		}

		public static M2C_CheckAdd Load(byte[] UnpackData)
		{
			M2C_CheckAdd kRet = new M2C_CheckAdd();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// IsAgree is written before IsAdd, and UnpackMembers reads them back in that same
			// order.
			packer.Pack_boolean(IsAgree);
			packer.Pack_boolean(IsAdd);
			packer.PackProtocolBase(Friend, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			IsAgree = Unpacker.Get_boolean();
			IsAdd = Unpacker.Get_boolean();
			Friend = Unpacker.GetProtocolBase<M2C_DB_FRIEND_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Booleans are written as "1" or "0", not as True or False.
			p += IsAgree ? "1," : "0,";
			p += IsAdd ? "1," : "0,";
			p += "{" + Friend.ToString() + "},";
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
			// The two flags are parsed in the same order DefaultToString writes them.
			if(ParseBool(ref p,ref IsAgree) == false) return false;
			if(ParseBool(ref p,ref IsAdd) == false) return false;
			if(ParseProtocol(ref p, out Friend) == false) return false;
			return true;
		}
	}
}
