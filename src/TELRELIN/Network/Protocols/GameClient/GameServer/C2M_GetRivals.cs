namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:玩家挂掉之后获取新的对手信息
	/// 方向:	模块
	/// 
	/// </summary>
	public class C2M_GetRivals : ProtocolBase
	{
		/// <summary>
		/// 构造函数

		/// </summary>
		public C2M_GetRivals()
		{
			// This message has no fields of its own, so the packed body is only what the base
			// writes, plus the ID when packID is true.
			ID = ProtocolID.C2M_GetRivals;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static C2M_GetRivals Load(byte[] UnpackData)
		{
			C2M_GetRivals ret = new C2M_GetRivals();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static C2M_GetRivals Load(string p)
		{
			C2M_GetRivals ret = new C2M_GetRivals();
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

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// With no fields, an empty string or a lone base block is all this parser will ever
			// see.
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

			// Anything left after the base block is ignored, so trailing text never causes a
			// failure.
			return true;
		}
	}
}
