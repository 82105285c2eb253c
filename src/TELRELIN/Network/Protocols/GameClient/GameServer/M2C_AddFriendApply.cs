/*
 * Carries a success flag and a message text. It packs them after the base members as a boolean and
 * a string, and writes them as text as 1 or 0 followed by the message. DefaultPack and
 * DefaultUnpack wrap PackMembers and UnpackMembers with the optional ID prefix. The Load overloads
 * create instances from bytes or text.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AddFriendApply : ProtocolBase
    {
        public bool IsSucced;
        /// <summary>
        /// No initializer, so it is null until set, unpacked or parsed.
        /// </summary>
        public string pMsg;
        public M2C_AddFriendApply()
        {
            this.ID = ProtocolID.M2C_AddFriendApply;
        }
        public static M2C_AddFriendApply Load(byte[] UnpackData)
        {
            M2C_AddFriendApply obj = new M2C_AddFriendApply();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2C_AddFriendApply Load(string p)
        {
            M2C_AddFriendApply obj = new M2C_AddFriendApply();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // The ID is written only when packID is set; the unpacking side must pass the same
            // choice.
            if (packID)
            {
                p.PackU32((UInt32)this.ID);
            }
            this.PackMembers(ref p);
            this.Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The boolean goes before the string, and UnpackMembers reads them in that order.
            base.PackMembers(ref packer);
            packer.Pack_boolean(this.IsSucced);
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
            // Stores where reading ended, for callers that need the consumed length.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.IsSucced = Unpacker.Get_boolean();
            this.pMsg = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            // IsSucced becomes 1 or 0, and pMsg is appended as it is, followed by a comma.
            buff += (IsSucced ? "1" : "0") + ",";
            buff += this.pMsg + ",";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true and keeps both fields unchanged.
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
            // Parses the flag first, then the message; either failure returns false.
            if (!ParseBool(ref p, ref this.IsSucced))
                return false;
            if (!ParseString(ref p, ref this.pMsg))
                return false;
            return true;
        }
    }

}
