namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:天梯结算
	/// 方向:
	/// </summary>
	public class M2A_PVPTimeResult : ProtocolBase
	{
		/// <summary>
		/// 对手的邀请码
		/// </summary>
		public String InviteID = string.Empty;


		/// <summary>
		/// 构造函数

		/// </summary>
		public M2A_PVPTimeResult()
		{
			ID = ProtocolID.M2A_PVPTimeResult;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2A_PVPTimeResult Load(byte[] UnpackData)
		{
			M2A_PVPTimeResult ret = new M2A_PVPTimeResult();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2A_PVPTimeResult Load(string p)
		{
			M2A_PVPTimeResult ret = new M2A_PVPTimeResult();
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

			// The whole payload is one length-carrying string, so an empty InviteID still takes
			// the string's header bytes.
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

			// InviteID is replaced even if it decodes to empty, so the default is overwritten on
			// every unpack.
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

			// InviteID is written raw, so a comma inside it would break the parse that follows.
			ret += InviteID + ",";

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
			// ParseString reads up to the next separator, so a comma inside InviteID would cut it
			// short.
			if (!ParseString(ref p, ref InviteID))
			{
				return false;
			}
			return true;
		}
	}
}
