using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			/// <summary>
			/// 创建帮派返回
			/// </summary>
			public class M2C_CreateGuild : ProtocolBase
			{
				/// <summary>
				/// Guild and Member are created up front, so DefaultToString can print them on an
				/// instance that was never unpacked or parsed.
				/// </summary>
				public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
				//帮派数据
				public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
				//会员数据
				public long lMoney;
				public bool bIsSuccess;
				public bool bIsChangeName;
				public M2C_CreateGuild()
				{
					ID = ProtocolID.M2C_CreateGuild;
				}
				public static new M2C_CreateGuild Load(byte[] UnpackData)
				{
					M2C_CreateGuild p = new M2C_CreateGuild();
					p.Unpack(UnpackData);
					return p;
				}
				public static new M2C_CreateGuild Load(string p)
				{
					M2C_CreateGuild a = new M2C_CreateGuild();
					a.Parse(p);
					return a;
				}
				
				public override void DefaultPack(bool packID)
				{
					BinaryPacker packer = new BinaryPacker();
					if (packID)
					{
						packer.PackU32((uint)ID);
					}
					PackMembers(ref packer);
					Data = packer.GetBuffer();
				}
				
				public override void PackMembers(ref BinaryPacker packer)
				{
					base.PackMembers(ref packer);
					// The false argument to PackProtocolBase pairs with GetProtocolBase(false) in
					// UnpackMembers; change both together.
					packer.PackProtocolBase(Guild, false);
					packer.PackProtocolBase(Member, false);
					packer.Pack_int64(lMoney);
					packer.Pack_boolean(bIsSuccess);
					packer.Pack_boolean(bIsChangeName);
				}
				
				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
					{
						ID = (ProtocolID)unpacker.GetU32();
					}
					UnpackMembers(ref unpacker);
					// UnpackedIndex holds the reader position after bIsChangeName.
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
					Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
					lMoney = Unpacker.Get_int64();
					bIsSuccess = Unpacker.Get_boolean();
					bIsChangeName = Unpacker.Get_boolean();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					// For lMoney 100, bIsSuccess true and bIsChangeName false, the text after the
					// two braced records is "64,1,0,".
					str += "{" + Guild.ToString() + "}" + ",";
					str += "{" + Member.ToString() + "}" + ",";
					str += lMoney.ToString("x") + ",";
					str += (bIsSuccess ? "1" : "0") + ",";
					str += (bIsChangeName ? "1" : "0") + ",";
					return str;
				}
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty)
					{
						return true;
					}
					if (p[0] == '{')
					{
						string temp = p.Substring(1);
						if (base.DefaultParse(ref temp))
						{
							int groupend = temp.IndexOf("}" + ",");
							if (groupend >= 0)
							{
								p = temp.Substring(groupend + 2);
							}
						}
					}
					// ParseProtocol assigns Guild and Member through out parameters, so both are
					// replaced by new objects rather than filled in place.
					if (!ParseProtocol<M2C_DB_GUILD_DATA>(ref p, out Guild))
					{
						return false;
					}
					if (!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out Member))
					{
						return false;
					}
					if (!ParseLong(ref p, ref lMoney))
					{
						return false;
					}
					if (!ParseBool(ref p, ref bIsSuccess))
					{
						return false;
					}
					if (!ParseBool(ref p, ref bIsChangeName))
					{
						return false;
					}
					return true;
				}
			}
			
		}
	}
}
