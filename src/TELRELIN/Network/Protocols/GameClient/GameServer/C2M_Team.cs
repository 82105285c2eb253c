/*
 * Client message with a 64-bit hero value, a team byte, a position byte and an IsCancel flag.
 * PackMembers and UnpackMembers handle them in that order after the inherited part, and the text
 * form follows the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_Team : ProtocolBase
	{
		public long hero;
		/// <summary>
		/// team and pos are single bytes, so only 0 to 255 fit.
		/// </summary>
		public byte team;
		public byte pos;
		public bool IsCancel;
		public C2M_Team()
		{
			ID = ProtocolID.C2M_Team;
		}

		public static C2M_Team Load(byte[] UnpackData)
		{
			C2M_Team kRet = new C2M_Team();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(hero);
			packer.Pack_byte(team);
			packer.Pack_byte(pos);
			packer.Pack_boolean(IsCancel);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			hero = Unpacker.Get_int64();
			team = Unpacker.Get_byte();
			pos = Unpacker.Get_byte();
			IsCancel = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += hero.ToString("x") + ',';
			p += team.ToString("x") + ',';
			p += pos.ToString("x") + ',';
			// The flag is written as "1," or "0,", so hero 5, team 1, pos 3 and IsCancel true give
			// "5,1,3,1,".
			p += IsCancel ? "1," : "0,";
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
			// Each field is read in write order, and the first one that fails returns false.
			if(ParseLong(ref p,ref hero) == false) return false;
			if(ParseByte(ref p,ref team) == false) return false;
			if(ParseByte(ref p,ref pos) == false) return false;
			if(ParseBool(ref p,ref IsCancel) == false) return false;
			return true;
		}
	}
}
