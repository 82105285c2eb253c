using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class M2C_GuildApply : ProtocolBase
			{
				public byte result;
				/// <summary>
				/// Starts as an empty array; UnpackMembers and DefaultParse assign a new array
				/// rather than adding to this one.
				/// </summary>
				public M2C_DB_GUILDAPPLY_DATA[] SelfApply = new M2C_DB_GUILDAPPLY_DATA[0];
				public M2C_GuildApply()
				{
					ID = ProtocolID.M2C_GuildApply;
				}
				public static new M2C_GuildApply Load(byte[] UnpackData)
				{
					M2C_GuildApply p = new M2C_GuildApply();
					p.Unpack(UnpackData);
					return p;
				}
				public static new M2C_GuildApply Load(string p)
				{
					M2C_GuildApply a = new M2C_GuildApply();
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
					packer.Pack_byte(result);
					packer.PackArray(SelfApply);
				}
				
				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
					{
						ID = (ProtocolID)unpacker.GetU32();
					}
					UnpackMembers(ref unpacker);
					// UnpackedIndex records the reader position after the array, the last member
					// read.
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					result = Unpacker.Get_byte();
					SelfApply = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					// result is printed in hex, so 2 gives "2," and 16 gives "10,". The array's
					// own text and a comma follow it.
					str += result.ToString("x") + ",";
					str += ArrayToString(SelfApply) + ",";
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
					if (!ParseByte(ref p, ref result))
					{
						return false;
					}
					// ParseArray assigns SelfApply through an out parameter, so the earlier array
					// is dropped whether or not the parse succeeds.
					if (!ParseArray<M2C_DB_GUILDAPPLY_DATA>(ref p, out SelfApply))
					{
						return false;
					}
					return true;
				}
			}
			
		}
	}
}
