/*
 * Defines the request and reply messages for cancelling a guild application, leaving a guild,
 * deleting a guild, updating a member's stored record and editing guild intros, each as a
 * ProtocolBase subclass. Every class has two forms: a binary form, written by DefaultPack and
 * PackMembers through BinaryPacker and read back by DefaultUnpack and UnpackMembers through
 * BinaryUnpacker, and a comma-separated text form, written by DefaultToString and read by
 * DefaultParse. The constructor fixes the message's ProtocolID, and the static Load overloads
 * build an instance from bytes or text. Within a class, all four serializers must handle the base
 * members first and then the same fields in the same order, or values shift into the wrong fields.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries a login_id, a success flag, a list of application records and a message text. The
    /// binary and text layouts both use the order login_id, SelfApply, bIsSuccess, pMsg, which is
    /// not the order the fields are declared in, so any new field must be added at the same
    /// position in all four serializers.
    /// </summary>
    public class A2M_CancelApply : ProtocolBase
    {
        public long login_id; 
        public bool bIsSuccess;
        /// <summary>
        /// Starts as a zero-length array rather than null, so a fresh instance can be packed or
        /// printed with an empty list before anything is unpacked or parsed into it.
        /// </summary>
        public M2C_DB_GUILDAPPLY_DATA[] SelfApply = new M2C_DB_GUILDAPPLY_DATA[0];
        /// <summary>
        /// Starts empty rather than null, so the text form of a fresh instance ends with an empty
        /// field followed by a comma.
        /// </summary>
        public string pMsg = string.Empty; 


        /// <summary>
        /// Setting ID here means every instance, including those made by Load, already carries this
        /// message's ProtocolID before DefaultPack reads it.
        /// </summary>
        public A2M_CancelApply()
        {
            ID = ProtocolID.A2M_CancelApply;
        }

        /// <summary>
        /// Creates a blank instance and hands the bytes to the inherited Unpack, returning the
        /// instance without checking anything, so a caller gets an object back whatever the bytes
        /// held.
        /// </summary>
        public static A2M_CancelApply Load(byte[] UnpackData)
        {
            A2M_CancelApply protocol = new A2M_CancelApply();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Same pattern for the text form: the blank instance is filled by the inherited Parse, and
        /// whatever that call reports is not looked at here.
        /// </summary>
        public static A2M_CancelApply Load(string p)
        {
            A2M_CancelApply protocol = new A2M_CancelApply();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// A new packer is made on each call, so Data is replaced rather than appended to. With
        /// packID true the ID goes first as an unsigned 32-bit value; the reading side must pass
        /// the same flag to DefaultUnpack.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            // Fields are written after the optional ID, so the ID header and the member data share
            // one buffer.
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The base members come first so that a reader calling base.UnpackMembers first lines up
        /// with them; the fields then follow in the shared order login_id, SelfApply, bIsSuccess,
        /// pMsg.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.PackArray(SelfApply);
            packer.Pack_boolean(bIsSuccess);
            packer.Pack_string(pMsg);
        }

        /// <summary>
        /// Reading mirrors DefaultPack. If unpackID does not match the packID used when writing,
        /// the first 32 bits are taken as the wrong thing: either the ID is read as the start of
        /// login_id or the start of login_id is read as the ID, and every later field shifts.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            // Records the unpacker's Index after the last field is read, so the caller can see how
            // far into UnpackData this message reached.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The do-while(false) runs its body exactly once and nothing inside breaks out, so it
            // behaves as a plain block; the reads must stay in the same order as PackMembers.
            do
            {
                login_id = Unpacker.Get_int64();
                // The element type is given explicitly so each entry is rebuilt as an
                // M2C_DB_GUILDAPPLY_DATA; this replaces the empty default array.
                SelfApply = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
                bIsSuccess = Unpacker.Get_boolean();
                pMsg = Unpacker.Get_string();
            } while (false);
        }

        /// <summary>
        /// Builds text as the base text wrapped in braces, when there is any, followed by each
        /// field with a trailing comma. With empty base text, login_id 255, bIsSuccess true and
        /// pMsg "ok", the result is "ff," then the array text and a comma, then "1,ok,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                // The "x" format writes the number in lowercase hexadecimal, so 255 becomes "ff"
                // and 4096 becomes "1000".
                pRet += login_id.ToString("x") + ",";
                pRet += ArrayToString(SelfApply) + ",";
                // Booleans are written as "1" or "0", not as "True" or "False".
                pRet += (bIsSuccess ? "1" : "0") + ",";
                pRet += pMsg + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Reads text written by DefaultToString. An empty string counts as success and leaves
        /// every field unchanged. When fields are parsed, a failure stops at the first bad field
        /// and returns false, and fields read before it keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                // A leading brace marks base-class text. The base parses from just after the
                // brace, and p is moved past the first "}," only when that parse succeeds and the
                // marker is found; otherwise p still begins with the brace when the member fields
                // are read.
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        // The search runs on p2 after the base has consumed its part, so it finds
                        // the closing "}," written after the base text by DefaultToString.
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                // Each Parse call consumes one comma-terminated field from the front of p, so the
                // order here must match DefaultToString.
                if (!ParseLong(ref p, ref login_id)) break;
                // Because SelfApply is passed as out, the language requires ParseArray to assign
                // it on a normal return, so the default empty array is replaced by whatever the
                // call produces.
                if (!ParseArray(ref p, out SelfApply)) break;
                if (!ParseBool(ref p, ref bIsSuccess)) break;
                if (!ParseString(ref p, ref pMsg)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries the same list, flag and message as A2M_CancelApply but without login_id. Its shared
    /// field order is SelfApply, bIsSuccess, pMsg, so the two classes' binary layouts differ by the
    /// leading 64-bit value.
    /// </summary>
    public class M2C_CancelApply : ProtocolBase
    {
        public bool bIsSuccess;
        /// <summary>
        /// Zero-length by default so packing or printing works before it is filled.
        /// </summary>
        public M2C_DB_GUILDAPPLY_DATA[] SelfApply = new M2C_DB_GUILDAPPLY_DATA[0];
        public string pMsg = string.Empty; 


        /// <summary>
        /// Fixes ID to this message's ProtocolID so DefaultPack with packID true writes the right
        /// ID.
        /// </summary>
        public M2C_CancelApply()
        {
            ID = ProtocolID.M2C_CancelApply;
        }

        /// <summary>
        /// Builds a blank instance and fills it through the inherited Unpack; no result is checked
        /// here.
        /// </summary>
        public static M2C_CancelApply Load(byte[] UnpackData)
        {
            M2C_CancelApply protocol = new M2C_CancelApply();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds a blank instance and fills it through the inherited Parse; no result is checked
        /// here.
        /// </summary>
        public static M2C_CancelApply Load(string p)
        {
            M2C_CancelApply protocol = new M2C_CancelApply();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Same packing steps as the other classes: an optional 32-bit ID, then the members, with
        /// the finished buffer stored in Data.
        /// </summary>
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

        /// <summary>
        /// Base members first, then SelfApply, bIsSuccess and pMsg; UnpackMembers reads them in
        /// this same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(SelfApply);
            packer.Pack_boolean(bIsSuccess);
            packer.Pack_string(pMsg);
        }

        /// <summary>
        /// unpackID must match the packID used when the bytes were written, or the array count is
        /// read from the wrong offset.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            // Leaves the unpacker's final Index in UnpackedIndex for the caller.
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Unlike A2M_CancelApply this has no do-while wrapper; the reads are the same sequence
        /// either way.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            SelfApply = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDAPPLY_DATA>();
            bIsSuccess = Unpacker.Get_boolean();
            pMsg = Unpacker.Get_string();
        }

        /// <summary>
        /// With empty base text, bIsSuccess false and pMsg empty, the text is the array text and a
        /// comma, then "0,,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += ArrayToString(SelfApply) + ",";
                pRet += (bIsSuccess ? "1" : "0") + ",";
                pRet += pMsg + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// An empty input returns true with no fields changed; otherwise a brace prefix is handled
        /// as base text before the three member fields are read in order.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                // The out parameter guarantees SelfApply is reassigned whenever ParseArray
                // returns, even if it returns false.
                if (!ParseArray(ref p, out SelfApply)) break;
                if (!ParseBool(ref p, ref bIsSuccess)) break;
                if (!ParseString(ref p, ref pMsg)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries only a guild ID, as a single 64-bit value after the base members.
    /// </summary>
    public class C2M_GuildLeave : ProtocolBase
    {
        /// <summary>
        /// Written in hexadecimal in the text form, so 4096 appears as "1000,".
        /// </summary>
        public long lGuildID; 


        /// <summary>
        /// Sets the ProtocolID that distinguishes this message from C2M_GuildDelete, whose fields
        /// and layout are identical.
        /// </summary>
        public C2M_GuildLeave()
        {
            ID = ProtocolID.C2M_GuildLeave;
        }

        /// <summary>
        /// Fills a blank instance from bytes through the inherited Unpack.
        /// </summary>
        public static C2M_GuildLeave Load(byte[] UnpackData)
        {
            C2M_GuildLeave protocol = new C2M_GuildLeave();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Fills a blank instance from text through the inherited Parse.
        /// </summary>
        public static C2M_GuildLeave Load(string p)
        {
            C2M_GuildLeave protocol = new C2M_GuildLeave();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by the members and stores the bytes in Data.
        /// </summary>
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

        /// <summary>
        /// After the base members only lGuildID is written.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lGuildID);
        }

        /// <summary>
        /// The flag must match the one used when packing, since the ID and lGuildID are both read
        /// from the front of the data.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads lGuildID after the base members, matching PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lGuildID = Unpacker.Get_int64();
        }

        /// <summary>
        /// With empty base text and lGuildID 4096 the result is "1000,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += lGuildID.ToString("x") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Returns true on empty input; a leading brace is taken as base text, then a single long
        /// is read for lGuildID.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseLong(ref p, ref lGuildID)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries a login_id followed by a guild ID, both 64-bit.
    /// </summary>
    public class M2A_GuildLeave : ProtocolBase
    {
        public long login_id; 
        public long lGuildID; 


        /// <summary>
        /// Sets the ID for this message.
        /// </summary>
        public M2A_GuildLeave()
        {
            ID = ProtocolID.M2A_GuildLeave;
        }

        /// <summary>
        /// Builds the message from bytes through the inherited Unpack.
        /// </summary>
        public static M2A_GuildLeave Load(byte[] UnpackData)
        {
            M2A_GuildLeave protocol = new M2A_GuildLeave();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds the message from text through the inherited Parse.
        /// </summary>
        public static M2A_GuildLeave Load(string p)
        {
            M2A_GuildLeave protocol = new M2A_GuildLeave();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs the optional ID and the members into a fresh buffer stored in Data.
        /// </summary>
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

        /// <summary>
        /// login_id is written before lGuildID. Both are 64-bit, so if one side swapped them the
        /// data would still read without error but the two values would silently trade places.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int64(lGuildID);
        }

        /// <summary>
        /// Reads the optional ID and then the members, leaving the final position in UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// The order login_id then lGuildID must match PackMembers exactly.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
        }

        /// <summary>
        /// Both IDs print in hex: login_id 16 and lGuildID 10 give "10,a," after any braced base
        /// text.
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += login_id.ToString("x") + ",";
                pRet += lGuildID.ToString("x") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input succeeds unchanged; otherwise two longs are read in the same order as
        /// DefaultToString, and false is returned if either is missing.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseLong(ref p, ref login_id)) break;
                if (!ParseLong(ref p, ref lGuildID)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries a login_id and a success flag.
    /// </summary>
    public class A2M_GuildLeave : ProtocolBase
    {
        public long login_id; 
        public bool bIsSuccess;


        /// <summary>
        /// Sets this message's ProtocolID.
        /// </summary>
        public A2M_GuildLeave()
        {
            ID = ProtocolID.A2M_GuildLeave;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static A2M_GuildLeave Load(byte[] UnpackData)
        {
            A2M_GuildLeave protocol = new A2M_GuildLeave();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static A2M_GuildLeave Load(string p)
        {
            A2M_GuildLeave protocol = new A2M_GuildLeave();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by the members into Data.
        /// </summary>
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

        /// <summary>
        /// login_id then bIsSuccess, the same order UnpackMembers reads.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_boolean(bIsSuccess);
        }

        /// <summary>
        /// Reads with the same ID flag that was used for packing.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads login_id and then the flag, in the order PackMembers wrote them.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            bIsSuccess = Unpacker.Get_boolean();
        }

        /// <summary>
        /// login_id 255 with bIsSuccess true prints as "ff,1,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += login_id.ToString("x") + ",";
                pRet += (bIsSuccess ? "1" : "0") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true; otherwise base text, login_id and then the flag are read, and
        /// the method returns false at the first field that fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseLong(ref p, ref login_id)) break;
                if (!ParseBool(ref p, ref bIsSuccess)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries only a success flag after the base members.
    /// </summary>
    public class M2C_GuildLeave : ProtocolBase
    {
        public bool bIsSuccess;


        /// <summary>
        /// Sets this message's ProtocolID.
        /// </summary>
        public M2C_GuildLeave()
        {
            ID = ProtocolID.M2C_GuildLeave;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static M2C_GuildLeave Load(byte[] UnpackData)
        {
            M2C_GuildLeave protocol = new M2C_GuildLeave();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static M2C_GuildLeave Load(string p)
        {
            M2C_GuildLeave protocol = new M2C_GuildLeave();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by the flag into Data.
        /// </summary>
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

        /// <summary>
        /// The only member written is the boolean.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_boolean(bIsSuccess);
        }

        /// <summary>
        /// Reads the optional ID and the flag, then records UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads the single boolean after the base members.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bIsSuccess = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Produces "1," or "0," after any braced base text.
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += (bIsSuccess ? "1" : "0") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true without touching bIsSuccess; otherwise the one flag must parse
        /// for the method to return true.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseBool(ref p, ref bIsSuccess)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Same layout as C2M_GuildLeave, a single 64-bit guild ID; only the ProtocolID set in the
    /// constructor tells the two apart.
    /// </summary>
    public class C2M_GuildDelete : ProtocolBase
    {
        public long lGuildID; 

        /// <summary>
        /// Sets the ID that distinguishes this message from the otherwise identical leave request.
        /// </summary>
        public C2M_GuildDelete()
        {
            ID = ProtocolID.C2M_GuildDelete;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static C2M_GuildDelete Load(byte[] UnpackData)
        {
            C2M_GuildDelete protocol = new C2M_GuildDelete();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static C2M_GuildDelete Load(string p)
        {
            C2M_GuildDelete protocol = new C2M_GuildDelete();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by lGuildID into Data.
        /// </summary>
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

        /// <summary>
        /// Writes lGuildID after the base members.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lGuildID);
        }

        /// <summary>
        /// The ID flag must match packing, or lGuildID is read from the wrong offset.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads lGuildID, mirroring PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lGuildID = Unpacker.Get_int64();
        }

        /// <summary>
        /// lGuildID 26 prints as "1a,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += lGuildID.ToString("x") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true; otherwise base text and then one long are read.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseLong(ref p, ref lGuildID)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries login_id, a guild ID and an invite code string.
    /// </summary>
    public class M2A_GuildDelete : ProtocolBase
    {
        public long login_id; 
        public long lGuildID; 
        /// <summary>
        /// Unlike the string fields in the other classes, this one has no initializer and starts as
        /// null; in DefaultToString a null concatenates as empty text.
        /// </summary>
        public string pInviteCode;

        /// <summary>
        /// Sets this message's ProtocolID.
        /// </summary>
        public M2A_GuildDelete()
        {
            ID = ProtocolID.M2A_GuildDelete;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static M2A_GuildDelete Load(byte[] UnpackData)
        {
            M2A_GuildDelete protocol = new M2A_GuildDelete();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static M2A_GuildDelete Load(string p)
        {
            M2A_GuildDelete protocol = new M2A_GuildDelete();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID and the members into a fresh buffer stored in Data.
        /// </summary>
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

        /// <summary>
        /// Order is login_id, lGuildID, pInviteCode; the two leading longs share a type, so only
        /// this order keeps them from being swapped silently.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int64(lGuildID);
            packer.Pack_string(pInviteCode);
        }

        /// <summary>
        /// Reads with the same ID flag that was used for packing.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads login_id, lGuildID and then the string, in the order PackMembers wrote them.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
            pInviteCode = Unpacker.Get_string();
        }

        /// <summary>
        /// login_id 1, lGuildID 2 and pInviteCode "abc" print as "1,2,abc,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += login_id.ToString("x") + ",";
                pRet += lGuildID.ToString("x") + ",";
                pRet += pInviteCode + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true; otherwise two longs and a string are read in DefaultToString
        /// order, and the method returns false at the first one that fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseLong(ref p, ref login_id)) break;
                if (!ParseLong(ref p, ref lGuildID)) break;
                if (!ParseString(ref p, ref pInviteCode)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries a login_id and a success flag, the same layout as A2M_GuildLeave but with its own
    /// ProtocolID.
    /// </summary>
    public class A2M_GuildDelete : ProtocolBase
    {
        public long login_id; 
        public bool bIsSuccess;

        /// <summary>
        /// Sets the ID that separates this reply from A2M_GuildLeave.
        /// </summary>
        public A2M_GuildDelete()
        {
            ID = ProtocolID.A2M_GuildDelete;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static A2M_GuildDelete Load(byte[] UnpackData)
        {
            A2M_GuildDelete protocol = new A2M_GuildDelete();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static A2M_GuildDelete Load(string p)
        {
            A2M_GuildDelete protocol = new A2M_GuildDelete();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by the members into Data.
        /// </summary>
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

        /// <summary>
        /// login_id then bIsSuccess, matching UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_boolean(bIsSuccess);
        }

        /// <summary>
        /// Reads the optional ID and the members, then stores the final position in UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads in the same order PackMembers wrote.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            bIsSuccess = Unpacker.Get_boolean();
        }

        /// <summary>
        /// login_id 10 with bIsSuccess false prints as "a,0,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += login_id.ToString("x") + ",";
                pRet += (bIsSuccess ? "1" : "0") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true; otherwise login_id and then the flag are read.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseLong(ref p, ref login_id)) break;
                if (!ParseBool(ref p, ref bIsSuccess)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries only a success flag, the same layout as M2C_GuildLeave but with its own ProtocolID.
    /// </summary>
    public class M2C_GuildDelete : ProtocolBase
    {
        public bool bIsSuccess;


        /// <summary>
        /// Sets the ID that separates this message from M2C_GuildLeave.
        /// </summary>
        public M2C_GuildDelete()
        {
            ID = ProtocolID.M2C_GuildDelete;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static M2C_GuildDelete Load(byte[] UnpackData)
        {
            M2C_GuildDelete protocol = new M2C_GuildDelete();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static M2C_GuildDelete Load(string p)
        {
            M2C_GuildDelete protocol = new M2C_GuildDelete();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by the flag into Data.
        /// </summary>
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

        /// <summary>
        /// Writes the single boolean after the base members.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_boolean(bIsSuccess);
        }

        /// <summary>
        /// Reads with the same ID flag that was used for packing.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads the single boolean after the base members.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bIsSuccess = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Produces "1," or "0," after any braced base text.
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += (bIsSuccess ? "1" : "0") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true; otherwise the flag must parse for the method to return true.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseBool(ref p, ref bIsSuccess)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Wraps one PlayerDBData record, which is packed, unpacked, printed and parsed as a nested
    /// ProtocolBase inside this message.
    /// </summary>
    public class M2A_UpdateMemberData : ProtocolBase
    {
        /// <summary>
        /// Starts as null until it is unpacked, parsed or assigned.
        /// </summary>
        public PlayerDBData Player; 


        /// <summary>
        /// Sets this message's ProtocolID.
        /// </summary>
        public M2A_UpdateMemberData()
        {
            ID = ProtocolID.M2A_UpdateMemberData;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static M2A_UpdateMemberData Load(byte[] UnpackData)
        {
            M2A_UpdateMemberData protocol = new M2A_UpdateMemberData();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static M2A_UpdateMemberData Load(string p)
        {
            M2A_UpdateMemberData protocol = new M2A_UpdateMemberData();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by the nested record into Data.
        /// </summary>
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

        /// <summary>
        /// The nested record is written with the flag false; GetProtocolBase in UnpackMembers
        /// passes the same false, and the two must stay equal for the record to be read back at the
        /// right position.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(Player, false);
        }

        /// <summary>
        /// Reads the optional ID and then the nested record, leaving the final position in
        /// UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Rebuilds Player as a PlayerDBData with the same flag used when it was packed.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            Player = Unpacker.GetProtocolBase<PlayerDBData>(false);
        }

        /// <summary>
        /// The nested record's own text is wrapped in braces so its inner commas stay grouped.
        /// Player must be set first, because calling ToString on a null Player throws
        /// NullReferenceException.
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += "{" + Player.ToString() + "},";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true and leaves Player as it was; otherwise ParseProtocol, through
        /// its out parameter, must assign Player before this method can return true.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseProtocol(ref p, out Player)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Carries a member intro, a guild intro, a guild ID and a master flag. The shared order is
    /// pMemberIntro, pGuildIntro, lGuildID, isMaster, which differs from the declaration order.
    /// </summary>
    public class C2M_EditGuildIntro : ProtocolBase
    {
        public long lGuildID; 
        public bool isMaster;
        /// <summary>
        /// Both intro strings start empty rather than null, so a fresh instance packs and prints
        /// without null text.
        /// </summary>
        public string pMemberIntro = string.Empty;
        public string pGuildIntro = string.Empty;

        /// <summary>
        /// Sets this message's ProtocolID.
        /// </summary>
        public C2M_EditGuildIntro()
        {
            ID = ProtocolID.C2M_EditGuildIntro;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static C2M_EditGuildIntro Load(byte[] UnpackData)
        {
            C2M_EditGuildIntro protocol = new C2M_EditGuildIntro();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static C2M_EditGuildIntro Load(string p)
        {
            C2M_EditGuildIntro protocol = new C2M_EditGuildIntro();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID and then the members into a fresh buffer stored in Data.
        /// </summary>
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

        /// <summary>
        /// The two strings go first, then the long and the boolean; UnpackMembers, DefaultToString
        /// and DefaultParse all follow this same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pMemberIntro);
            packer.Pack_string(pGuildIntro);
            packer.Pack_int64(lGuildID);
            packer.Pack_boolean(isMaster);
        }

        /// <summary>
        /// Reads with the same ID flag that was used for packing.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads the two strings before lGuildID and isMaster, mirroring PackMembers.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pMemberIntro = Unpacker.Get_string();
            pGuildIntro = Unpacker.Get_string();
            lGuildID = Unpacker.Get_int64();
            isMaster = Unpacker.Get_boolean();
        }

        /// <summary>
        /// With empty base text, pMemberIntro "hi", an empty pGuildIntro, lGuildID 10 and isMaster
        /// true, the text is "hi,,a,1,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += pMemberIntro + ",";
                pRet += pGuildIntro + ",";
                pRet += lGuildID.ToString("x") + ",";
                pRet += (isMaster ? "1" : "0") + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true; otherwise two strings, a long and a flag are read in order,
        /// and the method returns false at the first one that fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseString(ref p, ref pMemberIntro)) break;
                if (!ParseString(ref p, ref pGuildIntro)) break;
                if (!ParseLong(ref p, ref lGuildID)) break;
                if (!ParseBool(ref p, ref isMaster)) break;
                return true;
            }
            while (false);
            return false;
        }
    }
    /// <summary>
    /// Has the same four fields in the same order as C2M_EditGuildIntro, plus pInvitedID at the
    /// end, so the first four fields sit at the same positions in both classes' binary and text
    /// forms.
    /// </summary>
    public class M2A_EditGuildIntro : ProtocolBase
    {
        public long lGuildID;
        public bool isMaster;
        public string pMemberIntro = string.Empty;
        public string pGuildIntro = string.Empty;
        /// <summary>
        /// Also starts empty rather than null; it is the last field in every form.
        /// </summary>
        public string pInvitedID = string.Empty;

        /// <summary>
        /// Sets this message's ProtocolID.
        /// </summary>
        public M2A_EditGuildIntro()
        {
            ID = ProtocolID.M2A_EditGuildIntro;
        }

        /// <summary>
        /// Builds an instance from bytes through the inherited Unpack.
        /// </summary>
        public static M2A_EditGuildIntro Load(byte[] UnpackData)
        {
            M2A_EditGuildIntro protocol = new M2A_EditGuildIntro();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        /// <summary>
        /// Builds an instance from text through the inherited Parse.
        /// </summary>
        public static M2A_EditGuildIntro Load(string p)
        {
            M2A_EditGuildIntro protocol = new M2A_EditGuildIntro();
            protocol.Parse(p);
            return protocol;
        }

        /// <summary>
        /// Packs an optional ID followed by the five members into Data.
        /// </summary>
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

        /// <summary>
        /// The order is pMemberIntro, pGuildIntro, lGuildID, isMaster, pInvitedID; the extra string
        /// comes after the fields shared with C2M_EditGuildIntro.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pMemberIntro);
            packer.Pack_string(pGuildIntro);
            packer.Pack_int64(lGuildID);
            packer.Pack_boolean(isMaster);
            packer.Pack_string(pInvitedID);
        }

        /// <summary>
        /// Reads the optional ID and the members, then stores the final position in UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }

            UnpackMembers(ref Unpacker);

            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// Reads the five members in PackMembers order, with pInvitedID last.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pMemberIntro = Unpacker.Get_string();
            pGuildIntro = Unpacker.Get_string();
            lGuildID = Unpacker.Get_int64();
            isMaster = Unpacker.Get_boolean();
            pInvitedID = Unpacker.Get_string();
        }

        /// <summary>
        /// Extending the example for C2M_EditGuildIntro with pInvitedID "x" gives "hi,,a,1,x,".
        /// </summary>
        public override string DefaultToString()
        {
            string pRet = base.DefaultToString();
            if (pRet != string.Empty)
            {
                pRet = "{" + pRet + "},";
            }
            do
            {
                pRet += pMemberIntro + ",";
                pRet += pGuildIntro + ",";
                pRet += lGuildID.ToString("x") + ",";
                pRet += (isMaster ? "1" : "0") + ",";
                pRet += pInvitedID + ",";
            } while (false);
            return pRet;
        }


        /// <summary>
        /// Empty input returns true; otherwise the four shared fields and then pInvitedID are read,
        /// and the method returns false at the first field that fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            do
            {
                if (p[0] == '{')
                {
                    string p2 = p.Substring(1);
                    if (base.DefaultParse(ref p2))
                    {
                        int pDot2 = p2.IndexOf("},");
                        if (pDot2 >= 0)
                        {
                            p = p2.Substring(pDot2 + 2);
                        }
                    }
                }
                if (!ParseString(ref p, ref pMemberIntro)) break;
                if (!ParseString(ref p, ref pGuildIntro)) break;
                if (!ParseLong(ref p, ref lGuildID)) break;
                if (!ParseBool(ref p, ref isMaster)) break;
                if (!ParseString(ref p, ref pInvitedID)) break;
                return true;
            }
            while (false);
            return false;
        }
    }

}
