/*
 * Carries a player's LoginID and one DB_PVP_DATA record, and converts them to and from bytes and
 * comma-separated text. In the binary form, the text form and the parse, LoginID comes before
 * PVPData.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:服务器转发玩家的3V3玩家信息
	/// 方向:项目

	/// </summary>
	public class A2M_GetSelfPVP : ProtocolBase
	{
		/// <summary>
		/// 玩家唯一标示
		/// </summary>
		public Int64 LoginID;

		/// <summary>
		/// 玩家的3V3信息
		/// </summary>
		public DB_PVP_DATA PVPData = new DB_PVP_DATA();


		/// <summary>
		/// 构造函数

		/// </summary>
		public A2M_GetSelfPVP()
		{
			ID = ProtocolID.A2M_GetSelfPVP;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static A2M_GetSelfPVP Load(byte[] UnpackData)
		{
			A2M_GetSelfPVP ret = new A2M_GetSelfPVP();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static A2M_GetSelfPVP Load(string p)
		{
			A2M_GetSelfPVP ret = new A2M_GetSelfPVP();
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
			// The nested record is packed with the same false flag that UnpackMembers passes to
			// GetProtocolBase, so both sides treat it the same way.
			packer.PackProtocolBase(PVPData, false);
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
			PVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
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
			ret += "{" + PVPData.ToString() + "},";

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as a successful parse and leaves every field as it was, which
			// for a new instance means LoginID 0 and a default PVPData.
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
			if (!ParseLong(ref p, ref LoginID))
			{
				return false;
			}
			// PVPData is replaced with the parsed record through out, and a false result stops the
			// parse.
			if (!ParseProtocol<DB_PVP_DATA>(ref p, out PVPData))
			{
				return false;
			}
			return true;
		}
	}
}
