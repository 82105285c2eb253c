/*
 * Message carrying an array of ints, packed as one array in binary and written as one array item
 * in the comma-separated text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdataDailyActivity : ProtocolBase
	{
		/// <summary>
		/// Starts empty rather than null, so a fresh message packs and prints an empty list.
		/// </summary>
		public int[] DailyActivity = new int[0];
		public M2C_UpdataDailyActivity()
		{
			ID = ProtocolID.M2C_UpdataDailyActivity;
		}

		public static M2C_UpdataDailyActivity Load(byte[] UnpackData)
		{
			M2C_UpdataDailyActivity kRet = new M2C_UpdataDailyActivity();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(DailyActivity);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			DailyActivity = Unpacker.GetArray_int();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(DailyActivity) + ',';
			return p;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty) return true;
			// With a leading brace, the base fields parse from the text after it. p only moves
			// past the first "}," if that base parse succeeds; otherwise p still begins with the
			// brace when ParseArray runs.
			if(p[0] == '{')
			{
				string _p = p.Substring(1);
				if(base.DefaultParse(ref _p))
				{
					int index = _p.IndexOf("},");
					if(index >= 0) p = _p.Substring(index+2);
				}
			}
			if(ParseArray(ref p, out DailyActivity) == false) return false;
			return true;
		}
	}
}
