/*
 * Carries an add-friend application: a login ID and an endpoint ID, then the five fields of
 * C2M_AddFriendApply in the same order, then an invite login time. It converts to and from a
 * binary buffer and a comma-separated text line. PackMembers and UnpackMembers write and read the
 * base members first, then these eight fields. DefaultPack and DefaultUnpack add the optional ID
 * prefix and buffer handling. DefaultToString and DefaultParse follow the same field order.
 * Load(byte[]) and Load(string) return a new filled instance.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_AddFriendApply : ProtocolBase
    {
        public Int64 login_id;
        /// <summary>
        /// Unsigned 64-bit; it is packed with Pack_uint64, read with Get_uint64 and parsed with
        /// ParseULong, so all three paths keep the unsigned type.
        /// </summary>
        public UInt64 EndPointID;
        public string invite_id;
        public string invitee_id;
        public string invite_name;
        public Byte invite_level;
        public Int64 invite_leader;
        public DateTime invite_loginTime;
        public M2A_AddFriendApply()
        {
            this.ID = ProtocolID.M2A_AddFriendApply;
        }
        public static M2A_AddFriendApply Load(byte[] UnpackData)
        {
            M2A_AddFriendApply obj = new M2A_AddFriendApply();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2A_AddFriendApply Load(string p)
        {
            M2A_AddFriendApply obj = new M2A_AddFriendApply();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // Writes the ID only when packID is set; the matching unpack must use the same flag,
            // or the first field is read from the ID bytes.
            if (packID)
            {
                p.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref p);
            this.Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Eight fields follow the base members. UnpackMembers reads them in exactly this order
            // and type, and a change in one method needs the same change in the other.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_uint64(this.EndPointID);
            packer.Pack_string(this.invite_id);
            packer.Pack_string(this.invitee_id);
            packer.Pack_string(this.invite_name);
            packer.Pack_byte(this.invite_level);
            packer.Pack_int64(this.invite_leader);
            packer.Pack_datetime(this.invite_loginTime);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)p.GetU32();
            }
            this.UnpackMembers(ref p);
            // Keeps the unpacker's final position, so a caller can find what lies after this
            // message.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.EndPointID = Unpacker.Get_uint64();
            this.invite_id = Unpacker.Get_string();
            this.invitee_id = Unpacker.Get_string();
            this.invite_name = Unpacker.Get_string();
            this.invite_level = Unpacker.Get_byte();
            this.invite_leader = Unpacker.Get_int64();
            this.invite_loginTime = Unpacker.Get_datetime();
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            // Lowercase hex without prefix, so an EndPointID of 0x1A2B prints as "1a2b,". The
            // parser must read the same base back.
            buff += this.login_id.ToString("x") + ",";
            buff += this.EndPointID.ToString("x") + ",";
            buff += this.invite_id + ",";
            buff += this.invitee_id + ",";
            buff += this.invite_name + ",";
            buff += this.invite_level.ToString("x") + ",";
            buff += this.invite_leader.ToString("x") + ",";
            // Only whole seconds are written, so milliseconds in invite_loginTime are dropped on a
            // text round trip.
            buff += this.invite_loginTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty text succeeds immediately and leaves every field as it was.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string ps = p.Substring(1);
                if (base.DefaultParse(ref ps))
                {
                    // After a successful base parse, p continues just past the first "},".
                    int index = ps.IndexOf("},");

                    if (index >= 0)
                    {
                        p = ps.Substring(index + 2);
                    }
                }
            }
            // Parsed in DefaultToString order. The first failure returns false, leaving the fields
            // before it already overwritten.
            if (!ParseLong(ref p, ref this.login_id))
                return false;
            if (!ParseULong(ref p, ref this.EndPointID))
                return false;
            if (!ParseString(ref p, ref this.invite_id))
                return false;
            if (!ParseString(ref p, ref this.invitee_id))
                return false;
            if (!ParseString(ref p, ref this.invite_name))
                return false;
            if (!ParseByte(ref p, ref this.invite_level))
                return false;
            if (!ParseLong(ref p, ref this.invite_leader))
                return false;
            if (!ParseTime(ref p, ref this.invite_loginTime))
                return false;
            return true;
        }
    }

}
