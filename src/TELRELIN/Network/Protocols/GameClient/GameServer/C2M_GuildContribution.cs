using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class C2M_GuildContribution : ProtocolBase
			{
				public byte cType;
				
				public long lGuild;
				
				public C2M_GuildContribution()
				{
					ID = ProtocolID.C2M_GuildContribution;
				}
				public static new C2M_GuildContribution Load(byte[] UnpackData)
				{
					C2M_GuildContribution p = new C2M_GuildContribution();
					p.Unpack(UnpackData);
					return p;
				}
				public static new C2M_GuildContribution Load(string p)
				{
					C2M_GuildContribution a = new C2M_GuildContribution();
					a.Parse(p);
					return a;
				}
				
				public override void DefaultPack(bool packID)
				{
					// Data is replaced with a fresh buffer on each call, and the ID is written in
					// front only when packID is true.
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
					packer.Pack_byte(cType);
					packer.Pack_int64(lGuild);
				}
				
				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
					{
						ID = (ProtocolID)unpacker.GetU32();
					}
					UnpackMembers(ref unpacker);
					// UnpackedIndex records where the reader stopped after lGuild, the last field.
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					cType = Unpacker.Get_byte();
					lGuild = Unpacker.Get_int64();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					// Both values are printed in hex without a prefix; cType 10 and lGuild 255
					// give "a,ff,".
					str += cType.ToString("x") + ",";
					str += lGuild.ToString("x") + ",";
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
					// ParseByte takes the first field, so text like "a,ff," yields cType 10 before
					// lGuild is read. A failure on either field returns false at once.
					if (!ParseByte(ref p, ref cType))
					{
						return false;
					}
					if (!ParseLong(ref p, ref lGuild))
					{
						return false;
					}
					return true;
				}
			}
			
		}
	}
}
