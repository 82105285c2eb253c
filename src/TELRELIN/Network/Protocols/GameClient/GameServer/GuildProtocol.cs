/// <summary>
/// 游戏里面关于联盟的协议
/// </summary>
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries one guild application record in two forms: bytes for the base's Data, and
    /// comma-terminated text. PackMembers/UnpackMembers handle the binary form and
    /// DefaultToString/DefaultParse handle the text form. All four walk the fields in declaration
    /// order, so a field added in one of them must be added at the same position in the other
    /// three.
    /// </summary>
    public class M2C_DB_GUILDAPPLY_DATA : ProtocolBase
    {
        /// <summary>
        /// The three 64-bit ids go to the binary stream as int64 and to text through ToString("x").
        /// For example, lGid 255 becomes "ff," and a negative id such as -1 becomes the
        /// two's-complement form "ffffffffffffffff,".
        /// </summary>
        public long lUniqueID;
        public long Login_ID;
        public long lGid;
        /// <summary>
        /// In the text form this time is written only down to the second, so any fraction of a
        /// second is lost after a ToString and Parse round trip; the binary form goes through
        /// Pack_datetime instead.
        /// </summary>
        public DateTime lApplyTime;
        /// <summary>
        /// Starts as an empty string rather than null, so a freshly built object already holds a
        /// string for Pack_string and for the text concatenation.
        /// </summary>
        public string pName = string.Empty;
        /// <summary>
        /// A byte, so 0 to 255; in text it is hex without padding, so level 10 is written as "a,".
        /// </summary>
        public byte cLevel;
        /// <summary>
        /// Created up front so DefaultToString can call Leader.ToString() on a new object;
        /// UnpackMembers and DefaultParse replace this instance rather than filling it in.
        /// </summary>
        public DB_HERO_DATA Leader = new DB_HERO_DATA();

        /// <summary>
        /// Sets the message type that DefaultPack writes as the leading value when packID is true.
        /// </summary>
        public M2C_DB_GUILDAPPLY_DATA()
        {
            ID = ProtocolID.M2C_DB_GUILDAPPLY_DATA;
        }
        /// <summary>
        /// Creates a new instance, fills it from packed bytes through the inherited Unpack, and
        /// returns it.
        /// </summary>
        public static M2C_DB_GUILDAPPLY_DATA Load(byte[] UnpackData)
        {
            M2C_DB_GUILDAPPLY_DATA data = new M2C_DB_GUILDAPPLY_DATA();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Text counterpart of the byte loader: creates a new instance and hands the
        /// comma-separated string to the inherited Parse.
        /// </summary>
        public static M2C_DB_GUILDAPPLY_DATA Load(string p)
        {
            M2C_DB_GUILDAPPLY_DATA data = new M2C_DB_GUILDAPPLY_DATA();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// A new packer is built on every call, so each call replaces Data with a fresh buffer
        /// instead of appending to the previous one.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            // With packID the message type is written first as an unsigned 32-bit value. The
            // reader must pass the same choice as unpackID, or every following field is read from
            // the wrong offset.
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            // The finished buffer becomes the object's Data, replacing whatever an earlier pack
            // left there.
            Data = PackData.GetBuffer();
        }
        /// <summary>
        /// Writes the base class's members first, then this class's fields in declaration order.
        /// UnpackMembers reads them back in exactly this order, so the two lists must change
        /// together.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqueID);
            packer.Pack_int64(Login_ID);
            packer.Pack_int64(lGid);
            packer.Pack_datetime(lApplyTime);
            packer.Pack_string(pName);
            packer.Pack_byte(cLevel);
            // The nested hero record is written inline with the flag false, the same flag
            // UnpackMembers passes to GetProtocolBase, so both sides agree on how it starts.
            packer.PackProtocolBase(Leader, false);
        }
        /// <summary>
        /// Mirror of DefaultPack: optionally reads the leading type, then the members, from a new
        /// unpacker over UnpackData.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // The type read from the stream overwrites the ID the constructor set, so after
                // unpacking, ID reflects the bytes rather than the class.
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            // Stores the unpacker's final position, so the caller can see how far into UnpackData
            // reading went.
            UnpackedIndex = UnpackDatas.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Reads the base members first and then each field in the same order PackMembers wrote
            // them, field for field.
            base.UnpackMembers(ref Unpacker);
            this.lUniqueID = Unpacker.Get_int64();
            this.Login_ID = Unpacker.Get_int64();
            this.lGid = Unpacker.Get_int64();
            this.lApplyTime = Unpacker.Get_datetime();
            this.pName = Unpacker.Get_string();
            this.cLevel = Unpacker.Get_byte();
            // Replaces the Leader object from the field initializer with the instance
            // GetProtocolBase returns.
            this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        /// <summary>
        /// Builds comma-terminated text. When the base contributes text, that part is wrapped as
        /// "{...}," in front. For example, base text "7" with lUniqueID 1, Login_ID 2 and lGid 255
        /// begins "{7},1,2,ff,".
        /// </summary>
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            PackStr += lUniqueID.ToString("x") + ",";
            PackStr += Login_ID.ToString("x") + ",";
            PackStr += lGid.ToString("x") + ",";
            // In this custom format "/" is the current culture's date separator, so the written
            // text can differ between machines with different culture settings.
            PackStr += lApplyTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            PackStr += pName + ",";
            PackStr += cLevel.ToString("x") + ",";
            // The nested record is enclosed in braces and followed by a comma; this is the text
            // ParseProtocol has to consume for Leader in DefaultParse.
            PackStr += "{" + Leader.ToString() + "},";
            return PackStr;
        }
        /// <summary>
        /// Reads the fields back from the front of p in the order DefaultToString wrote them. p is
        /// passed by ref so each Parse helper advances it. The first helper that fails stops the
        /// method with false, and the later fields keep their earlier values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and changes nothing, so an empty string leaves the
            // object with its constructor defaults.
            if (p == string.Empty)
            {
                return true;
            }
            // A leading "{" marks the base-class part. The base parses a copy without the brace,
            // and p then resumes after the first "}," still in that copy. For example,
            // "{7},1,2,ff,..." hands the base "7},1,2,ff,..." and p becomes "1,2,ff,...".
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref lUniqueID)) { return false; }
            if (!ParseLong(ref p, ref Login_ID)) { return false; }
            if (!ParseLong(ref p, ref lGid)) { return false; }
            if (!ParseTime(ref p, ref lApplyTime)) { return false; }
            if (!ParseString(ref p, ref pName)) { return false; }
            if (!ParseByte(ref p, ref cLevel)) { return false; }
            // Leader is an out argument, so C# requires ParseProtocol to assign it before
            // returning normally. The field is therefore replaced even when this call returns
            // false.
            if (!ParseProtocol(ref p, out Leader)) { return false; }
            return true;
        }
    }
    //公会消息
    public class M2C_DB_GUILDMSG_DATA : ProtocolBase
    {
        /// <summary>
        /// Fields of a guild message record. PackMembers, UnpackMembers, DefaultToString and
        /// DefaultParse all handle them in this declaration order, with the binary and text forms
        /// following the same scheme as the application record above.
        /// </summary>
        public long lUniqueID;
        public string pPostName = string.Empty;
        /// <summary>
        /// Unsigned 32-bit; packed with Pack_uint32 and written to text as hex, so 4096 becomes
        /// "1000,". DefaultParse reads it back with ParseUInt.
        /// </summary>
        public uint uPic;
        /// <summary>
        /// In text this time is kept to whole seconds, like the other text-form times in this
        /// namespace.
        /// </summary>
        public DateTime lPostTime;
        public string pPostTitle = string.Empty;
        public string pPostContent = string.Empty;
        public long lPostID;
        public long lGuildID;

        /// <summary>
        /// Sets the message type used as the optional leading value of the packed bytes.
        /// </summary>
        public M2C_DB_GUILDMSG_DATA()
        {
            ID = ProtocolID.M2C_DB_GUILDMSG_DATA;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static M2C_DB_GUILDMSG_DATA Load(byte[] UnpackData)
        {
            M2C_DB_GUILDMSG_DATA data = new M2C_DB_GUILDMSG_DATA();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from comma-separated text through the inherited
        /// Parse.
        /// </summary>
        public static M2C_DB_GUILDMSG_DATA Load(string p)
        {
            M2C_DB_GUILDMSG_DATA data = new M2C_DB_GUILDMSG_DATA();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Uses a fresh packer on each call and replaces Data with its buffer; the type goes first
        /// only when packID is true.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        /// <summary>
        /// Order on the wire: base members, lUniqueID, pPostName, uPic, lPostTime, pPostTitle,
        /// pPostContent, lPostID, lGuildID. UnpackMembers must read the same sequence.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqueID);
            packer.Pack_string(pPostName);
            packer.Pack_uint32(uPic);
            packer.Pack_datetime(lPostTime);
            packer.Pack_string(pPostTitle);
            packer.Pack_string(pPostContent);
            packer.Pack_int64(lPostID);
            packer.Pack_int64(lGuildID);
        }
        /// <summary>
        /// Reads the optional type, then the members, and stores the unpacker's final position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        /// <summary>
        /// Reads the same sequence PackMembers writes; the three strings sit between fixed-width
        /// fields, so their placement must match exactly.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lUniqueID = Unpacker.Get_int64();
            this.pPostName = Unpacker.Get_string();
            this.uPic = Unpacker.Get_uint32();
            this.lPostTime = Unpacker.Get_datetime();
            this.pPostTitle = Unpacker.Get_string();
            this.pPostContent = Unpacker.Get_string();
            this.lPostID = Unpacker.Get_int64();
            this.lGuildID = Unpacker.Get_int64();
        }
        /// <summary>
        /// With no base text, lUniqueID 16, pPostName "a" and uPic 1, the text begins "10,a,1,".
        /// The time, the title, the content and the two trailing ids in hex follow, each ending in
        /// a comma.
        /// </summary>
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            PackStr += lUniqueID.ToString("x") + ",";
            PackStr += pPostName + ",";
            PackStr += uPic.ToString("x") + ",";
            PackStr += lPostTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            PackStr += pPostTitle + ",";
            PackStr += pPostContent + ",";
            PackStr += lPostID.ToString("x") + ",";
            PackStr += lGuildID.ToString("x") + ",";
            return PackStr;
        }
        /// <summary>
        /// Strips an optional "{...}," base part, then parses the eight fields in the order
        /// DefaultToString wrote them, stopping with false at the first failure; empty input
        /// returns true untouched.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref lUniqueID)) { return false; }
            if (!ParseString(ref p, ref pPostName)) { return false; }
            // Pairs with the hex text uPic.ToString("x") produces in DefaultToString.
            if (!ParseUInt(ref p, ref uPic)) { return false; }
            if (!ParseTime(ref p, ref lPostTime)) { return false; }
            if (!ParseString(ref p, ref pPostTitle)) { return false; }
            if (!ParseString(ref p, ref pPostContent)) { return false; }
            if (!ParseLong(ref p, ref lPostID)) { return false; }
            if (!ParseLong(ref p, ref lGuildID)) { return false; }
            return true;
        }
    }

    //客户端向world申请获取自己的联盟成员数据
    public class C2M_SelfMember : ProtocolBase
    {
        /// <summary>
        /// Request with no fields of its own. Its bytes hold only the optional type and whatever
        /// the base writes, and its text holds only the base part.
        /// </summary>
        public C2M_SelfMember()
        {
            ID = ProtocolID.C2M_SelfMember;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static C2M_SelfMember Load(byte[] UnpackData)
        {
            C2M_SelfMember data = new C2M_SelfMember();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static C2M_SelfMember Load(string p)
        {
            C2M_SelfMember data = new C2M_SelfMember();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs only the optional type and the base members.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        /// <summary>
        /// Only the base writes here, so the member bytes equal the base's.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        /// <summary>
        /// Reads only the base members, mirroring PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        /// <summary>
        /// Returns an empty string when the base contributes nothing; DefaultParse accepts that
        /// empty text as success.
        /// </summary>
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            return PackStr;
        }
        /// <summary>
        /// Only the optional base part is consumed; text after it is not examined, and the method
        /// returns true.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            return true;
        }
    }
    /*
    //  gate   -> 世界
    */
    public class M2A_SelfMember : ProtocolBase
    {
        /// <summary>
        /// The first of this message's two fields. A2M_SelfMember carries a login_id in the same
        /// first position of its members.
        /// </summary>
        public long login_id;
        /// <summary>
        /// Starts as an empty string so packing and text output have a string from the first use.
        /// </summary>
        public string pInviteCode = string.Empty;
        public M2A_SelfMember()
        {
            ID = ProtocolID.M2A_SelfMember;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static M2A_SelfMember Load(byte[] UnpackData)
        {
            M2A_SelfMember data = new M2A_SelfMember();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static M2A_SelfMember Load(string p)
        {
            M2A_SelfMember data = new M2A_SelfMember();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type, then the members, into a fresh buffer that replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        /// <summary>
        /// Writes base members, then login_id, then pInviteCode; UnpackMembers reads the same two
        /// fields in that order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_string(pInviteCode);
        }
        /// <summary>
        /// Reads the optional type and the members, then records the unpacker's final position.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        /// <summary>
        /// The read order must match PackMembers: the int64 first, the string second.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            pInviteCode = Unpacker.Get_string();
        }
        /// <summary>
        /// With no base text, login_id 26 and pInviteCode "ab" become "1a,ab,".
        /// </summary>
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            PackStr += login_id.ToString("x") + ",";
            PackStr += pInviteCode + ",";
            return PackStr;
        }
        /// <summary>
        /// Strips an optional base part and then parses login_id and pInviteCode in the order
        /// DefaultToString wrote them; it stops with false at the first failure.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref login_id)) { return false; }
            if (!ParseString(ref p, ref pInviteCode)) { return false; }
            return true;
        }
    }
    /*
    //  世界   -> gate
    */
    public class A2M_SelfMember : ProtocolBase
    {
        /// <summary>
        /// The first member of the reply. It sits in the same position as login_id in
        /// M2A_SelfMember.
        /// </summary>
        public long login_id;
        /// <summary>
        /// Created up front so DefaultToString works on a new object; UnpackMembers and
        /// DefaultParse replace it with a new instance.
        /// </summary>
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
        public A2M_SelfMember()
        {
            ID = ProtocolID.A2M_SelfMember;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static A2M_SelfMember Load(byte[] UnpackData)
        {
            A2M_SelfMember data = new A2M_SelfMember();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static A2M_SelfMember Load(string p)
        {
            A2M_SelfMember data = new A2M_SelfMember();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and then the members into a fresh buffer stored as Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        /// <summary>
        /// Writes base members, then login_id, then the nested member record inline with the flag
        /// false, which UnpackMembers matches.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.PackProtocolBase(Member, false);
        }
        /// <summary>
        /// Reads the optional type and the members, then keeps the unpacker's final position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        /// <summary>
        /// Reads login_id and then the nested record with the same false flag PackMembers used.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
        /// <summary>
        /// The nested record's own text is enclosed in braces, for example "1a,{...},", so
        /// ParseProtocol can find where it ends.
        /// </summary>
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            PackStr += login_id.ToString("x") + ",";
            PackStr += "{" + Member.ToString() + "},";
            return PackStr;
        }
        /// <summary>
        /// Strips an optional base part, then reads login_id and the braced member record,
        /// returning false at the first failure.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref login_id)) { return false; }
            // Member is passed as out, so the field is reassigned whether or not parsing succeeds.
            if (!ParseProtocol(ref p, out Member)) { return false; }
            return true;
        }
    }
    /*
    //  gate -> client
    */
    public class M2C_SelfMember : ProtocolBase
    {
        /// <summary>
        /// The only field here: unlike A2M_SelfMember there is no login_id, so the bytes after the
        /// base members are just the nested record.
        /// </summary>
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
        public M2C_SelfMember()
        {
            ID = ProtocolID.M2C_SelfMember;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static M2C_SelfMember Load(byte[] UnpackData)
        {
            M2C_SelfMember data = new M2C_SelfMember();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static M2C_SelfMember Load(string p)
        {
            M2C_SelfMember data = new M2C_SelfMember();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and the members into a fresh buffer that replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Writes the nested record with the false flag that UnpackMembers mirrors.
            packer.PackProtocolBase(Member, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the initial Member object with the one read from the stream.
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
        }
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            // Text is the optional base part followed by "{" + member text + "},".
            PackStr += "{" + Member.ToString() + "},";
            return PackStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            // As an out argument, Member is overwritten even when this returns false.
            if (!ParseProtocol(ref p, out Member)) { return false; }
            return true;
        }
    }

    //客户端向世界查询一个联盟数据
    public class C2M_GetGuild : ProtocolBase
    {
        /// <summary>
        /// The single field of this request, packed as int64 and written to text as hex, so 4660
        /// becomes "1234,".
        /// </summary>
        public long lGuildID;
        public C2M_GetGuild()
        {
            ID = ProtocolID.C2M_GetGuild;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static C2M_GetGuild Load(byte[] UnpackData)
        {
            C2M_GetGuild data = new C2M_GetGuild();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static C2M_GetGuild Load(string p)
        {
            C2M_GetGuild data = new C2M_GetGuild();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and the members into a new buffer stored as Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // After the base members, this one int64 is the whole body.
            packer.Pack_int64(lGuildID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Mirrors PackMembers: base members first, then the id.
            this.lGuildID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            PackStr += lGuildID.ToString("x") + ",";
            return PackStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            // Reads the id from the text after any base part; empty input has already returned
            // true without touching it.
            if (!ParseLong(ref p, ref lGuildID)) { return false; }
            return true;
        }
    }
    /*
    //  gate -> world
    */
    public class M2A_GetGuild : ProtocolBase
    {
        /// <summary>
        /// Two int64 fields, written in the order login_id then lGuildID in both the binary and the
        /// text forms; swapping the order in only one method would exchange the two values.
        /// </summary>
        public long login_id;
        public long lGuildID;
        public M2A_GetGuild()
        {
            ID = ProtocolID.M2A_GetGuild;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static M2A_GetGuild Load(byte[] UnpackData)
        {
            M2A_GetGuild data = new M2A_GetGuild();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static M2A_GetGuild Load(string p)
        {
            M2A_GetGuild data = new M2A_GetGuild();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and the members into a fresh buffer that replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // login_id comes first, matching UnpackMembers and the layout of the other
            // login_id-carrying messages here.
            packer.Pack_int64(login_id);
            packer.Pack_int64(lGuildID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        /// <summary>
        /// Reads the two ids back in the order PackMembers wrote them.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            this.lGuildID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            // With no base text, login_id 1 and lGuildID 2 give "1,2,".
            PackStr += login_id.ToString("x") + ",";
            PackStr += lGuildID.ToString("x") + ",";
            return PackStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            // Reads login_id, then lGuildID, from the text after any base part; a failure on the
            // first leaves lGuildID as it was.
            if (!ParseLong(ref p, ref login_id)) { return false; }
            if (!ParseLong(ref p, ref lGuildID)) { return false; }
            return true;
        }
    }
    /*
    //  world -> gate
    */
    public class A2M_GetGuild : ProtocolBase
    {
        /// <summary>
        /// Precedes the nested guild record in every form.
        /// </summary>
        public long login_id;
        /// <summary>
        /// Created up front for DefaultToString on a new object; UnpackMembers and DefaultParse
        /// replace it.
        /// </summary>
        public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
        public A2M_GetGuild()
        {
            ID = ProtocolID.A2M_GetGuild;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static A2M_GetGuild Load(byte[] UnpackData)
        {
            A2M_GetGuild data = new A2M_GetGuild();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static A2M_GetGuild Load(string p)
        {
            A2M_GetGuild data = new A2M_GetGuild();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and the members into a new buffer stored as Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            // The guild record is packed inline with the flag false, which GetProtocolBase in
            // UnpackMembers matches.
            packer.PackProtocolBase(Guild, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            // Replaces the initial Guild object with the instance read from the stream.
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
        }
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            PackStr += login_id.ToString("x") + ",";
            // The guild text is braced, so ParseProtocol in DefaultParse can consume it as one
            // unit.
            PackStr += "{" + Guild.ToString() + "},";
            return PackStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            if (!ParseLong(ref p, ref login_id)) { return false; }
            // Guild is an out argument and is reassigned even when parsing fails.
            if (!ParseProtocol(ref p, out Guild)) { return false; }
            return true;
        }
    }
    /*
    //  gate -> client
    */
    public class M2C_GetGuild : ProtocolBase
    {
        /// <summary>
        /// The only field: unlike A2M_GetGuild there is no login_id, so the body after the base
        /// members is just the guild record.
        /// </summary>
        public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
        public M2C_GetGuild()
        {
            ID = ProtocolID.M2C_GetGuild;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static M2C_GetGuild Load(byte[] UnpackData)
        {
            M2C_GetGuild data = new M2C_GetGuild();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static M2C_GetGuild Load(string p)
        {
            M2C_GetGuild data = new M2C_GetGuild();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and the members into a fresh buffer that replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Written with the same false flag that UnpackMembers passes.
            packer.PackProtocolBase(Guild, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces the initial Guild object with the one read from the stream.
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
        }
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            // Text is the optional base part followed by the braced guild text and a comma.
            PackStr += "{" + Guild.ToString() + "},";
            return PackStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            // As an out argument, Guild is overwritten whether or not this succeeds.
            if (!ParseProtocol(ref p, out Guild)) { return false; }
            return true;
        }
    }

    //客户端向world查询自己的联盟信息
    public class C2M_SelfGuildInfo : ProtocolBase
    {
        /// <summary>
        /// Request with no fields of its own; its bytes and text hold only the optional type and
        /// the base part.
        /// </summary>
        public C2M_SelfGuildInfo()
        {
            ID = ProtocolID.C2M_SelfGuildInfo;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static C2M_SelfGuildInfo Load(byte[] UnpackData)
        {
            C2M_SelfGuildInfo data = new C2M_SelfGuildInfo();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static C2M_SelfGuildInfo Load(string p)
        {
            C2M_SelfGuildInfo data = new C2M_SelfGuildInfo();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and the base members into a new buffer stored as Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        /// <summary>
        /// Reads only the base members, mirroring PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            // May be empty when the base writes nothing, which DefaultParse accepts.
            return PackStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            // Returns true once any base part is consumed; the remaining text is not examined.
            return true;
        }
    }
    /*
    //  gate   -> 世界
    */
    public class M2A_SelfGuildInfo : ProtocolBase
    {
        /// <summary>
        /// The only field of this message; unlike M2A_SelfMember it carries no login_id.
        /// </summary>
        public string pInviteCode = string.Empty;
        public M2A_SelfGuildInfo()
        {
            ID = ProtocolID.M2A_SelfGuildInfo;
        }
        /// <summary>
        /// Creates a new instance and fills it from packed bytes through the inherited Unpack.
        /// </summary>
        public static M2A_SelfGuildInfo Load(byte[] UnpackData)
        {
            M2A_SelfGuildInfo data = new M2A_SelfGuildInfo();
            data.Unpack(UnpackData);
            return data;
        }
        /// <summary>
        /// Creates a new instance and fills it from text through the inherited Parse.
        /// </summary>
        public static M2A_SelfGuildInfo Load(string p)
        {
            M2A_SelfGuildInfo data = new M2A_SelfGuildInfo();
            data.Parse(p);
            return data;
        }
        /// <summary>
        /// Packs the optional type and the members into a fresh buffer that replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker PackData = new BinaryPacker();
            if (packID)
            {
                PackData.PackU32((uint)ID);
            }
            PackMembers(ref PackData);
            Data = PackData.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The string is the whole body after the base members; UnpackMembers reads it back the
            // same way.
            packer.Pack_string(pInviteCode);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker UnpackDatas = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)UnpackDatas.GetU32();
            }
            UnpackMembers(ref UnpackDatas);
            UnpackedIndex = UnpackDatas.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Mirrors PackMembers: base members, then the string.
            pInviteCode = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string PackStr = base.DefaultToString();
            if (PackStr != string.Empty)
            {
                PackStr = "{" + PackStr + "},";
            }
            // With no base text, pInviteCode "ab" becomes "ab,".
            PackStr += pInviteCode + ",";
            return PackStr;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string tstr1 = p.Substring(1);
                if (base.DefaultParse(ref tstr1))
                {
                    int ed = tstr1.IndexOf("},");
                    if (ed >= 0)
                    {
                        p = tstr1.Substring(ed + 2);
                    }
                }
            }
            // Reads the string from the text after any base part, returning false if ParseString
            // fails.
            if (!ParseString(ref p, ref pInviteCode)) { return false; }
            return true;
        }
    }
}
