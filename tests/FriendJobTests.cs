using System;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	public class FriendJobTests
	{
		/// <summary>
		/// Every friend gets level 5, so rows differ only by unique id, friend ID and name.
		/// </summary>
		static M2C_DB_FRIEND_DATA Friend(long uid, string id, string name)
		{
			return new M2C_DB_FRIEND_DATA { lUniqueID = uid, pFriendID = id, pFriendName = name, cLevel = 5 };
		}

		/// <summary>
		/// lFriendNumber says 1 while the list holds two friends. The first test expects the client
		/// to report the real count of 2 back to the server.
		/// </summary>
		static M2C_SelfData Self()
		{
			return new M2C_SelfData
			{
				pName = "Tester", uFlag = 1, pInviteId = "ME01", lFriendNumber = 1, ResourcesData = new M2C_Resources { level = 1 },
				FriendList = new[] { Friend(1, "F001", "Ann"), Friend(2, "F002", "Bob") },
			};
		}

		/// <summary>Logs in, opens the friends hub from the main screen in the given mode and opens one of its windows.</summary>
		static T Open<T>(Session s, M2C_SelfData self, string mainHandler, string hubHandler) where T : BaseWnd
		{
			// The replies are set up before the title click that starts the login, so each request
			// finds its answer waiting.
			s.ReplyLogin(self);
			// pIP and wPort send the client's second connection back to the test server.
			s.Reply(ProtocolID.C2A_Login, new A2C_EntryWorld { login_id = 77, pIP = "127.0.0.1", wPort = (ushort)s.Server.Port, server_time = DateTime.Now });
			s.Reply(ProtocolID.C2M_Reconnect, new M2C_Reconnect { success = true, server_time = DateTime.Now });
			s.Click(s.ToTitle(), "TouchClick");
			MainScreenControll msc = s.WaitForMainScreen();
			s.Click(msc, mainHandler);
			// The next click waits until the hub is shown and the screen lock is released.
			s.RunUntil(() => msc.m_NowWnd is FriendWndControll && !MainScreenControll.g_Lock);
			s.Click(msc.m_NowWnd, hubHandler);
			s.RunUntil(() => msc.m_NowWnd is T && !MainScreenControll.g_Lock);
			return (T)msc.m_NowWnd;
		}

		/// <summary>
		/// Returns the most recently opened ask window, which is the one a test has just triggered.
		/// </summary>
		static CommonAskWnd Ask() { return CommonAskWnd.g_Asks.Last(); }

		static void Yes(Session s) { s.Click(Ask(), "EnterClick"); }

		/// <summary>
		/// Single throws when no row or more than one row has the name, so names in a grid must be
		/// unique.
		/// </summary>
		static FriendSet Row(Transform grid, string name)
		{
			return grid.GetComponentsInChildren<FriendSet>().Single(r => r.m_FriendName.text == name);
		}

		[Fact]
		public void FriendListLocksAndDeletesFriends()
		{
			using Session s = Session.Start();
			s.Reply(ProtocolID.C2M_LockFriend, new M2C_LockFriend { FriendID = "F001", IsLock = true });
			s.Reply(ProtocolID.C2M_DelFriend, new M2C_DelFriend { pFriendID = "F002" });
			FriendListControll list = Open<FriendListControll>(s, Self(), "FriendOnClick", "FriendList");
			// Ten is the cap. The full-list test fills it with ten friends.
			Assert.Equal("Friends 2/10", list.m_FriendNumber.text);
			Assert.True(Row(list.m_ListGrid, "Bob").m_New.gameObject.activeSelf);
			// Self() sent 1, so this checks that the client corrects the count from its own list.
			s.RunUntil(() => s.Received<C2M_UpdateFriendNumber>().Length > 0);
			Assert.Equal(2, s.Received<C2M_UpdateFriendNumber>()[0].lFriendNumber);

			FriendMessageControll panel = list.m_FriendMessageControll;
			s.Click(Row(list.m_ListGrid, "Ann"), "OnClick");
			Assert.Equal("ID:F001", panel.m_FriendID.text);
			s.Click(panel, "Lock");
			// This waits on the stored friend data, not the panel, before checking what the panel
			// shows.
			s.RunUntil(() => GData.PlayerParams.m_Friends["F001"].IsLock());
			Assert.True(s.Received<C2M_LockFriend>().Single().IsLock);
			// Once a friend is locked, the button reads "Unlock" and the delete button is hidden.
			Assert.Equal("Unlock", panel.m_DelectLabel.text);
			Assert.False(panel.m_DelectBtn.activeSelf);
			Assert.True(Row(list.m_ListGrid, "Ann").m_FriendLock.activeSelf);

			s.Click(Row(list.m_ListGrid, "Bob"), "OnClick");
			s.Click(panel, "Delect");
			Assert.Equal("Remove this friend?", Ask().m_ContentLabel.text);
			Yes(s);
			s.RunUntil(() => !panel.gameObject.activeSelf);
			// The delete request carries the player's own invite ID as pUserID.
			Assert.Equal("ME01", s.Received<C2M_DelFriend>().Single().pUserID);
			Assert.Equal("Friends 1/10", list.m_FriendNumber.text);
			Assert.Equal("Ann", list.m_ListGrid.GetComponentsInChildren<FriendSet>().Single().m_FriendName.text);
		}

		[Fact]
		public void EnergyIsSentToAndTakenFromAFriend()
		{
			using Session s = Session.Start();
			M2C_SelfData self = Self();
			self.FriendList[0].lFriendSendTime = DateTime.Now;
			s.Reply(ProtocolID.C2M_SendEnergy, new M2C_SendEnergy { pReciverID = "F001" });
			s.Reply(ProtocolID.C2M_ReciveEnergy, new M2C_ReciveEnergy { pSenderID = "F001", NewData = new M2C_Resources { level = 1, energy = 3000 } });
			FriendListControll list = Open<FriendListControll>(s, self, "FriendOnClick", "FriendList");
			FriendMessageControll panel = list.m_FriendMessageControll;
			s.Click(Row(list.m_ListGrid, "Ann"), "OnClick");
			Assert.Equal("Send energy", panel.m_SendLabel.text);
			Assert.Equal("Get energy", panel.m_GetLabel.text);

			s.Click(panel, "SendEnergy");
			s.RunUntil(() => !panel.m_SendBox.enabled);
			Assert.Equal("F001", s.Received<C2M_SendEnergy>().Single().pReciverID);
			Assert.Equal("Energy sent", panel.m_SendLabel.text);

			s.Click(panel, "GetEnergy");
			s.RunUntil(() => !panel.m_GetBox.enabled);
			Assert.Equal("ME01", s.Received<C2M_ReciveEnergy>().Single().pReciverID);
			Assert.Equal("Energy taken", panel.m_GetLabel.text);
			Assert.Equal("10/21", MainScreenControll.g_Instance.m_MainEnergy.text);
		}
	
		[Fact]
		public void SearchByInviteIdAndApply()
		{
			using Session s = Session.Start();
			s.Reply(ProtocolID.C2M_FriendIDSearch, new M2C_FriendIDSearch { name = "Cid", invite_id = "F009", level = 7 });
			s.Reply(ProtocolID.C2M_AddFriendApply, new M2C_AddFriendApply { IsSucced = true, pMsg = "Request sent." });
			IDSearchControll search = Open<IDSearchControll>(s, Self(), "FriendOnClick", "IDSearch");
			search.m_SearchInput.text = "F009";
			s.Click(search, "Search");
			s.RunUntil(() => search.m_SearchFriend.gameObject.activeSelf);
			Assert.Equal("F009", s.Received<C2M_FriendIDSearch>().Single().pInviteId);
			Assert.Equal("Cid", search.m_SearchFriend.m_FriendName.text);

			s.Click(search.m_SearchFriend, "OnClick");
			Assert.Equal("Send a friend request?", Ask().m_ContentLabel.text);
			Yes(s);
			// Yes closed the confirmation. A new ask appears only when the server's reply message
			// is shown.
			s.RunUntil(() => CommonAskWnd.AskCount > 0);
			Assert.Equal("Request sent.", Ask().m_ContentLabel.text);
			Assert.Equal("Done", Ask().m_TitleLabel.text);
			C2M_AddFriendApply apply = s.Received<C2M_AddFriendApply>().Single();
			// The invitee is the searched ID, and the inviter fields come from the player's own
			// data.
			Assert.Equal("F009", apply.invitee_id);
			Assert.Equal("ME01", apply.invite_id);
			Assert.Equal("Tester", apply.invite_name);
		}
	
		[Fact]
		public void FriendRequestsAreAcceptedAndRejected()
		{
			using Session s = Session.Start();
			M2C_SelfData self = Self();
			self.CheckCFriendList = new[] { new M2C_DB_CHECKFRIEND_DATA { UniqID = 1, InviteID = "F010", InviteName = "Dan" }, new M2C_DB_CHECKFRIEND_DATA { UniqID = 2, InviteID = "F011", InviteName = "Eve" } };
			ReceiveMailControll box = Open<ReceiveMailControll>(s, self, "FriendOnClick", "FriendRequest");
			Assert.Equal("2", MainScreenControll.g_Instance.m_FriendRequest.text);
			Assert.Equal("Friend requests", box.m_MailTitleLabel.text);
			InviteFriendSet[] rows = box.m_MailGrid.GetComponentsInChildren<InviteFriendSet>();
			// Rows appear in reverse of CheckCFriendList order, so rows[1] is Dan.
			Assert.Equal(new[] { "Eve", "Dan" }, rows.Select(r => r.m_InviteName.text));

			s.Reply(ProtocolID.C2M_CheckAdd, new M2C_CheckAdd { IsAgree = true, IsAdd = true, Friend = Friend(3, "F010", "Dan") });
			s.Click(rows[1], "Agree");
			s.RunUntil(() => CommonAskWnd.AskCount > 0);
			Assert.Equal("You are now friends.", Ask().m_ContentLabel.text);
			Yes(s);
			Assert.Equal("Eve", box.m_MailGrid.GetComponentsInChildren<InviteFriendSet>().Single().m_InviteName.text);
			Assert.Equal("Dan", GData.PlayerParams.m_Friends["F010"].pFriendName);

			// A rejection reply has IsAgree false, so no friend is added and the count stays at
			// Ann, Bob and Dan.
			s.Reply(ProtocolID.C2M_CheckAdd, new M2C_CheckAdd { IsAgree = false, IsAdd = true, Friend = Friend(0, "F011", "Eve") });
			s.Click(box.m_MailGrid.GetComponentInChildren<InviteFriendSet>(), "Reject");
			s.RunUntil(() => box.m_MailGrid.GetComponentsInChildren<InviteFriendSet>().Length == 0);
			Assert.Equal(new[] { true, false }, s.Received<C2M_CheckAdd>().Select(c => c.IsAgree));
			Assert.Equal(3, GData.PlayerParams.m_Friends.Count);
			// The request badge is hidden once no requests remain.
			Assert.False(MainScreenControll.g_Instance.m_FriendRequest.gameObject.activeSelf);
		}
	
		/// <summary>
		/// "Hi" comes from Ann and has no award. "Gift" has no sender, carries an award and has
		/// flag 4.
		/// </summary>
		static M2C_SelfData WithMails()
		{
			M2C_SelfData self = Self();
			self.MailData = new[]
			{
				new M2C_DB_MAIL_DATA { UniqID = 11, Sender = "Ann", Title = "Hi", Content = "Hello", SendTime = new DateTime(2024, 1, 2), get1 = new[] { 0, 0, 0 }, get2 = new[] { 0, 0, 0 } },
				new M2C_DB_MAIL_DATA { UniqID = 12, Title = "Gift", Content = "For you", SendTime = new DateTime(2024, 1, 3), get1 = new[] { 3, 500, 0 }, get2 = new[] { 0, 0, 0 }, flag = 4 },
			};
			return self;
		}

		static MailSet Mail(ReceiveMailControll box, string title)
		{
			return box.m_MailGrid.GetComponentsInChildren<MailSet>().Single(m => m.m_MailTitle.text == title);
		}

		[Fact]
		public void MailIsReadClaimedAndDeleted()
		{
			using Session s = Session.Start();
			s.Reply(ProtocolID.C2M_ReadMail, new M2C_ReadMail { UniqID = 12 });
			s.Reply(ProtocolID.C2M_GetMailAward, new M2C_GetMailAward { UniqID = 12, Resources = new M2C_Resources { level = 1, money = 500 } });
			s.Reply(ProtocolID.C2M_DelMail, new M2C_DelMail { UniqID = 12 });
			ReceiveMailControll box = Open<ReceiveMailControll>(s, WithMails(), "MainPageMailClick", "ReceiveMail");
			MainScreenControll msc = MainScreenControll.g_Instance;
			FriendWndControll hub = (FriendWndControll)msc.m_WndStack.Peek();
			// The hub's mail badge counts both mails and drops to 1 after the delete.
			Assert.Equal("2", hub.m_MailNews.text);
			// Gift has both the later send time and the higher id, and it is listed first.
			Assert.Equal(new[] { "Gift", "Hi" }, box.m_MailGrid.GetComponentsInChildren<MailSet>().Select(m => m.m_MailTitle.text));

			s.Click(Mail(box, "Gift"), "OnClick");
			s.RunUntil(() => !Mail(box, "Gift").m_New.activeSelf);
			Assert.Equal(12, s.Received<C2M_ReadMail>().Single().UniqID);
			// A mail with no Sender is titled "System".
			Assert.Equal("System", box.m_MailTitleLabel.text);
			Assert.Equal("For you", box.m_ReadContect.text);

			s.Click(box, "GetMailAward");
			Yes(s);
			s.RunUntil(() => !box.m_MailGetAwardBoxCollider.enabled);
			Assert.Equal(500, GData.PlayerParams.m_lMoney);
			// The money from the award reply is shown on the main screen's crystal label.
			Assert.Equal("500", msc.m_MainCystal.text);

			s.Click(box, "DelMail");
			s.RunUntil(() => !box.m_Read.activeSelf);
			Assert.Equal(12, s.Received<C2M_DelMail>().Single().UniqID);
			Assert.Equal("Hi", box.m_MailGrid.GetComponentInChildren<MailSet>().m_MailTitle.text);
			Assert.Equal("Mailbox", box.m_MailTitleLabel.text);

			s.Click(box, "Back");
			s.RunUntil(() => msc.m_NowWnd == hub && !MainScreenControll.g_Lock);
			Assert.Equal("1", hub.m_MailNews.text);
			s.Click(msc, "MainPageOnClick");
			s.RunUntil(() => msc.m_NowWnd is MainPageWndControl && !MainScreenControll.g_Lock);
			Assert.Equal("1", ((MainPageWndControl)msc.m_NowWnd).m_MailCount.text);
		}
	
		[Fact]
		public void MailIsSentToAFriend()
		{
			using Session s = Session.Start();
			s.Reply(ProtocolID.C2M_SendMail, new M2C_SendMail { IsSuccess = true });
			SendMailControl send = Open<SendMailControl>(s, Self(), "MainPageMailClick", "SendMail");
			s.Click(Row(send.m_SendGrid, "Bob"), "OnClick");
			s.RunUntil(() => !MainScreenControll.g_Lock);
			Assert.Equal("Bob", send.m_SendTitleLabel.text);
			send.m_SendMailTitle.text = "Hey";
			send.m_SendMailContect.text = "See you";
			s.Click(send, "SendMail");
			Assert.Equal("Send this mail to Bob?", Ask().m_ContentLabel.text);
			Yes(s);
			s.RunUntil(() => CommonAskWnd.AskCount > 0);
			Assert.Equal("Your mail was sent.", Ask().m_ContentLabel.text);
			C2M_SendMail sent = s.Received<C2M_SendMail>().Single();
			Assert.Equal(("F002", "Bob", "Hey", "See you"), (sent.ReceiverID, sent.Receiver, sent.Title, sent.Content));
			Yes(s);
			s.RunUntil(() => !send.m_Send.activeSelf);
			Assert.Equal("Send mail", send.m_SendTitleLabel.text);
		}
	
		// The rules the jobs rest on.

		[Fact]
		public void ARequestIsNotAcceptedWhenTheFriendListIsFull()
		{
			using Session s = Session.Start();
			M2C_SelfData self = Self();
			// Ten friends reach the cap of 10, so accepting is refused before any request is sent.
			self.FriendList = Enumerable.Range(1, 10).Select(i => Friend(i, "F0" + i, "P" + i)).ToArray();
			self.CheckCFriendList = new[] { new M2C_DB_CHECKFRIEND_DATA { UniqID = 1, InviteID = "F010", InviteName = "Dan" } };
			ReceiveMailControll box = Open<ReceiveMailControll>(s, self, "FriendOnClick", "FriendRequest");
			s.Click(box.m_MailGrid.GetComponentInChildren<InviteFriendSet>(), "Agree");
			Assert.Equal("Your friend list is full.", Ask().m_ContentLabel.text);
			Yes(s);
			// After a refusal no request is sent, the invitation stays listed and the screen lock
			// is released.
			Assert.Empty(s.Received<C2M_CheckAdd>());
			Assert.Single(box.m_MailGrid.GetComponentsInChildren<InviteFriendSet>());
			Assert.False(MainScreenControll.g_Lock);
		}

		[Fact]
		public void MailStatesDecideWhatIsSentAndShown()
		{
			using Session s = Session.Start();
			M2C_SelfData self = Self();
			self.MailData = new[]
			{
				new M2C_DB_MAIL_DATA { UniqID = 21, Title = "Plain", SendTime = new DateTime(2024, 1, 3), get1 = new[] { 0, 0, 0 }, get2 = new[] { 0, 0, 0 }, flag = 1 },
				new M2C_DB_MAIL_DATA { UniqID = 22, Title = "Gift", SendTime = new DateTime(2024, 1, 2), get1 = new[] { 3, 100, 0 }, get2 = new[] { 0, 0, 0 } },
			};
			ReceiveMailControll box = Open<ReceiveMailControll>(s, self, "MainPageMailClick", "ReceiveMail");

			s.Click(Mail(box, "Plain"), "OnClick");
			s.RunUntil(() => !MainScreenControll.g_Lock);
			Assert.False(box.m_GetBtn.activeSelf);
			s.Click(box, "Back");
			s.RunUntil(() => !box.m_Read.activeSelf && !MainScreenControll.g_Lock);

			s.Click(Mail(box, "Gift"), "OnClick");
			// Only an unread mail with an award sends a read request. This waits for it.
			s.RunUntil(() => s.Received<C2M_ReadMail>().Length > 0);
			Assert.True(box.m_GetBtn.activeSelf && box.m_MailGetAwardBoxCollider.enabled);
			s.Click(box, "DelMail");
			// A mail cannot be deleted while its award is still unclaimed.
			Assert.Equal("Claim the award before deleting this mail.", Ask().m_ContentLabel.text);
			Yes(s);
			// These frames give time for a stray request to arrive before asserting that none did.
			s.Frames(5);
			Assert.Equal(22, s.Received<C2M_ReadMail>().Single().UniqID);
			Assert.Empty(s.Received<C2M_DelMail>());
		}

		[Fact]
		public void AMailWithNoTitleAndNoTextOrAFilteredCharacterIsNotSent()
		{
			using Session s = Session.Start();
			SendMailControl send = Open<SendMailControl>(s, Self(), "MainPageMailClick", "SendMail");
			s.Click(Row(send.m_SendGrid, "Bob"), "OnClick");
			s.RunUntil(() => !MainScreenControll.g_Lock);
			s.Click(send, "SendMail");
			Assert.Equal("Type a title or a message.", Ask().m_ContentLabel.text);
			Yes(s);
			// "<" is one of the filtered characters.
			send.m_SendMailContect.text = "a<b";
			s.Click(send, "SendMail");
			Assert.Equal("Your text holds a character that cannot be used.", Ask().m_ContentLabel.text);
			Yes(s);
			Assert.Empty(s.Received<C2M_SendMail>());
			Assert.False(MainScreenControll.g_Lock);
		}

		[Fact]
		public void ASearchForAnUnknownIdFindsNoOne()
		{
			using Session s = Session.Start();
			// An empty search reply is treated as "no such player".
			s.Reply(ProtocolID.C2M_FriendIDSearch, new M2C_FriendIDSearch());
			IDSearchControll search = Open<IDSearchControll>(s, Self(), "FriendOnClick", "IDSearch");
			search.m_SearchInput.text = "X1";
			s.Click(search, "Search");
			s.RunUntil(() => CommonAskWnd.AskCount > 0);
			Assert.Equal("No player has that ID.", Ask().m_ContentLabel.text);
			Assert.False(search.m_SearchFriend.gameObject.activeSelf);
			Assert.False(MainScreenControll.g_Lock);
		}
	}
}
