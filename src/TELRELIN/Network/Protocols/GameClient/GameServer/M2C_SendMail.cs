/*
 * Message with a success flag and a text, packed to bytes and read back in one fixed order. It
 * also has a comma-separated text form, where a non-empty base part comes first in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SendMail : ProtocolBase
	{
		public bool IsSuccess;
		public string Msg = string.Empty;
		public M2C_SendMail()
		{
			ID = ProtocolID.M2C_SendMail;
		}

		public static M2C_SendMail Load(byte[] UnpackData)
		{
			M2C_SendMail kRet = new M2C_SendMail();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// UnpackMembers reads the fields in this same order, so the two methods must change
			// together.
			packer.Pack_boolean(IsSuccess);
			packer.Pack_string(Msg);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			IsSuccess = Unpacker.Get_boolean();
			Msg = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The flag is written as "1," for true and "0," for false.
			p += IsSuccess ? "1," : "0,";
			p += Msg + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			// A leading brace marks the base part: the base fields are parsed from the text after
			// it, and p then moves past the first "}," found.
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseBool(ref p,ref IsSuccess) == false) return false;
			if(ParseString(ref p,ref Msg) == false) return false;
			return true;
		}
	}
}
