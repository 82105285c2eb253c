/*
 * Carries three lists behind the base-class data: mate records, friend records and a plain string
 * array. They are written to and read from a binary packet and a comma-separated text form in that
 * order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_RequestMate : ProtocolBase
	{
		public DB_MATE_DATA[] Mates = new DB_MATE_DATA[0];
		public M2C_DB_FRIEND_DATA[] Friends = new M2C_DB_FRIEND_DATA[0];
		/// <summary>
		/// A plain string array, unlike the two record arrays, so it goes through the string
		/// overloads and is read back with GetArray_string.
		/// </summary>
		public string[] DelFriends = new string[0];
		public M2C_RequestMate()
		{
			ID = ProtocolID.M2C_RequestMate;
		}

		public static M2C_RequestMate Load(byte[] UnpackData)
		{
			M2C_RequestMate kRet = new M2C_RequestMate();
			kRet.Unpack(UnpackData);
			return kRet;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(Mates);
			packer.PackArray(Friends);
			packer.PackArray(DelFriends);
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			Mates = Unpacker.GetArray_ProtocolBase<DB_MATE_DATA>();
			Friends = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
			// GetArray_string pairs with the PackArray call that wrote DelFriends, and it reads
			// last because that array was written last.
			DelFriends = Unpacker.GetArray_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if(p != string.Empty) p = '{' + p + "},";
			p += ArrayToString(Mates) + ',';
			p += ArrayToString(Friends) + ',';
			p += ArrayToString(DelFriends) + ',';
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
			if(ParseArray(ref p, out Mates) == false) return false;
			if(ParseArray(ref p, out Friends) == false) return false;
			// Each ParseArray call picks its element type from the out argument, so these three
			// calls must stay in the order DefaultToString writes them.
			if(ParseArray(ref p, out DelFriends) == false) return false;
			return true;
		}
	}
}
