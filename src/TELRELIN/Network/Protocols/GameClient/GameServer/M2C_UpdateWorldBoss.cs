/*
 * Message wrapping one world boss record as a nested protocol object, packed inline after the base
 * fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateWorldBoss : ProtocolBase
	{
		/// <summary>
		/// Starts as a new record, so packing or printing a fresh message does not meet null.
		/// </summary>
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
		public M2C_UpdateWorldBoss()
		{
			ID = ProtocolID.M2C_UpdateWorldBoss;
		}

		public static M2C_UpdateWorldBoss Load(byte[] UnpackData)
		{
			M2C_UpdateWorldBoss kRet = new M2C_UpdateWorldBoss();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// UnpackMembers passes the same false flag for this object, so the two sides must
			// match.
			packer.PackProtocolBase(WorldBoss, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// The record's own text goes inside braces: a record printing "a,b," becomes
			// "{a,b,},".
			p += "{" + WorldBoss.ToString() + "},";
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
			if(ParseProtocol(ref p, out WorldBoss) == false) return false;
			return true;
		}
	}
}
