/*
 * Carries a world boss reward: five 32-bit amounts, arrays of item and hero records, and one
 * DB_WORLDBOSS_DATA record. PackMembers writes them in declaration order and UnpackMembers reads
 * them back in that order. DefaultToString and DefaultParse use the same sequence for the text
 * form, so a member added to one method has to be added at the same position in all four.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetWorldBossAward : ProtocolBase
	{
		public int Money;
		public int FreePoint;
		public int Exp;
		public int AP;
		public int Reputation;
		public DB_ITEM_DATA[] Item = new DB_ITEM_DATA[0];
		public DB_HERO_DATA[] Hero = new DB_HERO_DATA[0];
		public DB_WORLDBOSS_DATA WorldBoss = new DB_WORLDBOSS_DATA();
		public M2C_GetWorldBossAward()
		{
			ID = ProtocolID.M2C_GetWorldBossAward;
		}

		public static M2C_GetWorldBossAward Load(byte[] UnpackData)
		{
			M2C_GetWorldBossAward kRet = new M2C_GetWorldBossAward();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The five amounts are written one after another in this fixed order, and
			// UnpackMembers reads them back with Get_int32 in the same order.
			packer.Pack_int32(Money);
			packer.Pack_int32(FreePoint);
			packer.Pack_int32(Exp);
			packer.Pack_int32(AP);
			packer.Pack_int32(Reputation);
			packer.PackArray(Item);
			packer.PackArray(Hero);
			// The record is packed in place with a false flag, and the same flag is passed to
			// GetProtocolBase when it is read back.
			packer.PackProtocolBase(WorldBoss, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Money = Unpacker.Get_int32();
			FreePoint = Unpacker.Get_int32();
			Exp = Unpacker.Get_int32();
			AP = Unpacker.Get_int32();
			Reputation = Unpacker.Get_int32();
			Item = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			Hero = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			WorldBoss = Unpacker.GetProtocolBase<DB_WORLDBOSS_DATA>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Signed values print as two's complement hex, so a Money of -1 becomes "ffffffff,"
			// and 300 becomes "12c,".
			p += Money.ToString("x") + ',';
			p += FreePoint.ToString("x") + ',';
			p += Exp.ToString("x") + ',';
			p += AP.ToString("x") + ',';
			p += Reputation.ToString("x") + ',';
			p += ArrayToString(Item) + ',';
			p += ArrayToString(Hero) + ',';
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
			// The five amounts are parsed in the order they were printed; the first failing field
			// returns false and leaves the fields after it untouched.
			if(ParseInt(ref p,ref Money) == false) return false;
			if(ParseInt(ref p,ref FreePoint) == false) return false;
			if(ParseInt(ref p,ref Exp) == false) return false;
			if(ParseInt(ref p,ref AP) == false) return false;
			if(ParseInt(ref p,ref Reputation) == false) return false;
			if(ParseArray(ref p, out Item) == false) return false;
			if(ParseArray(ref p, out Hero) == false) return false;
			if(ParseProtocol(ref p, out WorldBoss) == false) return false;
			return true;
		}
	}
}
