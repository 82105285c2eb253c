/*
 * Two serializable protocol records, a hero and a world-boss standing, that each write their
 * fields to a BinaryPacker and read them back in one fixed order, inherited members first. Each
 * also has a comma-separated hex text form: DefaultToString writes it and DefaultParse reads it
 * back in the same order. The hero record caches lookups into the static game-data tables, keyed
 * by its stored IDs, and clears some of them when its definition changes. It also packs team
 * positions and marker bits into one flag word and derives attributes, prices, experience and
 * rank-up materials from table values. The world-boss record nests a hero as its leader. It tracks
 * scores for the current and the last period, rolls them over in CalResult and maps rank and
 * percent to award items.
 */
using System;
using System.Collections.Generic;
using TELRELIN.GameData;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Persisted and transmitted state of one owned hero. The cache fields further down (herodata,
    /// cost, attr, peculiaritydata, magicdata, puzzle_magicdata) are never packed or parsed; they
    /// are rebuilt from the stored IDs on demand.
    /// </summary>
    public class DB_HERO_DATA : ProtocolBase
    {
        public long uniqID;//数据库的ID,拥有的唯一 静态ID
        public long playerID;//人物的ID
        /// <summary>
        /// Starts at 1000 rather than zero. Unpacking, successful parsing and CreateHero all
        /// overwrite it.
        /// </summary>
        public uint heroID = 1000u;//英雄的静态ID
        public byte level;
        public long exp;
        /// <summary>
        /// Bit field: bits 0-17 hold six 3-bit team positions for teams 0-5, bit 31 is the lock,
        /// bit 30 the friend-leader mark and bit 29 the tutorial-draw mark. Bits 18-28 are not
        /// touched by any method here.
        /// </summary>
        public uint flag;
        public int skill_exp;
        public int puzzle_exp;
        /// <summary>
        /// Nested exploration record, created up front so IsExplore and IsExploreEnd can read it
        /// before any unpack or parse.
        /// </summary>
        public DB_EXPLORE_DATA Explore = new DB_EXPLORE_DATA();
        public byte rank;
        public uint skill;
        public byte type;
        public uint peculiarity;
        public uint puzzle_skill;
        public byte element;

        /// <summary>
        /// Fixing ID here lets DefaultPack write the correct header when packID is true.
        /// </summary>
        public DB_HERO_DATA() { ID = ProtocolID.DB_HERO_DATA; }

        public static DB_HERO_DATA Load(byte[] UnpackData)
        {
            DB_HERO_DATA p = new DB_HERO_DATA();
            p.Unpack(UnpackData);
            return p;
        }

        /// <summary>
        /// The result of Parse is ignored, so a malformed string yields a partly filled record
        /// rather than null.
        /// </summary>
        public static DB_HERO_DATA Load(string p)
        {
            DB_HERO_DATA r = new DB_HERO_DATA();
            r.Parse(p);
            return r;
        }

        /// <summary>
        /// The optional protocol ID goes before the members. The reading side must pass the
        /// matching unpackID flag to DefaultUnpack, or every later field is read from the wrong
        /// offset.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }

        /// <summary>
        /// Field order here is the binary layout and must match UnpackMembers exactly. When adding
        /// a field, append it at the same position here, in UnpackMembers, in DefaultToString and
        /// in DefaultParse.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(uniqID);//数据库的ID,拥有的唯一 静态ID
            packer.Pack_int64(playerID);//人物的ID
            packer.Pack_uint32(heroID);//英雄的静态ID
            packer.Pack_byte(level);
            packer.Pack_int64(exp);
            packer.Pack_uint32(flag);
            packer.Pack_int32(skill_exp);
            packer.Pack_int32(puzzle_exp);
            // Explore is embedded without its own protocol ID (false), so UnpackMembers must read
            // it with false as well.
            packer.PackProtocolBase(Explore, false);
            packer.Pack_byte(rank);
            packer.Pack_uint32(skill);
            packer.Pack_byte(type);
            packer.Pack_uint32(peculiarity);
            packer.Pack_uint32(puzzle_skill);
            packer.Pack_byte(element);
        }

        /// <summary>
        /// Mirror of DefaultPack. UnpackedIndex keeps the reader's position after the last field.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)p.GetU32();
            UnpackMembers(ref p);
            UnpackedIndex = p.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uniqID = Unpacker.Get_int64();
            playerID = Unpacker.Get_int64();
            heroID = Unpacker.Get_uint32();
            level = Unpacker.Get_byte();
            exp = Unpacker.Get_int64();
            flag = Unpacker.Get_uint32();
            skill_exp = Unpacker.Get_int32();
            puzzle_exp = Unpacker.Get_int32();
            // Replaces the instance created by the field initializer with the one read from the
            // buffer.
            Explore = Unpacker.GetProtocolBase<DB_EXPLORE_DATA>(false);
            rank = Unpacker.Get_byte();
            skill = Unpacker.Get_uint32();
            type = Unpacker.Get_byte();
            peculiarity = Unpacker.Get_uint32();
            puzzle_skill = Unpacker.Get_uint32();
            element = Unpacker.Get_byte();
        }

        /// <summary>
        /// Text form: the inherited members in braces (only when non-empty), then each numeric
        /// field in lowercase hex and the nested Explore in braces. Every value, the last included,
        /// is followed by a comma. For example, level 10 and exp 255 appear as "a," and "ff,".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
                s = "{" + s + "},";
            s += uniqID.ToString("x") + ",";
            s += playerID.ToString("x") + ",";
            s += heroID.ToString("x") + ",";
            s += level.ToString("x") + ",";
            s += exp.ToString("x") + ",";
            s += flag.ToString("x") + ",";
            s += skill_exp.ToString("x") + ",";
            s += puzzle_exp.ToString("x") + ",";
            s += "{" + Explore.ToString() + "},";
            s += rank.ToString("x") + ",";
            s += skill.ToString("x") + ",";
            s += type.ToString("x") + ",";
            s += peculiarity.ToString("x") + ",";
            s += puzzle_skill.ToString("x") + ",";
            s += element.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// Consumes p field by field in the DefaultToString order; each Parse helper takes p by
        /// ref, so the remaining text shrinks as it goes. The first failure returns false and
        /// leaves the fields parsed so far already assigned. An empty string counts as success and
        /// changes nothing.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            // A leading brace marks the base-class section. The base parses from just after the
            // brace, and p is then cut to the text after the next "},".
            if (p[0] == '{')//去除开头的基类
            {
                string param = p.Substring(1);
                if (base.DefaultParse(ref param))
                {
                    // param has already been advanced by the base parse, so this finds the closing
                    // "}," of the base section in what remains. If the base parse fails, p keeps
                    // its leading brace.
                    int index = param.IndexOf("},");
                    if (index >= 0)
                        p = param.Substring(index + 2);
                }
            }
            if (false == ParseLong(ref p, ref uniqID))
                return false;
            if (false == ParseLong(ref p, ref playerID))
                return false;
            if (false == ParseUInt(ref p, ref heroID))
                return false;
            if (false == ParseByte(ref p, ref level))
                return false;
            if (false == ParseLong(ref p, ref exp))
                return false;
            if (false == ParseUInt(ref p, ref flag))
                return false;
            if (false == ParseInt(ref p, ref skill_exp))
                return false;
            if (false == ParseInt(ref p, ref puzzle_exp))
                return false;
            // ParseProtocol assigns Explore through an out parameter, so the field is reassigned
            // here.
            if (false == ParseProtocol(ref p, out Explore))
                return false;
            if (false == ParseByte(ref p, ref rank))
                return false;
            if (false == ParseUInt(ref p, ref skill))
                return false;
            if (false == ParseByte(ref p, ref type))
                return false;
            if (false == ParseUInt(ref p, ref peculiarity))
                return false;
            if (false == ParseUInt(ref p, ref puzzle_skill))
                return false;
            if (false == ParseByte(ref p, ref element))
                return false;
            return true;
        }
        /// <summary>
        /// Cached static hero definition. After unpacking or parsing it is null until HeroData
        /// first resolves it from heroID.
        /// </summary>
        _HERODATA_ herodata = null;
        public _HERODATA_ HeroData
        {
            get
            {
                // Looks the definition up again only when nothing is cached or the cached entry
                // reports itself invalid. Changing heroID does not refresh a cache that is still
                // valid.
                if (herodata == null || false == herodata.Valid)
                    herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(heroID);
                return herodata;
            }
            set
            {
                // Assigning a different definition drops the cached attributes, peculiarity and
                // both skill lookups so they are rebuilt against it. Assigning the same object
                // keeps them.
                if (herodata != value)
                {
                    attr = null;
                    peculiaritydata = null;
                    magicdata = null;
                    puzzle_magicdata = null;
                }
                herodata = value;
            }
        }

        uint cost;
        /// <summary>
        /// Recomputed on every read as the definition's uCost times rank; uCost 3 at rank 4 gives
        /// 12. When HeroData is null, the last computed value (initially 0) is returned instead.
        /// </summary>
        public uint Cost
        {
            get
            {
                if(HeroData!=null)
                {
                    cost = HeroData.uCost * rank;
                }
                return cost;
            }
        }

        /// <summary>
        /// Returns six values: the first three grow geometrically with rank as base^(rank-1)*100,
        /// cast to long, and the last three stay at 100. At rank 1 every value is 100. The rule
        /// selects which of the first three slots gets which growth base.
        /// </summary>
        public static _ATTRIBDATA_ GetRankCoeff(byte rank, byte rule)
        {
            // Rules 1-3 give one slot 1.12 and the other two 1.06. Example, rule 1 at rank 3:
            // 1.12^2*100 = 125.44 becomes 125, and 1.06^2*100 = 112.36 becomes 112 for the other
            // two slots.
            if (rule == 1)
                return new _ATTRIBDATA_((long)(Math.Pow(1.12, (double)(rank - 1)) * 100),
                                       (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                       (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                       100, 100, 100);
            if (rule == 2)
                return new _ATTRIBDATA_((long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.12, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            if (rule == 3)
                return new _ATTRIBDATA_((long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.12, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            // Rule 4 grows all three slots evenly at 1.08. Rules 5-10 are the six orderings of
            // 1.10, 1.08 and 1.06 across the three slots.
            if (rule == 4)
                return new _ATTRIBDATA_((long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            if (rule == 5)
                return new _ATTRIBDATA_((long)(Math.Pow(1.1, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            if (rule == 6)
                return new _ATTRIBDATA_((long)(Math.Pow(1.1, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            if (rule == 7)
                return new _ATTRIBDATA_((long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.1, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            if (rule == 8)
                return new _ATTRIBDATA_((long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.1, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            if (rule == 9)
                return new _ATTRIBDATA_((long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.1, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            if (rule == 10)
                return new _ATTRIBDATA_((long)(Math.Pow(1.06, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.08, (double)(rank - 1)) * 100),
                                        (long)(Math.Pow(1.1, (double)(rank - 1)) * 100),
                                        100, 100, 100);
            // Any other rule value, including 0, leaves all six values at a flat 100.
            return new _ATTRIBDATA_(100, 100, 100, 100, 100, 100);
        }
        
        /// <summary>
        /// 获得类型的系数
        /// </summary>		
        public static _ATTRIBDATA_ GetTypeCoeff(byte type)
        {
            // For types 1-3 the first three values sum to 300, so a type shifts weight between
            // those slots without changing their total. The last three stay at 100, and every
            // other type gets flat 100s.
            if (type == 1)//攻
                return new _ATTRIBDATA_(105, 98, 97, 100, 100, 100);
            if (type == 2)//速
                return new _ATTRIBDATA_(102, 96, 102, 100, 100, 100);
            if (type == 3)//特攻
                return new _ATTRIBDATA_(97, 105, 98, 100, 100, 100);
            return new _ATTRIBDATA_(100, 100, 100, 100, 100, 100);
        }

        /// <summary>
        /// Cached computed attributes. Cleared by the HeroData setter and also replaceable directly
        /// through Attr.
        /// </summary>
        _ATTRIBDATA_ attr = null;
        /// <summary>
        /// Changes to level, rank or type do not clear this cache; assigning null through the
        /// setter forces the next read to recompute. The validity test reads the herodata field,
        /// which the HeroData call inside the first computation resolves.
        /// </summary>
        public _ATTRIBDATA_ Attr
        {
            get
            {
                if (attr == null || false == herodata.Valid)
                    attr = GetAttr(HeroData, level, rank, type);
                return attr;
            }
            set { attr = value; }
        }

        public static _ATTRIBDATA_ GetAttr(_HERODATA_ herodata,int level,byte rank, byte type)
        {
            // The three factors of 100 (the scaling of the base stats, the rank coefficient and
            // the type coefficient) are why the result is divided by 1,000,000. Example for one
            // slot: base 50, growth 2, level 10, rank coefficient 112 and type coefficient 105
            // give (5000+20)*112*105/1,000,000, about 59.
            return (herodata.Attr * 100 + herodata.Add * level) * GetRankCoeff(rank, herodata.cRule) * GetTypeCoeff(type) / 1000000;
        }

        _PECULIARITYDATA_ peculiaritydata = null;
        public _PECULIARITYDATA_ PeculiarityData
        {
            get
            {
                // Same lazy lookup as HeroData, keyed by peculiarity. It has no setter, so only
                // the HeroData setter clears it.
                if (peculiaritydata == null || false == peculiaritydata.Valid)
                    peculiaritydata = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(peculiarity);
                return peculiaritydata;
            }
        }

        _MAGICDATA_ magicdata = null;
        public _MAGICDATA_ MagicData
        {
            get
            {
                // Lazy lookup keyed by skill. The setter can override it, and the HeroData setter
                // clears it.
                if (magicdata == null || false == magicdata.Valid)
                    magicdata = _GAMEDATA_<uint, _MAGICDATA_>.GetData(skill);
                return magicdata;
            }
            set { magicdata = value; }
        }

        _MAGICDATA_ puzzle_magicdata = null;
        public _MAGICDATA_ PuzzleMagicData
        {
            get
            {
                // Same pattern for the puzzle skill, keyed by puzzle_skill.
                if (puzzle_magicdata == null || false == puzzle_magicdata.Valid)
                    puzzle_magicdata = _GAMEDATA_<uint, _MAGICDATA_>.GetData(puzzle_skill);
                return puzzle_magicdata;
            }
        }

        public int GetTeamPos(int team)
        {
            // Team n owns bits 3n to 3n+2, so a position ranges from 0 to 7. Example: flag 0x28
            // (binary 101000) gives team 0 position 0 and team 1 position 5.
            return (int)((flag >> (3*team)) & 0x07);//右移动3位,拿低3位,0不上阵
        }

        public void SetTeamPos(int team, int pos)
        {
            // Clears the team's 3-bit slot, then writes pos modulo 8, so pos 9 stores 1 and pos 0
            // takes the hero off that team. For teams 0-5 the other teams' slots and the marker
            // bits are left as they were.
            uint mask = (uint)(0x07 << (3 * team));
            flag &= ~mask;//清空
            flag |= (uint)((pos % 8) << ((3 * team) & 0x1F));//写入位置
        }

        public bool IsOrganize()
        {
            bool ret = false;
            // Checks teams 0-5, so the result is true exactly when any of bits 0-17 is set.
            for (int i = 0; i < 6; i++)
                if (GetTeamPos(i) != 0)
                {
                    ret = true; break;
                }
                else
                    continue;
            return ret;
        }

        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool IsLock()
        {
            // Bit 31 of flag is the lock mark.
            return (flag & 0x80000000) != 0;
        }

        /// <summary>
        /// 设置锁定
        /// </summary>
        public void SetLock(bool Lock)
        {
            // Only bit 31 changes, so team positions and the other marks are preserved.
            if (Lock)
                flag |= 0x80000000;
            else
                flag &= 0x7fffffff;
        }

        public bool IsFriendLeader()
        {
            // Bit 30. No method in this class clears it.
            return (flag & 0x40000000) != 0;
        }

        public void SetFriendLeader()
        {
            flag |= 0x40000000;
        }

        public bool IsTutorialDraw()
        {
            // Bit 29. Like the friend-leader bit, it is only ever set here.
            return (flag & 0x20000000) != 0;
        }

        public void SetTutorialDraw()
        {
            flag |= 0x20000000;
        }

        /// <summary>
        /// 获取强化所用的银币
        /// </summary>
        /// <param name="FoodNumber">食物个数</param>
        /// <returns></returns>
        public long GetNeedMoney(int FoodNumber)
        {
            // Scales with this hero's level and the number of heroes fed: level 20 with 3 foods
            // needs 20*50*3 = 3000.
            return level * 50 * FoodNumber;
        }

        /// <summary>
        /// 吃掉或卖掉此英雄后,对另外一个英雄的加成
        /// </summary>
        public long GetCombineExp(byte Type)
        {
            // The receiving hero's type is passed in as Type. A match with this hero's own type
            // selects the larger same-type bonus.
            return DB_HERO_DATA.GetCombineExp(HeroData, rank, level, Type == type);
        }

        public static long GetCombineExp(_HERODATA_ herodata, byte rank, byte level, bool same_type)
        {
            // Without a definition the bonus is just rank*level. Otherwise it is rank*level*nMerge
            // scaled by 75/1000 for the same type or 50/1000 for a different one. Example: rank 3,
            // level 10, nMerge 200 gives 450 for the same type and 300 otherwise.
            if (herodata == null)
                return rank * level;
            if (same_type)
                return rank * level * herodata.nMerge * 5 * 15 / 1000;
            else
                return rank * level * herodata.nMerge * 5 * 10 / 1000;
        }

        /// <summary>
        /// 获取英雄当前的升级等级极限
        /// </summary>
        public byte GetLevelLimit()
        {
            // The cap depends on heroID, rank and skill together, so it can change after rank-up
            // or a skill change.
            return _EXPDATA_.g_HeroExp.GetMaxLevelForRank(heroID, rank, skill);
        }

        /// <summary>
        /// 获取英雄当前的技能升级概率
        /// </summary>
        public int GetSkillUpProb()
        {
            return _EXPDATA_.g_HeroExp.GetSkillUpProbForRank(rank);
        }

        /// <summary>
        /// 获取出售此英雄所得的银币
        /// </summary>
        /// <returns></returns>
        public long GetSellPrice()
        {
            // nPrice acts as a percentage per level: level 30 with nPrice 250 sells for 30*250/100
            // = 75. Without a definition the price falls back to the level itself.
            if (HeroData != null)
                return level * HeroData.nPrice / 100;
            return level;
        }

        /// <summary>
        /// 根据英雄星级的特殊材料 (12000+n) 1 - 9
        /// </summary>
        public uint GetRankUpSpecialItemId()
        {
            // Derived from the current rank: rank 1-9 map to item IDs 12001-12009.
            return rank + 12000u;
        }

        /// <summary>
        /// 英雄技能升级所需要的特殊材料
        /// </summary>
        public uint GetSkillUpSpecialItemId()
        {
            // The same item for every hero, whatever its rank or skill.
            return 11008;
        }

        /// <summary>
        /// 获取英雄升到此星级时所需要的材料
        /// </summary>
        public List<uint> GetRankUpItemMaterial()
        {
            List<uint> list = new List<uint>();
            // Merges three rank-up table entries: the one keyed 20+type, the one keyed 10+element
            // and the hero's own entry keyed by heroID. Their items are appended in that order.
            // Type 2 and element 3, for example, read keys 22 and 13. Missing entries are skipped
            // and duplicate items are kept.
            _RANKUPDATA_ typedata = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(20u + type);
            _RANKUPDATA_ elementdata = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(10u + element);
            _RANKUPDATA_ herodata = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(heroID);
            // Only ranks 1-9 select a column; any other rank, including 0, returns an empty list.
            switch (rank)
            {
                case 1:
                    if (typedata != null)
                        foreach (var item in typedata.Rank1Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank1Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank1Items)
                            list.Add(item);
                    break;
                case 2:
                    if (typedata != null)
                        foreach (var item in typedata.Rank2Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank2Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank2Items)
                            list.Add(item);
                    break;
                case 3:
                    if (typedata != null)
                        foreach (var item in typedata.Rank3Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank3Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank3Items)
                            list.Add(item);
                    break;
                case 4:
                    if (typedata != null)
                        foreach (var item in typedata.Rank4Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank4Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank4Items)
                            list.Add(item);
                    break;
                case 5:
                    if (typedata != null)
                        foreach (var item in typedata.Rank5Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank5Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank5Items)
                            list.Add(item);
                    break;
                case 6:
                    if (typedata != null)
                        foreach (var item in typedata.Rank6Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank6Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank6Items)
                            list.Add(item);
                    break;
                case 7:
                    if (typedata != null)
                        foreach (var item in typedata.Rank7Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank7Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank7Items)
                            list.Add(item);
                    break;
                case 8:
                    if (typedata != null)
                        foreach (var item in typedata.Rank8Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank8Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank8Items)
                            list.Add(item);
                    break;
                case 9:
                    if (typedata != null)
                        foreach (var item in typedata.Rank9Items)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank9Items)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank9Items)
                            list.Add(item);
                    break;
                default:
                    break;
            }
            return list;
        }

        /// <summary>
        /// 获取英雄升到此星级时所需要的Money
        /// </summary>
        public long GetRankUpNeedMoney()
        {
            // Linear in the current rank: rank 4 needs 20,000.
            return rank * 5000L;
        }

        /// <summary>
        /// 获取英雄升到此星级时所需要的英雄类型
        /// </summary>
        public List<uint> GetRankUpHeroMaterial()
        {
            List<uint> list = new List<uint>();
            // Same three-source merge as GetRankUpItemMaterial, but reading the RankNHeros lists
            // instead of RankNItems. The two switches must stay in step when rank columns change.
            _RANKUPDATA_ typedata = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(20u + type);
            _RANKUPDATA_ elementdata = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(10u + element);
            _RANKUPDATA_ herodata = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(heroID);
            // As with items, a rank outside 1-9 yields an empty list.
            switch (rank)
            {
                case 1:
                    if (typedata != null)
                        foreach (var item in typedata.Rank1Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank1Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank1Heros)
                            list.Add(item);
                    break;
                case 2:
                    if (typedata != null)
                        foreach (var item in typedata.Rank2Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank2Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank2Heros)
                            list.Add(item);
                    break;
                case 3:
                    if (typedata != null)
                        foreach (var item in typedata.Rank3Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank3Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank3Heros)
                            list.Add(item);
                    break;
                case 4:
                    if (typedata != null)
                        foreach (var item in typedata.Rank4Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank4Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank4Heros)
                            list.Add(item);
                    break;
                case 5:
                    if (typedata != null)
                        foreach (var item in typedata.Rank5Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank5Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank5Heros)
                            list.Add(item);
                    break;
                case 6:
                    if (typedata != null)
                        foreach (var item in typedata.Rank6Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank6Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank6Heros)
                            list.Add(item);
                    break;
                case 7:
                    if (typedata != null)
                        foreach (var item in typedata.Rank7Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank7Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank7Heros)
                            list.Add(item);
                    break;
                case 8:
                    if (typedata != null)
                        foreach (var item in typedata.Rank8Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank8Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank8Heros)
                            list.Add(item);
                    break;
                case 9:
                    if (typedata != null)
                        foreach (var item in typedata.Rank9Heros)
                            list.Add(item);
                    if (elementdata != null)
                        foreach (var item in elementdata.Rank9Heros)
                            list.Add(item);
                    if (herodata != null)
                        foreach (var item in herodata.Rank9Heros)
                            list.Add(item);
                    break;
                default:
                    break;
            }
            return list;
        }

        public bool IsExplore()
        {
            // An ExploreID of 0 means no exploration is in progress.
            return Explore.ExploreID != 0;
        }

        public bool IsExploreEnd(long SysteTime)
        {
            // A hero that is not exploring counts as finished. Otherwise it is done once the given
            // time reaches EndTime, compared directly, so both values must use the same time base.
            if (Explore.ExploreID != 0)
                return SysteTime >= Explore.EndTime;
            return true;
        }

        public bool IsPVPHero(long[] PVPId)
        {
            // Linear search for uniqID among the given IDs; an empty array returns false.
            foreach (var item in PVPId)
                if (uniqID == item)
                    return true;
            return false;
        }

        public static DB_HERO_DATA CreateHero(uint hero, byte rank, long loginID = 0)
        {
            // Returns null when the hero has no definition or the rank exceeds its cMaxRank.
            // Otherwise it builds a level-1 hero with zero experience, taking its type, skill,
            // peculiarity and puzzle skill from the definition.
            _HERODATA_ hd = _GAMEDATA_<uint, _HERODATA_>.GetData(hero);
            if (hd == null)
                return null;
            else if (rank > hd.cMaxRank || rank < 0)
                return null;

            DB_HERO_DATA ret = new DB_HERO_DATA();
            // uniqID is taken from Utility.BigTime, and playerID from the optional loginID, which
            // defaults to 0.
            ret.uniqID = Utility.BigTime();
            ret.playerID = loginID;
            ret.heroID = hero;
            ret.type = hd.cType;
            ret.rank = rank;
            ret.level = 1;
            ret.exp = 0;
            // Prefilling the cache spares the first HeroData read a table lookup. element, flag
            // and Explore keep their defaults.
            ret.herodata = hd;
            ret.skill = hd.uSkill;
            ret.peculiarity = hd.uPeculiarity;
            ret.puzzle_skill = hd.uPuzzleSkill;
            return ret;
        }
    }
    /// <summary>
    /// One player's world-boss standing: identity, leader hero, the current period's score, rank,
    /// percent and attempt count, the previous period's results and the award list. It is packed
    /// and parsed in the same way as DB_HERO_DATA.
    /// </summary>
    public class DB_WORLDBOSS_DATA : ProtocolBase
    {
        /// <summary>
        /// Strings start empty and Awards starts as an empty array, so a new record has a value in
        /// every reference field before any unpack or parse.
        /// </summary>
        public string InviteID = string.Empty;
        public string Name = string.Empty;
        public byte Level;
        public DB_HERO_DATA Leader = new DB_HERO_DATA();
        public long Score;
        public uint Rank;
        public long LastScore;
        public uint LastRank;
        public uint Times;
        public uint[] Awards = new uint[0];
        public int Percent;
        public int LastPercent;
        /// <summary>
        /// Read by IsTimesLimit, which compares only its date part. Nothing in this class updates
        /// it.
        /// </summary>
        public DateTime UpdateTime;

        public DB_WORLDBOSS_DATA() { ID = ProtocolID.DB_WORLDBOSS_DATA; }

        public static DB_WORLDBOSS_DATA Load(byte[] UnpackData)
        {
            DB_WORLDBOSS_DATA p = new DB_WORLDBOSS_DATA();
            p.Unpack(UnpackData);
            return p;
        }

        public static DB_WORLDBOSS_DATA Load(string p)
        {
            DB_WORLDBOSS_DATA r = new DB_WORLDBOSS_DATA();
            r.Parse(p);
            return r;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }

        /// <summary>
        /// Binary layout: Leader is nested without its protocol ID and Awards goes through
        /// PackArray. UnpackMembers must read them with GetProtocolBase(false) and GetArray_uint32
        /// at the same positions.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(InviteID);
            packer.Pack_string(Name);
            packer.Pack_byte(Level);
            packer.PackProtocolBase(Leader, false);
            packer.Pack_int64(Score);
            packer.Pack_uint32(Rank);
            packer.Pack_int64(LastScore);
            packer.Pack_uint32(LastRank);
            packer.Pack_uint32(Times);
            packer.PackArray(Awards);
            packer.Pack_int32(Percent);
            packer.Pack_int32(LastPercent);
            packer.Pack_datetime(UpdateTime);
        }

        /// <summary>
        /// Mirror of DefaultPack, recording the reader's position in UnpackedIndex.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)p.GetU32();
            UnpackMembers(ref p);
            UnpackedIndex = p.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            InviteID = Unpacker.Get_string();
            Name = Unpacker.Get_string();
            Level = Unpacker.Get_byte();
            Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            Score = Unpacker.Get_int64();
            Rank = Unpacker.Get_uint32();
            LastScore = Unpacker.Get_int64();
            LastRank = Unpacker.Get_uint32();
            Times = Unpacker.Get_uint32();
            Awards = Unpacker.GetArray_uint32();
            Percent = Unpacker.Get_int32();
            LastPercent = Unpacker.Get_int32();
            UpdateTime = Unpacker.Get_datetime();
        }

        /// <summary>
        /// Same layout as the hero record. Strings are written as they are, Leader nests the hero's
        /// whole text in braces, Awards goes through ArrayToString, and UpdateTime uses the fixed
        /// pattern yyyy/MM/dd HH:mm:ss.
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
                s = "{" + s + "},";
            s += InviteID + ",";
            s += Name + ",";
            s += Level.ToString("x") + ",";
            s += "{" + Leader.ToString() + "},";
            s += Score.ToString("x") + ",";
            s += Rank.ToString("x") + ",";
            s += LastScore.ToString("x") + ",";
            s += LastRank.ToString("x") + ",";
            s += Times.ToString("x") + ",";
            s += ArrayToString(Awards) + ",";
            s += Percent.ToString("x") + ",";
            s += LastPercent.ToString("x") + ",";
            s += UpdateTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            return s;
        }

        /// <summary>
        /// Same consume-in-order scheme as DB_HERO_DATA.DefaultParse, including the optional braced
        /// base section and early return on the first failing field.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')//去除开头的基类
            {
                string param = p.Substring(1);
                if (base.DefaultParse(ref param))
                {
                    int index = param.IndexOf("},");
                    if (index >= 0)
                        p = param.Substring(index + 2);
                }
            }
            if (false == ParseString(ref p, ref InviteID))
                return false;
            if (false == ParseString(ref p, ref Name))
                return false;
            if (false == ParseByte(ref p, ref Level))
                return false;
            // ParseProtocol assigns Leader through its out parameter, replacing the constructor's
            // instance.
            if (false == ParseProtocol(ref p, out Leader))
                return false;
            if (false == ParseLong(ref p, ref Score))
                return false;
            if (false == ParseUInt(ref p, ref Rank))
                return false;
            if (false == ParseLong(ref p, ref LastScore))
                return false;
            if (false == ParseUInt(ref p, ref LastRank))
                return false;
            if (false == ParseUInt(ref p, ref Times))
                return false;
            if (false == ParseArray(ref p, out Awards))
                return false;
            if (false == ParseInt(ref p, ref Percent))
                return false;
            if (false == ParseInt(ref p, ref LastPercent))
                return false;
            if (false == ParseTime(ref p, ref UpdateTime))
                return false;
            return true;
        }

        public bool IsTimesLimit(DateTime SysteTime)
        {
            // The attempt cap applies only when UpdateTime falls on the same calendar day as
            // SysteTime; on any other day this returns false whatever Times holds. The cap is the
            // first nParam of the price entry keyed 400. With a cap of 3, for example, Times 3 on
            // the same day returns true.
            if (UpdateTime.Date == SysteTime.Date)
                if (Times >= (uint)_GAMEDATA_<uint, _PRICEDATA_>.GetData(400u).nParam[0])
                    return true;
            return false;
        }

        public void CalResult()
        {
            // Rolls the period over: current rank, score and percent move into the Last fields,
            // and they and Times drop to zero. A second call in a row overwrites the Last fields
            // with those zeros.
            LastRank = Rank;
            LastScore = Score;
            LastPercent = Percent;
            Times = 0;
            Rank = 0;
            Score = 0;
            Percent = 0;
        }

        public uint[] GetAward()
        {
            // Slot 0 is the rank award and slot 1 the percent award. Each stays 0 when no row
            // matches.
            uint[] Award = new uint[2];
            bool r = false;
            // No upper bound: the scan ends only when GetByIndex returns null or a percent row
            // matches. Rows with param1 above zero are skipped.
            for (int i = 0; ; i++)
            {
                _WORLDBOSSDATA_ wbd = _GAMEDATA_<uint, _WORLDBOSSDATA_>.GetByIndex(i);
                if (wbd == null)
                    break;
                if (wbd.param1 > 0)
                    continue;
                // r keeps only the first matching rank row. Rank 0 never matches because RankUp
                // must be positive. Example: Rank 5 matches a row with RankUp 4 and RankDown 10.
                if (r == false && wbd.RankUp > 0 && wbd.RankUp <= wbd.RankDown && Rank >= wbd.RankUp && Rank <= wbd.RankDown)
                {
                    // A row without items yields 0 instead of reading past the array.
                    Award[0] = wbd.Item.Length > 0 ? wbd.Item[0] : 0;
                    r = true;
                }
                // Percent rows are those with both rank bounds zero. Percent is scaled by 1000
                // before comparing, so Percent 12 is tested as 12000 against PercentUP and
                // PercentDown. The first such match ends the scan, even if no rank row has matched
                // yet.
                if (wbd.RankUp == 0 && wbd.RankDown == 0 && wbd.PercentUP >= 0 && wbd.PercentUP < wbd.PercentDown && Percent * 1000 >= wbd.PercentUP && Percent * 1000 <= wbd.PercentDown)
                {
                    Award[1] = wbd.Item.Length > 0 ? wbd.Item[0] : 0;
                    break;
                }
            }
            return Award;
        }

        public static DB_WORLDBOSS_DATA Create(string Name, string InviteID, DB_HERO_DATA Leader, byte Level)
        {
            // Starts a fresh standing with every score, rank and count at zero and an empty award
            // list. Leader holds the caller's object itself, not a copy, and UpdateTime keeps
            // DateTime's default value.
            DB_WORLDBOSS_DATA r = new DB_WORLDBOSS_DATA();
            r.InviteID = InviteID;
            r.Name = Name;
            r.Level = Level;
            r.Leader = Leader;
            r.Score = 0;
            r.Rank = 0;
            r.LastScore = 0;
            r.LastRank = 0;
            r.Times = 0;
            r.Awards = new uint[] { };
            r.Percent = 0;
            r.LastPercent = 0;
            return r;
        }
    }
}
