/*
 * Message with a single flag, IsLast, packed after the base fields as a boolean, and UnpackMembers
 * must read it in that same position. The text form encodes the flag as "1," or "0,", which
 * DefaultParse reads back through ParseBool after any braced base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetWorldBossRank : ProtocolBase
	{
		public bool IsLast;
		public C2M_GetWorldBossRank()
		{
			ID = ProtocolID.C2M_GetWorldBossRank;
		}

		public static C2M_GetWorldBossRank Load(byte[] UnpackData)
		{
			C2M_GetWorldBossRank kRet = new C2M_GetWorldBossRank();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(IsLast);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			IsLast = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += IsLast ? "1," : "0,";
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			// Text such as "{...},1," carries base fields in braces, while text starting with "1,"
			// has no base block and goes straight to the flag.
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseBool(ref p,ref IsLast) == false) return false;
			return true;
		}
	}
}
