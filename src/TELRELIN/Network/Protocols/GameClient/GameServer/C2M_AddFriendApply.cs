/*
 * Carries an add-friend request made of two invite IDs, an invite name, a level and a 64-bit
 * leader value, with binary and text conversions. PackMembers and UnpackMembers handle the
 * base-class members, then these five fields in one order. DefaultPack and DefaultUnpack add an
 * optional ID prefix and manage the buffer. DefaultToString and DefaultParse use the same order in
 * text. The two Load overloads return a new instance filled from bytes or text.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_AddFriendApply : ProtocolBase
    {
        /// <summary>
        /// The three string fields have no initializer, so they are null until set, unpacked or
        /// parsed.
        /// </summary>
        public string invite_id;
        public string invitee_id;
        public string invite_name;
        public Byte invite_level;
        /// <summary>
        /// A plain 64-bit number here, whereas A2M_AddFriendApply carries a full DB_HERO_DATA
        /// record in its Leader field.
        /// </summary>
        public Int64 invite_leader;
        public C2M_AddFriendApply()
        {
            this.ID = ProtocolID.C2M_AddFriendApply;
        }
        public static C2M_AddFriendApply Load(byte[] UnpackData)
        {
            C2M_AddFriendApply obj = new C2M_AddFriendApply();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static C2M_AddFriendApply Load(string p)
        {
            C2M_AddFriendApply obj = new C2M_AddFriendApply();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // The ID prefix is added only when packID is set; DefaultUnpack must be called with
            // the same choice.
            if (packID)
            {
                p.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref p);
            this.Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Five fields follow the base members. UnpackMembers reads them in the same order and
            // types, so any change must be made in both.
            base.PackMembers(ref packer);
            packer.Pack_string(this.invite_id);
            packer.Pack_string(this.invitee_id);
            packer.Pack_string(this.invite_name);
            packer.Pack_byte(this.invite_level);
            packer.Pack_int64(this.invite_leader);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)p.GetU32();
            }
            this.UnpackMembers(ref p);
            // Keeps the position after the last field read, marking where this message ends in the
            // buffer.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.invite_id = Unpacker.Get_string();
            this.invitee_id = Unpacker.Get_string();
            this.invite_name = Unpacker.Get_string();
            this.invite_level = Unpacker.Get_byte();
            this.invite_leader = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            buff += this.invite_id + ",";
            buff += this.invitee_id + ",";
            buff += this.invite_name + ",";
            // Level and leader are written in lowercase hex, so a level of 10 gives "a," and a
            // leader of 4096 gives "1000,".
            buff += this.invite_level.ToString("x") + ",";
            buff += this.invite_leader.ToString("x") + ",";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty text counts as a successful parse and leaves all fields as they were.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string ps = p.Substring(1);
                if (base.DefaultParse(ref ps))
                {
                    // Skips the base section, which ends at the first "}," after the opening
                    // brace.
                    int index = ps.IndexOf("},");

                    if (index >= 0)
                    {
                        p = ps.Substring(index + 2);
                    }
                }
            }
            // Same order as DefaultToString. Returning false at the first failed field leaves the
            // earlier fields already replaced.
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
            return true;
        }
    }

}
