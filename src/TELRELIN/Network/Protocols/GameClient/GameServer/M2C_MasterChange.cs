/*
 * Carries the isSucess flag, one M2C_DB_GUILD_DATA record and an array of M2C_DB_GUILDMEMBER_DATA,
 * in that order for packing, unpacking, printing and parsing.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_MasterChange : ProtocolBase
	{
		public bool isSucess;
		public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
		public M2C_DB_GUILDMEMBER_DATA[] Members = new M2C_DB_GUILDMEMBER_DATA[0];
		public M2C_MasterChange()
		{
			ID = ProtocolID.M2C_MasterChange;
		}

		public static M2C_MasterChange Load(byte[] UnpackData)
		{
			M2C_MasterChange kRet = new M2C_MasterChange();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(isSucess);
			// Guild is packed in place with a false flag, between the bool and the member array,
			// and is read back with the same flag.
			packer.PackProtocolBase(Guild, false);
			packer.PackArray(Members);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			isSucess = Unpacker.Get_boolean();
			Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
			Members = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// isSucess prints as "1," or "0,", then the guild as its ToString in braces, then the
			// member array.
			p += isSucess ? "1," : "0,";
			p += "{" + Guild.ToString() + "},";
			p += ArrayToString(Members) + ',';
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
			// A failed bool parse returns false before Guild and Members are touched.
			if(ParseBool(ref p,ref isSucess) == false) return false;
			if(ParseProtocol(ref p, out Guild) == false) return false;
			if(ParseArray(ref p, out Members) == false) return false;
			return true;
		}
	}
}
