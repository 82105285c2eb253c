/*
 * Pairs a sender ID string with a nested M2C_Resources record. The binary form writes the string
 * and then the record, and the text form writes the string followed by the record's own text
 * inside braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ReciveEnergy : ProtocolBase
	{
		public string pSenderID = string.Empty;
		/// <summary>
		/// Starts as a new instance so DefaultToString can call ToString on it before anything has
		/// been unpacked.
		/// </summary>
		public M2C_Resources NewData = new M2C_Resources();
		public M2C_ReciveEnergy()
		{
			ID = ProtocolID.M2C_ReciveEnergy;
		}

		public static M2C_ReciveEnergy Load(byte[] UnpackData)
		{
			M2C_ReciveEnergy kRet = new M2C_ReciveEnergy();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pSenderID);
			// The same false argument is passed to GetProtocolBase in UnpackMembers, which keeps
			// writes and reads in step.
			packer.PackProtocolBase(NewData, false);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pSenderID = Unpacker.Get_string();
			NewData = Unpacker.GetProtocolBase<M2C_Resources>(false);
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += pSenderID + ',';
			p += "{" + NewData.ToString() + "},";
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
			if(ParseString(ref p,ref pSenderID) == false) return false;
			// ParseProtocol assigns NewData through its out parameter, replacing the instance
			// rather than filling it in place.
			if(ParseProtocol(ref p, out NewData) == false) return false;
			return true;
		}
	}
}
