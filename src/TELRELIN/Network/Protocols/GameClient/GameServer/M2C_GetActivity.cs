/*
 * Carries one array of nested DB_ACTIVITY_DATA records after the base class's fields, each element
 * packed and read as a ProtocolBase. In text the array goes out through ArrayToString and back
 * through ParseArray.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetActivity : ProtocolBase
	{
		/// <summary>
		/// Starts empty rather than null, so DefaultToString works on a message that was never
		/// unpacked.
		/// </summary>
		public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[0];
		public M2C_GetActivity()
		{
			ID = ProtocolID.M2C_GetActivity;
		}

		public static M2C_GetActivity Load(byte[] UnpackData)
		{
			M2C_GetActivity kRet = new M2C_GetActivity();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(activityData);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			activityData = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(activityData) + ',';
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
			if(ParseArray(ref p, out activityData) == false) return false;
			return true;
		}
	}
}
