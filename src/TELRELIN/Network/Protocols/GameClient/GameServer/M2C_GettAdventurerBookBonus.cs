/*
 * Carries two nested records, a DB_HEROBOOK_DATA and a DB_ACTIVITYAWARD_DATA. Each is packed in
 * place with a false flag and read back with the same flag, in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GettAdventurerBookBonus : ProtocolBase
	{
		/// <summary>
		/// Both records are created up front so ToString can be called on them before any unpack;
		/// UnpackMembers and DefaultParse replace them.
		/// </summary>
		public DB_HEROBOOK_DATA dbBookData = new DB_HEROBOOK_DATA();
		public DB_ACTIVITYAWARD_DATA bonusData = new DB_ACTIVITYAWARD_DATA();
		public M2C_GettAdventurerBookBonus()
		{
			ID = ProtocolID.M2C_GettAdventurerBookBonus;
		}

		public static M2C_GettAdventurerBookBonus Load(byte[] UnpackData)
		{
			M2C_GettAdventurerBookBonus kRet = new M2C_GettAdventurerBookBonus();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(dbBookData, false);
			packer.PackProtocolBase(bonusData, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			dbBookData = Unpacker.GetProtocolBase<DB_HEROBOOK_DATA>(false);
			bonusData = Unpacker.GetProtocolBase<DB_ACTIVITYAWARD_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Each record prints as its own ToString wrapped in braces and followed by a comma, so
			// the two records give "{...},{...},".
			p += "{" + dbBookData.ToString() + "},";
			p += "{" + bonusData.ToString() + "},";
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
			// If dbBookData fails to parse, bonusData is not tried and false is returned.
			if(ParseProtocol(ref p, out dbBookData) == false) return false;
			if(ParseProtocol(ref p, out bonusData) == false) return false;
			return true;
		}
	}
}
