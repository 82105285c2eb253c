/*
 * Message naming one item by a 64-bit UniqueID and a boolean IsLock. Both are written in that
 * order after the base fields, in the binary form and in the comma-separated text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_LockHero : ProtocolBase
	{
		public long UniqueID;
		public bool IsLock;
		public C2M_LockHero()
		{
			ID = ProtocolID.C2M_LockHero;
		}

		public static C2M_LockHero Load(byte[] UnpackData)
		{
			C2M_LockHero kRet = new C2M_LockHero();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(UniqueID);
			packer.Pack_boolean(IsLock);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			UniqueID = Unpacker.Get_int64();
			IsLock = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// UniqueID 42 with IsLock true and an empty base string yields "2a,1,".
			p += UniqueID.ToString("x") + ',';
			p += IsLock ? "1," : "0,";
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
			// The ID must parse before the flag, mirroring DefaultToString, and any failure
			// returns false.
			if(ParseLong(ref p,ref UniqueID) == false) return false;
			if(ParseBool(ref p,ref IsLock) == false) return false;
			return true;
		}
	}
}
