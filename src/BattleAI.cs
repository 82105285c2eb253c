/*
 * Simulates one rune-board battle from a seed and a list of short order codes, and produces
 * batches of ActionResult records for a caller to play back. CreateBattle builds the battle.
 * LoadOrder decodes each order into a rune elimination, a hero skill cast, a reborn or a target
 * change, and each accepted action installs a coroutine that ExecuteMain steps one batch at a time
 * through m_ActionResules. Heroes share one HP pool held on the AI, while monsters and PVP
 * opponents keep their own HP. Magic effects do their work in their constructors; the lasting ones
 * join the defender's m_Magics list, where buff ticks, attribute recalculation, hits and casts
 * call their hooks. Passives in m_Peculs get similar hooks and gate one another through a
 * condition chain, and every random draw goes through the seeded m_Random.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TELRELIN;
using TELRELIN.Coroutine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

//战斗逻辑
public class BattleAI : CoroutineManager
{
	/// <summary>
	/// Outcome reported by GetWinnder: MONSTER when no hero is alive, HERO when heroes live and no
	/// monster does, DEUCE otherwise. NONE, ENEMY, SELF and Own are aliases of those three values,
	/// so comparisons treat them as identical.
	/// </summary>
	public enum Winner
	{
		DEUCE,		//平
		MONSTER,	//输
		HERO,		//赢
		NONE	= DEUCE,	//未分胜负
		ENEMY	= MONSTER,	//输
		SELF	= HERO,		//赢
		Own		= HERO,		//赢
	}
	/// <summary>
	/// Rune values stored in m_Runes start at 1 so that 0 can mark an empty cell. Masks elsewhere
	/// use bit (value - 1), so a mask of 5 selects SUN and STAR. NUM equals GRAY, the highest
	/// value, and loops run 1..GRAY over every kind.
	/// </summary>
	public enum Rune
	{
		SUN = 1,	//太阳
		MONTH,		//月亮
		STAR,		//星星
		HEAL,		//心形之石
		COLOR,		//五色
		GRAY,		//无色
		
		NUM = GRAY,
	}
	public const int TOTAL_ACTION = 4;
	/// <summary>
	/// Length of the limit phase in steps once it starts, and also the per-cell multiplier step: a
	/// linked elimination of N runes of one kind marks one cell with 100 + N * MAX_LIMIT percent.
	/// </summary>
	protected const int MAX_LIMIT = 10;
	/// <summary>
	/// Sentinel cooldowns returned by HeroBattler.GetCooldown: CD_SEALED when casting is sealed,
	/// CD_EXCEED when the cast limit is used up. Both are far below zero, so they cannot clash with
	/// a real remaining count, which is floored at 0.
	/// </summary>
	public const int CD_SEALED = int.MinValue;
	public const int CD_EXCEED = int.MinValue + 1;
	
	/// <summary>
	/// State shared by every fighter: initial and current attributes, the absolute action at which
	/// it may act next, its lasting effects and its seal flags. m_CalcAttr is only current after
	/// CalcAttr; anything that changes buffs or passive conditions sets m_bNeedCalc, and readers
	/// check the flag before trusting the attributes.
	/// </summary>
	protected class Battler
	{
		public BattleAI m_AI;
		public int m_nIndex;	//英雄一队0,1,2，二队3,4,5；怪物第一队0,1,2，第二队3,4,5
		public _ATTRIBDATA_ m_InitAttr;     //初始属性
		public _ATTRIBDATA_ m_CalcAttr;		//实际属性
		public byte m_Type = 0;         //战士、猎手、术士
		public byte m_Element
		{
			get
			{
				return 0;
			}
			set
			{
				
			}
		}

		/// <summary>
		/// Absolute action number compared with m_AI.Action, not a countdown; GetCooldown turns it
		/// into a remaining count.
		/// </summary>
		public int m_Cooldown;				//冷却时间
		/// <summary>
		/// Set when buffs or passive conditions change and cleared by CalcAttr, which ExecuteCast,
		/// GetAtk and HeroBattler.GetCooldown call lazily when they see it.
		/// </summary>
		public bool m_bNeedCalc;			//刷新属性

		/// <summary>
		/// Lasting effects on this battler. Effect constructors add themselves here, and hooks that
		/// return false are removed by whichever caller is iterating the list.
		/// </summary>
		public List<BattleAI.BaseMagic> m_Magics = new List<BattleAI.BaseMagic>();		//魔法buff

		/// <summary>
		/// Both flags are reset to true at the start of CalcAttr, and in this class only
		/// SealMagic.OnCalc clears them, so they reflect the seals present at the last
		/// recalculation.
		/// </summary>
		public bool m_EnableNormal = true;	//是否能进行普通攻击
		public bool m_EnableCast = true;	//是否能进行普通魔法

		public virtual string Name
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Read from the recalculated attributes; HeroBattler overrides it with the pooled team
		/// maximum.
		/// </summary>
		public virtual long MaxHP
		{
			get
			{
				return m_CalcAttr.nMaxHP;
			}
		}
		
		/// <summary>
		/// The base has no HP of its own and reports full health; each subclass here overrides this
		/// with real HP.
		/// </summary>
		public virtual long HP
		{
			get
			{
				return MaxHP;
			}
		}

		/// <summary>
		/// Percentage applied to this battler's damage and heal output; 100 means no scaling.
		/// </summary>
		public virtual long Multiply
		{
			get
			{
				return 100;
			}
		}

		/// <summary>
		/// Rebuilds m_CalcAttr from m_InitAttr. Every passive in the AI's list first adjusts the
		/// copy, each one filtering which battlers it affects; then every lasting effect
		/// contributes to a positive and a negative accumulator, and both are added. Passives
		/// therefore act on base values, and buffs see the passive-adjusted attack and defence.
		/// Returns the net buff change, which CreateBuffResult reports as the new attack and
		/// defence.
		/// </summary>
		public virtual _ATTRIBDATA_ CalcAttr()
		{
			m_bNeedCalc = false;
			m_EnableNormal = true;
			m_EnableCast = true;
			
			//计算单人属性
			m_CalcAttr = new _ATTRIBDATA_(m_InitAttr);
			
			//应用被动技加成
			foreach(var pecul in m_AI.m_Peculs)
				pecul.OnCalc(this);
			
			//计算Buff
			_ATTRIBDATA_ addattr = new _ATTRIBDATA_();
			// The attribute effects keep only the strongest increase and the strongest decrease of
			// each attribute, so attack-up effects of +50 and +80 together give +80, not +130.
			_ATTRIBDATA_ subattr = new _ATTRIBDATA_();
			foreach(var magic in m_Magics)
				magic.OnCalc(ref addattr, ref subattr);
			
			//应用增益减益
			addattr = addattr + subattr;
			m_CalcAttr = m_CalcAttr + addattr;
			return addattr;
		}

		/// <summary>
		/// The base changes nothing and returns current HP. Subclasses return the HP before the
		/// change, which callers compare with HP afterwards to see whether anything moved.
		/// </summary>
		public virtual long AddHP(long delta)
		{
			return HP;
		}

		public virtual _MAGICDATA_ GetCurrentMagicData()
		{
			return null;
		}

		/// <summary>
		/// Remaining actions before the battler may act, never negative: m_Cooldown 7 at action 5
		/// gives 2, and at action 9 gives 0.
		/// </summary>
		public virtual int GetCooldown()
		{
			int cd = m_Cooldown - m_AI.Action;
			return cd > 0 ? cd : 0;
		}
	}

	/// <summary>
	/// Monster side: keeps its own HP, picks its next magic at random from its data for the current
	/// difficulty, and may carry one drop.
	/// </summary>
	protected class MonsterBattler : Battler
	{
		public _MONSTERDATA_ m_MonsterData;
		/// <summary>
		/// Actions between attacks when the chosen magic has no cooldown of its own;
		/// CreateMonsterResult sets it to at least 1.
		/// </summary>
		public int m_AttackPeriod;				//普通攻击周期
		public _MAGICDATA_ m_MagicData;			//当前释放魔法
		public _POINTDATA_.Type m_NowType;		//是星球类型
		/// <summary>
		/// Possible drops rolled in CreateMonsterResult; CreateDeadResult emits them on death and
		/// then clears them on every monster.
		/// </summary>
		public _ITEMDATA_ m_DropItem;
		public _HERODATA_ m_DropHero;
		
		public MonsterBattler()
			: base()
		{
		}

		public override string Name
		{
			get
			{
				return m_MonsterData.pName;
			}
		}

		/// <summary>
		/// Starts at long.MaxValue so the first CalcAttr clamps it down to full MaxHP. AddHP sets
		/// no lower bound here, so it may go below zero.
		/// </summary>
		protected long m_HP = long.MaxValue;
		
		public override long HP
		{
			get
			{
				return m_HP;
			}
		}
		
		/// <summary>
		/// Returns the magic chosen at the previous ready call and immediately chooses the next
		/// one, so each call that is not cooling down both fires and rearms. The first call, made
		/// by CreateMonsterResult, returns null and only primes the choice and the cooldown.
		/// </summary>
		public override _MAGICDATA_ GetCurrentMagicData()
		{
			// While the chosen magic cools down, nothing is returned and nothing is rerolled.
			if (m_MagicData != null && m_AI.Action < m_Cooldown)		//冷却中
				return null;
			_MAGICDATA_ magicdata = m_MagicData;
			if (m_MonsterData.uMagics(m_NowType).Length > 0)
			{   //第一次m_MagicData为null
				uint[] uMagics = m_MonsterData.uMagics(m_NowType);
				// Uniform pick among the monster's magics for its m_NowType difficulty.
				m_MagicData = _GAMEDATA_<uint, _MAGICDATA_>.GetData(uMagics[Utility.GetRandomInt(m_AI.m_Random, m_MonsterData.uMagics(m_NowType).Length)]);
			}
			else
				m_MagicData = null;
			// Cooldown for the newly chosen magic. With no magic it is int.MaxValue, so the
			// monster does not act again; otherwise it is the magic's own nCD or, when that is 0,
			// the attack period. Action 3 with period 2 gives ready at action 5.
			if (m_MagicData == null)
				m_Cooldown = int.MaxValue;
			else if (m_MagicData.nCD != 0)
				m_Cooldown = m_AI.Action + m_MagicData.nCD;
			else
				m_Cooldown = m_AI.Action + m_AttackPeriod;
			return magicdata;
		}
		
		/// <summary>
		/// After the base recalculation, HP is cut to the new maximum, which on the first call
		/// turns the long.MaxValue start into full health.
		/// </summary>
		public override _ATTRIBDATA_ CalcAttr()
		{
			_ATTRIBDATA_ attr = base.CalcAttr();
			//避免出现负值
			if (m_HP > MaxHP)
				m_HP = MaxHP;
			return attr;
		}
		
		/// <summary>
		/// Adds delta, caps the result at MaxHP with no floor, and returns the old HP.
		/// </summary>
		public override long AddHP(long delta)
		{
			long ohp = m_HP;
			//加血
			m_HP += delta;
			//体积限制
			if (m_HP > MaxHP)
				m_HP = MaxHP;
			return ohp;
		}
	}
	
	/// <summary>
	/// Player hero. HP and maximum HP live in the AI's pooled m_HerosHP and m_HerosMaxHP, so damage
	/// to any hero hurts the whole team. Its magic for a step is set by EliminateRune from the
	/// runes removed, and its skill is cast through CastMagic, limited to MAX_CAST_COUNT per
	/// battle.
	/// </summary>
	protected class HeroBattler : Battler
	{
		public const int MAX_CAST_COUNT = 10;		//每名英雄最大主动技次数
		
		public TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA m_Hero;

		public _MAGICDATA_ m_MagicData;
		/// <summary>
		/// Set by EliminateRune only when the elimination matches the hero's puzzle cells; the step
		/// coroutines cast it before any other action.
		/// </summary>
		public _MAGICDATA_ m_PuzzleMagicData;	//解密时的存储
		/// <summary>
		/// Raised by CastMagic; GetCooldown and CastMagic refuse further casts once it reaches
		/// MAX_CAST_COUNT.
		/// </summary>
		public int m_CastCount;					//主动技次数
		/// <summary>
		/// Percentage taken from the last elimination's per-kind multiplier product; CastMagic
		/// resets it to 100 so skills are not scaled by it.
		/// </summary>
		public long m_Multiply = 100;

		public HeroBattler()
			: base()
		{
		}
		
		public override string Name
		{
			get
			{
				return m_Hero.HeroData.pName;
			}
		}
		
		/// <summary>
		/// Pooled team HP: every HeroBattler reads the same value.
		/// </summary>
		public override long HP
		{
			get
			{
				return m_AI.m_HerosHP;
			}
		}

		public override long MaxHP
		{
			get
			{
				return m_AI.m_HerosMaxHP;
			}
		}

		public override long Multiply
		{
			get
			{
				return m_Multiply;
			}
		}

		/// <summary>
		/// Returns whatever EliminateRune last stored, with no cooldown check, so a hero fires each
		/// step in which it was given a magic.
		/// </summary>
		public override _MAGICDATA_ GetCurrentMagicData()
		{
			return m_MagicData;
		}

		/// <summary>
		/// Changes the pooled HP, clamped to 0..pool maximum, and returns the old value: with a
		/// pool of 1000 at 950, adding 200 leaves 1000 and returns 950.
		/// </summary>
		public override long AddHP(long delta)
		{
			long ohp = m_AI.m_HerosHP;
			//加血
			m_AI.m_HerosHP += delta;
			//体积限制
			if (m_AI.m_HerosHP > m_AI.m_HerosMaxHP)
				m_AI.m_HerosHP = m_AI.m_HerosMaxHP;
			else if (m_AI.m_HerosHP < 0)
				m_AI.m_HerosHP = 0;
			return ohp;
		}
		
		/// <summary>
		/// Checks in order: the cast limit first, then a lazy recalculation so the seal flags are
		/// current, then the seal, then the normal remaining count.
		/// </summary>
		public override int GetCooldown()
		{
			if (m_CastCount >= MAX_CAST_COUNT)
				return CD_EXCEED;
			if (m_bNeedCalc)
				CalcAttr();
			if (!m_EnableCast)
				return CD_SEALED;
			return base.GetCooldown();
		}
	}
	
	/// <summary>
	/// Opponent hero in player-versus-player battles: keeps its own HP like a monster, attacks on a
	/// fixed period with its normal attack, and is handled by the PVP passive variants.
	/// </summary>
	protected class PVPBattler : Battler
	{
		public const int MAX_CAST_COUNT = 10;		//每名英雄最大主动技次数
		public TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA m_Hero;
		public int m_AttackPeriod;					//普通攻击周期
		public _MAGICDATA_ m_MagicData;				//当前释放魔法
		public int m_CastCount;						//主动技次数
		protected long m_HP = long.MaxValue;
		public long m_Multiply = 100;

		public PVPBattler()
			: base()
		{
		}
		
		public override string Name
		{
			get
			{
				return m_Hero.HeroData.pName;
			}
		}

		public override long HP
		{
			get
			{
				return m_HP;
			}
		}

		public override long Multiply
		{
			get
			{
				return m_Multiply;
			}
		}

		/// <summary>
		/// Same return-previous-then-rearm pattern as MonsterBattler, but the next magic is level 1
		/// of the hero's normal attack group, chosen only when the hero has a skill, and the
		/// cooldown always follows m_AttackPeriod.
		/// </summary>
		public override _MAGICDATA_ GetCurrentMagicData()
		{
			if (m_MagicData != null && m_AI.Action < m_Cooldown)		//冷却中
				return null;
			_MAGICDATA_ magicdata = m_MagicData;
			if (m_Hero.MagicData != null)
			{   //第一次m_MagicData为null
				m_MagicData = _MAGICDATA_.GetMagicGroupLevel(m_Hero.HeroData.uNormalAttack, 1);
			}
			else
				m_MagicData = null;

            m_Cooldown = m_AI.Action + m_AttackPeriod;  //以普通攻击为准
			return magicdata;
		}
		
		public override _ATTRIBDATA_ CalcAttr()
		{
			_ATTRIBDATA_ attr = base.CalcAttr();
			//避免出现负值
			if (m_HP > MaxHP)
				m_HP = MaxHP;
			return attr;
		}
		
		/// <summary>
		/// Like the monster version: capped at MaxHP, no floor, returns the old HP.
		/// </summary>
		public override long AddHP(long delta)
		{
			long ohp = m_HP;
			//加血
			m_HP += delta;
			//体积限制
			if (m_HP > MaxHP)
				m_HP = MaxHP;
			return ohp;
		}
	}

	/// <summary>
	/// Base of magic effects. Each subclass applies its effect in its constructor, and those that
	/// last add themselves to the defender's m_Magics and are then driven through hooks. A hook
	/// that returns false tells the iterating caller to remove the effect and flag the battler for
	/// recalculation.
	/// </summary>
	protected class BaseMagic
	{
		public _MAGICDATA_ m_MagicData;
		public int m_nRuleIndex;
		public BattleAI m_AI;
		public Battler m_Defender;
		/// <summary>
		/// For most effects this is the absolute action at which the effect ends; AttackUpTimeMagic
		/// uses it as a remaining cast count instead.
		/// </summary>
		protected int m_TillAction;			//持续到哪轮

		public BaseMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
		{
			m_MagicData = magicdata;
			m_nRuleIndex = ruleIndex;
			m_Defender = defender;
			m_AI = ai;
		}
		
		/// <summary>
		/// Called once per step by ExecuteBuff; effects may write into addhp or subhp. The default
		/// keeps the effect while the current action is before m_TillAction.
		/// </summary>
		public virtual bool OnAction(ref long addhp, ref long subhp)
		{
			return m_AI.Action < m_TillAction;
		}
		
		/// <summary>
		/// Called from Battler.CalcAttr to contribute attribute changes; the default contributes
		/// nothing.
		/// </summary>
		public virtual void OnCalc(ref _ATTRIBDATA_ addattr, ref _ATTRIBDATA_ subattr)
		{
		}

		/// <summary>
		/// Called on the caster's own effects after each of its casts; the default keeps the
		/// effect.
		/// </summary>
		public virtual bool OnCast(_MAGICDATA_ magicdata)
		{
			return true;
		}

		/// <summary>
		/// Called when the holder is hit by damage, heal or HP magic. input is the raw change and
		/// output the running result to adjust; the default keeps the effect and leaves output
		/// alone.
		/// </summary>
		public virtual bool OnHit(Battler attacker, _MAGICDATA_ magicdata, long input, ref long output)
		{
			return true;
		}
		
		/// <summary>
		/// Value reported as the remaining duration in BuffResult; here it is the stored end
		/// action.
		/// </summary>
		public virtual int Round()
		{
			return m_TillAction;
		}

		//伤害类魔法命中率
		protected static int CalcDamageHitProb(Battler attacker, Battler defender, int magicdataprob)
		{
			return 100;
		}
		
		//增减益魔法命中率
		protected static int CalcBuffHitProb(Battler attacker, Battler defender, int magicdataprob)
		{
			return 100;
		}
	}

	/// <summary>
	/// Damage rule: parameter 0 is the attack percentage, 1 the fixed hit count, 2 the extra random
	/// hits. Each hit is computed, filtered through the defender's effects and every passive,
	/// applied and reported; no instance is stored on the defender.
	/// </summary>
	protected class DamageMagic : BaseMagic
	{
		//伤害类
		public DamageMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-攻击力倍率，1-次数，2-随机次数
			// A count below 1 becomes 1, and a parameter 2 of N adds 0 to N extra hits, so 2 hits
			// with N of 1 give 2 or 3.
			int num = magicdata.nParam[ruleIndex, 1];
			//强制规范
			if (num < 1)
				num = 1;
			//随机次数
			if (magicdata.nParam[ruleIndex, 2] > 0)
				num += Utility.GetRandomInt(ai.m_Random, magicdata.nParam[ruleIndex, 2] + 1);  //随机次数为[0,N]
			
			for (int i = 0; i < num; i++)
			{
				//伤害=-(攻方物攻*技能1倍率*我方倍率-防方物防*10000)
				long subhp = defender.m_CalcAttr.nDEF * 10000 - attacker.m_CalcAttr.nATK * magicdata.nParam[ruleIndex, 0] * attacker.Multiply;
				// Every hit keeps at least 10000 scaled units of damage, which is -1 HP after the
				// neutral coefficient, even when defence exceeds attack.
				if (subhp > -10000)
					subhp = -10000;		//最小
				// A type coefficient of 10 is neutral: -4000000 * 10 / 100000 = -400, while the
				// advantage coefficient 15 gives -600.
				subhp = subhp * ai.GetTypeCoeff(attacker, defender) / 100000;
				bool critical = false;		//暴击
				//随机数判断
				if (critical)
					subhp *= 2;

				// output starts at the raw damage and is adjusted by the defender's effects and
				// the passives; subhp stays the raw value they compare against.
				long output = subhp;
				bool bRefresh = false;
				//施加被动
				for (int j = 0; j < defender.m_Magics.Count; j++)
				{
					// Effects returning false, such as a shield whose last layer broke, are
					// removed here, and j steps back so the next effect is not skipped.
					if (defender.m_Magics[j].OnHit(attacker, magicdata, subhp, ref output))
						continue;
					defender.m_Magics.RemoveAt(j--);
					defender.m_bNeedCalc = true;
					bRefresh = true;
				}
				// Passives may add their own reduction. Afterwards, an output whose sign differs
				// from the raw damage becomes 0, so a reduction stronger than the hit cannot turn
				// it into a heal.
				foreach(var pecul in m_AI.m_Peculs)
					pecul.OnHit(attacker, defender, subhp, ref output);
				//确保不超过原始值
				if (Math.Sign(output) != Math.Sign(subhp))
					output = 0;
				//buff状态栏位数刷新，存在修改必须放在遍历过程外
				if (bRefresh)
					ai.CreateBuffResult(defender);

				// Applies the final value. HPResult records this requested value and the remaining
				// ratio after it, with i as the hit number.
				defender.AddHP(output);
				m_AI.CreateHPResult(defender, output, critical, (float)defender.HP / defender.MaxHP, i);
				foreach (var pecul in m_AI.m_Peculs)
					pecul.OnHPChange(defender, output, defender.HP, defender.MaxHP);
				// Death takes precedence over the hurt record, and once the defender is dead the
				// remaining hits are skipped.
				if (defender.HP <= 0)
					m_AI.CreateDeadResult(defender);
				else if (output < 0)
					m_AI.CreateHurtResult(defender);
				//连攻击死亡，后面的buff不再添加
				if (defender.HP <= 0)
					break;
			}
		}
	}

	/// <summary>
	/// Heal rule: parameter 0 is a percentage of the caster's recovery attribute, scaled by the
	/// caster's multiplier and then passed through the same effect and passive filters as damage.
	/// </summary>
	protected class HealMagic : BaseMagic
	{
		public HealMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-恢复治疗百分比
			// Recovery 200, parameter 150 and multiplier 100 give 200*150*100/10000 = 300 HP.
			long delta = attacker.m_CalcAttr.nResume * magicdata.nParam[ruleIndex, 0] * attacker.Multiply / 10000;
			bool critical = false;		//暴击
			//随机数判断
			if (critical)
				delta *= 2;

			// Effects and passives may change output; if its sign ends up opposite to delta it
			// becomes 0.
			long output = delta;
			bool bRefresh = false;
			//施加被动
			for (int j = 0; j < defender.m_Magics.Count; j++)
			{
				if (defender.m_Magics[j].OnHit(attacker, magicdata, delta, ref output))
					continue;
				defender.m_Magics.RemoveAt(j--);
				defender.m_bNeedCalc = true;
				bRefresh = true;
			}
			foreach(var pecul in m_AI.m_Peculs)
				pecul.OnHit(attacker, defender, delta, ref output);
			//确保不超过原始值
			if (Math.Sign(output) != Math.Sign(delta))
				output = 0;
			//buff状态栏位数刷新，存在修改必须放在遍历过程外
			if (bRefresh)
				ai.CreateBuffResult(defender);

			defender.AddHP(output);
			m_AI.CreateHPResult(defender, output, critical, (float)defender.HP / defender.MaxHP, 0);
			foreach (var pecul in m_AI.m_Peculs)
				pecul.OnHPChange(defender, output, defender.HP, defender.MaxHP);
			if (defender.HP <= 0)
				m_AI.CreateDeadResult(defender);
			else if (output < 0)
				m_AI.CreateHurtResult(defender);
		}
	}

	/// <summary>
	/// Direct HP rule: parameter 1 is a signed percentage of the target's maximum HP and parameter
	/// 0 a signed fixed amount.
	/// </summary>
	protected class AddHPMagic : BaseMagic
	{
		public AddHPMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-固定，1-百分比
			// MaxHP 1000 with parameter 1 of -50 gives -500.
			long delta = magicdata.nParam[ruleIndex, 1] * defender.MaxHP / 100;
			// When a positive fixed part is paired with a negative percentage that would bring HP
			// to 0 or below, the change instead leaves exactly parameter 0 HP: HP 200, delta -500
			// and parameter 0 of 10 give -190, leaving 10. Otherwise the fixed part is simply
			// added.
			if (magicdata.nParam[ruleIndex, 0] > 0 && magicdata.nParam[ruleIndex, 1] < 0 && defender.HP + delta <= 0)
				delta = magicdata.nParam[ruleIndex, 0] - defender.HP;
			else
				delta += magicdata.nParam[ruleIndex, 0];
			
			long output = delta;
			bool bRefresh = false;
			//施加被动
			for (int j = 0; j < defender.m_Magics.Count; j++)
			{
				if (defender.m_Magics[j].OnHit(attacker, magicdata, delta, ref output))
					continue;
				defender.m_Magics.RemoveAt(j--);
				defender.m_bNeedCalc = true;
				bRefresh = true;
			}
			foreach(var pecul in m_AI.m_Peculs)
				pecul.OnHit(attacker, defender, delta, ref output);
			//确保不超过原始值
			if (Math.Sign(output) != Math.Sign(delta))
				output = 0;
			//buff状态栏位数刷新，存在修改必须放在遍历过程外
			if (bRefresh)
				ai.CreateBuffResult(defender);

			defender.AddHP(output);
			m_AI.CreateHPResult(defender, output, false, (float)defender.HP / defender.MaxHP, 0);
			foreach (var pecul in m_AI.m_Peculs)
				pecul.OnHPChange(defender, output, defender.HP, defender.MaxHP);
			if (defender.HP <= 0)
				m_AI.CreateDeadResult(defender);
			else if (output < 0)
				m_AI.CreateHurtResult(defender);
		}
	}

	/// <summary>
	/// Damage over time: lasts parameter 0 actions less the target's resistance and hurts by attack
	/// times parameter 1 on each step through ExecuteBuff.
	/// </summary>
	protected class PoisonMagic : BaseMagic
	{
		protected long m_Delta;
		
		public PoisonMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   // 0-持续回合，1-攻击倍率
			// Duration 3 against resistance 1 gives 2 actions; a result of 0 or less applies
			// nothing, not even a record.
			m_TillAction = magicdata.nParam[ruleIndex, 0] - (int)defender.m_CalcAttr.nResist;
			if (m_TillAction <= 0)
				return;
			m_TillAction += ai.Action;
			// A non-negative value, as from a zero parameter, also applies nothing.
			m_Delta = -attacker.m_CalcAttr.nATK * magicdata.nParam[ruleIndex, 1];
			if (m_Delta >= 0)
				return;
			// A hurt record is queued only against an opponent; the effect is listed either way.
			if(ai.IsEnemy(attacker, defender))
				ai.CreateHurtResult(defender);
			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
		}
		
		/// <summary>
		/// Among several poisons only the strongest counts: -30 and -50 leave subhp at -50. The
		/// value is set before the expiry test, so a poison still hurts on the step in which it is
		/// removed.
		/// </summary>
		public override bool OnAction(ref long addhp, ref long subhp)
		{
			if (subhp > m_Delta)
				subhp = m_Delta;
			return base.OnAction(ref addhp, ref subhp);
		}
	}

	/// <summary>
	/// Shifts the target's next-ready action by parameter 0, positive delaying and negative
	/// hastening; nothing is stored on the target.
	/// </summary>
	protected class CooldownMagic : BaseMagic
	{
		public CooldownMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   // 0 - 减少动作，int
			// Changes the absolute action, so a monster cooling until action 8 with parameter 2
			// waits until action 10.
			defender.m_Cooldown += magicdata.nParam[ruleIndex, 0];
			if(ai.IsEnemy(attacker, defender))
				ai.CreateHurtResult(defender);
		}
	}

	/// <summary>
	/// Damage reduction lasting parameter 0 actions; it is not shortened by resistance and is
	/// always listed.
	/// </summary>
	protected class ReduceMagic : BaseMagic
	{
		public ReduceMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-减伤回合数，1-减伤百分比（负数*-1，正数伤害上升）， 2-固定伤害
			m_TillAction = ai.Action + magicdata.nParam[ruleIndex, 0];
			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
		}
		
		public override bool OnHit(Battler attacker, _MAGICDATA_ magicdata, long input, ref long output)
		{
			if (input < 0)
			{
				// Only negative inputs change: parameter 1 of 30 on a -1000 hit adds 300, giving
				// -700, and a negative parameter 1 deepens the hit. Parameter 2 is then added as a
				// fixed amount, and the caller zeroes any result that flips sign.
				output -= input * m_MagicData.nParam[m_nRuleIndex, 1] / 100;
				output += m_MagicData.nParam[m_nRuleIndex, 2];
			}
			return base.OnHit(attacker, magicdata, input, ref output);
		}
	}

	/// <summary>
	/// Converts runes on cells 0-11. Parameter 1 masks the kinds to convert into, parameter 0
	/// chooses the targets (0 for every cell of one random kind present, otherwise a mask of
	/// kinds), and parameter 2 caps how many targets change.
	/// </summary>
	protected class ChangeMagic : BaseMagic
	{
		public ChangeMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-随机，1-掩码，2-随机转的个数
			List<int> dest = new List<int>();
			// Bit (i - 1) of the mask selects rune value i, so a mask of 8 yields only HEAL.
			for (int i = 1; i <= (int)Rune.GRAY; i++)
			{
				if ((magicdata.nParam[ruleIndex, 1] & (1 << (i - 1))) != 0)
					dest.Add(i);
			}
			// With no destination kind nothing changes and no record is emitted.
			if (dest.Count <= 0)
				return;

			List<int> targets;
			if (magicdata.nParam[ruleIndex, 0] == 0)
				targets = GetRandomTargets();
			else
				targets = GetMaskTargets();
			//获得一定比率
			if(magicdata.nParam[ruleIndex, 2] > 0 && targets.Count > magicdata.nParam[ruleIndex, 2])
			{
				// Partial shuffle: each of the first N positions swaps with a random one, then the
				// list is cut to N, so 5 targets with a cap of 2 keep 2 random cells.
				for (int i = 0; i < magicdata.nParam[ruleIndex, 2]; i++)
				{
					int index = Utility.GetRandomInt(ai.m_Random, targets.Count);
					int temp = targets[index];
					targets[index] = targets[i];
					targets[i] = temp;
				}
				targets.RemoveRange(magicdata.nParam[ruleIndex, 2], targets.Count - magicdata.nParam[ruleIndex, 2]);
			}
			foreach(var destrune in targets)
			{
				// Each target cell draws its new kind independently from the destination list.
				m_AI.m_Runes[destrune] = dest[Utility.GetRandomInt(ai.m_Random, dest.Count)];
			}
			if (targets.Count > 0)
				ai.CreateRuneResult(targets, null);
		}

		/// <summary>
		/// Groups cells 0-11 by rune value and returns one group chosen uniformly by kind, not by
		/// size: a board with SUN in five cells and HEAL in one picks either group with equal
		/// chance.
		/// </summary>
		private List<int> GetRandomTargets()
		{
			SortedList<int, List<int>> temp = new SortedList<int, List<int>>();
			for (int i = 0; i < 12; i++)
			{
				List<int> list;
				if (!temp.TryGetValue(m_AI.m_Runes[i], out list))
				{
					list = new List<int>();
					temp.Add(m_AI.m_Runes[i], list);
				}
				list.Add(i);
			}
			return temp.Values[Utility.GetRandomInt(m_AI.m_Random, temp.Count)];
		}

		/// <summary>
		/// Cells 0-11 whose current rune has its bit set in parameter 0.
		/// </summary>
		private List<int> GetMaskTargets()
		{ 
			List<int> res = new List<int>();
			for (int i = 0; i < 12; i++)
			{
				if ((m_MagicData.nParam[m_nRuleIndex, 0] & (1 << (m_AI.m_Runes[i] - 1))) != 0)
					res.Add(i);
			}
			return res;
		}
	}

	/// <summary>
	/// Attack change lasting parameter 0 actions, cut by the target's resistance only when cast by
	/// an opponent. Parameter 1 is a percentage of attack, parameter 2 a fixed amount, and
	/// parameter 3 the effect id shown in BuffResult.
	/// </summary>
	protected class AttackUpMagic : BaseMagic
	{
		protected long m_Delta;

		public AttackUpMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-持续回合，1-攻击增和百分比，2-攻击固定伤害，3-增攻特效
			m_TillAction = magicdata.nParam[ruleIndex, 0];
			if(ai.IsEnemy(attacker, defender))
				m_TillAction -= (int)defender.m_CalcAttr.nResist;
			if (m_TillAction <= 0)
				return;
			// Converted to an absolute end action.
			m_TillAction += ai.Action;
			// Listed before CreateBuffResult, whose CalcAttr runs OnCalc and so fills the m_Delta
			// the record reads; m_bNeedCalc is then set again so the next reader recalculates.
			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
			defender.m_bNeedCalc = true;
		}

		public long Delta
		{
			get
			{
				return m_Delta;
			}
		}

		public override void OnCalc(ref _ATTRIBDATA_ addattr, ref _ATTRIBDATA_ subattr)
		{
			// Computed from the defender's attack at CalcAttr time, after passives but before
			// buffs: attack 400 with parameter 1 of 25 and parameter 2 of 10 gives +110.
			m_Delta = m_Defender.m_CalcAttr.nATK * m_MagicData.nParam[m_nRuleIndex, 1] / 100 + m_MagicData.nParam[m_nRuleIndex, 2];
			// Only the largest increase and the largest decrease across all attack effects survive
			// in the accumulators.
			if (m_Delta > 0)
			{
				if (m_Delta > addattr.nATK)
					addattr.nATK = m_Delta;
			}
			else
			{
				if (m_Delta < subattr.nATK)
					subattr.nATK = m_Delta;
			}
		}
	}

	/// <summary>
	/// Defence counterpart of AttackUpMagic, with the same duration, listing and strongest-only
	/// rules.
	/// </summary>
	protected class DefendUpMagic : BaseMagic
	{
		protected long m_Delta;

		public DefendUpMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-持续回合，1-防御增和百分比，2-防御固定伤害
			m_TillAction = magicdata.nParam[ruleIndex, 0];
			if(ai.IsEnemy(attacker, defender))
				m_TillAction -= (int)defender.m_CalcAttr.nResist;
			if (m_TillAction <= 0)
				return;
			m_TillAction += ai.Action;
			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
			defender.m_bNeedCalc = true;
		}
		
		public long Delta
		{
			get
			{
				return m_Delta;
			}
		}
		
		public override void OnCalc(ref _ATTRIBDATA_ addattr, ref _ATTRIBDATA_ subattr)
		{
			// Defence 200 with parameter 1 of -50 and parameter 2 of 0 gives -100, which becomes
			// the decrease unless another effect lowers defence more.
			m_Delta = m_Defender.m_CalcAttr.nDEF * m_MagicData.nParam[m_nRuleIndex, 1] / 100 + m_MagicData.nParam[m_nRuleIndex, 2];
			if (m_Delta > 0)
			{
				if (m_Delta > addattr.nDEF)
					addattr.nDEF = m_Delta;
			}
			else
			{
				if (m_Delta < subattr.nDEF)
					subattr.nDEF = m_Delta;
			}
		}
	}

	//不会在下回合冷却值加上时长
	protected class AttackUpTimeMagic : BaseMagic
	{
		protected long m_Delta;
		
		/// <summary>
		/// Attack change counted in the holder's casts instead of actions: parameter 0, less
		/// resistance when cast by an opponent, is the number of remaining casts, and OnAction
		/// keeps it regardless of time.
		/// </summary>
		public AttackUpTimeMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-作用回合数，1-攻击倍数，2-攻击固定伤害
			m_TillAction = magicdata.nParam[ruleIndex, 0];
			if(ai.IsEnemy(attacker, defender))
				m_TillAction -= (int)defender.m_CalcAttr.nResist;
			if (m_TillAction <= 0)
				return;
			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
			defender.m_bNeedCalc = true;
		}
		
		/// <summary>
		/// Does not expire by action; only OnCast removes it.
		/// </summary>
		public override bool OnAction(ref long addhp, ref long subhp)
		{
			return true;
		}
		
		public long Delta
		{
			get
			{
				return m_Delta;
			}
		}
		
		public override void OnCalc(ref _ATTRIBDATA_ addattr, ref _ATTRIBDATA_ subattr)
		{
			m_Delta = m_Defender.m_CalcAttr.nATK * m_MagicData.nParam[m_nRuleIndex, 1] / 100 + m_MagicData.nParam[m_nRuleIndex, 2];
			if (m_Delta > 0)
			{
				if (m_Delta > addattr.nATK)
					addattr.nATK = m_Delta;
			}
			else
			{
				if (m_Delta < subattr.nATK)
					subattr.nATK = m_Delta;
			}
		}

		/// <summary>
		/// Each cast by the holder decrements the count, and the effect leaves once it falls below
		/// 0: a count of 2 survives two casts and is removed by the third.
		/// </summary>
		public override bool OnCast(_MAGICDATA_ magicdata)
		{
			m_TillAction--;
			return m_TillAction >= 0;
		}

		/// <summary>
		/// Reports the holder's next-ready action rather than an end action.
		/// </summary>
		public override int Round()
		{
			return m_Defender.m_Cooldown;
		}
	}

	/// <summary>
	/// Seal lasting parameter 0 actions less resistance, whether cast by an ally or an opponent. A
	/// non-zero parameter 1 blocks normal attacks and a non-zero parameter 2 blocks skills.
	/// </summary>
	protected class SealMagic : BaseMagic
	{
		public SealMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-持续回合，1-禁普通攻击，2-禁止施法
			m_TillAction = magicdata.nParam[ruleIndex, 0] - (int)defender.m_CalcAttr.nResist;
			if (m_TillAction <= 0)
				return;
			m_TillAction += ai.Action;
			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
			defender.m_bNeedCalc = true;
		}
		
		/// <summary>
		/// Clears the enable flags on each recalculation; since CalcAttr sets them back to true
		/// first, removing the seal and recalculating lifts it.
		/// </summary>
		public override void OnCalc(ref _ATTRIBDATA_ addattr, ref _ATTRIBDATA_ subattr)
		{
			if (m_MagicData.nParam[m_nRuleIndex, 1] != 0)
				m_Defender.m_EnableNormal = false;
			if (m_MagicData.nParam[m_nRuleIndex, 2] != 0)
				m_Defender.m_EnableCast = false;
		}
	}

	/// <summary>
	/// Board-level effect: after eliminations and refills it records cells whose rune matches the
	/// target mask in parameter 1, and at the end of each step it converts them into kinds from the
	/// parameter 2 mask. Only one is active, held in m_AI.m_RuneFlopMagic, and it is not added to
	/// any battler's list.
	/// </summary>
	protected class RuneFlopMagic : BaseMagic
	{
		/// <summary>
		/// Destination kinds from the parameter 2 mask; when this is empty the effect never becomes
		/// active.
		/// </summary>
		public List<int> m_DestRunes;
		/// <summary>
		/// Cells waiting to be converted at the next OnAction.
		/// </summary>
		private List<int> m_Targets = new List<int>();

		public RuneFlopMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-持续回合，1-掩码,2-结果
			// Absolute end action, not reduced by resistance.
			m_TillAction = magicdata.nParam[ruleIndex, 0] + ai.Action;
			m_DestRunes = new List<int>();
			for (int i = 1; i <= (int)Rune.GRAY; i++)
			{
				if ((magicdata.nParam[ruleIndex, 2] & (1 << (i - 1))) != 0)
					m_DestRunes.Add(i);
			}
			// A newer effect replaces the active one and takes over its pending cells, sharing
			// that same list object.
			if (m_DestRunes.Count > 0)
			{   //保留之前的结果
				if(ai.m_RuneFlopMagic != null)
					m_Targets = ai.m_RuneFlopMagic.m_Targets;
				ai.m_RuneFlopMagic = this;
			}
		}
		
		/// <summary>
		/// True when the rune value's bit (value - 1) is set in the parameter 1 mask, so a mask of
		/// 3 targets SUN and MONTH.
		/// </summary>
		public bool IsTarget(int rune)
		{
			return (m_MagicData.nParam[m_nRuleIndex, 1] & (1 << (rune - 1))) != 0;
		}
		
		/// <summary>
		/// Called from EliminateRune before the board collapses. It counts removed cells per index
		/// modulo 3, and for each such group whose cell 9 + group holds a target kind it records
		/// cell 9 - 3*count + group: two removals in group 0 with a target at cell 9 record cell 3.
		/// </summary>
		public void OnEliminate(HashSet<int> eliminate)
		{
			int[] columns = new int[3];
			foreach(var temp in eliminate)
			{
				columns[temp % 3]++;
			}
			for(int i = 0; i < columns.Length; i++)
				if(columns[i] > 0 && IsTarget(m_AI.m_Runes[9 + i]))
					m_Targets.Add(9 - columns[i] * 3 + i);
		}
		
		/// <summary>
		/// Called by CreateRuneResult for each refilled cell; refills below index 9 that hold a
		/// target kind are recorded.
		/// </summary>
		public void OnFlop(int index)
		{
			if(index < 9 && IsTarget(m_AI.m_Runes[index]))
				m_Targets.Add(index);
		}
		
		/// <summary>
		/// Runs last in ExecuteBuff. A replaced effect returns false at once; the active one
		/// rewrites every recorded cell to a random destination kind, emits one rune record, clears
		/// the list and stays until its end action.
		/// </summary>
		public override bool OnAction(ref long addhp, ref long subhp)
		{
			if (m_AI.m_RuneFlopMagic != this)
				return false;

			if (m_Targets.Count > 0)
			{
				foreach(var rune in m_Targets)
					m_AI.m_Runes[rune] = m_DestRunes[Utility.GetRandomInt(m_AI.m_Random, m_DestRunes.Count)];
				m_AI.CreateRuneResult(m_Targets, null);
				m_Targets.Clear();
			}
			return base.OnAction(ref addhp, ref subhp);
		}
	}
	
	/// <summary>
	/// Resistance change lasting parameter 0 actions, cut by the target's own resistance only when
	/// cast by an opponent. Resistance shortens later poisons, seals and opponent-cast attribute
	/// effects.
	/// </summary>
	protected class ResistUpMagic : BaseMagic
	{
		public ResistUpMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-持续回合，1-抗性
			m_TillAction = magicdata.nParam[ruleIndex, 0];
			if(ai.IsEnemy(attacker, defender))
				m_TillAction -= (int)defender.m_CalcAttr.nResist;
			if (m_TillAction <= 0)
				return;
			m_TillAction += ai.Action;
			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
			defender.m_bNeedCalc = true;
		}
		
		/// <summary>
		/// Uses parameter 1 directly as the change; only the largest increase and the largest
		/// decrease across resistance effects are kept.
		/// </summary>
		public override void OnCalc(ref _ATTRIBDATA_ addattr, ref _ATTRIBDATA_ subattr)
		{
			int val = m_MagicData.nParam[m_nRuleIndex, 1];
			if (val > 0)
			{
				if (val > addattr.nResist)
					addattr.nResist = val;
			}
			else
			{
				if (val < subattr.nResist)
					subattr.nResist = val;
			}
		}
	}

	/// <summary>
	/// Layered shield: parameter 0 layers, each with a random type. A normal attack whose attacker
	/// type matches the outer layer removes that layer, and other damage is limited by parameter 1.
	/// </summary>
	protected class ShieldMagic : BaseMagic
	{
		/// <summary>
		/// Layer types; the last element is the outer layer that the next matching hit removes.
		/// </summary>
		public List<int> m_Shields = new List<int>();

		public ShieldMagic(BattleAI ai, _MAGICDATA_ magicdata, int ruleIndex, Battler attacker, Battler defender)
			: base(ai, magicdata, ruleIndex, attacker, defender)
		{   //0-厚度
			// A battler holds at most one shield; a second one does nothing and emits no record.
			foreach(var buff in defender.m_Magics)
				if (buff is ShieldMagic)
					return;

			defender.m_Magics.Add(this);
			ai.CreateBuffResult(defender);
			defender.m_bNeedCalc = true;
			// One layer per unit of parameter 0, each typed by GetRandomInt(1, 3).
			for (int i = 0; i < m_MagicData.nParam[m_nRuleIndex, 0]; i++)
				m_Shields.Add(Utility.GetRandomInt(ai.m_Random, 1, 3));
			ai.CreateShieldResult(defender, m_Shields);
		}
		
		public override bool OnHit(Battler attacker, _MAGICDATA_ magicdata, long input, ref long output)
		{
			// Heals, and hits that carry no magic data, pass through untouched.
			if (input >= 0 || magicdata == null)
				return base.OnHit(attacker, magicdata, input, ref output);

			// A matching normal hit strips the outer layer but keeps its full damage; when the
			// last layer goes the method returns false and the caller removes the shield.
			if (magicdata.IsNormal() && attacker.m_Type == m_Shields[m_Shields.Count - 1])
			{
				m_Shields.RemoveAt(m_Shields.Count - 1);
				m_AI.CreateShieldResult(m_Defender, m_Shields);
				return m_Shields.Count > 0;
			}
			else
			{
				// A hit that does not match does at most nParam[...,1] percent of the raw damage
				// (0 absorbs it).
				if (output < input * m_MagicData.nParam[m_nRuleIndex, 1] / 100)
					output = input * m_MagicData.nParam[m_nRuleIndex, 1] / 100;
				return base.OnHit(attacker, magicdata, input, ref output);
			}
		}
		
		public override bool OnAction(ref long addhp, ref long subhp)
		{
			return true;
		}
	}

	/// <summary>
	/// Base of passive effects built from a hero's peculiarity data. Passives receive hooks for
	/// actions, casts, recalculations, hits, HP changes, eliminations and reborns, and may gate
	/// their effect on m_Condition.
	/// </summary>
	protected class BasePecul
	{
		public _PECULIARITYDATA_ m_PeculData;
		public int m_nRuleIndex;
		public BattleAI m_AI;
		/// <summary>
		/// The passive built from the previous rule of the same data, or null for the first rule;
		/// CreatePeculiarity chains them so that a condition rule gates the rules after it.
		/// </summary>
		public BattleAI.BasePecul m_Condition;

		public BasePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
		{
			m_AI = ai;
			m_PeculData = peculData;
			m_nRuleIndex = index;
			m_Condition = condition;
		}
		
		public virtual void OnAction()
		{
		}

		public virtual void OnCast(Battler attacker, _MAGICDATA_ magicdata)
		{
		}
		
		public virtual void OnCalc(Battler battler)
		{
		}

		public virtual void OnHit(Battler attacker, Battler defender, long input, ref long output)
		{
		}
		
		public virtual void OnHPChange(Battler defender, long delta, long now, long max)
		{
		}

		public virtual void OnEliminate(HashSet<int> eliminate)
		{
		}

		public virtual void OnReborn(long max)
		{
		}

		/// <summary>
		/// True when there is no condition or the condition chain holds; condition passives
		/// override this to also require their own state.
		/// </summary>
		public virtual bool OnCondition()
		{
			return m_Condition == null || m_Condition.OnCondition();
		}
		
		/// <summary>
		/// Comparison codes: 0 is x != y, 1 is x == y, 2 is x &lt; y, 3 is x &gt; y, 4 is x &lt;=
		/// y, 5 is x &gt;= y, and any other code passes.
		/// </summary>
		public static bool Compare(int func, long x, long y)
		{
			if (func == 0)
				return x != y;
			if (func == 1)
				return x == y;
			if (func == 2)
				return x < y;
			if (func == 3)
				return x > y;
			if (func == 4)
				return x <= y;
			if (func == 5)
				return x >= y;
			return true;
		}
	}

	/// <summary>
	/// Scales hero attributes during CalcAttr by percentages: parameter 0 for maximum HP, 1 for
	/// attack, 2 for recovery, each ignored when 0 or less.
	/// </summary>
	protected class AttrRatePecul : BasePecul
	{
		public AttrRatePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-生命洗练, 1-攻击洗练, 2-恢复洗练
		}

		/// <summary>
		/// Runs for HeroBattler only, after the condition chain, and only when the type and element
		/// filters are 0 or match.
		/// </summary>
		public override void OnCalc(BattleAI.Battler battler)
		{
			if (!(battler is BattleAI.HeroBattler))
				return;
			if(m_Condition != null && !m_Condition.OnCondition())
				return;
			if (m_PeculData.cType != 0 && m_PeculData.cType != battler.m_Type)
				return;
			if (m_PeculData.cElement != 0 && m_PeculData.cElement != battler.m_Element)
				return;
			// Parameter 0 of 120 turns a maximum HP of 1000 into 1200; the constructor sums each
			// hero's recalculated maximum into the pool, so this scaling reaches the pooled
			// maximum there.
			if (m_PeculData.nParam[m_nRuleIndex, 0] > 0)
				battler.m_CalcAttr.nMaxHP = battler.m_CalcAttr.nMaxHP * m_PeculData.nParam[m_nRuleIndex, 0] / 100;
			if (m_PeculData.nParam[m_nRuleIndex, 1] > 0)
				battler.m_CalcAttr.nATK = battler.m_CalcAttr.nATK * m_PeculData.nParam[m_nRuleIndex, 1] / 100;
			if (m_PeculData.nParam[m_nRuleIndex, 2] > 0)
				battler.m_CalcAttr.nResume = battler.m_CalcAttr.nResume * m_PeculData.nParam[m_nRuleIndex, 2] / 100;
		}
	}
	
	/// <summary>
	/// Same scaling as AttrRatePecul, applied only to PVPBattler.
	/// </summary>
	protected class PVPAttrRatePecul : BasePecul
	{
		public PVPAttrRatePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-生命洗练, 1-攻击洗练, 2-恢复洗练
		}

		public override void OnCalc(BattleAI.Battler battler)
		{
			if (!(battler is BattleAI.PVPBattler))
				return;
			if(m_Condition != null && !m_Condition.OnCondition())
				return;
			if (m_PeculData.cType != 0 && m_PeculData.cType != battler.m_Type)
				return;
			if (m_PeculData.cElement != 0 && m_PeculData.cElement != battler.m_Element)
				return;
			if (m_PeculData.nParam[m_nRuleIndex, 0] > 0)
				battler.m_CalcAttr.nMaxHP = battler.m_CalcAttr.nMaxHP * m_PeculData.nParam[m_nRuleIndex, 0] / 100;
			if (m_PeculData.nParam[m_nRuleIndex, 1] > 0)
				battler.m_CalcAttr.nATK = battler.m_CalcAttr.nATK * m_PeculData.nParam[m_nRuleIndex, 1] / 100;
			if (m_PeculData.nParam[m_nRuleIndex, 2] > 0)
				battler.m_CalcAttr.nResume = battler.m_CalcAttr.nResume * m_PeculData.nParam[m_nRuleIndex, 2] / 100;
		}
	}

	/// <summary>
	/// HP-threshold condition for the passives chained after it. Parameter 0 is a Compare code, and
	/// the threshold is parameter 1 percent of maximum HP plus parameter 2. New results go into
	/// m_NextCond and only become m_Cond at the next cast or recalculation, so a change in the
	/// middle of a step does not switch the gated effects until then.
	/// </summary>
	protected class CondHPPecul : BasePecul
	{
		protected bool m_Cond;
		protected bool m_NextCond;

		public CondHPPecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-比较函数，1-百分比，2-数值
			// Starts as though HP were at 100 percent: code 2 with parameter 1 of 30 compares 100
			// < 30, so it starts false.
			m_Cond = m_NextCond = Compare(peculData.nParam[m_nRuleIndex, 0], (long)100, peculData.nParam[m_nRuleIndex, 1]);
		}
		
		public override void OnCast(BattleAI.Battler attacker, _MAGICDATA_ magicdata)
		{
			m_Cond = m_NextCond;
		}
		
		public override void OnCalc(BattleAI.Battler battler)
		{
			m_Cond = m_NextCond;
		}

		/// <summary>
		/// Reacts to hero HP only. With a maximum of 2000, parameter 1 of 30 and parameter 2 of 0
		/// the threshold is 600; at HP 500 code 2 yields true, and if that differs from the
		/// committed state every hero is flagged for recalculation.
		/// </summary>
		public override void OnHPChange(BattleAI.Battler defender, long delta, long now, long max)
		{
			if (!(defender is BattleAI.HeroBattler))
				return;
			m_NextCond = Compare(m_PeculData.nParam[m_nRuleIndex, 0], now, max * m_PeculData.nParam[m_nRuleIndex, 1] / 100 + m_PeculData.nParam[m_nRuleIndex, 2]);
			if(m_NextCond != m_Cond)
				foreach (var battler in m_AI.m_Battlers)
				{
					if(battler != null && battler is BattleAI.HeroBattler)
						battler.m_bNeedCalc = true;
				}
		}

		/// <summary>
		/// Evaluates with HP at maximum, flags heroes if the result differs, and commits it at once
		/// instead of waiting for the next cast.
		/// </summary>
		public override void OnReborn(long max)
		{
			m_NextCond = Compare(m_PeculData.nParam[m_nRuleIndex, 0], max, max * m_PeculData.nParam[m_nRuleIndex, 1] / 100 + m_PeculData.nParam[m_nRuleIndex, 2]);
			if(m_NextCond != m_Cond)
				foreach (var battler in m_AI.m_Battlers)
				{
					if(battler != null && battler is BattleAI.HeroBattler)
						battler.m_bNeedCalc = true;
				}
			m_Cond = m_NextCond;
		}

		public override bool OnCondition()
		{
			if(!base.OnCondition())
				return false;
			return m_Cond;
		}
	}

	/// <summary>
	/// Same as CondHPPecul, but it watches PVPBattler HP and flags PVPBattler battlers.
	/// </summary>
	protected class PVPCondHPPecul : BasePecul
	{
		protected bool m_Cond;
		protected bool m_NextCond;

		public PVPCondHPPecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-比较函数，1-百分比，2-数值
			m_Cond = m_NextCond = Compare(peculData.nParam[m_nRuleIndex, 0], (long)100, peculData.nParam[m_nRuleIndex, 1]);
		}
		
		public override void OnCast(BattleAI.Battler attacker, _MAGICDATA_ magicdata)
		{
			m_Cond = m_NextCond;
		}
		
		public override void OnCalc(BattleAI.Battler battler)
		{
			m_Cond = m_NextCond;
		}

		public override void OnHPChange(BattleAI.Battler defender, long delta, long now, long max)
		{
			if (!(defender is BattleAI.PVPBattler))
				return;
			m_NextCond = Compare(m_PeculData.nParam[m_nRuleIndex, 0], now, max * m_PeculData.nParam[m_nRuleIndex, 1] / 100 + m_PeculData.nParam[m_nRuleIndex, 2]);
			if(m_NextCond != m_Cond)
				foreach (var battler in m_AI.m_Battlers)
				{
					if(battler != null && battler is BattleAI.PVPBattler)
						battler.m_bNeedCalc = true;
				}
		}
		
		public override void OnReborn(long max)
		{
			m_NextCond = Compare(m_PeculData.nParam[m_nRuleIndex, 0], max, max * m_PeculData.nParam[m_nRuleIndex, 1] / 100 + m_PeculData.nParam[m_nRuleIndex, 2]);
			if(m_NextCond != m_Cond)
				foreach (var battler in m_AI.m_Battlers)
				{
					if(battler != null && battler is BattleAI.PVPBattler)
						battler.m_bNeedCalc = true;
				}
			m_Cond = m_NextCond;
		}
		
		public override bool OnCondition()
		{
			if(!base.OnCondition())
				return false;
			return m_Cond;
		}
	}

	/// <summary>
	/// Reduces damage taken by heroes: parameter 0 is a percentage of the hit (negative values
	/// increase it) and parameter 1 a fixed amount added back. The condition chain and the attacker
	/// type and element filters apply.
	/// </summary>
	protected class ReducePecul : BasePecul
	{
		public ReducePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-减伤百分比（负数*-1，正数伤害上升）， 1-固定减少伤害
		}

		public override void OnHit(BattleAI.Battler attacker, BattleAI.Battler defender, long input, ref long output)
		{
			if (!(defender is BattleAI.HeroBattler))
				return;
			if(m_Condition != null && !m_Condition.OnCondition())
				return;
			if (m_PeculData.cType != 0 && m_PeculData.cType != attacker.m_Type)
				return;
			if (m_PeculData.cElement != 0 && m_PeculData.cElement != attacker.m_Element)
				return;
			if (input < 0)
			{
				// Parameter 0 of 20 on a -500 hit gives -400, then parameter 1 of 50 gives -350;
				// DamageMagic zeroes the result if it turns positive.
				output -= input * m_PeculData.nParam[m_nRuleIndex, 0] / 100;
				output += m_PeculData.nParam[m_nRuleIndex, 1];
			}
		}
	}

	/// <summary>
	/// PVPBattler counterpart of ReducePecul.
	/// </summary>
	protected class PVPReducePecul : BasePecul
	{
		public PVPReducePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-减伤百分比（负数*-1，正数伤害上升）， 1-固定减少伤害
		}
		
		public override void OnHit(BattleAI.Battler attacker, BattleAI.Battler defender, long input, ref long output)
		{
			if (!(defender is BattleAI.PVPBattler))
				return;
			if(m_Condition != null && !m_Condition.OnCondition())
				return;
			if (m_PeculData.cType != 0 && m_PeculData.cType != attacker.m_Type)
				return;
			if (m_PeculData.cElement != 0 && m_PeculData.cElement != attacker.m_Element)
				return;
			if (input < 0)
			{
				output -= input * m_PeculData.nParam[m_nRuleIndex, 0] / 100;
				output += m_PeculData.nParam[m_nRuleIndex, 1];
			}
		}
	}

	/// <summary>
	/// Saves the hero team once the pooled HP reaches 0: parameter 0 percent of the pooled maximum
	/// plus parameter 1 is restored, up to parameter 2 times, where 0 means no limit.
	/// </summary>
	protected class AvoidDeadPecul : BasePecul
	{
		protected int m_Count;
		
		public AvoidDeadPecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-剩余血量百分比， 1-固定血， 2-发动次数
		}

		public override void OnHPChange(BattleAI.Battler defender, long delta, long now, long max)
		{
			if (!(defender is BattleAI.HeroBattler))
				return;
			if(m_Condition != null && !m_Condition.OnCondition())
				return;
			if (now > 0)
				return;
			// The count only advances when a limit is set; with a limit of 1 the first save goes
			// through and the second is refused.
			if (m_PeculData.nParam[m_nRuleIndex, 2] > 0 && ++m_Count > m_PeculData.nParam[m_nRuleIndex, 2])
				return;

			// Removes hero death records already queued in this step so the save is not shown as a
			// death.
			for (int i = 0; i < m_AI.m_ActionResules.Count; i++)
			{
				if (m_AI.m_ActionResules[i] is BattleAI.DeadResult && m_AI.m_Battlers[m_AI.m_ActionResules[i].owner] is BattleAI.HeroBattler)
					m_AI.m_ActionResules.RemoveAt(i--);
			}
			// A maximum of 2000 with parameter 0 of 10 and parameter 1 of 50 restores 250 HP.
			// Callers that read the pooled HP right after this see it restored and so emit no new
			// death.
			m_AI.m_HerosHP = m_PeculData.nParam[m_nRuleIndex, 0] * m_AI.m_HerosMaxHP / 100 + m_PeculData.nParam[m_nRuleIndex, 1];
			// Reports a delta of 1 with the ratio after the restore.
			m_AI.CreateHPResult(defender, 1, false, (float)m_AI.m_HerosHP / m_AI.m_HerosMaxHP, 0);
		}
	}

	/// <summary>
	/// Variant for PVPBattler defenders with the same count and record removal; it writes the
	/// restored amount into the AI's pooled hero HP fields.
	/// </summary>
	protected class PVPAvoidDeadPecul : BasePecul
	{
		protected int m_Count;
		
		public PVPAvoidDeadPecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-剩余血量百分比， 1-固定血， 2-发动次数
		}

		public override void OnHPChange(BattleAI.Battler defender, long delta, long now, long max)
		{
			if (!(defender is BattleAI.PVPBattler))
				return;
			if(m_Condition != null && !m_Condition.OnCondition())
				return;
			if (now > 0)
				return;
			if (m_PeculData.nParam[m_nRuleIndex, 2] > 0 && ++m_Count > m_PeculData.nParam[m_nRuleIndex, 2])
				return;
			
			for (int i = 0; i < m_AI.m_ActionResules.Count; i++)
			{
				if (m_AI.m_ActionResules[i] is BattleAI.DeadResult && m_AI.m_Battlers[m_AI.m_ActionResules[i].owner] is BattleAI.PVPBattler)
					m_AI.m_ActionResules.RemoveAt(i--);
			}
			m_AI.m_HerosHP = m_PeculData.nParam[m_nRuleIndex, 0] * m_AI.m_HerosMaxHP / 100 + m_PeculData.nParam[m_nRuleIndex, 1];
			m_AI.CreateHPResult(defender, 1, false, (float)m_AI.m_HerosHP / m_AI.m_HerosMaxHP, 0);
		}
	}

	/// <summary>
	/// Condition on the size of the last elimination: true while Compare(parameter 0, cells
	/// removed, parameter 1) holds. Each change flags every hero for recalculation.
	/// </summary>
	protected class CondEliminatePecul : BasePecul
	{
		protected int m_Eliminate;
		protected bool m_Cond;

		public CondEliminatePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   // 0：等于	1：不等于	2：小于	    3：大于     4：小于等于 	5：大于等于
		}

		/// <summary>
		/// A hero skill cast resets the count to 0; then, for any hero cast, a true condition that
		/// no longer holds with the current count turns false.
		/// </summary>
		public override void OnCast(BattleAI.Battler attacker, _MAGICDATA_ magicdata)
		{
			if (!(attacker is BattleAI.HeroBattler))
				return;
			if (!magicdata.IsNormal())
				m_Eliminate = 0;
			if (m_Cond && m_Cond != Compare(m_PeculData.nParam[m_nRuleIndex, 0], m_Eliminate, m_PeculData.nParam[m_nRuleIndex, 1]))
			{
				m_Cond = !m_Cond;
				foreach(var battler in m_AI.m_Battlers)
					if(battler != null && battler is BattleAI.HeroBattler)
						battler.m_bNeedCalc = true;
			}
		}
		
		/// <summary>
		/// Re-evaluates with the number of cells just removed: code 5 with parameter 1 of 6 becomes
		/// true after removing 7 cells.
		/// </summary>
		public override void OnEliminate(HashSet<int> eliminate)
		{
			m_Eliminate = eliminate.Count;
			if(m_Cond != Compare(m_PeculData.nParam[m_nRuleIndex, 0], m_Eliminate, m_PeculData.nParam[m_nRuleIndex, 1]))
			{
				m_Cond = !m_Cond;
				foreach(var battler in m_AI.m_Battlers)
					if(battler != null && battler is BattleAI.HeroBattler)
						battler.m_bNeedCalc = true;
			}
		}
		
		public override bool OnCondition()
		{
			if(!base.OnCondition())
				return false;
			return m_Cond;
		}
	}

	/// <summary>
	/// Each step, when its condition holds, converts runes on cells 0-8 into kinds from the
	/// parameter 1 mask; target choice and the cap work as in ChangeMagic.
	/// </summary>
	protected class ChangePecul : BasePecul
	{
		protected List<int> m_DestRunes = new List<int>();

		public ChangePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-掩码,1-掩码,2-转换个数
			for (int i = 1; i <= (int)Rune.GRAY; i++)
			{
				if ((m_PeculData.nParam[m_nRuleIndex, 1] & (1 << (i - 1))) != 0)
					m_DestRunes.Add(i);
			}
		}

		/// <summary>
		/// Called once per step from the normal elimination coroutine, after ExecuteBuff.
		/// </summary>
		public override void OnAction()
		{
			if (m_DestRunes.Count <= 0)
				return;
			if(m_Condition != null && !m_Condition.OnCondition())
				return;

			List<int> targets;
			if (m_PeculData.nParam[m_nRuleIndex, 0] == 0)
				targets = GetRandomTargets();
			else
				targets = GetMaskTargets();
			//获得一定比率
			if(m_PeculData.nParam[m_nRuleIndex, 2] > 0 && targets.Count > m_PeculData.nParam[m_nRuleIndex, 2])
			{
				for (int i = 0; i < m_PeculData.nParam[m_nRuleIndex, 2]; i++)
				{
					int index = Utility.GetRandomInt(m_AI.m_Random, targets.Count);
					int temp = targets[index];
					targets[index] = targets[i];
					targets[i] = temp;
				}
				targets.RemoveRange(m_PeculData.nParam[m_nRuleIndex, 2], targets.Count - m_PeculData.nParam[m_nRuleIndex, 2]);
			}
			foreach(var destrune in targets)
			{
				m_AI.m_Runes[destrune] = m_DestRunes[Utility.GetRandomInt(m_AI.m_Random, m_DestRunes.Count)];
			}
			if (targets.Count > 0)
				m_AI.CreateRuneResult(targets, null);
		}

		private List<int> GetRandomTargets()
		{
			// Groups only cells 0-8, each kind equally likely regardless of how many cells hold
			// it.
			SortedList<int, List<int>> temp = new SortedList<int, List<int>>();
			for (int i = 0; i < 9; i++)
			{
				List<int> list;
				if (!temp.TryGetValue(m_AI.m_Runes[i], out list))
				{
					list = new List<int>();
					temp.Add(m_AI.m_Runes[i], list);
				}
				list.Add(i);
			}
			return temp.Values[Utility.GetRandomInt(m_AI.m_Random, temp.Count)];
		}

		private List<int> GetMaskTargets()
		{ 
			List<int> res = new List<int>();
			for (int i = 0; i < 9; i++)
			{
				if ((m_PeculData.nParam[m_nRuleIndex, 0] & (1 << (m_AI.m_Runes[i] - 1))) != 0)
					res.Add(i);
			}
			return res;
		}
	}

	/// <summary>
	/// Heals the first battler slot each step by parameter 0 percent of its recovery attribute; in
	/// the hero layout that slot is a hero, so the pooled HP rises.
	/// </summary>
	protected class ResumePecul : BasePecul
	{
		public ResumePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-恢复百分比
		}

		public override void OnAction()
		{
			Battler defender = m_AI.m_Battlers[0];
			if(defender.HP <= 0)
				return;
			// Recovery 300 with parameter 0 of 50 heals 150.
			long hp = defender.m_CalcAttr.nResume * m_PeculData.nParam[m_nRuleIndex, 0] / 100;
			// AddHP returns the old HP, so the record and HP-change hooks appear only if the heal
			// changed it; at full HP nothing is emitted.
			if (defender.AddHP(hp) != defender.HP)
			{
				m_AI.CreateHPResult(defender, hp, false, (float)defender.HP / defender.MaxHP, 0);
				foreach(var pecul in m_AI.m_Peculs)
					pecul.OnHPChange(defender, hp, defender.HP, defender.MaxHP);
			}
			if (defender.HP <= 0)
				m_AI.CreateDeadResult(defender);
		}
	}

	/// <summary>
	/// Heals the battler at index heroes + 1, the middle of the three opposing slots; if that slot
	/// is out of range or empty nothing happens.
	/// </summary>
	protected class PVPResumePecul : BasePecul
	{
		public PVPResumePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-恢复百分比
		}

		public override void OnAction()
		{
			Battler defender = null;
			if(m_AI.m_Protocol.heros.Length+1 < m_AI.m_Battlers.Length)
				defender = m_AI.m_Battlers[m_AI.m_Protocol.heros.Length+1];
			else
				return;

			if(defender == null || defender.HP <= 0)
				return;
			long hp = defender.m_CalcAttr.nResume * m_PeculData.nParam[m_nRuleIndex, 0] / 100;
			if (defender.AddHP(hp) != defender.HP)
			{
				m_AI.CreateHPResult(defender, hp, false, (float)defender.HP / defender.MaxHP, 0);
				foreach(var pecul in m_AI.m_Peculs)
					pecul.OnHPChange(defender, hp, defender.HP, defender.MaxHP);
			}
			if (defender.HP <= 0)
				m_AI.CreateDeadResult(defender);
		}
	}

	/// <summary>
	/// Scales the battle's money by parameter 0 percent and experience by parameter 1 percent once,
	/// at construction, and only if the condition chain already holds then; 150 turns 200 money
	/// into 300.
	/// </summary>
	protected class GainPecul : BasePecul
	{
		public GainPecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-掩码, 1-掩码, 2-掩码
			if (m_Condition != null && !m_Condition.OnCondition())
				return;
			ai.m_GainMoney = ai.m_GainMoney * m_PeculData.nParam[m_nRuleIndex, 0] / 100;
			ai.m_GainExp = ai.m_GainExp * m_PeculData.nParam[m_nRuleIndex, 1] / 100;
		}
	}

	/// <summary>
	/// Fixed condition: true only if every non-zero parameter names an element found among the
	/// player's heroes, so parameters 2, 0, 4 need both element 2 and element 4 present.
	/// </summary>
	protected class CondHeroElementPecul : BasePecul
	{
		protected bool m_Cond;

		public CondHeroElementPecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-属性, 1-属性, 2-属性
			HashSet<int> heroElements = new HashSet<int>();
			foreach(var hero in ai.m_Protocol.heros)
				heroElements.Add(hero.element);

			m_Cond = true;
			if (peculData.nParam[m_nRuleIndex, 0] != 0 && !heroElements.Contains(peculData.nParam[m_nRuleIndex, 0]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 1] != 0 && !heroElements.Contains(peculData.nParam[m_nRuleIndex, 1]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 2] != 0 && !heroElements.Contains(peculData.nParam[m_nRuleIndex, 2]))
				m_Cond = false;
		}
		
		public override bool OnCondition()
		{
			if(!base.OnCondition())
				return false;
			return m_Cond;
		}
	}
	
	/// <summary>
	/// As CondHeroElementPecul, but over the defending PVP team read from protocol.param, skipping
	/// entries with uniqID 0.
	/// </summary>
	protected class PVPCondHeroElementPecul : BasePecul
	{
		protected bool m_Cond;
		
		public PVPCondHeroElementPecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-属性, 1-属性, 2-属性
			HashSet<int> heroElements = new HashSet<int>();
			var defs = new DB_PVP_DATA();
			// Parses the parameter string after turning every '#' into ','.
			defs.Parse(ai.m_Protocol.param.Replace("#", ","));
			foreach(var hero in defs.DefTeams)
			{
				if (hero.uniqID != 0)
					heroElements.Add(hero.element);
			}

			m_Cond = true;
			if (peculData.nParam[m_nRuleIndex, 0] != 0 && !heroElements.Contains(peculData.nParam[m_nRuleIndex, 0]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 1] != 0 && !heroElements.Contains(peculData.nParam[m_nRuleIndex, 1]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 2] != 0 && !heroElements.Contains(peculData.nParam[m_nRuleIndex, 2]))
				m_Cond = false;
		}
		
		public override bool OnCondition()
		{
			if(!base.OnCondition())
				return false;
			return m_Cond;
		}
	}

	/// <summary>
	/// Same all-must-be-present rule as CondHeroElementPecul, applied to hero types.
	/// </summary>
	protected class CondHeroTypePecul : BasePecul
	{
		protected bool m_Cond;

		public CondHeroTypePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-兵种, 1-兵种, 2-兵种
			HashSet<int> heroTypes = new HashSet<int>();
			foreach(var hero in ai.m_Protocol.heros)
				heroTypes.Add(hero.type);

			m_Cond = true;
			if (peculData.nParam[m_nRuleIndex, 0] != 0 && !heroTypes.Contains(peculData.nParam[m_nRuleIndex, 0]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 1] != 0 && !heroTypes.Contains(peculData.nParam[m_nRuleIndex, 1]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 2] != 0 && !heroTypes.Contains(peculData.nParam[m_nRuleIndex, 2]))
				m_Cond = false;
		}
		
		public override bool OnCondition()
		{
			if(!base.OnCondition())
				return false;
			return m_Cond;
		}
	}

	/// <summary>
	/// Type check over the defending PVP team parsed from protocol.param.
	/// </summary>
	protected class PVPCondHeroTypePecul : BasePecul
	{
		protected bool m_Cond;
		
		public PVPCondHeroTypePecul(BattleAI ai, _PECULIARITYDATA_ peculData, int index, BattleAI.BasePecul condition)
			: base(ai, peculData, index, condition)
		{   //0-兵种, 1-兵种, 2-兵种
			HashSet<int> heroTypes = new HashSet<int>();
			var defs = new DB_PVP_DATA();
			defs.Parse(ai.m_Protocol.param.Replace("#", ","));
			foreach(var hero in defs.DefTeams)
			{
				if (hero.uniqID != 0)
					heroTypes.Add(hero.type);
			}

			m_Cond = true;
			if (peculData.nParam[m_nRuleIndex, 0] != 0 && !heroTypes.Contains(peculData.nParam[m_nRuleIndex, 0]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 1] != 0 && !heroTypes.Contains(peculData.nParam[m_nRuleIndex, 1]))
				m_Cond = false;
			if (peculData.nParam[m_nRuleIndex, 2] != 0 && !heroTypes.Contains(peculData.nParam[m_nRuleIndex, 2]))
				m_Cond = false;
		}
		
		public override bool OnCondition()
		{
			if(!base.OnCondition())
				return false;
			return m_Cond;
		}
	}

	/// <summary>
	/// Base of every record a step leaves in m_ActionResules; owner is the battler index, left at 0
	/// by board-wide records.
	/// </summary>
	public class ActionResult
	{
		public int owner;			//召唤者
		public string name;			//召唤者名字
	}

	public class AttackResult : ActionResult
	{
		public _MAGICDATA_ magicdata;
		public uint effect;
		public List<int> defenders;

		public override string ToString()
		{ 
			string res = name + " attack " + magicdata.pName + "(" + magicdata.id + ") to ";
			foreach(var d in defenders)
				res += d + ", ";
			return res;
		}
	}
	
	public class MissResult : ActionResult
	{
		public override string ToString()
		{ 
			return name + " miss";
		}
	}

	/// <summary>
	/// delta is the requested change, not the HP actually gained or lost after clamping; rate is
	/// current HP over maximum, floored at 0 by CreateHPResult.
	/// </summary>
	public class HPResult : ActionResult
	{
		public long delta;			//血量增减（受击者）
		public bool critical;		//暴击
		public float rate;			//血量剩余比率（趴地者）
		public int hit;				//连击序列

		public override string ToString()
		{ 
			return name + " jump " + delta;
		}
	}

	public class HurtResult : ActionResult
	{
		public override string ToString()
		{ 
			return name + " hurt";
		}
	}

	public class DeadResult : ActionResult
	{
		public override string ToString()
		{ 
			return name + " dead";
		}
	}
	
	public class RebornResult : ActionResult
	{
		public override string ToString()
		{ 
			return name + " reborn";
		}
	}

	/// <summary>
	/// Snapshot of a battler's effects built by CreateBuffResult: the listed magic data, net attack
	/// and defence change, the furthest reported end for raising and lowering effects, and the
	/// effect ids to show.
	/// </summary>
	public class BuffResult : ActionResult
	{
		public List<_MAGICDATA_> magicdatas;	//魔法组
		public int Atk;							//新攻击力
		public int PosAtkRound;					//加攻剩余回合
		public int NegAtkRound;					//削攻剩余回合
		public int Def;							//新防御力
		public int PosDefRound;					//加防剩余回合
		public int NegDefRound;					//削防剩余回合
		public bool Seal;						//封技
		public bool Reduce;						//减伤
		public bool ResistUp;					//抗性

		//各个buff的特效
		public uint AtkUpEffect;
		public uint DefUpEffect;
		public uint AtkDownEffect;
		public uint DefDownEffect;
		public uint SealEffect;
		public uint ReduceEffect;
		public uint ResistUpEffect;
		
		private static BuffResult g_Empty;
		/// <summary>
		/// One lazily created shared instance with every field at its default; any change made to
		/// it is seen by every user.
		/// </summary>
		public static BuffResult Empty
		{
			get
			{
				if (g_Empty == null)
				{
					g_Empty = new BuffResult();
					g_Empty.Atk = 0;
					g_Empty.PosAtkRound = 0;
					g_Empty.NegAtkRound = 0;
					g_Empty.Def = 0;
					g_Empty.PosDefRound = 0;
					g_Empty.NegDefRound = 0;
					g_Empty.Seal = false;
					g_Empty.Reduce = false;
					g_Empty.ResistUp = false;
					g_Empty.AtkUpEffect = 0;
					g_Empty.DefUpEffect = 0;
					g_Empty.AtkDownEffect = 0;
					g_Empty.DefDownEffect = 0;
					g_Empty.SealEffect = 0;
					g_Empty.ReduceEffect = 0;
					g_Empty.ResistUpEffect = 0;
				}
				return g_Empty;
			}
		}

		public override string ToString()
		{ 
			string res = name + " buff ";
			foreach(var m in magicdatas)
				res += m.pName + ", ";
			return res;
		}
	}

	/// <summary>
	/// Copy of all 16 board cells and per-cell multipliers; targets lists cells converted by an
	/// effect, or is null for ordinary refills.
	/// </summary>
	public class RuneResult : ActionResult
	{
		public int[] runes;				//当前符文
		public List<int> targets;		//目标位置
		public int[] multiply;			//消除后倍率

		public override string ToString()
		{ 
			string res = "rune ";
			foreach(var m in runes)
				res += m + ", ";
			return res;
		}
	}

	/// <summary>
	/// limit is true when the limit phase starts and false when it ends.
	/// </summary>
	public class LimitResult : ActionResult
	{
		public bool limit;				//解封

		public override string ToString()
		{ 
			return "limit " + limit;
		}
	}

	public class ShieldResult : ActionResult
	{
		public int[] shields;			//当前盾

		public override string ToString()
		{ 
			string res = name + " shield ";
			for (int i = 0; i < shields.Length; i++)
				res += shields[i] + ", ";
			return res;
		}
	}

	public class PuzzleResult : ActionResult
	{
		public _MAGICDATA_ magicdata;	//解密魔法

		public override string ToString()
		{ 
			return name + " puzzle " + magicdata.pName;
		}
	}
	
	public class DropResult : ActionResult
	{
		public _HERODATA_ herodata;		//掉的英雄数据
		public _ITEMDATA_ itemdata;		//掉的道具数据
		public byte rank;			//掉的英雄数据
		public override string ToString()
		{ 
			string res = name + "drop ";
			if (herodata != null)
				res += herodata.pName + "(" + herodata.id + "," + rank + "),";
			if (itemdata != null)
				res += itemdata.pName + "(" + itemdata.pName + ")";
			return res;
		}
	}
	
	/// <summary>
	/// The arrays start empty rather than null so ToString works on a fresh instance.
	/// </summary>
	public class MonsterResult : ActionResult
	{
		public _MONSTERDATA_[] monsterDatas;	//怪物数据
		public byte[] types;		//战士、猎手、术士
		public byte[] elements;			//五种属性

		public MonsterResult()
		{
			monsterDatas = new _MONSTERDATA_[0];
			types = new byte[0];
			elements = new byte[0];
		}

		public override string ToString()
		{ 
			string res = "monster ";
			foreach(var m in monsterDatas)
				if (m != null)
					res += m.pName + "(" + m.id + "), ";
			return res;
		}
	}
	
	public class BonusLinkResult : ActionResult
	{
		public uint[] BonusLinks;	//属性连携

		public override string ToString()
		{ 
			string res = name + " bonus_link ";
			for (int i = 0; i < BonusLinks.Length; i++)
				res += BonusLinks[i] + ", ";
			return res;
		}
	}

	/// <summary>
	/// Target selector indexed by a magic's range code through m_RangeFuncs; each selector stores
	/// its result in m_SameRange.
	/// </summary>
	protected delegate List<Battler> RangeFunc(Battler attacker);

	protected _VESTIGESDATA_ m_VestigesData;
	protected _POINTDATA_ m_PointData;
	/// <summary>
	/// Difficulty chosen in the constructor; it selects every per-difficulty table read from point
	/// and monster data.
	/// </summary>
	public _POINTDATA_.Type m_NowType;
	
	protected M2C_CreateBattle m_Protocol;
	/// <summary>
	/// Seeded from protocol.seed; every random draw in this class goes through it, so the same seed
	/// and order list reproduce the same battle.
	/// </summary>
	protected TELRELIN.Random m_Random;
	
	/// <summary>
	/// Step sequence of the current action, null when idle; during a limit phase LoadOrder refuses
	/// order 0 while one is pending.
	/// </summary>
	protected CoroutineManager.Coroutine m_Coroutine;
	/// <summary>
	/// Every drop in the battle; CreateDeadResult adds to it.
	/// </summary>
	public List<DropResult> m_Drops;		//英雄和道具掉落
	/// <summary>
	/// Heroes at 0..heroes-1, then three monster or opponent slots; empty slots are null.
	/// </summary>
	protected Battler[] m_Battlers;			//英雄战士

	/// <summary>
	/// Pooled hero HP shared by every HeroBattler; HeroBattler.AddHP keeps it within
	/// 0..m_HerosMaxHP.
	/// </summary>
	public long m_HerosHP;		//门客生命
	public long m_HerosMaxHP;		//门客生命
	
	public long m_GainExp;			//获得经验
	public long m_GainMoney;		//获得金钱
	/// <summary>
	/// One counter per hero index, raised by each accepted CastMagic.
	/// </summary>
	public int[] m_GainSkillExp;	//获得技能经验
	/// <summary>
	/// One counter per hero index, raised by each elimination that completes that hero's puzzle.
	/// </summary>
	public int[] m_GainPuzzleExp;	//获得拼图经验

	/// <summary>
	/// 1-based wave number; it passes the wave count once the last wave is cleared, which keeps
	/// Boss true.
	/// </summary>
	public int m_Round = 1;		//第几波
	/// <summary>
	/// Action counter, advanced once per side change in the normal elimination step; cooldowns and
	/// effect ends are absolute values of it.
	/// </summary>
	protected int m_nAction;

	/// <summary>
	/// Board cells 0-15. Only 0-11 may be eliminated, the cell below a cell is its index minus 4,
	/// and 0 marks an empty cell until CreateRuneResult refills it.
	/// </summary>
	public int[] m_Runes = new int[16];
	/// <summary>
	/// Indexed by magic range code; the constructor fills codes 0-15.
	/// </summary>
	protected RangeFunc[] m_RangeFuncs = new RangeFunc[16];
	/// <summary>
	/// Percent multiplier per board cell, carried with its rune when the rune falls and reset to
	/// 100 when the cell is eliminated or converted.
	/// </summary>
	protected int[] m_Multiply = new int[]{100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, };    //倍率	
	
	/// <summary>
	/// Accepted orders in arrival order, exposed through Orders for replay.
	/// </summary>
	private List<short> m_Orders = new List<short>();	//用于记录序列
	/// <summary>
	/// Battler index where a hero's single-target search starts; 0 when unset or after that battler
	/// dies.
	/// </summary>
	protected int m_MainTarget;		//序列核心为调用
	/// <summary>
	/// Last selected target list, reused by range code 1 so later rules of a magic hit the same
	/// targets.
	/// </summary>
	protected List<Battler> m_SameRange = new List<Battler>();	//本次验证范围目标
	/// <summary>
	/// Leader passives created by the constructor; all battlers share them and each passive filters
	/// by battler kind.
	/// </summary>
	protected List<BasePecul> m_Peculs = new List<BasePecul>();
	/// <summary>
	/// The single active rune-converting effect, or null.
	/// </summary>
	protected RuneFlopMagic m_RuneFlopMagic;	//活动符文调整魔法
	/// <summary>
	/// Steps left in the limit phase; 0 or less means normal play.
	/// </summary>
	protected int m_Limit;		//三消队参加活动，每回合3消减1，最大10
	
	public string m_Log = string.Empty;
	/// <summary>
	/// Records of the latest step, cleared at the start of each step and read by the caller after
	/// each coroutine yield.
	/// </summary>
	public List<ActionResult> m_ActionResules = new List<ActionResult>();
	/// <summary>
	/// Ordered rune kinds that a multi-kind elimination must match; when empty, multi-kind
	/// eliminations are refused.
	/// </summary>
	private uint[] m_BonusLinks = new uint[0];
	
	/// <summary>
	/// Order matters here. The first wave, board and rune link come before any hero exists, and
	/// leader passives (from hero 0 and from heroes marked as friend leaders, skipped for point
	/// group 4000) are created before the heroes so that each hero's first CalcAttr includes them.
	/// </summary>
	protected BattleAI(_VESTIGESDATA_ vestigesData, _POINTDATA_ pointData, M2C_CreateBattle protocol)
	{
		// Range codes 0-15; a magic's cRange value indexes this table directly.
		m_RangeFuncs[0] = RangeFuncNone;
		m_RangeFuncs[1] = RangeFuncSame;
		m_RangeFuncs[2] = RangeFuncOurSingle;
		m_RangeFuncs[3] = RangeFuncEnemySingle;
		m_RangeFuncs[4] = RangeFuncOurAll;
		m_RangeFuncs[5] = RangeFuncEnemyAll;
		m_RangeFuncs[6] = RangeFuncOurRandom;
		m_RangeFuncs[7] = RangeFuncEnemyRandom;
		m_RangeFuncs[8] = RangeFuncOurThree;
		m_RangeFuncs[9] = RangeFuncEnemyThree;
		m_RangeFuncs[10] = RangeFuncOurType1;
		m_RangeFuncs[11] = RangeFuncEnemyType1;
		m_RangeFuncs[12] = RangeFuncOurType2;
		m_RangeFuncs[13] = RangeFuncEnemyType2;
		m_RangeFuncs[14] = RangeFuncOurType3;
		m_RangeFuncs[15] = RangeFuncEnemyType3;

		m_VestigesData = vestigesData;
		m_PointData = pointData;
		// Protocol values 0, 1 and 2 map to EASY, NORMAL and HARD; anything else falls back to
		// EASY.
		if (protocol.NowType == 0)
			m_NowType = _POINTDATA_.Type.EASY;
		else if (protocol.NowType == 1)
			m_NowType = _POINTDATA_.Type.NORMAL;
		else if (protocol.NowType == 2)
			m_NowType = _POINTDATA_.Type.HARD;
		else
			m_NowType = _POINTDATA_.Type.EASY;

		m_Protocol = protocol;
		m_Random = new TELRELIN.Random(m_Protocol.seed);
		// Point money and experience scaled by protocol percentages: 200 at rate 150 gives 300.
		m_GainMoney = pointData.nMoney(m_NowType) * protocol.rate_money / 100;
		m_GainExp = pointData.nExp(m_NowType) * protocol.rate_exp / 100;
		m_GainSkillExp = new int[protocol.heros.Length];
		m_GainPuzzleExp = new int[protocol.heros.Length];
		Array.Clear(m_GainSkillExp, 0, protocol.heros.Length);
		Array.Clear(m_GainPuzzleExp, 0, protocol.heros.Length);
		m_Drops = new List<DropResult>();
		// Three monster slots after the heroes.
		m_Battlers = new Battler[protocol.heros.Length + 3];
		
		//第一轮生成
		CreateMonsterResult();
		// Refills the whole empty board and emits the first rune record.
		CreateRuneResult(null, null);
		// Draws the rune link order for the first wave.
		SetBonusLink();

		//被动技增益
		if (pointData.uGroup != 4000)
		{
			//队长
			for (int i = 0; i < protocol.heros.Length; i++)
				if (i == 0 || protocol.heros[i].IsFriendLeader())
					CreatePeculiarity(protocol.heros[i].PeculiarityData, 1);
		}

		//初始化战士
		m_HerosMaxHP = 0;
		// Null hero entries are skipped and leave their slot empty.
		for (int i = 0; i < protocol.heros.Length; i++)
		{
			if (protocol.heros[i] == null)
				continue;

			HeroBattler battler = new HeroBattler();
			m_Battlers[i] = battler;
			battler.m_AI = this;
			battler.m_Hero = protocol.heros[i];
			battler.m_nIndex = i;
			// Heroes beyond the feeling array use raw attributes; the others gain feeling/300
			// percent, so feeling 3000 gives 110 percent.
			if (i >= protocol.feeling.Length)
				battler.m_InitAttr = protocol.heros[i].Attr;
			else
				battler.m_InitAttr = protocol.heros[i].Attr * (100 + protocol.feeling[i] / 300) / 100;	//好感度
			battler.m_Element = protocol.heros[i].element;
			battler.m_Type = protocol.heros[i].type;
			// Ready at the skill's cooldown counted from the current action, or never when the
			// hero has no skill.
			battler.m_Cooldown = protocol.heros[i].MagicData != null ? Action + protocol.heros[i].MagicData.nCD : int.MaxValue;
			battler.CalcAttr();
			// The pooled maximum is the sum of each hero's recalculated maximum HP, and the team
			// starts at full.
			m_HerosMaxHP += battler.m_CalcAttr.nMaxHP;
		}
		m_HerosHP = m_HerosMaxHP;
	}

	public int Action
	{
		get
		{
			return m_nAction;
		}
	}

	/// <summary>
	/// True on the last wave and after it.
	/// </summary>
	public virtual bool Boss
	{
		get
		{
			return m_Round >= m_PointData.nRound(m_NowType).Length;
		}
	}
	
	/// <summary>
	/// Tutorial protocol types and vestige id 5000 pick subclasses; everything else gets this
	/// class.
	/// </summary>
	public static BattleAI CreateBattle(_VESTIGESDATA_ vestigesData, _POINTDATA_ pointData, M2C_CreateBattle protocol)
	{
		if(protocol is M2C_CreateTutorialBattle)
			return new TutorialBattle(vestigesData, pointData, protocol);
		else if(protocol is M2C_CreateTutorialBattle2)
			return new TutorialBattle2(vestigesData, pointData, protocol);
		else if(protocol is M2C_CreateTutorialBattle3)
			return new TutorialBattle3(vestigesData, pointData, protocol);
		else if(vestigesData.id == 5000)
			return new PVPBattle(vestigesData, pointData, protocol);
		return new BattleAI(vestigesData, pointData, protocol);
	}
	
	//需要再加载
	public short[] Orders
	{
		get
		{
			// Returns a copy, so callers cannot change the recorded list.
			return m_Orders.ToArray();
		}
	}

	/// <summary>
	/// Decodes one order and returns whether it was accepted; accepted orders are appended to
	/// m_Orders. 0 ends a limit phase, a positive value is a bitmask of cells 0-11, values at or
	/// below -28673 are reborn tickets, and other negatives are complemented: a result below the
	/// hero count casts that hero's skill (order -1 is hero 0), and a higher one picks that battler
	/// as main target (with three heroes, order -5 picks battler 4).
	/// </summary>
	public bool LoadOrder(short order)
	{
		// With no limit phase the order is accepted and does nothing; while a step is still
		// pending it is refused; otherwise the limit phase ends.
		if (order == 0)
		{
			if (m_Limit <= 0)
				return true;
			if (m_Coroutine != null)
				return false;
			m_Limit = 0;
		}
		else if (order > 0)
		{
			// Bits 0-11 select cells, so order 7 removes cells 0, 1 and 2; higher bits are
			// ignored.
			HashSet<int> eliminate = new HashSet<int>();
			for (int i = 0; i < 12; i++)
			{
				if ((order & (1 << i)) != 0)
					eliminate.Add(i);
			}
			if (!EliminateRune(eliminate))
				return false;
		}
		else if (order >= short.MinValue && order <= -28673)
		{
			if (!Reborn(order))
				return false;
		}
		else if (~order < m_Protocol.heros.Length)
		{
			if (!CastMagic(~order))
				return false;
		}
		else if (~order >= m_Protocol.heros.Length)
		{
			// Consecutive target changes collapse: if the last recorded order picked the current
			// main target, it is replaced rather than kept.
			if(m_MainTarget > 0 && m_Orders.Count > 0 && ~m_Orders[m_Orders.Count - 1] == m_MainTarget)
				m_Orders.RemoveAt(m_Orders.Count - 1);
			m_MainTarget = ~order;
			// Dropping the coroutine abandons any unplayed part of the current step.
			m_Coroutine = null;
		}
		else
			return false;
		m_Orders.Add(order);
		return true;
	}
	
	public virtual void LoadOrder(short[] orders)
	{
		m_Orders.Clear();
		// Replays a full list: each accepted order's step runs to completion before the next
		// order, and replay stops at the first refused order.
		for (int i = 0; i < orders.Length && LoadOrder(orders[i]); i++)				//判断有效性
		{
			while (ExecuteMain()) ;
		}
	}
	
	public int MainTarget
	{
		get
		{
			return m_MainTarget;
		}
	}

	//目标范围
	protected List<Battler> RangeFuncNone(Battler attacker)
	{
		// Range 0: no targets; this also resets the shared list.
		return m_SameRange = new List<Battler>();
	}
	
	/// <summary>
	/// Range 1: the list picked by the previous selector, shared rather than copied.
	/// </summary>
	protected List<Battler> RangeFuncSame(Battler attacker)
	{
		return m_SameRange;
	}
	
	/// <summary>
	/// Range 2: the caster itself.
	/// </summary>
	protected List<Battler> RangeFuncOurSingle(Battler attacker)
	{
		List<Battler> battlers = new List<Battler>();
		battlers.Add(attacker);
		return m_SameRange = battlers;
	}
	
	//寻找第一个非空且为对方阵营目标
	protected List<Battler> RangeFuncEnemySingle(Battler attacker)
	{
		// Range 3: one living opponent, or an empty list when none is alive.
		List<Battler> battlers = new List<Battler>();
		for (int i = 0; i < m_Battlers.Length; i++)
		{
			// A hero searches from the main target onward and wraps around; a monster always takes
			// the first living enemy. The early return also updates m_SameRange, so a later
			// "Same" rule uses this target.
			Battler battler = attacker is HeroBattler ? 
				m_Battlers[(i + m_MainTarget) % m_Battlers.Length] : m_Battlers[i];
			//找到血不为0且对方阵营
			if (battler == null || battler.HP <= 0 || !IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
			return m_SameRange = battlers;
		}
		return m_SameRange = battlers;
	}

	//本方所有存活
	protected List<Battler> RangeFuncOurAll(Battler attacker)
	{
		// Range 4: every living ally, the caster included.
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}

	//敌方所有
	protected List<Battler> RangeFuncEnemyAll(Battler attacker)
	{
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || !IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}
	
	/// <summary>
	/// Range 6: one random living ally, placed in slot 0 with the rest trimmed.
	/// </summary>
	protected List<Battler> RangeFuncOurRandom(Battler attacker)
	{
		List<Battler> battlers = RangeFuncOurAll(attacker);
		if(battlers.Count <= 1)
			return m_SameRange = battlers;
		battlers[0] = battlers[Utility.GetRandomInt(m_Random, battlers.Count)];
		battlers.RemoveRange(1, battlers.Count - 1);
		return m_SameRange = battlers;
	}
	
	protected List<Battler> RangeFuncEnemyRandom(Battler attacker)
	{
		List<Battler> battlers = RangeFuncEnemyAll(attacker);
		if(battlers.Count <= 1)
			return m_SameRange = battlers;
		battlers[0] = battlers[Utility.GetRandomInt(m_Random, battlers.Count)];
		battlers.RemoveRange(1, battlers.Count - 1);
		return m_SameRange = battlers;
	}
	
	/// <summary>
	/// Range 8: up to three random living allies by partial shuffle; with three or fewer, all are
	/// kept.
	/// </summary>
	protected List<Battler> RangeFuncOurThree(Battler attacker)
	{
		List<Battler> battlers = RangeFuncOurAll(attacker);
		if(battlers.Count <= 3)
			return m_SameRange = battlers;
		for (int i = 0; i < 3; i++)
		{
			int index = Utility.GetRandomInt(m_Random, battlers.Count);
			Battler temp = battlers[index];
			battlers[index] = battlers[i];
			battlers[i] = temp;
		}
		battlers.RemoveRange(3, battlers.Count - 3);
		return m_SameRange = battlers;
	}

	protected List<Battler> RangeFuncEnemyThree(Battler attacker)
	{
		List<Battler> battlers = RangeFuncEnemyAll(attacker);
		if (battlers.Count <= 3)
			return m_SameRange = battlers;
		for (int i = 0; i < 3; i++)
		{
			int index = Utility.GetRandomInt(m_Random, battlers.Count);
			Battler temp = battlers[index];
			battlers[index] = battlers[i];
			battlers[i] = temp;
		}
		battlers.RemoveRange(3, battlers.Count - 3);
		return m_SameRange = battlers;
	}
	
	//以下按兵种选择目标
	protected List<Battler> RangeFuncOurType1(Battler attacker)
	{
		// Ranges 10-15 pick living allies or opponents of battler type 1, 2 or 3.
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || battler.m_Type != 1 || IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}
	
	protected List<Battler> RangeFuncEnemyType1(Battler attacker)
	{
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || battler.m_Type != 1 || !IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}
	
	protected List<Battler> RangeFuncOurType2(Battler attacker)
	{
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || battler.m_Type != 2 || IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}
	
	protected List<Battler> RangeFuncEnemyType2(Battler attacker)
	{
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || battler.m_Type != 2 || !IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}
	
	protected List<Battler> RangeFuncOurType3(Battler attacker)
	{
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || battler.m_Type != 3 || IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}
	
	protected List<Battler> RangeFuncEnemyType3(Battler attacker)
	{
		List<Battler> battlers = new List<Battler>();
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0 || battler.m_Type != 3 || !IsEnemy(attacker, battler))
				continue;
			battlers.Add(battler);
		}
		return m_SameRange = battlers;
	}

	/// <summary>
	/// Only two HeroBattlers or two MonsterBattlers count as allies; any pair involving a
	/// PVPBattler is treated as opponents.
	/// </summary>
	protected bool IsEnemy(Battler a, Battler b)
	{
		//判断方阵，不同方阵为敌人
		if (a is HeroBattler && b is HeroBattler)
			return false;
		if (a is MonsterBattler && b is MonsterBattler)
			return false;
		return true;
	}

	//活动符文
	public bool IsRuneFlop()
	{
		return m_RuneFlopMagic != null;
	}
	
	/// <summary>
	/// Rune kinds the active flop effect targets; empty when none is active.
	/// </summary>
	public List<int> GetTargetRune()
	{
		List<int> list = new List<int>();
		if (IsRuneFlop())
		{
			for (int i = 1; i <= (int)Rune.GRAY; i++)
			{
				if (m_RuneFlopMagic.IsTarget(i))
					list.Add(i);
			}
		}
		return list;
	}

	/// <summary>
	/// Requires an active flop effect; check IsRuneFlop first.
	/// </summary>
	public List<int> GetDestRune()
	{
		if(m_RuneFlopMagic.m_DestRunes != null)
			return m_RuneFlopMagic.m_DestRunes;
		return new List<int>();
	}

	//=========================================================================
	//创建被动技
	protected void CreatePeculiarity(_PECULIARITYDATA_ peculdata, byte faction)
	{
		// Null data adds nothing. Faction 2 builds the PVP variants, where some rules have no form
		// and are skipped; any other faction builds the normal ones.
		if (peculdata == null)
			return;

		// Tracks the last passive created and passes it as the condition of the next; rules that
		// produce nothing leave the chain unchanged.
		BasePecul peculself = null;
		for (int i = 0; i < peculdata.cRule.Length; i++)
		{
			BasePecul pecul = null;
			if (faction == 2)
			{   //pvp方阵
				switch (peculdata.cRule[i])
				{
					case _PECULIARITYDATA_.Rule.AttrRate: pecul = new PVPAttrRatePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.CondHP: pecul = new PVPCondHPPecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.Reduce: pecul = new PVPReducePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.AvoidDead: pecul = new PVPAvoidDeadPecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.CondEliminate: break;	//暂无，战斗中使用中间结果代替
					case _PECULIARITYDATA_.Rule.Change: break;			//暂无，麻烦
					case _PECULIARITYDATA_.Rule.Resume: pecul = new PVPResumePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.Gain: break;			//暂无
					case _PECULIARITYDATA_.Rule.CondHeroElement: pecul = new PVPCondHeroElementPecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.CondHeroType: pecul = new PVPCondHeroTypePecul(this, peculdata, i, peculself); break;
				}
			}
			else
			{
				switch (peculdata.cRule[i])
				{
					case _PECULIARITYDATA_.Rule.AttrRate: pecul = new AttrRatePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.CondHP: pecul = new CondHPPecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.Reduce: pecul = new ReducePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.AvoidDead: pecul = new AvoidDeadPecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.CondEliminate: pecul = new CondEliminatePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.Change: pecul = new ChangePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.Resume: pecul = new ResumePecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.Gain: pecul = new GainPecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.CondHeroElement: pecul = new CondHeroElementPecul(this, peculdata, i, peculself); break;
					case _PECULIARITYDATA_.Rule.CondHeroType: pecul = new CondHeroTypePecul(this, peculdata, i, peculself); break;
				}
			}
			if (pecul != null)
			{
				m_Peculs.Add(pecul);
				peculself = pecul;
			}
		}
	}

	//=========================================================================
	//生成序列
	protected void CreateAttackResult(Battler attacker, _MAGICDATA_ magicdata, uint effect, List<Battler> defenders)
	{
		// Records the caster, the magic, an effect id and the target indices; ExecuteCast passes
		// the magic's group as the effect and calls this only for the first rule.
		AttackResult result = new AttackResult();
		result.owner = attacker.m_nIndex;
		result.name = attacker.Name;
		result.magicdata = magicdata;
		result.effect = effect;
		result.defenders = new List<int>(defenders.Count);
		foreach (Battler defender in defenders)
			result.defenders.Add(defender.m_nIndex);
		m_ActionResules.Add(result);
	}
	
	protected void CreateMissResult(Battler defender)
	{
		MissResult result = new MissResult();
		result.owner = defender.m_nIndex;
		result.name = defender.Name;
		m_ActionResules.Add(result);
	}

	//hit可正负
	protected void CreateHPResult(Battler defender, long delta, bool critical, float rate, int hit)
	{
		HPResult result = new HPResult();
		result.owner = defender.m_nIndex;
		result.name = defender.Name;
		result.delta = delta;
		result.critical = critical;
		// Monster HP can go below 0, so the ratio is floored for display.
		result.rate = Math.Max(rate, 0);
		result.hit = hit;
		m_ActionResules.Add(result);
	}

	//gottenHP为负数
	protected void CreateHurtResult(Battler defender)
	{
		HurtResult result = new HurtResult();
		result.owner = defender.m_nIndex;
		result.name = defender.Name;
		m_ActionResules.Add(result);
	}
	
	//可重载，生成开始
	protected virtual void CreateDeadResult(Battler defender)
	{
		// Pooled HP makes one hero's death every hero's death, so a record is made for each hero.
		if (defender is HeroBattler)
		{   //门客死立刻全表死亡
			foreach(var battler in m_Battlers)
				if (battler != null && battler is HeroBattler)
				{
					DeadResult tempresult = new DeadResult();
					tempresult.owner = battler.m_nIndex;
					tempresult.name = battler.Name;
					m_ActionResules.Add(tempresult);
				}
		}
		else
		{
			DeadResult result = new DeadResult();
			result.owner = defender.m_nIndex;
			result.name = defender.Name;
			m_ActionResules.Add(result);
		}
		
		// A dying monster with a drop records it and then clears drops from every monster still in
		// the slots, so at most one drop is recorded per wave.
		if (defender is MonsterBattler)
		{   //掉落
			MonsterBattler battler = defender as MonsterBattler;
			if (battler.m_DropHero != null || battler.m_DropItem != null)
			{
				DropResult tempresult = new DropResult();
				tempresult.owner = battler.m_nIndex;
				tempresult.name = battler.Name;
				tempresult.itemdata = battler.m_DropItem;
				tempresult.herodata = battler.m_DropHero;
				tempresult.rank = battler.m_MonsterData.cDropRank(m_NowType);
				m_ActionResules.Add(tempresult);
				m_Drops.Add(tempresult);
				//老怪之死
				foreach(var battler2 in m_Battlers)
				{
					if (battler2 != null && battler2 is MonsterBattler)
					{
						(battler2 as MonsterBattler).m_DropHero = null;
						(battler2 as MonsterBattler).m_DropItem = null;
					}
				}
			}
		}
		//核心死亡情况下
		if (m_MainTarget != 0 && defender.m_nIndex == m_MainTarget)
			m_MainTarget = 0;
		//清除buff，必须遍历，测试方便，只有死亡战士才有buff
		if (defender is HeroBattler)
			foreach(var battler in m_Battlers)
			{
				// Before this, a dead main target resets the search start to 0. A hero death
				// clears every hero's effects, a monster clears only its own, and either way the
				// battlers are flagged for recalculation.
				if (battler != null && battler.m_Magics.Count > 0 && battler is HeroBattler)
				{
					battler.m_Magics.Clear();
					battler.m_bNeedCalc = true;
				}
			}
		else if (defender.m_Magics.Count > 0)
		{
			defender.m_Magics.Clear();
			defender.m_bNeedCalc = true;
		}
	}
	
	protected void CreateRebornResult(Battler defender)
	{
		RebornResult result = new RebornResult();
		result.owner = defender.m_nIndex;
		result.name = defender.Name;
		m_ActionResules.Add(result);
	}

	protected void CreateBuffResult(Battler defender)
	{
		// Recalculates first, so the net attack and defence and each effect's m_Delta are current;
		// the net values are cut to int for the record.
		_ATTRIBDATA_ addattr = defender.CalcAttr();
		BuffResult result = new BuffResult();
		result.owner = defender.m_nIndex;
		result.name = defender.Name;
		result.magicdatas = new List<_MAGICDATA_>(defender.m_Magics.Count);
		result.PosAtkRound = 0;
		result.NegAtkRound = 0;
		result.PosDefRound = 0;
		result.NegDefRound = 0;
		foreach (BaseMagic magic in defender.m_Magics)
		{
			result.magicdatas.Add(magic.m_MagicData);
			// For end values, the largest Round in each direction wins; the effect id comes from
			// whichever matching effect is last in the list.
			if (magic is AttackUpMagic)
			{
				if ((magic as AttackUpMagic).Delta > 0 && magic.Round() > result.PosAtkRound)
					result.PosAtkRound = magic.Round();
				else if ((magic as AttackUpMagic).Delta < 0 && magic.Round() > result.NegAtkRound)
					result.NegAtkRound = magic.Round();
				//保留特效
				if ((magic as AttackUpMagic).Delta > 0 && magic.m_MagicData != null)
					result.AtkUpEffect = (uint)magic.m_MagicData.nParam[magic.m_nRuleIndex, 3];
				else if ((magic as AttackUpMagic).Delta < 0 && magic.m_MagicData != null)
					result.AtkDownEffect = (uint)magic.m_MagicData.nParam[magic.m_nRuleIndex, 3];
			}
			if (magic is AttackUpTimeMagic)
			{
				if ((magic as AttackUpTimeMagic).Delta > 0 && magic.Round() > result.PosAtkRound)
					result.PosAtkRound = magic.Round();
				else if ((magic as AttackUpTimeMagic).Delta < 0 && magic.Round() > result.NegAtkRound)
					result.NegAtkRound = magic.Round();
			}
			if (magic is DefendUpMagic)
			{
				if ((magic as DefendUpMagic).Delta > 0 && magic.Round() > result.PosDefRound)
					result.PosDefRound = magic.Round();
				else if ((magic as DefendUpMagic).Delta < 0 && magic.Round() > result.NegDefRound)
					result.NegDefRound = magic.Round();
				//保留特效
				if ((magic as DefendUpMagic).Delta > 0 && magic.m_MagicData != null)
					result.DefUpEffect = (uint)magic.m_MagicData.nParam[magic.m_nRuleIndex, 3];
				else if ((magic as DefendUpMagic).Delta < 0 && magic.m_MagicData != null)
					result.DefDownEffect = (uint)magic.m_MagicData.nParam[magic.m_nRuleIndex, 3];
			}
			// Seal, reduction and resistance effects only set a flag and an effect id.
			if (magic is SealMagic)
			{
				result.Seal = true;
				if (magic.m_MagicData != null)	//中间结果，解除封印为null
					result.SealEffect = (uint)magic.m_MagicData.nParam[magic.m_nRuleIndex, 3];
			}
			else if (magic is ReduceMagic)
			{
				result.Reduce = true;
				if (magic.m_MagicData != null)
					result.ReduceEffect = (uint)magic.m_MagicData.nParam[magic.m_nRuleIndex, 3];
			}
			else if (magic is ResistUpMagic)
			{
				result.ResistUp = true;
				if (magic.m_MagicData != null)
					result.ResistUpEffect = (uint)magic.m_MagicData.nParam[magic.m_nRuleIndex, 3];
			}
		}
		result.Atk = (int)addattr.nATK;
		result.Def = (int)addattr.nDEF;
		m_ActionResules.Add(result);
	}

	protected virtual void CreateRuneResult(List<int> targets, SortedList<int, int> eliminateTypes)
	{
		//补全
		for (int i = 0; i < m_Runes.Length; i++)
		{
			// Every empty cell on the whole board is refilled from the point's rune weights, with
			// values starting at 1, and the flop effect is told about each refill.
			if (m_Runes[i] == 0)
			{
				//宝石的种类
				m_Runes[i] = Utility.CumulativeDistribution(m_Random, m_PointData.nRuneProb) + 1;
				if (m_RuneFlopMagic != null)
					m_RuneFlopMagic.OnFlop(i);
			}
		}
		// For each kind removed two or more at a time, one random cell in 0-11 that now holds that
		// kind gets 100 + count * MAX_LIMIT percent: four SUN runes give a SUN cell 140.
		if (eliminateTypes != null)
		{
			List<int> temp = new List<int>();
			foreach(var kvpair in eliminateTypes)
			{
				if (kvpair.Value < 2)
					continue;
				temp.Clear();
				for (int i = 0; i < 12; i++)
				{
					if (m_Runes[i] == kvpair.Key)
						temp.Add(i);
				}
				//不产生效果
				if (temp.Count > 0)
					m_Multiply[temp[Utility.GetRandomInt(m_Random, temp.Count)]] = 100 + kvpair.Value * MAX_LIMIT;
			}
		}
		//活动符文调整的结果
		if (targets != null)
		{
			// Cells converted by an effect lose their multiplier.
			foreach(int _ in targets)
				m_Multiply[_] = 100;
		}
		RuneResult result = new RuneResult();
		// The record holds copies, so later board changes do not alter it.
		result.runes = new List<int>(m_Runes).ToArray();
		result.targets = targets == null ? null : new List<int>(targets);
		result.multiply = new List<int>(m_Multiply).ToArray();
		m_ActionResules.Add(result);
	}
	
	protected void CreateLimitResult()
	{
		LimitResult result = new LimitResult();
		result.limit = m_Limit > 0;
		m_ActionResules.Add(result);
	}
	
	protected void CreateShieldResult(Battler defender, List<int> shields)
	{
		ShieldResult result = new ShieldResult();
		result.owner = defender.m_nIndex;
		result.shields = shields.ToArray();
		m_ActionResules.Add(result);
	}
	
	protected void CreatePuzzleResult(Battler attacker, _MAGICDATA_ magicdata)
	{
		PuzzleResult result = new PuzzleResult();
		result.owner = attacker.m_nIndex;
		result.magicdata = magicdata;
		m_ActionResules.Add(result);
	}

	//=========================================================================
	public virtual Winner GetWinnder()
	{
		// Scans living battlers; any living non-hero, PVPBattlers included, counts on the monster
		// side.
		bool hero = false;
		bool monster = false;
		foreach(var battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0)
				continue;
			if (battler is HeroBattler)
				hero = true;
			else
				monster = true;
		}
		if (!hero)
			return Winner.MONSTER;
		if (!monster)
			return Winner.HERO;
		return Winner.DEUCE;
	}
	
	//不同英雄触发相同消除效果后才消除
	//消除并刷新，改写序列，实时记录魔法是否可以发动
	protected bool EliminateRune(HashSet<int> eliminate)
	{
		// Validates and performs one elimination: tallies kinds and multipliers, enforces the rune
		// link, collapses and refills the board, decides each hero's magic and puzzle for the
		// step, then installs the step coroutine. It returns false, with the board unchanged, for
		// an empty set, a cell outside 0-11 or a refused kind combination.
		m_ActionResules.Clear();
		if(eliminate.Count <= 0)
			return false;
		//类型和种类不检查
		SortedList<int, int> eliminateTypes = new SortedList<int, int>();
		// Per-kind multiplier product, indexed by rune value 1-6.
		long[] buff = new long[]{100L, 100L, 100L, 100L, 100L, 100L, 100L};//重新计数倍率
		foreach(var temp in eliminate)
		{
			if(temp < 0 || temp >= 12)
				return false;
			//五色不连携
			if (m_Runes[temp] == (int)Rune.COLOR)
				continue;
			// COLOR runes neither count as a kind nor multiply.
			if (eliminateTypes.ContainsKey(m_Runes[temp]))
				++eliminateTypes[m_Runes[temp]];
			else
				eliminateTypes.Add(m_Runes[temp], 1);
			// Cells marked 140 and 120 give 100 * 140 / 100 * 120 / 100 = 168 percent for that
			// kind.
			buff[m_Runes[temp]] = buff[m_Runes[temp]] * m_Multiply[temp] / 100;
		}
		//限制处理
		if(eliminateTypes.Count > 1)
		{
			// With more than one kind, the kinds must be exactly the first entries of the link
			// order: links STAR, SUN, HEAL accept {STAR, SUN} because j reaches 2, but refuse
			// {SUN, HEAL} because j stays 0.
			int j = 0;
			//[0,3)或[0,4)
			for (; j < GetBonusLink().Length; j++)
				if (!eliminateTypes.ContainsKey((int)GetBonusLink()[j]))
					break;
			if (j != eliminateTypes.Count)
				return false;
		}
		
		//活动符文调整
		if (m_RuneFlopMagic != null)
			m_RuneFlopMagic.OnEliminate(eliminate);
		
		//消除与下落
		for(int i = 0; i < m_Runes.Length; i++)
		{
			// Ascending order lets lower cells settle before upper ones: with cells 0 and 4
			// removed, cell 8 drops to 0 and then cell 12 drops to 4. Falling cells carry their
			// multipliers.
			if (eliminate.Contains(i))	//消除
			{
				m_Runes[i] = 0;
				m_Multiply[i] = 100;
			}
			else if (i >= 12 && m_Runes[i - 4] == 0 && m_Runes[i - 8] == 0 && m_Runes[i - 12] == 0)	//下落
			{
				m_Runes[i - 12] = m_Runes[i];
				m_Runes[i] = 0;
				m_Multiply[i - 12] = m_Multiply[i];
				m_Multiply[i] = 100;
			}
			else if (i >= 8 && m_Runes[i - 4] == 0 && m_Runes[i - 8] == 0)	//下落
			{
				m_Runes[i - 8] = m_Runes[i];
				m_Runes[i] = 0;
				m_Multiply[i - 8] = m_Multiply[i];
				m_Multiply[i] = 100;
			}
			else if (i >= 4 && m_Runes[i - 4] == 0)	//下落
			{
				m_Runes[i - 4] = m_Runes[i];
				m_Runes[i] = 0;
				m_Multiply[i - 4] = m_Multiply[i];
				m_Multiply[i] = 100;
			}
		}
		
		//一般结果，连携消除
		CreateRuneResult(null, eliminateTypes);

		//计算该步序列剩余中间结果
		foreach(var baseps in m_Peculs)		//封印等
			baseps.OnEliminate(eliminate);
		// Chooses each hero's magic and multiplier for this step.
		foreach(var battler in m_Battlers)		//记录可技能施放
		{
			if(!(battler is HeroBattler))
				continue;
			uint attackSkillID;
			// A hero attacks when its type matches a removed kind; a pure HEAL elimination uses
			// group 1; an elimination of COLOR cells only uses the normal attack at level count +
			// 12; otherwise there is no attack.
			if (eliminateTypes.ContainsKey((int)(battler as HeroBattler).m_Type))
				attackSkillID = (battler as HeroBattler).m_Hero.HeroData.uNormalAttack;
			else if(eliminateTypes.Count == 1 && eliminateTypes.ContainsKey((int)Rune.HEAL))
				attackSkillID = 1; //1为无
			else if(eliminateTypes.Count == 0 && eliminate.Count > 0)
				attackSkillID = (battler as HeroBattler).m_Hero.HeroData.uNormalAttack;
			else
				attackSkillID = 0;
			// The level is the number of removed cells, COLOR cells included: removing 4 gives
			// level 4, and 4 COLOR-only cells give level 16.
			if (attackSkillID != 0)
				(battler as HeroBattler).m_MagicData = 
					_MAGICDATA_.GetMagicGroupLevel(attackSkillID, eliminateTypes.Count == 0 && eliminate.Count > 0 ? (byte)(eliminate.Count + 12) : (byte)eliminate.Count);
			else
				(battler as HeroBattler).m_MagicData = null;
			// The matching kind's product becomes the hero's damage multiplier, or HEAL's product
			// for group 1.
			if (attackSkillID == 1)	//无，使用心形的值
				(battler as HeroBattler).m_Multiply = buff[(int)Rune.HEAL];
			else
				(battler as HeroBattler).m_Multiply = buff[(int)(battler as HeroBattler).m_Type];

			(battler as HeroBattler).m_PuzzleMagicData = (battler as HeroBattler).m_Hero.PuzzleMagicData;
			// The puzzle magic survives only if at most one kind was removed and that kind is the
			// hero's, the removal size equals the puzzle length, and every puzzle cell was
			// removed.
			if(eliminateTypes.Count > 1)
				(battler as HeroBattler).m_PuzzleMagicData = null;
			else if(eliminateTypes.Count > 0 && !eliminateTypes.ContainsKey((int)(battler as HeroBattler).m_Type))
				(battler as HeroBattler).m_PuzzleMagicData = null;
			else if((battler as HeroBattler).m_Hero.HeroData.nPuzzle.Length != eliminate.Count)
				(battler as HeroBattler).m_PuzzleMagicData = null;
			if((battler as HeroBattler).m_PuzzleMagicData != null)
				foreach(int uniqID in (battler as HeroBattler).m_Hero.HeroData.nPuzzle)
					if(!eliminate.Contains(uniqID))
						(battler as HeroBattler).m_PuzzleMagicData = null;

			// Puzzle experience counts each completed puzzle.
			if((battler as HeroBattler).m_PuzzleMagicData != null)
				m_GainPuzzleExp[(battler as HeroBattler).m_nIndex]++;
		}

		//3消解除限制，更新序列
		if (m_Limit <= 0 && eliminate.Count >= 12 && !eliminateTypes.ContainsKey((int)Rune.GRAY))
			m_Limit = MAX_LIMIT;

		// Removing all twelve cells with no GRAY among them starts a limit phase of MAX_LIMIT
		// steps if none is active, and the phase selects the limited step sequence.
		if (m_Limit > 0)
			m_Coroutine = new CoroutineManager.Coroutine(EliminateRuneLimit());
		else
			m_Coroutine = new CoroutineManager.Coroutine(EliminateRune());
		return true;
	}
	
	//魔法施放，查看魔法效果，决定是否改变序列
	protected bool CastMagic(int i)
	{
		// Casts hero i's skill if the hero exists, is ready, is unsealed as of its last
		// recalculation, is under the cast limit and has a skill. The step coroutine is installed
		// first and ExecuteCast runs at once, so the first yield plays the cast.
		if (i >= m_Battlers.Length)
			return false;
		HeroBattler battler = m_Battlers[i] as HeroBattler;
		if (battler == null || Action < battler.m_Cooldown || !battler.m_EnableCast || battler.m_CastCount >= HeroBattler.MAX_CAST_COUNT || battler.m_Hero.MagicData == null)
			return false;
		
		m_Coroutine = new CoroutineManager.Coroutine(CastMagic());
		battler.m_Cooldown = Action + battler.m_Hero.MagicData.nCD;
		battler.m_CastCount++;
		// The cooldown restarts from the current action, and the multiplier is reset so the skill
		// ignores the last elimination's product.
		battler.m_Multiply = 100;
		m_GainSkillExp[i]++;

		m_ActionResules.Clear();
		ExecuteCast(battler, battler.m_Hero.MagicData);
		return true;
	}
	
	//玩家复活
	protected bool Reborn(short ticket)
	{
		// Tickets sit at odd indices 1, 3, 5 and so on; a matching ticket is used up by zeroing
		// it.
		int i = 1;
		for (; i < m_Protocol.reborn_ticket.Length; i += 2)
		{
			if (m_Protocol.reborn_ticket[i] == ticket)
				break;
		}
		if (i >= m_Protocol.reborn_ticket.Length)
			return false;
		m_Protocol.reborn_ticket[i] = 0;
		
		m_Coroutine = new CoroutineManager.Coroutine(Reborn());
		m_ActionResules.Clear();

		// Passives hear of the reborn first; then each hero adds 99999 to the pool, clamped at the
		// maximum, shows full health and loses all effects.
		foreach(var pecul in m_Peculs)
			pecul.OnReborn(m_HerosMaxHP);
		for (i = 0; i < m_Battlers.Length; i++)
		{
			var battler = m_Battlers[i] as HeroBattler;
			if(battler == null)
				continue;
			battler.AddHP(99999L);
			CreateHPResult(battler, 99999L, false, 1, 0);
			//清理buff
			battler.m_Magics.Clear();
			battler.CalcAttr();
			CreateBuffResult(battler);
		}
		return true;
	}

	public int[] GetCooldown()
	{
		// Remaining actions per slot, 0 for empty slots; heroes may report the sealed or exceeded
		// sentinels.
		int[] res = new int[m_Battlers.Length];
		for(int i= 0; i < m_Battlers.Length; i++)
			if (m_Battlers[i] != null)
				res[i] = m_Battlers[i].GetCooldown();
		return res;
	}
	
	public long[] GetAtk()
	{
		// Recalculates pending battlers so the reported attacks are current.
		long[] res = new long[m_Battlers.Length];
		for(int i = 0; i < m_Battlers.Length; i++)
		{
			if(m_Battlers[i] == null)
				continue;
			if (m_Battlers[i].m_bNeedCalc)
				m_Battlers[i].CalcAttr();
			res[i] = m_Battlers[i].m_CalcAttr.nATK;
		}
		return res;
	}

	public MonsterResult GetCurrentMonsterResult()
	{
		MonsterResult result = new MonsterResult();
		// One entry per non-hero slot, null and 0 where no monster stands.
		result.monsterDatas = new _MONSTERDATA_[m_Battlers.Length - m_Protocol.heros.Length];
		result.types = new byte[m_Battlers.Length - m_Protocol.heros.Length];
		result.elements = new byte[m_Battlers.Length - m_Protocol.heros.Length];
		for (int i = m_Protocol.heros.Length; i < m_Battlers.Length; i++)
		{
			if (m_Battlers[i] == null || !(m_Battlers[i] is MonsterBattler))
			{
				result.monsterDatas[i - m_Protocol.heros.Length] = null;
				result.types[i - m_Protocol.heros.Length] = 0;
				result.elements[i - m_Protocol.heros.Length] = 0;
			}
			else
			{
				result.monsterDatas[i - m_Protocol.heros.Length] = (m_Battlers[i] as MonsterBattler).m_MonsterData;
				result.types[i - m_Protocol.heros.Length] = m_Battlers[i].m_Type;
				result.elements[i - m_Protocol.heros.Length] = m_Battlers[i].m_Element;
			}
		}
		return result;
	}
	
	public RuneResult GetCurrentRuneResult()
	{
		RuneResult result = new RuneResult();
		result.runes = new List<int>(m_Runes).ToArray();
		result.targets = new List<int>();
		result.multiply = new List<int>(m_Multiply).ToArray();
		return result;
	}
	
	public HPResult GetCurrentHPResult(int i)
	{
		if(m_Battlers[i] == null)
			return null;
		HPResult result = new HPResult();
		// delta carries the current HP here, not a change.
		result.delta = m_Battlers[i].HP;
		result.rate = (float)m_Battlers[i].HP / m_Battlers[i].MaxHP;
		return result;
	}

	public BuffResult[] GetCurrentBuffResult()
	{
		// Uses CreateBuffResult, which also recalculates, and then clears m_ActionResules,
		// discarding any unplayed records; call it between steps.
		BuffResult[] res = new BuffResult[m_Battlers.Length];
		for(int i = 0; i < m_Battlers.Length; i++)
		{
			if(m_Battlers[i] != null && m_Battlers[i].m_Magics.Count > 0)
			{
				CreateBuffResult(m_Battlers[i]);
				res[i] = m_ActionResules[m_ActionResules.Count - 1] as BuffResult;
			}
			else
				res[i] = null;
		}
		m_ActionResules.Clear();
		return res;
	}

	public ShieldResult[] GetCurrentShieldResult()
	{
		ShieldResult[] res = new ShieldResult[m_Battlers.Length];
		for(int i = 0; i < m_Battlers.Length; i++)
		{
			if(m_Battlers[i] != null)
			{
				int j = 0;
				for(;j < m_Battlers[i].m_Magics.Count; j++)
					if(m_Battlers[i].m_Magics[j] is ShieldMagic)
						break;
				if(j < m_Battlers[i].m_Magics.Count)
				{
					CreateShieldResult(m_Battlers[i], (m_Battlers[i].m_Magics[j] as ShieldMagic).m_Shields);
					res[i] = m_ActionResules[m_ActionResules.Count - 1] as ShieldResult;
				}
				else
					res[i] = null;
			}
			else
				res[i] = null;
		}
		// Also clears m_ActionResules.
		m_ActionResules.Clear();
		return res;
	}
	
	//属性连携
	public void SetBonusLink()
	{
		// Taking GetRandomInt(r, n) as [0, n), as the hit-count comment does, 299 of 1000 draws
		// exceed 700 and give a link of 2 or 3 kinds; otherwise there is no link.
		int num = Utility.GetRandomInt(m_Random, 1000);
		int cc = num > 700 ? 2 + Utility.GetRandomInt(m_Random, 2) : 0;
		uint[] all = new uint[4];//类型属性四种方阵
		if (cc > 0)
		{
			all[0] = (uint)Rune.SUN;
			all[1] = (uint)Rune.MONTH;
			all[2] = (uint)Rune.STAR;
			all[3] = (uint)Rune.HEAL;
			// Shuffles SUN, MONTH, STAR and HEAL, and the first cc entries become the required
			// order.
			for (int i = 0; i < 4; i++)
			{
				int index = Utility.GetRandomInt(m_Random, all.Length);
				uint temp = all[i];
				all[i] = all[index];
				all[index] = temp;
			}
		}
		//用于反序列化
		m_BonusLinks = new uint[cc];
		for(int i = 0; i< cc; i++)
		{
			m_BonusLinks[i] = all[i];
		}
	}

	public virtual uint[] GetBonusLink()
	{
		//用于调用
		return m_BonusLinks;
	}
	
	//回合结果
	protected IEnumerator EliminateRune()
	{
		//方阵类型顺序表
		for (int i = 0; i < m_Battlers.Length; i++)
		{
			// Normal step sequence. It yields after each puzzle record, after each puzzle cast, at
			// the change from one battler class to the next and after the last cast, after effect
			// ticks and passive actions, and after a new wave; empty batches are not yielded.
			HeroBattler battler = m_Battlers[i] as HeroBattler;
			if (battler == null || battler.m_PuzzleMagicData == null)
				continue;

			m_ActionResules.Clear();
			// Point group 4000 skips both the puzzle record and the puzzle cast.
			if (m_PointData.uGroup != 4000)		//当他是自己时候
				CreatePuzzleResult(battler, battler.m_PuzzleMagicData);
			if(m_ActionResules.Count > 0)
				yield return null;
			
			m_ActionResules.Clear();
			if (m_PointData.uGroup != 4000)		//当他是自己时候
				ExecuteCast(battler, battler.m_PuzzleMagicData);
			if(m_ActionResules.Count > 0)
				yield return null;
		}
		//使用施法进行动作，一组英雄攻击，一组怪物攻击
		m_ActionResules.Clear();
		// Starts from slot 0's class; each change of class between consecutive battlers raises the
		// action counter, so the heroes-then-monsters layout advances it once per step.
		System.Type type = m_Battlers[0].GetType();
		foreach (Battler attacker in m_Battlers)
		{
			if(attacker == null)
				continue;
			if(type != attacker.GetType())
				m_nAction++;
			// Pending hero records are handed out before the other side acts.
			if (type != attacker.GetType() && m_ActionResules.Count > 0)
			{
				yield return null;
				m_ActionResules.Clear();
			}
			type = attacker.GetType();
			_MAGICDATA_ magicdata = attacker.GetCurrentMagicData();
			//然后进行魔法施放
			if (magicdata != null)
				ExecuteCast(attacker, magicdata);
		}
		if(m_ActionResules.Count > 0)
			yield return null;

		//buff，非自施加buff下播，Action在伤害前
		m_ActionResules.Clear();
		// Effect ticks and passive actions share one batch.
		ExecuteBuff();
		foreach(var pecul in m_Peculs)		//封印等
			pecul.OnAction();
		if (m_ActionResules.Count > 0)
			yield return null;
		
		//更新波数
		m_ActionResules.Clear();
		// A cleared wave advances m_Round, and if another wave remains a new link order and wave
		// are emitted.
		if (GetWinnder() == Winner.HERO && ++m_Round <= m_PointData.nRound(m_NowType).Length)	//波数增加
		{
			SetBonusLink();
			CreateBonusLinkResult();
			CreateMonsterResult();
		}
		if(m_ActionResules.Count > 0)
			yield return null;
	}

	//三消队参加活动，每回合3消减1，最大10
	protected IEnumerator EliminateRuneLimit()
	{
		//方阵类型顺序表
		for (int i = 0; i < m_Battlers.Length; i++)
		{
			// Limited step sequence: puzzles as in the normal step, with the puzzle cast not
			// skipped for any point group, then only heroes act, with no action advance, effect
			// ticks or passive actions.
			HeroBattler battler = m_Battlers[i] as HeroBattler;
			if (battler == null || battler.m_PuzzleMagicData == null)
				continue;

			m_ActionResules.Clear();
			if (m_PointData.uGroup != 4000)		//当他是自己时候
				CreatePuzzleResult(battler, battler.m_PuzzleMagicData);
			if(m_ActionResules.Count > 0)
				yield return null;
			
			m_ActionResules.Clear();
			ExecuteCast(battler, battler.m_PuzzleMagicData);
			if(m_ActionResules.Count > 0)
				yield return null;
		}
		//使用施法进行动作，一组英雄攻击
		m_ActionResules.Clear();
		// The start record is emitted on the first limited step only, while m_Limit still equals
		// MAX_LIMIT.
		if (m_Limit >= MAX_LIMIT)
			CreateLimitResult();
		
		foreach (Battler attacker in m_Battlers)
		{
			if(attacker == null)
				continue;
			// Stops at the first monster, which in the usual layout comes after every hero.
			if(attacker is MonsterBattler)
				break;
			_MAGICDATA_ magicdata = attacker.GetCurrentMagicData();
			//然后进行魔法施放
			if (magicdata != null)
				ExecuteCast(attacker, magicdata);
		}
		//LimitResult始终正序
		Winner winner = GetWinnder();
		// If the heroes win on the start step, the start record is dropped and only the end record
		// appears later.
		if(m_ActionResules.Count > 0 && m_ActionResules[0] is LimitResult && winner == Winner.HERO)
			m_ActionResules.RemoveAt(0);
		if(m_ActionResules.Count > 0)
			yield return null;
		
		//更新波数
		m_ActionResules.Clear();
		// A win ends the phase; otherwise one step is used up. The end record appears when this
		// step brings the count from positive to 0 or less.
		int limit = m_Limit;
		if (winner == Winner.HERO)
			m_Limit = 0;
		else
			m_Limit--;
		if (limit > 0 && m_Limit <= 0)
			CreateLimitResult();
		// Unlike the normal step, a new wave here does not redraw the link order.
		if (GetWinnder() == Winner.HERO && ++m_Round <= m_PointData.nRound(m_NowType).Length)	//波数增加
		{
			CreateMonsterResult();
		}
		if(m_ActionResules.Count > 0)
			yield return null;
	}

	protected IEnumerator CastMagic()
	{   //动作没有产生结果的情况
		// Plays the cast's records already produced by CastMagic, then checks for a cleared wave.
		if(m_ActionResules.Count > 0)
			yield return null;
		
		//更新波数
		m_ActionResules.Clear();
		if (GetWinnder() == Winner.HERO && ++m_Round <= m_PointData.nRound(m_NowType).Length)	//波数增加
			CreateMonsterResult();
		if(m_ActionResules.Count > 0)
			yield return null;
	}

	//可重载
	protected virtual IEnumerator Reborn()
	{
		// One empty yield, so the reborn records produced before installation are played.
		yield return null;
	}
	
	protected virtual void ExecuteBuff()
	{   //触发buff，注意所有判断死亡检测记录Result序列
		// Ticks every living battler's lasting effects, removes expired ones, applies the combined
		// HP change, then lets the flop effect act last.
		foreach (Battler battler in m_Battlers)
		{
			if (battler == null || battler.HP <= 0)	//如无buff等回合
				continue;
			long addhp = 0;
			long subhp = 0;
			bool bRefresh = false;
			// Each effect may set addhp or subhp; expired ones are removed and trigger a buff
			// refresh.
			for (int i = 0; i < battler.m_Magics.Count; i++)
			{
				if (battler.m_Magics[i].OnAction(ref addhp, ref subhp))
					continue;
				battler.m_Magics.RemoveAt(i--);
				battler.m_bNeedCalc = bRefresh = true;	//buff攻防修改导致
			}
			// When both values point the same way only one is kept: two positive values keep
			// addhp, two negative keep subhp.
			if (addhp > 0 && subhp > 0)
				subhp = 0;
			else if (addhp < 0 && subhp < 0)
				addhp = 0;
			//血量变换
			if (battler.AddHP(addhp + subhp) != battler.HP)
			{
				// Records and HP hooks appear only when HP actually changed.
				CreateHPResult(battler, addhp + subhp, false, (float)battler.HP / battler.MaxHP, 0);
				foreach(var pecul in m_Peculs)
					pecul.OnHPChange(battler, addhp + subhp, battler.HP, battler.MaxHP);
			}
			if (bRefresh)
				CreateBuffResult(battler);
			if (battler.HP <= 0)
				CreateDeadResult(battler);
			else if (addhp + subhp < 0)
				CreateHurtResult(battler);
		}
		//活动符文调整，因为只有一个，直接判断是否需要
		if (m_RuneFlopMagic != null)	//最后判断
		{
			long addhp = 0;
			long subhp = 0;
			if (!m_RuneFlopMagic.OnAction(ref addhp, ref subhp))
				m_RuneFlopMagic = null;
		}
	}

	protected virtual void ExecuteCast(Battler attacker, _MAGICDATA_ magicdata)
	{   //attacker默认为我方有效
		// Dead casters do nothing; seals block normal attacks or skills as of the recalculation
		// done here.
		if (attacker == null || attacker.HP <= 0)
			return;
		if (attacker.m_bNeedCalc)
			attacker.CalcAttr();
		//部分施法是动作导致，各模式不同
		if (magicdata.IsNormal() && !attacker.m_EnableNormal)
			return;
		else if (!magicdata.IsNormal() && !attacker.m_EnableCast)
			return;
		//被动技重计算一次
		foreach(var pecul in m_Peculs)
			pecul.OnCast(attacker, magicdata);
		// Passive OnCast hooks may flag recalculation, so it runs again before any rule.
		if (attacker.m_bNeedCalc)
			attacker.CalcAttr();
		for (int i = 0; i < magicdata.cRule.Length; i++)
		{
			BaseMagic magic = null;
			// Each rule picks its own targets through its range code; range 1 reuses the previous
			// rule's targets.
			List<Battler> defenders = m_RangeFuncs[(int)magicdata.cRange[i]].Invoke(attacker);
			if (i == 0)
				CreateAttackResult(attacker, magicdata, magicdata.uGroup, defenders);
			// Each target is recalculated if needed, and the effect's constructor then acts on it.
			foreach (Battler defender in defenders)
			{
				if (defender.m_bNeedCalc)
					defender.CalcAttr();
				switch (magicdata.cRule[i])
				{
					case _MAGICDATA_.Rule.Damage: magic = new DamageMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.Heal: magic = new HealMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.AddHP: magic = new AddHPMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.Poison: magic = new PoisonMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.Cooldown: magic = new CooldownMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.Reduce: magic = new ReduceMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.Change: magic = new ChangeMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.AttackUp: magic = new AttackUpMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.DefendUp: magic = new DefendUpMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.AttackUpTime: magic = new AttackUpTimeMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.Seal: magic = new SealMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.RuneFlop: magic = new RuneFlopMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.ResistUp: magic = new ResistUpMagic(this, magicdata, i, attacker, defender); break;
					case _MAGICDATA_.Rule.Shield: magic = new ShieldMagic(this, magicdata, i, attacker, defender); break;
				}
			}
		}
		//计数减1，在这里做Result，方便正序调用
		bool refresh = false;
		// After every rule, the caster's own effects count the cast; any that report false are
		// removed, with one buff refresh for all of them.
		for (int i = 0; i < attacker.m_Magics.Count; i++)
		{
			if(attacker.m_Magics[i].OnCast(magicdata))
				continue;
			attacker.m_Magics.RemoveAt(i--);
			attacker.m_bNeedCalc = true;
			refresh = true;
		}
		if (refresh)
			CreateBuffResult(attacker);
	}

	//判断克制
	protected virtual int GetTypeCoeff(Battler attacker, Battler defender)
	{   // 10 - 没有弱点补正, 15 - 弱点补正1.5倍
		//战士、猎手、术士 类型xy为克制关系
		int[,] coeffs = new int[,]{{10, 10, 10, 10},
									{10, 10, 15, 10},
									{10, 10, 10, 15},
									{10, 15, 10, 10},};
		// Indexed [attacker type, defender type]: 15 for type 1 on 2, 2 on 3 and 3 on 1, else 10.
		// Types outside 0-3 fall to the catch and get 10.
		try{
			return coeffs[attacker.m_Type, defender.m_Type];
		}catch(Exception){
			return 10;
		}
	}
	
	protected virtual int GetElementCoeff(Battler attacker, Battler defender)
	{   //属性无补正
		return 10;
	}
	
	/// <summary>
	/// Runs the step coroutine to its next yield. true means a batch is ready in m_ActionResules;
	/// false means the step has finished and the coroutine is dropped.
	/// </summary>
	public bool ExecuteMain()
	{ 
		if (m_Coroutine == null)
			return false;
		if (m_Coroutine.Execute())
			return true;
		m_Coroutine = null;
		return false;
	}

	//被BOSS扣的血量
	public long GetBossHurt(int HeroLength)
	{   //从HeroLength开始寻找BOSS
		// Damage taken by the first non-null battler from index HeroLength onward, floored at 0.
		for (int i = HeroLength; i < m_Battlers.Length; i++)
		{
			if (m_Battlers[i] != null)
				return m_Battlers[i].MaxHP - m_Battlers[i].HP > 0 ? m_Battlers[i].MaxHP - m_Battlers[i].HP : 0;
		}
		return 0;
	}

	public long GetBossMaxHP(int HeroLength)
	{   //从HeroLength开始寻找BOSS
		for (int i = HeroLength; i < m_Battlers.Length; i++)
		{
			if (m_Battlers[i] != null)
				return m_Battlers[i].MaxHP;
		}
		return 0;
	}

	//生成当前波怪物
	protected virtual MonsterResult CreateMonsterResult()
	{
		// Builds the wave for m_Round: the boss list on the last wave, the chief list on the
		// middle wave, random fill elsewhere; it then creates battlers, rolls drops and casts each
		// monster's innate buffs.
		int[] rounds = m_PointData.nRound(m_NowType);
		// Wave size comes from the round table entry for this wave.
		_MONSTERDATA_[] monsterDatas = new _MONSTERDATA_[rounds[m_Round - 1]];
		int idx = 0;
		//普通模式
		if(Boss)
		{   //最后一波出boss
			uint[] uBoss = m_PointData.uBoss(m_NowType);
			for(int i = 0; i < m_PointData.uBoss(m_NowType).Length && idx < monsterDatas.Length; i++)
				monsterDatas[idx++] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(uBoss[i]);
		}
		else if(m_Round == m_PointData.nRound(m_NowType).Length / 2 + 1)
		{   //中间一波出精英
			// The middle wave is count / 2 + 1, so wave 3 of 5.
			uint[] uChief = m_PointData.uChief(m_NowType);
			for(int i = 0; i < m_PointData.uChief(m_NowType).Length && idx < monsterDatas.Length; i++)
				monsterDatas[idx++] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(uChief[i]);
		}
		// With three or more slots, a single special monster moves to slot 1, and with two
		// specials the second moves to slot 2, leaving slot 1 for a random one.
		if(monsterDatas.Length < 3)	//不足3个不调整位置
		{}
		else if(idx == 1)		//一只移动到中间
		{
			monsterDatas[1] = monsterDatas[0];
			monsterDatas[0] = null;
		}
		else if(idx == 2)
		{
			monsterDatas[2] = monsterDatas[1];
			monsterDatas[1] = null;
		}
		// Remaining slots draw from the point's monster list by its weights.
		for (int i = 0; i < monsterDatas.Length; i++)
		{
			if (monsterDatas[i] == null)
			{
				uint[] uMonster = m_PointData.uMonster(m_NowType);
				monsterDatas[i] = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(uMonster[Utility.CumulativeDistribution(m_Random, m_PointData.nProb(m_NowType))]);
			}
		}
		
		// A one-monster wave becomes three slots with the monster in the middle.
		if (monsterDatas.Length == 1)
			monsterDatas = new _MONSTERDATA_[]{null, monsterDatas[0], null,};
		
		MonsterResult result = new MonsterResult();
		result.monsterDatas = monsterDatas;
		result.types = new byte[monsterDatas.Length];
		result.elements = new byte[monsterDatas.Length];
		// Empty slots clear the matching battler slot.
		for (int i = 0; i < monsterDatas.Length; i++)
		{
			if (monsterDatas[i] == null)
			{
				m_Battlers[m_Protocol.heros.Length + i] = null;
				continue;
			}
			
			//处理战斗类型，随机之
			if (monsterDatas[i].nType.Length > 0)
				result.types[i] = (byte)monsterDatas[i].nType[Utility.GetRandomInt(m_Random, monsterDatas[i].nType.Length)];
			else
				result.types[i] = 0;
			//创建怪物
			MonsterBattler battler = new MonsterBattler();
			// Monster slots follow the heroes.
			m_Battlers[m_Protocol.heros.Length + i] = battler;
			battler.m_AI = this;
			battler.m_nIndex = m_Protocol.heros.Length + i;
			battler.m_MonsterData = result.monsterDatas[i];
			// The attack period adds a small random offset and is floored at 1.
			battler.m_AttackPeriod = battler.m_MonsterData.nAction(m_NowType) + Utility.GetRandomInt(m_Random, -1, 1);
			if (battler.m_AttackPeriod < 1)
				battler.m_AttackPeriod = 1;
			battler.m_Type = result.types[i];
			battler.m_Element = result.elements[i];
			battler.m_InitAttr = result.monsterDatas[i].Attr(m_NowType);
			// The first recalculation sets full HP, and the first magic call only primes the
			// choice and cooldown.
			battler.CalcAttr();
			battler.GetCurrentMagicData();
			// For point groups 4000, 6000, and 7000-7999 with uOpen 0, HP starts reduced by damage
			// carried in the protocol.
			if(m_PointData.uGroup == 4000) 
				battler.AddHP(-m_Protocol.BossHurt);
			else if(m_PointData.uGroup == 6000)
				battler.AddHP(-m_Protocol.GuildBossHurt);
			else if(m_PointData.uGroup >= 7000 && m_PointData.uGroup <= 7999 && m_PointData.uOpen == 0)
				battler.AddHP(-m_Protocol.BossHurt);

			//重置掉落
			battler.m_DropHero = null;
			battler.m_DropItem = null;
			// Each drop weight is scaled by protocol.rate_drop percent. The code treats a negative
			// index as no drop, indices within the hero list as a hero drop and the next ones as
			// items: two heroes and three items with index 3 give item 1.
			int total = Utility.CumulativeDistribution(m_Random, result.monsterDatas[i].nDropProb(m_NowType), 100, delegate(int cumulative, int j, int prob)
			{
				return cumulative + prob * m_Protocol.rate_drop / 100;
			});
			//掉落
			if (total < 0) //没掉落
				continue;
			if (total < result.monsterDatas[i].uDropHero(m_NowType).Length)
			{
				uint[] uhero = result.monsterDatas[i].uDropHero(m_NowType);
				battler.m_DropHero = _GAMEDATA_<uint, _HERODATA_>.GetData(uhero[total]);
			}
			else if (total < result.monsterDatas[i].uDropHero(m_NowType).Length + result.monsterDatas[i].uDropItem(m_NowType).Length)
			{
				uint[] uitem = result.monsterDatas[i].uDropItem(m_NowType);
				battler.m_DropItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(uitem[total - result.monsterDatas[i].uDropHero(m_NowType).Length]);
			}
		}
		//清除怪物
		for (int i = m_Protocol.heros.Length + monsterDatas.Length; i < m_Battlers.Length; i++)
			m_Battlers[i] = null;
		// The wave record goes out before the buff records cast below.
		m_ActionResules.Add(result);

		//怪物会产生buff
		for (int _ = 0; _ < m_Battlers.Length; _++)
		{
			if(m_Battlers[_] == null)
				continue;
			MonsterBattler battler = m_Battlers[_] as MonsterBattler;
			if(battler == null)
				continue;

			battler.m_NowType = m_NowType;
			// Innate buffs from the monster data are cast as ordinary magic by the monster itself.
			foreach(var magicID in battler.m_MonsterData.uBuffs(m_NowType))
			{
				//必须无视真正的Round的值
				_MAGICDATA_ magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(magicID);
				if(magic != null)
					ExecuteCast(battler, magic);
			}
		}
		return result;
	}

	//属性连携结果
	public void CreateBonusLinkResult()
	{
		// Records the current link order for the caller.
		BonusLinkResult result = new BonusLinkResult();
		result.BonusLinks = GetBonusLink();
		m_ActionResules.Add(result);
	}
}
