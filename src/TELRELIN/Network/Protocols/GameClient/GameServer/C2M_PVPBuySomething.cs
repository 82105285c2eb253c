namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:购买天梯商店的物品
	/// 方向:	模块
	/// 
	/// </summary>
	public class C2M_PVPBuySomething : ProtocolBase
	{
		/// <summary>
		/// 天梯商店的物品ID
		/// </summary>
		public UInt32 PVPShopID;


		/// <summary>
		/// 构造函数

		/// </summary>
		public C2M_PVPBuySomething()
		{
			ID = ProtocolID.C2M_PVPBuySomething;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static C2M_PVPBuySomething Load(byte[] UnpackData)
		{
			C2M_PVPBuySomething ret = new C2M_PVPBuySomething();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static C2M_PVPBuySomething Load(string p)
		{
			C2M_PVPBuySomething ret = new C2M_PVPBuySomething();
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

			// PVPShopID is packed as an unsigned 32-bit value, so values above int.MaxValue still
			// go out unchanged.
			packer.Pack_uint32(PVPShopID);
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

			PVPShopID = Unpacker.Get_uint32();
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

			// The hexadecimal form means shop ID 26 prints as "1a", so ParseUInt must read it as
			// hex.
			ret += PVPShopID.ToString("x") + ",";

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
			// If the ID fails to parse, this returns false and PVPShopID keeps its previous value,
			// which is 0 on a fresh instance.
			if (!ParseUInt(ref p, ref PVPShopID))
			{
				return false;
			}
			return true;
		}
	}
}
