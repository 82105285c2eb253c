using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class C2M_GuildApply : ProtocolBase
			{
				public long lGuildID;
				
				public C2M_GuildApply()
				{
					ID = ProtocolID.C2M_GuildApply;
				}
				public static new C2M_GuildApply Load(byte[] UnpackData)
				{
					C2M_GuildApply p = new C2M_GuildApply();
					p.Unpack(UnpackData);
					return p;
				}
				public static new C2M_GuildApply Load(string p)
				{
					C2M_GuildApply a = new C2M_GuildApply();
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
					packer.Pack_int64(lGuildID);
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
					lGuildID = Unpacker.Get_int64();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					str += lGuildID.ToString("x") + ",";
					return str;
				}
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty)
					{
						return true;
					}
					// A leading brace means DefaultToString wrapped non-empty base output as
					// "{...},". The code strips the brace, lets the base class parse, then skips
					// past the first "}," left in temp.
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
					if (!ParseLong(ref p, ref lGuildID))
					{
						return false;
					}
					return true;
				}
			}
			
		}
	}
}
