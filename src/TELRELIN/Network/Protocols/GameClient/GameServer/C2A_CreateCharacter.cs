/*
 * Describes a request made of an account, a version, a name and two byte fields, and converts it
 * between the binary packer form and a comma-separated text form. The order pAccount, uVersion,
 * pName, cType, cServant is fixed. UnpackMembers and DefaultParse read fields in exactly the
 * sequence PackMembers and DefaultToString write them, so reordering one side alone shifts every
 * later field.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2A_CreateCharacter : ProtocolBase
	{
		public string pAccount = string.Empty;
		public uint uVersion;
		public string pName = string.Empty;
		public byte cType;
		public byte cServant;
		public C2A_CreateCharacter()
		{
			ID = ProtocolID.C2A_CreateCharacter;
		}

		public static C2A_CreateCharacter Load(byte[] UnpackData)
		{
			C2A_CreateCharacter kRet = new C2A_CreateCharacter();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pAccount);
			packer.Pack_uint32(uVersion);
			packer.Pack_string(pName);
			packer.Pack_byte(cType);
			packer.Pack_byte(cServant);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pAccount = Unpacker.Get_string();
			uVersion = Unpacker.Get_uint32();
			pName = Unpacker.Get_string();
			cType = Unpacker.Get_byte();
			cServant = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += pAccount + ',';
			// Numbers are printed in lowercase hex without a prefix, so uVersion 255 becomes "ff,"
			// and cType 10 becomes "a,"; the text form never holds them in decimal.
			p += uVersion.ToString("x") + ',';
			p += pName + ',';
			p += cType.ToString("x") + ',';
			p += cServant.ToString("x") + ',';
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
			if(ParseString(ref p,ref pAccount) == false) return false;
			if(ParseUInt(ref p,ref uVersion) == false) return false;
			if(ParseString(ref p,ref pName) == false) return false;
			if(ParseByte(ref p,ref cType) == false) return false;
			if(ParseByte(ref p,ref cServant) == false) return false;
			return true;
		}
	}
}
