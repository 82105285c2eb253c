/*
 * Carries a 16-bit ticket count and an embedded points update, in binary and text form. The ticket
 * is written and read before the embedded record in all four member methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_BattleReborn : ProtocolBase
	{
		/// <summary>
		/// ticket is a short packed with Pack_int16, so its range is -32768 to 32767. Negative
		/// values print as four hex digits; for example, -1 becomes "ffff".
		/// </summary>
		public short ticket;
		public M2C_UpdatePoint points = new M2C_UpdatePoint();
		public M2C_BattleReborn()
		{
			ID = ProtocolID.M2C_BattleReborn;
		}

		public static M2C_BattleReborn Load(byte[] UnpackData)
		{
			M2C_BattleReborn kRet = new M2C_BattleReborn();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int16(ticket);
			packer.PackProtocolBase(points, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ticket = Unpacker.Get_int16();
			// points is replaced by the record the unpacker returns, so the instance from the
			// field initializer does not survive a load.
			points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ticket.ToString("x") + ',';
			p += "{" + points.ToString() + "},";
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
			if(ParseShort(ref p,ref ticket) == false) return false;
			// points is passed with out, so it is reassigned even if parsing fails.
			if(ParseProtocol(ref p, out points) == false) return false;
			return true;
		}
	}
}
