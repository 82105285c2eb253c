/*
 * Defines five PVP-record messages, each a ProtocolBase subclass with two encodings: a binary one
 * written by PackMembers and read by UnpackMembers, and a comma-separated text one built by
 * DefaultToString and read by DefaultParse. In each class, DefaultPack optionally writes the
 * ProtocolID as an unsigned 32-bit value, then the base members, then the class's own fields, and
 * stores the bytes in Data; DefaultUnpack reads them back in the same order. The static Load
 * overloads create an instance and fill it from bytes or from text. Payloads range from none in
 * C2M_GetPVPRecord to a LoginID and InviteID, a record array, or an InviteID with one record.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// C->M 获取PVP录像
    /// </summary>
    public class C2M_GetPVPRecord : ProtocolBase
    {
        /// <summary>
        /// Setting ID here means every instance, including those built by Load, has its message
        /// type before packing; DefaultPack writes this value only when packID is true.
        /// </summary>
        public C2M_GetPVPRecord()
        {
            ID = ProtocolID.C2M_GetPVPRecord;
        }
        /// <summary>
        /// Builds a new instance and fills it from binary data through the inherited Unpack; the
        /// bytes must follow the layout that PackMembers writes.
        /// </summary>
        public static C2M_GetPVPRecord Load(byte[] UnpackData)
        {
            C2M_GetPVPRecord obj = new C2M_GetPVPRecord();
            obj.Unpack(UnpackData);
            return obj;
        }
        /// <summary>
        /// Same as the byte overload, but fills the instance from the text form produced by
        /// DefaultToString, through the inherited Parse.
        /// </summary>
        public static C2M_GetPVPRecord Load(string p)
        {
            C2M_GetPVPRecord obj = new C2M_GetPVPRecord();
            obj.Parse(p);
            return obj;
        }
        /// <summary>
        /// When packID is true, the buffer starts with the ID, so the reader must call
        /// DefaultUnpack with unpackID set the same way; otherwise every later field is read from
        /// the wrong position.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            // Data is assigned the finished buffer, replacing whatever an earlier call stored.
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Writes only the base members; this message has no fields of its own, so its payload is
        /// whatever ProtocolBase contributes.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Keeps the unpacker's final Index, the position where reading of this message
            // stopped, so callers can tell how much of UnpackData was consumed.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        /// <summary>
        /// The base members' text, when there is any, is wrapped as "{...}," so DefaultParse can
        /// find where it ends; if the base text is empty, the result is empty.
        /// </summary>
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            return s;
        }
        /// <summary>
        /// Empty input returns true and changes nothing; a leading '{' marks a base block, which is
        /// stripped before base parsing.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                String subStr = p.Substring(1);
                if (base.DefaultParse(ref subStr))
                {
                    // The search for "}," runs on subStr as base.DefaultParse left it, since that
                    // call takes it by ref, and p resumes two characters after the match. Example:
                    // if subStr is "},ff," at this point, the match is at 0 and p becomes "ff,".
                    // If base parsing fails or no match is found, p stays as it was.
                    Int32 index = subStr.IndexOf("},");
                    if (index >= 0)
                        p = subStr.Substring(index + 2);
                }
            }
            // With no own fields, parsing reports success whatever the input.
            return true;
        }
    }

    /// <summary>
    /// M->C 获取PVP录像
    /// </summary>
    public class M2C_GetPVPRecord : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array so packing or ToString on a fresh instance has an array to work
        /// on; UnpackMembers and DefaultParse replace it.
        /// </summary>
        public DB_PVP_RECORD[] PVPRecords = new DB_PVP_RECORD[0];
        public M2C_GetPVPRecord()
        {
            ID = ProtocolID.M2C_GetPVPRecord;
        }
        public static M2C_GetPVPRecord Load(byte[] UnpackData)
        {
            M2C_GetPVPRecord obj = new M2C_GetPVPRecord();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2C_GetPVPRecord Load(string p)
        {
            M2C_GetPVPRecord obj = new M2C_GetPVPRecord();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The record array follows the base members, and UnpackMembers reads it from the same
            // position, so the two methods must change together.
            packer.PackArray(PVPRecords);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Each element is decoded as a DB_PVP_RECORD, and the result replaces the default
            // empty array.
            PVPRecords = Unpacker.GetArray_ProtocolBase<DB_PVP_RECORD>();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            // The array text follows the optional base block, with a trailing comma separating it
            // from anything appended later.
            s = s + ArrayToString(PVPRecords) + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                String subStr = p.Substring(1);
                if (base.DefaultParse(ref subStr))
                {
                    Int32 index = subStr.IndexOf("},");
                    if (index >= 0)
                        p = subStr.Substring(index + 2);
                }
            }
            // Parses the array from where the base block ended; because PVPRecords is an out
            // argument, ParseArray reassigns it even when it returns false.
            if (!ParseArray(ref p, out PVPRecords))
                return false;
            return true;
        }
    }
    /// <summary>
    /// M->A 获取PVP录像
    /// </summary>
    public class M2A_GetPVPRecord : ProtocolBase
    {
        /// <summary>
        /// LoginID is written as a 64-bit integer and InviteID as a string, in that order, in both
        /// encodings.
        /// </summary>
        public Int64 LoginID;
        public String InviteID = String.Empty;
        public M2A_GetPVPRecord()
        {
            ID = ProtocolID.M2A_GetPVPRecord;
        }
        public static M2A_GetPVPRecord Load(byte[] UnpackData)
        {
            M2A_GetPVPRecord obj = new M2A_GetPVPRecord();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2A_GetPVPRecord Load(string p)
        {
            M2A_GetPVPRecord obj = new M2A_GetPVPRecord();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			// This order defines the wire layout: LoginID, then InviteID; UnpackMembers reads them
			// back in the same order.
			packer.Pack_int64(LoginID);
			packer.Pack_string(InviteID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			InviteID = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			// Numbers in the text form are lowercase hex, so a LoginID of 255 becomes "ff,".
			s = s + LoginID.ToString("x") + ",";
			// InviteID is written as is, followed by a comma separator.
			s = s + InviteID + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
			if (p == String.Empty)
				return true;
			if (p[0] == '{')
			{
				String subStr = p.Substring(1);
				if (base.DefaultParse(ref subStr))
				{
					Int32 index = subStr.IndexOf("},");
					if (index >= 0)
						p = subStr.Substring(index + 2);
				}
			}
			// Fields are read in the order DefaultToString wrote them; the first parser that fails
			// stops parsing and returns false, and the fields after it keep their previous values.
			if (!ParseLong(ref p, ref LoginID))
				return false;
			if (!ParseString(ref p, ref InviteID))
				return false;
            return true;
        }
    }
    /// <summary>
    /// A->M 获取PVP录像
    /// </summary>
    public class A2M_GetPVPRecord : ProtocolBase
    {
        public Int64 LoginID;
        /// <summary>
        /// Empty by default, like the array in M2C_GetPVPRecord; unpacking or parsing replaces it.
        /// </summary>
        public DB_PVP_RECORD[] PVPRecords = new DB_PVP_RECORD[0];
        public A2M_GetPVPRecord()
        {
            ID = ProtocolID.A2M_GetPVPRecord;
        }
        public static A2M_GetPVPRecord Load(byte[] UnpackData)
        {
            A2M_GetPVPRecord obj = new A2M_GetPVPRecord();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static A2M_GetPVPRecord Load(string p)
        {
            A2M_GetPVPRecord obj = new A2M_GetPVPRecord();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			// Layout: LoginID first, then the record array, matching the read order in
			// UnpackMembers and the text order in DefaultToString.
			packer.Pack_int64(LoginID);
			packer.PackArray(PVPRecords);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			LoginID = Unpacker.Get_int64();
			PVPRecords = Unpacker.GetArray_ProtocolBase<DB_PVP_RECORD>();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			// LoginID is written in hex, then the array text, the order DefaultParse expects.
			s = s + LoginID.ToString("x") + ",";
			s = s + ArrayToString(PVPRecords) + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
			if (p == String.Empty)
				return true;
			if (p[0] == '{')
			{
				String subStr = p.Substring(1);
				if (base.DefaultParse(ref subStr))
				{
					Int32 index = subStr.IndexOf("},");
					if (index >= 0)
						p = subStr.Substring(index + 2);
				}
			}
			if (!ParseLong(ref p, ref LoginID))
				return false;
			if (!ParseArray(ref p, out PVPRecords))
				return false;
            return true;
        }
    }
	
    /// <summary>
    /// A->M 更新PVP录像
    /// </summary>
    public class A2M_UpdataPVPRecord : ProtocolBase
    {
        public String InviteID = String.Empty;
        /// <summary>
        /// Holds a single record rather than an array; it defaults to a fresh DB_PVP_RECORD so
        /// ToString works before any unpack.
        /// </summary>
        public DB_PVP_RECORD PVPRecord = new DB_PVP_RECORD();
        public A2M_UpdataPVPRecord()
        {
            ID = ProtocolID.A2M_UpdataPVPRecord;
        }
        public static A2M_UpdataPVPRecord Load(byte[] UnpackData)
        {
            A2M_UpdataPVPRecord obj = new A2M_UpdataPVPRecord();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static A2M_UpdataPVPRecord Load(string p)
        {
            A2M_UpdataPVPRecord obj = new A2M_UpdataPVPRecord();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(InviteID);
			// The nested record is packed through PackProtocolBase directly after InviteID, so its
			// bytes use DB_PVP_RECORD's own layout.
			packer.PackProtocolBase(PVPRecord);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            InviteID = Unpacker.Get_string();
			// GetProtocolBase builds the record from the bytes that follow InviteID and replaces
			// the default instance.
			PVPRecord = Unpacker.GetProtocolBase<DB_PVP_RECORD>();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			s = s + InviteID + ",";
			// The nested record's ToString text is wrapped as "{...},"; DefaultParse reads it back
			// with ParseProtocol after InviteID.
			s = s + "{" + PVPRecord.ToString() + "},";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
			if (p == String.Empty)
				return true;
			if (p[0] == '{')
			{
				String subStr = p.Substring(1);
				if (base.DefaultParse(ref subStr))
				{
					Int32 index = subStr.IndexOf("},");
					if (index >= 0)
						p = subStr.Substring(index + 2);
				}
			}
            if (!ParseString(ref p, ref InviteID))
                return false;
			// PVPRecord is an out argument, so ParseProtocol reassigns it even when it returns
			// false.
			if (!ParseProtocol(ref p, out PVPRecord))
				return false;
            return true;
        }
    }
}
