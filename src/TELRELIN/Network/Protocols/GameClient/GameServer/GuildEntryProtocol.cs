/*
 * Defines guild messages, each as a ProtocolBase subclass that can be written to and read from a
 * binary buffer and a comma-separated text form. Every class follows the same pattern. The static
 * Load overloads build an instance and fill it from bytes or text. DefaultPack optionally writes
 * the ID and then calls PackMembers. DefaultUnpack mirrors this with UnpackMembers and records
 * where reading stopped. DefaultToString and DefaultParse do the same for text. Within a class,
 * those four members must visit the fields in one shared order, which is the order in PackMembers,
 * not the order in which the fields are declared.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //------------------------------------------------------------
    //接到的各种公会信息
    public class A2M_SelfGuildInfo : ProtocolBase
    {
        /// <summary>
        /// Fills a fresh instance from a binary buffer. The constructor has already set ID, so ID
        /// keeps that value unless the unpack path reads one from the buffer.
        /// </summary>
        public static A2M_SelfGuildInfo Load(byte[] UnpackData)
        {
            A2M_SelfGuildInfo Info = new A2M_SelfGuildInfo();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// Fills a fresh instance from the text form. The value Parse returns is not checked here,
        /// so the caller gets the instance either way.
        /// </summary>
        public static A2M_SelfGuildInfo Load(String p)
        {
            A2M_SelfGuildInfo Info = new A2M_SelfGuildInfo();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Writes the ID as an unsigned 32-bit value only when packID is true. The reader must then
        /// pass a matching unpackID so it consumes that value before the members, or every later
        /// field is read out of place. The finished buffer replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }

        //------------------------------------------------------------
        //成功与失败枚举
        public enum Result : byte
        {
            //失败
            ERROE ,
            //成功
            SUCCESS,
            // 无公会
            NO_GUILD,
        }

        //公会介绍码
        public string pInviteCode = String.Empty;
        //公会信息
        public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
        //个人成员信息
        public M2C_DB_GUILDMEMBER_DATA Memner = new M2C_DB_GUILDMEMBER_DATA();
        //公会成员列表
        public M2C_DB_GUILDMEMBER_DATA[] AllMember = new M2C_DB_GUILDMEMBER_DATA[0]{};
        //公会申请列表
        public M2C_DB_GUILDAPPLY_DATA[] AllApply = new M2C_DB_GUILDAPPLY_DATA[0]{};

        //成功与失败标记位 默认失败0 成功1 参考枚举
        public byte result;

        /// <summary>
        /// Presets ID so that DefaultPack writes the correct protocol ID even if the object was
        /// never unpacked.
        /// </summary>
        public A2M_SelfGuildInfo()
        {
            this.ID = ProtocolID.A2M_SelfGuildInfo;
        }

        /// <summary>
        /// Write order: base members, invite code, guild, own member record, member array, apply
        /// array, result byte. UnpackMembers, DefaultToString and DefaultParse follow this same
        /// order, so a new field has to go in at the same position in all four.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pInviteCode);
            // The false flag passed here is mirrored by GetProtocolBase<T>(false) in
            // UnpackMembers; the two must agree for the nested record to line up.
            packer.PackProtocolBase(Guild, false);
            packer.PackProtocolBase(Memner, false);
            packer.PackArray(AllMember);
            packer.PackArray(AllApply);
            packer.Pack_byte(result);
        }

        /// <summary>
        /// Creates its own reader over the buffer. The ID is consumed only when unpackID is true,
        /// which must match the packID that was used when the buffer was built.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            // Stores the reader's position after the last field, so a caller can see how much of
            // UnpackData this message used.
            this.UnpackedIndex = _Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pInviteCode = Unpacker.Get_string();
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            Memner = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            // The untyped array result is cast to the concrete element type. It has to be the same
            // type that PackMembers wrote at this position.
            AllMember = (M2C_DB_GUILDMEMBER_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
            AllApply = (M2C_DB_GUILDAPPLY_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
            result = Unpacker.Get_byte();
        }

        /// <summary>
        /// Produces one comma-terminated item per field, with nested records in braces and numbers
        /// in lowercase hex. For example, with empty base text, invite code "AB" and result 1, the
        /// output is "AB,{guild},{member},&lt;members&gt;,&lt;applies&gt;,1,", trailing comma
        /// included.
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            // Base text is wrapped only when it is non-empty. This gives DefaultParse a leading
            // '{' to detect and a "}," to skip past.
            if (s != String.Empty)
                s = "{" + s + "},";
            s += this.pInviteCode + ",";
            s += "{" + this.Guild.ToString() + "},";
            s += "{" + this.Memner.ToString() + "},";
            s += ArrayToString(this.AllMember) + ",";
            s += ArrayToString(this.AllApply) + ",";
            // Hex formatting: result 2 prints as "2", and a value of 10 would print as "a".
            s += this.result.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// Consumes p from the front, one field per helper. The base block is handled first, and
        /// then each member is read in the same order that DefaultToString wrote it.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            // An empty string counts as success, and every field keeps its current value.
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    // Example: p = "{abc},rest" gives v = "abc},rest". If the base parse leaves v
                    // unchanged, IndexOf finds 3 and p becomes v.Substring(5) = "rest". The search
                    // runs on v as the base parse left it.
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }

            // The chain stops at the first helper that returns false. Fields already parsed keep
            // their new values, and the later fields keep the values they had before.
            if (ParseString(ref p, ref this.pInviteCode) == false) return false;
            if (ParseProtocol<M2C_DB_GUILD_DATA>(ref p, out this.Guild) == false) return false;
            if (ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out this.Memner) == false) return false;
            if (ParseArray<M2C_DB_GUILDMEMBER_DATA>(ref p, out this.AllMember) == false) return false;
            if (ParseArray<M2C_DB_GUILDAPPLY_DATA>(ref p, out this.AllApply) == false) return false;
            if (ParseByte(ref p, ref this.result) == false) return false;
            return true;
        }
    }



    // 公会协议  Messaga to client///////////////////////////////////////////////////////////////////////////////////////////
    //玩家请求获取公会信息
    public class M2C_SelfGuildInfo : ProtocolBase
    {
        /// <summary>
        /// Same factory as the one above, bound to M2C_SelfGuildInfo.
        /// </summary>
        public static M2C_SelfGuildInfo Load(byte[] UnpackData)
        {
            M2C_SelfGuildInfo Info = new M2C_SelfGuildInfo();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// The value Parse returns is not checked here, so a partly parsed string still returns an
        /// instance.
        /// </summary>
        public static M2C_SelfGuildInfo Load(String p)
        {
            M2C_SelfGuildInfo Info = new M2C_SelfGuildInfo();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// The optional ID is written as an unsigned 32-bit value ahead of the members. The
        /// reader's unpackID must match packID.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }
        //公会信息
        public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
        //个人成员信息
        public M2C_DB_GUILDMEMBER_DATA Memner = new M2C_DB_GUILDMEMBER_DATA();
        //公会成员列表
        public M2C_DB_GUILDMEMBER_DATA[] AllMember = new M2C_DB_GUILDMEMBER_DATA[0] { };
        //公会申请列表
        public M2C_DB_GUILDAPPLY_DATA[] AllApply = new M2C_DB_GUILDAPPLY_DATA[0] { };

        //成功与失败标记位 默认失败0 成功1 参考枚举
        public byte result;

        /// <summary>
        /// Presets ID so DefaultPack has the correct value to write.
        /// </summary>
        public M2C_SelfGuildInfo()
        {
            this.ID = ProtocolID.M2C_SelfGuildInfo;
        }
        /// <summary>
        /// Write order: base, guild, own member record, member array, apply array, result. This is
        /// the A2M_SelfGuildInfo layout without its leading string.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(Guild, false);
            packer.PackProtocolBase(Memner, false);
            packer.PackArray(AllMember);
            packer.PackArray(AllApply);
            packer.Pack_byte(result);
        }

        /// <summary>
        /// The ID is read only when unpackID is true, and this must match how the buffer was
        /// packed.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            // Records how far the reader advanced through UnpackData.
            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Reads the fields back in exactly the order used by PackMembers. The array casts must
        /// name the same element types that were packed.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            Memner = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            AllMember = (M2C_DB_GUILDMEMBER_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
            AllApply = (M2C_DB_GUILDAPPLY_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
            result = Unpacker.Get_byte();
        }

        /// <summary>
        /// Text form example with empty base text and result 1:
        /// "{guild},{member},&lt;members&gt;,&lt;applies&gt;,1,".
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += "{" + this.Guild.ToString() + "},";
            s += "{" + this.Memner.ToString() + "},";
            s += ArrayToString(this.AllMember) + ",";
            s += ArrayToString(this.AllApply) + ",";
            s += this.result.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// If p starts with '{', the base block is stripped up to the first "}," after the base
        /// parse. An empty p returns true and leaves every field unchanged.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            // Parsing stops at the first failure, and the remaining fields keep the values they
            // had before.
            if (ParseProtocol<M2C_DB_GUILD_DATA>(ref p, out this.Guild) == false) return false;
            if (ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out this.Memner) == false) return false;
            if (ParseArray<M2C_DB_GUILDMEMBER_DATA>(ref p, out this.AllMember) == false) return false;
            if (ParseArray<M2C_DB_GUILDAPPLY_DATA>(ref p, out this.AllApply) == false) return false;
            if (ParseByte(ref p, ref this.result) == false) return false;
            return true;
        }
    }

    //------------------------------------------------------------
    //玩家请求获取公会信息 声望信息 排行榜前几名
    public class C2M_GoToGuild : ProtocolBase
    {
        /// <summary>
        /// Builds the request from bytes. ID was preset by the constructor.
        /// </summary>
        public static C2M_GoToGuild Load(byte[] UnpackData)
        {
            C2M_GoToGuild Info = new C2M_GoToGuild();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// The text-form factory. Whatever Parse returns is ignored.
        /// </summary>
        public static C2M_GoToGuild Load(String p)
        {
            C2M_GoToGuild Info = new C2M_GoToGuild();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Optional ID first as an unsigned 32-bit value, then the members. Data receives the
        /// result.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }

        //0 为请求最大数量公会
        public byte cGuildGetType = 2;
        //请求该名字的公会及以下几名
        public string GuildName = String.Empty;
        //是否已有公会
        public bool bHaveGuild = false;

        /// <summary>
        /// Presets ID for DefaultPack.
        /// </summary>
        public C2M_GoToGuild()
        {
            this.ID = ProtocolID.C2M_GoToGuild;
        }
        /// <summary>
        /// Layout: base, one byte, one string, one boolean. M2A_GoToGuild reuses these three fields
        /// in the same relative order but inserts other fields between and around them.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cGuildGetType);
            packer.Pack_string(GuildName);
            packer.Pack_boolean(bHaveGuild);
        }

        /// <summary>
        /// The ID is read only when unpackID matches the packID that was used when writing.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Same order as PackMembers: byte, string, boolean.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cGuildGetType = Unpacker.Get_byte();
            GuildName = Unpacker.Get_string();
            bHaveGuild = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Example: type 2, name "X" and bHaveGuild true give "2,X,1,". Booleans are written as "1"
        /// or "0" for ParseBool to read back.
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += this.cGuildGetType.ToString("x") + ",";
            s += this.GuildName + ",";
            s += bHaveGuild ? "1," : "0,";
            return s;
        }

        /// <summary>
        /// Strips an optional "{base}," prefix, then reads byte, string and boolean in turn. An
        /// empty p succeeds without changing anything.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            // Returns false at the first field that fails to parse, and leaves the later fields as
            // they were.
            if (ParseByte(ref p, ref this.cGuildGetType) == false) return false;
            if (ParseString(ref p, ref this.GuildName) == false) return false;
            if (ParseBool(ref p, ref this.bHaveGuild) == false) return false;
            return true;
        }
    }

    //------------------------------------------------------------
    //M转发给A请求获取公会信息 声望信息 排行榜前几名
    public class M2A_GoToGuild : ProtocolBase
    {
        //玩家ID
        public long login_id = 0;
        /// <summary>
        /// Builds the message from bytes. The constructor-set ID stays unless the unpack path reads
        /// one.
        /// </summary>
        public static M2A_GoToGuild Load(byte[] UnpackData)
        {
            M2A_GoToGuild Info = new M2A_GoToGuild();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// Builds the message from text without checking the result of Parse.
        /// </summary>
        public static M2A_GoToGuild Load(String p)
        {
            M2A_GoToGuild Info = new M2A_GoToGuild();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Optional 32-bit ID, then the members, stored into Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }
        //0 为请求最大数量公会
        public byte cGuildGetType = 2;
        //请求该名字的公会及以下几名
        public string GuildName = String.Empty;
        //请求该公会下几名申请的人
        public string pInviteCode = String.Empty;
        //是否已有公会
        public bool bHaveGuild = false;

        /// <summary>
        /// Presets ID for DefaultPack.
        /// </summary>
        public M2A_GoToGuild()
        {
            this.ID = ProtocolID.M2A_GoToGuild;
        }
        /// <summary>
        /// Layout: base, login_id (int64), type byte, guild name, invite code, boolean. Changing
        /// this order needs the same change in the three methods below.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_byte(cGuildGetType);
            packer.Pack_string(GuildName);
            packer.Pack_string(pInviteCode);
            packer.Pack_boolean(bHaveGuild);
        }

        /// <summary>
        /// The ID is read only when unpackID is true. This must match how the sender called
        /// DefaultPack.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Reads the fields in the PackMembers order, starting with the 64-bit login_id.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            cGuildGetType = Unpacker.Get_byte();
            GuildName = Unpacker.Get_string();
            pInviteCode = Unpacker.Get_string();
            bHaveGuild = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Example: login_id 255, type 2, name "X", empty code and false give "ff,2,X,,0,". The
        /// empty invite code leaves two commas next to each other.
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += this.login_id.ToString("x") + ",";
            s += this.cGuildGetType.ToString("x") + ",";
            s += this.GuildName + ",";
            s += this.pInviteCode + ",";
            s += bHaveGuild ? "1," : "0,";
            return s;
        }

        /// <summary>
        /// After the optional base block, the fields are read in the DefaultToString order. The
        /// first failure ends the parse with false.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            // ParseLong reads the value that DefaultToString wrote in hex.
            if (ParseLong(ref p, ref this.login_id) == false) return false;
            if (ParseByte(ref p, ref this.cGuildGetType) == false) return false;
            if (ParseString(ref p, ref this.GuildName) == false) return false;
            if (ParseString(ref p, ref this.pInviteCode) == false) return false;
            if (ParseBool(ref p, ref this.bHaveGuild) == false) return false;
            return true;
        }
    }

    //------------------------------------------------------------
    //A返回M请求获取公会信息 声望信息 排行榜前几名
    public class A2M_GoToGuild : ProtocolBase
    {
        /// <summary>
        /// Builds the reply from bytes. ID comes from the constructor unless the unpack path reads
        /// it.
        /// </summary>
        public static A2M_GoToGuild Load(byte[] UnpackData)
        {
            A2M_GoToGuild Info = new A2M_GoToGuild();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// Builds the reply from text without checking the result of Parse.
        /// </summary>
        public static A2M_GoToGuild Load(String p)
        {
            A2M_GoToGuild Info = new A2M_GoToGuild();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Writes the optional 32-bit ID, then the members, and stores the buffer in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }

        //玩家ID
        public long login_id=0;
        //公会数量
        public int nGuildNumber = 0;
	    //公会排名信息列表
        public M2C_DB_GUILD_DATA[] Guilds = new M2C_DB_GUILD_DATA[0]{};
        //0 为请求最大数量公会
        public byte cGuildGetType = 2;
	    //公会申请列表
        public M2C_DB_GUILDAPPLY_DATA[] Applys = new M2C_DB_GUILDAPPLY_DATA[0]{};
    
        /// <summary>
        /// Presets ID for DefaultPack.
        /// </summary>
        public A2M_GoToGuild()
        {
            this.ID = ProtocolID.A2M_GoToGuild;
        }
        /// <summary>
        /// Wire order differs from declaration order: login_id, Guilds, type byte, Applys, then
        /// nGuildNumber last. The reader and text methods depend on this order, not on where the
        /// fields are declared.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.PackArray(Guilds);
            packer.Pack_byte(cGuildGetType);
            packer.PackArray(Applys);
            packer.Pack_int32(nGuildNumber);
        }

        /// <summary>
        /// The ID is read only when unpackID is true, matching the packID used when packing.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            // Records the reader position after nGuildNumber.
            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Mirrors PackMembers. nGuildNumber is read last even though it is declared second.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            Guilds = (M2C_DB_GUILD_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILD_DATA>();
            cGuildGetType = Unpacker.Get_byte();
            Applys = (M2C_DB_GUILDAPPLY_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
            nGuildNumber = Unpacker.Get_int32();
        }

        /// <summary>
        /// Example with empty arrays printed as E: login_id 16, type 2 and nGuildNumber 26 give
        /// "10,E,2,E,1a,".
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += this.login_id.ToString("x") + ",";
            s += ArrayToString(this.Guilds) + ",";
            s += this.cGuildGetType.ToString("x") + ",";
            s += ArrayToString(this.Applys) + ",";
            s += this.nGuildNumber.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// Strips an optional base block, then parses login_id, both arrays, the type byte and the
        /// count. It returns false at the first field that fails.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            if (ParseLong(ref p, ref this.login_id) == false) return false;
            if (ParseArray<M2C_DB_GUILD_DATA>(ref p, out this.Guilds) == false) return false;
            if (ParseByte(ref p, ref this.cGuildGetType) == false) return false;
            if (ParseArray<M2C_DB_GUILDAPPLY_DATA>(ref p, out this.Applys) == false) return false;
            // The count is parsed from the hex text that DefaultToString writes for it.
            if (ParseInt(ref p, ref this.nGuildNumber) == false) return false;
            return true;
        }
    }

    //------------------------------------------------------------
    //M返回给玩家请求获取公会信息 声望信息 排行榜前几名
    public class M2C_GoToGuild : ProtocolBase
    {
        /// <summary>
        /// Builds the client-facing reply from bytes.
        /// </summary>
        public static M2C_GoToGuild Load(byte[] UnpackData)
        {
            M2C_GoToGuild Info = new M2C_GoToGuild();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// Builds it from text. The result of Parse is ignored.
        /// </summary>
        public static M2C_GoToGuild Load(String p)
        {
            M2C_GoToGuild Info = new M2C_GoToGuild();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Writes the optional 32-bit ID, then the members, and stores the buffer in Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }
        //公会数量
        public int nGuildNumber = 0;
	    //公会排名信息列表
        public M2C_DB_GUILD_DATA[] Guilds = new M2C_DB_GUILD_DATA[0]{};
        //0 为请求最大数量公会
        public byte cGuildGetType = 2;
	    //公会申请列表
        public M2C_DB_GUILDAPPLY_DATA[] Applys = new M2C_DB_GUILDAPPLY_DATA[0]{};
  
        /// <summary>
        /// Presets ID for DefaultPack.
        /// </summary>
        public M2C_GoToGuild()
        {
            this.ID = ProtocolID.M2C_GoToGuild;
        }
        /// <summary>
        /// Same order as A2M_GoToGuild without login_id: Guilds, type, Applys, then nGuildNumber
        /// last.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(Guilds);
            packer.Pack_byte(cGuildGetType);
            packer.PackArray(Applys);
            packer.Pack_int32(nGuildNumber);
        }

        /// <summary>
        /// The ID is consumed only when unpackID is true.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Reads the fields back in PackMembers order, with nGuildNumber last.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Guilds = (M2C_DB_GUILD_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILD_DATA>();
            cGuildGetType = Unpacker.Get_byte();
            Applys = (M2C_DB_GUILDAPPLY_DATA[])Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
            nGuildNumber = Unpacker.Get_int32();
        }

        /// <summary>
        /// Example with empty arrays printed as E, type 0 and nGuildNumber 3: "E,0,E,3,".
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += ArrayToString(this.Guilds) + ",";
            s += this.cGuildGetType.ToString("x") + ",";
            s += ArrayToString(this.Applys) + ",";
            s += this.nGuildNumber.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// Parses the optional base block, then Guilds, type, Applys and the count. Any failure
        /// returns false and leaves the later fields unchanged.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            if (ParseArray<M2C_DB_GUILD_DATA>(ref p, out this.Guilds) == false) return false;
            if (ParseByte(ref p, ref this.cGuildGetType) == false) return false;
            if (ParseArray<M2C_DB_GUILDAPPLY_DATA>(ref p, out this.Applys) == false) return false;
            if (ParseInt(ref p, ref this.nGuildNumber) == false) return false;
            return true;
        }
    }

    //------------------------------------------------------------
    //玩家发送创建公会数据
    public class C2M_CreateGuild : ProtocolBase
    {
        /// <summary>
        /// Builds the create request from bytes.
        /// </summary>
        public static C2M_CreateGuild Load(byte[] UnpackData)
        {
            C2M_CreateGuild Info = new C2M_CreateGuild();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// Builds the create request from text. The result of Parse is not checked.
        /// </summary>
        public static C2M_CreateGuild Load(String p)
        {
            C2M_CreateGuild Info = new C2M_CreateGuild();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Writes the optional 32-bit ID, then the members, into Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }
        public string pGuildName = String.Empty;
        public string pGuildIntroduction = String.Empty;
	    //公会图片
	    public uint uGuildPic	= 0;

        /// <summary>
        /// Presets ID for DefaultPack.
        /// </summary>
        public C2M_CreateGuild()
        {
            this.ID = ProtocolID.C2M_CreateGuild;
        }
        /// <summary>
        /// Layout: base, name, introduction, picture number. M2A_CreateGuild carries the same three
        /// fields after its login_id.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pGuildName);
            packer.Pack_string(pGuildIntroduction);
            packer.Pack_uint32(uGuildPic);
        }

        /// <summary>
        /// The ID is read only when unpackID is true.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Reads the name, introduction and picture in the same order that PackMembers wrote them.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pGuildName = Unpacker.Get_string();
            pGuildIntroduction = Unpacker.Get_string();
            uGuildPic = Unpacker.Get_uint32();
        }

        /// <summary>
        /// Example: name "G", intro "Hi" and uGuildPic 16 give "G,Hi,10,".
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += this.pGuildName + ",";
            s += this.pGuildIntroduction + ",";
            s += this.uGuildPic.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// Strips an optional base block, then parses the two strings and the unsigned picture
        /// value.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            if (ParseString(ref p, ref this.pGuildName) == false) return false;
            if (ParseString(ref p, ref this.pGuildIntroduction) == false) return false;
            // ParseUInt reads back the hex text produced for uGuildPic.
            if (ParseUInt(ref p, ref this.uGuildPic) == false) return false;
            return true;
        }
    }

    //------------------------------------------------------------
    //M发送创建公会数据
    public class M2A_CreateGuild : ProtocolBase
    {
        /// <summary>
        /// Builds the message from bytes.
        /// </summary>
        public static M2A_CreateGuild Load(byte[] UnpackData)
        {
            M2A_CreateGuild Info = new M2A_CreateGuild();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// Builds the message from text without checking the result of Parse.
        /// </summary>
        public static M2A_CreateGuild Load(String p)
        {
            M2A_CreateGuild Info = new M2A_CreateGuild();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Writes the optional 32-bit ID, then the members, into Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }

        //玩家ID
        public long login_id = 0;
        public string pGuildName = String.Empty;
        public string pGuildIntroduction = String.Empty;
	    //公会图片
	    public uint uGuildPic	= 0;
        //本人邀请码
	    public string pMasterInviteCode	=  String.Empty; 
	    //本人名字
	    public string pMasterName	= String.Empty; 
	    //登录时间
	    public long lLoginTime= 0; 

        /// <summary>
        /// Presets ID for DefaultPack.
        /// </summary>
        public M2A_CreateGuild()
        {
            this.ID = ProtocolID.M2A_CreateGuild;
        }
        /// <summary>
        /// Layout: base, login_id, name, introduction, picture, invite code, master name, login
        /// time. The reader and text methods must keep this order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64( login_id);
            packer.Pack_string(pGuildName);
            packer.Pack_string(pGuildIntroduction);
            packer.Pack_uint32(uGuildPic);
            packer.Pack_string(pMasterInviteCode);
            packer.Pack_string(pMasterName);
            packer.Pack_int64(lLoginTime);
        }

        /// <summary>
        /// The ID is consumed only when unpackID is true.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Reads the seven fields in PackMembers order, with the two 64-bit values at the ends.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            pGuildName = Unpacker.Get_string();
            pGuildIntroduction = Unpacker.Get_string();
            uGuildPic = Unpacker.Get_uint32();
            pMasterInviteCode = Unpacker.Get_string();
            pMasterName = Unpacker.Get_string();
            lLoginTime = Unpacker.Get_int64();
        }

        /// <summary>
        /// Example: login_id 1, name "G", intro "", pic 0, code "C", master "N" and time 32 give
        /// "1,G,,0,C,N,20,".
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += this.login_id.ToString("x") + ",";
            s += this.pGuildName + ",";
            s += this.pGuildIntroduction + ",";
            s += this.uGuildPic.ToString("x") + ",";
            s += this.pMasterInviteCode + ",";
            s += this.pMasterName + ",";
            s += this.lLoginTime.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// Strips an optional base block, then parses the seven fields in order. The first failure
        /// returns false.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            if (ParseLong(ref p, ref this.login_id) == false) return false;
            if (ParseString(ref p, ref this.pGuildName) == false) return false;
            if (ParseString(ref p, ref this.pGuildIntroduction) == false) return false;
            if (ParseUInt(ref p, ref this.uGuildPic) == false) return false;
            if (ParseString(ref p, ref this.pMasterInviteCode) == false) return false;
            if (ParseString(ref p, ref this.pMasterName) == false) return false;
            if (ParseLong(ref p, ref this.lLoginTime) == false) return false;
            return true;
        }
    }

    //------------------------------------------------------------
    //A返回创建公会后的该玩家公会数据
    public class A2M_CreateGuild : ProtocolBase
    {
        /// <summary>
        /// Builds the creation reply from bytes.
        /// </summary>
        public static A2M_CreateGuild Load(byte[] UnpackData)
        {
            A2M_CreateGuild Info = new A2M_CreateGuild();
            Info.Unpack(UnpackData);
            return Info;
        }
        /// <summary>
        /// Builds the creation reply from text. The result of Parse is ignored.
        /// </summary>
        public static A2M_CreateGuild Load(String p)
        {
            A2M_CreateGuild Info = new A2M_CreateGuild();
            Info.Parse(p);
            return Info;
        }
        /// <summary>
        /// Writes the optional 32-bit ID, then the members, into Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker _Packer = new BinaryPacker();
            if (packID)
                _Packer.PackU32((UInt32)this.ID);

            this.PackMembers(ref _Packer);

            Data = _Packer.GetBuffer();
        }
   	    //玩家ID
        public long login_id = 0;
        //公会信息
        public M2C_DB_GUILD_DATA Guild = new M2C_DB_GUILD_DATA();
        //个人成员信息
        public M2C_DB_GUILDMEMBER_DATA Member = new M2C_DB_GUILDMEMBER_DATA();
        //申请数量是否成功
        public bool bIsSuccess = false;
        /// <summary>
        /// Packed as the last boolean, after bIsSuccess.
        /// </summary>
        public  bool bIsChangeName =false;

        /// <summary>
        /// Presets ID for DefaultPack.
        /// </summary>
        public A2M_CreateGuild()
        {
            this.ID = ProtocolID.A2M_CreateGuild;
        }
        /// <summary>
        /// Layout: base, login_id, guild record, member record, then two booleans. The nested
        /// records use the same false flag as GetProtocolBase&lt;T&gt;(false) below.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64( login_id);
            packer.PackProtocolBase(Guild, false);
            packer.PackProtocolBase(Member, false);
            packer.Pack_boolean(bIsSuccess);
            packer.Pack_boolean(bIsChangeName);
        }

        /// <summary>
        /// The ID is read only when unpackID is true.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker _Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)_Unpacker.GetU32();

            this.UnpackMembers(ref _Unpacker);

            this.UnpackedIndex = _Unpacker.Index;
        }

        /// <summary>
        /// Reads back login_id, the two nested records and the two booleans in PackMembers order.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            bIsSuccess = Unpacker.Get_boolean();
            bIsChangeName = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Example: login_id 10 with bIsSuccess true and bIsChangeName false gives
        /// "a,{guild},{member},1,0,".
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            s += this.login_id.ToString("x") + ",";
            s += "{" + this.Guild.ToString() + "},";
            s += "{" + this.Member.ToString() + "},";
            s += bIsSuccess ? "1," : "0,";
            s += bIsChangeName ? "1," : "0,";
            return s;
        }

        /// <summary>
        /// Strips an optional base block, then parses login_id, both records and both booleans.
        /// Parsing stops with false at the first failure.
        /// </summary>
        public override bool DefaultParse(ref String p)
        {
            if (p == String.Empty)
                return true;

            if (p[0] == '{')
            {
                String v = p.Substring(1);
                if (base.DefaultParse(ref v) == true)
                {
                    int leftBracket = v.IndexOf("},");
                    if (leftBracket >= 0)
                    {
                        p = v.Substring(leftBracket + 2);
                    }
                }
            }
            if (ParseLong(ref p, ref this.login_id) == false) return false;
            if (ParseProtocol<M2C_DB_GUILD_DATA>(ref p, out this.Guild) == false) return false;
            if (ParseProtocol<M2C_DB_GUILDMEMBER_DATA>(ref p, out this.Member) == false) return false;
            if (ParseBool(ref p, ref this.bIsSuccess) == false) return false;
            if (ParseBool(ref p, ref this.bIsChangeName) == false) return false;
            return true;
        }
    }
}
