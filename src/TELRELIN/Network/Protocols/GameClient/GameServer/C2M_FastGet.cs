/*
 * Carries two arrays of unsigned 32-bit values, uNormalAward then uActivityAward. They are packed
 * and unpacked in that order after the base members, and the text writer and parser follow the
 * same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_FastGet : ProtocolBase
	{
		/// <summary>
		/// Both arrays start empty rather than null, so a fresh instance can be packed and printed.
		/// </summary>
		public uint[] uNormalAward = new uint[0];
		public uint[] uActivityAward = new uint[0];
		public C2M_FastGet()
		{
			ID = ProtocolID.C2M_FastGet;
		}

		public static C2M_FastGet Load(byte[] UnpackData)
		{
			C2M_FastGet kRet = new C2M_FastGet();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(uNormalAward);
			packer.PackArray(uActivityAward);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			uNormalAward = Unpacker.GetArray_uint();
			uActivityAward = Unpacker.GetArray_uint();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			// Each array is turned to text by ArrayToString and then followed by a comma, like the
			// other kinds of field.
			p += ArrayToString(uNormalAward) + ',';
			p += ArrayToString(uActivityAward) + ',';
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
			if(ParseArray(ref p, out uNormalAward) == false) return false;
			if(ParseArray(ref p, out uActivityAward) == false) return false;
			return true;
		}
	}
}
