using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class M2A_GuildApply : ProtocolBase
			{
				public long login_id;
				
				public long lGuildID;
				
				public M2A_GuildApply()
				{
					ID = ProtocolID.M2A_GuildApply;
				}
				public static new M2A_GuildApply Load(byte[] UnpackData)
				{
					M2A_GuildApply p = new M2A_GuildApply();
					p.Unpack(UnpackData);
					return p;
				}
				public static new M2A_GuildApply Load(string p)
				{
					M2A_GuildApply a = new M2A_GuildApply();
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
					// UnpackedIndex ends up just past lGuildID.
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					login_id = Unpacker.Get_int64();
					lGuildID = Unpacker.Get_int64();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					// ToString("x") prints lowercase hex without a prefix; login_id 4096 gives
					// "1000,".
					str += login_id.ToString("x") + ",";
					str += lGuildID.ToString("x") + ",";
					return str;
				}
				public override bool DefaultParse(ref string p)
				{
					if (p == string.Empty)
					{
						return true;
					}
					// Only text that begins with a brace is treated as holding base members;
					// otherwise parsing starts directly at login_id.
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
					if (!ParseLong(ref p, ref login_id))
					{
						return false;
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
