using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class M2A_GuildContribution : ProtocolBase
			{
				public long lGuild;
				
				public byte cType;
				
				public long login_id;
				
				public string pInvitecode = string.Empty;
				
				public M2A_GuildContribution()
				{
					ID = ProtocolID.M2A_GuildContribution;
				}
				public static new M2A_GuildContribution Load(byte[] UnpackData)
				{
					M2A_GuildContribution p = new M2A_GuildContribution();
					p.Unpack(UnpackData);
					return p;
				}
				public static new M2A_GuildContribution Load(string p)
				{
					M2A_GuildContribution a = new M2A_GuildContribution();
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
					// The string goes first, ahead of lGuild, cType and login_id, and
					// UnpackMembers reads them in this exact sequence.
					packer.Pack_string(pInvitecode);
					packer.Pack_int64(lGuild);
					packer.Pack_byte(cType);
					packer.Pack_int64(login_id);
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
					pInvitecode = Unpacker.Get_string();
					lGuild = Unpacker.Get_int64();
					cType = Unpacker.Get_byte();
					login_id = Unpacker.Get_int64();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					// The invite code is written raw and the numbers in hex: code "x1", lGuild
					// 255, cType 3 and login_id 16 give "x1,ff,3,10,".
					str += pInvitecode + ",";
					str += lGuild.ToString("x") + ",";
					str += cType.ToString("x") + ",";
					str += login_id.ToString("x") + ",";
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
					// Parsing mirrors DefaultToString: the string first, then the long, byte and
					// long, stopping with false at the first field that fails.
					if (!ParseString(ref p, ref pInvitecode))
					{
						return false;
					}
					if (!ParseLong(ref p, ref lGuild))
					{
						return false;
					}
					if (!ParseByte(ref p, ref cType))
					{
						return false;
					}
					if (!ParseLong(ref p, ref login_id))
					{
						return false;
					}
					return true;
				}
			}
			
		}
	}
}
