/*
 * Wraps a list of mail records for the client and moves it between a binary packet and a
 * comma-separated text form, with base-class data first and the mail array after it.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_PlayerMail : ProtocolBase
	{
		public M2C_DB_MAIL_DATA[] playerMailDBData = new M2C_DB_MAIL_DATA[0];
		public M2C_PlayerMail()
		{
			ID = ProtocolID.M2C_PlayerMail;
		}

		public static M2C_PlayerMail Load(byte[] UnpackData)
		{
			M2C_PlayerMail kRet = new M2C_PlayerMail();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(playerMailDBData);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Assigns a freshly read array, so whatever the instance held before is dropped rather
			// than merged.
			playerMailDBData = Unpacker.GetArray_ProtocolBase<M2C_DB_MAIL_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(playerMailDBData) + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves playerMailDBData at its current value.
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
			if(ParseArray(ref p, out playerMailDBData) == false) return false;
			return true;
		}
	}
}
