/*
 * Three message types for a card-number lookup. M2A_GetVItemForCardNo carries the card number with
 * a login ID meant for the return path. A2M_GetVItemForCardNo carries a login ID and card number
 * back, together with a result byte and reward values that name an item and a hero only by number.
 * M2C_GetVItemForCardNo carries the result and reward values with full DB_ITEM_DATA and
 * DB_HERO_DATA records in place of those numbers. Every class handles base-class members first and
 * then its own fields in one fixed sequence, shared by its binary and text forms.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GetVItemForCardNo : ProtocolBase
    {
        /// <summary>
        /// Packed as a signed 64-bit value ahead of pCardno and printed in hex by DefaultToString,
        /// so a login ID of 255 appears as "ff," and -1 as "ffffffffffffffff,".
        /// </summary>
        public long lLoginID; //登录id，返回使用
        public string pCardno;//获取的卡号

        //构造消息	
        public M2A_GetVItemForCardNo()
        {
            ID = ProtocolID.M2A_GetVItemForCardNo;
        }
        //数组形式加载消息内容	
        public static M2A_GetVItemForCardNo Load(byte[] UnpackData)
        {
            M2A_GetVItemForCardNo msg = new M2A_GetVItemForCardNo();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static M2A_GetVItemForCardNo Load(string p)
        {
            M2A_GetVItemForCardNo msg = new M2A_GetVItemForCardNo();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // The 32-bit ID is written first only when packID is true; a reader must make the same
            // choice with unpackID so the members line up.
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The wire order is lLoginID then pCardno. UnpackMembers, DefaultToString and
            // DefaultParse all follow this order, so changing it in one place alone breaks the
            // others.
            packer.Pack_int64(lLoginID);
            packer.Pack_string(pCardno);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex records the reader position after the last member.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lLoginID = Unpacker.Get_int64();
            pCardno = Unpacker.Get_string();
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            if (sb != string.Empty) sb = "{" + sb + "},";
            // Numbers use the lowercase hexadecimal format "x" with no prefix, so a round trip
            // through DefaultParse depends on ParseLong reading that same hex form.
            sb = sb + lLoginID.ToString("x") + ",";
            sb = sb + pCardno + ",";
            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as a successful parse and leaves both fields as they were.
            if (p == string.Empty) return true;
            // A leading brace marks base-class text from DefaultToString. The base parses from
            // just after the brace. p is moved past the first "}," left in p2 only when that parse
            // succeeds and the pair is found.
            if (p[0] == '{')
            {
                string p2 = p.Substring(1);
                if (base.DefaultParse(ref p2))
                {
                    int Index = p2.IndexOf("},");
                    if (Index >= 0) p = p2.Substring(Index + 2);
                }
            }
            // Each field parser returns false on failure, which ends the parse at once. Fields
            // before the failing one are already set, and the fields after it keep their old
            // values.
            if (!ProtocolBase.ParseLong(ref p, ref lLoginID)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pCardno)) return false;
            return true;
        }
    }
    /// <summary>
    /// Lookup reply: LoginID carries the login ID, Result is a single status byte, and Reputation
    /// through HeroID plus Rank are the reward values. The item and hero appear only as the numbers
    /// ItemID and HeroID.
    /// </summary>
    public class A2M_GetVItemForCardNo : ProtocolBase
    {
        public long LoginID;        //登录ID
        public byte Result;//返回数据
        /// <summary>
        /// Starts as an empty string rather than null, unlike pCardno in M2A_GetVItemForCardNo.
        /// </summary>
        public string pCardno = string.Empty;	//卡号
        public uint Reputation; //声望		
        public uint Money;//金钱
        public uint Point;//点数
        public uint AP;//AP		
        public uint EXP;//EXP		
        public uint ItemID;//ItemID
        public uint HeroID; //HeroID
        public byte Rank;//Rank		

        //构造消息	
        public A2M_GetVItemForCardNo()
        {
            ID = ProtocolID.A2M_GetVItemForCardNo;
        }
        //数组形式加载消息内容	
        public static A2M_GetVItemForCardNo Load(byte[] UnpackData)
        {
            A2M_GetVItemForCardNo msg = new A2M_GetVItemForCardNo();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static A2M_GetVItemForCardNo Load(string p)
        {
            A2M_GetVItemForCardNo msg = new A2M_GetVItemForCardNo();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // The ID is written ahead of the members only when packID is true, matching the
            // unpackID choice on the reading side.
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The wire order differs from the declaration order. It is LoginID, pCardno, Result,
            // then the seven uint32 values from Reputation to HeroID, and finally Rank.
            // UnpackMembers, DefaultToString and DefaultParse follow this same sequence.
            base.PackMembers(ref packer);
            packer.Pack_int64(LoginID);
            packer.Pack_string(pCardno);
            packer.Pack_byte(Result);
            packer.Pack_uint32(Reputation);
            packer.Pack_uint32(Money);
            packer.Pack_uint32(Point);
            packer.Pack_uint32(AP);
            packer.Pack_uint32(EXP);
            packer.Pack_uint32(ItemID);
            packer.Pack_uint32(HeroID);
            packer.Pack_byte(Rank);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex keeps how far the reader got after the last member.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            LoginID = Unpacker.Get_int64();
            pCardno = Unpacker.Get_string();
            Result = Unpacker.Get_byte();
            Reputation = Unpacker.Get_uint32();
            Money = Unpacker.Get_uint32();
            Point = Unpacker.Get_uint32();
            AP = Unpacker.Get_uint32();
            EXP = Unpacker.Get_uint32();
            ItemID = Unpacker.Get_uint32();
            HeroID = Unpacker.Get_uint32();
            Rank = Unpacker.Get_byte();
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            // The base text, when present, is wrapped as "{...}," ahead of this message's own
            // fields.
            if (sb != string.Empty) sb = "{" + sb + "},";
            sb = sb + LoginID.ToString("x") + ",";
            sb = sb + pCardno + ",";
            // Result and Rank are bytes printed in hex, so a Result of 10 shows as "a," and a Rank
            // of 255 as "ff,".
            sb = sb + Result.ToString("x") + ",";
            sb = sb + Reputation.ToString("x") + ",";
            sb = sb + Money.ToString("x") + ",";
            sb = sb + Point.ToString("x") + ",";
            sb = sb + AP.ToString("x") + ",";
            sb = sb + EXP.ToString("x") + ",";
            sb = sb + ItemID.ToString("x") + ",";
            sb = sb + HeroID.ToString("x") + ",";
            sb = sb + Rank.ToString("x") + ",";
            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            // An empty string is treated as success, and every field keeps its current value.
            if (p == string.Empty) return true;
            // The base-class part is consumed only when the base parse succeeds and a "}," pair is
            // still found in p2. Otherwise p is left as it was.
            if (p[0] == '{')
            {
                string p2 = p.Substring(1);
                if (base.DefaultParse(ref p2))
                {
                    int Index = p2.IndexOf("},");
                    if (Index >= 0) p = p2.Substring(Index + 2);
                }
            }
            // Parsing reads the fields in the order DefaultToString wrote them. A false from any
            // parser stops the parse here, so the later fields keep their earlier values.
            if (!ProtocolBase.ParseLong(ref p, ref LoginID)) return false;
            if (!ProtocolBase.ParseString(ref p, ref pCardno)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref Result)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref Reputation)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref Money)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref Point)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref AP)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref EXP)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref ItemID)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref HeroID)) return false;
            if (!ProtocolBase.ParseByte(ref p, ref Rank)) return false;
            return true;
        }
    }
    /// <summary>
    /// Outcome message with the same result byte and five uint reward values as
    /// A2M_GetVItemForCardNo. The item and hero are whole nested records rather than the numbers
    /// ItemID and HeroID.
    /// </summary>
    public class M2C_GetVItemForCardNo : ProtocolBase
    {
        //M2A_GetVItemForCardNo回复
        public byte Result;//返回数据：0成功，其他为错误码
        public uint Reputation; //声望		
        public uint Money;//金钱
        public uint Point;//点数
        public uint AP;//AP		
        public uint EXP;//EXP	
        /// <summary>
        /// Item and Hero start as new empty records, so an unfilled message still holds objects for
        /// DefaultPack and DefaultToString. UnpackMembers and DefaultParse replace them with the
        /// objects their calls return.
        /// </summary>
        public DB_ITEM_DATA Item = new DB_ITEM_DATA();  //获得的物品	
        public DB_HERO_DATA Hero = new DB_HERO_DATA();  //获得的英雄
        //构造消息	
        public M2C_GetVItemForCardNo()
        {
            ID = ProtocolID.M2C_GetVItemForCardNo;
        }
        //数组形式加载消息内容	
        public static M2C_GetVItemForCardNo Load(byte[] UnpackData)
        {
            M2C_GetVItemForCardNo msg = new M2C_GetVItemForCardNo();
            msg.Unpack(UnpackData);
            return msg;
        }
        //字符串形式加载消息内容	
        public static M2C_GetVItemForCardNo Load(string p)
        {
            M2C_GetVItemForCardNo msg = new M2C_GetVItemForCardNo();
            msg.Parse(p);
            return msg;
        }
        //组包
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            // The ID precedes the members only when packID is true.
            if (packID) Packer.PackU32((uint)ID);
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Result and the five uint32 values come first, then the nested Item and Hero records,
            // each packed with the flag false. UnpackMembers passes false to GetProtocolBase for
            // the same two records so both sides agree on their layout.
            packer.Pack_byte(Result);
            packer.Pack_uint32(Reputation);
            packer.Pack_uint32(Money);
            packer.Pack_uint32(Point);
            packer.Pack_uint32(AP);
            packer.Pack_uint32(EXP);
            packer.PackProtocolBase(Item, false);
            packer.PackProtocolBase(Hero, false);
        }
        //解包		
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // UnpackedIndex records where reading stopped after Hero.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Result = Unpacker.Get_byte();
            Reputation = Unpacker.Get_uint32();
            Money = Unpacker.Get_uint32();
            Point = Unpacker.Get_uint32();
            AP = Unpacker.Get_uint32();
            EXP = Unpacker.Get_uint32();
            // The records are read back in the order they were packed, Item before Hero, and the
            // returned objects replace the ones created by the field initializers.
            Item = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
            Hero = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        //转字符串
        public override string DefaultToString()
        {
            string sb = base.DefaultToString();
            if (sb != string.Empty) sb = "{" + sb + "},";
            sb = sb + Result.ToString("x") + ",";
            sb = sb + Reputation.ToString("x") + ",";
            sb = sb + Money.ToString("x") + ",";
            sb = sb + Point.ToString("x") + ",";
            sb = sb + AP.ToString("x") + ",";
            sb = sb + EXP.ToString("x") + ",";
            // Nested records are written as "{...}," around their own ToString output, so this
            // message's text holds brace groups inside its comma list.
            sb = sb + "{" + Item.ToString() + "},";
            sb = sb + "{" + Hero.ToString() + "},";
            return sb;
        }
        //解析字符串
        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and leaves every field, including Item and Hero,
            // unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string p2 = p.Substring(1);
                if (base.DefaultParse(ref p2))
                {
                    int Index = p2.IndexOf("},");
                    if (Index >= 0) p = p2.Substring(Index + 2);
                }
            }
            // Scalars are parsed in the printed order. The first false return stops the parse, and
            // the fields after it are not touched.
            if (!ProtocolBase.ParseByte(ref p, ref Result)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref Reputation)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref Money)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref Point)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref AP)) return false;
            if (!ProtocolBase.ParseUInt(ref p, ref EXP)) return false;
            // ParseProtocol fills Item and Hero through out parameters, so Item is replaced
            // whether or not that call succeeds. If it returns false, Hero keeps its earlier
            // object.
            if (!ProtocolBase.ParseProtocol<DB_ITEM_DATA>(ref p, out Item)) return false;
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out Hero)) return false;
            return true;
        }
    }
}
