/*
 * Carries an activity id, a battle id and a one-byte score between the binary packet form and a
 * hex text form. After the base part, the three fields are written and read in the same order in
 * all four member methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ACTIVITYLOG_DATA : ProtocolBase
	{
		public int nActivityID;
		public int nBattleID;
		public byte cScore;
		public M2C_ACTIVITYLOG_DATA()
		{
			ID = ProtocolID.M2C_ACTIVITYLOG_DATA;
		}

		public static M2C_ACTIVITYLOG_DATA Load(byte[] UnpackData)
		{
			M2C_ACTIVITYLOG_DATA kRet = new M2C_ACTIVITYLOG_DATA();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int32(nActivityID);
			packer.Pack_int32(nBattleID);
			// cScore is a single byte, so only values from 0 to 255 fit. The body after the base
			// part is 4 + 4 + 1 = 9 bytes.
			packer.Pack_byte(cScore);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			nActivityID = Unpacker.Get_int32();
			nBattleID = Unpacker.Get_int32();
			cScore = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += nActivityID.ToString("x") + ',';
			p += nBattleID.ToString("x") + ',';
			// For example, a score of 12 is written as "c,".
			p += cScore.ToString("x") + ',';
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
			if(ParseInt(ref p,ref nActivityID) == false) return false;
			if(ParseInt(ref p,ref nBattleID) == false) return false;
			// The score is parsed as a byte, matching its one-byte wire width.
			if(ParseByte(ref p,ref cScore) == false) return false;
			return true;
		}
	}
}
