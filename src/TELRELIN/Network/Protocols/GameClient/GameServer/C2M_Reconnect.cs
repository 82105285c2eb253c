/*
 * Message carrying a 64-bit login_id, a string sAccount and an int patch_type, packed in that
 * order after the base fields and unpacked in the same order. The text form lists login_id and
 * patch_type in hex with the account string between them.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_Reconnect : ProtocolBase
	{
		/// <summary>
		/// Members take C#'s default values 0, 1 and 2, and since patch_type is a plain int, these
		/// values are not checked when packing or parsing.
		/// </summary>
		public enum PatchType
		{
			TYPE_PC,
			TYPE_ANDROID,
			TYPE_IPHONE,
		}

		public long login_id;
		public string sAccount = string.Empty;
		public int patch_type;
		public C2M_Reconnect()
		{
			ID = ProtocolID.C2M_Reconnect;
		}

		public static C2M_Reconnect Load(byte[] UnpackData)
		{
			C2M_Reconnect kRet = new C2M_Reconnect();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_string(sAccount);
			packer.Pack_int32(patch_type);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			sAccount = Unpacker.Get_string();
			patch_type = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Example: login_id 255, sAccount "x" and patch_type 1 give "ff,x,1," after any base
			// block.
			p += login_id.ToString("x") + ',';
			p += sAccount + ',';
			p += patch_type.ToString("x") + ',';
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
			if(ParseLong(ref p,ref login_id) == false) return false;
			if(ParseString(ref p,ref sAccount) == false) return false;
			if(ParseInt(ref p,ref patch_type) == false) return false;
			return true;
		}
	}
}
