/*
 * Holds a login id, a one-byte result and a list of guild-apply records, and moves them between a
 * byte buffer and a comma-separated text. The binary path runs through DefaultPack or
 * DefaultUnpack, which add or read an optional 32-bit protocol ID and then call PackMembers or
 * UnpackMembers. The text path runs through DefaultToString and DefaultParse. Both paths put the
 * base class's members first, then login_id, result and SelfApply in that order.
 */
using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class A2M_GuildApply : ProtocolBase
			{
				public long login_id;
				
				public byte result;
				/// <summary>
				/// Type has byte as its underlying type, the same width as result, so a cast
				/// between the two loses nothing.
				/// </summary>
				public enum Type : byte
				{
					SUCCESS = 0,	//成功
					OVERTIMES = 1,	//超过申请权数
					APPLY_EXIST = 2,	//已经申请过
					HAVE_GUILD = 3,	//已经加入帮派
					
				}
				/// <summary>
				/// Starts as an empty array rather than null; UnpackMembers and DefaultParse
				/// replace it with a new array instead of adding to it.
				/// </summary>
				public M2C_DB_GUILDAPPLY_DATA[] SelfApply = new M2C_DB_GUILDAPPLY_DATA[0];
				public A2M_GuildApply()
				{
					ID = ProtocolID.A2M_GuildApply;
				}
				/// <summary>
				/// Builds a new instance and fills it from bytes with the inherited Unpack; the
				/// string overload does the same from text with Parse.
				/// </summary>
				public static new A2M_GuildApply Load(byte[] UnpackData)
				{
					A2M_GuildApply p = new A2M_GuildApply();
					p.Unpack(UnpackData);
					return p;
				}
				public static new A2M_GuildApply Load(string p)
				{
					A2M_GuildApply a = new A2M_GuildApply();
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
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					login_id = Unpacker.Get_int64();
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
					str += login_id.ToString("x") + ",";
					str += result.ToString("x") + ",";
					str += ArrayToString(SelfApply) + ",";
					return str;
				}
				/// <summary>
				/// An empty string returns true without touching any field. A leading brace marks
				/// the base class's group: in "{base},ff,2,..." the brace is stripped and the base
				/// parse runs on temp. p then moves past the first "}," left in temp, so login_id
				/// parsing starts at "ff".
				/// </summary>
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
					if (!ParseLong(ref p, ref login_id))
					{
						return false;
					}
					if (!ParseByte(ref p, ref result))
					{
						return false;
					}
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
