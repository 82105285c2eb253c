/*
 * Carries one signed 16-bit count, packed as int16 after the base members and shown in text as
 * lowercase hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_BattleReborn : ProtocolBase
	{
		public short order_count;
		public C2M_BattleReborn()
		{
			ID = ProtocolID.C2M_BattleReborn;
		}

		public static C2M_BattleReborn Load(byte[] UnpackData)
		{
			C2M_BattleReborn kRet = new C2M_BattleReborn();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int16(order_count);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			order_count = Unpacker.Get_int16();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// A short prints in hex over 16 bits, so 20 becomes "14," and -1 becomes "ffff,".
			p += order_count.ToString("x") + ',';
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
			// ParseShort fills order_count from the text that remains after any braced base
			// section.
			if(ParseShort(ref p,ref order_count) == false) return false;
			return true;
		}
	}
}
