/*
 * Message carrying an array of 64-bit hero values, packed with PackArray after the base fields and
 * read back with GetArray_long. The text form appends ArrayToString of the array plus a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SellHeros : ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array, not null, so a new message carries zero entries.
		/// </summary>
		public long[] heros = new long[0];
		public C2M_SellHeros()
		{
			ID = ProtocolID.C2M_SellHeros;
		}

		public static C2M_SellHeros Load(byte[] UnpackData)
		{
			C2M_SellHeros kRet = new C2M_SellHeros();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(heros);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			heros = Unpacker.GetArray_long();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(heros) + ',';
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
			// The out parameter forces ParseArray to assign heros on every call, whether or not it
			// succeeds.
			if(ParseArray(ref p, out heros) == false) return false;
			return true;
		}
	}
}
