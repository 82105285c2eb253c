/*
 * Holds one player's PVP state: identity, level, score and rank with their previous values, attack
 * and defence team entries, defence heroes, challenge counters, rival lists and award records. The
 * pack, unpack, print and parse methods all walk the fields in one fixed order, so a field added
 * or moved has to be changed in all four together. AddScore applies a match result to Score and
 * returns the signed change. GetDefTeamPower, GetAwardId, GetPVPRecord and GetPVPRankUse derive
 * values from the current fields without changing them.
 */
using System;
using System.Globalization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_PVP_DATA:ProtocolBase
    {
        public string InviteID = string.Empty;  // 玩家ID
        public string Name = string.Empty;  //名字
        public byte Level; // 玩家等级
        public Int32 Score; // 积分
        public DB_HERO_DATA Leader = new DB_HERO_DATA(); // 首领
        public Int32 Rank;//排名
        public Int32 LastScore;//上一次积分
        public Int32 LastRank;//上一次排名
        public float DefPower;//防守阵形战力
        /// <summary>
        /// Starts with three zeros. Unpacking and parsing replace it with an array of whatever
        /// length arrived.
        /// </summary>
        public long[] AtkTeamIDs = new long[3];//进攻阵形
        public long[] DefTeamIDs = new long[3];//防守阵形
        /// <summary>
        /// Holds hero records, while DefTeamIDs holds numeric entries. Nothing in this class keeps
        /// the two arrays the same length.
        /// </summary>
        public DB_HERO_DATA[] DefTeams = new DB_HERO_DATA[]{};//防守阵型
        public UInt32 Times;//挑战次数
        public Int64 UpdateTime;//最后更新时间
        public string[] Rivals = new string[] { };//仇敌列表
        public string[] BattleRivals = new string[] { };
        public Int64 RefreshTime;//刷新时间
        public UInt32[] Awards = new UInt32[] { }; //可领取积分奖励的bit型记录
        public UInt32 flag; //领取记录
        public DB_PVP_DATA()
        {
            ID = ProtocolID.DB_PVP_DATA;
        }

        /// <summary>
        /// 从二进制数据加载数据
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static DB_PVP_DATA Load(byte[] UnpackData)
        {
            DB_PVP_DATA result = new DB_PVP_DATA();
            result.Unpack(UnpackData);
            return result;
        }

        /// <summary>
        /// 从字符串加载数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static DB_PVP_DATA Load(string p)
        {
            DB_PVP_DATA result = new DB_PVP_DATA();
            result.Parse(p);
            return result;
        }

        /// <summary>
        /// 默认打包
        /// </summary>
        /// <param name="packID"></param>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID)
                Packer.PackU32((UInt32)ID);

            PackMembers(ref Packer);

            Data = Packer.GetBuffer();
        }

        /// <summary>
        /// 打包成员数据
        /// </summary>
        /// <param name="Packer"></param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The binary layout follows this call order, not the declaration order. UnpackMembers
            // must read the same types in the same sequence.
            base.PackMembers(ref packer);
            packer.Pack_string(InviteID);
            packer.Pack_string(Name);
            packer.Pack_byte(Level);
            packer.Pack_int32(Score);
            // Nested records are written without their own IDs. This false must match
            // GetProtocolBase(false) on the read side.
            packer.PackProtocolBase(Leader, false);
            packer.Pack_int32(Rank);
            packer.Pack_int32(LastScore);
            packer.Pack_int32(LastRank);
            packer.Pack_single(DefPower);
            packer.PackArray(AtkTeamIDs);
            packer.PackArray(DefTeamIDs);
            // An array of nested records, read back by GetArray_ProtocolBase at the same position.
            packer.PackArray(DefTeams);
            packer.Pack_uint32(Times);
            packer.Pack_int64(UpdateTime);
            packer.PackArray(Rivals);
            packer.PackArray(BattleRivals);
            packer.Pack_int64(RefreshTime);
            packer.PackArray(Awards);
            packer.Pack_uint32(flag);
        }

        /// <summary>
        /// 默认解包
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <param name="Index"></param>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);

            // Reader position after the last field, that is, how many bytes of UnpackData this
            // record used.
            UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包成员数据
        /// </summary>
        /// <param name="Unpacker"></param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            InviteID = Unpacker.Get_string();
            Name = Unpacker.Get_string();
            Level = Unpacker.Get_byte();
            Score = Unpacker.Get_int32();
            Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            Rank = Unpacker.Get_int32();
            LastScore = Unpacker.Get_int32();
            LastRank = Unpacker.Get_int32();
            DefPower = Unpacker.Get_single();
            AtkTeamIDs = Unpacker.GetArray_int64();
            DefTeamIDs = Unpacker.GetArray_int64();
            DefTeams = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            Times = Unpacker.Get_uint32();
            UpdateTime = Unpacker.Get_int64();
            Rivals = Unpacker.GetArray_string();
            BattleRivals = Unpacker.GetArray_string();
            RefreshTime = Unpacker.Get_int64();
            Awards = Unpacker.GetArray_uint32();
            flag = Unpacker.Get_uint32();
        }

        /// <summary>
        /// 默认转换为字符串
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty)
                p = "{" + p + "},";

            p += InviteID +",";
            p += Name + ",";
            // Integer fields are printed in hexadecimal, so the Parse helpers must read hex back.
            p += Level.ToString("x") + ",";
            p += Score.ToString("x") + ",";
            p += "{" + Leader.ToString() + "},";
            p += Rank.ToString("x") + ",";
            p += LastScore.ToString("x") + ",";
            p += LastRank.ToString("x") + ",";
            // DefPower is the only number written with the default ToString, not hex. Its text
            // form uses the invariant culture, so ParseFloat must read the same format.
            p += DefPower.ToString(CultureInfo.InvariantCulture) + ",";
            p += ArrayToString(AtkTeamIDs) + ",";
            p += ArrayToString(DefTeamIDs) + ",";
            p += ArrayToString(DefTeams) + ",";
            p += Times.ToString("x") + ",";
            p += UpdateTime.ToString("x") + ",";
            p += ArrayToString(Rivals) + ",";
            p += ArrayToString(BattleRivals) + ",";
            p += RefreshTime.ToString("x") + ",";
            p += ArrayToString(Awards) + ",";
            p += flag.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// 默认从字符串转换
        /// </summary>
        /// <param name="p"></param>
        public override bool DefaultParse(ref string p)
        {
            // Empty text leaves all fields unchanged and reports success.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string base_str = p.Substring(1);
                if (base.DefaultParse(ref base_str))
                {
                    // p moves past the first "}," after the base text. If the base parse fails or
                    // there is no match, p keeps its leading '{'.
                    int n = base_str.IndexOf("},");
                    if (n >= 0)
                        p = base_str.Substring(n + 2);
                }
            }
            // Fields are read in the printed order. The first failing helper stops the parse with
            // false and leaves later fields unchanged.
            if (!ParseString(ref p, ref InviteID))
                return false;
            if (!ParseString(ref p, ref Name))
                return false;
            if (!ParseByte(ref p, ref Level))
                return false;
            if (!ParseInt(ref p, ref Score))
                return false;
            if(!ParseProtocol(ref p,out Leader))
                return false;            
            if (!ParseInt(ref p, ref Rank))
                return false;
            if (!ParseInt(ref p, ref LastScore))
                return false;
            if (!ParseInt(ref p, ref LastRank))
                return false;
            if (!ParseFloat(ref p, ref DefPower))
                return false;
            if (!ParseArray(ref p,out AtkTeamIDs))
                return false;
            if (!ParseArray(ref p, out DefTeamIDs))
                return false;
            if (!ParseArray(ref p, out DefTeams))
                return false;
            if (!ParseUInt(ref p, ref Times))
                return false;
            if (!ParseLong(ref p, ref UpdateTime))
                return false;
            if (!ParseArray(ref p, out Rivals))
                return false;
            if (!ParseArray(ref p, out BattleRivals))
                return false;
            if (!ParseLong(ref p, ref RefreshTime))
                return false;
            if (!ParseArray(ref p, out Awards))
                return false;
            if (!ParseUInt(ref p, ref flag))
                return false;
            return true;
        }

        /// <summary>
        /// Applies one match result to Score and returns the signed change. A revenge win gives 3
        /// and a revenge loss takes 3, or 0 when Score is below 3. Otherwise a level rate and a
        /// score rate, each from 1 to 3, are combined. A win adds their sum (2 to 6), and a loss
        /// takes the larger one (1 to 3). Example: Level 20, Score 100, RivalLevel 28, RivalScore
        /// 115 and a win. The level gap of 8 gives 2 and the 15 percent score gap gives 2, so Score
        /// becomes 104 and 4 is returned. A loss gives max(2,2), so Score is 98 and -2 is returned.
        /// </summary>
        public int AddScore(bool IsLose,bool IsRevenge,int RivalScore,byte RivalLevel)
        {
            int nScore=0;
            if (IsRevenge)
            {
                nScore = IsLose ? (Score >= 3 ? 3 : 0) : 3;
            }
            else
            {
                int nlevelrate = 0;
                int nscorerate = 0;
                // Both operands are bytes, so the gap is an int and can be negative. Any rival at
                // most five levels above, including lower-level rivals, falls in the first band.
                int dlevel = RivalLevel - Level;
                if (dlevel <= 5)
                {
                    nlevelrate = IsLose ? 3 : 1;
                }
                else if (dlevel <= 10)
                {
                    nlevelrate = 2;
                }
                else
                {
                    nlevelrate = IsLose ? 1 : 3;
                }
                // A zero Score would divide by zero below, so it gets the fixed rate 3 whatever
                // the outcome.
                if (Score == 0)
                {
                    nscorerate = 3;
                }
                else
                {
                    // Percentage gap with integer division truncated toward zero. Score 200 and
                    // RivalScore 230 give 30*100/200 = 15, the middle band. A lower rival score
                    // gives a negative value, which lands in the first band.
                    int dscore = (RivalScore - Score) * 100 / Score;
                    if (dscore <= 10)
                    {
                        nscorerate = IsLose ? 3 : 1;
                    }
                    else if (dscore <= 20)
                    {
                        nscorerate = 2;
                    }
                    else
                    {
                        nscorerate = IsLose ? 1 : 3;
                    }
                }
                if (IsLose)
                {
                    nScore = nscorerate > nlevelrate ? nscorerate : nlevelrate;
                }
                else
                {
                    nScore = nscorerate + nlevelrate;
                }
            }
            // A non-revenge loss from Score 0 takes the larger rate, which is then 3, so Score
            // becomes -3.
            Score = IsLose ? Score - nScore : Score + nScore;
            return IsLose ? -nScore : nScore;
        }

        /// <summary>
        /// Sums, over every hero in DefTeams, nMaxHP/10 + nATK/5 + nResume/3 from its Attr. An
        /// empty array gives 0. The result is only returned, and DefPower is not updated here.
        /// </summary>
        public float GetDefTeamPower()
        {
            float nDefPower = 0;
            for (int i = 0; i < DefTeams.Length; i++)
            {
                nDefPower += DefTeams[i].Attr.nMaxHP / 10 + DefTeams[i].Attr.nATK / 5 + DefTeams[i].Attr.nResume / 3;
            }
            return nDefPower;
        }

        public DB_PVP_DATA GetPVPRecord()
        {
            // Copies only InviteID, Name, Level, Score and Leader, and every other field keeps its
            // constructor default. Leader is assigned, not cloned.
            return new DB_PVP_DATA { InviteID = this.InviteID, Name = this.Name, Level = this.Level, Score = this.Score, Leader = this.Leader };
        }

        public DB_PVP_DATA GetPVPRankUse()
        {
            // Adds the defence IDs and heroes to the fields GetPVPRecord copies. The arrays are
            // the same objects as this instance's, so element changes show through both.
            return new DB_PVP_DATA
            {
                InviteID = this.InviteID,
                Name = this.Name,
                Level = this.Level,
                Score = this.Score,
                Leader = this.Leader,
                DefTeamIDs = this.DefTeamIDs,
                DefTeams = this.DefTeams,
            };
        }

        /// <summary>
        /// Scans keys 1001 to 1029 in ascending order and returns the first whose table entry has a
        /// Val1 strictly below Score, or 0 when none does. The first match wins, so the table's
        /// values decide which key comes back. With Score 500, a Val1 of 600 at 1001 and 400 at
        /// 1002, the result is 1002.
        /// </summary>
        public int GetAwardId()
        {
            for (uint i = 1001; i <= 1029; i++)
            {
                if (Score > TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._GAMEVAR_>.GetData((uint)i).Val1)
                    return (int)i;
            }
            return 0;
        }
    }
}
