/*
 * Message carrying an unsigned 32-bit uAwardID and a one-byte cType. PackMembers writes them after
 * the base fields in that order, and UnpackMembers reads them back the same way. The text form
 * gives both in hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SaveAward : ProtocolBase
	{
		public uint uAwardID;
		public byte cType;
		public C2M_SaveAward()
		{
			ID = ProtocolID.C2M_SaveAward;
		}

		public static C2M_SaveAward Load(byte[] UnpackData)
		{
			C2M_SaveAward kRet = new C2M_SaveAward();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(uAwardID);
			packer.Pack_byte(cType);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uAwardID = Unpacker.Get_uint32();
			cType = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += uAwardID.ToString("x") + ',';
			// uAwardID 17 and cType 255 give "11,ff,"; because cType ranges over 0 to 255, it
			// takes two hex digits at most.
			p += cType.ToString("x") + ',';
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
			if(ParseUInt(ref p,ref uAwardID) == false) return false;
			// ParseByte reads cType after the award ID, and a failure returns false.
			if(ParseByte(ref p,ref cType) == false) return false;
			return true;
		}
	}
}
