/*
 * Message carrying four 64-bit point totals. It is used alone and also nested inside other
 * messages, packed between their own fields. The binary and text forms both keep the order lPoint,
 * lTotalPoint, lFreePoint, lTotalFreePoint, so reordering one list without the others misreads
 * every later value.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdatePoint : ProtocolBase
	{
		public long lPoint;
		public long lTotalPoint;
		public long lFreePoint;
		public long lTotalFreePoint;
		public M2C_UpdatePoint()
		{
			ID = ProtocolID.M2C_UpdatePoint;
		}

		public static M2C_UpdatePoint Load(byte[] UnpackData)
		{
			M2C_UpdatePoint kRet = new M2C_UpdatePoint();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(lPoint);
			packer.Pack_int64(lTotalPoint);
			packer.Pack_int64(lFreePoint);
			packer.Pack_int64(lTotalFreePoint);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lPoint = Unpacker.Get_int64();
			lTotalPoint = Unpacker.Get_int64();
			lFreePoint = Unpacker.Get_int64();
			lTotalFreePoint = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Each value is lower-case hex followed by a comma: lPoint 4096 with the rest 0 gives
			// "1000,0,0,0,".
			p += lPoint.ToString("x") + ',';
			p += lTotalPoint.ToString("x") + ',';
			p += lFreePoint.ToString("x") + ',';
			p += lTotalFreePoint.ToString("x") + ',';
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
			// The four reads run in text order. The first failure returns false and leaves the
			// later fields untouched.
			if(ParseLong(ref p,ref lPoint) == false) return false;
			if(ParseLong(ref p,ref lTotalPoint) == false) return false;
			if(ParseLong(ref p,ref lFreePoint) == false) return false;
			if(ParseLong(ref p,ref lTotalFreePoint) == false) return false;
			return true;
		}
	}
}
