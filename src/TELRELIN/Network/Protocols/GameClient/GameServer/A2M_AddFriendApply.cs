/*
 * Carries a friend-application message and converts it both to a binary buffer and to a
 * comma-separated text line. The message holds a login ID, an endpoint ID, a success flag, three
 * invite strings, a level, a nested DB_HERO_DATA leader record, a login time and a message text.
 * DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers: the base-class members go
 * first, then each field in one fixed order. DefaultToString and DefaultParse walk the fields in
 * that same order. The two static Load overloads build a fresh instance and fill it from bytes or
 * from text.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_AddFriendApply : ProtocolBase
    {
        public Int64 login_id;
        public UInt64 EndPointID;
        public bool IsSucced;
        public string invite_id = string.Empty;
        public string invitee_id = string.Empty;
        public string invite_name = string.Empty;
        public Byte invite_level;
        /// <summary>
        /// Starts with an instance so PackMembers and DefaultToString have a record to write before
        /// any unpack or parse; UnpackMembers and DefaultParse reassign the reference.
        /// </summary>
        public DB_HERO_DATA Leader = new DB_HERO_DATA();
        public DateTime invite_loginTime;
        public string pMsg = string.Empty;
        public A2M_AddFriendApply()
        {
            this.ID = ProtocolID.A2M_AddFriendApply;
        }
        public static A2M_AddFriendApply Load(byte[] UnpackData)
        {
            A2M_AddFriendApply obj = new A2M_AddFriendApply();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static A2M_AddFriendApply Load(string p)
        {
            A2M_AddFriendApply obj = new A2M_AddFriendApply();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // The ID is written first, as an unsigned 32-bit value, only when packID is set. The
            // reader must pass the matching unpackID flag, or every later field is read from the
            // wrong offset.
            if (packID)
            {
                p.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref p);
            this.Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // This order is the wire layout. UnpackMembers reads the same types in the same order,
            // so adding, removing or reordering a field must be done in both methods together.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_uint64(this.EndPointID);
            packer.Pack_boolean(this.IsSucced);
            packer.Pack_string(this.invite_id);
            packer.Pack_string(this.invitee_id);
            packer.Pack_string(this.invite_name);
            packer.Pack_byte(this.invite_level);
            // The false argument is mirrored by GetProtocolBase<DB_HERO_DATA>(false) in
            // UnpackMembers, and the two must agree.
            packer.PackProtocolBase(this.Leader, false);
            packer.Pack_datetime(this.invite_loginTime);
            packer.Pack_string(this.pMsg);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)p.GetU32();
            }
            this.UnpackMembers(ref p);
            // Records how far the unpacker advanced, so a caller can tell where this message's
            // bytes end in the buffer.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.EndPointID = Unpacker.Get_uint64();
            this.IsSucced = Unpacker.Get_boolean();
            this.invite_id = Unpacker.Get_string();
            this.invitee_id = Unpacker.Get_string();
            this.invite_name = Unpacker.Get_string();
            this.invite_level = Unpacker.Get_byte();
            this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.invite_loginTime = Unpacker.Get_datetime();
            this.pMsg = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            // Base-class text, when present, is wrapped as {base}, so DefaultParse can detect it
            // by the leading brace.
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            // Numbers are written in lowercase hex with no prefix, so a login_id of 255 becomes
            // "ff,". Bools become 1 or 0. The time keeps whole seconds only, so milliseconds are
            // lost on a text round trip.
            buff += this.login_id.ToString("x") + ",";
            buff += this.EndPointID.ToString("x") + ",";
            buff += (IsSucced ? "1" : "0") + ",";
            buff += this.invite_id + ",";
            buff += this.invitee_id + ",";
            buff += this.invite_name + ",";
            buff += this.invite_level.ToString("x") + ",";
            buff += "{" + this.Leader.ToString() + "},";
            buff += this.invite_loginTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            buff += this.pMsg + ",";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds without touching any field, so Load with "" yields the
            // constructor defaults.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string ps = p.Substring(1);
                if (base.DefaultParse(ref ps))
                {
                    // Moves p past the first "}," after the base section, so the rest of p starts
                    // at login_id.
                    int index = ps.IndexOf("},");

                    if (index >= 0)
                    {
                        p = ps.Substring(index + 2);
                    }
                }
            }
            // Fields are consumed in DefaultToString order. On the first failure the method
            // returns false, and fields parsed before it stay overwritten.
            if (!ParseLong(ref p, ref this.login_id))
                return false;
            if (!ParseULong(ref p, ref this.EndPointID))
                return false;
            if (!ParseBool(ref p, ref this.IsSucced))
                return false;
            if (!ParseString(ref p, ref this.invite_id))
                return false;
            if (!ParseString(ref p, ref this.invitee_id))
                return false;
            if (!ParseString(ref p, ref this.invite_name))
                return false;
            if (!ParseByte(ref p, ref this.invite_level))
                return false;
            if (!ParseProtocol(ref p, out this.Leader))
                return false;
            if (!ParseTime(ref p, ref this.invite_loginTime))
                return false;
            if (!ParseString(ref p, ref this.pMsg))
                return false;
            return true;
        }
    }

}
