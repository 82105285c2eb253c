/*
 * Carries one array of DB_WORLDBOSS_DATA records on top of the base message, and that array is its
 * only member in both the binary and text forms.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetWorldBossRank : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array, so a new instance holds a non-null array before anything is
		/// unpacked or parsed.
		/// </summary>
		public DB_WORLDBOSS_DATA[] WorldBosses = new DB_WORLDBOSS_DATA[0];
		public M2C_GetWorldBossRank()
		{
			ID = ProtocolID.M2C_GetWorldBossRank;
		}

		public static M2C_GetWorldBossRank Load(byte[] UnpackData)
		{
			M2C_GetWorldBossRank kRet = new M2C_GetWorldBossRank();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(WorldBosses);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			WorldBosses = Unpacker.GetArray_ProtocolBase<DB_WORLDBOSS_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(WorldBosses) + ',';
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
					// IndexOf finds the first "}," left after the base parse, and p is moved past
					// it to the start of the array text.
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseArray(ref p, out WorldBosses) == false) return false;
			return true;
		}
	}
}
