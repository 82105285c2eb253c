using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// The player's teams, four slots each; a slot holds a hero uniqID or 0.
	/// </summary>
	public class M2C_Team : ProtocolBase
	{
		public long[] team = new long[0];
		public M2C_Team()
		{
			ID = ProtocolID.M2C_Team;
		}

		public static M2C_Team Load(byte[] UnpackData)
		{
			M2C_Team kRet = new M2C_Team();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(team);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			team = Unpacker.GetArray_long();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(team) + ',';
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
			if(ParseArray(ref p, out team) == false) return false;
			return true;
		}

		/// <summary>
		/// Slot of position pos (1 to 4, 1 the leader) of team in the flat team array.
		/// </summary>
		public static int IndexOf(int team, int pos)
		{
			return team * 4 + pos - 1;
		}
	}
}
