/*
 * Holds a login ID and an array of M2C_DB_GUILDMEMBER_DATA records, and converts them to and from
 * binary and comma-separated text. The array goes through the packer's array helpers in binary and
 * through ArrayToString and ParseArray in text, so the element layout comes from the element type.
 * Load fills a new instance from either form.
 */
using System;
using TELRELIN.Network.MarshalExpand;
using System.Security.Cryptography;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region A2M_GetMember
    public class A2M_GetMember : ProtocolBase
    {
        public static A2M_GetMember Load(byte[] UnpackData)
        {
            A2M_GetMember prot = new A2M_GetMember();
            prot.Unpack(UnpackData);
            return prot;
        }
        public static A2M_GetMember Load(string p)
        {
            A2M_GetMember prot = new A2M_GetMember();
            prot.Parse(p);
            return prot;
        }
        
		public long login_id;
		/// <summary>
		/// Starts as an empty array, not null, so a freshly built message has zero members.
		/// </summary>
		public M2C_DB_GUILDMEMBER_DATA[] Members = new M2C_DB_GUILDMEMBER_DATA[0];
		
		public A2M_GetMember()
        {
            ID = ProtocolID.A2M_GetMember;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();
            if(packID)
            {
                Packer.PackU32((uint)ID);
            }
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_int64( login_id );
			// The login ID is written first and the array after it, and UnpackMembers reads them
			// in this order.
			packer.PackArray(Members);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // UnpackedIndex ends up as the byte count read, including the ID prefix when unpackID
            // is true.
            UnpackedIndex = Unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			Members = Unpacker.GetArray_ProtocolBase<M2C_DB_GUILDMEMBER_DATA>();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            
			if (str != string.Empty)
            {
                str = "{" + str + "},"; 
            }
			str += login_id.ToString("x") + ",";
			// The whole array text comes from ArrayToString, followed by one comma.
			str += ProtocolBase.ArrayToString(Members) + ",";
            
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field unchanged.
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
			if (!ParseLong(ref p, ref login_id)) return false;
			// ParseArray replaces Members through its out parameter. If ParseLong fails first,
			// this line never runs and Members keeps its earlier value.
			if(!ParseArray(ref p,out Members)) return false;

            return true;
        }
    }
    #endregion
}
