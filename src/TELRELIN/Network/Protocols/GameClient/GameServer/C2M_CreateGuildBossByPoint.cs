/*
 * Declares a message with no fields of its own. Its binary and text forms contain only what the
 * base class writes, plus an optional 32-bit ID prefix in binary. Load builds an instance from
 * bytes or text, and the constructor fixes ID to ProtocolID.C2M_CreateGuildBossByPoint.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region C2M_CreateGuildBossByPoint
    public class C2M_CreateGuildBossByPoint : ProtocolBase
    {
        public static C2M_CreateGuildBossByPoint Load(byte[] UnpackData)
        {
            C2M_CreateGuildBossByPoint prot = new C2M_CreateGuildBossByPoint();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static C2M_CreateGuildBossByPoint Load(string p)
        {
            C2M_CreateGuildBossByPoint prot = new C2M_CreateGuildBossByPoint();
            prot.Parse(p);
            return prot;
        }
        
		
		public C2M_CreateGuildBossByPoint()
        {
            ID = ProtocolID.C2M_CreateGuildBossByPoint;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if(packID)
            {
                // If packID is true and the base class writes nothing, the buffer holds only the
                // 32-bit ID.
                Packer.PackU32((uint)ID);
            }
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Only the base class contributes here. Any field added must also be read in
            // UnpackMembers and handled in both text methods.
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // UnpackedIndex reflects only the ID prefix and the base data, since nothing else is
            // read.
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
            
            // Returns an empty string when the base class writes nothing. Otherwise it returns the
            // base text wrapped as "{...},".
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
            {
                return true;
            }
            if(p[0] == '{')
            {
                string Content = p.Substring(1);
                if(base.DefaultParse(ref Content))
                {
                    int LastIndex = Content.IndexOf("},");
                    if(LastIndex >= 0)
                    {
                        p = Content.Substring(LastIndex+2);
                    }
                }
            }

            // Any text after the base block is ignored, and parsing reports success.
            return true;
        }
    }
    #endregion
}
