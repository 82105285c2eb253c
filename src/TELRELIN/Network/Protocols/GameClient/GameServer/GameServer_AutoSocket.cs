/*
 * Defines the guild boss messages passed between the endpoints named by each class's prefix pair,
 * with one ProtocolBase subclass per message. Every class stamps its ProtocolID in the constructor
 * and offers two Load factories: one fills a fresh instance from bytes and the other from text. On
 * the binary path, an optional 32-bit ID is written first, then the base members, then this
 * class's own fields. UnpackMembers must read those fields back in exactly the order PackMembers
 * wrote them. The text path mirrors the binary one: the base text goes in braces when it is
 * non-empty, then each field is followed by a comma, with nested messages in braces, booleans as 1
 * or 0 and integers in lowercase hex.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.AccountServer;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries one string, pInviteCode, after the base members; A2M_GetGuildBoss below has the same
    /// string as its first own field.
    /// </summary>
    public class M2A_GetGuildBoss : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty string, so a fresh instance prints this field as a lone trailing
        /// comma.
        /// </summary>
        public string		pInviteCode	= string.Empty;
        
        public M2A_GetGuildBoss() 
            :base()
        {
            // The ID is set here so that DefaultPack can write it when asked to; DefaultUnpack may
            // overwrite it from the incoming bytes when it reads an ID.
            ID = ProtocolID.M2A_GetGuildBoss;
        }
    
        /// <summary>
        /// Builds a new instance and fills it from a byte buffer through Unpack; any field the
        /// buffer does not set keeps its initializer.
        /// </summary>
        public static M2A_GetGuildBoss Load( byte[] UnpackData )
        {
            M2A_GetGuildBoss proto = new M2A_GetGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        /// <summary>
        /// Text counterpart of the byte Load: a fresh instance is filled through Parse, so fields
        /// the text does not reach keep their initial values.
        /// </summary>
        public static M2A_GetGuildBoss Load( string p )
        {
            M2A_GetGuildBoss proto = new M2A_GetGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            // With packID true, the ProtocolID goes first as an unsigned 32-bit value and the
            // members follow; with false, only the members are written.
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            // Data is replaced by the buffer just built, so each call starts from an empty packer
            // and repeated packing does not append.
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            // The base members always come first; changing this order, or the order of the field
            // calls after it, changes the byte layout and must be mirrored in UnpackMembers.
            base.PackMembers( ref packer );
            packer.Pack_string( pInviteCode );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            // unpackID must match the packID the sender used; otherwise the reader either takes
            // the first 32 bits of the members as the ID or reads the ID as a member, and every
            // later field shifts.
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            // Keeps the reader's position after the last member has been read.
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            // Reads the string that Pack_string wrote in PackMembers, at the same point in the
            // layout.
            pInviteCode = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            // Wraps the base text in braces plus a comma only when it is non-empty. For example,
            // base text "5," becomes "{5,}," and invite code abc then gives "{5,},abc,"; with
            // empty base text the result is just "abc,".
            if ( p != string.Empty ) p = "{" + p + "},";
            p += pInviteCode + ",";
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            // An empty string is reported as success and leaves every field unchanged.
            if ( p == string.Empty ) return true;
            // A leading brace marks the base block: the brace is stripped, the base parses a copy,
            // and p moves past the first "}," in that copy only when the base parse succeeds.
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    // The search runs over indata as the base parse left it, since it is passed by
                    // ref. For "{5,},abc," the copy is "5,},abc,"; if the base consumes "5,",
                    // index is 0 and p becomes "abc,".
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            // The invite code is the only field, so a failure here makes the whole parse report
            // false.
            if ( !ParseString( ref p, ref pInviteCode ) ) return false;
            return true;
        }

    }

    /// <summary>
    /// Adds a success flag and nested guild and member data to the invite code. On the wire the
    /// order is code, Guild, Member, isSuccess, which differs from the declaration order;
    /// PackMembers alone decides it.
    /// </summary>
    public class A2M_GetGuildBoss : ProtocolBase
    {
        public bool                    isSuccess        = false;
        public string		pInviteCode	= string.Empty;
        /// <summary>
        /// Guild and Member start as fresh instances, so DefaultToString can call ToString on them
        /// before anything is unpacked. UnpackMembers and DefaultParse replace these objects rather
        /// than filling them in.
        /// </summary>
        public M2C_DB_GUILD_DATA		Guild 		= new M2C_DB_GUILD_DATA();
        public M2C_DB_GUILDMEMBER_DATA		Member 		= new M2C_DB_GUILDMEMBER_DATA();

        public A2M_GetGuildBoss() 
            :base()
        {
            ID = ProtocolID.A2M_GetGuildBoss;
        }
    
        public static A2M_GetGuildBoss Load( byte[] UnpackData )
        {
            A2M_GetGuildBoss proto = new A2M_GetGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static A2M_GetGuildBoss Load( string p )
        {
            A2M_GetGuildBoss proto = new A2M_GetGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            packer.Pack_string( pInviteCode );
            // The false flag must stay the same as the one passed to GetProtocolBase in
            // UnpackMembers, or the nested layout will not line up.
            packer.PackProtocolBase( Guild, false );
            packer.PackProtocolBase( Member, false );
            // The flag is written last, after both nested blocks, so a reader must consume their
            // full length before it reaches isSuccess.
            packer.Pack_boolean( isSuccess );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            // The stored position is taken after isSuccess, the last field read.
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            pInviteCode = Unpacker.Get_string();
            // Each call assigns a new object to the field, replacing the instance created by the
            // initializer.
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            isSuccess = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            p += pInviteCode + ",";
            // Nested messages are enclosed in braces, so guild text "1,2," appears as "{1,2,},".
            p += "{" + Guild.ToString() + "},";
            p += "{" + Member.ToString() + "},";
            // Booleans print as a single digit: true gives "1," and false gives "0,".
            p += isSuccess ? "1," : "0,"; 
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            // If this succeeds but a later step fails, the method returns false with pInviteCode
            // already overwritten.
            if ( !ParseString( ref p, ref pInviteCode ) ) return false;
            // Because Guild is an out argument, it is reassigned even when the call returns false.
            if ( !ParseProtocol( ref p, out Guild ) ) return false;
            if ( !ParseProtocol( ref p, out Member ) ) return false;
            if ( !ParseBool( ref p, ref isSuccess ) ) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds the same guild, member and flag as A2M_GetGuildBoss without the invite code, packed as
    /// Guild, Member, isSuccess.
    /// </summary>
    public class M2C_GetGuildBoss : ProtocolBase
    {
	public bool		isSuccess       = false;
	public M2C_DB_GUILD_DATA		Guild 		= new M2C_DB_GUILD_DATA();
	public M2C_DB_GUILDMEMBER_DATA		Member 		= new M2C_DB_GUILDMEMBER_DATA();
    
        public M2C_GetGuildBoss() 
            :base()
        {
            ID = ProtocolID.M2C_GetGuildBoss;
        }
    
        public static M2C_GetGuildBoss Load( byte[] UnpackData )
        {
            M2C_GetGuildBoss proto = new M2C_GetGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static M2C_GetGuildBoss Load( string p )
        {
            M2C_GetGuildBoss proto = new M2C_GetGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            // PackProtocolBase with false mirrors GetProtocolBase(false) in UnpackMembers; the two
            // must be changed together.
            packer.PackProtocolBase( Guild, false );
            packer.PackProtocolBase( Member, false );
            packer.Pack_boolean( isSuccess );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            // The flag is read after both nested blocks, matching its last place in PackMembers.
            isSuccess = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            p += "{" + Guild.ToString() + "},";
            p += "{" + Member.ToString() + "},";
            // With empty base text, guild text "1," and member text "2," produce "{1,},{2,},1,"
            // when isSuccess is true.
            p += isSuccess ? "1," : "0,"; 
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            if ( !ParseProtocol( ref p, out Guild ) ) return false;
            // Member is reassigned through out even if this call fails, and by then Guild has
            // already been replaced.
            if ( !ParseProtocol( ref p, out Member ) ) return false;
            if ( !ParseBool( ref p, ref isSuccess ) ) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds a single 64-bit item id after the base members.
    /// </summary>
    public class C2M_CreateGuildBoss : ProtocolBase
    {
        /// <summary>
        /// Has no initializer, so it is 0 on a new instance.
        /// </summary>
        public long		lItemID;

        public C2M_CreateGuildBoss() 
            :base()
        {
            ID = ProtocolID.C2M_CreateGuildBoss;
        }
    
        public static C2M_CreateGuildBoss Load( byte[] UnpackData )
        {
            C2M_CreateGuildBoss proto = new C2M_CreateGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static C2M_CreateGuildBoss Load( string p )
        {
            C2M_CreateGuildBoss proto = new C2M_CreateGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            // Written by Pack_int64 and read back with Get_int64 in UnpackMembers; both sides must
            // use the same width.
            packer.Pack_int64( lItemID );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            lItemID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            // Printed in lowercase hex: 255 becomes "ff," and -1 becomes "ffffffffffffffff,", the
            // two's-complement form of a long.
            p += lItemID.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            // ParseLong is the only field reader, so its result decides the result for the whole
            // message.
            if ( !ParseLong( ref p, ref lItemID ) ) return false;
            return true;
        }

    }

    /// <summary>
    /// Packs, in order, an unsigned 32-bit uItem, a 64-bit lItemID and the invite string.
    /// </summary>
    public class M2A_CreateGuildBoss : ProtocolBase
    {
	/// <summary>
	/// uItem and lItemID have no initializers, so a new instance holds 0 in both.
	/// </summary>
	public uint		uItem;
	public long		lItemID;
	public string		pInviteID	= string.Empty;
        
        public M2A_CreateGuildBoss() 
            :base()
        {
            ID = ProtocolID.M2A_CreateGuildBoss;
        }
    
        public static M2A_CreateGuildBoss Load( byte[] UnpackData )
        {
            M2A_CreateGuildBoss proto = new M2A_CreateGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static M2A_CreateGuildBoss Load( string p )
        {
            M2A_CreateGuildBoss proto = new M2A_CreateGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            // UnpackMembers reads uItem, lItemID and pInviteID in this order; any change must be
            // made in both places.
            packer.Pack_uint32( uItem );
            packer.Pack_int64( lItemID );
            packer.Pack_string( pInviteID );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            uItem = Unpacker.Get_uint32();
            lItemID = Unpacker.Get_int64();
            pInviteID = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            // uItem also prints as hex, so 4096 becomes "1000,", which a reader could mistake for
            // decimal one thousand.
            p += uItem.ToString("x") + ",";
            p += lItemID.ToString("x") + ",";
            p += pInviteID + ",";
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            // ParseUInt, ParseLong and ParseString run in the printed field order; the first
            // failure stops the parse and returns false, leaving fields already read updated.
            if ( !ParseUInt( ref p, ref uItem ) ) return false;
            if ( !ParseLong( ref p, ref lItemID ) ) return false;
            if ( !ParseString( ref p, ref pInviteID ) ) return false;
            return true;
        }

    }

    /// <summary>
    /// Declares lItemID first but packs pInviteID, Member, lItemID, uItemNum; both the wire and the
    /// text order follow PackMembers, not the declaration.
    /// </summary>
    public class A2M_CreateGuildBoss : ProtocolBase
    {
	public long		lItemID            = 0;
        /// <summary>
        /// A signed int, packed with Pack_int32 and printed in hex, so -1 prints as "ffffffff,".
        /// </summary>
        public int              uItemNum           = 0;
	public string		pInviteID	= string.Empty;
	/// <summary>
	/// Starts as a fresh instance so printing works before unpacking; unpacking and parsing replace
	/// it.
	/// </summary>
	public M2C_DB_GUILDMEMBER_DATA		Member 		= new M2C_DB_GUILDMEMBER_DATA();
        
        public A2M_CreateGuildBoss() 
            :base()
        {
            ID = ProtocolID.A2M_CreateGuildBoss;
        }
    
        public static A2M_CreateGuildBoss Load( byte[] UnpackData )
        {
            A2M_CreateGuildBoss proto = new A2M_CreateGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static A2M_CreateGuildBoss Load( string p )
        {
            A2M_CreateGuildBoss proto = new A2M_CreateGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            packer.Pack_string( pInviteID );
            // Member is nested between the string and the two numbers, so its full packed length
            // sits before lItemID.
            packer.PackProtocolBase( Member, false );
            packer.Pack_int64( lItemID );
            packer.Pack_int32( uItemNum );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            pInviteID = Unpacker.Get_string();
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            lItemID = Unpacker.Get_int64();
            // Get_int32 pairs with Pack_int32 above; the two readers for the trailing numbers must
            // keep their widths of 64 and 32 bits.
            uItemNum = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            p += pInviteID + ",";
            // Example with empty base text, invite "ab", member text "3,", lItemID 16 and uItemNum
            // 2: the output is "ab,{3,},10,2,".
            p += "{" + Member.ToString() + "},";
            p += lItemID.ToString("x") + ",";
            p += uItemNum.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            if ( !ParseString( ref p, ref pInviteID ) ) return false;
            // Member is reassigned through out even if ParseProtocol returns false, and pInviteID
            // has already been updated by then.
            if ( !ParseProtocol( ref p, out Member ) ) return false;
            if ( !ParseLong( ref p, ref lItemID ) ) return false;
            if ( !ParseInt( ref p, ref uItemNum ) ) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds the same member, item id and count as A2M_CreateGuildBoss without the invite string,
    /// packed as Member, lItemID, uItemNum.
    /// </summary>
    public class M2C_CreateGuildBoss : ProtocolBase
    {
	public long		lItemID            = 0;
        public int              uItemNum           = 0;
	public M2C_DB_GUILDMEMBER_DATA		Member 		= new M2C_DB_GUILDMEMBER_DATA();
        
        public M2C_CreateGuildBoss() 
            :base()
        {
            ID = ProtocolID.M2C_CreateGuildBoss;
        }
    
        public static M2C_CreateGuildBoss Load( byte[] UnpackData )
        {
            M2C_CreateGuildBoss proto = new M2C_CreateGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static M2C_CreateGuildBoss Load( string p )
        {
            M2C_CreateGuildBoss proto = new M2C_CreateGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            // The nested member comes first, so the 64-bit and 32-bit integers start only after
            // its full packed length.
            packer.PackProtocolBase( Member, false );
            packer.Pack_int64( lItemID );
            packer.Pack_int32( uItemNum );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            lItemID = Unpacker.Get_int64();
            // Reads mirror PackMembers exactly: nested member first, then the 64-bit and 32-bit
            // integers.
            uItemNum = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            p += "{" + Member.ToString() + "},";
            p += lItemID.ToString("x") + ",";
            // With empty base text, member text "3,", lItemID 255 and uItemNum 10 print as
            // "{3,},ff,a,".
            p += uItemNum.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            // Member is replaced through out before the two numbers are parsed, so a failure on
            // lItemID still leaves a new Member.
            if ( !ParseProtocol( ref p, out Member ) ) return false;
            if ( !ParseLong( ref p, ref lItemID ) ) return false;
            if ( !ParseInt( ref p, ref uItemNum ) ) return false;
            return true;
        }

    }

    /// <summary>
    /// Packs the invite string, a win flag and a 64-bit lHurt, in that order.
    /// </summary>
    public class M2A_UpdateGuildBoss : ProtocolBase
    {
	public string		pInviteID	= string.Empty;
	/// <summary>
	/// bWin and lHurt have no initializers, so a new instance holds false and 0.
	/// </summary>
	public bool		bWin;
	public long		lHurt;
        
        public M2A_UpdateGuildBoss() 
            :base()
        {
            ID = ProtocolID.M2A_UpdateGuildBoss;
        }
    
        public static M2A_UpdateGuildBoss Load( byte[] UnpackData )
        {
            M2A_UpdateGuildBoss proto = new M2A_UpdateGuildBoss();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static M2A_UpdateGuildBoss Load( string p )
        {
            M2A_UpdateGuildBoss proto = new M2A_UpdateGuildBoss();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            packer.Pack_string( pInviteID );
            // The boolean sits between the string and the 64-bit value, and its packed size
            // decides where lHurt starts, so Pack_boolean and Get_boolean must stay paired.
            packer.Pack_boolean( bWin );
            packer.Pack_int64( lHurt );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            pInviteID = Unpacker.Get_string();
            bWin = Unpacker.Get_boolean();
            lHurt = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            p += pInviteID + ",";
            // Example with empty base text: invite "x", bWin true and lHurt 1000 print as
            // "x,1,3e8,".
            p += bWin ? "1," : "0,"; 
            p += lHurt.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            if ( !ParseString( ref p, ref pInviteID ) ) return false;
            // ParseBool reads the flag between the string and the number, matching the printed
            // order.
            if ( !ParseBool( ref p, ref bWin ) ) return false;
            if ( !ParseLong( ref p, ref lHurt ) ) return false;
            return true;
        }

    }

    /// <summary>
    /// Packs the invite string, Member, Guild and isSuccess; Member comes before Guild here, the
    /// reverse of A2M_GetGuildBoss.
    /// </summary>
    public class A2M_GuildBossBattleFinish : ProtocolBase
    {
	public string		pInviteID= string.Empty;
	/// <summary>
	/// Member and Guild start as fresh instances so DefaultToString works on a new object;
	/// unpacking and parsing replace both.
	/// </summary>
	public M2C_DB_GUILDMEMBER_DATA		Member= new M2C_DB_GUILDMEMBER_DATA();
	public M2C_DB_GUILD_DATA		Guild 		= new M2C_DB_GUILD_DATA();
        public bool isSuccess = false;
        
        public A2M_GuildBossBattleFinish() 
            :base()
        {
            ID = ProtocolID.A2M_GuildBossBattleFinish;
        }
    
        public static A2M_GuildBossBattleFinish Load( byte[] UnpackData )
        {
            A2M_GuildBossBattleFinish proto = new A2M_GuildBossBattleFinish();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static A2M_GuildBossBattleFinish Load( string p )
        {
            A2M_GuildBossBattleFinish proto = new A2M_GuildBossBattleFinish();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            packer.Pack_string( pInviteID );
            packer.PackProtocolBase( Member, false );
            // Member goes before Guild in both the bytes and the text, and UnpackMembers and
            // DefaultParse keep that order.
            packer.PackProtocolBase( Guild, false );
            packer.Pack_boolean( isSuccess );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            pInviteID = Unpacker.Get_string();
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            // The flag is read last, after both nested blocks, as in PackMembers.
            isSuccess = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            p += pInviteID + ",";
            p += "{" + Member.ToString() + "},";
            p += "{" + Guild.ToString() + "},";
            p += isSuccess ? "1," : "0,"; 
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            if ( !ParseString( ref p, ref pInviteID ) ) return false;
            // Each ParseProtocol call reassigns its field through out, so Member and Guild are
            // replaced one after the other even if a later step fails.
            if ( !ParseProtocol( ref p, out Member ) ) return false;
            if ( !ParseProtocol( ref p, out Guild ) ) return false;
            if ( !ParseBool( ref p, ref isSuccess ) ) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds the same Member, Guild and flag as A2M_GuildBossBattleFinish without the invite
    /// string, in the same Member-then-Guild order.
    /// </summary>
    public class M2C_GuildBossBattleFinish : ProtocolBase
    {
	public M2C_DB_GUILDMEMBER_DATA		Member = new M2C_DB_GUILDMEMBER_DATA();
	public M2C_DB_GUILD_DATA		Guild = new M2C_DB_GUILD_DATA();
        public bool isSuccess = false;
        
        public M2C_GuildBossBattleFinish() 
            :base()
        {
            ID = ProtocolID.M2C_GuildBossBattleFinish;
        }
    
        public static M2C_GuildBossBattleFinish Load( byte[] UnpackData )
        {
            M2C_GuildBossBattleFinish proto = new M2C_GuildBossBattleFinish();
            proto.Unpack( UnpackData );
            return proto;
        }
        
        public static M2C_GuildBossBattleFinish Load( string p )
        {
            M2C_GuildBossBattleFinish proto = new M2C_GuildBossBattleFinish();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            base.PackMembers( ref packer );
            packer.PackProtocolBase( Member, false );
            packer.PackProtocolBase( Guild, false );
            // isSuccess follows both nested blocks, so swapping Member and Guild here without
            // doing the same in UnpackMembers would misread every field.
            packer.Pack_boolean( isSuccess );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );
            Member = Unpacker.GetProtocolBase<M2C_DB_GUILDMEMBER_DATA>(false);
            Guild = Unpacker.GetProtocolBase<M2C_DB_GUILD_DATA>(false);
            isSuccess = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if ( p != string.Empty ) p = "{" + p + "},";
            p += "{" + Member.ToString() + "},";
            p += "{" + Guild.ToString() + "},";
            // With empty base text, member text "1," and guild text "2," produce "{1,},{2,},0,"
            // when isSuccess is false.
            p += isSuccess ? "1," : "0,"; 
            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }
            if ( !ParseProtocol( ref p, out Member ) ) return false;
            if ( !ParseProtocol( ref p, out Guild ) ) return false;
            if ( !ParseBool( ref p, ref isSuccess ) ) return false;
            return true;
        }
    }

    /// <summary>
    /// Declares no fields of its own, so its bytes and text contain only the optional ID and
    /// whatever the base members produce.
    /// </summary>
    public class C2M_GuildBossResume : ProtocolBase
    {

	public C2M_GuildBossResume() 
            :base()
        {
            ID = ProtocolID.C2M_GuildBossResume;
        }

        public static C2M_GuildBossResume Load( byte[] UnpackData )
        {
            C2M_GuildBossResume proto = new C2M_GuildBossResume();
            proto.Unpack( UnpackData );
            return proto;
        }

        public static C2M_GuildBossResume Load( string p )
        {
            C2M_GuildBossResume proto = new C2M_GuildBossResume();
            proto.Parse( p );
            return proto;
        }

        public override void DefaultPack( bool packID )
        {
            BinaryPacker pak = new BinaryPacker();
            if ( packID ) pak.PackU32( (uint)ID );
            PackMembers( ref pak );
            Data = pak.GetBuffer();
        }

        public override void PackMembers( ref BinaryPacker packer )
        {
            // Only the base members are written; a field added to this class must be packed after
            // this call and read after base.UnpackMembers, in the same order.
            base.PackMembers( ref packer );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
        {
            BinaryUnpacker	unpack	= new BinaryUnpacker( UnpackData );
            if ( unpackID ) 
                ID = (ProtocolID)unpack.GetU32();
            UnpackMembers( ref unpack );
            UnpackedIndex = unpack.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker )
        {
            base.UnpackMembers( ref Unpacker );

        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            // With empty base text, the printed form is the empty string, which DefaultParse
            // accepts straight away.
            if ( p != string.Empty ) p = "{" + p + "},";

            return p;
        }

        public override bool DefaultParse( ref string p )
        {
            if ( p == string.Empty ) return true;
            if ( p[0] == '{' )
            {
                string indata = p.Substring( 1 );
                if ( base.DefaultParse( ref indata ) )
                {
                    int index = indata.IndexOf("},");
                    if ( index >= 0 ) p = indata.Substring( index + 2 );
                }
            }

            // Any text after the base block is not examined, and success is reported whether or
            // not the base parse succeeded.
            return true;
        }
    }
}
