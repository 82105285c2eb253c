/*
 * Carries a player's LoginID and an InviteID string, with no PVP record. It converts them to and
 * from bytes and comma-separated text, always with LoginID first and InviteID second.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:玩家挂掉之后获取新的对手信息
	/// 方向:项目
	/// 
	/// </summary>
	public class M2A_GetRivals : ProtocolBase
	{
		/// <summary>
		/// 玩家的唯一ID
		/// </summary>
		public Int64 LoginID;

		/// <summary>
		/// 玩家的邀请码
		/// </summary>
		public String InviteID = string.Empty;


		/// <summary>
		/// 构造函数

		/// </summary>
		public M2A_GetRivals()
		{
			ID = ProtocolID.M2A_GetRivals;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2A_GetRivals Load(byte[] UnpackData)
		{
			M2A_GetRivals ret = new M2A_GetRivals();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2A_GetRivals Load(string p)
		{
			M2A_GetRivals ret = new M2A_GetRivals();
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
			// The string follows the integer directly, so the reader must call Get_int64 before
			// Get_string.
			packer.Pack_string(InviteID);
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
			// InviteID is appended as is, with no braces and no hex conversion, so its text form
			// runs only up to the comma that follows it.
			ret += InviteID + ",";

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// Empty input returns true at once, leaving LoginID and InviteID at their current
			// values.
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
			// ParseString runs only after ParseLong has succeeded, so InviteID is never filled
			// from the text that belongs to LoginID.
			if (!ParseString(ref p, ref InviteID))
			{
				return false;
			}
			return true;
		}
	}
}
