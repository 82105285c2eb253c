/*
 * Carries a login ID, an endpoint ID and an invite ID string, and converts them to and from a
 * binary buffer and a comma-separated text line in that order. PackMembers and UnpackMembers write
 * and read the base members first, and DefaultPack and DefaultUnpack wrap them with an optional ID
 * prefix. DefaultToString and DefaultParse mirror the binary order in text. The Load overloads
 * create a new instance and fill it.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_FriendIDSearch : ProtocolBase
    {
        public Int64 login_id;
        public UInt64 EndPointID;
        /// <summary>
        /// No initializer, so this field stays null until it is assigned, unpacked or parsed.
        /// </summary>
        public string pInviteId;
        public M2A_FriendIDSearch()
        {
            this.ID = ProtocolID.M2A_FriendIDSearch;
        }
        public static M2A_FriendIDSearch Load(byte[] UnpackData)
        {
            M2A_FriendIDSearch obj = new M2A_FriendIDSearch();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2A_FriendIDSearch Load(string p)
        {
            M2A_FriendIDSearch obj = new M2A_FriendIDSearch();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // The ID prefix appears only when packID is set; DefaultUnpack must agree through
            // unpackID.
            if (packID)
            {
                p.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref p);
            this.Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The binary order is login ID, endpoint ID, then invite ID, and UnpackMembers reads
            // them in the same order.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_uint64(this.EndPointID);
            packer.Pack_string(this.pInviteId);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)p.GetU32();
            }
            this.UnpackMembers(ref p);
            // Records the read position after this message's fields.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.EndPointID = Unpacker.Get_uint64();
            this.pInviteId = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            // Both IDs print in lowercase hex, so a login_id of 31 becomes "1f,".
            buff += this.login_id.ToString("x") + ",";
            buff += this.EndPointID.ToString("x") + ",";
            buff += this.pInviteId + ",";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted as success with no field changed.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string ps = p.Substring(1);
                if (base.DefaultParse(ref ps))
                {
                    // Moves p past the base section, ending at the first "},".
                    int index = ps.IndexOf("},");

                    if (index >= 0)
                    {
                        p = ps.Substring(index + 2);
                    }
                }
            }
            // The parse order matches DefaultToString; any failed step returns false with earlier
            // fields already set.
            if (!ParseLong(ref p, ref this.login_id))
                return false;
            if (!ParseULong(ref p, ref this.EndPointID))
                return false;
            if (!ParseString(ref p, ref this.pInviteId))
                return false;
            return true;
        }
    }

}
