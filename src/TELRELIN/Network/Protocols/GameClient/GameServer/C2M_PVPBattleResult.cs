/*
 * Defines the PVP battle-result messages. C2M_PVPBattleResult carries a short array named orders;
 * M2C_PVPBattleResult nests a whole M2C_BattleResult together with DB_PVP_DATA, a DB_PVP_RECORD,
 * an int nAddScore and a bool IsLose; the M2A_ and A2M_ variants carry LoginID with invite IDs or
 * PVP data, plus a DB_POINT_RECORD. Each class writes its fields in binary through PackMembers and
 * as comma-separated text through DefaultToString, and reads them back in the matching order
 * through UnpackMembers and DefaultParse. The order is set by those methods, not by the order in
 * which the fields are declared, and in several classes here the two differ.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// C->M PVP战报
    /// </summary>
    public class C2M_PVPBattleResult : ProtocolBase
    {
        /// <summary>
        /// Each element is a signed 16-bit value; the array starts empty, so packing a fresh
        /// instance packs an empty array.
        /// </summary>
        public short[] orders = new short[0];
        public C2M_PVPBattleResult()
        {
            ID = ProtocolID.C2M_PVPBattleResult;
        }
        public static C2M_PVPBattleResult Load(byte[] UnpackData)
        {
            C2M_PVPBattleResult obj = new C2M_PVPBattleResult();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static C2M_PVPBattleResult Load(string p)
        {
            C2M_PVPBattleResult obj = new C2M_PVPBattleResult();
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
            // The array is the only field of this class and follows the base members.
            packer.PackArray(orders);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Stores where reading stopped, so trailing bytes after this message can be located.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // GetArray_int16 reads back the array that PackArray wrote and replaces the default.
            orders = Unpacker.GetArray_int16();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			// ArrayToString supplies the array text, and a comma closes it.
			s = s + ArrayToString(orders) + ",";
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
			// orders is an out argument, so ParseArray reassigns it even when it returns false.
			if (!ParseArray(ref p, out orders))
				return false;
            return true;
        }
    }
	
    /// <summary>
    /// M->C 天梯战报
    /// </summary>
    public class M2C_PVPBattleResult : ProtocolBase
    {
        /// <summary>
        /// A whole result message nested as a field; in binary it is written through
        /// PackProtocolBase, and in text through its own ToString.
        /// </summary>
        public M2C_BattleResult BattleResult = new M2C_BattleResult();
        /// <summary>
        /// Declared before the nested records but packed after them; PackMembers shows the actual
        /// order.
        /// </summary>
        public int nAddScore;
        public bool IsLose;
        public DB_PVP_DATA PVPSelfData = new DB_PVP_DATA();
        public DB_PVP_RECORD PVPRecord = new DB_PVP_RECORD();
        public M2C_PVPBattleResult()
        {
            ID = ProtocolID.M2C_PVPBattleResult;
        }
        public static M2C_PVPBattleResult Load(byte[] UnpackData)
        {
            M2C_PVPBattleResult obj = new M2C_PVPBattleResult();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2C_PVPBattleResult Load(string p)
        {
            M2C_PVPBattleResult obj = new M2C_PVPBattleResult();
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
			// Wire order is BattleResult, PVPSelfData, PVPRecord, nAddScore, IsLose, which differs
			// from the declaration order. UnpackMembers, DefaultToString and DefaultParse all use
			// this same order, and changing one without the others shifts every later field.
			packer.PackProtocolBase(BattleResult);
			packer.PackProtocolBase(PVPSelfData);
			packer.PackProtocolBase(PVPRecord);
			packer.Pack_int32(nAddScore);
			packer.Pack_boolean(IsLose);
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
			// The reads mirror PackMembers one for one; each nested object replaces the default
			// instance set at declaration.
			BattleResult = Unpacker.GetProtocolBase<M2C_BattleResult>();
			PVPSelfData = Unpacker.GetProtocolBase<DB_PVP_DATA>();
			PVPRecord = Unpacker.GetProtocolBase<DB_PVP_RECORD>();
			nAddScore = Unpacker.Get_int32();
			IsLose = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			s = s + "{" + BattleResult.ToString() + "},";
			s = s + "{" + PVPSelfData.ToString() + "},";
			s = s + "{" + PVPRecord.ToString() + "},";
			// nAddScore is written in lowercase hex, and a negative value appears in its 32-bit
			// two's-complement form, so -5 is written as "fffffffb,".
			s = s + nAddScore.ToString("x") + ",";
            // The bool is written as "1," or "0,", the form ParseBool reads back last.
            s = s + (IsLose ? "1," : "0,");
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
			// The three nested objects are parsed in ToString order, each through an out argument;
			// the first failure returns false and leaves the later fields as they were.
			if (!ParseProtocol(ref p, out BattleResult))
				return false;
			if (!ParseProtocol(ref p, out PVPSelfData))
				return false;
			if (!ParseProtocol(ref p, out PVPRecord))
				return false;
			if (!ParseInt(ref p, ref nAddScore))
				return false;
			if (!ParseBool(ref p, ref IsLose))
				return false;
            return true;
        }

    }
    /// <summary>
    /// M->A 天梯战报
    /// </summary>
    public class M2A_PVPBattleResult : ProtocolBase
    {
        public Int64 LoginID;
        /// <summary>
        /// SelfInviteID and RivalInviteID are plain strings, packed back to back after LoginID.
        /// </summary>
        public String SelfInviteID = String.Empty;
        public String RivalInviteID = String.Empty;
        /// <summary>
        /// Defaults to a fresh DB_POINT_RECORD so ToString works on a new instance.
        /// </summary>
        public DB_POINT_RECORD Point_Record = new DB_POINT_RECORD();
        public bool IsLose;
        public M2A_PVPBattleResult()
        {
            ID = ProtocolID.M2A_PVPBattleResult;
        }
        public static M2A_PVPBattleResult Load(byte[] UnpackData)
        {
            M2A_PVPBattleResult obj = new M2A_PVPBattleResult();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2A_PVPBattleResult Load(string p)
        {
            M2A_PVPBattleResult obj = new M2A_PVPBattleResult();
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
			packer.Pack_string(SelfInviteID);
			packer.Pack_string(RivalInviteID);
			// IsLose is packed before Point_Record although it is declared after it; UnpackMembers
			// and both text methods follow this packed order.
			packer.Pack_boolean(IsLose);
			packer.PackProtocolBase(Point_Record);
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
			SelfInviteID = Unpacker.Get_string();
			RivalInviteID = Unpacker.Get_string();
			// IsLose must be read before Point_Record to match PackMembers; reading in declaration
			// order would misread both.
			IsLose = Unpacker.Get_boolean();
			Point_Record = Unpacker.GetProtocolBase<DB_POINT_RECORD>();

        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			s = s + LoginID.ToString("x") + ",";
			s = s + SelfInviteID + ",";
			s = s + RivalInviteID + ",";
            // IsLose appears as "1," or "0," and comes before the nested Point_Record block.
            s = s + (IsLose ? "1," : "0,");
			s = s + "{" + Point_Record.ToString() + "},";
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
			// Parsing mirrors DefaultToString: LoginID, both invite IDs, IsLose, then
			// Point_Record, stopping with false at the first failure.
			if (!ParseLong(ref p, ref LoginID))
				return false;
			if (!ParseString(ref p, ref SelfInviteID))
				return false;
			if (!ParseString(ref p, ref RivalInviteID))
				return false;
			if (!ParseBool(ref p, ref IsLose))
				return false;
			if (!ParseProtocol(ref p, out Point_Record))
				return false;
            return true;
        }
    }
    /// <summary>
    /// A->M 天梯战报
    /// </summary>
    public class A2M_PVPBattleResult : ProtocolBase
    {
        public Int64 LoginID;
        public DB_PVP_DATA PVPSelfData = new DB_PVP_DATA();
        public DB_PVP_RECORD PVPRecord = new DB_PVP_RECORD();
        /// <summary>
        /// On the wire, nAddScore follows LoginID directly, even though it is declared after the
        /// two nested records.
        /// </summary>
        public int nAddScore;
        public DB_POINT_RECORD Point_Record = new DB_POINT_RECORD();
        public bool IsLose;
        public A2M_PVPBattleResult()
        {
            ID = ProtocolID.A2M_PVPBattleResult;
        }
        public static A2M_PVPBattleResult Load(byte[] UnpackData)
        {
            A2M_PVPBattleResult obj = new A2M_PVPBattleResult();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static A2M_PVPBattleResult Load(string p)
        {
            A2M_PVPBattleResult obj = new A2M_PVPBattleResult();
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
			// Layout: LoginID, nAddScore, PVPSelfData, PVPRecord, Point_Record, IsLose. This
			// differs from M2C_PVPBattleResult, where the score comes after the nested records, so
			// the same fields are not laid out alike across the two messages.
			packer.Pack_int64(LoginID);
			packer.Pack_int32(nAddScore);
			packer.PackProtocolBase(PVPSelfData);
			packer.PackProtocolBase(PVPRecord);
			packer.PackProtocolBase(Point_Record);
			packer.Pack_boolean(IsLose);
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
			nAddScore = Unpacker.Get_int32();
			PVPSelfData = Unpacker.GetProtocolBase<DB_PVP_DATA>();
			PVPRecord = Unpacker.GetProtocolBase<DB_PVP_RECORD>();
			Point_Record = Unpacker.GetProtocolBase<DB_POINT_RECORD>();
			// IsLose is the last value read, just as it is the last value packed.
			IsLose = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            String s = base.DefaultToString();
			if (s != String.Empty)
				s = "{" + s + "},";
			s = s + LoginID.ToString("x") + ",";
			// nAddScore is written in hex right after LoginID, keeping the text order equal to the
			// binary order.
			s = s + nAddScore.ToString("x") + ",";
			s = s + "{" + PVPSelfData.ToString() + "},";
			s = s + "{" + PVPRecord.ToString() + "},";
			s = s + "{" + Point_Record.ToString() + "},";
            // The bool closes the text as "1," or "0,".
            s = s + (IsLose ? "1," : "0,");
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
			if (!ParseInt(ref p, ref nAddScore))
				return false;
			if (!ParseProtocol(ref p, out PVPSelfData))
				return false;
			if (!ParseProtocol(ref p, out PVPRecord))
				return false;
			if (!ParseProtocol(ref p, out Point_Record))
				return false;
			// IsLose is parsed last, matching its place at the end of DefaultToString; if an
			// earlier parser failed, it is never reached and keeps its previous value.
			if (!ParseBool(ref p, ref IsLose))
				return false;
            return true;
        }
    }
}
