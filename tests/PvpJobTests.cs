/*
 * Drives the arena (PVP) and world-boss screens end to end through a Session. Each step queues the
 * server's reply with Reply before the click that sends the request, clicks a handler by name, and
 * waits for the next window with Next or RunUntil. It then checks labels, the requests the server
 * received and GData.PlayerParams. ToActivities logs in and opens the activity map. ToPVP and
 * ToWorldBoss start from it and reach the arena window or the world-boss point.
 */
using System;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	public class PvpJobTests
	{
		/// <summary>
		/// Every test hero has level 10, rank 3 and skill 1; only uid, heroID and type vary.
		/// </summary>
		static DB_HERO_DATA Hero(long uid, uint heroID, byte type) { return new DB_HERO_DATA { uniqID = uid, heroID = heroID, level = 10, rank = 3, type = type, skill = 1 }; }

		/// <summary>Logs in (server clock now) with two heroes and the given PVP data and activities, and opens the adventure hub's activity map.</summary>
		static VestigesMapControll ToActivities(Session s, DB_PVP_DATA pvp, DB_WORLDBOSS_DATA boss = null, params DB_ACTIVITY_DATA[] activities)
		{
			// The values set here feed later asserts. pvp_point 300 is the arena shop's "300", and
			// money 1000 plus the boss award's 500 gives the 1500 checked later.
			s.ReplyLogin(new M2C_SelfData { pName = "Tester", uFlag = 1, pInviteId = "me", HeroLimit = 50, ItemLimit = 50, DailyActivity = new int[11], PVPData = pvp, WorldBoss = boss ?? new DB_WORLDBOSS_DATA(), ResourcesData = new M2C_Resources { level = 10, money = 1000, energy = 36000, pvp_point = 300 } });
			// Also answers C2A_Login, with server_time set to now, so the PVP and world-boss
			// timers compare against the current clock.
			s.Reply(ProtocolID.C2A_Login, new A2C_EntryWorld { login_id = 77, pIP = "127.0.0.1", wPort = (ushort)s.Server.Port, server_time = DateTime.Now });
			// Queued before login so the activity list is ready when the client asks for it.
			s.Reply(ProtocolID.C2M_GetActivity, new M2C_GetActivity { activityData = activities });
			s.Click(s.ToTitle(), "TouchClick");
			MainScreenControll msc = s.WaitForMainScreen();
			// Both heroes are added on the client side after login. Uid 1 fills team slot 0, and
			// the arena teams in Self refer to uid 1 and uid 2.
			GData.PlayerParams.AddHero(new[] { Hero(1, 1001, 1), Hero(2, 1001, 2) });
			GData.PlayerParams.m_Team[0] = 1;
			// Each click waits for the window type and for g_Lock to clear, so the next click
			// lands on a settled window.
			s.RunUntil(() => !MainScreenControll.g_Lock);
			s.Click(msc.m_NowWnd, "Vestiges");
			s.RunUntil(() => msc.m_NowWnd is VestigesWndControll && !MainScreenControll.g_Lock);
			s.Click(msc.m_NowWnd, "Activity");
			s.RunUntil(() => msc.m_NowWnd is VestigesMapControll && !MainScreenControll.g_Lock);
			return (VestigesMapControll)msc.m_NowWnd;
		}

		/// <summary>
		/// Waits until the main screen's current window is a T and the screen lock is released,
		/// then returns that window.
		/// </summary>
		static T Next<T>(Session s) where T : BaseWnd
		{
			s.RunUntil(() => MainScreenControll.g_Instance.m_NowWnd is T && !MainScreenControll.g_Lock);
			return (T)MainScreenControll.g_Instance.m_NowWnd;
		}

		/// <summary>The hero picker's first box (the one on show).</summary>
		static HeroSet FirstBox(HeroOrganizeSelect select)
		{
			// Searches inactive children too (the true argument). It takes the first HeroSet that
			// holds a hero and whose Center is the zero vector.
			return select.m_SelectHeroCommonList.m_Grid.GetComponentsInChildren<HeroSet>(true).First(h => h.m_HeroData != null && h.Center == Vector3.zero);
		}

		static PVPWndControl ToPVP(Session s, DB_PVP_DATA pvp)
		{
			// The GetSelfPVP reply must be queued before clicking map point 5000, because that
			// click opens the arena window.
			VestigesMapControll map = ToActivities(s, pvp);
			s.Reply(ProtocolID.C2M_GetSelfPVP, new M2C_GetSelfPVP { PVPData = pvp });
			s.Click(map.m_MapGrid.GetComponentsInChildren<MapSet>().First(m => m.m_VesData.id == 5000), "OnClick");
			return Next<PVPWndControl>(s);
		}

		[Fact]
		public void RivalBattle()
		{
			using Session s = Session.Start();
			PVPWndControl pvp = ToPVP(s, Self());
			// "1/5" comes from Self().Times = 1.
			Assert.Equal("1/5", pvp.m_BattleTimes.text);

			// Bob's defence team holds the single hero uid 90.
			DB_PVP_DATA rival = new DB_PVP_DATA { InviteID = "bob", Name = "Bob", Level = 12, Score = 1200, DefTeamIDs = new long[] { 90, 0, 0 }, DefTeams = new[] { Hero(90, 1001, 3) } };
			s.Reply(ProtocolID.C2M_GetRivals, new M2C_GetRivals { Rivals = new[] { rival } });
			// The C2M_GetRivals reply queued above fills the rival list this click opens.
			s.Click(pvp, "Battle");
			PVPRivalControl rivals = Next<PVPRivalControl>(s);
			PVPRivalSet row = rivals.m_RivalGrid.GetComponentInChildren<PVPRivalSet>();
			Assert.Equal("Bob", row.m_PVPName.text);
			s.Click(row, "Select");
			PVPBattleOrganizeControl team = Next<PVPBattleOrganizeControl>(s);
			Assert.Equal("Bob", team.m_RivalName.text);
			// Bern takes Aria's place, and the attack team is saved.
			s.Click(team, "SelectHero1");
			s.Click(FirstBox(Next<HeroOrganizeSelect>(s)), "OnClick");
			Next<PVPBattleOrganizeControl>(s);
			// The server's reply, not the client's choice, carries the saved attack team {2, 0, 0}
			// back into the player's PVP data.
			DB_PVP_DATA saved = Self();
			saved.AtkTeamIDs = new long[] { 2, 0, 0 };
			s.Reply(ProtocolID.C2M_PVPSaveTeam, new M2C_PVPSaveTeam { SaveData = saved });
			s.Click(team, "SaveAtkTeam");
			// Saving returns to the same rival window instance rather than building a new one.
			Assert.Same(rivals, Next<PVPRivalControl>(s));
			C2M_PVPSaveTeam save = s.Received<C2M_PVPSaveTeam>().Single();
			// An attack-team save is marked IsDef false, and HeroUIDs lists the slots in order
			// with 0 for an empty slot.
			Assert.False(save.IsDef);
			Assert.Equal(new long[] { 2, 0, 0 }, save.HeroUIDs);

			// The next look at Bob starts from the saved team.
			s.Click(row, "Select");
			team = Next<PVPBattleOrganizeControl>(s);
			// Reopening Bob's team window starts from the attack team stored by the save reply.
			Assert.Equal(new long[] { 2, 0, 0 }, team.m_AtkTeamUids);
			// The battle reply carries the player's current PVP data as SelfPVP. Its param is
			// Bob's text form with every comma replaced by '#'.
			s.Reply(ProtocolID.C2M_PVPCreateBattle, new M2C_PVPCreateBattle { SelfPVP = GData.PlayerParams.m_PVP, Battle = new M2C_CreateBattle { point = 5000, seed = 7, heros = new[] { Hero(2, 1001, 1) }, rate_exp = 100, rate_money = 100, rate_drop = 100, param = rival.ToString().Replace(',', '#') } });
			s.Click(team, "BattleStart");
			BattleWnd battle = Next<BattleWnd>(s);
			C2M_PVPCreateBattle sent = s.Received<C2M_PVPCreateBattle>().Single();
			// The battle request names the rival by invite id and sends the saved attack team.
			Assert.Equal("bob", sent.pRivalInviteId);
			Assert.Equal(new long[] { 2, 0, 0 }, sent.PVPAtkTeam);

			// The sun links beat Bob's guard: the win screen's tap sends the result.
			Assert.Equal(BattleAI.Winner.SELF, AdventureJobTests.FightToEnd(s, battle));
			// After-battle data: Times goes from 1 to 2, which later shows as "2/5", and Score
			// goes from 1000 to 1030, both asserted below.
			DB_PVP_DATA after = Self();
			after.Times = 2;
			after.Score = 1030;
			after.UpdateTime = GData.ServerTime.Ticks;
			s.Reply(ProtocolID.C2M_PVPBattleResult, new M2C_PVPBattleResult { BattleResult = new M2C_BattleResult { point = 5000 }, PVPSelfData = after, PVPRecord = new DB_PVP_RECORD { UniqID = 3, Rival = rival } });
			// Tapping the win screen sends C2M_PVPBattleResult; its reply was queued just above.
			s.Click(battle.m_LoseWinBGButton, "OnClick");
			s.RunUntil(() => CalculationWnd.g_Instance != null && CalculationWnd.g_Instance.m_nStep == 6);
			// The result request carries the battle AI's recorded orders.
			Assert.Equal(battle.m_BattleAI.Orders, s.Received<C2M_PVPBattleResult>().Single().orders);
			Assert.Equal(1030, GData.PlayerParams.m_PVP.Score);
			// The rival list is empty after the result, and the new record (UniqID 3) is the last
			// one held.
			Assert.Empty(GData.PlayerParams.m_PVPRivals);
			Assert.Equal(3, GData.PlayerParams.m_PVPRecords.Last().UniqID);
			// Passes true as the OnPress argument to leave the result screen.
			s.Click(CalculationWnd.g_Instance, "OnPress", true);
			// The arena window reappears as the same instance, and its tries label is refreshed
			// from the result data.
			Assert.Same(pvp, Next<PVPWndControl>(s));
			Assert.Equal("2/5", pvp.m_BattleTimes.text);
		}

		/// <summary>
		/// Built fresh on each call so a test can change the copy it gets. Times is 1, and both
		/// teams hold only uid 1.
		/// </summary>
		static DB_PVP_DATA Self() { return new DB_PVP_DATA { InviteID = "me", Name = "Tester", Score = 1000, Times = 1, DefTeamIDs = new long[] { 1, 0, 0 }, AtkTeamIDs = new long[] { 1, 0, 0 } }; }

		[Fact]
		public void DefenceTeam()
		{
			using Session s = Session.Start();
			PVPWndControl pvp = ToPVP(s, Self());
			s.Click(pvp, "DefOrganize");
			PVPDefOrganizeControl def = Next<PVPDefOrganizeControl>(s);
			DB_HERO_DATA aria = GData.PlayerParams.m_Heros[1];
			// The defence window's labels show the hero's max HP and attack; the second attack
			// label reads "0".
			Assert.Equal(aria.Attr.nMaxHP.ToString(), def.m_HP.text);
			Assert.Equal(aria.Attr.nATK.ToString(), def.m_ATK01.text);
			Assert.Equal("0", def.m_ATK02.text);
			// Aria's slot: the one hero left can't be taken out, so the first box is Bern.
			s.Click(def, "SelectHero1");
			s.Click(FirstBox(Next<HeroOrganizeSelect>(s)), "OnClick");
			Next<PVPDefOrganizeControl>(s);
			DB_PVP_DATA saved = Self();
			saved.DefTeamIDs = new long[] { 2, 0, 0 };
			s.Reply(ProtocolID.C2M_PVPSaveTeam, new M2C_PVPSaveTeam { SaveData = saved });
			s.Click(def, "SaveDefTeam");
			Next<PVPWndControl>(s);
			C2M_PVPSaveTeam sent = s.Received<C2M_PVPSaveTeam>().Single();
			// A defence save is marked IsDef true, and the reply's DefTeamIDs replace the player's
			// stored defence team.
			Assert.True(sent.IsDef);
			Assert.Equal(new long[] { 2, 0, 0 }, sent.HeroUIDs);
			Assert.Equal(new long[] { 2, 0, 0 }, GData.PlayerParams.m_PVP.DefTeamIDs);
		}

		[Fact]
		public void Records()
		{
			using Session s = Session.Start();
			PVPWndControl pvp = ToPVP(s, Self());
			DB_PVP_RECORD won = new DB_PVP_RECORD { UniqID = 1, IsAtkFail = true, UpdataTime = GData.ServerTime.AddHours(-2), Rival = new DB_PVP_DATA { Name = "Bob", Level = 12, Leader = Hero(90, 1001, 1) } };
			DB_PVP_RECORD lost = new DB_PVP_RECORD { UniqID = 2, IsAtkFail = false, UpdataTime = GData.ServerTime.AddMinutes(-5), Rival = new DB_PVP_DATA { Name = "Cid", Level = 9 } };
			// The reply lists Cid's record first.
			s.Reply(ProtocolID.C2M_GetPVPRecord, new M2C_GetPVPRecord { PVPRecords = new[] { lost, won } });
			s.Click(pvp, "BattleLog");
			PVPRecordListControll list = Next<PVPRecordListControll>(s);
			PVPRecordSet[] rows = list.m_ListGrid.GetComponentsInChildren<PVPRecordSet>();
			// The window shows Bob first. Ascending UniqID and oldest time both give this order.
			Assert.Equal(new[] { "Bob", "Cid" }, rows.Select(r => r.m_RivalName.text));
			// A record with IsAtkFail true shows "WIN", and one with IsAtkFail false shows "LOSE".
			Assert.Equal(new[] { "WIN", "LOSE" }, rows.Select(r => r.m_Win.text));
			Assert.Equal("LV.12", rows[0].m_RivalLevel.text);
		}

		[Fact]
		public void Shop()
		{
			using Session s = Session.Start();
			PVPWndControl pvp = ToPVP(s, Self());
			s.Click(pvp, "Award");
			PVPShopListControll shop = Next<PVPShopListControll>(s);
			// "300" is the pvp_point from the login data in ToActivities.
			Assert.Equal("300", shop.m_PVP_Point.text);
			SpecialShopSet[] rows = shop.m_ListGrid.GetComponentsInChildren<SpecialShopSet>();
			Assert.Equal(new[] { "Boss ticket", "Aria" }, rows.Select(r => r.m_UseName.text));
			// The buy reply sets the arena points to 200 and adds item 11013, which is checked
			// below.
			s.Reply(ProtocolID.C2M_PVPBuySomething, new M2C_PVPBuySomething { PVP_Point = 200, Items = new[] { new DB_ITEM_DATA { UniqID = 5, ItemID = 11013, Num = 1 } } });
			s.Click(rows[0], "OnClick");
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			s.RunUntil(() => shop.m_PVP_Point.text == "200");
			// The first row sends PVPShopID 1.
			Assert.Equal(1u, s.Received<C2M_PVPBuySomething>().Single().PVPShopID);
			Assert.Equal(200, GData.PlayerParams.m_lPVP_Point);
			Assert.Contains(GData.PlayerParams.m_Items.Values, i => i.ItemID == 11013);

			// Aria costs 500: refused before asking the server.
			s.Click(rows[1], "OnClick");
			Assert.Equal("Not enough arena points.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			// Still a single buy request: the refusal for Aria sent nothing.
			Assert.Single(s.Received<C2M_PVPBuySomething>());
		}

		[Fact]
		public void RulesHelp()
		{
			using Session s = Session.Start();
			PVPWndControl pvp = ToPVP(s, Self());
			s.Click(pvp, "RuleDescription");
			RulesHelpControll rules = Next<RulesHelpControll>(s);
			Assert.Equal("Arena", rules.m_TitleLabel.text);
			Assert.Equal("Arena rules", rules.m_ReadTitle.text);
		}

		/// <summary>The world-boss point of the activity map (the boss there for these seconds), its boss panel loaded.</summary>
		static VestigesPointControll ToWorldBoss(Session s, DB_WORLDBOSS_DATA boss = null, double seconds = 3600)
		{
			VestigesMapControll map = ToActivities(s, Self(), boss, new DB_ACTIVITY_DATA { id = 9, type = 4, target = 40001, StartTime = DateTime.Now.AddHours(-1), EndTime = DateTime.Now.AddSeconds(seconds) });
			s.Click(map.m_MapGrid.GetComponentsInChildren<MapSet>().First(m => m.m_VesData.id == 4000), "OnClick");
			return Next<VestigesPointControll>(s);
		}

		[Fact]
		public void ActivityMapShowsTheWorldBossOnceWhenAnActivityAlsoTargetsIt()
		{
			using Session s = Session.Start();
			// Two activities lead to point 4000: one targets 40001, and one targets 4000 directly.
			VestigesMapControll map = ToActivities(s, Self(), null,
				new DB_ACTIVITY_DATA { id = 9, type = 4, target = 40001, StartTime = DateTime.Now.AddHours(-1), EndTime = DateTime.Now.AddHours(1) },
				new DB_ACTIVITY_DATA { id = 10, type = 1, target = 4000, StartTime = DateTime.Now.AddHours(-1), EndTime = DateTime.Now.AddHours(1) });
			// The map must still show point 4000 only once.
			Assert.Single(map.m_MapGrid.GetComponentsInChildren<MapSet>(), m => m.m_VesData.id == 4000);
		}

		[Fact]
		public void WorldBossUpdateRankAndAward()
		{
			using Session s = Session.Start();
			VestigesPointControll point = ToWorldBoss(s);
			WorldBossSet boss = point.m_WorldBossSet;
			Assert.Equal("Dragon Lair", point.m_PointLabel.text);
			// The default boss data has Times 0, so all three tries show. The label is 3 minus
			// Times: Times 1 below gives "Tries 2/3".
			Assert.Equal("Tries 3/3", boss.m_Times.text);

			s.Reply(ProtocolID.C2M_UpdateWorldBoss, new M2C_UpdateWorldBoss { WorldBoss = new DB_WORLDBOSS_DATA { Score = 4200, Rank = 7, Percent = 12, Times = 1, UpdateTime = DateTime.Now } });
			s.Click(boss, "Refresh");
			s.RunUntil(() => boss.m_Score.text == "4200");
			Assert.Equal("7(12%)", boss.m_Rank.text);
			Assert.Equal("Tries 2/3", boss.m_Times.text);
			// The update reply stamped UpdateTime now. A second Refresh right away gets a wait
			// dialog and no second request.
			s.Click(boss, "Refresh");
			Assert.StartsWith("Wait 29", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.Single(s.Received<C2M_UpdateWorldBoss>());
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");

			// The rank reply is unsorted: Cid 900, Bob 5000, Tester 4200.
			s.Reply(ProtocolID.C2M_GetWorldBossRank, new M2C_GetWorldBossRank { WorldBosses = new[] { new DB_WORLDBOSS_DATA { Name = "Cid", Score = 900 }, new DB_WORLDBOSS_DATA { Name = "Bob", Score = 5000 }, new DB_WORLDBOSS_DATA { Name = "Tester", Score = 4200 } } });
			s.Click(boss, "GoRank");
			WorldBossRankControl rank = Next<WorldBossRankControl>(s);
			// IsLast is false while the boss is still present.
			Assert.False(s.Received<C2M_GetWorldBossRank>().Single().IsLast);
			WorldBossRankSet[] rows = rank.m_RankGrid.GetComponentsInChildren<WorldBossRankSet>();
			// Rows are sorted by Score from highest to lowest and numbered NO.1 to NO.3.
			Assert.Equal(new[] { "Bob", "Tester", "Cid" }, rows.Select(r => r.m_WBName.text));
			Assert.Equal(new[] { "NO.1", "NO.2", "NO.3" }, rows.Select(r => r.m_WBRank.text));
			s.Click(rank, "Back");
			Next<VestigesPointControll>(s);

			s.Click(point, "GoWorldBossAward");
			WorldBossAwardControl award = Next<WorldBossAwardControl>(s);
			Assert.Equal(new[] { "Rank 1", "Rank 2-10", "Top 0%-10%", "Every fighter" }, award.m_AwardGrid.GetComponentsInChildren<WorldBossAwardSet>().Select(a => a.m_AwardName.text));
			// Money 500 is added to the 1000 from login, giving 1500. Item 11013 shows as "Got
			// Boss ticket".
			s.Reply(ProtocolID.C2M_GetWorldBossAward, new M2C_GetWorldBossAward { Money = 500, Item = new[] { new DB_ITEM_DATA { UniqID = 5, ItemID = 11013, Num = 1 } }, WorldBoss = new DB_WORLDBOSS_DATA { Score = 4200, Awards = new uint[] { 2 } } });
			s.Click(award, "AwardGet");
			s.RunUntil(() => award.m_AwardTip.activeSelf);
			Assert.Single(s.Received<C2M_GetWorldBossAward>());
			Assert.Equal("Money +500\nGot Boss ticket", award.m_AwardContent.text);
			Assert.Equal(1500, GData.PlayerParams.m_lMoney);
		}

		[Fact]
		public void WorldBossBattleAndTriesByPointsOrTicket()
		{
			using Session s = Session.Start();
			// Times 3 means no tries are left, shown as "Tries 0/3".
			VestigesPointControll point = ToWorldBoss(s, new DB_WORLDBOSS_DATA { Times = 3, UpdateTime = DateTime.Now });
			WorldBossSet boss = point.m_WorldBossSet;
			Assert.Equal("Tries 0/3", boss.m_Times.text);

			// No ticket held: one more try for points.
			s.Reply(ProtocolID.C2M_WorldBossResume, new M2C_WorldBossResume { WorldBoss = new DB_WORLDBOSS_DATA { Times = 2, UpdateTime = DateTime.Now } });
			s.Click(boss, "GoAttack");
			Assert.Equal("One more try for a Boss ticket or points? (Boss ticket held: 0)", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			s.RunUntil(() => boss.m_Times.text == "Tries 1/3");
			// With no ticket held, the resume request pays with points (UsePoint true). The
			// reply's Times 2 gives "Tries 1/3".
			Assert.True(s.Received<C2M_WorldBossResume>().Single().UsePoint);

			// The try: mates, team, the battle with the boss, and the server's count after it.
			s.Reply(ProtocolID.C2M_RequestMate, new M2C_RequestMate { Mates = new[] { new DB_MATE_DATA { InviteID = "bob", Name = "Bob", Level = 12, Leader = Hero(90, 1001, 1) } } });
			s.Click(boss, "GoAttack");
			MateSelectControl mate = Next<MateSelectControl>(s);
			s.Click(mate.m_MateGrid.GetComponentInChildren<MateSelect>(), "OnClick");
			TeamSelectControl team = Next<TeamSelectControl>(s);
			// The battle is created for point 40001, the target of the world-boss activity.
			s.Reply(ProtocolID.C2M_CreateBattle, new M2C_CreateBattle { point = 40001, seed = 7, heros = new[] { Hero(1, 1001, 1), Hero(90, 1001, 1) }, rate_exp = 100, rate_money = 100, rate_drop = 100 });
			s.Click(team, "Sally");
			BattleWnd battle = Next<BattleWnd>(s);
			Assert.Equal(40001u, s.Received<C2M_CreateBattle>().Single().uPoint);
			Assert.Equal(BattleAI.Winner.ENEMY, AdventureJobTests.FightToEnd(s, battle));
			Assert.Equal("The boss still stands. Your damage counts.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			// The battle result gets three replies. The boss update resets the tries to 0/3 and
			// sets the score to 800. The items message gives two of item 11013, the ticket counted
			// in the next dialog. The finish message ends the battle.
			s.Reply(ProtocolID.C2M_BattleResult, new M2C_UpdateWorldBoss { WorldBoss = new DB_WORLDBOSS_DATA { Score = 800, Times = 3, UpdateTime = DateTime.Now } },
				new M2C_Items { items = new[] { new DB_ITEM_DATA { UniqID = 5, ItemID = 11013, Num = 2 } } }, new M2C_BattleFinish());
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			Assert.Same(point, Next<VestigesPointControll>(s));
			// The lost battle is reported with bIsWin false.
			Assert.False(s.Received<C2M_BattleResult>().Single().bIsWin);
			Assert.Equal("800", boss.m_Score.text);
			Assert.Equal("Tries 0/3", boss.m_Times.text);

			// A ticket held: the ticket pays.
			s.Click(boss, "GoAttack");
			Assert.Equal("One more try for a Boss ticket or points? (Boss ticket held: 2)", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			s.RunUntil(() => s.Received<C2M_WorldBossResume>().Length == 2);
			// The second resume pays with the ticket's UniqID 5 and UsePoint false. No reply is
			// queued for it; only the request is checked.
			C2M_WorldBossResume byTicket = s.Received<C2M_WorldBossResume>()[1];
			Assert.Equal((5L, false), (byTicket.Item_uid, byTicket.UsePoint));
		}

		[Fact]
		public void WorldBossGoneRefusesTriesAndRanksTheLastOne()
		{
			using Session s = Session.Start();
			// The activity ends 3 seconds after it starts. The wait below allows 5 seconds for the
			// client to drop the boss.
			VestigesPointControll point = ToWorldBoss(s, new DB_WORLDBOSS_DATA { LastScore = 700, LastRank = 4, LastPercent = 30 }, 3);
			s.RunUntil(() => GData.PlayerParams.GetWorldBoss() == null, 5);
			s.Click(point.m_WorldBossSet, "GoAttack");
			Assert.Equal("The world boss is not here now.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			// The refused attack never asked the server for mates.
			Assert.Empty(s.Received<C2M_RequestMate>());
			s.Reply(ProtocolID.C2M_GetWorldBossRank, new M2C_GetWorldBossRank { WorldBosses = new[] { new DB_WORLDBOSS_DATA { Name = "Cid", LastScore = 700 }, new DB_WORLDBOSS_DATA { Name = "Bob", LastScore = 900, Score = 5 }, new DB_WORLDBOSS_DATA { Name = "Dan", LastScore = 700 } } });
			s.Click(point.m_WorldBossSet, "GoRank");
			WorldBossRankControl rank = Next<WorldBossRankControl>(s);
			// With the boss gone, the rank request asks for the last round (IsLast true).
			Assert.True(s.Received<C2M_GetWorldBossRank>().Single().IsLast);
			WorldBossRankSet[] rows = rank.m_RankGrid.GetComponentsInChildren<WorldBossRankSet>();
			// Rows are ranked by LastScore, so Bob's Score of 5 plays no part.
			Assert.Equal(new[] { "900", "700", "700" }, rows.Select(r => r.m_WBScore.text));
			// The two players with 700 share NO.2.
			Assert.Equal(new[] { "NO.1", "NO.2", "NO.2" }, rows.Select(r => r.m_WBRank.text));
		}

		[Fact]
		public void ChallengeNeedsADefenceTeamAndTriesLeft()
		{
			using Session s = Session.Start();
			DB_PVP_DATA self = Self();
			// An all-zero defence team counts as no defence team, so Battle is refused before any
			// request.
			self.DefTeamIDs = new long[3];
			self.Times = 5;
			PVPWndControl pvp = ToPVP(s, self);
			s.Click(pvp, "Battle");
			Assert.Equal("Set a defence team first.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");

			s.Click(pvp, "DefOrganize");
			PVPDefOrganizeControl def = Next<PVPDefOrganizeControl>(s);
			s.Click(def, "SelectHero1");
			s.Click(FirstBox(Next<HeroOrganizeSelect>(s)), "OnClick");
			Next<PVPDefOrganizeControl>(s);
			DB_PVP_DATA saved = Self();
			// The save reply sets Times to 5, the daily limit shown as "/5", so the next Battle is
			// refused with no GetRivals request.
			saved.Times = 5;
			s.Reply(ProtocolID.C2M_PVPSaveTeam, new M2C_PVPSaveTeam { SaveData = saved });
			s.Click(def, "SaveDefTeam");
			Next<PVPWndControl>(s);
			s.Click(pvp, "Battle");
			Assert.Equal("No challenges left today.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.Empty(s.Received<C2M_GetRivals>());
		}

		[Fact]
		public void WaitIsResetForPointsAndAnEmptyTeamCannotFight()
		{
			using Session s = Session.Start();
			DB_PVP_DATA self = Self();
			// An empty attack team combined with a challenge 100 seconds ago: the wait timer is
			// shown and challenges are refused.
			self.AtkTeamIDs = new long[3];
			self.UpdateTime = DateTime.Now.AddSeconds(-100).Ticks;
			PVPWndControl pvp = ToPVP(s, self);
			Assert.True(pvp.m_TimeSet.activeSelf);
			Assert.StartsWith("03:", pvp.m_Time.text);
			s.Click(pvp, "Battle");
			Assert.Equal("You must wait before the next challenge.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			Assert.Empty(s.Received<C2M_GetRivals>());

			s.Reply(ProtocolID.C2M_GetRivals, new M2C_GetRivals { Rivals = new[] { new DB_PVP_DATA { InviteID = "bob", Name = "Bob", DefTeamIDs = new long[] { 90, 0, 0 }, DefTeams = new[] { Hero(90, 1001, 3) } } } });
			// BattleOK still opens the rival list, but choosing a rival is refused while the wait
			// runs.
			s.Click(pvp, "BattleOK");
			PVPRivalControl rivals = Next<PVPRivalControl>(s);
			PVPRivalSet row = rivals.m_RivalGrid.GetComponentInChildren<PVPRivalSet>();
			s.Click(row, "Select");
			Assert.Equal("You must wait before the next challenge.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			// The reset reply sets the points to 45. The client clears m_PVP.UpdateTime to 0,
			// which ends the wait.
			s.Reply(ProtocolID.C2M_PVPTimeResult, new M2C_PVPTimeResult { Points = new M2C_UpdatePoint { lPoint = 45 } });
			s.Click(rivals, "ReserPVPTime");
			Assert.Equal("Reset the wait for 5 points?", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
			s.RunUntil(() => GData.PlayerParams.m_PVP.UpdateTime == 0);
			Assert.Single(s.Received<C2M_PVPTimeResult>());
			Assert.Equal(45, GData.PlayerParams.GetPoint());

			s.Click(row, "Select");
			PVPBattleOrganizeControl team = Next<PVPBattleOrganizeControl>(s);
			// The team still holds no hero, so BattleStart is refused before C2M_PVPCreateBattle
			// is sent.
			s.Click(team, "BattleStart");
			Assert.Equal("Put at least one hero in the team.", CommonAskWnd.g_Asks.Last().m_ContentLabel.text);
			Assert.Empty(s.Received<C2M_PVPCreateBattle>());
		}
	}
}
