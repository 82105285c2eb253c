/*
 * Carries a request that pairs a friend ID with a lock flag. It is packed as the base members
 * followed by a string and a boolean, and written as text as the ID followed by 1 or 0.
 * DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers with the optional ID prefix.
 * The Load overloads build instances from bytes or from text.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LockFriend : ProtocolBase
    {
        public string FriendID = string.Empty;
        public bool IsLock;
        public C2M_LockFriend()
        {
            this.ID = ProtocolID.C2M_LockFriend;
        }
        public static C2M_LockFriend Load(byte[] UnpackData)
        {
            C2M_LockFriend obj = new C2M_LockFriend();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static C2M_LockFriend Load(string p)
        {
            C2M_LockFriend obj = new C2M_LockFriend();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // Without packID no ID prefix is written, and the reader must then skip reading one.
            if (packID)
            {
                p.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref p);
            this.Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The string goes before the boolean. UnpackMembers must read them in this order, or
            // the bytes are misread.
            base.PackMembers(ref packer);
            packer.Pack_string(this.FriendID);
            packer.Pack_boolean(this.IsLock);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)p.GetU32();
            }
            this.UnpackMembers(ref p);
            // Stores where reading stopped, for a caller that needs the consumed length.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.FriendID = Unpacker.Get_string();
            this.IsLock = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            buff += this.FriendID + ",";
            // The flag is written as a single digit: 1 when IsLock is true, 0 otherwise.
            buff += (IsLock ? "1" : "0") + ",";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true with FriendID and IsLock unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string ps = p.Substring(1);
                if (base.DefaultParse(ref ps))
                {
                    int index = ps.IndexOf("},");

                    if (index >= 0)
                    {
                        p = ps.Substring(index + 2);
                    }
                }
            }
            // FriendID is parsed before IsLock, matching the text order; a failure on either
            // returns false.
            if (!ParseString(ref p, ref this.FriendID))
                return false;
            if (!ParseBool(ref p, ref this.IsLock))
                return false;
            return true;
        }
    }

}
