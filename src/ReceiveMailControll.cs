/*
 * Drives a window that lists either mail or incoming friend requests, chosen by m_MessageType, and
 * opens a side panel to read one mail. LoadMail builds one row per entry from player data. Row
 * callbacks lead to MailClick, AgreeFriend and RejectFriend, which post packets to the network
 * task and are finished by the matching response methods. The static MainScreenControll.g_Lock
 * flag is set before each request or panel animation and cleared by the response, dialog callback
 * or coroutine that ends it, so further clicks are ignored meanwhile. Panels slide 750 units
 * sideways in coroutines timed by m_MoveSpeed, from positions saved in Init.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReceiveMailControll : BaseWnd
{
	/// <summary>
	/// Resources path of the window prefab that Create instantiates.
	/// </summary>
	public static string m_Path = "THSGUIEx/FriendWnd/04_ReceiveMail";
	public GameObject m_MailTitle;
	public GameObject m_MailMenu;
	public Transform m_MailGrid;
	public UIDraggablePanel m_MailDragPanel;
	public UILabel m_MailTitleLabel;
	public GameObject m_Read;
	public GameObject m_MailDelect;
	public UILabel m_ReadTitle;
	public UILabel m_ReadContect;
	public UILabel m_MailGetAwardLabel;
	public UISprite m_MailGetAwardSprite;
	public BoxCollider m_MailGetAwardBoxCollider;
	public GameObject m_DeleteBtn;
	public GameObject m_GetBtn;
	public CommonSet m_GetCommon1;
	public CommonSet m_GetCommon2;
	private Vector3 m_MailTitleStartPos;
	private Vector3 m_MailMenuStartPos;
	private Vector3 m_ReadStartPos;
	/// <summary>
	/// Working copy of the claim button sprite's material, put back on the button when a reward can
	/// still be claimed.
	/// </summary>
	private Material m_NowMat;
	/// <summary>
	/// Second copy of the same material with its shader swapped, shown on the claim button once the
	/// reward is claimed.
	/// </summary>
	private Material m_GrayMat;
	/// <summary>
	/// Row of the mail being read; MailClick sets it, and DelMail, GetMailAward, GetMailAwardOK and
	/// ReadOpen read it, so they assume a mail has been opened first.
	/// </summary>
	private MailSet m_NowMail;
	/// <summary>
	/// Local x of the delete button as laid out in the prefab, saved by Create so MailClick can
	/// restore it after centring the button at x 0.
	/// </summary>
	private float m_DeleteBtnX;
    public enum MessageType : byte
    {
        MAIL,
        FRIEND_REQUEST
    }
    /// <summary>
    /// Selects what LoadMail lists and whether DetailClose shows the read panel again.
    /// </summary>
    public MessageType m_MessageType;
    /// <summary>
    /// Loads and instantiates the prefab, records the new GameObject as m_Instance, and saves the
    /// delete button's starting x before any mail can move it.
    /// </summary>
    public static ReceiveMailControll Create()
    {
        var mail = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<ReceiveMailControll>();
        mail.m_Instance = mail.gameObject;
        mail.m_DeleteBtnX = mail.m_DeleteBtn.transform.localPosition.x;
        return mail;
    }
    /// <summary>
    /// Saves the on-screen positions of the title, menu and read panels before moving the title 750
    /// units left and the read panel 750 units right. TitleOpen and ReadOpen later slide them back
    /// from those offsets. Rows are placed at m_LeaveX, and both materials are copied from the
    /// claim sprite so the gray shader never changes the shared original.
    /// </summary>
    protected override void Init()
	{
		this.m_MailTitleStartPos = this.m_MailTitle.transform.position;
		this.m_MailMenuStartPos = this.m_MailMenu.transform.position;
		this.m_ReadStartPos = this.m_Read.transform.position;
		this.m_MailTitle.transform.position += new Vector3(-750f, 0f, 0f);
		this.m_Read.transform.position += new Vector3(750f, 0f, 0f);
		using (List<Transform>.Enumerator enumerator = this.m_Objs.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform current = enumerator.Current;
				current.localPosition = new Vector3(this.m_LeaveX, current.localPosition.y, current.localPosition.z);
			}
		}
		this.m_MailTitle.SetActive(true);
		this.m_MailMenu.SetActive(true);
		this.m_Read.SetActive(false);
		this.m_NowMat = new Material(this.m_MailGetAwardSprite.material);
		this.m_GrayMat = new Material(this.m_MailGetAwardSprite.material);
		this.m_GrayMat.shader = Shader.Find("FY/GuiGray");
	}
	public override void Resume()
	{
		// With no instance a fresh window is created and opened; a hidden instance is reopened; an
		// instance that is already showing needs nothing more than releasing the lock.
		if (this.m_Instance == null)
		{
			var wnd = ReceiveMailControll.Create();
			wnd.Open();
		}
		else if (this.m_Instance != null && !this.m_Instance.activeSelf)
		{
			this.Open();
		}
		else
		{
			MainScreenControll.g_Lock = false;
		}
	}
	public override void Open()
	{
		// Rows are rebuilt before base.Open runs, so any opening work in the base class sees the
		// current list.
		this.LoadMail();
		base.Open();
	}
	public override void Leave()
	{
		// While a mail is open the read panel has to slide out too, and ReadLeave calls NextStep
		// itself at the end.
		if (this.m_Read.activeSelf)
		{
			base.StartCoroutine(this.ReadLeave());
		}
		else
		{
			base.Leave();
		}
	}
	public override void Back()
	{
		if (this.m_Read.activeSelf)
		{
			// Ignored while another action holds the lock; ReadBack releases it once the list has
			// slid back into view.
			if (MainScreenControll.g_Lock)
			{
				return;
			}
			MainScreenControll.g_Lock = true;
			base.StartCoroutine(this.ReadBack());
		}
		else
		{
			base.Back();
		}
	}
	/// <summary>
	/// Clears m_Objs and removes every old row, then adds one row per friend request or per mail.
	/// Rows stack 165 units apart: the first sits at y 0 and the fourth at y -495. Each row is also
	/// added to m_Objs, so the base window and TitleLeave can move the rows together.
	/// </summary>
	private void LoadMail()
	{
		this.m_Objs.Clear();
		for (int i = 0; i < this.m_MailGrid.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.m_MailGrid.GetChild(i).gameObject);
		}
		// Object.Destroy only takes effect at the end of the frame, so the rows are also detached
		// to leave the grid empty at once for the new rows.
		this.m_MailGrid.DetachChildren();
		int num = 0;
		if (m_MessageType == MessageType.FRIEND_REQUEST)
		{
			this.m_MailTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1064u).pString;
			List<M2C_DB_CHECKFRIEND_DATA> checkFriendList = GData.PlayerParams.GetCheckFriendList();
			UnityEngine.Object original = Resources.Load("THSGUIEx/FriendWnd/InviteFriend");
			for (int i = 0; i < checkFriendList.Count; i++)
			{
				InviteFriendSet inviteFriendSet = (Instantiate(original) as GameObject).GetComponent<InviteFriendSet>();
				inviteFriendSet.gameObject.transform.parent = this.m_MailGrid;
				inviteFriendSet.gameObject.transform.localPosition = new Vector3(0f, -165f * num, 0f);
				inviteFriendSet.SetData(checkFriendList[i]);
				inviteFriendSet.m_AgreeFunc = this.AgreeFriend;
				inviteFriendSet.m_RejectFunc = this.RejectFriend;
				inviteFriendSet.m_HeroIcon.m_ClickFunc = this.IconClick;
				this.m_Objs.Add(inviteFriendSet.transform);
				num++;
			}
		}
		else
		{
			this.m_MailTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(28u).pString;
			List<M2C_DB_MAIL_DATA> mail = GData.PlayerParams.GetMail();
			UnityEngine.Object original2 = Resources.Load("THSGUIEx/FriendWnd/Mail");
			for (int i = 0; i < mail.Count; i++)
			{
				MailSet mailSet = (Instantiate(original2) as GameObject).GetComponent<MailSet>();
				mailSet.gameObject.transform.parent = this.m_MailGrid;
				mailSet.gameObject.transform.localPosition = new Vector3(0f, -165f * num, 0f);
				mailSet.SetData(mail[i]);
				mailSet.m_ClickFunc = this.MailClick;
				this.m_Objs.Add(mailSet.transform);
				num++;
			}
		}
	}
	/// <summary>
	/// Searches every MailSet under this window, inactive ones too, and refreshes the row whose
	/// mail has the UniqID named in the packet, using the mail data passed in.
	/// </summary>
	public void M2C_ReadMail(M2C_ReadMail protocol, M2C_DB_MAIL_DATA mail)
	{
		MailSet[] componentsInChildren = base.GetComponentsInChildren<MailSet>(true);
		MailSet[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			MailSet mailSet = array[i];
			if (mailSet.m_Mail.UniqID == protocol.UniqID)
			{
				mailSet.SetData(mail);
			}
		}
	}
	/// <summary>
	/// With the friend list at its limit, the player is shown a notice instead, and closing it
	/// clears g_Lock. Otherwise an accept packet naming the player and the inviter is posted, and
	/// CheckAddResponse handles the reply.
	/// </summary>
	private void AgreeFriend(M2C_DB_CHECKFRIEND_DATA CheckFriend)
	{
		if (CheckFriend != null)
		{
			if (GData.PlayerParams.m_Friends.Count >= GData.PlayerParams.GetFriendLimit())
			{
				CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(23u).pString, new CommonAskWnd.Func(this.IsCancel), new CommonAskWnd.Func(this.IsCancel));
			}
			else
			{
				if (MainScreenControll.g_Lock)
				{
					return;
				}
				MainScreenControll.g_Lock = true;
				C2M_CheckAdd c2M_CheckAdd = new C2M_CheckAdd();
				c2M_CheckAdd.UserID = GData.PlayerParams.m_pInviteId;
				c2M_CheckAdd.UserName = GData.PlayerParams.m_pName;
				c2M_CheckAdd.FriendID = CheckFriend.InviteID;
				c2M_CheckAdd.FriendName = CheckFriend.InviteName;
				c2M_CheckAdd.IsAgree = true;
				NetworkTask.PostPacket(c2M_CheckAdd, this);
			}
		}
	}
	/// <summary>
	/// Posts the same packet as AgreeFriend with IsAgree false and skips the friend-limit check,
	/// because rejecting adds no friend.
	/// </summary>
	private void RejectFriend(M2C_DB_CHECKFRIEND_DATA CheckFriend)
	{
		if (CheckFriend != null)
		{
			if (MainScreenControll.g_Lock)
			{
				return;
			}
			MainScreenControll.g_Lock = true;
			C2M_CheckAdd c2M_CheckAdd = new C2M_CheckAdd();
			c2M_CheckAdd.UserID = GData.PlayerParams.m_pInviteId;
			c2M_CheckAdd.UserName = GData.PlayerParams.m_pName;
			c2M_CheckAdd.FriendID = CheckFriend.InviteID;
			c2M_CheckAdd.FriendName = CheckFriend.InviteName;
			c2M_CheckAdd.IsAgree = false;
			NetworkTask.PostPacket(c2M_CheckAdd, this);
		}
	}
	/// <summary>
	/// An accepted add shows a notice and plays a sound, and a failed add shows a different notice.
	/// In both cases AddSuccess reloads the list and clears the lock when the notice is closed. A
	/// completed rejection reloads the list straight away. The friend-request icon is refreshed in
	/// every case.
	/// </summary>
	public void CheckAddResponse(M2C_CheckAdd Protocol)
	{
		if (Protocol.IsAdd && Protocol.IsAgree)
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(31u).pString, new CommonAskWnd.Func(this.AddSuccess), new CommonAskWnd.Func(this.AddSuccess));
			NGUITools.PlaySound(GData.dataLoadManager.LoadAsAudioClip("Data/snd912"));
		}
		else if (Protocol.IsAdd && !Protocol.IsAgree)
		{
			this.LoadMail();
			this.m_MailDragPanel.ResetPosition();
			MainScreenControll.g_Lock = false;
		}
		else if (!Protocol.IsAdd)
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(38u).pString, new CommonAskWnd.Func(this.AddSuccess), new CommonAskWnd.Func(this.AddSuccess));
		}
		this.m_MainScreenControll.SetFriendRequestIcon();
	}
	/// <summary>
	/// Opens the read panel for one mail. The list title becomes a fixed text for system mail, or
	/// the sender's name otherwise. The claim collider is switched off before SetMailAward runs and
	/// is only switched back on when the mail has a reward type set and the reward is not yet
	/// claimed. ReadOpen releases the lock after the slide.
	/// </summary>
	public void MailClick(M2C_DB_MAIL_DATA Mail, MailSet NowMail)
	{
		if (MainScreenControll.g_Lock)
		{
			return;
		}
		MainScreenControll.g_Lock = true;
		this.m_NowMail = NowMail;
		if (Mail.IsSystemMail())
		{
			this.m_MailTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1601u).pString;
		}
		else
		{
			this.m_MailTitleLabel.text = Mail.Sender;
		}
		this.m_ReadTitle.text = Mail.Title;
		this.m_ReadContect.text = Mail.Content;
		this.m_MailGetAwardBoxCollider.enabled = false;
		this.SetMailAward(Mail);
		// A nonzero type in either reward slot means the mail carries a reward.
		if (Mail.get1[0] != 0 || Mail.get2[0] != 0)
		{
			// An earlier mail without rewards hid the claim button and centred the delete button.
			this.m_GetBtn.SetActive(true);
			this.m_DeleteBtn.transform.localPosition = new Vector3(this.m_DeleteBtnX, this.m_DeleteBtn.transform.localPosition.y, this.m_DeleteBtn.transform.localPosition.z);
			if (Mail.IsGetAward())
			{
				this.m_MailGetAwardBoxCollider.enabled = false;
				this.m_MailGetAwardSprite.material = this.m_GrayMat;
			}
			else
			{
				this.m_MailGetAwardBoxCollider.enabled = true;
				this.m_MailGetAwardSprite.material = this.m_NowMat;
			}
		}
		else
		{
			// Without rewards the claim button is hidden and the delete button moves to x 0.
			this.m_DeleteBtn.transform.localPosition = new Vector3(0f, this.m_DeleteBtn.transform.localPosition.y, this.m_DeleteBtn.transform.localPosition.z);
			this.m_GetBtn.SetActive(false);
		}
		base.StartCoroutine(this.ReadOpen());
	}
	private void IconClick(DB_HERO_DATA Hero, HeroSet NowHero)
	{
		this.HeroDetailOpen(Hero);
	}
	/// <summary>
	/// Dialog callback that only releases the lock; returning true is what the CommonAskWnd.Func
	/// delegate type requires.
	/// </summary>
	private bool IsCancel()
	{
		MainScreenControll.g_Lock = false;
		return true;
	}
	private bool AddSuccess()
	{
		this.LoadMail();
		this.m_MailDragPanel.ResetPosition();
		MainScreenControll.g_Lock = false;
		return true;
	}
	/// <summary>
	/// Deletion goes ahead only when the reward is already claimed or both slots have type 0;
	/// otherwise a notice is shown and nothing is sent. DelMailResponse handles the server's reply.
	/// </summary>
	private void DelMail()
	{
		if (this.m_NowMail.m_Mail.IsGetAward() || (this.m_NowMail.m_Mail.get1[0] == 0 && this.m_NowMail.m_Mail.get2[0] == 0))
		{
			if (MainScreenControll.g_Lock)
			{
				return;
			}
			MainScreenControll.g_Lock = true;
			C2M_DelMail c2M_DelMail = new C2M_DelMail();
			c2M_DelMail.UniqID = this.m_NowMail.m_Mail.UniqID;
			NetworkTask.PostPacket(c2M_DelMail, this);
		}
		else
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1610u).pString, null, null);
		}
	}
	/// <summary>
	/// g_Lock must be cleared before Back runs, because Back returns early while the lock is set;
	/// Back then locks again and slides the read panel out.
	/// </summary>
	public void DelMailResponse()
	{
		this.LoadMail();
		MainScreenControll.g_Lock = false;
		this.Back();
	}
	/// <summary>
	/// Checks run before the confirm dialog: already-claimed mail shows a notice. A slot of type 2
	/// (item) needs free item space, and a slot of type 1 (hero) needs free hero space. Only when
	/// every check passes does the yes/no dialog appear, and its confirm runs GetMailAwardOK.
	/// </summary>
	public void GetMailAward()
	{
		if (this.m_NowMail.m_Mail.IsGetAward())
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1608u).pString, null, null);
			return;
		}
		// Passed by reference to IsItemFull, which can change it; the value left behind chooses
		// which of three notices is shown, and other values show none.
		int num = 1;
		if ((byte)this.m_NowMail.m_Mail.get1[0] == 2 || (byte)this.m_NowMail.m_Mail.get2[0] == 2)
		{
			if (GData.PlayerParams.IsItemFull(ref num))
			{
				if (num == 1)
				{
					CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2515u).pString, null, null);
				}
				else if (num == 2)
				{
					CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1077u).pString, null, null);
				}
				else if (num == 3)
				{
					CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1078u).pString, null, null);
				}
				return;
			}
		}
		if ((byte)this.m_NowMail.m_Mail.get1[0] == 1 || (byte)this.m_NowMail.m_Mail.get2[0] == 1)
		{
			if (GData.PlayerParams.IsHeroFull())
			{
				CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(168u).pString, null, null);
				return;
			}
		}
		CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1609u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1607u).pString, new CommonAskWnd.Func(this.GetMailAwardOK), null);
	}
	/// <summary>
	/// Returns false and sends nothing while another action holds the lock; otherwise it locks and
	/// posts the claim for the mail being read.
	/// </summary>
	public bool GetMailAwardOK()
	{
		if (MainScreenControll.g_Lock)
		{
			return false;
		}
		MainScreenControll.g_Lock = true;
		C2M_GetMailAward c2M_GetMailAward = new C2M_GetMailAward();
		c2M_GetMailAward.UniqID = this.m_NowMail.m_Mail.UniqID;
		NetworkTask.PostPacket(c2M_GetMailAward, this);
		return true;
	}
	public void GetMailAwardResponse(M2C_DB_MAIL_DATA ResponseMailData)
	{
		// Only acts when the reply is for the mail being read and that mail now reports its reward
		// claimed; otherwise nothing changes here, g_Lock included.
		if (this.m_NowMail.m_Mail.UniqID == ResponseMailData.UniqID && this.m_NowMail.m_Mail.IsGetAward())
		{
			this.m_GetCommon1.SetCommonMask();
			this.m_GetCommon2.SetCommonMask();
			this.m_MailGetAwardBoxCollider.enabled = false;
			this.m_MailGetAwardSprite.material = this.m_GrayMat;
			MainScreenControll.g_Lock = false;
		}
	}
	/// <summary>
	/// Each reward array holds a type in [0], then an id or amount in [1] and a rank or count in
	/// [2]. Type 1 is a hero, 2 an item, and 3 to 7 are COIN, OIL, SILVER, GOLD and EXP amounts
	/// taken from [1]. A slot is shown only for a type in 1..8 and then hidden again when its data
	/// fails, so {1, id, 3} for a hero with cMaxRank 5 shows a rank-3 hero, while rank 0 or 6 hides
	/// the slot.
	/// </summary>
	public void SetMailAward(M2C_DB_MAIL_DATA Mail)
	{
		if (Mail.get1 == null || Mail.get2 == null)
		{
			return;
		}
		if (Mail.get1[0] < 1 || Mail.get1[0] > 8)
		{
			this.m_GetCommon1.gameObject.SetActive(false);
		}
		else
		{
			this.m_GetCommon1.gameObject.SetActive(true);
		}
		if (Mail.get2[0] < 1 || Mail.get2[0] > 8)
		{
			this.m_GetCommon2.gameObject.SetActive(false);
		}
		else
		{
			this.m_GetCommon2.gameObject.SetActive(true);
		}
		// Neither slot has a type in range, so there is nothing to fill.
		if (!this.m_GetCommon1.gameObject.activeSelf && !this.m_GetCommon2.gameObject.activeSelf)
		{
			return;
		}
		if (Mail.get1[0] == 1)
		{
			_HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)Mail.get1[1]);
			if (data != null)
			{
				// The rank must be between 1 and the hero's cMaxRank inclusive.
				if (Mail.get1[2] <= data.cMaxRank && Mail.get1[2] > 0)
				{
                    // Builds a display-only hero from table data so the slot can draw it and open
                    // its detail view.
                    var pTmpHero = DB_HERO_DATA.CreateHero(data.id, (byte)Mail.get1[2], 0L);
					this.m_GetCommon1.SetData(pTmpHero, Mail.IsGetAward());
					this.m_GetCommon1.m_ClickFunc = this.CommonSetHeroClick;
				}
				else
				{
					this.m_GetCommon1.gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_GetCommon1.gameObject.SetActive(false);
			}
		}
		else if (Mail.get1[0] == 2)
		{
			_ITEMDATA_ data2 = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)Mail.get1[1]);
			if (data2 != null)
			{
				if (Mail.get1[2] > 0)
				{
                    var pTmpItem = DB_ITEM_DATA.CreateItem(data2.id, Mail.get1[2], 0L);
					this.m_GetCommon1.SetData(pTmpItem, Mail.IsGetAward());
					this.m_GetCommon1.m_ClickFunc = this.m_GetCommon1.ItemDetailOpen;
				}
				else
				{
					this.m_GetCommon1.gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_GetCommon1.gameObject.SetActive(false);
			}
		}
		else if (Mail.get1[0] == 3)
		{
			if (Mail.get1[1] > 0)
			{
				this.m_GetCommon1.SetData(CommonSet.COMMONTYPE.COIN, Mail.get1[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon1.gameObject.SetActive(false);
			}
		}
		else if (Mail.get1[0] == 4)
		{
			if (Mail.get1[1] > 0)
			{
				this.m_GetCommon1.SetData(CommonSet.COMMONTYPE.OIL, Mail.get1[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon1.gameObject.SetActive(false);
			}
		}
		else if (Mail.get1[0] == 5)
		{
			if (Mail.get1[1] > 0)
			{
				this.m_GetCommon1.SetData(CommonSet.COMMONTYPE.SILVER, Mail.get1[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon1.gameObject.SetActive(false);
			}
		}
		else if (Mail.get1[0] == 6)
		{
			if (Mail.get1[1] > 0)
			{
				this.m_GetCommon1.SetData(CommonSet.COMMONTYPE.GOLD, Mail.get1[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon1.gameObject.SetActive(false);
			}
		}
		else if (Mail.get1[0] == 7)
		{
			if (Mail.get1[1] > 0)
			{
				this.m_GetCommon1.SetData(CommonSet.COMMONTYPE.EXP, Mail.get1[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon1.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_GetCommon1.gameObject.SetActive(false);
		}
		if (Mail.get2[0] == 1)
		{
			_HERODATA_ data3 = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)Mail.get2[1]);
			if (data3 != null)
			{
				if (Mail.get2[2] <= data3.cMaxRank && Mail.get2[2] > 0)
				{
                    var pTmpHero = DB_HERO_DATA.CreateHero(data3.id, (byte)Mail.get2[2], 0L);
					this.m_GetCommon2.SetData(pTmpHero, Mail.IsGetAward());
					this.m_GetCommon2.m_ClickFunc = this.CommonSetHeroClick;
				}
				else
				{
					this.m_GetCommon2.gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_GetCommon2.gameObject.SetActive(false);
			}
		}
		else if (Mail.get2[0] == 2)
		{
			_ITEMDATA_ data4 = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)Mail.get2[1]);
			if (data4 != null)
			{
				if (Mail.get2[2] > 0)
				{
                    var pTmpItem = DB_ITEM_DATA.CreateItem(data4.id, Mail.get2[2], 0L);
					this.m_GetCommon2.SetData(pTmpItem, Mail.IsGetAward());
					this.m_GetCommon2.m_ClickFunc = this.m_GetCommon2.ItemDetailOpen;
				}
				else
				{
					this.m_GetCommon2.gameObject.SetActive(false);
				}
			}
			else
			{
				this.m_GetCommon2.gameObject.SetActive(false);
			}
		}
		else if (Mail.get2[0] == 3)
		{
			if (Mail.get2[1] > 0)
			{
				this.m_GetCommon2.SetData(CommonSet.COMMONTYPE.COIN, Mail.get2[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon2.gameObject.SetActive(false);
			}
		}
		else if (Mail.get2[0] == 4)
		{
			if (Mail.get2[1] > 0)
			{
				this.m_GetCommon2.SetData(CommonSet.COMMONTYPE.OIL, Mail.get2[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon2.gameObject.SetActive(false);
			}
		}
		else if (Mail.get2[0] == 5)
		{
			if (Mail.get2[1] > 0)
			{
				this.m_GetCommon2.SetData(CommonSet.COMMONTYPE.SILVER, Mail.get2[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon2.gameObject.SetActive(false);
			}
		}
		else if (Mail.get2[0] == 6)
		{
			if (Mail.get2[1] > 0)
			{
				this.m_GetCommon2.SetData(CommonSet.COMMONTYPE.GOLD, Mail.get2[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon2.gameObject.SetActive(false);
			}
		}
		else if (Mail.get2[0] == 7)
		{
			if (Mail.get2[1] > 0)
			{
				this.m_GetCommon2.SetData(CommonSet.COMMONTYPE.EXP, Mail.get2[1], Mail.IsGetAward());
			}
			else
			{
				this.m_GetCommon2.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_GetCommon2.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Opens a detail view only for hero slots.
	/// </summary>
	private void CommonSetHeroClick(CommonSet NowSet)
	{
		if (NowSet.m_Type != CommonSet.COMMONTYPE.HERO)
		{
			return;
		}
		this.HeroDetailOpen(NowSet.m_HeroData);
	}
	/// <summary>
	/// Creates a HeroDetail and hides its action, lock, combine, arrow and extra controls and turns
	/// off dragging, so it only shows the given hero. Its close event goes to DetailClose. The main
	/// screen then loads it as the next window through NextStep.
	/// </summary>
	private void HeroDetailOpen(DB_HERO_DATA Hero)
	{
		HeroDetail heroDetail = HeroDetail.Create();
		heroDetail.m_Action.SetActive(false);
		heroDetail.m_ActionSD.SetActive(false);
		heroDetail.m_LockBtn.SetActive(false);
		heroDetail.m_CombineBtn.SetActive(false);
		heroDetail.m_DetailLeftBtn.SetActive(false);
		heroDetail.m_DetailRightBtn.SetActive(false);
		heroDetail.m_Momo.SetActive(false);
		heroDetail.m_IsShare = false;
		heroDetail.m_IsOpenPoint = false;
		heroDetail.m_DragBox.enabled = false;
		heroDetail.m_DetailLeftBtn = null;
		heroDetail.m_DetailRightBtn = null;
		heroDetail.m_HeroData = Hero;
		heroDetail.transform.parent = base.transform;
		heroDetail.m_Close = new HeroDetail.CloseEvent(this.DetailClose);
		// The list title and read panel are hidden while the detail view is shown. DetailClose
		// shows both again; the read panel only for a mail, as a friend request opens none.
		this.m_MailTitle.SetActive(false);
		this.m_Read.SetActive(false);
		this.m_MainScreenControll.m_NextWnd = heroDetail;
		this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		this.m_MainScreenControll.NextStep();
	}
	private void DetailClose()
	{
		this.m_MailTitle.SetActive(true);
		this.m_Read.SetActive(this.m_MessageType == MessageType.MAIL);
	}
	/// <summary>
	/// Releases the lock; this method has no caller in this file.
	/// </summary>
	private void OnTimeout()
	{
		MainScreenControll.g_Lock = false;
	}
	/// <summary>
	/// The title slides from 750 units left back to its saved position. fFactor is elapsed time
	/// over m_MoveSpeed, so m_MoveSpeed is the duration: with 0.3, after 0.15 s the factor is 0.5
	/// and the title is 375 units from home. The final assignment lands it exactly, because the
	/// loop exits before the factor reaches 1.
	/// </summary>
	protected override IEnumerator TitleOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < this.m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;
			this.m_MailTitle.transform.position = Vector3.Lerp(this.m_MailTitleStartPos + TitleMoveDis, this.m_MailTitleStartPos, fFactor);
			yield return new WaitForEndOfFrame();
		}
		this.m_MailTitle.transform.position = this.m_MailTitleStartPos;
		yield break;
	}
	/// <summary>
	/// After the title slides out, the title and menu are hidden and the rows are set to m_OpenX.
	/// The title is then moved back to its saved position while hidden, and NextStep hands control
	/// back to the main screen.
	/// </summary>
	protected override IEnumerator TitleLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < this.m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;
			this.m_MailTitle.transform.position = Vector3.Lerp(this.m_MailTitleStartPos, this.m_MailTitleStartPos + TitleMoveDis, fFactor);
			yield return new WaitForEndOfFrame();
		}
		this.m_MailTitle.transform.position = this.m_MailTitleStartPos + TitleMoveDis;
		this.m_MailTitle.SetActive(false);
		this.m_MailMenu.SetActive(false);
		using (List<Transform>.Enumerator enumerator = this.m_Objs.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform current = enumerator.Current;
				current.localPosition = new Vector3(this.m_OpenX, current.localPosition.y, current.localPosition.z);
			}
		}
		this.m_MailTitle.transform.position = this.m_MailTitleStartPos;
		this.m_MainScreenControll.NextStep();
		yield break;
	}
	/// <summary>
	/// The read panel slides in from the right while the list menu slides 750 units left and is
	/// then hidden. An unread mail is reported read through a background send, with no lock held
	/// for a reply, and the lock taken in MailClick is released.
	/// </summary>
	private IEnumerator ReadOpen()
	{
		Vector3 ReadMoveDis = new Vector3(750f, 0f, 0f);
		this.m_Read.SetActive(true);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < this.m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;
			this.m_Read.transform.position = Vector3.Lerp(this.m_ReadStartPos + ReadMoveDis, this.m_ReadStartPos, fFactor);
			this.m_MailMenu.transform.position = Vector3.Lerp(this.m_MailMenuStartPos, this.m_MailMenuStartPos - ReadMoveDis, fFactor);
			yield return new WaitForEndOfFrame();
		}
		this.m_Read.transform.position = this.m_ReadStartPos;
		this.m_MailMenu.transform.position = this.m_MailMenuStartPos - ReadMoveDis;
		this.m_MailMenu.SetActive(false);
		if (!this.m_NowMail.m_Mail.IsRead())
		{
			C2M_ReadMail send = new C2M_ReadMail();
			send.UniqID = this.m_NowMail.m_Mail.UniqID;
			GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_SendPacketBackground, send);
		}
		MainScreenControll.g_Lock = false;
		yield break;
	}
	/// <summary>
	/// Reverses ReadOpen: the menu is shown and slides back as the read panel leaves to the right.
	/// The list title goes back to the mail heading that MailClick replaced.
	/// </summary>
	private IEnumerator ReadBack()
	{
		Vector3 ReadMoveDis = new Vector3(750f, 0f, 0f);
		this.m_MailMenu.SetActive(true);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < this.m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;
			this.m_Read.transform.position = Vector3.Lerp(this.m_ReadStartPos, this.m_ReadStartPos + ReadMoveDis, fFactor);
			this.m_MailMenu.transform.position = Vector3.Lerp(this.m_MailMenuStartPos - ReadMoveDis, this.m_MailMenuStartPos, fFactor);
			yield return new WaitForEndOfFrame();
		}
		this.m_Read.transform.position = this.m_ReadStartPos + ReadMoveDis;
		this.m_MailMenu.transform.position = this.m_MailMenuStartPos;
		this.m_Read.SetActive(false);
		this.m_MailTitleLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(28u).pString;
		MainScreenControll.g_Lock = false;
		yield break;
	}
	/// <summary>
	/// Used by Leave while a mail is open. The read panel slides out while the title is moved from
	/// 750 units right to its saved position, then both are hidden and NextStep lets the main
	/// screen continue.
	/// </summary>
	private IEnumerator ReadLeave()
	{
		Vector3 ReadMoveDis = new Vector3(750f, 0f, 0f);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < this.m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / this.m_MoveSpeed;
			this.m_Read.transform.position = Vector3.Lerp(this.m_ReadStartPos, this.m_ReadStartPos + ReadMoveDis, fFactor);
			this.m_MailTitle.transform.position = Vector3.Lerp(this.m_MailTitleStartPos + ReadMoveDis, this.m_MailTitleStartPos, fFactor);
			yield return new WaitForEndOfFrame();
		}
		this.m_Read.transform.position = this.m_ReadStartPos + ReadMoveDis;
		this.m_MailTitle.transform.position = this.m_MailTitleStartPos;
		this.m_Read.SetActive(false);
		this.m_MailTitle.SetActive(false);
		this.m_MainScreenControll.NextStep();
		yield break;
	}
}
