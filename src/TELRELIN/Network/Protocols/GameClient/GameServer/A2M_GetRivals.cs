/*
 * Carries a player's LoginID, that player's own DB_PVP_DATA record and an array of rival
 * DB_PVP_DATA records, in a binary form and a comma-separated text form. PackMembers writes the
 * base members and then LoginID, Self and Rivals, and UnpackMembers reads them back in exactly
 * that order. DefaultToString and DefaultParse use the same order, so a new field must sit at the
 * same position in all four methods. Each Load helper builds a fresh instance and fills it through
 * the base class's Unpack or Parse.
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
	public class A2M_GetRivals : ProtocolBase
	{
		/// <summary>
		/// 玩家的唯一ID
		/// </summary>
		public Int64 LoginID;

		/// <summary>
		/// 玩家自己的3V3信息
		/// </summary>
		public DB_PVP_DATA Self = new DB_PVP_DATA();

		/// <summary>
		/// 对手的3V3信息
		/// </summary>
		public DB_PVP_DATA[] Rivals = new DB_PVP_DATA[0];


		/// <summary>
		/// 构造函数

		/// </summary>
		public A2M_GetRivals()
		{
			ID = ProtocolID.A2M_GetRivals;
		}


		/// <summary>
		/// 读取数据

		/// </summary>
		public static A2M_GetRivals Load(byte[] UnpackData)
		{
			A2M_GetRivals ret = new A2M_GetRivals();
			ret.Unpack(UnpackData);
			return ret;
		}
		
		/// <summary>
		/// 读取数据

		/// </summary>
		public static A2M_GetRivals Load(string p)
		{
			A2M_GetRivals ret = new A2M_GetRivals();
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
				// The ID is written before any member, so the reader must call DefaultUnpack with
				// unpackID matching packID or every later field is read from the wrong position.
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
			packer.PackProtocolBase(Self, false);
			packer.PackArray(Rivals);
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
			Self = Unpacker.GetProtocolBase<DB_PVP_DATA>(false);
			Rivals = Unpacker.GetArray_ProtocolBase<DB_PVP_DATA>();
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

			// LoginID is written in lowercase hex rather than decimal: 26 becomes "1a," and -1
			// becomes sixteen f digits.
			ret += LoginID.ToString("x") + ",";
			ret += "{" + Self.ToString() + "},";
			ret += ArrayToString(Rivals) + ",";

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
					// The base section ends at the first "}," after the opening brace, so
					// "{x},1a,..." leaves p as "1a,...". If the base parse fails or no "}," is
					// found, p keeps its leading brace.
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
			if (!ParseProtocol<DB_PVP_DATA>(ref p, out Self))
			{
				return false;
			}
			if (!ParseArray<DB_PVP_DATA>(ref p, out Rivals))
			{
				return false;
			}
			return true;
		}
	}
}
