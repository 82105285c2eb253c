/*
 * Carries the player's own DB_PVP_DATA record and an array of rival records, with no LoginID, in a
 * binary form and a comma-separated text form. Every conversion handles Self before Rivals. Each
 * Load helper creates an instance and fills it through the base Unpack or Parse.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:玩家挂掉之后获取新的对手信息
	/// 方向:模块
	/// 
	/// </summary>
	public class M2C_GetRivals : ProtocolBase
	{
		/// <summary>
		/// 玩家自己的3V3信息
		/// </summary>
		public DB_PVP_DATA Self = new DB_PVP_DATA();

		/// <summary>
		/// 对手的3V3信息
		/// </summary>
		public DB_PVP_DATA[] Rivals = new DB_PVP_DATA[0];


		/// <summary>
		/// 构造函数

		/// </summary>
		public M2C_GetRivals()
		{
			ID = ProtocolID.M2C_GetRivals;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2C_GetRivals Load(byte[] UnpackData)
		{
			M2C_GetRivals ret = new M2C_GetRivals();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2C_GetRivals Load(string p)
		{
			M2C_GetRivals ret = new M2C_GetRivals();
			ret.Parse(p);
			return ret;
		}
		
		/// <summary>
		/// 封包

		/// </summary>
		public override void DefaultPack(bool packID)
		{
			// 申请缓冲
			BinaryPacker p = new BinaryPacker();

			// ID
			if (packID)
			{
				p.PackU32((UInt32)ID);
			}

			// 数据
			PackMembers(ref p);

			// done
			Data = p.GetBuffer();
		}

		/// <summary>
		/// 打包成员数据

		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// super
			base.PackMembers(ref packer);

			// Self is packed as a nested record using the false flag that UnpackMembers also
			// passes, and the Rivals array follows it.
			packer.PackProtocolBase(Self, false);
			packer.PackArray(Rivals);
		}

		/// <summary>
		/// 解包

		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			// 数据

			BinaryUnpacker p = new BinaryUnpacker(UnpackData);

			// ID
			if (unpackID)
			{
				ID = (ProtocolID)p.GetU32();
			}

			// 成员
			UnpackMembers(ref p);

			// 解包位置
			UnpackedIndex = p.Index;
		}

		/// <summary>
		/// 解包成员

		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// super
			base.UnpackMembers(ref Unpacker);

			Self = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
			Rivals = Unpacker.GetArray_ProtocolBase<DB_PVP_DATA>();
		}

		/// <summary>
		/// to string

		/// </summary>
		public override string DefaultToString()
		{
			// super
			string ret = base.DefaultToString();
			if (ret != string.Empty)
			{
				ret = "{"+ret+"},";
			}

			// Self is wrapped in braces so that its inner commas stay grouped, while the rivals'
			// text comes from ArrayToString.
			ret += "{" + Self.ToString() + "},";
			ret += ArrayToString(Rivals) + ",";

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			 
			// Text that starts with a brace begins with a base-class section, which is skipped up
			// to and including the first "}," once the base parse succeeds.
			if (p[0] == '{')
			{
				string src = p.Substring(1);
				if (base.DefaultParse(ref src))
				{
					int index2 = src.IndexOf("},");
					if (index2 >= 0)
					{
						p = src.Substring(index2 + 2);
					}
				}
			}
			if (!ParseProtocol<DB_PVP_DATA>(ref p, out Self))
			{
				return false;
			}
			// The rival array is parsed only after Self has been read, matching the order that
			// DefaultToString writes.
			if (!ParseArray<DB_PVP_DATA>(ref p, out Rivals))
			{
				return false;
			}
			return true;
		}
	}
}
