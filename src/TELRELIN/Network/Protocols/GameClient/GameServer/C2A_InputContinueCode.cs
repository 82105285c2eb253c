/*
 * Holds a continue ID and a password and converts them between the binary packer form and a text
 * form. Both the binary reader and the text reader take ContinueID first and Password second,
 * matching the writers.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2A_InputContinueCode : ProtocolBase
	{
		public string ContinueID = string.Empty;
		public string Password = string.Empty;
		public C2A_InputContinueCode()
		{
			ID = ProtocolID.C2A_InputContinueCode;
		}

		public static C2A_InputContinueCode Load(byte[] UnpackData)
		{
			C2A_InputContinueCode kRet = new C2A_InputContinueCode();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(ContinueID);
			packer.Pack_string(Password);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ContinueID = Unpacker.Get_string();
			Password = Unpacker.Get_string();
		}

		/// <summary>
		/// Any base members come first, wrapped as "{...}," ahead of this class's fields.
		/// </summary>
		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The password is appended as plain text like any other string field, so whatever
			// prints this object's default text shows it in full.
			p += ContinueID + ',';
			p += Password + ',';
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
			if(ParseString(ref p,ref ContinueID) == false) return false;
			if(ParseString(ref p,ref Password) == false) return false;
			return true;
		}
	}
}
