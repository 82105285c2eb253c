/*
 * Carries a player's LoginID and the DB_PVP_DATA record to save, in a binary form and a
 * comma-separated text form. Pack and unpack both use the order base members, LoginID, SaveData,
 * and the text form writes and parses that same order. Load builds a new instance and fills it
 * through the base Unpack or Parse.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:保存组队信息
	/// 方向:项目
	/// 天梯3V3
	/// </summary>
	public class A2M_PVPSaveTeam : ProtocolBase
	{
		/// <summary>
		/// 玩家的唯一ID
		/// </summary>
		public Int64 LoginID;

		/// <summary>
		/// 保存的数据
		/// </summary>
		public DB_PVP_DATA SaveData = new DB_PVP_DATA();


		/// <summary>
		/// 构造函数

		/// </summary>
		public A2M_PVPSaveTeam()
		{
			// Each instance starts with its own protocol ID, and DefaultUnpack replaces it only
			// when unpackID is true.
			ID = ProtocolID.A2M_PVPSaveTeam;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static A2M_PVPSaveTeam Load(byte[] UnpackData)
		{
			A2M_PVPSaveTeam ret = new A2M_PVPSaveTeam();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static A2M_PVPSaveTeam Load(string p)
		{
			A2M_PVPSaveTeam ret = new A2M_PVPSaveTeam();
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

			packer.Pack_int64(LoginID);
			packer.PackProtocolBase(SaveData, false);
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

			LoginID = Unpacker.Get_int64();
			SaveData = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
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

			ret += LoginID.ToString("x") + ",";
			// SaveData's text is wrapped in braces so that its inner commas stay grouped as one
			// field.
			ret += "{" + SaveData.ToString() + "},";

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;
			 
			// A leading brace marks a base-class section. The base section is parsed from a copy,
			// and p moves past it only when that parse succeeds.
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
			// The parse stops with false at the first field that fails, so fields after it keep
			// their earlier values.
			if (!ParseLong(ref p, ref LoginID))
			{
				return false;
			}
			if (!ParseProtocol<DB_PVP_DATA>(ref p, out SaveData))
			{
				return false;
			}
			return true;
		}
	}
}
