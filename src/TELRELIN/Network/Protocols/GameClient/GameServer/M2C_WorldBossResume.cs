/*
 * Message carrying a world boss record, a nested M2C_UpdatePoint message and a list of item
 * records. Each field is packed, unpacked, printed and parsed in that same order. Both nested
 * objects start non-null and the item array starts empty.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_WorldBossResume : ProtocolBase
	{
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
		public M2C_UpdatePoint UpdatePoint = new M2C_UpdatePoint();
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[0];
		public M2C_WorldBossResume()
		{
			ID = ProtocolID.M2C_WorldBossResume;
		}

		public static M2C_WorldBossResume Load(byte[] UnpackData)
		{
			M2C_WorldBossResume kRet = new M2C_WorldBossResume();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// UnpackMembers passes the same false flag for both objects, in the same order.
			packer.PackProtocolBase(WorldBoss, false);
			packer.PackProtocolBase(UpdatePoint, false);
			packer.PackArray(items);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
			UpdatePoint = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
			items = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += "{" + WorldBoss.ToString() + "},";
			p += "{" + UpdatePoint.ToString() + "},";
			// The item array ends the text with one comma after ArrayToString's output.
			p += ArrayToString(items) + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				// The base part is parsed only when p opens with a brace. Its text is then skipped
				// up to and including the first "},".
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseProtocol(ref p, out WorldBoss) == false) return false;
			if(ParseProtocol(ref p, out UpdatePoint) == false) return false;
			if(ParseArray(ref p, out items) == false) return false;
			return true;
		}
	}
}
