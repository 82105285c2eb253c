/*
 * Defines three messages for personal ladder information, using the same two encodings as the
 * other ProtocolBase messages: binary through PackMembers and UnpackMembers, and text through
 * DefaultToString and DefaultParse, with each pair handling fields in one fixed order.
 * C2M_GetSelfPVP carries no fields, M2A_GetSelfPVP carries LoginID, InviteID, Name, a one-byte
 * Level and a nested DB_HERO_DATA named Leader, and M2C_GetSelfPVP carries one nested DB_PVP_DATA.
 * DefaultPack can put the ProtocolID in front of the fields, and DefaultUnpack must be told the
 * same thing to stay aligned.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// C->M 获取个人天梯信息
    /// </summary>
    public class C2M_GetSelfPVP : ProtocolBase
    {
        /// <summary>
        /// Sets the message type so DefaultPack can put it in front of the payload when packID is
        /// true.
        /// </summary>
        public C2M_GetSelfPVP()
        {
            ID = ProtocolID.C2M_GetSelfPVP;
        }
        public static C2M_GetSelfPVP Load(byte[] UnpackData)
        {
            C2M_GetSelfPVP obj = new C2M_GetSelfPVP();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static C2M_GetSelfPVP Load(string p)
        {
            C2M_GetSelfPVP obj = new C2M_GetSelfPVP();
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
            // There are no fields beyond the base members, so the binary payload is only what
            // ProtocolBase writes.
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Records where reading stopped, so callers can find any bytes that follow this
            // message.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
            if (s != String.Empty)
                s = "{" + s + "},";
            return s;
        }
        /// <summary>
        /// Empty input succeeds with nothing changed; otherwise an optional leading "{...}," base
        /// block is consumed, and the result is true whatever text remains.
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
                    Int32 index = subStr.IndexOf("},");
                    if (index >= 0)
                        p = subStr.Substring(index + 2);
                }
            }
            return true;
        }
    }

    /// <summary>
    /// M->A 获取个人天梯信息
    /// </summary>
    public class M2A_GetSelfPVP : ProtocolBase
    {
        public Int64 LoginID;
        public String InviteID = String.Empty;
        public String Name = String.Empty;
        /// <summary>
        /// Level is an unsigned byte, so it holds 0 to 255; it is packed with Pack_byte and written
        /// as hex text.
        /// </summary>
        public byte Level;
        /// <summary>
        /// Defaults to a new DB_HERO_DATA so Leader.ToString can be called before unpacking.
        /// </summary>
        public DB_HERO_DATA Leader = new DB_HERO_DATA();
        public M2A_GetSelfPVP()
        {
            ID = ProtocolID.M2A_GetSelfPVP;
        }
        public static M2A_GetSelfPVP Load(byte[] UnpackData)
        {
            M2A_GetSelfPVP obj = new M2A_GetSelfPVP();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2A_GetSelfPVP Load(string p)
        {
            M2A_GetSelfPVP obj = new M2A_GetSelfPVP();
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
			packer.Pack_int64(LoginID);
			packer.Pack_string(InviteID);
			packer.Pack_string(Name);
			packer.Pack_byte(Level);
			// Binary layout is LoginID, InviteID, Name, Level, then the nested Leader;
			// UnpackMembers reads in exactly this order, and any reordering must be made in both
			// methods.
			packer.PackProtocolBase(Leader);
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
			Name = Unpacker.Get_string();
			Level = Unpacker.Get_byte();
			Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			s = s + LoginID.ToString("x") + ",";
			s = s + InviteID + ",";
			s = s + Name + ",";
			// Level is written in lowercase hex, so a Level of 200 becomes "c8,".
			s = s + Level.ToString("x") + ",";
			// Leader's own text is wrapped as "{...}," and is the last item DefaultParse reads,
			// through ParseProtocol.
			s = s + "{" + Leader.ToString() + "},";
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
			// Parsing follows the ToString order and stops at the first field that fails,
			// returning false and leaving the later fields unchanged.
			if (!ParseLong(ref p, ref LoginID))
				return false;
			if (!ParseString(ref p, ref InviteID))
				return false;
			if (!ParseString(ref p, ref Name))
				return false;
			if (!ParseByte(ref p, ref Level))
				return false;
			if (!ParseProtocol(ref p, out Leader))
				return false;
            return true;
        }
    }
    /// <summary>
    /// M->C 获取个人天梯信息
    /// </summary>
    public class M2C_GetSelfPVP : ProtocolBase
    {
        /// <summary>
        /// The only payload is one nested DB_PVP_DATA, replaced by unpacking or parsing.
        /// </summary>
        public DB_PVP_DATA PVPData = new DB_PVP_DATA();
        public M2C_GetSelfPVP()
        {
            ID = ProtocolID.M2C_GetSelfPVP;
        }
        public static M2C_GetSelfPVP Load(byte[] UnpackData)
        {
            M2C_GetSelfPVP obj = new M2C_GetSelfPVP();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2C_GetSelfPVP Load(string p)
        {
            M2C_GetSelfPVP obj = new M2C_GetSelfPVP();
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
			packer.PackProtocolBase(PVPData);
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
			PVPData = Unpacker.GetProtocolBase<DB_PVP_DATA>();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			// The nested data's text is wrapped as "{...}," after the optional base block.
			s = s + "{" + PVPData.ToString() + "},";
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
			// PVPData is an out argument, so ParseProtocol overwrites it even when parsing fails.
			if (!ParseProtocol(ref p, out PVPData))
				return false;
            return true;
        }
    }
}
