/*
 * Keeps the client's copy of one player's state, filled from server messages and read by game
 * screens. LoadSelfData copies the scalar fields and then calls the per-area loaders. Most loaders
 * clear a collection and refill it by key, while a few merge into what is already held. Energy is
 * stored as a timestamp on Unity's realtimeSinceStartup clock rather than as a count: GetResource
 * turns elapsed seconds into 12 points per hour, capped at the level limit, and AddResource moves
 * that timestamp to add or spend. Award checks combine static award tables with m_Awards and the
 * per-day counters in m_AwardRecords, and list getters read the chosen sort order and direction
 * from PlayerPrefs keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace TELRELIN.Data
{
    /// <summary>
    /// A mutable holder with public collections. Callers change many fields directly as well as
    /// through its methods, and no member takes a lock.
    /// </summary>
    public class PlayerParams
    {
        /// <summary>
        /// Set once when the object is built, on the same seconds-since-startup clock that the
        /// energy timestamp uses.
        /// </summary>
        public float m_GlobalTime = Time.realtimeSinceStartup;

        #region 玩家数据

        #region 英雄数据
        /// <summary>
        /// Keyed by each hero's uniqID, as AddHero stores it, so the values come out in ascending
        /// uniqID order. GetLeader, GetExploreHeros, GetHeroList and the HEROLVCOUNT award check
        /// all read this list.
        /// </summary>
        public SortedList<long, DB_HERO_DATA> m_Heros = new SortedList<long, DB_HERO_DATA>();
        /// <summary>
        /// A fixed array of 24 longs, all zero until something assigns them.
        /// </summary>
        public long[] m_Team = new long[24];
        #endregion
        #region 队友数据
        /// <summary>
        /// Keyed by pFriendID. LoadFriend rebuilds it, while RequestMate and AddFriend change it.
        /// GetMate and GetFriendList copy the values before sorting, so the stored order stays by
        /// key.
        /// </summary>
        public SortedList<string, M2C_DB_FRIEND_DATA> m_Friends = new SortedList<string, M2C_DB_FRIEND_DATA>();
        #endregion
        #region 地图数据
        /// <summary>
        /// Maps a group id to the first point id listed for that group, as built by LoadMapData
        /// from the first array. CARBONCLEAR award checks compare the stored point id with a target
        /// id, and GetStoryIsland looks the values up as point ids.
        /// </summary>
        public SortedList<uint, uint> m_Map = new SortedList<uint, uint>();
        /// <summary>
        /// Built by LoadMapData from the second array with the same grouping rules as m_Map.
        /// </summary>
        public SortedList<uint, uint> m_MapN = new SortedList<uint, uint>();
        /// <summary>
        /// Built by LoadMapData from the third array with the same grouping rules as m_Map.
        /// </summary>
        public SortedList<uint, uint> m_MapH = new SortedList<uint, uint>();
        #endregion
        #region 陌生队友数据
        /// <summary>
        /// Filled only by SetStanger, keyed by InviteID and holding at most five entries. GetMate
        /// appends these without the cooldown filter that it applies to friends.
        /// </summary>
        public Dictionary<string, M2C_DB_FRIEND_DATA> m_Stranger = new Dictionary<string, M2C_DB_FRIEND_DATA>();
        public Dictionary<long, DB_HERO_DATA> m_FriendHeros = new Dictionary<long, DB_HERO_DATA>();
        /// <summary>
        /// Each stranger's leader hero, keyed by that hero's uniqID. SetStanger rebuilds it
        /// together with m_Stranger.
        /// </summary>
        public Dictionary<long, DB_HERO_DATA> m_StrangerHeros = new Dictionary<long, DB_HERO_DATA>();
        public List<string> m_BattleFriendCold = new List<string>();//进入关卡战斗的好友
        #endregion
        #region 图鉴数据
        /// <summary>
        /// Keyed by hero id (heroID, not uniqID). IsGetBook reads level and feeling from it, and
        /// AddHero creates an entry the first time a hero id is owned.
        /// </summary>
        public SortedList<uint, DB_HEROBOOK_DATA> m_HeroBookList = new SortedList<uint, DB_HEROBOOK_DATA>();
        #endregion 
        #region 邮件数据
        /// <summary>
        /// Keyed by mail UniqID. LoadMail replaces it, and AddMail inserts or replaces entries.
        /// </summary>
        public SortedList<long, M2C_DB_MAIL_DATA> m_Mails = new SortedList<long, M2C_DB_MAIL_DATA>();
        #endregion
        #region 道具数据
        /// <summary>
        /// Keyed by UniqID. An entry can stay here with Num at zero or below, so the item readers
        /// filter on Num &gt; 0.
        /// </summary>
        public SortedList<long, DB_ITEM_DATA> m_Items = new SortedList<long, DB_ITEM_DATA>();
        #endregion
        #region 玩家成就奖励
        /// <summary>
        /// Awards already claimed, keyed by award id. Each entry's lFinishTime tells an award
        /// claimed today apart from one claimed on an earlier day.
        /// </summary>
        public SortedList<uint, M2C_DB_AWARD_DATA> m_Awards = new SortedList<uint, M2C_DB_AWARD_DATA>();
        /// <summary>
        /// Per-type counters keyed by a byte type. IncAwardCount creates and bumps them, and
        /// GetAwardCount reports only those updated today.
        /// </summary>
        public SortedList<byte, DB_AWARD_RECORD> m_AwardRecords = new SortedList<byte, DB_AWARD_RECORD>();
        #endregion
        #region 探索数据
        /// <summary>
        /// Keyed by ExploreID. LoadExploreMaps keeps the first entry for an id and drops later
        /// ones.
        /// </summary>
        public SortedList<uint, DB_EXPLOREMAP_DATA> m_ExploreMaps = new SortedList<uint, DB_EXPLOREMAP_DATA>();
        #endregion   
        #region 领取礼包记录
        /// <summary>
        /// Each entry counts as one pending award in GetAllAwardCount, and FastGetActivityAward
        /// returns their UniqIDs.
        /// </summary>
        public List<DB_ACTIVITYAWARD_DATA> m_ActivityAwardList = new List<DB_ACTIVITYAWARD_DATA>();
        #endregion 
        #region 领取成就信息
        /// <summary>
        /// The award table rows that CalAward judged visible. Each CalAward call rebuilds it from
        /// scratch, and the award counters filter it further.
        /// </summary>
        public List<_AWARDDATA_> m_GetAwards = new List<_AWARDDATA_>();
        #endregion
        #region 世界BOSS
        /// <summary>
        /// Replaced by SetWorldBossRank.
        /// </summary>
        public List<DB_WORLDBOSS_DATA> m_WorldBossRanks = new List<DB_WORLDBOSS_DATA>();
        #endregion
        #region 道具改变
        public List<uint> m_ItemChanges = new List<uint>();//持有的道具数据 用来在道具刷新完毕后进行红点处理
        #endregion 商点数据
        public List<DB_SHOP_DATA> m_ItemShops = new List<DB_SHOP_DATA>();
        #region 检测时间
        /// <summary>
        /// Starts as default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime m_NextTime = new DateTime();
        #endregion

        #region 排行榜数据
        public List<DB_RANK_DATA> m_Ranks = new List<DB_RANK_DATA>();
        #endregion
        #region 忍者竞技场系列
        /// <summary>
        /// Replaced by LoadActivity. The activity getters scan it in stored order for an entry
        /// whose type matches and whose IsActive holds at server time.
        /// </summary>
        public List<DB_ACTIVITY_DATA> m_Activities = new List<DB_ACTIVITY_DATA>();
        /// <summary>
        /// Keyed by point id. IsGetBook and IsGetPoint read the clear counts from it.
        /// </summary>
        public SortedList<uint, DB_POINT_RECORD> m_PointRecords = new SortedList<uint, DB_POINT_RECORD>();
        #endregion
        #endregion

        /// <summary>
        /// The values 1 to 10 are saved as ints under the PlayerPrefs keys "FriendOrder",
        /// "HeroOrder" and "ItemOrder". Renumbering them would change what a saved choice means.
        /// GET (1) is the default when no key is saved.
        /// </summary>
        public enum OrderType
        {
            GET = 1,
            RANK,
            LV,
            HP,
            ATK,
            RESUME,
            TYPE,
            ELEMENT,
            COST,
            SKILL,
        }
        #region 功能函数
        /// <summary>
        /// Turns elapsed seconds into whole resource points. The points are (time - f) * factory /
        /// 3600, truncated and then clamped to the range 0 to limit. With f = 1000, time = 4000,
        /// factory = 12 and limit 50, the result is 3000 * 12 / 3600 = 10.
        /// </summary>
        long GetResource(float f, int factory, long limit, float time)
        {
            // The cast to long drops any partial point. With factory 12 one point accrues every
            // 300 seconds, so 299 elapsed seconds still give 0.
            long ret = (long)(((time - f) * factory) / 3600);
            if (ret > limit)
                ret = limit;
            else if (ret < 0)
                ret = 0;
            return ret;
        }

        /// <summary>
        /// Returns a new timestamp that is add points earlier, each point being 3600 / factory
        /// seconds. With factory 12 and add 5, the stamp moves 1500 seconds back, so GetResource
        /// later reports 5 more points. A negative add moves it forward.
        /// </summary>
        long AddResource(float f, long add, int factory, long limit)
        {
            long oldres = (long)(((Time.realtimeSinceStartup - f) * factory) / 3600);
            // When accrued points already exceed the cap, the excess is taken off first, so the
            // change counts from the cap. Example: limit 50, accrued 60, add 5 gives add = 5 + (50
            // - 60) = -5, and the result reads 55 unclamped, which GetResource caps at 50.
            if (oldres > limit)
                add += (limit - oldres);

            // The cast to long truncates the new timestamp to whole seconds before it is stored
            // back into a float.
            return (long)(f + ((-add * 3600f) / factory));
        }
        #endregion

        public string m_pName = string.Empty;

        #region 数据接口
        #region 体力值接口
        /// <summary>
        /// The base timestamp for energy. Current energy is (now - m_fEnergy) * 12 / 3600, so
        /// starting at the current time means zero regenerated energy at construction.
        /// </summary>
        private float m_fEnergy = Time.realtimeSinceStartup;
        public DateTime m_BirthDate = DateTime.MinValue;
        /// <summary>
        /// Returns the seconds until the next point regenerates. The timer ticks every 300 seconds,
        /// which is one point at 12 per hour, and it reports 0 once the capped energy has reached
        /// the level limit.
        /// </summary>
        public long GetResumeTime()
        {
            long baseres = GetResource(m_fEnergy, 12, GetEnergyLimit(), Time.realtimeSinceStartup);

            // Example: 3100 seconds elapsed gives 3100 % 300 = 100, so 200 seconds remain until
            // the next point.
            long timenext = (long)(300 - ((Time.realtimeSinceStartup - m_fEnergy) % 300));

            if (baseres >= GetEnergyLimit())
                timenext = 0;

            return timenext;
        }

        /// <summary>
        /// Adds the reserve on top of the capped regenerated amount, so the total can exceed
        /// GetEnergyLimit.
        /// </summary>
        public long GetEnergy()
        {
            return GetResource(m_fEnergy, 12, GetEnergyLimit(), Time.realtimeSinceStartup) + m_ExtraEnergy;
        }

        /// <summary>
        /// The cap comes from the g_EnergyLimit table at the current level, so it changes as soon
        /// as m_cLevel does.
        /// </summary>
        public int GetEnergyLimit()
        {
            return (int)(_EXPDATA_.g_EnergyLimit.GetExp(m_cLevel));
        }
        /// <summary>
        /// Positive amounts first fill up to the level cap, and the overflow goes to reserve
        /// energy. Negative amounts come out of reserve first. The timestamp is then shifted by the
        /// remaining `lRealAdd` through AddResource.
        /// </summary>
        public void AddEnergy(long lAdd)
        {
            long lRealAdd = lAdd;
            // This count is not clamped. After APAllResume it can exceed the limit, and that is
            // the case the deltalimit < 0 branch handles.
            long oldres = (long)(((Time.realtimeSinceStartup - m_fEnergy) * 12) / 3600);
            long currentLimit = GetEnergyLimit();

            // Example: limit 50, regenerated 45, lAdd 10. deltalimit is 5, so 5 goes to the
            // regenerating pool and 5 goes to m_ExtraEnergy.
            if (lAdd > 0 && (currentLimit - oldres) < lAdd)
            {
                long deltalimit = currentLimit - oldres;       // 体力缺多少
                if (deltalimit > 0)
                {
                    lRealAdd = deltalimit;      // 体力缺多少就加多少
                    m_ExtraEnergy += lAdd - deltalimit; // 超过体力上限的 体力 存入另备用体力中       
                }
                else if (deltalimit < 0)    // 体力已超过体力上限
                {
                    lRealAdd = 0;
                    m_ExtraEnergy += lAdd;
                }
            }

            // Spending makes reserve energy go negative when it is short. `lRealAdd` then holds
            // the shortfall, for example reserve 3 minus 5 gives -2, and reserve returns to 0.
            if (lAdd < 0)   // 减去体力时优先扣除备用体力
            {
                m_ExtraEnergy += lAdd;
                if (m_ExtraEnergy < 0)  // 如果备用体力不足扣除需要在动能体力进行加法过程中扣除
                {
                    lRealAdd = m_ExtraEnergy;
                    m_ExtraEnergy = 0;
                }
                else
                    lRealAdd = 0;
            }

            // Moves the timestamp by the part that stayed in the regenerating pool. A negative
            // lRealAdd moves it forward, which spends regenerated energy. The cap is read again
            // here, after any reserve changes.
            m_fEnergy = AddResource(m_fEnergy, lRealAdd, 12, GetEnergyLimit());

        }

        /// <summary>
        /// Adds a full limit's worth of points. Example: limit 50 and regenerated 10 give 60
        /// unclamped, which reads as 50. If the raw count is already above the cap, AddResource
        /// first trims it to the cap. AddExp calls this on level-up.
        /// </summary>
        public void APAllResume()
        {
            m_fEnergy = AddResource(m_fEnergy, GetEnergyLimit(), 12, GetEnergyLimit());
        }
        #endregion


        /// <summary>
        /// The first pool DecPoints draws from. m_lFreePoints below is the second.
        /// </summary>
        private long m_lPoints = 0;

        public void SetPoints(long lPoints)
        {
            m_lPoints = lPoints;
        }

        public long GetPoint()
        {
            return m_lPoints;
        }

        /// <summary>
        /// Ignores zero and negative amounts. A positive amount also raises the running total
        /// m_lTotalPoints, which SetPoints does not touch.
        /// </summary>
        public void AddPoints(long lPoints)
        {
            if (lPoints > 0)
            {
                m_lPoints += lPoints;
                m_lTotalPoints += lPoints;
            }
        }

        public void SetTotalPoints(long lTotalPoints)
        {
            m_lTotalPoints = lTotalPoints;
        }

        public long GetTotalPoints()
        {
            return m_lTotalPoints;
        }


        private long m_lFreePoints = 0;

        public void SetFreePoints(long lPoints)
        {
            m_lFreePoints = lPoints;
        }

        public long GetFreePoint()
        {
            return m_lFreePoints;
        }

        /// <summary>
        /// Same rules as AddPoints, applied to the free pool and its running total.
        /// </summary>
        public void AddFreePoints(long lPoints)
        {
            if (lPoints > 0)
            {
                m_lFreePoints += lPoints;
                m_lTotalFreePoints += lPoints;
            }
        }

        public long GetTotalFreePoints()
        {
            return m_lTotalFreePoints;
        }

        public void SetTotalFreePoints(long lTotalFreePoints)
        {
            m_lTotalFreePoints = lTotalFreePoints;
        }

        /// <summary>
        /// These two totals grow only through AddPoints and AddFreePoints, or are replaced by the
        /// setters, LoadSelfData or LoadPoints. The POINT award compares m_lTotalPoints.
        /// </summary>
        long m_lTotalPoints = 0;
        long m_lTotalFreePoints = 0;

        /// <summary>
        /// Spends from m_lPoints first and takes any shortfall from m_lFreePoints. Example: points
        /// 3, free 10, spend 5 gives points -2, so free becomes 8 and points 0. A request that is
        /// zero, negative or more than both pools together is ignored without notice.
        /// </summary>
        public void DecPoints(long lPoints)
        {
            if (lPoints > 0 && lPoints <= (m_lPoints + m_lFreePoints)) {
                m_lPoints -= lPoints;
                if (m_lPoints < 0) {
                    m_lFreePoints += m_lPoints;
                    m_lPoints = 0;
                }
            }
        }


        public byte m_cType = 0;

        public long m_lMoney = 0;

        public long m_lGuildID = 0;

        private long m_lReputation = 0;

        public uint m_uBuyEnergyTimes = 0;
        /// <summary>
        /// DateTime.MinValue.Ticks is 0, so these date stamps start at zero ticks until
        /// LoadSelfData sets the energy one.
        /// </summary>
        public long m_lBuyEnergyDate = DateTime.MinValue.Ticks;
        public byte m_cGoExploreTimes = 0;
        public long m_lGoExploreDate = DateTime.MinValue.Ticks;

        public uint m_uBuyExploreTimes = 0;
        public long m_lBuyExploreDate = DateTime.MinValue.Ticks;
        public long m_lPVP_Point = 0;
        public long m_lPVE_Point = 0;
        /// <summary>
        /// A tick count that ChickMomoHeadTime compares with the server time's ticks.
        /// </summary>
        public long m_MomoHead = 0;
        /// <summary>
        /// Loaded from resources.extraenergy. GetEnergy adds it on top of the capped regenerated
        /// amount, and AddEnergy draws on it before the timestamp.
        /// </summary>
        private long m_ExtraEnergy = 0; // 体力值可以备用 备用体力优先使用
        public void SetReputation(long lReputation)
        {
            m_lReputation = lReputation;
        }

        /// <summary>
        /// No bounds are applied, so a negative argument can take reputation below zero.
        /// </summary>
        public void AddReputation(long lReputation)
        {
            m_lReputation += lReputation;
        }

        public long GetReputation()
        {
            return m_lReputation;
        }

        /// <summary>
        /// Stores the level and caches the cumulative experience thresholds for this level and the
        /// next, from the same g_PlayerExp table that AddExp compares against.
        /// </summary>
        public void SetLevel(byte cLevel)
        {
            m_cLevel = cLevel;
            m_lExpLowerBoundary = _EXPDATA_.g_PlayerExp.GetExp(cLevel);
            m_lExpHigherBoundary = _EXPDATA_.g_PlayerExp.GetExp((byte)(cLevel + 1));
        }

        /// <summary>
        /// Adds experience and adjusts the level. A total below zero resets to level 1, and a total
        /// at the table maximum clamps to the maximum level. A negative change only recomputes the
        /// level. A gain of two or more levels uses FindLevel, and a gain of one level increments.
        /// Each gain refills energy.
        /// </summary>
        public void AddExp(long lExp)
        {
            m_lExp += lExp;
            // Example: m_lExp 30 and lExp -50 give -20, so experience becomes 0 and level 1.
            if (m_lExp < 0)
            {
                m_lExp = 0;
                m_cLevel = 1;
                return;
            }
            else if (m_lExp >= _EXPDATA_.g_PlayerExp.GetMaxExp())
            {
                m_lExp = _EXPDATA_.g_PlayerExp.GetMaxExp();
                m_cLevel = _EXPDATA_.g_PlayerExp.GetMaxLevel();
                return;
            }
            else if (lExp < 0)
            {
                m_cLevel = _EXPDATA_.g_PlayerExp.FindLevel(m_lExp);
                return;
            }
            else if (m_lExp >= _EXPDATA_.g_PlayerExp.GetExp((byte)(m_cLevel + 2)))
            {
                m_cLevel = _EXPDATA_.g_PlayerExp.FindLevel(m_lExp);
                // m_cLevel is already raised, so APAllResume refills using the new level's energy
                // cap. SetLevel then refreshes the cached thresholds.
                APAllResume();
                SetLevel(m_cLevel);

            }
            else if (m_lExp >= _EXPDATA_.g_PlayerExp.GetExp((byte)(m_cLevel + 1)))
            {
                m_cLevel += 1;
                APAllResume();
                SetLevel(m_cLevel);
            }
        }

        /// <summary>
        /// Only overwrites the total. The level and the cached thresholds are left as they are.
        /// </summary>
        public void SetExp(long lExp)
        {
            m_lExp = lExp;
        }
        public uint m_uFlag;

        /// <summary>
        /// Returns the largest id in m_GovernmentList, or 0 when the list is empty.
        /// </summary>
        public long GetGovernmentMaxID()
        {
            long id = 0;
            foreach (M2C_DB_GOVERNMENT_DATA Data in m_GovernmentList.Values)
            {
                if (Data.id > id)
                    id = Data.id;
            }
            return id;
        }


        /// <summary>
        /// Reads nParam[0] of price entry 301. The next two methods read entries 302 and 303 the
        /// same way.
        /// </summary>
        public int GetHeroLimit()
        {
            return _PRICEDATA_.GetData(301).nParam[0];
        }

        public int GetMaxItemLimit()
        {
            return _PRICEDATA_.GetData(302).nParam[0];
        }

        public int GetMaxFriendLimitEx()
        {
            return _PRICEDATA_.GetData(303).nParam[0];
        }

        /// <summary>
        /// A fixed 100, not read from any table.
        /// </summary>
        public int GetEnergyResumeTimesLimit()
        {
            return 100;
        }

        /// <summary>
        /// Keyed by id, so the draw lists built from its values come out in ascending id order.
        /// </summary>
        public SortedList<long, M2C_DB_GOVERNMENT_DATA> m_GovernmentList = new SortedList<long, M2C_DB_GOVERNMENT_DATA>();

        #region 请求好友数据
        public Dictionary<string, M2C_DB_CHECKFRIEND_DATA> m_CheckFriendList = new Dictionary<string, M2C_DB_CHECKFRIEND_DATA>();

        /// <summary>
        /// Clears the list before reusing AddCheckFriendList, so only the given requests remain.
        /// </summary>
        public void LoadCheckFriendList(M2C_DB_CHECKFRIEND_DATA[] data)
        {
            m_CheckFriendList.Clear();
            AddCheckFriendList(data);
        }


        public void AddCheckFriendList(M2C_DB_CHECKFRIEND_DATA[] data)
        {

            // Remove returns false for a missing key instead of throwing, so remove-then-add works
            // as an upsert. A later element with the same InviteID replaces an earlier one.
            for (int i = 0; i < data.Length; ++i)
            {
                m_CheckFriendList.Remove(data[i].InviteID);
                m_CheckFriendList.Add(data[i].InviteID, data[i]);
            }

        }
        #endregion

        #endregion

        #region 主角数据
        public long m_lLoginID;
        /// <summary>
        /// The uniqID of the leader hero. GetLeader looks it up in m_Heros.
        /// </summary>
        public long m_lLeader;
        public long m_lExp;
        public long m_lExpLowerBoundary;
        public long m_lExpHigherBoundary;
        public long m_lgovernment;
        public byte m_cServant;
        /// <summary>
        /// Set by LoadSelfData. IsHeroFull and IsItemFull compare against these two values.
        /// </summary>
        public int m_nHeroLimit;
        public int m_nItemLimit;
        /// <summary>
        /// Added to the level-based friend cap in GetFriendLimit.
        /// </summary>
        public int m_nFriendLimitEx;
        public uint m_InviteNumber;
        public long m_WorldBossUpdateTime;
        public long m_GuildBossUpdateTime;
        public bool m_IsInvite;
        public long m_CostOnPoint;
        public byte m_cLevel = 1;
        public string m_pInviteId = string.Empty;
        public String m_pVerify = String.Empty;
        public string m_pMessage = String.Empty;
        /// <summary>
        /// LoadSelfData replaces this array with the one the server sends, so its length after
        /// loading follows the message rather than the 11 here.
        /// </summary>
        public int[] m_DailyActivity = new int[11];//每天活动的的次数

        /// <summary>
        /// The level's base cap from g_FriendLimit plus the extra allowance m_nFriendLimitEx sent
        /// by the server.
        /// </summary>
        public long GetFriendLimit()
        {
            return _EXPDATA_.g_FriendLimit.GetExp(m_cLevel) + m_nFriendLimitEx;
        }

        /// <summary>
        /// Rebuilds m_Friends from scratch. SortedList.Add throws ArgumentException if two entries
        /// share a pFriendID.
        /// </summary>
        public void LoadFriend(M2C_DB_FRIEND_DATA[] Friends)
        {
            m_Friends.Clear();
            for (int i = 0; i < Friends.Length; i++)
            {
                m_Friends.Add(Friends[i].pFriendID, Friends[i]);
            }
        }
        #endregion
        #region 数据加载

        /// <summary>
        /// Applies a full self-data message. The scalar fields are copied first, then each area
        /// loader runs. Most loaders clear their collection. LoadActivityLogData and
        /// LoadLimitPointData merge instead, so repeating this call keeps older entries in those
        /// two.
        /// </summary>
        public void LoadSelfData(M2C_SelfData data)
        {
            m_lLoginID = data.login_id;
            m_pName = data.pName;
            m_lPoints = data.lPoints;
            m_lFreePoints = data.lFreePoints;
            m_lTotalPoints = data.lTotalPoints;
            m_lTotalFreePoints = data.lTotalFreePoints;
            m_cType = data.cType;
            m_uFlag = data.uFlag;
            m_cServant = data.cServant;
            m_nHeroLimit = data.HeroLimit;
            m_nItemLimit = data.ItemLimit;
            m_nFriendLimitEx = data.FriendLimitEx;
            m_DailyActivity = data.DailyActivity;
            m_MomoHead = data.MomoHead;
            m_pMessage = data.pMessage;
            m_lgovernment = data.lgovernment;
            m_pInviteId = data.pInviteId;
            m_lFriendNumber = data.lFriendNumber;
            m_lLeader = data.lLeader;
            m_InviteNumber = data.InviteNumber;
            m_IsInvite = data.IsInvite;
            m_uBuyEnergyTimes = data.uBuyEnergyTimes;
            m_lBuyEnergyDate = data.lBuyEnergyTimesDate;
            m_WorldBoss = data.WorldBoss;
            m_CostOnPoint = data.lCostOnPoint;
            m_BirthDate = data.lBirth_Date;
            m_PVP = data.PVPData;

            // LoadResources runs SetLevel, so the level and its experience thresholds are in place
            // before the following loaders run.
            LoadResources(data.ResourcesData);
            LoadMapData(data.Map, data.MapN, data.MapH);
            LoadFriend(data.FriendList);
            LoadCheckFriendList(data.CheckCFriendList);
            LoadActivityLogData(data.ActivityLogData);

            LoadHeroBook(data.HeroBook);
            LoadMail(data.MailData);
            LoadExploreMaps(data.ExploreMaps);
            LoadLimitPointData(data.LimitDataList);
        }

        /// <summary>
        /// Sets the level before experience so the cached thresholds match the level. Energy
        /// arrives as elapsed seconds and is turned back into a timestamp below.
        /// </summary>
        public void LoadResources(M2C_Resources resources)
        {

            SetLevel(resources.level);
            m_lExp = resources.exp;
            m_lMoney = resources.money;
            m_lReputation = resources.reputation;
            m_lPVP_Point = resources.pvp_point;
            m_lPVE_Point = resources.pve_point;
            m_ExtraEnergy = resources.extraenergy;

            // The energy field carries elapsed seconds, not points. Example: energy 3000 at now =
            // 5000 stores 2000, which GetResource reads as 3000 * 12 / 3600 = 10 points.
            m_fEnergy = (Time.realtimeSinceStartup - resources.energy);


        }

        /// <summary>
        /// Builds a snapshot whose energy field is the elapsed seconds since the timestamp. Passing
        /// it back through LoadResources at the same moment restores the same m_fEnergy.
        /// </summary>
        public M2C_Resources GetResources()
        {
            return new M2C_Resources
            {
                level = m_cLevel,
                exp = m_lExp,
                money = m_lMoney,
                reputation = m_lReputation,
                pvp_point = m_lPVP_Point,
                pve_point = m_lPVE_Point,
                energy = Time.realtimeSinceStartup - m_fEnergy,
            };

        }

        /// <summary>
        /// Replaces all four point counters with the server's values. Unlike AddPoints, the totals
        /// are set directly rather than increased.
        /// </summary>
        public void LoadPoints(M2C_UpdatePoint protocol)
        {
            SetPoints(protocol.lPoint);
            SetTotalPoints(protocol.lTotalPoint);
            SetFreePoints(protocol.lFreePoint);
            SetTotalFreePoints(protocol.lTotalFreePoint);
        }

        /// <summary>
        /// Keeps the first map for each ExploreID and skips later duplicates, so a repeated id does
        /// not throw.
        /// </summary>
        public void LoadExploreMaps(DB_EXPLOREMAP_DATA[] Maps)
        {
            m_ExploreMaps.Clear();
            for (int i = 0; i < Maps.Length; i++)
            {
                if (!m_ExploreMaps.ContainsKey(Maps[i].ExploreID))
                {
                    m_ExploreMaps.Add(Maps[i].ExploreID, Maps[i]);
                }
            }
        }

        /// <summary>
        /// Rebuilds the three group maps with the same rules. A point id missing from the point
        /// table is skipped, and so is one whose group has no vestige entry or a vestige uGroup of
        /// zero. Within each array, the first id seen for a group wins.
        /// </summary>
        public void LoadMapData(uint[] map, uint[] mapN, uint[] mapH)
        {
            m_Map.Clear();
            foreach (uint id in map)
            {
                _POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(id);
                if (null == data)
                    continue;

                _VESTIGESDATA_ cData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.uGroup);
                if (null == cData || cData.uGroup <= 0)
                    continue;

                // The group key depends on the point id's range. For example, point 10205 uses its
                // own uGroup, point 1203 uses its vestige's uGroup, and point 55 goes under 101.
                uint groupId = 0;
                if (data.id >= 10001)
                {
                    groupId = data.uGroup;
                }
                else if (data.id >= 1001)
                {
                    groupId = cData.uGroup;
                }
                else
                {
                    groupId = 101;
                }

                // Later ids for a group already present are ignored, so the order of the input
                // array decides which point id is stored.
                if (false == m_Map.ContainsKey(groupId))
                {
                    m_Map.Add(groupId, id);
                }

            }

            // Same steps for the second array, filling m_MapN.
            m_MapN.Clear();
            foreach (uint id in mapN)
            {
                _POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(id);
                if (null == data)
                    continue;

                _VESTIGESDATA_ cData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.uGroup);
                if (null == cData || cData.uGroup <= 0)
                    continue;
                uint groupId = 0;
                if (data.id >= 10001)
                {
                    groupId = data.uGroup;
                }
                else if (data.id >= 1001)
                {
                    groupId = cData.uGroup;
                }
                else
                {
                    groupId = 101;
                }

                if (false == m_MapN.ContainsKey(groupId))
                {
                    m_MapN.Add(groupId, id);
                }

            }

            // Same steps for the third array, filling m_MapH.
            m_MapH.Clear();
            foreach (uint id in mapH)
            {
                _POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(id);
                if (null == data)
                    continue;

                _VESTIGESDATA_ cData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.uGroup);
                if (null == cData || cData.uGroup <= 0)
                    continue;

                uint groupId = 0;
                if (data.id >= 10001)
                {
                    groupId = data.uGroup;
                }
                else if (data.id >= 1001)
                {
                    groupId = cData.uGroup;
                }
                else
                {
                    groupId = 101;
                }

                if (false == m_MapH.ContainsKey(groupId))
                {
                    m_MapH.Add(groupId, id);
                }

            }


        }

        /// <summary>
        /// Looks up the cost cap for the current level in g_CostLimit and casts it to uint.
        /// </summary>
        public uint CostLimit()
        {
            return (uint)_EXPDATA_.g_CostLimit.GetExp(m_cLevel);
        }
        #endregion


        /// <summary>
        /// Rebuilds the list. SortedList.Add throws on a duplicate id.
        /// </summary>
        public void LoadGovernment(M2C_DB_GOVERNMENT_DATA[] GovernmentData)
        {
            m_GovernmentList.Clear();
            for (int i = 0; i < GovernmentData.Length; i++)
            {

                m_GovernmentList.Add(GovernmentData[i].id, GovernmentData[i]);
            }
        }

        /// <summary>
        /// Replaces the list, keeping the server's order, which the activity getters scan.
        /// </summary>
        public void LoadActivity(DB_ACTIVITY_DATA[] activities)
        {
            m_Activities.Clear();
            m_Activities.AddRange(activities);
        }

        /// <summary>
        /// Rebuilds the records keyed by point. A duplicate point value throws from SortedList.Add.
        /// </summary>
        public void LoadPointRecords(DB_POINT_RECORD[] point_records)
        {
            m_PointRecords.Clear();
            foreach (var point_record in point_records)
            {
                m_PointRecords.Add(point_record.point, point_record);
            }
        }

        /// <summary>
        /// Leaves an existing entry for the same pFriendID untouched. RequestMate is the path that
        /// replaces entries.
        /// </summary>
        public void AddFriend(M2C_DB_FRIEND_DATA FriendData)
        {
            if (!m_Friends.ContainsKey(FriendData.pFriendID))
            {
                m_Friends.Add(FriendData.pFriendID, FriendData);
            }
        }

        /// <summary>
        /// Replaces m_Awards with the given rows keyed by uAwardID. A duplicate id throws.
        /// </summary>
        public void GetAward(M2C_DB_AWARD_DATA[] data)
        {
            m_Awards.Clear();
            for (int i = 0; i < data.Length; ++i)
            {
                m_Awards.Add(data[i].uAwardID, data[i]);
            }
        }


        /// <summary>
        /// Keyed by nActivityID * 65535 + nBattleID, cast to uint. It is not cleared on load, so
        /// entries build up across calls.
        /// </summary>
        public SortedDictionary<uint, M2C_ACTIVITYLOG_DATA> m_ActivityLogList = new SortedDictionary<uint, M2C_ACTIVITYLOG_DATA>();
        public void LoadActivityLogData(M2C_ACTIVITYLOG_DATA[] dbData)
        {
            M2C_ACTIVITYLOG_DATA data = null;
            int key = 0;
            foreach (M2C_ACTIVITYLOG_DATA Data in dbData)
            {
                // Example: activity 2 and battle 7 give 2 * 65535 + 7 = 131077.
                key = Data.nActivityID * 65535 + Data.nBattleID;
                if (!m_ActivityLogList.TryGetValue((uint)key, out data))
                {
                    m_ActivityLogList.Add((uint)key, Data);
                }
                else
                {
                    // For a key already present, the stored object is kept and only its cScore is
                    // raised to the higher of the two.
                    if (Data.cScore > data.cScore)
                    {
                        data.cScore = Data.cScore;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the activity award list with the given rows, in order.
        /// </summary>
        public void GetActivityAward(DB_ACTIVITYAWARD_DATA[] data)
        {
            m_ActivityAwardList.Clear();
            for (int i = 0; i < data.Length; ++i)
            {
                m_ActivityAwardList.Add(data[i]);
            }
        }

        /// <summary>
        /// Rebuilds both stranger collections from at most the first five mates in the message.
        /// Each mate is turned into a friend record with empty user id and name, with the mate's
        /// InviteID as pFriendID.
        /// </summary>
        public void SetStanger(M2C_RequestMate Protocol)
        {
            int nCount = Protocol.Mates.Length > 5 ? 5 : Protocol.Mates.Length;
            m_Stranger.Clear();
            m_StrangerHeros.Clear();
            for (int i = 0; i < nCount; ++i)
            {
                M2C_DB_FRIEND_DATA data = new M2C_DB_FRIEND_DATA
                {
                    pUserID = String.Empty,
                    pUserName = String.Empty,
                    Type = Protocol.Mates[i].Type,
                    pFriendName = Protocol.Mates[i].Name,
                    pFriendID = Protocol.Mates[i].InviteID,
                    cLevel = Protocol.Mates[i].Level,
                    Leader = Protocol.Mates[i].Leader,
                    lLoginTime = Protocol.Mates[i].LoginTime,
                };
                // Dictionary.Add throws if two mates share a leader uniqID or an InviteID.
                m_StrangerHeros.Add(data.Leader.uniqID, data.Leader);
                m_Stranger.Add(data.pFriendID, data);
            }
        }

        /// <summary>
        /// True as soon as any item of the GUILDBOSS type has Num of at least 1.
        /// </summary>
        public bool HaveGuildBossItem()
        {
            foreach (var Data in m_Items.Values)
            {
                if (Data.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.GUILDBOSS && 1 <= Data.Num)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the string-table text for the saved "FriendOrder" choice. The preference is read
        /// again for each comparison, with GET as the default.
        /// </summary>
        public string SetMateOrderLabel()
        {
            string Label = string.Empty;

            if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.GET)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.RANK)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.LV)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.HP)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.ATK)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.RESUME)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.TYPE)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.COST)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.SKILL)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(487).pString;
            }

            // Orders with no branch above, such as ELEMENT or any unknown value, leave Label empty
            // and fall back to string 497. So does an entry whose text is empty.
            if (Label != string.Empty)
            {
                return Label;
            }
            else
            {
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(497).pString;
            }
        }

        /// <summary>
        /// Builds the mate list: friends whose IsColding check against server time fails, then all
        /// strangers. The list is sorted by the saved "FriendOrder" choice, and its direction comes
        /// from a per-order key such as "FriendOrderLV".
        /// </summary>
        public List<M2C_DB_FRIEND_DATA> GetMate()
        {
            List<M2C_DB_FRIEND_DATA> FriendList = new List<M2C_DB_FRIEND_DATA>();

            foreach (var Data in m_Friends.Values)
            {
                if (!Data.IsColding(GData.ServerTime)) // 不在冷却时间内
                {
                    FriendList.Add(Data);
                }
            }

            #region 陌生仲间列表
            foreach (var Data in m_Stranger.Values)
            {
                FriendList.Add(Data);
            }
            #endregion

            // A per-order value of 0, the default, sorts descending for most orders. TYPE and
            // ELEMENT sort ascending on 0. An order value outside the enum leaves the list in
            // collection order.
            OrderType nOrderType = (OrderType)PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET);
            int nShow = 0;
            switch (nOrderType)
            {
                case OrderType.GET:
                    nShow = PlayerPrefs.GetInt("FriendOrderGet", 0);
                    if (nShow == 0)
                    {
                        // Newest login first. For example, friends with login times 300, 100 and
                        // 200 come out as 300, 200, 100.
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.lLoginTime.CompareTo(x.lLoginTime); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.lLoginTime.CompareTo(y.lLoginTime); });
                    }
                    break;
                case OrderType.RANK:
                    nShow = PlayerPrefs.GetInt("FriendOrderRank", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.rank.CompareTo(x.Leader.rank); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.rank.CompareTo(y.Leader.rank); });
                    }
                    break;
                case OrderType.LV:
                    nShow = PlayerPrefs.GetInt("FriendOrderLV", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.level.CompareTo(x.Leader.level); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.level.CompareTo(y.Leader.level); });
                    }
                    break;
                case OrderType.HP:
                    nShow = PlayerPrefs.GetInt("FriendOrderHP", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Attr.nMaxHP.CompareTo(x.Leader.Attr.nMaxHP); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Attr.nMaxHP.CompareTo(y.Leader.Attr.nMaxHP); });
                    }
                    break;
                case OrderType.ATK:
                    nShow = PlayerPrefs.GetInt("FriendOrderATK", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Attr.nATK.CompareTo(x.Leader.Attr.nATK); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Attr.nATK.CompareTo(y.Leader.Attr.nATK); });
                    }
                    break;
                case OrderType.RESUME:
                    nShow = PlayerPrefs.GetInt("FriendOrderResume", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Attr.nResume.CompareTo(x.Leader.Attr.nResume); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Attr.nResume.CompareTo(y.Leader.Attr.nResume); });
                    }
                    break;
                case OrderType.TYPE:
                    nShow = PlayerPrefs.GetInt("FriendOrderType", 0);
                    if (nShow == 0)
                    {
                        // TYPE and ELEMENT reverse the usual rule: 0 sorts ascending and any other
                        // value sorts descending.
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.type.CompareTo(y.Leader.type); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.type.CompareTo(x.Leader.type); });
                    }
                    break;
                case OrderType.ELEMENT:
                    nShow = PlayerPrefs.GetInt("FriendOrderElement", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.element.CompareTo(y.Leader.element); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.element.CompareTo(x.Leader.element); });
                    }
                    break;
                case OrderType.COST:
                    nShow = PlayerPrefs.GetInt("FriendOrderCost", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Cost.CompareTo(x.Leader.Cost); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Cost.CompareTo(y.Leader.Cost); });
                    }
                    break;
                case OrderType.SKILL:
                    nShow = PlayerPrefs.GetInt("FriendOrderSkill", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.skill.CompareTo(x.Leader.skill); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.skill.CompareTo(y.Leader.skill); });
                    }
                    break;
            }

            return FriendList;
        }
        /// <summary>
        /// Inserts or replaces each friend sent, then removes the deleted ids. Because removal runs
        /// second, an id in both lists ends up removed.
        /// </summary>
        public void RequestMate(M2C_RequestMate Protocol)
        {
            foreach (var Data in Protocol.Friends)
            {
                if (m_Friends.ContainsKey(Data.pFriendID))
                {
                    m_Friends.Remove(Data.pFriendID);
                }
                m_Friends.Add(Data.pFriendID, Data);
            }
            foreach (var Data in Protocol.DelFriends)
            {
                if (m_Friends.ContainsKey(Data))
                {
                    m_Friends.Remove(Data);
                }
            }
        }

        /// <summary>
        /// Rebuilds the hero book keyed by hero. A duplicate hero id throws from SortedList.Add.
        /// </summary>
        public void LoadHeroBook(DB_HEROBOOK_DATA[] data)
        {
            m_HeroBookList.Clear();
            for (int i = 0; i < data.Length; i++)
            {
                m_HeroBookList.Add(data[i].hero, data[i]);
            }
        }

        /// <summary>
        /// Only groups 10001 and above count, and each group is listed once. The values of `m_Map`
        /// are point ids, and they are looked up here as point ids.
        /// </summary>
        public List<_VESTIGESDATA_> GetStoryIsland()
        {
            List<_VESTIGESDATA_> BookList = new List<_VESTIGESDATA_>();
            // Remembers the groups already added, so an island reached through several point ids
            // is listed once.
            List<uint> GroupID = new List<uint>();
            foreach (var Book in m_Map)
            {
                _POINTDATA_ data = _GAMEDATA_<uint, _POINTDATA_>.GetData(Book.Value);
                if (data != null)
                {
                    _VESTIGESDATA_ Island = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(data.uGroup);
                    // Only the island's group number is checked here; IsGetBook is not consulted.
                    if (Island != null && Island.uGroup >= 10001 && !GroupID.Contains(Island.uGroup))
                    {
                        BookList.Add(Island);
                        GroupID.Add(Island.uGroup);
                    }
                }
            }
            return BookList;
        }

        /// <summary>
        /// Scans group ids from 10001 upward in steps of 100 and lists each island whose IsGetBook
        /// check passes. When an id has no entry, the scan jumps to the next thousand plus 1001 and
        /// continues from there.
        /// </summary>
        public List<_VESTIGESDATA_> GetIsland()
        {
            List<_VESTIGESDATA_> BookList = new List<_VESTIGESDATA_>();
            _VESTIGESDATA_ Island = null;
            for (uint i = 10001; i <= _VESTIGESDATA_.MaxGroup; i += 100)
            {
                Island = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(i);
                if (Island == null)
                {
                    // Example: 10301 missing gives (10301 / 1000) * 1000 + 1001 = 11001. The
                    // loop's step then goes on to 11101.
                    i = (i / 1000) * 1000 + 1001;
                    Island = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(i);
                }
                if (Island != null && IsGetBook(i))
                {
                    BookList.Add(Island);
                }
            }
            return BookList;
        }

        /// <summary>
        /// Uses the same scan as GetIsland, but stops at the first island whose uOpenHero lists
        /// HeroId. It returns that island when unlocked, followed by the unlocked islands with
        /// consecutive ids after it.
        /// </summary>
        public List<_VESTIGESDATA_> GetHeroIsland(uint HeroId)
        {
            List<_VESTIGESDATA_> BookList = new List<_VESTIGESDATA_>();
            _VESTIGESDATA_ Island = null;
            for (uint i = 10001; i <= _VESTIGESDATA_.MaxGroup; i += 100)
            {
                Island = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(i);
                if (Island == null)
                {
                    i = (i / 1000) * 1000 + 1001;
                    Island = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(i);
                }
                if (Island != null)
                {
                    if (Array.Exists(Island.uOpenHero, (x => x == HeroId)))
                    {
                        if (IsGetBook(i))
                            BookList.Add(Island);
                        // The walk stops at the first id that is missing or locked. Example: with
                        // a match at 10101, 10102 unlocked and 10103 locked, the result is 10101
                        // (if unlocked) and 10102.
                        for (uint j = (i + 1); j <= _VESTIGESDATA_.MaxGroup; j++)
                        {
                            Island = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(j);
                            if (Island != null && IsGetBook(j))
                            {
                                BookList.Add(Island);
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Returns after the first matching island, so later islands that list the
                        // same hero are not examined.
                        return BookList;
                    }
                }
            }
            return BookList;
        }

        /// <summary>
        /// True when any island returned by GetDegressDataList for this id passes IsGetBook. An
        /// empty list gives false.
        /// </summary>
        private bool IsGetIsland(uint IslandID)
        {
            List<_VESTIGESDATA_> Islands = _VESTIGESDATA_.GetDegressDataList(IslandID);
            if (Islands.Count > 0)
            {
                foreach (var Data in Islands)
                {
                    if (IsGetBook(Data.id))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether a vestige book is unlocked. The book must exist and the player's level
        /// must reach uOpenLevel. Each listed hero must be owned in the hero book at the required
        /// level and feeling where those arrays have an entry. Then the point whose id is BookID -
        /// 1 is checked.
        /// </summary>
        public bool IsGetBook(uint BookID)
        {
            _VESTIGESDATA_ Book = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(BookID);
            if (Book == null)
            {
                return false;
            }
            else if (m_cLevel < Book.uOpenLevel)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < Book.uOpenHero.Length; i++)
                {
                    DB_HEROBOOK_DATA data = null;
                    // A required hero that has never been obtained blocks the book.
                    if (!m_HeroBookList.TryGetValue(Book.uOpenHero[i], out data))
                    {
                        return false;
                    }
                    if (data != null)
                    {
                        // The level and feeling thresholds apply only where their arrays are long
                        // enough for index i. A shorter array means no threshold for that hero.
                        if (Book.uOpenHeroLevel.Length > i && Book.uOpenHeroLevel[i] > data.level)
                        {
                            return false;
                        }
                        if (Book.uOpenHeroFeel.Length > i && Book.uOpenHeroFeel[i] > data.feeling)
                        {
                            return false;
                        }
                        // Example: book 10102 checks point 10101. If no such point exists the book
                        // counts as unlocked. Otherwise it needs a clear record for that point
                        // with count above 0.
                        _POINTDATA_ Data = _GAMEDATA_<uint, _POINTDATA_>.GetData(BookID - 1);
                        if (Data == null)
                        {
                            return true;
                        }
                        else
                        {
                            DB_POINT_RECORD record = null;
                            if (m_PointRecords.TryGetValue(Data.id, out record))
                            {
                                if (record.count > 0)
                                {
                                    return true;
                                }
                                return false;

                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                // Reached when uOpenHero is empty, so only the level requirement applies.
                return true;
            }
        }
        #region 检查所有英雄的突破 是否满足突破条件
        /// <summary>
        /// Checks one hero's level requirement for a book using the supplied Oldlevel instead of
        /// the stored hero data. It returns false when the book is missing or does not list HeroId,
        /// and true when no level requirement exists at that hero's index.
        /// </summary>
        public bool ChackOldHeroHavePointByLv(uint BookID, byte Oldlevel, uint HeroId)//是否满足是否满足英雄的等级 Oldlevel为操作英雄的的等级
        {
            _VESTIGESDATA_ Book = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(BookID);
            if (Book == null)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < Book.uOpenHero.Length; i++)
                {
                    if (Book.uOpenHero[i] != HeroId)
                        continue;
                    if (Book.uOpenHeroLevel.Length < i + 1)
                    {
                        return true;
                    }
                    if (Book.uOpenHeroLevel[i] > Oldlevel)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }

        }


        //检查所有英雄的突破 是否满足突破条件
        public bool ChackOldHeroHavePointByFreeing(uint BookID, int feeling, uint HeroId)//是否满足英雄的天命 feeling为操作英雄的天命
        {
            // Same steps as the level check above, but against uOpenHeroFeel and the supplied
            // feeling value.
            _VESTIGESDATA_ Book = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(BookID);
            if (Book == null)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < Book.uOpenHero.Length; i++)
                {
                    if (Book.uOpenHero[i] != HeroId)
                        continue;
                    if (Book.uOpenHeroFeel.Length < i + 1)
                    {
                        return true;
                    }
                    if (Book.uOpenHeroFeel[i] > (uint)feeling)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Clears the mail list first and then reuses AddMail, so only the given mails remain.
        /// </summary>
        public void LoadMail(M2C_DB_MAIL_DATA[] Mails)
        {
            m_Mails.Clear();
            AddMail(Mails);
        }

        /// <summary>
        /// Removing the id first makes this an insert-or-replace per UniqID, with no exception on
        /// an existing id.
        /// </summary>
        public void AddMail(M2C_DB_MAIL_DATA[] Mails)
        {
            foreach (var Mail in Mails)
            {
                m_Mails.Remove(Mail.UniqID);
                m_Mails.Add(Mail.UniqID, Mail);
            }
        }

        /// <summary>
        /// Returns a new list, newest SendTime first. Changing it does not change m_Mails.
        /// </summary>
        public List<M2C_DB_MAIL_DATA> GetMail()
        {
            List<M2C_DB_MAIL_DATA> rlt = m_Mails.Values.ToList();
            rlt.Sort(delegate(M2C_DB_MAIL_DATA x, M2C_DB_MAIL_DATA y) { return y.SendTime.CompareTo(x.SendTime); });
            return rlt;
        }

        /// <summary>
        /// Collects the government entries whose pUrl equals "DRAW" exactly, in ascending id order.
        /// </summary>
        public List<M2C_DB_GOVERNMENT_DATA> GetDrawMsg()
        {
            List<M2C_DB_GOVERNMENT_DATA> rlt = new List<M2C_DB_GOVERNMENT_DATA>();

            foreach (M2C_DB_GOVERNMENT_DATA data in m_GovernmentList.Values)
            {
                if (data.pUrl == "DRAW")
                    rlt.Add(data);
            }
            return rlt;
        }

        /// <summary>
        /// Same as GetDrawMsg, matching pUrl "ACTIVE".
        /// </summary>
        public List<M2C_DB_GOVERNMENT_DATA> GetActivityDrawMsg()
        {
            List<M2C_DB_GOVERNMENT_DATA> rlt = new List<M2C_DB_GOVERNMENT_DATA>();

            foreach (M2C_DB_GOVERNMENT_DATA data in m_GovernmentList.Values)
            {
                if (data.pUrl == "ACTIVE")
                {
                    rlt.Add(data);
                }
            }
            return rlt;
        }

        /// <summary>
        /// True only when a government entry with id 3 exists and its uPic equals
        /// GOVERNMENTTYPE.PROMOTION.
        /// </summary>
        public bool FBShareIsOpen()
        {
            M2C_DB_GOVERNMENT_DATA Data = null;
            if (m_GovernmentList.TryGetValue(3, out Data))
            {
                if (Data.uPic == (byte)GOVERNMENTTYPE.PROMOTION)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns null when the leader id is not among the owned heroes.
        /// </summary>
        public DB_HERO_DATA GetLeader()
        {
            if (m_Heros.ContainsKey(m_lLeader))
            {
                return m_Heros[m_lLeader];
            }
            return null;
        }

        /// <summary>
        /// Increments the counter for one award type and returns it. A new type starts at 1. When
        /// IsEveryDay is set and the last update was on an earlier date, the count restarts at 1
        /// instead of adding. The record is then stamped with the server time.
        /// </summary>
        public DB_AWARD_RECORD IncAwardCount(byte AwardType, bool IsEveryDay)
        {
            DB_AWARD_RECORD record = null;
            if (!m_AwardRecords.TryGetValue(AwardType, out record))
            {
                record = new DB_AWARD_RECORD();
                record.AwardType = AwardType;
                record.Count = 1;
                m_AwardRecords.Add(AwardType, record);
            }
            else
            {
                // Example: a daily counter at 4 last updated yesterday becomes 1. A non-daily
                // counter at 4 becomes 5.
                if (new DateTime(record.UpdateTime).Date != DateTime.Today && IsEveryDay)
                {
                    record.Count = 1;
                }
                else
                {
                    record.Count++;
                }
            }
            record.UpdateTime = GData.ServerTime.Ticks;
            return record;
        }

        /// <summary>
        /// Returns the count only if the record was updated today, otherwise 0. So every award read
        /// through this method counts today's progress, whether or not IsEveryDay was set when it
        /// was counted.
        /// </summary>
        public int GetAwardCount(byte AwardType)
        {
            DB_AWARD_RECORD record = null;
            if (!m_AwardRecords.TryGetValue(AwardType, out record))
            {
                return 0;
            }
            else
            {
                if (new DateTime(record.UpdateTime).Date != DateTime.Today)
                {
                    return 0;
                }
                else
                {
                    return record.Count;
                }
            }
        }

        /// <summary>
        /// Rebuilds m_GetAwards from the award table, walking indexes from 0 until GetByIndex
        /// returns null. It reads m_Awards and m_AwardRecords, so it should run after those are
        /// refreshed.
        /// </summary>
        public void CalAward()
        {
            m_GetAwards.Clear();
            int nIndex = 0;
            while (true)
            {
                _AWARDDATA_ data = _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(nIndex);
                if (data == null)
                {
                    break;
                }
                if (data.FinType == _AWARDDATA_.AwardFinType.CLEARPIECE)
                {
                    int nCount = GetAwardCount((byte)_AWARDDATA_.AwardFinType.CLEARPIECE);
                    // 所有id 碎片通关
                    if (data.Finval == nCount)
                    {
                        // Reached only when today's CLEARPIECE count equals Finval exactly. The
                        // award is then added if it was never claimed or was last claimed on
                        // another day.
                        if (m_Awards.ContainsKey(data.id))
                        {
                            if (m_Awards[data.id].lFinishTime.Date != DateTime.Today.Date)
                            {
                                m_GetAwards.Add(data);
                            }
                        }
                        if (!m_Awards.ContainsKey(data.id))
                        {
                            m_GetAwards.Add(data);
                        }
                    }
                }
                else
                {
                    if (data.Type == _AWARDDATA_.AwardType.DAY)
                    {
                        // A DAY award appears when it has no prerequisite or the prerequisite was
                        // claimed today, and when it has not itself been claimed today.
                        if (data.Before == 0 || (m_Awards.ContainsKey(data.Before) && m_Awards[data.Before].lFinishTime.Date == DateTime.Today.Date))
                        {
                            if (!m_Awards.ContainsKey(data.id) || (m_Awards.ContainsKey(data.id) && m_Awards[data.id].lFinishTime.Date != DateTime.Today.Date))
                            {
                                m_GetAwards.Add(data);
                            }
                        }
                    }
                    else if (data.Type == _AWARDDATA_.AwardType.SET)
                    {
                        // A SET award appears once, until it is claimed, and only after its
                        // prerequisite has been claimed on any day.
                        if (!m_Awards.ContainsKey(data.id))
                        {
                            if (data.Before == 0 || m_Awards.ContainsKey(data.Before))
                            {
                                m_GetAwards.Add(data);
                            }
                        }
                    }
                }
                ++nIndex;
            }
        }

        /// <summary>
        /// Returns the ids of every table award that IsGetAward passes in fast mode, which skips
        /// the prerequisite checks.
        /// </summary>
        public List<uint> FastGetAward()
        {
            List<uint> ReturnData = new List<uint>();
            int nIndex = 0;
            while (true)
            {
                _AWARDDATA_ data = _GAMEDATA_<uint, _AWARDDATA_>.GetByIndex(nIndex);
                if (data == null)
                {
                    break;
                }

                if (IsGetAward(data.id, true))
                {
                    ReturnData.Add(data.id);
                }
                ++nIndex;
            }

            return ReturnData;
        }

        /// <summary>
        /// Returns the UniqID of every pending activity award, in list order.
        /// </summary>
        public List<uint> FastGetActivityAward()
        {
            List<uint> ReturnData = new List<uint>();

            foreach (var Data in m_ActivityAwardList)
            {
                ReturnData.Add(Data.UniqID);
            }
            return ReturnData;
        }


        #region 取得成就奖励
        /// <summary>
        /// Counts the pending activity awards plus the visible achievement awards that IsGetAward
        /// says can be claimed now.
        /// </summary>
        public int GetAllAwardCount()
        {
            int nCount = m_ActivityAwardList.Count;

            foreach (var data in m_GetAwards)
            {
                if (IsGetAward(data.id, false))
                {
                    ++nCount;
                }
            }
            return nCount;
        }

        /// <summary>
        /// ACTIVITYCONTINUITY counts the pending activity awards. Any other type counts the
        /// claimable entries of that type in m_GetAwards.
        /// </summary>
        public int GetAwardCountByFinType(byte FinType)
        {
            if (FinType == (byte)_AWARDDATA_.AwardFinType.ACTIVITYCONTINUITY)
            {
                return m_ActivityAwardList.Count;
            }
            else
            {
                return m_GetAwards.FindAll(x => (int)x.FinType == FinType && IsGetAward(x.id, false)).Count;
            }
        }

        /// <summary>
        /// Returns every visible award of the type, claimable or not.
        /// </summary>
        public List<_AWARDDATA_> GetShowAwardByFinType(byte FinType)
        {
            return m_GetAwards.FindAll(x => (int)x.FinType == FinType);
        }

        /// <summary>
        /// Decides whether one award can be claimed now. Awards missing from the table fail. A SET
        /// award claimed before fails, and so does any award already claimed on the server's
        /// current date. Outside fast mode, the prerequisite must be claimed. The rest depends on
        /// FinType, and most cases compare one of today's counters with Finval.
        /// </summary>
        public bool IsGetAward(uint AwardID, bool IsFast)
        {
            _AWARDDATA_ data = _GAMEDATA_<uint, _AWARDDATA_>.GetData(AwardID);
            if (data == null)
            {
                return false;
            }
            if (data.Type == _AWARDDATA_.AwardType.SET && m_Awards.ContainsKey(AwardID))
            {
                return false;
            }
            if (m_Awards.ContainsKey(AwardID))
            {
                if (m_Awards[AwardID].lFinishTime.Date == GData.ServerTime.Date)
                {
                    return false;
                }
            }
            // Outside fast mode this guarantees that data.Before is a key of m_Awards, which the
            // DAY branches below rely on when they index it.
            if (!IsFast && data.Before != 0 && !m_Awards.ContainsKey(data.Before)) //前置奖励条件
            {
                return false;
            }
            int nCount = 0;
            switch (data.FinType)
            {
                case _AWARDDATA_.AwardFinType.LOGIN:
                    if (GetAwardCount((byte)_AWARDDATA_.AwardFinType.LOGIN) >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.SENDENERGYONEDAY:
                    // This counter is read directly rather than through GetAwardCount, so its date
                    // is not checked, and it must equal Finval exactly.
                    DB_AWARD_RECORD record = new DB_AWARD_RECORD();
                    if (m_AwardRecords.TryGetValue((byte)_AWARDDATA_.AwardFinType.SENDENERGYONEDAY, out record))
                    {
                        if (record.Count == data.Finval)
                        {
                            return true;
                        }
                    }
                    return false;
                // A positive Finval is a threshold on m_InviteNumber. Zero or less passes on the
                // m_IsInvite flag alone.
                case _AWARDDATA_.AwardFinType.INVITECOUNT:
                    if (data.Finval > 0)
                    {
                        if (m_InviteNumber >= data.Finval)
                            return true;
                        return false;
                    }
                    else
                    {
                        return m_IsInvite;
                    }
                case _AWARDDATA_.AwardFinType.POINT:
                    if (m_lTotalPoints >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                // The DAY and SET variants read different counter types from m_AwardRecords. Both
                // go through GetAwardCount, so only counters updated today count. The next four
                // cases follow the same pattern.
                case _AWARDDATA_.AwardFinType.CLEARPOINT:
                    if (data.Type == _AWARDDATA_.AwardType.DAY)
                    {
                        if (!IsFast && data.Before != 0)
                        {
                            // This indexer is safe here because the check above already required
                            // the prerequisite key in m_Awards when IsFast is false.
                            if (m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date)
                            {
                                return false;
                            }
                        }
                        nCount = GetAwardCount(4);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (data.Type == _AWARDDATA_.AwardType.SET)
                    {
                        nCount = GetAwardCount(3);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.HARDCLEARPOINT:
                    if (data.Type == _AWARDDATA_.AwardType.DAY)
                    {
                        if (!IsFast && data.Before != 0)
                        {
                            if (m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date)
                            {
                                return false;
                            }
                        }
                        nCount = GetAwardCount((byte)_AWARDDATA_.AwardFinType.HARDCLEARPOINT);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (data.Type == _AWARDDATA_.AwardType.SET)
                    {
                        nCount = GetAwardCount(5);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.HELPCOUNT:
                    if (data.Type == _AWARDDATA_.AwardType.DAY)
                    {
                        if (!IsFast && data.Before != 0)
                        {
                            if (m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date)
                            {
                                return false;
                            }
                        }
                        nCount = GetAwardCount(8);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (data.Type == _AWARDDATA_.AwardType.SET)
                    {
                        nCount = GetAwardCount((byte)_AWARDDATA_.AwardFinType.HELPCOUNT);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.HELPOTHERCOUNT:
                    if (data.Type == _AWARDDATA_.AwardType.DAY)
                    {
                        if (!IsFast && data.Before != 0)
                        {
                            if (m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date)
                            {
                                return false;
                            }
                        }
                        nCount = GetAwardCount(10);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (data.Type == _AWARDDATA_.AwardType.SET)
                    {
                        nCount = GetAwardCount(9);
                        if (nCount >= data.Finval)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                // Compares the player's current level with Finval.
                case _AWARDDATA_.AwardFinType.LV:
                    if (m_cLevel >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.COLLECT:
                    // Finval here is a book id, so the award follows IsGetBook.
                    return IsGetBook((uint)data.Finval);
                // Finval is a target point id. The point and its vestige must exist and be valid.
                // Then m_Map must hold, for the vestige's uGroup, a point id at least as large as
                // Finval.
                case _AWARDDATA_.AwardFinType.CARBONCLEAR:
                    if (data.Type == _AWARDDATA_.AwardType.DAY)
                    {
                        if (!IsFast && data.Before != 0)
                        {
                            if (m_Awards[data.Before].lFinishTime.Date != DateTime.Today.Date)
                            {
                                return false;
                            }
                        }
                        _POINTDATA_ Point = _GAMEDATA_<uint, _POINTDATA_>.GetData((uint)data.Finval);
                        if (Point == null)
                            return false;

                        if (Point != null && !Point.Valid)
                        {
                            return false;
                        }
                        _VESTIGESDATA_ Vestiges = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(Point.uGroup);
                        if (Vestiges != null && Vestiges.Valid)
                        {
                            // Example: target 1205 and m_Map holding 1207 for the group passes.
                            // Holding 1203 fails.
                            if (m_Map.ContainsKey(Vestiges.uGroup) && m_Map[Vestiges.uGroup] >= (uint)data.Finval)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else if (data.Type == _AWARDDATA_.AwardType.SET)
                    {
                        _POINTDATA_ Point = _GAMEDATA_<uint, _POINTDATA_>.GetData((uint)data.Finval);
                        if (Point == null)
                            return false;
                        if (Point != null && !Point.Valid)
                        {
                            return false;
                        }
                        _VESTIGESDATA_ Vestiges = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(Point.uGroup);
                        if (Vestiges != null && Vestiges.Valid)
                        {
                            if (m_Map.ContainsKey(Vestiges.uGroup) && m_Map[Vestiges.uGroup] >= (uint)data.Finval)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    return false;
                // Counts the friends held now, so removing friends can make the award unclaimable
                // again.
                case _AWARDDATA_.AwardFinType.FRIEND:
                    if (m_Friends.Count >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.LEVELCLEAR:
                    nCount = GetAwardCount(11);
                    if (nCount >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.EXPCLEAR:
                    nCount = GetAwardCount(12);
                    if (nCount >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                case _AWARDDATA_.AwardFinType.MONEYCLEAR:
                    nCount = GetAwardCount(13);
                    if (nCount >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                // Counts owned heroes whose rank equals Finterm as a byte, and passes when that
                // count reaches Finval.
                case _AWARDDATA_.AwardFinType.HEROLVCOUNT:
                    foreach (var data1 in m_Heros.Values)
                    {
                        if (data1.rank == (byte)data.Finterm)
                        {
                            nCount++;
                        }
                    }
                    if (nCount >= data.Finval)
                    {
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }
        #endregion

        /// <summary>
        /// Compares the hero count with the server-sent limit using a strict greater-than.
        /// </summary>
        public bool IsHeroFull()
        {
            return (m_Heros.Count > m_nHeroLimit);
        }

        /// <summary>
        /// Checks three limits in order and reports the first one reached through FullType. 1 means
        /// general item slots from GetItemStackNum. 2 means hero-fragment kinds against price entry
        /// 304. 3 means ICON kinds against the same entry.
        /// </summary>
        public bool IsItemFull(ref int FullType)
        {
            if (GetItemStackNum() >= m_nItemLimit)
            {
                FullType = 1;
                return true;
            }
            else if (GetFragmentStackNum(_ITEMDATA_.ITEMTYPE.FRAGMENT_HERO) >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(304).nParam[0])
            {
                FullType = 2;
                return true;
            }
            else if (GetFragmentStackNum(_ITEMDATA_.ITEMTYPE.ICON) >= _GAMEDATA_<uint, _PRICEDATA_>.GetData(304).nParam[0])
            {
                FullType = 3;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a copy of the pending requests sorted by UniqID, highest first.
        /// </summary>
        public List<M2C_DB_CHECKFRIEND_DATA> GetCheckFriendList()
        {
            List<M2C_DB_CHECKFRIEND_DATA> FriendList = m_CheckFriendList.Values.ToList();

            FriendList.Sort(delegate(M2C_DB_CHECKFRIEND_DATA x, M2C_DB_CHECKFRIEND_DATA y) { return y.UniqID.CompareTo(x.UniqID); });

            return FriendList;
        }

        /// <summary>
        /// Reads the same "FriendOrder" key as SetMateOrderLabel and uses the same string ids, so
        /// the two labels always agree.
        /// </summary>
        public string SetFriendOrderLabel()
        {
            string Label = string.Empty;

            if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.GET)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.RANK)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.LV)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.HP)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.ATK)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.RESUME)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.TYPE)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.COST)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
            }
            else if (PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET) == (int)OrderType.SKILL)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(487).pString;
            }

            if (Label != string.Empty)
            {
                return Label;
            }
            else
            {
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(497).pString;
            }
        }

        /// <summary>
        /// Sorts by the saved "FriendOrder" choice, with GET as the default.
        /// </summary>
        public List<M2C_DB_FRIEND_DATA> GetFriendList()
        {
            return GetFriendList((OrderType)(PlayerPrefs.GetInt("FriendOrder", (int)OrderType.GET)));
        }

        /// <summary>
        /// Copies and sorts the friends only. There is no cooldown filter and strangers are not
        /// added, unlike GetMate. Directions come from the same "FriendOrder..." keys that GetMate
        /// reads.
        /// </summary>
        public List<M2C_DB_FRIEND_DATA> GetFriendList(OrderType order)
        {
            List<M2C_DB_FRIEND_DATA> FriendList = m_Friends.Values.ToList();
            int nShow = 0;
            switch (order)
            {
                case OrderType.GET:
                    nShow = PlayerPrefs.GetInt("FriendOrderGet", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.lLoginTime.CompareTo(x.lLoginTime); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.lLoginTime.CompareTo(y.lLoginTime); });
                    }
                    break;
                case OrderType.RANK:
                    nShow = PlayerPrefs.GetInt("FriendOrderRank", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.rank.CompareTo(x.Leader.rank); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.rank.CompareTo(y.Leader.rank); });
                    }
                    break;
                case OrderType.LV:
                    nShow = PlayerPrefs.GetInt("FriendOrderLV", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.level.CompareTo(x.Leader.level); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.level.CompareTo(y.Leader.level); });
                    }
                    break;
                case OrderType.HP:
                    nShow = PlayerPrefs.GetInt("FriendOrderHP", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Attr.nMaxHP.CompareTo(x.Leader.Attr.nMaxHP); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Attr.nMaxHP.CompareTo(y.Leader.Attr.nMaxHP); });
                    }
                    break;
                case OrderType.ATK:
                    nShow = PlayerPrefs.GetInt("FriendOrderATK", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Attr.nATK.CompareTo(x.Leader.Attr.nATK); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Attr.nATK.CompareTo(y.Leader.Attr.nATK); });
                    }
                    break;
                case OrderType.RESUME:
                    nShow = PlayerPrefs.GetInt("FriendOrderResume", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Attr.nResume.CompareTo(x.Leader.Attr.nResume); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Attr.nResume.CompareTo(y.Leader.Attr.nResume); });
                    }
                    break;
                case OrderType.TYPE:
                    nShow = PlayerPrefs.GetInt("FriendOrderType", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.type.CompareTo(y.Leader.type); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.type.CompareTo(x.Leader.type); });
                    }
                    break;
                case OrderType.ELEMENT:
                    nShow = PlayerPrefs.GetInt("FriendOrderElement", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.element.CompareTo(y.Leader.element); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.element.CompareTo(x.Leader.element); });
                    }
                    break;
                case OrderType.COST:
                    nShow = PlayerPrefs.GetInt("FriendOrderCost", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.Cost.CompareTo(x.Leader.Cost); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.Cost.CompareTo(y.Leader.Cost); });
                    }
                    break;
                case OrderType.SKILL:
                    nShow = PlayerPrefs.GetInt("FriendOrderSkill", 0);
                    if (nShow == 0)
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return y.Leader.skill.CompareTo(x.Leader.skill); });
                    }
                    else
                    {
                        FriendList.Sort(delegate(M2C_DB_FRIEND_DATA x, M2C_DB_FRIEND_DATA y) { return x.Leader.skill.CompareTo(y.Leader.skill); });
                    }
                    break;
            }

            return FriendList;
        }

        /// <summary>
        /// Same mapping as the friend labels, but for the "HeroOrder" key.
        /// </summary>
        public string SetOrderLabel()
        {
            string Label = string.Empty;

            if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.GET)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.RANK)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.LV)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.HP)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.ATK)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.RESUME)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.TYPE)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.COST)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
            }
            else if (PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET) == (int)OrderType.SKILL)
            {
                Label = _GAMEDATA_<uint, _STRINGDATA_>.GetData(487).pString;
            }

            if (Label != string.Empty)
            {
                return Label;
            }
            else
            {
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(497).pString;
            }
        }

        /// <summary>
        /// Sorts by the saved "HeroOrder" choice and returns a new list.
        /// </summary>
        public List<DB_HERO_DATA> GetHeroList()
        {
            DB_HERO_DATA[] array = GetHeroList((OrderType)(PlayerPrefs.GetInt("HeroOrder", (int)OrderType.GET))).ToArray();
            return array.ToList();
        }

        /// <summary>
        /// Copies and sorts the owned heroes. The direction keys start with "HeroOrder". Unlike the
        /// friend lists, GET sorts by uniqID, ascending by default.
        /// </summary>
        public List<DB_HERO_DATA> GetHeroList(OrderType order)
        {
            List<DB_HERO_DATA> HeroList = m_Heros.Values.ToList();
            int nShow = 0;
            switch (order)
            {
                case OrderType.GET:
                    nShow = PlayerPrefs.GetInt("HeroOrderGet", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.uniqID.CompareTo(y.uniqID); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.uniqID.CompareTo(x.uniqID); });
                    }
                    break;
                case OrderType.RANK:
                    nShow = PlayerPrefs.GetInt("HeroOrderRank", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.rank.CompareTo(x.rank); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.rank.CompareTo(y.rank); });
                    }
                    break;
                case OrderType.LV:
                    nShow = PlayerPrefs.GetInt("HeroOrderLV", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.level.CompareTo(x.level); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.level.CompareTo(y.level); });
                    }
                    break;
                case OrderType.HP:
                    nShow = PlayerPrefs.GetInt("HeroOrderHP", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.Attr.nMaxHP.CompareTo(x.Attr.nMaxHP); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.Attr.nMaxHP.CompareTo(y.Attr.nMaxHP); });
                    }
                    break;
                case OrderType.ATK:
                    nShow = PlayerPrefs.GetInt("HeroOrderATK", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.Attr.nATK.CompareTo(x.Attr.nATK); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.Attr.nATK.CompareTo(y.Attr.nATK); });
                    }
                    break;
                case OrderType.RESUME:
                    nShow = PlayerPrefs.GetInt("HeroOrderResume", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.Attr.nResume.CompareTo(x.Attr.nResume); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.Attr.nResume.CompareTo(y.Attr.nResume); });
                    }
                    break;
                case OrderType.TYPE:
                    nShow = PlayerPrefs.GetInt("HeroOrderType", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.type.CompareTo(y.type); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.type.CompareTo(x.type); });
                    }
                    break;
                case OrderType.ELEMENT:
                    nShow = PlayerPrefs.GetInt("HeroOrderElement", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.element.CompareTo(y.element); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.element.CompareTo(x.element); });
                    }
                    break;
                case OrderType.COST:
                    nShow = PlayerPrefs.GetInt("HeroOrderCost", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.Cost.CompareTo(x.Cost); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.Cost.CompareTo(y.Cost); });
                    }
                    break;
                case OrderType.SKILL:
                    nShow = PlayerPrefs.GetInt("HeroOrderSkill", 0);
                    if (nShow == 0)
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return y.skill.CompareTo(x.skill); });
                    }
                    else
                    {
                        HeroList.Sort(delegate(DB_HERO_DATA x, DB_HERO_DATA y) { return x.skill.CompareTo(y.skill); });
                    }
                    break;
            }

            return HeroList;
        }

        /// <summary>
        /// Counts explore maps whose IsExploreEnd holds at the current server time.
        /// </summary>
        public int GetExploreEnd()
        {
            return m_ExploreMaps.Values.ToList().FindAll(x => x.IsExploreEnd(GData.ServerTime)).Count;
        }

        /// <summary>
        /// Returns the items of the given type that have a positive Num, in UniqID order.
        /// </summary>
        public List<DB_ITEM_DATA> GetFragmentList(_ITEMDATA_.ITEMTYPE Type)
        {
            List<DB_ITEM_DATA> ItemList = m_Items.Values.ToList();
            List<DB_ITEM_DATA> FragmentList = new List<DB_ITEM_DATA>();
            foreach (var Data in ItemList)
            {
                if (Data.ItemData.cType == (int)Type && Data.Num > 0)
                {
                    FragmentList.Add(Data);
                }
            }
            return FragmentList;
        }

        /// <summary>
        /// Builds the display list of ordinary items. Hero fragments and ICON items are left out.
        /// Each item is split into stacks of its table Stack size, and each stack is a new object
        /// carrying the same UniqID.
        /// </summary>
        public List<DB_ITEM_DATA> GetItemList()
        {
            List<DB_ITEM_DATA> ItemList = GetItemList((OrderType)(PlayerPrefs.GetInt("ItemOrder", (int)OrderType.GET)));
            List<DB_ITEM_DATA> EquipList = new List<DB_ITEM_DATA>();

            foreach (var Data in ItemList)
            {
                if (Data.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.FRAGMENT_HERO || Data.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.ICON)
                {
                    continue;
                }
                // Example: Num 25 with Stack 10 yields entries of 10, 10 and 5. Num 20 yields two
                // 10s and no empty entry.
                int Num = Data.Num;
                while (true)
                {
                    DB_ITEM_DATA Set = new DB_ITEM_DATA();
                    Set.UniqID = Data.UniqID;
                    Set.PlayerID = Data.PlayerID;
                    Set.ItemID = Data.ItemID;
                    Set.cFlag = Data.cFlag;
                    if (Num / (int)_ITEMDATA_.GetData(Data.ItemID).Stack >= 1)
                    {
                        Set.Num = (int)_ITEMDATA_.GetData(Data.ItemID).Stack;
                        EquipList.Add(Set);
                        Num -= (int)_ITEMDATA_.GetData(Data.ItemID).Stack;
                    }
                    else
                    {
                        if (Num == 0)
                        {
                            break;
                        }
                        Set.Num = Num;
                        EquipList.Add(Set);
                        break;
                    }
                }
            }
            return EquipList;
        }

        /// <summary>
        /// Keeps items with a positive Num. GET sorts by UniqID and TYPE by ItemID. Any other order
        /// keeps the SortedList order, which is already UniqID ascending.
        /// </summary>
        public List<DB_ITEM_DATA> GetItemList(OrderType order)
        {
            List<DB_ITEM_DATA> ItemList = m_Items.Values.ToList().FindAll(x => x.Num > 0);
            switch (order)
            {
                case OrderType.GET:
                    ItemList.Sort(delegate(DB_ITEM_DATA x, DB_ITEM_DATA y) { return x.UniqID.CompareTo(y.UniqID); });
                    break;
                case OrderType.TYPE:
                    ItemList.Sort(delegate(DB_ITEM_DATA x, DB_ITEM_DATA y) { return x.ItemID.CompareTo(y.ItemID); });
                    break;
            }
            return ItemList;
        }

        /// <summary>
        /// Counts item entries of the type, not their quantities.
        /// </summary>
        public uint GetFragmentStackNum(_ITEMDATA_.ITEMTYPE Type)
        {
            List<DB_ITEM_DATA> ItemList = m_Items.Values.ToList().FindAll(x => x.Num > 0);
            uint NUM = 0;
            foreach (var Data in ItemList)
            {
                if (Data.ItemData.cType != (int)Type)
                {
                    continue;
                }
                NUM++;
            }
            return NUM;
        }

        /// <summary>
        /// Counts stacks with the same splitting as GetItemList, so the number IsItemFull checks
        /// matches the entries that list shows. Example: Num 25 with Stack 10 counts 3.
        /// </summary>
        public uint GetItemStackNum()
        {
            List<DB_ITEM_DATA> ItemList = m_Items.Values.ToList().FindAll(x => x.Num > 0);
            uint NUM = 0;
            foreach (var Data in ItemList)
            {
                if (Data.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.FRAGMENT_HERO || Data.ItemData.cType == (int)_ITEMDATA_.ITEMTYPE.ICON)
                {
                    continue;
                }
                int Num = Data.Num;
                while (true)
                {
                    if (Num / (int)_ITEMDATA_.GetData(Data.ItemID).Stack >= 1)
                    {
                        Num -= (int)_ITEMDATA_.GetData(Data.ItemID).Stack;
                        NUM++;
                    }
                    else
                    {
                        if (Num == 0)
                        {
                            break;
                        }
                        NUM++;
                        break;
                    }
                }
            }
            return NUM;
        }

        /// <summary>
        /// Says whether a point can still be entered at the given difficulty. Vestige 4000 always
        /// fails. A point with no record passes. Otherwise the count for the matching difficulty
        /// must be 1 or less, and the vestige must have point data.
        /// </summary>
        public bool IsGetPoint(uint VestigesID, uint PointID, _POINTDATA_.Type NowType)
        {
            if (VestigesID == 4000)
                return false;

            DB_POINT_RECORD record = new DB_POINT_RECORD();
            if (!m_PointRecords.TryGetValue(PointID, out record))
            {
                return true;
            }
            else
            {
                // Each difficulty reads its own counter: NORMAL reads count, EXTRAEASY reads
                // normal_count and EXTRAHARD reads hard_count. Other types skip these checks.
                if (record.count > 1 && NowType == _POINTDATA_.Type.NORMAL)
                {
                    return false;
                }
                else if (record.normal_count > 1 && NowType == _POINTDATA_.Type.EXTRAEASY)
                {
                    return false;
                }
                else if (record.hard_count > 1 && NowType == _POINTDATA_.Type.EXTRAHARD)
                {
                    return false;
                }
                List<_POINTDATA_> PointList = _POINTDATA_.GetMapData(VestigesID);
                if (PointList.Count <= 0)
                {
                    return false;
                }
                return true;

            }
        }

        /// <summary>
        /// True when no point listed for the vestige has a larger id than PointID. An empty list
        /// gives false.
        /// </summary>
        public bool IsLastPoint(uint VestigesID, uint PointID)
        {
            List<_POINTDATA_> PointList = _POINTDATA_.GetMapData(VestigesID);
            if (PointList.Count <= 0)
            {
                return false;
            }
            else
            {
                foreach (var Point in PointList)
                {
                    if (Point.id > PointID)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        #region  好友增加数量
        //一开始添加的好友数量
        public long m_lFriendNumber = 0;
        //最大的好友数量
        public long GetFriendMaxID()
        {
            // Starts from the baseline m_lFriendNumber, so the result is never below it, and
            // raises it to the largest lUniqueID among friends.
            long MaxID = m_lFriendNumber;
            foreach (var Data in m_Friends.Values)
            {
                if (Data.lUniqueID > MaxID)
                {
                    MaxID = Data.lUniqueID;
                }
            }
            return MaxID;
        }
        //计算增加的好友
        public int GetNewFriendNumber()
        {
            // Counts friends whose lUniqueID is above the baseline m_lFriendNumber that
            // LoadSelfData set.
            int Number = 0;
            foreach (var Data in m_Friends.Values)
            {
                if (Data.lUniqueID > m_lFriendNumber)
                {
                    Number++;
                }
            }
            return Number;
        }
        #endregion

        #region Order文件
        /// <summary>
        /// Looks up the label for the order saved under the given key. An unsaved key defaults to
        /// GET. SKILL and unknown values return an empty string.
        /// </summary>
        public string OrderString(string Order)
        {
            int PointOrder = PlayerPrefs.GetInt(Order, (int)OrderType.GET);
            switch ((OrderType)PointOrder)
            {
                case OrderType.GET:
                    // Only the "FriendOrder" key gets string 1034 for GET. Every other key gets
                    // 1024.
                    if (Order == "FriendOrder")
                    {
                        return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1034).pString;
                    }
                    else
                    {
                        return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString;
                    }
                case OrderType.RANK:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1025).pString;
                case OrderType.LV:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1026).pString;
                case OrderType.ATK:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1027).pString;
                case OrderType.HP:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1028).pString;
                case OrderType.RESUME:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1029).pString;
                case OrderType.TYPE:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1030).pString;
                case OrderType.ELEMENT:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1031).pString;
                case OrderType.COST:
                    return _GAMEDATA_<uint, _STRINGDATA_>.GetData(1032).pString;
                default:
                    return string.Empty;
            }
        }
        #endregion

        #region 获取组合活动
        /// <summary>
        /// Uses the first COMBINE activity active at server time. Each param above 100 adds a
        /// formatted text with the param divided by 100, and texts are joined with single spaces.
        /// No active activity returns an empty string.
        /// </summary>
        public string GetCombineActivity()
        {
            var Data = m_Activities.Find(x => x.type == (byte)_ACTIVITYDATA_.Type.COMBINE && x.IsActive(GData.ServerTime));
            if (null != Data)
            {
                string Desc = string.Empty;
                // Example: param0 150 formats 1.5 into string 531. A param of 100 or less adds
                // nothing.
                if (Data.param0 > 100)
                {
                    Desc += string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(531).pString, Data.param0 / 100f);
                }
                if (Data.param1 > 100)
                {
                    Desc += Desc != string.Empty ? " " + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(532).pString, Data.param1 / 100f) :
                        string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(532).pString, Data.param1 / 100f);
                }
                if (Data.param2 > 100)
                {
                    Desc += Desc != string.Empty ? " " + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(533).pString, Data.param2 / 100f)
                        : string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(533).pString, Data.param2 / 100f);
                }

                return Desc;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region 获取素材保值活动
        /// <summary>
        /// Returns the fixed string 781 while any TINSALE activity is active, otherwise an empty
        /// string.
        /// </summary>
        public string GetSellActivity()
        {
            var Data = m_Activities.Find(x => x.type == (byte)_ACTIVITYDATA_.Type.TINSALE && x.IsActive(GData.ServerTime));
            if (null != Data)
            {
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(781).pString;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion
        #region 限次充值活动
        /// <summary>
        /// Collects every TINPRICE activity active at server time, sorted by ascending id.
        /// </summary>
        public DB_ACTIVITY_DATA[] GetLimitedPointActivity()
        {
            List<DB_ACTIVITY_DATA> list = new List<DB_ACTIVITY_DATA>();
            foreach (var Data in m_Activities)
            {
                if (Data.type == (byte)_ACTIVITYDATA_.Type.TINPRICE && Data.IsActive(GData.ServerTime))
                {
                    list.Add(Data);
                }
            }
            list.Sort(delegate(DB_ACTIVITY_DATA x, DB_ACTIVITY_DATA y) { return x.id.CompareTo(y.id); });
            return list.ToArray();
        }
        #endregion

        #region 获取世界BOSS活动
        /// <summary>
        /// Returns the first active WORLDBOSS activity in list order, or null.
        /// </summary>
        public DB_ACTIVITY_DATA GetWorldBoss()
        {
            foreach (var Data in m_Activities)
            {
                if (Data.type == (byte)_ACTIVITYDATA_.Type.WORLDBOSS && Data.IsActive(GData.ServerTime))
                {
                    return Data;
                }
            }
            return null;
        }
        #endregion

        #region 世界BOSS奖励排行榜
        /// <summary>
        /// Replaces the rank list with the given rows, in order.
        /// </summary>
        public void SetWorldBossRank(DB_WORLDBOSS_DATA[] WorldBossRanks)
        {
            m_WorldBossRanks.Clear();

            foreach (var Data in WorldBossRanks)
            {
                m_WorldBossRanks.Add(Data);
            }
        }
        #endregion


        #region 探索队伍伙伴
        /// <summary>
        /// Resolves the ids in the given order. Ids not among the owned heroes are skipped, so the
        /// result can be shorter than the input.
        /// </summary>
        public List<DB_HERO_DATA> GetExploreHeros(long[] Heros)
        {
            List<DB_HERO_DATA> Buffer = new List<DB_HERO_DATA>();
            foreach (var ID in Heros)
            {
                if (m_Heros.ContainsKey(ID))
                {
                    Buffer.Add(m_Heros[ID]);
                }
            }
            return Buffer;
        }
        #endregion

        #region 数字格式化
        /// <summary>
        /// Puts a comma before every third character counted from the right. Example: "1234567"
        /// becomes "1,234,567". An empty string returns empty.
        /// </summary>
        public string AddStringPoint(string data)
        {
            char[] chars = data.ToCharArray();
            string value = string.Empty;
            int time = 0;
            for (int i = chars.Length - 1; i >= 0; i--)
            {
                if (time != 0 && (time % 3) == 0)
                {
                    value = chars[i] + "," + value;
                }
                else
                {
                    value = chars[i] + value;
                }
                time++;
            }
            return value;
        }
        #endregion

        #region 道具更新
        /// <summary>
        /// Inserts each item, replacing any entry with the same UniqID.
        /// </summary>
        public void UpdateItemData(DB_ITEM_DATA[] itemData)
        {
            foreach (var Data in itemData)
            {
                if (m_Items.ContainsKey(Data.UniqID))
                {
                    m_Items.Remove(Data.UniqID);
                    m_Items.Add(Data.UniqID, Data);
                }
                else
                {
                    m_Items.Add(Data.UniqID, Data);
                }
            }
        }

        /// <summary>
        /// Inserts or replaces like UpdateItemData, and returns the gains as new item objects. A
        /// new item reports its full Num and an existing one reports only an increase. Decreases
        /// produce no entry.
        /// </summary>
        public DB_ITEM_DATA[] UpdateItemDataEX(DB_ITEM_DATA[] itemData)
        {
            List<DB_ITEM_DATA> changes = new List<DB_ITEM_DATA>();
            foreach (var Data in itemData)
            {
                DB_ITEM_DATA outData = null;
                if (m_Items.TryGetValue(Data.UniqID, out outData))
                {
                    int num = 0;
                    // Example: stored Num 3 and incoming 5 report an item with 2. Incoming 2
                    // reports nothing, but the stored entry is still replaced.
                    if (Data.Num > outData.Num)
                    {
                        num = Data.Num - outData.Num;
                        changes.Add(DB_ITEM_DATA.CreateItem(Data.ItemID, num));
                    }

                    m_Items.Remove(Data.UniqID);
                    m_Items.Add(Data.UniqID, Data);
                }
                else
                {
                    m_Items.Add(Data.UniqID, Data);
                    changes.Add(DB_ITEM_DATA.CreateItem(Data.ItemID, Data.Num));
                }
            }

            return changes.ToArray();
        }

        /// <summary>
        /// Lowers the stored object's Num by 1 in place, with no lower bound. Unknown ids are
        /// ignored. An entry at 0 stays in m_Items and is dropped by the Num &gt; 0 filters.
        /// </summary>
        public void UpdateRemoveItemData(long itemData_id)
        {
            if (m_Items.ContainsKey(itemData_id))
            {
                DB_ITEM_DATA itemdata = new DB_ITEM_DATA();
                if (m_Items.TryGetValue(itemData_id, out itemdata))
                {
                    itemdata.Num = itemdata.Num - 1;
                }
            }
        }

        /// <summary>
        /// Sets Num on the stored object in place. Unknown ids are ignored.
        /// </summary>
        public void UpdateItemData(long itemData_id, int num)
        {
            if (m_Items.ContainsKey(itemData_id))
            {
                DB_ITEM_DATA itemdata = new DB_ITEM_DATA();
                if (m_Items.TryGetValue(itemData_id, out itemdata))
                {
                    itemdata.Num = num;
                }
            }
        }
        #endregion


        #region 检测时间
        // 检查魔物的 战歌时间
        public bool ChickMomoHeadTime()
        {
            // DateTime ticks are 100 ns, so 36,000,000,000 ticks is one hour. This returns true
            // when m_MomoHead has passed, or when fewer than four whole hours remain. Example: 3.5
            // hours remaining truncates to 3, which is below 4.
            long MomoTime = m_MomoHead - GData.ServerTime.Ticks;
            if (MomoTime < 0)
                return true;
            long MomoHead = MomoTime / 36000000000;
            if (MomoHead < 4)
                return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Inserts or replaces each hero by uniqID. The first time a heroID is seen, a book entry
        /// is created for it. Only those newly created books are returned.
        /// </summary>
        public DB_HEROBOOK_DATA[] AddHero(DB_HERO_DATA[] Heros)
        {
            List<DB_HEROBOOK_DATA> NewBooks = new List<DB_HEROBOOK_DATA>();
            foreach (var Hero in Heros)
            {
                if (!m_Heros.ContainsKey(Hero.uniqID))
                {
                    m_Heros.Add(Hero.uniqID, Hero);
                }
                else
                {
                    m_Heros[Hero.uniqID] = Hero;
                }
                if (!m_HeroBookList.ContainsKey(Hero.heroID))
                {
                    DB_HEROBOOK_DATA Book = DB_HEROBOOK_DATA.CreateHeroBook(Hero.heroID);
                    m_HeroBookList.Add(Hero.heroID, Book);
                    NewBooks.Add(Book);
                }
            }
            return NewBooks.ToArray();
        }

        #region 忍者竞技场系列
        /// 玩家总挑战的次数
        public long[] m_PVPReflashTime = new long[2];
        public List<DB_PVP_DATA> m_PVPRivals = new List<DB_PVP_DATA>();
        /// <summary>
        /// Replaced by PVPData in LoadSelfData.
        /// </summary>
        public DB_PVP_DATA m_PVP = new DB_PVP_DATA();
        public List<DB_PVP_RECORD> m_PVPRecords = new List<DB_PVP_RECORD>();
        public List<DB_PVP_DATA> m_PVPRankList = new List<DB_PVP_DATA>();

        #endregion

        /// <summary>
        /// Keyed by Vestiges_id and filled by LoadLimitPointData. It is not cleared on load.
        /// </summary>
        public Dictionary<uint, DB_LIMITPOINT_DATA> m_LiminPointData = new Dictionary<uint, DB_LIMITPOINT_DATA>();
        /// <summary>
        /// Replaced by the WorldBoss data in LoadSelfData.
        /// </summary>
        public DB_WORLDBOSS_DATA m_WorldBoss = new DB_WORLDBOSS_DATA();

        /// <summary>
        /// Adds entries for new vestiges and replaces an entry only when the incoming UpdataTime is
        /// later. An older or equal update is ignored.
        /// </summary>
        public void LoadLimitPointData(DB_LIMITPOINT_DATA[] LimitPointData)
        {
            foreach (var Data in LimitPointData)
            {
                DB_LIMITPOINT_DATA OldData = null;
                if (!m_LiminPointData.TryGetValue(Data.Vestiges_id, out OldData))
                {
                    m_LiminPointData.Add(Data.Vestiges_id, Data);
                }
                else if (Data.UpdataTime > OldData.UpdataTime)
                {
                    m_LiminPointData[Data.Vestiges_id] = Data;
                }
            }
        }

        #region 工会数据
        /// <summary>
        /// Guild state starts as empty objects and lists, and none of this class's methods load or
        /// read it.
        /// </summary>
        public M2C_DB_GUILD_DATA m_Guild = new M2C_DB_GUILD_DATA();
        public M2C_DB_GUILDMEMBER_DATA m_Member = new M2C_DB_GUILDMEMBER_DATA();
        public List<M2C_DB_GUILD_DATA> m_GuildList = new List<M2C_DB_GUILD_DATA>();
        public List<M2C_DB_GUILDMEMBER_DATA> m_MemberList = new List<M2C_DB_GUILDMEMBER_DATA>();
        public List<M2C_DB_GUILDAPPLY_DATA> m_GuildApplyList = new List<M2C_DB_GUILDAPPLY_DATA>();
        public List<M2C_DB_GUILDAPPLY_DATA> m_MyApplyList = new List<M2C_DB_GUILDAPPLY_DATA>();
        public SortedList<long, List<M2C_DB_GUILDMSG_DATA>> m_GuildMsgList = new SortedList<long, List<M2C_DB_GUILDMSG_DATA>>();
        #endregion 工会

    }
}
