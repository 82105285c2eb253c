using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class A2M_GuildContribution : ProtocolBase
			{
				public long login_id;
				
				/// <summary>
				/// Guild and Member start as new records, so DefaultToString can call ToString on
				/// them before any unpack or parse has run.
				/// </summary>
				public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
				//帮派数据
				public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
				//会员数据
				public long lDecCrystal;
				
				/// <summary>
				/// lDecPoint is written straight after lDecCrystal in both forms, ahead of Guild
				/// and Member, even though it is declared after them.
				/// </summary>
				public long lDecPoint;
				//捐献的贡献
				public bool bIsSuccess;
				public string pMsg = string.Empty;
				public A2M_GuildContribution()
				{
					ID = ProtocolID.A2M_GuildContribution;
				}
				public static new A2M_GuildContribution Load(byte[] UnpackData)
				{
					A2M_GuildContribution p = new A2M_GuildContribution();
					p.Unpack(UnpackData);
					return p;
				}
				public static new A2M_GuildContribution Load(string p)
				{
					A2M_GuildContribution a = new A2M_GuildContribution();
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
					packer.Pack_int64(login_id);
					packer.Pack_int64(lDecCrystal);
					packer.Pack_int64(lDecPoint);
					// The false flag passed here is mirrored by GetProtocolBase(false) in
					// UnpackMembers, and the two calls form a pair that must change together.
					packer.PackProtocolBase(Guild, false);
					packer.PackProtocolBase(Member, false);
					packer.Pack_boolean(bIsSuccess);
					packer.Pack_string(pMsg);
				}
				
				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
					{
						ID = (ProtocolID)unpacker.GetU32();
					}
					UnpackMembers(ref unpacker);
					// UnpackedIndex keeps the reader's position after the last member, pMsg, which
					// shows how far into UnpackData the read went.
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					login_id = Unpacker.Get_int64();
					lDecCrystal = Unpacker.Get_int64();
					lDecPoint = Unpacker.Get_int64();
					Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
					Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
					bIsSuccess = Unpacker.Get_boolean();
					pMsg = Unpacker.Get_string();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					str += login_id.ToString("x") + ",";
					str += lDecCrystal.ToString("x") + ",";
					str += lDecPoint.ToString("x") + ",";
					// Nested records are wrapped in braces, and booleans become "1" or "0". For
					// example, a result with bIsSuccess false and an empty pMsg ends in "0,,".
					str += "{" + Guild.ToString() + "}" + ",";
					str += "{" + Member.ToString() + "}" + ",";
					str += (bIsSuccess ? "1" : "0") + ",";
					str += pMsg + ",";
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
					// Fields are read in DefaultToString's order, and the method stops with false
					// at the first one that fails, leaving every later field as it was.
					if (!ParseLong(ref p, ref login_id))
					{
						return false;
					}
					if (!ParseLong(ref p, ref lDecCrystal))
					{
						return false;
					}
					if (!ParseLong(ref p, ref lDecPoint))
					{
						return false;
					}
					if (!ParseProtocol<M2C_DB_GUILD_DATA>(ref p, out Guild))
					{
						return false;
					}
					if (!ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out Member))
					{
						return false;
					}
					if (!ParseBool(ref p, ref bIsSuccess))
					{
						return false;
					}
					if (!ParseString(ref p, ref pMsg))
					{
						return false;
					}
					return true;
				}
			}
			
		}
	}
}
