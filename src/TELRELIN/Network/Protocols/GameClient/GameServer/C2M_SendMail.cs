/*
 * Client message that carries a mail as four strings: receiver ID, receiver name, title and body.
 * The binary and text forms both use that order after the inherited part, and DefaultParse fills
 * the fields one at a time.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SendMail : ProtocolBase
	{
		/// <summary>
		/// All four strings start empty, not null.
		/// </summary>
		public string ReceiverID = string.Empty;
		public string Receiver = string.Empty;
		public string Title = string.Empty;
		public string Content = string.Empty;
		public C2M_SendMail()
		{
			ID = ProtocolID.C2M_SendMail;
		}

		public static C2M_SendMail Load(byte[] UnpackData)
		{
			C2M_SendMail kRet = new C2M_SendMail();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(ReceiverID);
			packer.Pack_string(Receiver);
			packer.Pack_string(Title);
			packer.Pack_string(Content);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ReceiverID = Unpacker.Get_string();
			Receiver = Unpacker.Get_string();
			Title = Unpacker.Get_string();
			Content = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ReceiverID + ',';
			p += Receiver + ',';
			p += Title + ',';
			p += Content + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				// The inherited part is parsed from the text after '{', and p moves past the
				// closing "}," only when that parse succeeds and the marker is found.
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			// Parsing stops at the first field that fails, and the fields after it are not read.
			if(ParseString(ref p,ref ReceiverID) == false) return false;
			if(ParseString(ref p,ref Receiver) == false) return false;
			if(ParseString(ref p,ref Title) == false) return false;
			if(ParseString(ref p,ref Content) == false) return false;
			return true;
		}
	}
}
