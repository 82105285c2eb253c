namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:保存组队信息
	/// 方向:	模块
	/// 天梯3V3
	/// </summary>
	public class C2M_PVPSaveTeam : ProtocolBase
	{
		/// <summary>
		/// 阵容中的英雄UID
		/// </summary>
		public Int64[] HeroUIDs = new Int64[3];

		/// <summary>
		/// 是否防守阵型
		/// </summary>
		public Boolean IsDef = true;


		/// <summary>
		/// 构造函数

		/// </summary>
		public C2M_PVPSaveTeam()
		{
			ID = ProtocolID.C2M_PVPSaveTeam;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static C2M_PVPSaveTeam Load(byte[] UnpackData)
		{
			C2M_PVPSaveTeam ret = new C2M_PVPSaveTeam();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static C2M_PVPSaveTeam Load(string p)
		{
			C2M_PVPSaveTeam ret = new C2M_PVPSaveTeam();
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

			// The array goes out with whatever length it has. Three slots are only the default,
			// and the receiver takes the length from the data.
			packer.PackArray(HeroUIDs);
			packer.Pack_boolean(IsDef);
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

			// This replaces the default three-slot array with the unpacked one, so its length may
			// differ from three.
			HeroUIDs = Unpacker.GetArray_int64();
			IsDef = Unpacker.Get_boolean();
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

			ret += ArrayToString(HeroUIDs) + ",";
			// A bool is written as "1" or "0" plus a comma, and ParseBool has to accept that form.
			ret += (IsDef ? "1," : "0,");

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
			// Fields are parsed in the same order ToString writes them. A failure returns false at
			// once and leaves the later fields at their defaults.
			if (!ParseArray(ref p, out HeroUIDs))
			{
				return false;
			}
			if (!ParseBool(ref p, ref IsDef))
			{
				return false;
			}
			return true;
		}
	}
}
