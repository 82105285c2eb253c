/*
 * Carries a lock type number and a lock ID string, packed as a 32-bit integer followed by a string
 * after the base members and read back in the same order by UnpackMembers.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_AccountLock : ProtocolBase
	{
		public int cLockType;
		public string pLockID = string.Empty;
		public C2M_AccountLock()
		{
			ID = ProtocolID.C2M_AccountLock;
		}

		public static C2M_AccountLock Load(byte[] UnpackData)
		{
			C2M_AccountLock kRet = new C2M_AccountLock();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(cLockType);
			packer.Pack_string(pLockID);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cLockType = Unpacker.Get_int32();
			pLockID = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Hex printing of a signed int shows negatives in two's complement, so cLockType -1 is
			// written as "ffffffff,".
			p += cLockType.ToString("x") + ',';
			p += pLockID + ',';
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
			// The number is parsed before the string, mirroring DefaultToString; a failure on
			// either stops parsing and returns false.
			if(ParseInt(ref p,ref cLockType) == false) return false;
			if(ParseString(ref p,ref pLockID) == false) return false;
			return true;
		}
	}
}
