/*
 * Carries one nested M2C_UpdatePoint message as Points, in a binary form and a comma-separated
 * text form. Packing writes the optional ID, then the base members, then Points, and unpacking
 * reads them back in that order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// 消息:天梯结算
	/// 方向:模块
	/// </summary>
	public class M2C_PVPTimeResult : ProtocolBase
	{
		/// <summary>
		/// 玩家积分变化情况
		/// </summary>
		public M2C_UpdatePoint Points = new M2C_UpdatePoint();


		/// <summary>
		/// 构造函数

		/// </summary>
		public M2C_PVPTimeResult()
		{
			// Each new instance is tagged with this message's ID, which DefaultPack writes only
			// when packID is true.
			ID = ProtocolID.M2C_PVPTimeResult;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2C_PVPTimeResult Load(byte[] UnpackData)
		{
			M2C_PVPTimeResult ret = new M2C_PVPTimeResult();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static M2C_PVPTimeResult Load(string p)
		{
			M2C_PVPTimeResult ret = new M2C_PVPTimeResult();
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

			// Points is packed as a whole embedded message with the false flag, and UnpackMembers
			// passes the same flag when it reads it back as M2C_UpdatePoint.
			packer.PackProtocolBase(Points, false);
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

			Points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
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

			// Points' own text is wrapped in braces so that DefaultParse can take it back as a
			// single field.
			ret += "{" + Points.ToString() + "},";

			return ret;
		}

		/// <summary>
		/// parse

		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// Empty input returns true at once, leaving Points at its current value.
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
			// Points is replaced with the parsed message through out, and a failure makes
			// DefaultParse return false.
			if (!ParseProtocol<M2C_UpdatePoint>(ref p, out Points))
			{
				return false;
			}
			return true;
		}
	}
}
