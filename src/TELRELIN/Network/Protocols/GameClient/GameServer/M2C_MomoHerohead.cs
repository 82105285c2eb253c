/*
 * Carries a hero number, a newfeeling amount, the 64-bit MomoHeadTimes and a Dialog number, in
 * that order in every form. PackMembers and UnpackMembers must keep the mixed widths aligned:
 * 32-bit unsigned, 32-bit signed, 64-bit, then 32-bit signed.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_MomoHerohead : ProtocolBase
	{
		public uint hero;
		/// <summary>
		/// Unlike the 16-bit newfeeling in M2C_GiftToHero, this one is a 32-bit int in the binary
		/// form.
		/// </summary>
		public int newfeeling;
		public long MomoHeadTimes;
		public int Dialog;
		public M2C_MomoHerohead()
		{
			ID = ProtocolID.M2C_MomoHerohead;
		}

		public static M2C_MomoHerohead Load(byte[] UnpackData)
		{
			M2C_MomoHerohead kRet = new M2C_MomoHerohead();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(hero);
			packer.Pack_int32(newfeeling);
			packer.Pack_int64(MomoHeadTimes);
			packer.Pack_int32(Dialog);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			hero = Unpacker.Get_uint32();
			newfeeling = Unpacker.Get_int32();
			MomoHeadTimes = Unpacker.Get_int64();
			Dialog = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += hero.ToString("x") + ',';
			p += newfeeling.ToString("x") + ',';
			// MomoHeadTimes prints in hex like the other fields, so 4096 becomes "1000,".
			p += MomoHeadTimes.ToString("x") + ',';
			p += Dialog.ToString("x") + ',';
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
			// Each field is parsed in print order, and the first failure returns false.
			if(ParseUInt(ref p,ref hero) == false) return false;
			if(ParseInt(ref p,ref newfeeling) == false) return false;
			if(ParseLong(ref p,ref MomoHeadTimes) == false) return false;
			if(ParseInt(ref p,ref Dialog) == false) return false;
			return true;
		}
	}
}
