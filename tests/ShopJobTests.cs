/*
 * Drives the shop, point purchase, money and energy buying, slot expansion and hero-draw flows
 * through a Session from the main screen. Player builds the login self data with points, an
 * optional birth date and reputation. ToShop, Open and ToDrawPage move between windows, and Ask
 * and Enter read and answer the newest CommonAskWnd dialog. Each server reply is queued before the
 * click that sends its request. Asserts check dialog texts, labels, the requests sent and
 * GData.PlayerParams. The last group of tests checks refusals where no request may reach the
 * server.
 */
using System;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Platform;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	public class ShopJobTests
	{
		static M2C_SelfData Player(long points, DateTime birth = default(DateTime), long reputation = 0)
		{
			// HeroLimit and ItemLimit of 50 are the "you have 50" slot counts in the expansion
			// dialogs. Money 1000 is below the 5000 a refused row needs.
			return new M2C_SelfData { pName = "Tester", uFlag = 1, lPoints = points, HeroLimit = 50, ItemLimit = 50, lBirth_Date = birth, ResourcesData = new M2C_Resources { level = 1, money = 1000, reputation = reputation } };
		}

		static ShopWndControll ToShop(Session s, MainScreenControll msc)
		{
			s.Click(msc, "ShopOnClick");
			s.RunUntil(() => msc.m_NowWnd is ShopWndControll && !MainScreenControll.g_Lock);
			return (ShopWndControll)msc.m_NowWnd;
		}

		static T Open<T>(Session s, MainScreenControll msc, Component from, string handler) where T : BaseWnd
		{
			s.Click(from, handler);
			s.RunUntil(() => msc.m_NowWnd is T && !MainScreenControll.g_Lock);
			return (T)msc.m_NowWnd;
		}

		/// <summary>
		/// UID 9 is what the buy request is checked to send. A count of 0 shows the row as sold
		/// out.
		/// </summary>
		static DB_SHOP_DATA ShopRow(int points, int count) { return new DB_SHOP_DATA { UID = 9, Name = "Ticket", NeedPoint = points, SellCount = count, GetItem = new DB_ITEM_DATA { ItemID = 11002, Num = 1 } }; }

		/// <summary>The newest dialog, once one is up.</summary>
		static CommonAskWnd Ask(Session s)
		{
			s.RunUntil(() => CommonAskWnd.g_Asks.Count > 0);
			return CommonAskWnd.g_Asks.Last();
		}

		/// <summary>Answers the newest dialog with its first button and returns its text.</summary>
		static string Enter(Session s)
		{
			CommonAskWnd ask = Ask(s);
			// The text is read before the click that answers the dialog. One extra frame then runs
			// so whatever the answer triggers can start.
			string text = ask.m_ContentLabel.text;
			s.Click(ask, "EnterClick");
			s.Frames(1);
			return text;
		}

		[Fact]
		public void ItemShopListsAndBuys()
		{
			using Session s = Session.Start();
			MainScreenControll msc = s.ToMainScreen(Player(100));
			ShopWndControll shop = ToShop(s, msc);
			// A row that sells a hero holds no item.
			DB_SHOP_DATA hero = new DB_SHOP_DATA { UID = 10, Name = "Aria", NeedPoint = 20, SellCount = 1, GetItem = null, GetHero = new DB_HERO_DATA { heroID = 1001 } };
			s.Reply(ProtocolID.C2M_GetItemShop, new M2C_GetItemShop { ItemShops = new[] { ShopRow(30, 2), hero } });
			Open<ItemShopControl>(s, msc, shop, "OpenItemShop");
			// The second ItemShopSet is the hero row. Its photo uses the hero's id, 1001, as the
			// sprite name.
			ItemShopSet set = Session.Find<ItemShopSet>(), heroSet = GData.m_MainPanel.GetComponentsInChildren<ItemShopSet>()[1];
			Assert.Equal("Ticket", set.m_ItemName.text);
			Assert.Equal("2 left", set.m_ItemCount.text);
			Assert.Equal("1001", heroSet.m_ItemPhoto.spriteName);

			// The reply's ShopData has SellCount 1, shown as "1 left", and the points drop to 70
			// (100 minus the row's 30).
			s.Reply(ProtocolID.C2M_BuyItemShop, new M2C_BuyItemShop { Points = new M2C_UpdatePoint { lPoint = 70 }, ShopData = ShopRow(30, 1) });
			s.Click(set, "BuyItem");
			Assert.Equal("Pay 30 points for Ticket?", Enter(s));
			s.RunUntil(() => set.m_ItemCount.text == "1 left");
			Assert.Equal(9, s.Received<C2M_BuyItemShop>().Single().ItemShopUID);
			Assert.Equal("70", msc.m_MainPoint.text);

			// The same row object comes back with SellCount 0, so its label turns to "Sold out".
			hero.SellCount = 0;
			s.Reply(ProtocolID.C2M_BuyItemShop, new M2C_BuyItemShop { Heros = new[] { hero.GetHero }, ShopData = hero });
			s.Click(heroSet, "BuyItem");
			Assert.Equal("Pay 20 points for Aria?", Enter(s));
			s.RunUntil(() => heroSet.m_ItemCount.text == "Sold out");
			Assert.Equal(10, s.Received<C2M_BuyItemShop>().Last().ItemShopUID);
		}

		[Fact]
		public void BuyPointsAsksBirthDateThenPaysThroughTheStore()
		{
			using Session s = Session.Start();
			MainScreenControll msc = s.ToMainScreen(Player(100));
			BuyPointControll buy = Open<BuyPointControll>(s, msc, ToShop(s, msc), "OpenBuyPoint");
			BuyBtnSet cheapest = Session.Find<BuyBtnSet>();
			// Player left the birth date at its default, so the first price click opens the birth
			// input instead of paying.
			Assert.Equal("NT$ 30", cheapest.m_Price.text);

			// No birth date yet: the age gate comes first.
			s.Reply(ProtocolID.C2M_UpdateBirthDate, new M2C_UpdateBirthDate { BirthDate = new DateTime(1980, 1, 1) });
			s.Click(cheapest, "OnClick");
			BirthInputControl birth = Session.Find<BirthInputControl>();
			s.Click(birth, "Send");
			Assert.Equal("Your birth date is saved.", Enter(s));
			Assert.Equal(new DateTime(1980, 1, 1), s.Received<C2M_UpdateBirthDate>().Single().BirthDate);

			// Primes the store to pay the next purchase with this product id, token and signature.
			Phone.PayNextPurchase("points_60", "token-1", "signature-1");
			// Two replies answer the billing request: the token list and a note that sets the
			// points to 160.
			s.Reply(ProtocolID.C2M_InAppBilling, new M2C_InAppBilling { pToken = new[] { "token-1" } },
				new M2C_IabNote { Points = new M2C_UpdatePoint { lPoint = 160 }, heros = new DB_HERO_DATA[0], Params = new string[0], uNoteID = 337 });
			s.Click(cheapest, "OnClick");
			Assert.Equal("Purchase complete.", Enter(s));
			C2M_InAppBilling sent = s.Received<C2M_InAppBilling>().Single();
			// The billing request carries the store's signature, and its JSON holds the purchase
			// token.
			Assert.Equal("signature-1", sent.pSignature.Single());
			Assert.Contains("token-1", sent.pJson.Single());
			Assert.Equal(160, GData.PlayerParams.GetPoint());
			Assert.Equal("160", msc.m_MainPoint.text);
		}

		[Fact]
		public void BuyMoneyPaysPointsForMoney()
		{
			using Session s = Session.Start();
			MainScreenControll msc = s.ToMainScreen(Player(100));
			Open<BuyMoneyControll>(s, msc, ToShop(s, msc), "OpenBuyMoney");
			BuyBtnSet pack = Session.Find<BuyBtnSet>();
			Assert.Equal("Money x1000", pack.m_Product.text);

			s.Reply(ProtocolID.C2M_BuyMoney, new M2C_BuyMoney { Money = 2000, Points = new M2C_UpdatePoint { lPoint = 90 } });
			s.Click(pack, "OnClick");
			// Buying money takes two dialogs, the cost question and the completion notice. Money
			// becomes 2000 and points 90.
			Assert.Equal("Pay 10 points for 1000 money?", Enter(s));
			Assert.Equal("Purchase complete.", Enter(s));
			Assert.Equal(21, s.Received<C2M_BuyMoney>().Single().BuyID);
			Assert.Equal("2000", msc.m_MainCystal.text);
			Assert.Equal("90", msc.m_MainPoint.text);
		}

		[Fact]
		public void ExpandHeroItemAndFriendSlots()
		{
			using Session s = Session.Start();
			MainScreenControll msc = s.ToMainScreen(Player(100));
			ShopWndControll shop = ToShop(s, msc);
			// All three expansion replies are queued up front. Each expansion is a confirm dialog
			// followed by a result dialog.
			s.Reply(ProtocolID.C2M_FenceExpand, new M2C_FenceExpand { lPoint = 10, nLimitAdd = 5 });
			s.Reply(ProtocolID.C2M_ItemExpand, new M2C_ItemExpand { lPoint = 10, nLimitAdd = 5 });
			s.Reply(ProtocolID.C2M_FriendExpand, new M2C_FriendExpand { lPoint = 10, nLimitAdd = 5 });

			s.Click(shop, "OpenFenceExpand");
			Assert.Equal("Each purchase adds 5 slots; you have 50 hero slots. Buy?", Enter(s));
			Assert.Equal("Added 5 hero slots; you now have 55.", Enter(s));
			s.Click(shop, "OpenItemExpand");
			Enter(s);
			Assert.Equal("Added 5 item slots; you now have 55.", Enter(s));
			s.Click(shop, "OpenFriendExpand");
			Assert.Equal("Each purchase adds 5 slots; you have 10 friend slots. Buy?", Enter(s));
			Assert.Equal("Added 5 friend slots; you now have 15.", Enter(s));

			// Three paid expansions take the points from 100 to 70. Friend slots go from 10 to 15,
			// stored as an extra of 5.
			Assert.Equal("70", msc.m_MainPoint.text);
			Assert.Equal(5, GData.PlayerParams.m_nFriendLimitEx);
		}

		[Fact]
		public void RefillEnergyFromTheShopAndTheEnergyButton()
		{
			using Session s = Session.Start();
			MainScreenControll msc = s.ToMainScreen(Player(100));
			// A level-1 player starts with no energy out of 21.
			Assert.Equal("0/21", msc.m_MainEnergy.text);
			// The resource counts 300 per shown energy point: 21 * 300 = 6300 shows as "21/21".
			M2C_EnergyResume full = new M2C_EnergyResume { resources = new M2C_Resources { level = 1, money = 1000, energy = 21 * 300 }, points = new M2C_UpdatePoint { lPoint = 90 } };
			s.Reply(ProtocolID.C2M_EnergyResume, full);

			s.Click(msc, "TouchAP");
			Assert.Equal("Refill energy for 10 points?", Enter(s));
			s.RunUntil(() => msc.m_MainEnergy.text == "21/21");
			Assert.Equal("90", msc.m_MainPoint.text);

			// Spent again, then refilled from the shop menu.
			GData.PlayerParams.AddEnergy(-21);
			ShopWndControll shop = ToShop(s, msc);
			s.Click(shop, "OpenEnergyResume");
			Assert.Equal("This costs 10 points.", Ask(s).m_TitleLabel.text);
			Enter(s);
			Assert.Equal("Purchase complete: your energy is refilled.", Enter(s));
			// Two refill requests were sent, one from the energy button and one from the shop
			// menu.
			Assert.Equal(2, s.Received<C2M_EnergyResume>().Length);
			Assert.Equal(21, GData.PlayerParams.GetEnergy());
		}

		static DB_ACTIVITY_DATA Banner(DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE kind, int pos)
		{
			// Both the one draw and the ten draw are open on every banner.
			return new DB_ACTIVITY_DATA { type = (byte)kind, Pos = pos, DrawOpen = true, TenDrawOpen = true };
		}

		/// <summary>Logs in with every draw banner open.</summary>
		static MainScreenControll LogInToDraw(Session s, M2C_SelfData player)
		{
			// Builds one banner per activity type, at positions 1, 2, 3 and on.
			s.Reply(ProtocolID.C2M_GetActivity, new M2C_GetActivity { activityData = Enum.GetValues<DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE>().Select((k, i) => Banner(k, i + 1)).ToArray() });
			MainScreenControll msc = s.ToMainScreen(player);
			// Waits for the activity list to arrive, since the draw pages are built from it.
			s.RunUntil(() => GData.PlayerParams.m_Activities.Count > 0);
			return msc;
		}

		/// <summary>The draw tab, then a banner of the draw menu.</summary>
		static DrawPageControl ToDrawPage(Session s, MainScreenControll msc, string banner)
		{
			s.Click(msc, "DrawOnClick");
			s.RunUntil(() => msc.m_NowWnd is DrawWndControl && !MainScreenControll.g_Lock);
			return Open<DrawPageControl>(s, msc, msc.m_NowWnd, banner);
		}

		static DB_HERO_DATA Hero(long uniq, uint heroID) { return new DB_HERO_DATA { uniqID = uniq, heroID = heroID, level = 1, rank = 3 }; }

		[Fact]
		public void DrawOneAndTenShowsTheHeroesDrawn()
		{
			using Session s = Session.Start();
			MainScreenControll msc = LogInToDraw(s, Player(1000));
			DrawPageControl page = ToDrawPage(s, msc, "PointDraw");
			Assert.Equal("Price: 50 points", page.m_PriceLabel.text);
			// 1000 points at 50 a draw give 20 draws; after the first draw 950 points give 19.
			Assert.Equal("You can draw 20 times.", page.m_PageMenuTimes.text);

			// The one draw on this banner sends DrawType 5, and the ten draw below sends 6.
			s.Reply(ProtocolID.C2M_DrawCard, new M2C_DrawCard { DrawType = 5, heros = new[] { Hero(501, 1002) }, UpdatePoint = new M2C_UpdatePoint { lPoint = 950 } });
			s.Click(page, "CheckOneDraw");
			s.Click(page, "DrawAccess");
			s.RunUntil(() => msc.m_NowWnd is DrawAnimeControl);
			Assert.Equal("Bern", ((DrawAnimeControl)msc.m_NowWnd).m_HeroName.text);
			Assert.Equal("950", msc.m_MainPoint.text);

			page = ToDrawPage(s, msc, "PointDraw");
			Assert.Equal("You can draw 19 times.", page.m_PageMenuTimes.text);
			s.Reply(ProtocolID.C2M_DrawCard, new M2C_DrawCard { DrawType = 6, heros = Enumerable.Range(0, 10).Select(i => Hero(600 + i, 1001 + (uint)i % 3)).ToArray(), UpdatePoint = new M2C_UpdatePoint { lPoint = 500 } });
			s.Click(page, "CheckTenDraw");
			s.Click(page, "DrawAccess");
			s.RunUntil(() => msc.m_NowWnd is DrawAnimeControl);
			Assert.Equal("Aria", ((DrawAnimeControl)msc.m_NowWnd).m_HeroName.text);
			Assert.Equal(new byte[] { 5, 6 }, s.Received<C2M_DrawCard>().Select(d => d.DrawType));
			// Player starts with no heroes, so the single draw plus the ten draw leave 11.
			Assert.Equal(11, GData.PlayerParams.m_Heros.Count);
		}

		[Fact]
		public void DrawContentsListTheBannersHeroes()
		{
			using Session s = Session.Start();
			MainScreenControll msc = LogInToDraw(s, Player(1000));
			DrawPageControl page = ToDrawPage(s, msc, "FreeDraw");
			s.Reply(ProtocolID.C2M_GetDrawInfo, new M2C_GetDrawInfo { DrawHeroId = new[] { 1001, 1003 }, DrawHeroRank = new[] { 3, 5 } });
			DrawInfoWndControl info = Open<DrawInfoWndControl>(s, msc, page, "GetDrawInfo");
			// The FreeDraw banner asks for its contents with DrawType 4.
			Assert.Equal(4, s.Received<C2M_GetDrawInfo>().Single().DrawType);
			// Only boxes that have a name label are counted; ids 1001 and 1003 show as Aria and
			// Cleo.
			Assert.Equal(new[] { "Aria", "Cleo" }, info.m_HeroCommonList.m_Grid.GetComponentsInChildren<HeroSet>().Where(h => h.m_HeroName != null).Select(h => h.m_HeroName.text));
		}

		// The rules the jobs rest on.

		[Fact]
		public void ShopRefusesWhatThePlayerCannotPay()
		{
			using Session s = Session.Start();
			M2C_SelfData poor = Player(5);
			// A hero limit of 200 makes the hero-slot expansion refuse at the maximum, before the
			// points are checked.
			poor.HeroLimit = 200;
			MainScreenControll msc = s.ToMainScreen(poor);
			s.Click(msc, "TouchAP");
			// 5 points are short of the 10 a refill costs.
			Assert.Equal("Not enough points.", Enter(s));

			ShopWndControll shop = ToShop(s, msc);
			s.Click(shop, "OpenFenceExpand");
			Enter(s);
			Assert.Equal("Your hero slots are at the maximum.", Enter(s));
			s.Click(shop, "OpenItemExpand");
			Enter(s);
			Assert.Equal("Not enough points.", Enter(s));

			// The three rows cover three refusals: 30 points against 5 held, 5000 money against
			// 1000 held, and a row with none left.
			DB_SHOP_DATA money = ShopRow(0, 1), soldOut = ShopRow(1, 0);
			money.NeedMoney = 5000;
			s.Reply(ProtocolID.C2M_GetItemShop, new M2C_GetItemShop { ItemShops = new[] { ShopRow(30, 1), money, soldOut } });
			ItemShopControl itemShop = Open<ItemShopControl>(s, msc, shop, "OpenItemShop");
			// Clicks each row in grid order and collects the answer dialog's text.
			string[] refusals = itemShop.m_ShopGrid.GetComponentsInChildren<ItemShopSet>().Select(row => { s.Click(row, "BuyItem"); return Enter(s); }).ToArray();
			Assert.Equal(new[] { "Not enough points.", "Not enough money.", "This item is sold out." }, refusals);

			// None of the refused actions sent a request.
			Assert.Empty(s.Received<C2M_EnergyResume>());
			Assert.Empty(s.Received<C2M_FenceExpand>());
			Assert.Empty(s.Received<C2M_ItemExpand>());
			Assert.Empty(s.Received<C2M_BuyItemShop>());
		}

		[Fact]
		public void UnpaidPurchaseGrantsNothing()
		{
			using Session s = Session.Start();
			MainScreenControll msc = s.ToMainScreen(Player(100, new DateTime(1980, 1, 1)));
			Open<BuyPointControll>(s, msc, ToShop(s, msc), "OpenBuyPoint");
			// The birth date is set, so no age gate appears. The store was not primed, so nothing
			// is paid and the queued reply is never used.
			s.Reply(ProtocolID.C2M_InAppBilling, new M2C_IabNote { Points = new M2C_UpdatePoint { lPoint = 160 }, heros = new DB_HERO_DATA[0], Params = new string[0] });
			s.Click(Session.Find<BuyBtnSet>(), "OnClick");
			s.Frames(30);
			Assert.Empty(s.Received<C2M_InAppBilling>());
			Assert.Equal(100, GData.PlayerParams.GetPoint());
		}

		[Fact]
		public void MinorsCannotSpendPastTheCap()
		{
			using Session s = Session.Start();
			M2C_SelfData minor = Player(100, DateTime.Now.AddYears(-15));
			// Born 15 years ago, with 19990 already spent: the cheapest pack, at 30, would reach
			// 20020, past the cap of 20000.
			minor.lCostOnPoint = 19990;
			MainScreenControll msc = s.ToMainScreen(minor);
			Open<BuyPointControll>(s, msc, ToShop(s, msc), "OpenBuyPoint");
			s.Click(Session.Find<BuyBtnSet>(), "OnClick");
			Assert.Equal("Under 20 you may spend at most 20000 in all; you have spent 19990.", Enter(s));
		}

		[Fact]
		public void EachDrawKindSendsItsCodeAndTenDrawsNeedTheirCost()
		{
			using Session s = Session.Start();
			// 100 points and 200 reputation cover one draw on every banner but no ten draw.
			MainScreenControll msc = LogInToDraw(s, Player(100, reputation: 200));
			// A one draw is turned down by the server (a note), which frees the page again.
			s.Reply(ProtocolID.C2M_DrawCard, new M2C_Note { uNoteID = 339, Params = new string[0] });
			var kinds = new[] {
				("FreeDraw", "Price: 200 reputation", "Not enough reputation."),
				("PointDraw", "Price: 50 points", "Not enough points."),
				("SpecialDraw", "Price: 100 points", "Not enough points."),
				("SpecialDraw2", "Price: 100 points", "Not enough points."),
				("SpecialDraw3", "Price: 100 points", "Not enough points."),
				("SpecialDraw4", "Price: 100 points", "Not enough points."),
			};
			foreach ((string banner, string price, string tenRefused) in kinds)
			{
				DrawPageControl page = ToDrawPage(s, msc, banner);
				Assert.Equal(price, page.m_PriceLabel.text);
				s.Click(page, "CheckTenDraw");
				s.Click(page, "DrawAccess");
				Assert.Equal(tenRefused, Enter(s));
				s.Click(page, "CheckOneDraw");
				s.Click(page, "DrawAccess");
				Enter(s);
				s.RunUntil(() => !MainScreenControll.g_Lock);
			}
			// Only the six one draws reached the server, one code per banner in order; every ten
			// draw was refused on the client.
			Assert.Equal(new byte[] { 3, 5, 8, 11, 14, 17 }, s.Received<C2M_DrawCard>().Select(d => d.DrawType));
		}
	}
}

