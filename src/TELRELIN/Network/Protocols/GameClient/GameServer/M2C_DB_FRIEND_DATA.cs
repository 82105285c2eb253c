/*
 * Holds one friend record and converts it to and from a binary buffer and a comma-separated text
 * line. The record has a unique ID, user and friend names and IDs, a level, a type, a flag word, a
 * nested DB_HERO_DATA leader and six timestamps. The helpers read state from the record. IsLock
 * and SetLock use only the top bit of flag. IsColding compares ColdTime with a given time.
 * IsSendEnergy and IsGetEnergy compare send and receive timestamps by calendar date. In each time
 * helper a DateTime with zero ticks, the value a fresh instance holds, counts as never set.
 */
using System;
using TELRELIN.Network.Packing;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DB_FRIEND_DATA : ProtocolBase
    {
        public Int64 lUniqueID;
        public string pUserName = string.Empty;
        public string pUserID = string.Empty;
        public string pFriendName = string.Empty;
        public string pFriendID = string.Empty;
        public Byte cLevel;
        public Byte Type;
        /// <summary>
        /// Bit 31 (0x80000000) is the lock flag read by IsLock and changed by SetLock. The lower 31
        /// bits are packed and printed but not interpreted here.
        /// </summary>
        public uint flag;
        public DB_HERO_DATA Leader = new DB_HERO_DATA();
        public DateTime lLoginTime;
        /// <summary>
        /// Zero ticks means no cooldown. Otherwise IsColding reports true until this moment is
        /// reached.
        /// </summary>
        public DateTime ColdTime;
        /// <summary>
        /// Checked by IsSendEnergy; zero ticks counts as never sent.
        /// </summary>
        public DateTime lUserSendTime;
        public DateTime lFriendRecieveTime;
        /// <summary>
        /// Checked first by IsGetEnergy; zero ticks, or a date other than the given day, gives 0.
        /// </summary>
        public DateTime lFriendSendTime;
        /// <summary>
        /// Checked by IsGetEnergy after lFriendSendTime; it decides between 1 and -1.
        /// </summary>
        public DateTime lUserRecieveTime;
        public M2C_DB_FRIEND_DATA()
        {
            this.ID = ProtocolID.M2C_DB_FRIEND_DATA;
        }
        public static M2C_DB_FRIEND_DATA Load(byte[] UnpackData)
        {
            M2C_DB_FRIEND_DATA obj = new M2C_DB_FRIEND_DATA();
            obj.Unpack(UnpackData);
            return obj;
        }
        public static M2C_DB_FRIEND_DATA Load(string p)
        {
            M2C_DB_FRIEND_DATA obj = new M2C_DB_FRIEND_DATA();
            obj.Parse(p);
            return obj;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // The ID prefix is written only when packID is set, and the reader must use the same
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
            // Fifteen fields follow the base members, and UnpackMembers reads them in this exact
            // order and type. Inserting a field in one method but not the other shifts every later
            // value.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lUniqueID);
            packer.Pack_string(this.pUserName);
            packer.Pack_string(this.pUserID);
            packer.Pack_string(this.pFriendName);
            packer.Pack_string(this.pFriendID);
            packer.Pack_byte(this.cLevel);
            packer.Pack_byte(this.Type);
            // flag travels as an unsigned 32-bit value, so the lock bit is preserved through
            // packing.
            packer.Pack_uint32(this.flag);
            packer.PackProtocolBase(this.Leader, false);
            packer.Pack_datetime(this.lLoginTime);
            packer.Pack_datetime(this.ColdTime);
            packer.Pack_datetime(this.lUserSendTime);
            packer.Pack_datetime(this.lFriendRecieveTime);
            packer.Pack_datetime(this.lFriendSendTime);
            packer.Pack_datetime(this.lUserRecieveTime);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)p.GetU32();
            }
            this.UnpackMembers(ref p);
            // Keeps the position after the last timestamp, marking the end of this record in the
            // buffer.
            this.UnpackedIndex = p.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lUniqueID = Unpacker.Get_int64();
            this.pUserName = Unpacker.Get_string();
            this.pUserID = Unpacker.Get_string();
            this.pFriendName = Unpacker.Get_string();
            this.pFriendID = Unpacker.Get_string();
            this.cLevel = Unpacker.Get_byte();
            this.Type = Unpacker.Get_byte();
            this.flag = Unpacker.Get_uint32();
            this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.lLoginTime = Unpacker.Get_datetime();
            this.ColdTime = Unpacker.Get_datetime();
            this.lUserSendTime = Unpacker.Get_datetime();
            this.lFriendRecieveTime = Unpacker.Get_datetime();
            this.lFriendSendTime = Unpacker.Get_datetime();
            this.lUserRecieveTime = Unpacker.Get_datetime();
        }
        public override string DefaultToString()
        {
            string buff = base.DefaultToString();
            if (buff != string.Empty)
                buff = "{" + buff + "},";
            buff += this.lUniqueID.ToString("x") + ",";
            buff += this.pUserName + ",";
            buff += this.pUserID + ",";
            buff += this.pFriendName + ",";
            buff += this.pFriendID + ",";
            buff += this.cLevel.ToString("x") + ",";
            buff += this.Type.ToString("x") + ",";
            // flag prints in hex, so a locked record with no other bits shows "80000000,".
            buff += this.flag.ToString("x") + ",";
            buff += "{" + this.Leader.ToString() + "},";
            buff += this.lLoginTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            buff += this.ColdTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            buff += this.lUserSendTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            buff += this.lFriendRecieveTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            buff += this.lFriendSendTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            buff += this.lUserRecieveTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            return buff;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty text succeeds without changing any field.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                string ps = p.Substring(1);
                if (base.DefaultParse(ref ps))
                {
                    // Jumps past the first "}," so p starts at lUniqueID.
                    int index = ps.IndexOf("},");

                    if (index >= 0)
                    {
                        p = ps.Substring(index + 2);
                    }
                }
            }
            // Fields are parsed in DefaultToString order. A failure returns false, and the fields
            // parsed before it keep their new values.
            if (!ParseLong(ref p, ref this.lUniqueID))
                return false;
            if (!ParseString(ref p, ref this.pUserName))
                return false;
            if (!ParseString(ref p, ref this.pUserID))
                return false;
            if (!ParseString(ref p, ref this.pFriendName))
                return false;
            if (!ParseString(ref p, ref this.pFriendID))
                return false;
            if (!ParseByte(ref p, ref this.cLevel))
                return false;
            if (!ParseByte(ref p, ref this.Type))
                return false;
            if (!ParseUInt(ref p, ref this.flag))
                return false;
            if (!ParseProtocol(ref p, out this.Leader))
                return false;
            if (!ParseTime(ref p, ref this.lLoginTime))
                return false;
            if (!ParseTime(ref p, ref this.ColdTime))
                return false;
            if (!ParseTime(ref p, ref this.lUserSendTime))
                return false;
            if (!ParseTime(ref p, ref this.lFriendRecieveTime))
                return false;
            if (!ParseTime(ref p, ref this.lFriendSendTime))
                return false;
            if (!ParseTime(ref p, ref this.lUserRecieveTime))
                return false;
            return true;
        }
        /// <summary>
        /// Tests bit 31 only: a flag of 0x80000003 returns true, while 0x7FFFFFFF returns false.
        /// </summary>
        public bool IsLock()
        {
            return 0 != (this.flag & 0x80000000);
        }
        /// <summary>
        /// Setting ORs in bit 31 and clearing masks it off, and the lower bits are kept either way:
        /// 0x80000003 becomes 0x00000003 on SetLock(false), and 3 becomes 0x80000003 on
        /// SetLock(true).
        /// </summary>
        public void SetLock(bool Lock)
        {
            if (Lock)
                this.flag |= 0x80000000;
            else
                this.flag &= 0x7FFFFFFF;
        }
        /// <summary>
        /// With a ColdTime of 12:00, a NowTime of 11:59 returns true and a NowTime of 12:00 returns
        /// false, because the boundary counts as expired.
        /// </summary>
        public bool IsColding(DateTime NowTime)
        {
            if (0 == this.ColdTime.Ticks)
                return false;
            if (NowTime >= this.ColdTime)
                return false;
            return true;
        }
        /// <summary>
        /// Only the date parts are compared, so a send at 23:59 checked at 00:01 the next day
        /// returns false.
        /// </summary>
        public bool IsSendEnergy(DateTime Now)
        {
            if (0 == this.lUserSendTime.Ticks)
                return false;
            return Now.Date == this.lUserSendTime.Date;
        }
        /// <summary>
        /// NowTime is a tick count and is converted to a DateTime before the date comparisons. The
        /// return value is 0 when the friend has not sent anything that day, 1 when the friend sent
        /// that day and the user has not received that day, and -1 when both happened that day.
        /// </summary>
        public int IsGetEnergy(Int64 NowTime)
        {
            if (0 == this.lFriendSendTime.Ticks)
                return 0;
            // Ticks outside the DateTime range make this constructor throw
            // ArgumentOutOfRangeException.
            System.DateTime t = new System.DateTime(NowTime);
            if (t.Date != this.lFriendSendTime.Date)
                return 0;
            // The friend sent today and the receive time is unset, so there is something to
            // collect.
            if (0 == this.lUserRecieveTime.Ticks)
                return 1;
            if (this.lUserRecieveTime.Date != t.Date)
                return 1;
            // The receive time falls on the same date as the friend's send, so today's item is
            // already taken. For example, a send at 09:00 and a receive at 10:00 on the same day
            // give -1.
            return -1;
        }
    }

}
