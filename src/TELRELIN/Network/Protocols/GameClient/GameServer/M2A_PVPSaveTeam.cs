/*
 * Carries a player's LoginID and InviteID, an array of DB_HERO_DATA records, and a whole
 * C2M_PVPSaveTeam message as SaveData. In binary and text form the fields go in the order base
 * members, LoginID, InviteID, Heros, SaveData. Because SaveData is itself a message, its HeroUIDs
 * array and IsDef flag travel nested inside this one and are packed and printed by that class's
 * own methods.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:保存组队信息
	/// 方向:
	/// 天梯3V3
	/// </summary>
	public class M2A_PVPSaveTeam : ProtocolBase
	{
		/// <summary>
		/// 玩家的唯一ID
		/// </summary>
		public Int64 LoginID;

		/// <summary>
		/// 玩家的邀请码
		/// </summary>
		public String InviteID;

		/// <summary>
		/// 玩家保存的英雄信息
		/// </summary>
		public DB_HERO_DATA[] Heros = new DB_HERO_DATA[0];

		/// <summary>
		/// 保存的数据
		/// </summary>
		public C2M_PVPSaveTeam SaveData = new C2M_PVPSaveTeam();


		/// <summary>
		/// 构造函数

		/// </summary>
		public M2A_PVPSaveTeam()
		{
			ID = ProtocolID.M2A_PVPSaveTeam;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2A_PVPSaveTeam Load(byte[] UnpackData)
		{
			M2A_PVPSaveTeam ret = new M2A_PVPSaveTeam();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2A_PVPSaveTeam Load(string p)
		{
			M2A_PVPSaveTeam ret = new M2A_PVPSaveTeam();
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
			packer.Pack_string(InviteID);
			// Heros is packed as a whole array before SaveData, and UnpackMembers reads it with
			// GetArray_ProtocolBase in the same place.
			packer.PackArray(Heros);
			// The nested message is packed with the false flag, and UnpackMembers passes the same
			// flag to GetProtocolBase<C2M_PVPSaveTeam>.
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
			InviteID = Unpacker.Get_string();
			Heros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			SaveData = Unpacker.GetProtocolBase<C2M_PVPSaveTeam>(false);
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
			ret += InviteID + ",";
			ret += ArrayToString(Heros) + ",";
			// SaveData's own text, for example its hero array followed by "1," when IsDef is true,
			// is wrapped in braces so that it reads back as one field.
			ret += "{" + SaveData.ToString() + "},";

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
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
			if (!ParseString(ref p, ref InviteID))
			{
				return false;
			}
			if (!ParseArray<DB_HERO_DATA>(ref p, out Heros))
			{
				return false;
			}
			// SaveData is parsed last and replaced through out, and a failure on any earlier field
			// stops the parse before this point.
			if (!ParseProtocol<C2M_PVPSaveTeam>(ref p, out SaveData))
			{
				return false;
			}
			return true;
		}
	}
}
