/*
 * Drives the hero and item screens end to end through a scripted Session that stands in for the
 * server, with xUnit asserting on the labels, the messages the client sent and the player's data.
 * The helpers build hero, item and team records, log in with them, open a window from the hero
 * menu and wait until it is idle, then find boxes by their grid position. Each test queues the
 * server's answer with Reply before the tap that sends the request, then waits on the screen lock
 * or a label before it checks anything. Because the checks read GData.PlayerParams and static
 * window state, each test starts its own Session.
 */
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	public class HeroJobTests
	{
		/// <summary>
		/// Fixes type, skill and peculiarity at 1 and defaults rank to 3, so exp and price figures
		/// in the tests depend only on level, rank and flag.
		/// </summary>
		static DB_HERO_DATA Hero(long uniq, uint heroID, byte level, byte rank = 3, uint flag = 0)
		{
			return new DB_HERO_DATA { uniqID = uniq, heroID = heroID, level = level, rank = rank, type = 1, skill = 1, peculiarity = 1, flag = flag };
		}

		static DB_ITEM_DATA Item(long uniq, uint itemID, int num)
		{
			return new DB_ITEM_DATA { UniqID = uniq, ItemID = itemID, Num = num };
		}

		static long[] Team(params long[] slots)
		{
			// Always 24 entries, zero meaning empty; Team(1, 2) gives {1, 2, 0, ...}, and more
			// than 24 slots makes CopyTo throw.
			long[] team = new long[24];
			slots.CopyTo(team, 0);
			return team;
		}

		/// <summary>Logs in; the server sends the heroes, items and teams (as its answer to the platform message).</summary>
		static MainScreenControll Login(Session s, DB_HERO_DATA[] heroes, DB_ITEM_DATA[] items = null, long money = 1000, long[] team = null, long energy = 0, long[] pvpDefence = null)
		{
			// The platform answer is queued before ToMainScreen so it is ready when the client
			// asks; null items or team become empty arrays.
			s.Reply(ProtocolID.C2M_MyPlatform, new M2C_Heros { heros = heroes }, new M2C_Items { items = items ?? new DB_ITEM_DATA[0] }, new M2C_Team { team = team ?? new long[24] });
			// The leader is the team's first entry, or 0 with no team; the hero and item limits of
			// 30 feed the "3/30" style counters.
			MainScreenControll msc = s.ToMainScreen(new M2C_SelfData { pName = "Tester", uFlag = 1, HeroLimit = 30, ItemLimit = 30, lLeader = team?[0] ?? 0,
				ResourcesData = new M2C_Resources { level = 10, money = money, energy = energy }, PVPData = new DB_PVP_DATA { DefTeamIDs = pvpDefence ?? new long[3] } });
			// Login is done once the client holds as many heroes as were given, which for an empty
			// array is at once.
			s.RunUntil(() => GData.PlayerParams.m_Heros.Count == heroes.Length);
			return msc;
		}

		/// <summary>Opens a window from the hero menu (main screen HeroOnClick, then the menu button) and waits for it.</summary>
		static T Open<T>(Session s, MainScreenControll msc, string menu) where T : BaseWnd
		{
			s.Click(msc, "HeroOnClick");
			// The hero menu must be shown and unlocked before its button is tapped, or the tap
			// would land during the menu's own transition.
			s.RunUntil(() => msc.m_NowWnd is HeroWndControl && !MainScreenControll.g_Lock);
			s.Click(msc.m_NowWnd, menu);
			return Now<T>(s, msc);
		}

		/// <summary>Waits until T is the window shown, its slide-in over (a player's next tap comes later) and the screen unlocked.</summary>
		static T Now<T>(Session s, MainScreenControll msc) where T : BaseWnd
		{
			// First waits for the window to exist and be active, then six frames, then for the
			// lock to clear, so a check made during the slide-in cannot pass by accident.
			s.RunUntil(() => msc.m_NowWnd is T && msc.m_NowWnd.gameObject.activeInHierarchy);
			s.Frames(6);
			s.RunUntil(() => msc.m_NowWnd is T && !MainScreenControll.g_Lock);
			return (T)msc.m_NowWnd;
		}

		/// <summary>The hero box at grid cell (column, row) of a list.</summary>
		static HeroSet Box(CommonList list, int column, int row)
		{
			// Cells are 140 apart across and 137 down, so column 2 of row 0 is at (280, 0); boxes
			// without hero data are skipped, and First throws if no box is there.
			return list.m_Grid.GetComponentsInChildren<HeroSet>(true).First(h => h.m_HeroData != null && h.Center == new Vector3(column * 140.0f, row * -137.0f));
		}

		/// <summary>The item box at grid cell (column, row) of a list.</summary>
		static ItemSet ItemBox(CommonList list, int column, int row)
		{
			return list.m_Grid.GetComponentsInChildren<ItemSet>(true).First(i => i.m_ItemData != null && i.Center == new Vector3(column * 140.0f, row * -137.0f));
		}

		/// <summary>The one T under a window (GetComponentInChildren would give a placeholder a new one).</summary>
		static T Under<T>(Component window) where T : Component
		{
			// Single throws on zero or several matches, so a test also fails if a window shows two
			// message panels.
			return window.GetComponentsInChildren<T>().Single();
		}

		static string LastAsk()
		{
			// Reads the newest dialog; Last throws if none has been opened.
			return CommonAskWnd.g_Asks.Last().m_ContentLabel.text;
		}

		/// <summary>Answers the newest dialog with its first button.</summary>
		static void Yes(Session s)
		{
			s.Click(CommonAskWnd.g_Asks.Last(), "EnterClick");
		}

		/// <summary>
		/// Three heroes in default order put Aria (level 5) first; sorting by level gives 12, 5, 1,
		/// so uniqIDs 2, 1, 3 fill the first row.
		/// </summary>
		[Fact]
		public void HeroListSortDetailLockPatVoicePuzzle()
		{
			using Session s = Session.Start();
			DB_HERO_DATA bern = Hero(2, 1002, 12);
			// Only Bern gets a puzzle skill, which the last step reads back as the puzzle text and
			// the piece list {2, 3, 4}.
			bern.puzzle_skill = 201;
			MainScreenControll msc = Login(s, new[] { Hero(1, 1001, 5), bern, Hero(3, 1003, 1) });
			HeroListControl list = Open<HeroListControl>(s, msc, "HeroList");
			Assert.Equal("Heroes 3/30", list.m_HeroNumber.text);
			Assert.Equal("LV.5", Box(list.m_CommonList, 0, 0).m_HeroLevel.text);

			s.Click(list, "OrderOpen");
			s.Click(Now<Order>(s, msc), "LVClick");
			Assert.Same(list, Now<HeroListControl>(s, msc));
			Assert.Equal("By level", list.m_OrderLabel.text);
			Assert.Equal("LV.12", Box(list.m_CommonList, 0, 0).m_HeroLevel.text);
			Assert.Equal(new long[] { 2, 1, 3 }, new[] { 0, 1, 2 }.Select(c => Box(list.m_CommonList, c, 0).m_HeroData.uniqID));

			s.Click(Box(list.m_CommonList, 0, 0), "OnClick");
			HeroDetail detail = Now<HeroDetail>(s, msc);
			Assert.Equal(new[] { "Bern", "12", "0" }, new[] { detail.m_DetailName.text, detail.m_DetailLevel.text, detail.m_DetailFeeling.text });

			s.Click(detail, "RightClick");
			s.RunUntil(() => detail.m_NowScene == HeroDetail.Scene.INTRODUCTION && !MainScreenControll.g_Lock);
			Assert.Equal("A mage.", detail.m_DetailHeroIntroduction.text);
			s.Click(detail, "LeftClick");
			s.RunUntil(() => detail.m_NowScene == HeroDetail.Scene.DATA && !MainScreenControll.g_Lock);

			// The lock answer is queued first, so the tap's request is answered, the hero's own
			// record becomes locked and the lock sprite changes.
			s.Reply(ProtocolID.C2M_LockHero, new M2C_LockHero { UniqueID = 2, IsLock = true });
			s.Click(detail, "Lock");
			s.RunUntil(() => !MainScreenControll.g_Lock);
			Assert.True(s.Received<C2M_LockHero>().Single().IsLock);
			Assert.True(GData.PlayerParams.m_Heros[2].IsLock());
			Assert.Equal("0299", detail.m_Lock.spriteName);

			s.Click(detail, "Voice");
			Assert.Contains(GameObject.Find("NGUI Audio").GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "Data/Voice/1002draw");

			// A pat takes a press and then a success; the answer raises feeling from 0 to 5, shown
			// both on the detail and as "+5" in the dialog.
			s.Reply(ProtocolID.C2M_MomoHerohead, new M2C_MomoHerohead { hero = 1002, newfeeling = 5, MomoHeadTimes = 1 });
			s.Click(detail, "MomoHeadOnPress");
			s.Click(detail, "MomoHeadSuccess");
			s.RunUntil(() => DialogWnd.g_Instance != null);
			Assert.Equal(1002u, s.Received<C2M_MomoHerohead>().Single().hero);
			Assert.Equal("5", detail.m_DetailFeeling.text);
			Assert.Equal("+5", DialogWnd.g_Instance.m_AddFeeling.text);

			// No request is involved here; the puzzle panel fills from the hero data already held.
			s.Click(detail, "PuzzleOpen");
			Assert.Equal("Puzzle: Turns the runes around you.", detail.m_PuzzleContent.text);
			Assert.Equal(new[] { 2, 3, 4 }, detail.m_PuzzleDetail.m_Puzzles);
		}
	
		[Fact]
		public void OrganizeTeamsCancelAndSetLeader()
		{
			using Session s = Session.Start();
			// Team 1 holds Aria (slot 1, the leader) and Bern (slot 2); a hero's flag holds its slot in each team.
			MainScreenControll msc = Login(s, new[] { Hero(1, 1001, 5, flag: 1), Hero(2, 1002, 12, flag: 2), Hero(3, 1003, 1) }, team: Team(1, 2));
			// Team 1 holds two heroes and shows COST 30/50; once Bern leaves it drops to 15, so
			// each of them counts 15 in this setup.
			HeroOrganizeControl organize = Open<HeroOrganizeControl>(s, msc, "HeroOrganize");
			System.Func<int, TeamSet> team = n => organize.GetComponentsInChildren<TeamSet>().Single(t => t.m_Team == n);
			Assert.Equal("COST 30/50", team(0).m_TotalCost.text);

			// Bern's slot: the first box takes him out of the team.
			s.Click(team(0), "Hero2Click");
			HeroOrganizeSelect select = Now<HeroOrganizeSelect>(s, msc);
			// The answer hands back Bern with flag 0 and a team holding only Aria, which the cost
			// and hidden slot checks then read.
			s.Reply(ProtocolID.C2M_Team, new M2C_Heros { heros = new[] { Hero(2, 1002, 12) } }, new M2C_Team { team = Team(1) });
			s.Click(Box(select.m_SelectHeroCommonList, 0, 0), "OnClick");
			Assert.Same(organize, Now<HeroOrganizeControl>(s, msc));
			C2M_Team cancel = s.Received<C2M_Team>().Single();
			// Team numbers in the request start at 0 while the slot keeps its visible number 2;
			// IsCancel marks the removal.
			Assert.Equal((2L, 0, 2, true), (cancel.hero, cancel.team, cancel.pos, cancel.IsCancel));
			Assert.Equal("COST 15/50", team(0).m_TotalCost.text);
			Assert.False(team(0).m_Heros[1].gameObject.activeSelf);

			// The leader's slot of team 2, newest hero first: Cleo leads team 2 and becomes the leader.
			s.Click(team(1), "Hero1Click");
			select = Now<HeroOrganizeSelect>(s, msc);
			s.Click(select, "OrderOpen");
			// Sorting newest first brings Cleo (uniqID 3) to the first box of the select list.
			s.Click(Now<Order>(s, msc), "GetClick");
			Assert.Same(select, Now<HeroOrganizeSelect>(s, msc));
			// The answer places Cleo in the fifth entry of the team array and gives her flag 1 <<
			// 3, that is 8.
			s.Reply(ProtocolID.C2M_Team, new M2C_Heros { heros = new[] { Hero(3, 1003, 1, flag: 1 << 3) } }, new M2C_Team { team = Team(1, 0, 0, 0, 3) });
			s.Click(Box(select.m_SelectHeroCommonList, 0, 0), "OnClick");
			Now<HeroOrganizeControl>(s, msc);
			C2M_Team set = s.Received<C2M_Team>().Last();
			Assert.Equal((3L, 1, 1, false), (set.hero, set.team, set.pos, set.IsCancel));
			// Filling the leader slot of team 2 moves the player's leader to Cleo, stores 1 under
			// the "Leader" preference and shows her level on the main screen.
			Assert.Equal(3, GData.PlayerParams.m_lLeader);
			Assert.Equal(1, PlayerPrefs.GetInt("Leader"));
			Assert.Equal("LV.1", msc.m_MainLeaderLevel.text);
			Assert.Equal("COST 15/50", team(1).m_TotalCost.text);
		}
	
		[Fact]
		public void CombineWithFoodThenWithAnItemShowsExpAndLevel()
		{
			using Session s = Session.Start();
			DB_HERO_DATA aria = Hero(1, 1001, 5);
			// Aria starts with 400 exp; the answer later sets 670 at level 6 to check the bar.
			aria.exp = 400;
			MainScreenControll msc = Login(s, new[] { aria, Hero(2, 1002, 12), Hero(3, 1003, 1) }, new[] { Item(9, 19001, 2) });
			HeroCombineControl combine = Open<HeroCombineControl>(s, msc, "HeroCombine");
			s.Click(Box(combine.m_MainHeroCommonList, 0, 0), "OnClick");
			s.Click(combine.m_HeroMsgControl, "Enter");
			HeroCombineMain main = Now<HeroCombineMain>(s, msc);
			Assert.Equal("LV.5", main.m_LevelLabel.text);

			// Bern (rank 3, level 12, same type) as food: 3 * 12 * 100 * 5 * 15 / 1000 exp for 5 * 50 money.
			s.Click(main, "IntoFood");
			HeroCombineSelect food = Now<HeroCombineSelect>(s, msc);
			s.Click(Box(food.m_FoodHeroCommonList, 0, 0), "OnClick");
			// The select window shows the figures at once, and the main window shows the same
			// after FoodEnter.
			Assert.Equal(("270", "250"), (food.m_FoodGetExp.text, food.m_FoodNeedMoney.text));
			s.Click(food, "FoodEnter");
			Assert.Same(main, Now<HeroCombineMain>(s, msc));
			Assert.Equal(("270", "250"), (main.m_GetExpLabel.text, main.m_NeedMoneyLabel.text));

			DB_HERO_DATA fed = Hero(1, 1001, 6);
			fed.exp = 670;
			// Money 750 is 1000 - 250; Foods lists Bern, who must then be gone from the player's
			// heroes.
			s.Reply(ProtocolID.C2M_CombineHero, new M2C_CombineHero { Eater = fed, Foods = new long[] { 2 }, Money = 750 });
			s.Click(main, "CombineHero");
			s.RunUntil(() => !MainScreenControll.g_Lock);
			C2M_CombineHero sent = s.Received<C2M_CombineHero>().Single();
			Assert.Equal((1L, 2L), (sent.Eater, sent.Foods.Single()));
			Assert.Equal("LV.6", main.m_LevelLabel.text);
			// The bar is the share of level 6 done: (670 - 600) / (840 - 600) = 70 / 240, about
			// 0.292, checked to three decimals.
			Assert.Equal((670f - 600f) / (840f - 600f), main.m_ExpBar.fillAmount, 3);
			Assert.Equal((750L, "750"), (GData.PlayerParams.m_lMoney, msc.m_MainCystal.text));
			Assert.False(GData.PlayerParams.m_Heros.ContainsKey(2));

			// A training scroll from the item list, used on Aria.
			ItemListControl items = Open<ItemListControl>(s, msc, "ItemList");
			// The scroll's Use leads straight to the combine window, where Aria is picked again as
			// the hero to feed.
			s.Click(ItemBox(items.m_CommonList, 0, 0), "OnClick");
			s.Click(Under<ItemMsgControl>(items), "ItemUse");
			combine = Now<HeroCombineControl>(s, msc);
			s.Click(Box(combine.m_MainHeroCommonList, 0, 0), "OnClick");
			s.Click(combine.m_HeroMsgControl, "Enter");
			main = Now<HeroCombineMain>(s, msc);
			DB_HERO_DATA trained = Hero(1, 1001, 7);
			trained.exp = 900;
			// The answer sets Aria to level 7 and the scroll count to 1; the request carries
			// Aria's uniqID 1 and the scroll's uniqID 9.
			s.Reply(ProtocolID.C2M_HeroUpByItem, new M2C_HeroUpByItem { Hero = trained, Item = Item(9, 19001, 1) });
			s.Click(main, "CombineHero");
			s.RunUntil(() => !MainScreenControll.g_Lock);
			C2M_HeroUpByItem byItem = s.Received<C2M_HeroUpByItem>().Single();
			Assert.Equal((1L, 9L), (byItem.HeroID, byItem.ItemID));
			Assert.Equal("LV.7", main.m_LevelLabel.text);
			// The count drops from 2 to 1 both in the window's item and in the player's item list.
			Assert.Equal(1, main.m_Item.Num);
			Assert.Equal(1, GData.PlayerParams.m_Items[9].Num);
		}
	
		[Fact]
		public void RankUpWithStonesAndAHeroAsMaterials()
		{
			using Session s = Session.Start();
			// Aria's rank-3 recipe: 2 rank stones and a free Cleo, for 3 * 5000 money.
			MainScreenControll msc = Login(s, new[] { Hero(1, 1001, 30), Hero(2, 1002, 12), Hero(3, 1003, 1) }, new[] { Item(7, 13001, 3), Item(8, 12003, 1) }, money: 20000);
			HeroRankUpControl rankUp = Open<HeroRankUpControl>(s, msc, "HeroRankUp");
			s.Click(Box(rankUp.m_CommonList, 0, 0), "OnClick");
			s.Click(rankUp.m_HeroMsgControl, "Enter");
			HeroRankUpMain main = Now<HeroRankUpMain>(s, msc);
			// "3/2" means three stones held of two needed; the next material (Cleo) has no
			// shortage mark, the third is hidden, and both buttons are live.
			Assert.Equal(("15000", "RANK.[00FF00]4[-]", "3/2"), (main.m_NeedMoneyLabel.text, main.m_AfterRank.text, main.m_Materials[0].m_Num.text));
			Assert.False(main.m_Materials[1].m_Mark.activeSelf);
			Assert.False(main.m_Materials[2].gameObject.activeSelf);
			Assert.True(main.m_EnterBoxCollider.enabled);
			Assert.True(main.m_SpecialRankUpBoxCollider.enabled);

			DB_HERO_DATA ranked = Hero(1, 1001, 1, rank: 4);
			// Money 5000 is 20000 - 15000; the answer leaves one stone, removes Cleo and sets Aria
			// to rank 4 at level 1.
			s.Reply(ProtocolID.C2M_RankUpHero, new M2C_RankUpHero { Eater = ranked, MaterialItems = new[] { Item(7, 13001, 1) }, MaterialHeros = new long[] { 3 }, Money = 5000 });
			s.Click(main, "RankUp");
			// The result tip appears before the lock clears, so the data checks run while the show
			// plays.
			s.RunUntil(() => main.m_CombineTip.activeSelf);
			C2M_RankUpHero sent = s.Received<C2M_RankUpHero>().Single();
			Assert.Equal((1L, 7L, 3L, false), (sent.Eater, sent.MaterialItems.Single(), sent.MaterialHeros.Single(), sent.SpecialRankUp));
			Assert.Equal(4, GData.PlayerParams.m_Heros[1].rank);
			Assert.False(GData.PlayerParams.m_Heros.ContainsKey(3));
			Assert.Equal(1, GData.PlayerParams.m_Items[7].Num);
			Assert.Equal("5000", msc.m_MainCystal.text);

			// After the show, the rank-4 recipe: the one stone left is short of 2.
			s.RunUntil(() => !MainScreenControll.g_Lock);
			Assert.Equal(("RANK.4", "LV.1", "1/2"), (main.m_BeforeRank.text, main.m_BeforeLV.text, main.m_Materials[0].m_Num.text));
			Assert.True(main.m_Materials[0].m_Mark.activeSelf);
			Assert.False(main.m_EnterBoxCollider.enabled);
		}
	
		[Fact]
		public void SellAHeroForMoney()
		{
			using Session s = Session.Start();
			MainScreenControll msc = Login(s, new[] { Hero(2, 1002, 12), Hero(3, 1003, 1) });
			HeroSellControl sell = Open<HeroSellControl>(s, msc, "HeroSell");
			// Enter stays disabled until at least one hero is picked.
			Assert.False(sell.m_EnterBoxCollider.enabled);

			// Bern at level 12 sells for 12 * 100 / 100.
			s.Click(Box(sell.m_CommonList, 0, 0), "OnClick");
			// 12 * 100 = 1200, / 100 = 12 money; "2/30" is the heroes held before the sale.
			Assert.Equal(("12", "1", "2/30"), (sell.m_GetMoney.text, sell.m_SelectNumber.text, sell.m_TotalHeroNumbers.text));
			Assert.True(sell.m_EnterBoxCollider.enabled);
			s.Click(sell, "SellTipShow");
			Assert.Equal("Sell for 12 money?", sell.m_TipMsg.text);
			Assert.Equal(1002u, sell.m_SellHeros[0].m_HeroData.heroID);

			// Money 1012 is 1000 + 12; the answer's list removes Bern, so Cleo moves into the
			// first box and the count reads 1/30.
			s.Reply(ProtocolID.C2M_SellHeros, new M2C_SellHeros { Money = 1012, heros = new long[] { 2 } });
			s.Click(sell, "SellHero");
			s.RunUntil(() => !MainScreenControll.g_Lock);
			Assert.Equal(2L, s.Received<C2M_SellHeros>().Single().heros.Single());
			Assert.False(sell.m_SellTip.activeSelf);
			Assert.Equal(("0", "1/30"), (sell.m_GetMoney.text, sell.m_TotalHeroNumbers.text));
			Assert.Equal(3L, Box(sell.m_CommonList, 0, 0).m_HeroData.uniqID);
			Assert.Equal("1012", msc.m_MainCystal.text);
			Assert.False(GData.PlayerParams.m_Heros.ContainsKey(2));
		}
	
		[Fact]
		public void ItemsUseOpenABoxAndSell()
		{
			using Session s = Session.Start();
			// The list holds an energy drink, a box and two flowers, in that order on screen.
			MainScreenControll msc = Login(s, new[] { Hero(2, 1002, 12) }, new[] { Item(1, 6001, 1), Item(2, 21001, 1), Item(3, 1001, 2) });
			ItemListControl items = Open<ItemListControl>(s, msc, "ItemList");
			Assert.Equal("Items 3/30", items.m_ItemNumber.text);

			// The energy drink: 30 energy (9000 seconds at 12 an hour) back from the server.
			s.Click(ItemBox(items.m_CommonList, 0, 0), "OnClick");
			s.Click(Under<ItemMsgControl>(items), "ItemUse");
			Assert.Equal("Use Energy drink?", LastAsk());
			// The drink's count comes back as 0, so it leaves the list and the counter drops to
			// 2/30.
			s.Reply(ProtocolID.C2M_UseItem, new M2C_UseItem { item = Item(1, 6001, 0), resources = new M2C_Resources { level = 10, money = 1000, energy = 9000 }, nHeroLimit = 30, nItemLimit = 30 });
			Yes(s);
			s.RunUntil(() => items.m_ItemNumber.text == "Items 2/30");
			Assert.Equal(1L, s.Received<C2M_UseItem>().Single().item);
			Assert.StartsWith("30/", msc.m_MainEnergy.text);

			// The box gives Cleo and two rank stones.
			s.Click(ItemBox(items.m_CommonList, 0, 0), "OnClick");
			s.Click(Under<ItemMsgControl>(items), "ItemUse");
			Assert.Equal("Use Treasure box?", LastAsk());
			// The box comes back with count 0 next to two new stones, and the new Cleo (uniqID 4)
			// joins the player's heroes.
			s.Reply(ProtocolID.C2M_SendOpenBox, new M2C_SendOpenBox { heros = new[] { Hero(4, 1003, 1) }, items = new[] { Item(2, 21001, 0), Item(5, 13001, 2) } });
			Yes(s);
			s.RunUntil(() => items.GetComponentsInChildren<GetTip>().Length > 0);
			GetTip got = Under<GetTip>(items);
			Assert.Equal(2L, s.Received<C2M_SendOpenBox>().Single().item_uid);
			Assert.Equal(4L, got.m_HeroData.Single().uniqID);
			Assert.Equal((13001u, 2), (got.m_ItemData.Single().ItemID, got.m_ItemData.Single().Num));
			Assert.True(GData.PlayerParams.m_Heros.ContainsKey(4));

			// Both flowers, at 1 * 100 each.
			s.Click(ItemBox(items.m_CommonList, 0, 0), "OnClick");
			ItemMsgControl msg = Under<ItemMsgControl>(items);
			// MaxNum sets the amount to all 2 flowers, so the price is 2 * 100 = 200 and the
			// answer's money is 1000 + 200 = 1200.
			s.Click(msg, "MaxNum");
			s.Click(msg, "ItemSell");
			Assert.Equal("Sell Flower for 200 money?", LastAsk());
			s.Reply(ProtocolID.C2M_SellItem, new M2C_SellItem { item = 3, num = 0, money = 1200 });
			Yes(s);
			s.RunUntil(() => msc.m_MainCystal.text == "1200");
			C2M_SellItem sold = s.Received<C2M_SellItem>().Single();
			Assert.Equal((3L, 2), (sold.item, sold.sellNum));
			// With the flowers gone, the stones from the box take the first cell.
			Assert.Equal(13001u, ItemBox(items.m_CommonList, 0, 0).m_ItemData.ItemID);
		}
	
		[Fact]
		public void GiftAnItemFromTheHeroDetail()
		{
			using Session s = Session.Start();
			MainScreenControll msc = Login(s, new[] { Hero(2, 1002, 12) }, new[] { Item(1, 1001, 2), Item(2, 6001, 1) });
			HeroListControl list = Open<HeroListControl>(s, msc, "HeroList");
			s.Click(Box(list.m_CommonList, 0, 0), "OnClick");
			HeroDetail detail = Now<HeroDetail>(s, msc);
			// Opened from the detail, the item list is in gift mode and marks the energy drink in
			// cell (1, 0) as not usable.
			s.Click(detail, "OnGift");
			ItemListControl items = Now<ItemListControl>(s, msc);
			Assert.Equal("Not usable here", ItemBox(items.m_CommonList, 1, 0).m_BlockerLabel.text);

			// Bern likes flowers: 5 feeling.
			s.Click(ItemBox(items.m_CommonList, 0, 0), "OnClick");
			// In gift mode the ItemSell button gives the item rather than selling it.
			s.Click(Under<ItemMsgControl>(items), "ItemSell");
			Assert.Equal("Give Flower to Bern? Feeling +5", LastAsk());
			// The answer carries no item count, so the fall from 2 flowers to 1 is made by the
			// client itself.
			s.Reply(ProtocolID.C2M_GiftToHero, new M2C_GiftToHero { gift = 1, hero = 1002, newfeeling = 5 });
			Yes(s);
			Assert.Same(detail, Now<HeroDetail>(s, msc));
			C2M_GiftToHero gift = s.Received<C2M_GiftToHero>().Single();
			Assert.Equal((1L, 1002u), (gift.gift, gift.hero));
			Assert.Equal(1, GData.PlayerParams.m_Items[1].Num);
			Assert.Equal("5", detail.m_DetailFeeling.text);
			// The thank-you dialog may come later than the detail, hence the wait on its text.
			s.RunUntil(() => DialogWnd.g_Instance != null && DialogWnd.g_Instance.m_Content.text == "For me? Thank you.");
		}

		[Fact]
		public void SummonTheGuildBossWithAnItem()
		{
			using Session s = Session.Start();
			// No heroes are needed; only the item shown first in the summon list matters.
			MainScreenControll msc = Login(s, new DB_HERO_DATA[0], new[] { Item(1, 22001, 1) });
			// Queued ahead of the Guild tap, so the guild window can load its boss data when it
			// opens.
			s.Reply(ProtocolID.C2M_GetGuildBoss, new M2C_GetGuildBoss { isSuccess = true, Guild = new M2C_DB_GUILD_DATA { lUniqueID = 7 }, Member = new M2C_DB_GUILDMEMBER_DATA { uBossLevel = 1 } });
			s.Click(msc.m_NowWnd, "Guild");
			s.Click(Now<GuildWndControl>(s, msc), "GuildBoss");
			GuildBossSet boss = Now<GuildBossSet>(s, msc);
			s.Click(boss, "Summon");
			ItemListControl items = Now<ItemListControl>(s, msc);
			s.Click(ItemBox(items.m_CommonList, 0, 0), "OnClick");
			// In summon mode the ItemSell button asks to summon with the item.
			s.Click(Under<ItemMsgControl>(items), "ItemSell");
			Assert.Equal("Summon the guild boss with this item?", LastAsk());
			// The answer's count 0 is kept as the item's count, and the boss level becomes 2.
			s.Reply(ProtocolID.C2M_CreateGuildBoss, new M2C_CreateGuildBoss { lItemID = 1, uItemNum = 0, Member = new M2C_DB_GUILDMEMBER_DATA { uBossLevel = 2 } });
			Yes(s);
			Assert.Same(boss, Now<GuildBossSet>(s, msc));
			Assert.Equal(1L, s.Received<C2M_CreateGuildBoss>().Single().lItemID);
			Assert.Equal(0, GData.PlayerParams.m_Items[1].Num);
			Assert.Equal("LV.2", boss.m_BossLevel.text);
		}
	
		[Fact]
		public void FragmentsIntoItemsAndHeroesAndSold()
		{
			using Session s = Session.Start();
			// Twelve stone shards and twenty-five Bern fragments, with 2000 money to pay for both
			// exchanges.
			MainScreenControll msc = Login(s, new DB_HERO_DATA[0], new[] { Item(1, 24001, 12), Item(2, 23001, 25) }, money: 2000);
			FragmentListControl fragments = Open<FragmentListControl>(s, msc, "FragmentList");
			// Only item fragments are listed at first, so the counter reads 1 of 100.
			Assert.Equal(("Item fragments", "Fragments 1/100"), (fragments.m_NowModeLabel.text, fragments.m_ItemNumber.text));

			// Two rank stones for 10 of the 12 shards, 2 * 5 * 50 money.
			s.Click(ItemBox(fragments.m_CommonList, 0, 0), "OnClick");
			ItemMsgControl msg = Under<ItemMsgControl>(fragments);
			// One tap raises the amount to 10 shards, that is two stones at 5 shards each.
			s.Click(msg, "ChangeNumAdd");
			Assert.Equal("10", msg.m_ChangeNumLabel.text);
			s.Click(msg, "ItemUse");
			Assert.Equal("Get 2 Rank stone for 500 money and 10 Stone shard?", LastAsk());
			// 2000 - 500 = 1500 money; 12 - 10 = 2 shards left beside the two new stones.
			s.Reply(ProtocolID.C2M_UseFragmentItem, new M2C_UseFragmentItem { items = new[] { Item(1, 24001, 2), Item(3, 13001, 2) }, Resources = new M2C_Resources { level = 10, money = 1500 } });
			Yes(s);
			s.RunUntil(() => msc.m_MainCystal.text == "1500");
			C2M_UseFragmentItem used = s.Received<C2M_UseFragmentItem>().Single();
			Assert.Equal((1L, 2), (used.item, used.ChangeCount));
			Assert.Equal("2", ItemBox(fragments.m_CommonList, 0, 0).m_ItemNum.text);

			// Bern from 10 of his 25 fragments, 10 * 100 money.
			s.Click(fragments, "ChangeMode");
			Assert.Equal("Hero fragments", fragments.m_NowModeLabel.text);
			s.Click(ItemBox(fragments.m_CommonList, 0, 0), "OnClick");
			s.Click(Under<ItemMsgControl>(fragments), "ItemUse");
			Assert.Equal("Get 1 Bern for 1000 money and 10 Bern fragment?", LastAsk());
			// 1500 - 1000 = 500 money; 25 - 10 = 15 fragments and a new Bern with uniqID 5.
			s.Reply(ProtocolID.C2M_UseFragmentItem, new M2C_UseFragmentItem { Heros = new[] { Hero(5, 1002, 1) }, items = new[] { Item(2, 23001, 15) }, Resources = new M2C_Resources { level = 10, money = 500 } });
			Yes(s);
			s.RunUntil(() => GData.PlayerParams.m_Heros.ContainsKey(5));
			Assert.Equal("15", ItemBox(fragments.m_CommonList, 0, 0).m_ItemNum.text);

			// One fragment sold for 1 * 100.
			s.Click(ItemBox(fragments.m_CommonList, 0, 0), "OnClick");
			s.Click(Under<ItemMsgControl>(fragments), "ItemSell");
			Assert.Equal("Sell Bern fragment for 100 money?", LastAsk());
			// 500 + 100 = 600 money and 15 - 1 = 14 fragments.
			s.Reply(ProtocolID.C2M_SellItem, new M2C_SellItem { item = 2, num = 14, money = 600 });
			Yes(s);
			s.RunUntil(() => msc.m_MainCystal.text == "600");
			Assert.Equal((2L, 1), (s.Received<C2M_SellItem>().Single().item, s.Received<C2M_SellItem>().Single().sellNum));
			Assert.Equal("14", ItemBox(fragments.m_CommonList, 0, 0).m_ItemNum.text);
		}
	
		[Fact]
		public void HeadPatsRunOutAfterTheFifth()
		{
			using Session s = Session.Start();
			MainScreenControll msc = Login(s, new[] { Hero(2, 1002, 12) });
			HeroListControl list = Open<HeroListControl>(s, msc, "HeroList");
			s.Click(Box(list.m_CommonList, 0, 0), "OnClick");
			HeroDetail detail = Now<HeroDetail>(s, msc);
			// The pat counter starts at 5 here.
			Assert.Equal("5", detail.m_MomoHead.text);

			// The server puts the next free pat 4.5 hours ahead: none is left.
			s.Reply(ProtocolID.C2M_MomoHerohead, new M2C_MomoHerohead { hero = 1002, newfeeling = 5, MomoHeadTimes = GData.ServerTime.AddHours(4.5).Ticks });
			s.Click(detail, "MomoHeadOnPress");
			s.Click(detail, "MomoHeadSuccess");
			// After the answer the counter reads 0 and the wait timer is shown.
			s.RunUntil(() => detail.m_MomoHead.text == "0");
			Assert.True(detail.m_MomoHeadTime.gameObject.activeSelf);
			// A sixth press only opens the refusal; after five frames there is still a single pat
			// request.
			s.Click(detail, "MomoHeadOnPress");
			Assert.Equal("No more head pats today.", LastAsk());
			s.Frames(5);
			Assert.Single(s.Received<C2M_MomoHerohead>());
		}

		[Fact]
		public void SellRefusesLockedTeamAndPvpHeroesAlsoAfterSorting()
		{
			using Session s = Session.Start();
			// Flag 0x80000000 is the one the list shows as "Locked".
			DB_HERO_DATA locked = Hero(1, 1001, 5, flag: 0x80000000);
			// Bern sits in team 1 and Cleo in the PVP defence; the second Aria (uniqID 4) is free
			// to sell.
			MainScreenControll msc = Login(s, new[] { locked, Hero(2, 1002, 5, flag: 1), Hero(3, 1003, 5), Hero(4, 1001, 5) }, team: Team(2), pvpDefence: new long[] { 3, 0, 0 });
			HeroSellControl sell = Open<HeroSellControl>(s, msc, "HeroSell");
			Assert.Equal(new[] { "Locked", "In a team", "PVP\nIn a team", "" }, new[] { 0, 1, 2, 3 }.Select(c => Box(sell.m_CommonList, c, 0).m_MarkMsg.text));
			s.Click(Box(sell.m_CommonList, 0, 0), "OnClick");
			// Tapping a blocked hero leaves its select count at 0, so Enter stays disabled.
			Assert.Equal(0, Box(sell.m_CommonList, 0, 0).m_SelectNumber);
			Assert.False(sell.m_EnterBoxCollider.enabled);

			// Newest first: the three that can't be sold still come first.
			s.Click(sell, "OrderOpen");
			s.Click(Now<Order>(s, msc), "GetClick");
			Assert.Same(sell, Now<HeroSellControl>(s, msc));
			// After the sort the blocked three, 3, 2 and 1, stay ahead of the one sellable hero,
			// 4.
			Assert.Equal(new long[] { 3, 2, 1, 4 }, new[] { 0, 1, 2, 3 }.Select(c => Box(sell.m_CommonList, c, 0).m_HeroData.uniqID));
			s.Click(Box(sell.m_CommonList, 0, 0), "OnClick");
			Assert.False(sell.m_EnterBoxCollider.enabled);
		}

		[Fact]
		public void RankUpNeedsTheLevelAndTheCrownSendsNoItems()
		{
			using Session s = Session.Start();
			// Cleo at rank 5 is marked "Max rank"; item 8 is the crown used for Bern later.
			MainScreenControll msc = Login(s, new[] { Hero(1, 1001, 10), Hero(2, 1002, 30), Hero(3, 1003, 1, rank: 5) }, new[] { Item(8, 12003, 1) }, money: 20000);
			HeroRankUpControl rankUp = Open<HeroRankUpControl>(s, msc, "HeroRankUp");
			Assert.Equal("Max rank", Box(rankUp.m_CommonList, 2, 0).m_MarkMsg.text);

			// Aria is level 10 of the 30 that rank 3 needs.
			s.Click(Box(rankUp.m_CommonList, 0, 0), "OnClick");
			s.Click(rankUp.m_HeroMsgControl, "Enter");
			// Aria is level 10 and rank 3 needs 3 x 10 = 30, so the tap opens a refusal.
			s.Click(Now<HeroRankUpMain>(s, msc), "RankUp");
			Assert.Equal("The hero must reach level (rank x 10) first.", LastAsk());
			Yes(s);
			// Closing the refusal must leave the screen unlocked, which shows no request was
			// started.
			Assert.False(MainScreenControll.g_Lock);

			// Bern, level 30, with the star crown: no materials go with it.
			rankUp = Open<HeroRankUpControl>(s, msc, "HeroRankUp");
			s.Click(rankUp, "OrderOpen");
			// Sorting by level brings Bern (level 30) to the first box.
			s.Click(Now<Order>(s, msc), "LVClick");
			Now<HeroRankUpControl>(s, msc);
			s.Click(Box(rankUp.m_CommonList, 0, 0), "OnClick");
			s.Click(rankUp.m_HeroMsgControl, "Enter");
			HeroRankUpMain main = Now<HeroRankUpMain>(s, msc);
			Assert.True(main.m_SpecialRankUpBoxCollider.enabled);
			s.Click(main, "SpecialRankUp");
			Assert.Equal("Star crown", LastAsk());
			Yes(s);
			// No answer is queued, so the test checks only the request: Bern, the special flag and
			// no material items.
			s.Frames(5);
			C2M_RankUpHero sent = s.Received<C2M_RankUpHero>().Single();
			Assert.Equal((2L, true, 0), (sent.Eater, sent.SpecialRankUp, sent.MaterialItems.Length));
		}

		[Fact]
		public void CombineNeedsFoodAndMoney()
		{
			using Session s = Session.Start();
			MainScreenControll msc = Login(s, new[] { Hero(1, 1001, 5), Hero(2, 1002, 12) }, money: 100);
			HeroCombineControl combine = Open<HeroCombineControl>(s, msc, "HeroCombine");
			s.Click(Box(combine.m_MainHeroCommonList, 0, 0), "OnClick");
			s.Click(combine.m_HeroMsgControl, "Enter");
			HeroCombineMain main = Now<HeroCombineMain>(s, msc);
			// With no food chosen the tap does nothing and never locks the screen.
			s.Click(main, "CombineHero");
			Assert.False(MainScreenControll.g_Lock);

			s.Click(main, "IntoFood");
			HeroCombineSelect food = Now<HeroCombineSelect>(s, msc);
			s.Click(Box(food.m_FoodHeroCommonList, 0, 0), "OnClick");
			s.Click(food, "FoodEnter");
			Now<HeroCombineMain>(s, msc);
			// Bern as food costs 250, more than the 100 held, so a refusal appears instead of a
			// request.
			s.Click(main, "CombineHero");
			Assert.Equal("Not enough money.", LastAsk());
			Yes(s);
			Assert.False(MainScreenControll.g_Lock);
			s.Frames(5);
			// Five frames give a late request time to show up before the empty check.
			Assert.Empty(s.Received<C2M_CombineHero>());
		}

		[Fact]
		public void ItemAndFragmentRefusals()
		{
			using Session s = Session.Start();
			// Energy full (30 of 30); 7 shards, 5 an exchange, 250 money for one.
			MainScreenControll msc = Login(s, new DB_HERO_DATA[0], new[] { Item(1, 6001, 1), Item(2, 24001, 7) }, money: 100, energy: 9000);
			ItemListControl items = Open<ItemListControl>(s, msc, "ItemList");
			s.Click(ItemBox(items.m_CommonList, 0, 0), "OnClick");
			s.Click(Under<ItemMsgControl>(items), "ItemUse");
			Assert.Equal("Your energy is full; no need to refill it.", LastAsk());

			FragmentListControl fragments = Open<FragmentListControl>(s, msc, "FragmentList");
			s.Click(ItemBox(fragments.m_CommonList, 0, 0), "OnClick");
			ItemMsgControl msg = Under<ItemMsgControl>(fragments);
			// Raising 5 to 10 would need more than the 7 shards held, so the amount stays at 5 and
			// a warning opens.
			s.Click(msg, "ChangeNumAdd");
			Assert.Equal(("Not enough fragments.", "5"), (LastAsk(), msg.m_ChangeNumLabel.text));
			s.Click(msg, "ItemUse");
			// Closing the warning leaves the use tap's money check, which refuses because 250 is
			// more than 100.
			Yes(s);
			Assert.Equal("Not enough money.", LastAsk());
			s.Frames(5);
			// Neither the drink nor the shards sent a request.
			Assert.Empty(s.Received<C2M_UseItem>());
			Assert.Empty(s.Received<C2M_UseFragmentItem>());
		}
	}
}
