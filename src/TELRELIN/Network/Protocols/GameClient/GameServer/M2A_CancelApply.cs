using System;

namespace TELRELIN.Network.Protocols
{
	namespace GameClient
	{
		namespace GameServer
		{
			
			public class M2A_CancelApply : ProtocolBase
			{
				public long login_id;
				
				public long lGuildID;
				
				public string pInviteCode = string.Empty;
				
				public M2A_CancelApply()
				{
					ID = ProtocolID.M2A_CancelApply;
				}
				public static new M2A_CancelApply Load(byte[] UnpackData)
				{
					M2A_CancelApply p = new M2A_CancelApply();
					p.Unpack(UnpackData);
					return p;
				}
				public static new M2A_CancelApply Load(string p)
				{
					M2A_CancelApply a = new M2A_CancelApply();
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
					// login_id is written before lGuildID, and UnpackMembers reads them in the
					// same order. Since both are longs, swapping either side would not fail but
					// would exchange the two ids on arrival.
					packer.Pack_int64(login_id);
					packer.Pack_int64(lGuildID);
					packer.Pack_string(pInviteCode);
				}
				
				public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
				{
					BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
					if (unpackID)
					{
						ID = (ProtocolID)unpacker.GetU32();
					}
					UnpackMembers(ref unpacker);
					// UnpackedIndex keeps the reader position after pInviteCode.
					UnpackedIndex = unpacker.Index;
				}
				
				public override void UnpackMembers(ref BinaryUnpacker Unpacker)
				{
					base.UnpackMembers(ref Unpacker);
					login_id = Unpacker.Get_int64();
					lGuildID = Unpacker.Get_int64();
					pInviteCode = Unpacker.Get_string();
				}
				
				public override string DefaultToString()
				{
					string str = base.DefaultToString();
					if (str != string.Empty)
					{
						str = "{" + str + "}" + ",";
					}
					// For login_id 1, lGuildID 16 and pInviteCode "abc", the text after any base
					// group is "1,10,abc,".
					str += login_id.ToString("x") + ",";
					str += lGuildID.ToString("x") + ",";
					str += pInviteCode + ",";
					return str;
				}
				/// <summary>
				/// Fields are parsed left to right in the printed order. The first failed step
				/// returns false and leaves every later field as it was.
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
					if (!ParseLong(ref p, ref lGuildID))
					{
						return false;
					}
					if (!ParseString(ref p, ref pInviteCode))
					{
						return false;
					}
					return true;
				}
			}
			
		}
	}
}
