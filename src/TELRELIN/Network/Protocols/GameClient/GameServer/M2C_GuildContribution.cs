using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class M2C_GuildContribution : ProtocolBase
			{
				public long lDecCrystal;
				
				public long lDecPoint;
				
				/// <summary>
				/// Guild and Member are created here so a fresh instance can be printed; unpacking
				/// or parsing replaces them with new objects.
				/// </summary>
				public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
				//帮派数据
				public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
				//会员数据
				public bool bIsSuccess;
				public string pMsg = string.Empty;
				public M2C_GuildContribution()
				{
					ID = ProtocolID.M2C_GuildContribution;
				}
				public static new M2C_GuildContribution Load(byte[] UnpackData)
				{
					M2C_GuildContribution p = new M2C_GuildContribution();
					p.Unpack(UnpackData);
					return p;
				}
				public static new M2C_GuildContribution Load(string p)
				{
					M2C_GuildContribution a = new M2C_GuildContribution();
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
					packer.Pack_int64(lDecCrystal);
					packer.Pack_int64(lDecPoint);
					// The false passed here is matched by GetProtocolBase(false) in UnpackMembers,
					// and the two must change together.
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
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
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
					// For lDecCrystal 10 and lDecPoint 255 the text starts "a,ff,". Booleans print
					// as "1" or "0", and pMsg is appended as it is.
					str += lDecCrystal.ToString("x") + ",";
					str += lDecPoint.ToString("x") + ",";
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
					// Each step consumes one field from p in the printed order. The first failure
					// returns false, and later fields keep their previous values.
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
