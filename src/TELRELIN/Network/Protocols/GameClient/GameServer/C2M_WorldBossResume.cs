/*
 * Client message with a 64-bit Item_uid and a UsePoint flag, handled in that order after the
 * inherited part in both binary and text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_WorldBossResume : ProtocolBase
	{
		public long Item_uid;
		public bool UsePoint;
		public C2M_WorldBossResume()
		{
			ID = ProtocolID.C2M_WorldBossResume;
		}

		public static C2M_WorldBossResume Load(byte[] UnpackData)
		{
			C2M_WorldBossResume kRet = new C2M_WorldBossResume();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(Item_uid);
			// The flag is written with Pack_boolean and must be read with Get_boolean at the same
			// position.
			packer.Pack_boolean(UsePoint);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Item_uid = Unpacker.Get_int64();
			UsePoint = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += Item_uid.ToString("x") + ',';
			// In text, Item_uid 10 and UsePoint true give "a,1,".
			p += UsePoint ? "1," : "0,";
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
			if(ParseLong(ref p,ref Item_uid) == false) return false;
			// The flag is read only after Item_uid parses.
			if(ParseBool(ref p,ref UsePoint) == false) return false;
			return true;
		}
	}
}
