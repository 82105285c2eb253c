/*
 * Carries a single saved DB_PVP_DATA record, with no player identifier, in a binary form and a
 * comma-separated text form. The ID is optional in the binary form, the base members come next,
 * and SaveData comes last.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:保存组队信息
	/// 方向:模块
	/// 天梯3V3
	/// </summary>
	public class M2C_PVPSaveTeam : ProtocolBase
	{
		/// <summary>
		/// 保存的数据
		/// </summary>
		public DB_PVP_DATA SaveData = new DB_PVP_DATA();


		/// <summary>
		/// 构造函数

		/// </summary>
		public M2C_PVPSaveTeam()
		{
			ID = ProtocolID.M2C_PVPSaveTeam;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2C_PVPSaveTeam Load(byte[] UnpackData)
		{
			// Load builds a fresh instance, so its ID is already set before Unpack possibly
			// overwrites it from the buffer.
			M2C_PVPSaveTeam ret = new M2C_PVPSaveTeam();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2C_PVPSaveTeam Load(string p)
		{
			M2C_PVPSaveTeam ret = new M2C_PVPSaveTeam();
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

			// The nested record is written with the false flag that UnpackMembers also passes to
			// GetProtocolBase.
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

			// The record's text is wrapped in braces, so it reads as one field even though it
			// contains commas.
			ret += "{" + SaveData.ToString() + "},";

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and leaves SaveData as it was, for a new instance a default
			// record.
			if (p == string.Empty) return true;
			 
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
			// ParseProtocol replaces SaveData through out, and a false result makes the whole
			// parse fail.
			if (!ParseProtocol<DB_PVP_DATA>(ref p, out SaveData))
			{
				return false;
			}
			return true;
		}
	}
}
