/*
 * Carries a win flag and an array of 16-bit values. The flag is always packed before the array,
 * and both readers take them in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_BattleResult : ProtocolBase
	{
		public bool bIsWin;
		/// <summary>
		/// Starts as an empty array rather than null, so PackArray and ArrayToString get an array
		/// even if nothing was assigned.
		/// </summary>
		public short[] orders = new short[0];
		public C2M_BattleResult()
		{
			ID = ProtocolID.C2M_BattleResult;
		}

		public static C2M_BattleResult Load(byte[] UnpackData)
		{
			C2M_BattleResult kRet = new C2M_BattleResult();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(bIsWin);
			packer.PackArray(orders);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			bIsWin = Unpacker.Get_boolean();
			orders = Unpacker.GetArray_int16();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += bIsWin ? "1," : "0,";
			p += ArrayToString(orders) + ',';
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
			if(ParseBool(ref p,ref bIsWin) == false) return false;
			// Because orders is an out argument, ParseArray must assign it on every return, so
			// even a failed parse can replace the previous array.
			if(ParseArray(ref p, out orders) == false) return false;
			return true;
		}
	}
}
