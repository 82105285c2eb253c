/*
 * Holds a login ID, a name, a level, an invite ID, a login time and a nested DB_HERO_DATA record,
 * and converts them to and from a binary buffer and a comma-separated text line. PackMembers and
 * UnpackMembers write and read the base-class members, then these six fields in one order.
 * DefaultPack and DefaultUnpack add an optional ID prefix and manage the buffer. DefaultToString
 * and DefaultParse use the same field order in text. Load(byte[]) and Load(string) create a new
 * instance and fill it.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_FriendIDSearch : ProtocolBase
    {
        public Int64 login_id;
        public string name = string.Empty;
        public Byte level;
        public string invite_id = string.Empty;
        public DateTime login_time;
        /// <summary>
        /// A default instance lets packing work before any unpack; UnpackMembers and DefaultParse
        /// reassign it.
        /// </summary>
        public DB_HERO_DATA Leader = new DB_HERO_DATA();
        public A2M_FriendIDSearch()
        {
            this.ID = ProtocolID.A2M_FriendIDSearch;
        }
        public static A2M_FriendIDSearch Load(byte[] UnpackData)
        {
            A2M_FriendIDSearch obj = new A2M_FriendIDSearch();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static A2M_FriendIDSearch Load(string p)
        {
            A2M_FriendIDSearch obj = new A2M_FriendIDSearch();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // When packID is false no ID prefix is written, so the matching DefaultUnpack call
            // must skip reading it too.
            if (packID)
            {
                p.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref p);
            this.Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Leader is last on the wire here, unlike A2M_AddFriendApply where a time and a
            // message follow it. UnpackMembers must keep this exact order and type for each field.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_string(this.name);
            packer.Pack_byte(this.level);
            packer.Pack_string(this.invite_id);
            packer.Pack_datetime(this.login_time);
            packer.PackProtocolBase(this.Leader, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)p.GetU32();
            }
            this.UnpackMembers(ref p);
            // Saves the read position so a caller can find any bytes that follow this message.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.name = Unpacker.Get_string();
            this.level = Unpacker.Get_byte();
            this.invite_id = Unpacker.Get_string();
            this.login_time = Unpacker.Get_datetime();
            this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            // Hex without prefix, so a login_id of 4096 prints as "1000,". DefaultParse must read
            // it back with the same base.
            buff += this.login_id.ToString("x") + ",";
            buff += this.name + ",";
            buff += this.level.ToString("x") + ",";
            buff += this.invite_id + ",";
            // The time is formatted to whole seconds, so sub-second parts do not survive a parse.
            buff += this.login_time.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            // The nested record is braced, which keeps its own comma-separated values grouped
            // inside the outer list.
            buff += "{" + this.Leader.ToString() + "},";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string parses as success and leaves every field unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string ps = p.Substring(1);
                if (base.DefaultParse(ref ps))
                {
                    // On success the text after the first "}," becomes the new p.
                    int index = ps.IndexOf("},");

                    if (index >= 0)
                    {
                        p = ps.Substring(index + 2);
                    }
                }
            }
            // Each Parse helper gets p by reference and the fields are taken in DefaultToString
            // order. A false return stops parsing, and the fields already parsed keep their new
            // values.
            if (!ParseLong(ref p, ref this.login_id))
                return false;
            if (!ParseString(ref p, ref this.name))
                return false;
            if (!ParseByte(ref p, ref this.level))
                return false;
            if (!ParseString(ref p, ref this.invite_id))
                return false;
            if (!ParseTime(ref p, ref this.login_time))
                return false;
            if (!ParseProtocol(ref p, out this.Leader))
                return false;
            return true;
        }
    }

}
