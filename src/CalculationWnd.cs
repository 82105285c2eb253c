/*
 * Runs the post-battle result screen. CreateCalculationWnd builds the window and stores the battle
 * result, and Start launches the Calculation coroutine, which moves through numbered steps held in
 * m_nStep. Each press (OnPress) advances m_nStep, so the player can skip the experience count-up
 * and the level-up animation, and can start and finish the treasure sequence. Treasures open one
 * at a time: each TreasureControl calls TreasureEndEvent when it finishes, and that opens the next
 * one. Hero drops first go through NewAward, GetNewAwardEffect and a hero detail window, whose
 * close callback resumes the chain. End hands control back to MainScreenControll and destroys the
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;

public class CalculationWnd : BaseWnd
{
	/// <summary>
	/// Set by CreateCalculationWnd to the most recently created window.
	/// </summary>
	public static CalculationWnd g_Instance = null;

	public GameObject m_PageCalculation;
	public GameObject m_PageFriend;
	public GameObject m_FriendInviteTip;
	public GameObject m_Buttons;
	public GameObject m_Enter;
	public GameObject m_Back;
	public GameObject m_Over;
	public GameObject m_LeveUp;
	public GameObject m_BulinBulin1;
	public GameObject m_BulinBulin2;
	
	public HeroDetail m_HeroDetail;
	public BoxCollider m_BoxCollider;
	
	public UILabel m_VestigesName;
	public UILabel m_PointName;
	public UILabel m_Money;
	public UILabel m_Exp;
	public UILabel m_NextExp;
	public Transform[] m_DropIcon;
	public MateSelect m_Mate;
	public UILabel m_NowPoint;
	public UILabel m_GetPoint;
	public UISprite m_HeroHead;
	public UILabel m_HeadBattleEndText;
	public GameObject m_HeadBattleEndTextBG;
	
	public GameObject[] m_LeveUps = new GameObject[0];
	public UISprite[] m_LeveUpSprites = new UISprite[0];
	/// <summary>
	/// Fourteen bar segments; every progress rate in Calculation is multiplied by 14 to pick how
	/// many are lit.
	/// </summary>
	public GameObject[] m_ExpBar = new GameObject[14];

	public GameObject m_NewAwardEffect;
	public GameObject m_BigTreasureScale;
	public UISprite m_BigTreasure;
	public GameObject m_NewAward;
	public UISprite m_NewAwardPic;
	public UISpriteAnimation m_NewAwardPicAnime;
	public float m_BigTreasureSpeed = 0.3f;
	public float m_TreasureSpeed = 0.5f;
	
	/// <summary>
	/// Assigned in CreateCalculationWnd after Instantiate, so Awake must not read it; Start runs
	/// later and can.
	/// </summary>
	protected M2C_BattleResult m_Protocol = null;
	
	protected List<TreasureControl> m_Treasures = new List<TreasureControl>();

	/// <summary>
	/// Calculation's steps: 0 setup, 1 experience count-up, 3 level-up animation, 4 waiting to open
	/// treasures, 5 opening treasures, 6 waiting after everything, 7 finish. Step 2 is only set in
	/// passing. OnPress raises it by one.
	/// </summary>
	public int m_nStep = 0;
	/// <summary>
	/// Index of the next treasure TreasureEndEvent will open.
	/// </summary>
	protected int m_TreasureOpenCounter = 0;
	protected DB_HERO_DATA m_HeroData = null;
	protected DB_ITEM_DATA m_ItemData = null;
	/// <summary>
	/// Particle spawned at the end of GetNewAwardEffect, destroyed by HeroDetailOpen.
	/// </summary>
	private GameObject m_Par;

	/// <summary>
	/// Instantiate runs Awake at once, but Start (and so Calculation) only runs on a later frame,
	/// after the protocol and main screen have been stored here.
	/// </summary>
	static public void CreateCalculationWnd(M2C_BattleResult protocol, MainScreenControll MainsScreen)
	{
		g_Instance = ((GameObject)Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/BattleWnd/CalculationWnd"))).GetComponent<CalculationWnd>();
		g_Instance.transform.parent = GData.m_MainPanel.transform;
		g_Instance.m_PageCalculation.SetActive(true);
		g_Instance.m_VestigesName.text = protocol.VestigesData.pBookName;
		g_Instance.m_PointName.text = protocol.PointData.pName;
		g_Instance.m_Protocol = protocol;
		g_Instance.m_MainScreenControll = MainsScreen;
	}
	
	/// <summary>
	/// Left empty, so a back request has no effect on this window.
	/// </summary>
	public override void Back()
	{
	}

	public override void Resume()
	{
		MainScreenControll.g_Lock = false;
	}
	
	void Awake()
	{
		// The battle camera is switched off while this window lives; OnDestroy turns it and the
		// main camera back on.
		GData.m_CameraBattle.gameObject.SetActive(false);
		m_NewAward.transform.localScale = new Vector3(0.01f,0.01f,1);
	}
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Calculation());
	}
	
	void OnDestroy()
	{
		GData.m_CameraMain.gameObject.SetActive(true);
		GData.m_CameraBattle.gameObject.SetActive(true);
		// 切换音乐
		MainScreenControll.g_Instance.OnMusic();
	}
	
	// 音乐
	public void OnMusic()
	{
		NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_map_LOD"));
	}
	
	IEnumerator Calculation()
	{
		// Picks a random team slot for the portrait. If no hero is found for that slot, team slot
		// 1 is used, then the leader.
		int ranHead = Utility.GetRandomInt(0,3);
		DB_HERO_DATA HeroHead = null;
		if (!GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_Protocol.nTeam, ranHead+1)], out HeroHead))
		{
		if (!GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_Team[M2C_Team.IndexOf(m_Protocol.nTeam, 1)], out HeroHead))
		{
			GData.PlayerParams.m_Heros.TryGetValue(GData.PlayerParams.m_lLeader, out HeroHead);
		}
		}
		if (HeroHead != null && HeroHead.HeroData != null)
		{
			m_HeroHead.atlas = GData.dataLoadManager.LoadObject(HeroHead.HeroData.pAtlas).GetComponent<UIAtlas>();
			m_HeroHead.spriteName = HeroHead.HeroData.pSprite + "head";
			m_HeroHead.MakePixelPerfect();
			
			m_HeadBattleEndText.text = HeroHead.HeroData.BattleEndText;
			// With no end-of-battle line, the text background is hidden as well.
			if (HeroHead.HeroData.BattleEndText == string.Empty)
			{
				m_HeadBattleEndTextBG.SetActive(false);
			}
			AudioClip clip = GData.dataLoadManager.LoadAsAudioClip(HeroHead.HeroData.BattleEndVoice);
			if(clip != null)
			{
				NGUITools.PlaySound(clip);
			}
		}
		// Experience before the battle is the new total minus the gain; e.g. total 1200 with 300
		// gained gives 900.
		long oldexp = m_Protocol.resources.exp - m_Protocol.exp;
		byte oldlevel = _EXPDATA_.g_PlayerExp.FindLevel(oldexp);
		byte Nowlevel = _EXPDATA_.g_PlayerExp.FindLevel(m_Protocol.resources.exp);
		// The progress within the old level is scaled to 0..14 and truncated. Bar i is lit when i
		// <= Rate, so bar 0 is always lit; a rate of 0.5 gives 7, lighting bars 0 through 7.
		int Rate = (int)(_EXPDATA_.g_PlayerExp.GetExpRate(oldlevel,oldexp)*14);
		for (int i=0; i<m_ExpBar.Length; i++)
		{
			m_ExpBar[i].SetActive(i<=Rate);
		}
		
		m_Money.text = "0";
		m_Exp.text = "0";
		m_NextExp.text = (_EXPDATA_.g_PlayerExp.GetExp((byte)(oldlevel+1)) - oldexp).ToString();
		
		List<DB_HERO_DATA> DropHeros = new List<DB_HERO_DATA>();
		List<DB_ITEM_DATA> DropItems = new List<DB_ITEM_DATA>();
		// Positive entries are hero IDs. Any other entry, zero included, is an item whose ID is
		// the negated value.
		foreach (int HeroID in m_Protocol.drop_items)
		{
			if(HeroID>0)
			{
				DB_HERO_DATA Hero = DB_HERO_DATA.CreateHero((uint)HeroID, 1, 0);
				DropHeros.Add(Hero);
			}
			else
			{
				DB_ITEM_DATA Item = DB_ITEM_DATA.CreateItem((uint)(-HeroID),1,0);
				DropItems.Add(Item);
			}
		}
		int herocount =0;
		int itemcount =0;
		// Treasures are capped by the number of icon slots. herocount and itemcount walk DropHeros
		// and DropItems in the same order drop_items was split, so each treasure gets the matching
		// drop.
		for (int i=0; i<m_Protocol.drop_items.Length && i<m_DropIcon.Length; i++)
		{
			TreasureControl go = (Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/BattleWnd/Treasure")) as GameObject).GetComponent<TreasureControl>();
			if (m_Protocol.drop_items[i] > 0)
			{
				go.gameObject.transform.parent = m_DropIcon[i];
				go.transform.localPosition = Vector3.zero;
				go.m_EndEventFunc = TreasureEndEvent;
				go.m_HeroDetailFunc = NewAward;
				go.m_Hero = DropHeros[herocount];
				go.m_Type = TreasureControl.Type.hero;
				herocount++;
			}
			else
			{
				go.gameObject.transform.parent = m_DropIcon[i];
				go.transform.localPosition = Vector3.zero;
				go.m_EndEventFunc = TreasureEndEvent;
				go.m_Item = DropItems[itemcount];
				go.m_Type = TreasureControl.Type.item;
				itemcount++;
			}
			m_Treasures.Add(go);
		}
		// A null Friend leaves the friend widgets untouched. The other two branches differ in the
		// number formatted into string 177 (10 or 5) and in which of the back, enter and over
		// buttons appear.
		if (m_Protocol.Friend == null)
		{
		}
		else if (m_Protocol.Friend.pUserID != string.Empty)
		{
			m_Mate.SetData(m_Protocol.Friend);
			m_FriendInviteTip.SetActive(false);
			m_NowPoint.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(178).pString, GData.PlayerParams.GetReputation());
			m_GetPoint.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(177).pString, 10);
			m_Back.SetActive(false);
			m_Enter.SetActive(false);
			m_Over.SetActive(true);
		}
		else
		{
			m_Mate.SetData(m_Protocol.Friend);
			m_NowPoint.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(178).pString, GData.PlayerParams.GetReputation());
			m_GetPoint.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(177).pString, 5);
			m_Back.SetActive(true);
			m_Enter.SetActive(true);
			m_Over.SetActive(false);
		}
		while (Switching.g_Instance != null)
		{
			yield return null;
		}
		m_nStep=1;
		
		float cost;
		{
			// The count-up lasts half the gained experience divided by the old level's span, and
			// at least 0.5 s; e.g. 300 gained over a 200-point span gives 0.75 s. If the span is
			// not positive, cost is 0 and the loop is skipped.
			if (_EXPDATA_.g_PlayerExp.GetExp((byte)(oldlevel+1)) > _EXPDATA_.g_PlayerExp.GetExp(oldlevel))
			{
				cost = Mathf.Max(0.5f, (m_Protocol.exp*0.5f) / (_EXPDATA_.g_PlayerExp.GetExp((byte)(oldlevel+1)) - _EXPDATA_.g_PlayerExp.GetExp(oldlevel)));
			}
			else
			{
				cost = 0;
			}
		}
		float time = Time.time;
		// A press moves m_nStep to 2 and ends the count-up early. The code below then shows the
		// final values either way.
		while (( Time.time - time) < cost && m_nStep == 1)
		{
			//更新经验  金钱
			float t = (Time.time - time) / cost;
			// Interpolated through floats, so large totals may be shown slightly off during the
			// animation; the final values are set exactly afterwards.
			long exp = (long)Mathf.Lerp(oldexp, m_Protocol.resources.exp, t);
			byte level = _EXPDATA_.g_PlayerExp.FindLevel(exp);
			int Rate2 = (int)(_EXPDATA_.g_PlayerExp.GetExpRate(level,exp)*14);

			for (int i=0; i<m_ExpBar.Length; i++)
			{
				m_ExpBar[i].SetActive(i<=Rate2);
			}
			
			m_Money.text = (m_Protocol.money * t).ToString("F0");
			m_Exp.text = (m_Protocol.exp * t).ToString("F0");
			m_NextExp.text = (_EXPDATA_.g_PlayerExp.GetExp((byte)(level+1)) - exp).ToString();
			yield return null;
		}
		// Snaps the bar and labels to the final values, since the last loop frame stops with t
		// below 1.
		byte _level = _EXPDATA_.g_PlayerExp.FindLevel(m_Protocol.resources.exp);
		int _Rate2 = (int)(_EXPDATA_.g_PlayerExp.GetExpRate(_level,m_Protocol.resources.exp)*14);

		for (int i=0; i<m_ExpBar.Length; i++)
		{
			m_ExpBar[i].SetActive(i<=_Rate2);
		}
		m_Money.text = m_Protocol.money.ToString();
		m_Exp.text = m_Protocol.exp.ToString();
		m_NextExp.text = (_EXPDATA_.g_PlayerExp.GetExp((byte)(_level+1)) - m_Protocol.resources.exp).ToString();

		m_nStep = 2;

		//升级
		if (oldlevel != Nowlevel)
		{
			m_nStep = 3;
		}
		else if (m_Treasures.Count > 0)
		{
			m_nStep = 4;
		}
		else
		{
			m_nStep = 6;
		}
		if(m_nStep == 3)
		{
			m_LeveUp.SetActive(true);
			int i;
			// Each level-up sprite pops at double scale and half alpha for 0.05 s, one after
			// another. A press (step 4) stops the loop and skips the particles below.
			for (i=0; i<m_LeveUps.Length && i<m_LeveUpSprites.Length && m_nStep == 3; i++)
			{
				m_LeveUps[i].transform.localScale = new Vector3(2, 2, 1);
				m_LeveUpSprites[i].alpha = 0.5f;
				yield return new WaitForSeconds(0.05f);
				m_LeveUps[i].transform.localScale = new Vector3(1, 1, 1);
				m_LeveUpSprites[i].alpha = 1;
			}
			if(m_nStep == 3)
			{
				GameObject par1 = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000s"));
				par1.transform.parent = m_BulinBulin1.transform;
				par1.transform.localPosition = new Vector3(0,0,0);
				NGUITools.SetLayer(par1,gameObject.layer);
				GameObject par2 = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000s"));
				par2.transform.parent = m_BulinBulin2.transform;
				par2.transform.localPosition = new Vector3(0,0,0);
				NGUITools.SetLayer(par2,gameObject.layer);
			}
		}
		while (m_nStep == 3)
		{
			yield return null;
		}
		m_LeveUp.SetActive(false);
		// After the level-up path there may be no treasures; jumping to 6 skips the treasure
		// steps.
		if (m_Treasures.Count <= 0)
		{
			m_nStep = 6;
		}
		while (m_nStep == 4)
		{
			yield return null;
		}
		// The collider is disabled so presses cannot advance m_nStep while treasures open.
		// Resetting the counter and calling TreasureEndEvent opens the first treasure, and each
		// treasure's end callback opens the next.
		if (m_nStep == 5)
		{
			m_BoxCollider.enabled = false;
			m_TreasureOpenCounter = 0;
			TreasureEndEvent();
		}
		while (m_nStep == 5)
		{
			yield return null;
		}
		while (m_nStep == 6)
		{
			yield return null;
		}
		// The friend page is shown only when the friend has a non-empty user name; otherwise the
		// window ends immediately.
		if (m_nStep == 7)
		{
			if (m_Protocol.Friend != null && m_Protocol.Friend.pUserName != string.Empty)
			{
				m_PageFriend.SetActive(true);
			}
			else
			{
				End();
			}
		}
	}
	
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			// Steps stop at 7, so extra presses at the end cannot push m_nStep past the last step
			// Calculation checks.
			if (m_nStep >= 7)
			{
				m_nStep = 7;
			}
			else
			{
				++m_nStep;
			}
		}
	}
	
	/// <summary>
	/// The add-friend request is posted only when a friend ID is present. End runs in both cases.
	/// </summary>
	void SendInvite()
	{
		if (m_Protocol.Friend.pFriendID != string.Empty)
		{
			C2M_AddFriendApply protocol = new C2M_AddFriendApply();
			protocol.invitee_id = m_Protocol.Friend.pFriendID;
			protocol.invite_id = GData.PlayerParams.m_pInviteId;
			protocol.invite_name = GData.PlayerParams.m_pName;
			protocol.invite_leader = GData.PlayerParams.m_lLeader;
			protocol.invite_level = GData.PlayerParams.m_cLevel;

			GData.PostMessage(TaskType.NetworkTask, TELRELIN.NetworkTasks.NetworkTask.MessageHandle_SendPacketBackground, protocol);
		}
		End();
	}
	
	void End()
	{
		// Order matters here. The transition is started and the main screen is told to go back.
		// Point results are passed on only if the current window is a VestigesPointControll. Then
		// this window is destroyed, m_bNeedUnloadAssets is cleared, and unused assets are unloaded
		// here.
		Switching.CreateSwitching();
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
		m_MainScreenControll.NextStep();
		if (m_MainScreenControll.m_NowWnd is VestigesPointControll)
		{
			m_MainScreenControll.CalculationOver(m_Protocol.point, m_Protocol.point_record, (_POINTDATA_.Type)m_Protocol.NowType, m_Protocol.FreePoint);
		}
		Destroy(this.gameObject);
		m_MainScreenControll.m_bNeedUnloadAssets = false;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Opens treasures in list order. With two treasures, the first call opens 0, the second opens
	/// 1, and the third sets step 6 and re-enables the collider so the next press can finish.
	/// </summary>
	void TreasureEndEvent()
	{
		if (m_TreasureOpenCounter < m_Treasures.Count)
		{
			m_Treasures[m_TreasureOpenCounter].SendMessage("Open");
			m_TreasureOpenCounter++;
		}
		else
		{
			m_nStep = 6;
			m_BoxCollider.enabled = true;
		}
	}
	
	/// <summary>
	/// Hero treasures call this. A hero starts the reward effect; null continues the chain at once.
	/// </summary>
	void NewAward(DB_HERO_DATA Hero)
	{
		if(Hero != null)
		{
			m_HeroData = Hero;
			m_ItemData = null;
			m_NewAwardEffect.SetActive(true);
			// Started by name so HeroDetailOpen can stop it with StopCoroutine(string).
			StartCoroutine("GetNewAwardEffect");
		}
		else
		{
			TreasureEndEvent();
		}
	}
	
	/// <summary>
	/// Stops the reward effect and removes its particle, then opens a hero detail view with its
	/// action buttons hidden. Its close callback, HeroDetailClose, carries on with the next
	/// treasure.
	/// </summary>
	void HeroDetailOpen()
	{
		StopCoroutine("GetNewAwardEffect");
		if(m_Par != null)
		{
			Destroy(m_Par);
		}
		m_NewAwardEffect.SetActive(false);
		if(m_HeroData != null)
		{
			HeroDetail detail = HeroDetail.Create();
			detail.transform.localPosition = new Vector3(0, 0, -50);
			detail.m_Action.SetActive(false);
			detail.m_ActionSD.SetActive(false);
			detail.m_LockBtn.SetActive(false);
			detail.m_CombineBtn.SetActive(false);
			detail.m_DetailLeftBtn.SetActive(false);
			detail.m_DetailRightBtn.SetActive(false);
			detail.m_Momo.SetActive(false);
			detail.m_IsShare = false;
			detail.m_IsOpenPoint = true;
			detail.m_DragBox.enabled = false;
			// Hidden first, then cleared from the detail view.
			detail.m_DetailLeftBtn = null;
			detail.m_DetailRightBtn = null;
			detail.m_HeroData = m_HeroData;
			detail.m_Close = HeroDetailClose;
			detail.transform.parent = this.transform;
			m_MainScreenControll.m_NextWnd = detail;
			m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
			m_MainScreenControll.NextStep();
		}
	}
	
	void HeroDetailClose()
	{
		GData.m_CameraForeground.gameObject.SetActive(true);
		// Re-enables the foreground camera, then resumes opening treasures.
		TreasureEndEvent();
	}
	
	/// <summary>
	/// Drops the big chest from y 800 to -250 over 0.6 s, then squashes, stretches and restores it
	/// over three phases of m_BigTreasureSpeed each. It then swaps the chest sprite, plays a sound,
	/// and grows the award from 0.01 to full scale while raising it to y 150 over m_TreasureSpeed.
	/// Each phase ends by snapping to its exact end value.
	/// </summary>
	IEnumerator GetNewAwardEffect()
	{
		m_BigTreasure.spriteName = "0101";
		m_BigTreasure.MakePixelPerfect();
		m_BigTreasureScale.gameObject.transform.localPosition = new Vector3(25, 800, -1);
		m_NewAward.SetActive(false);
		m_NewAward.transform.localPosition = new Vector3(0, 0, 0);
		m_NewAward.transform.localScale = new Vector3(0.01f,0.01f,1);
		if (m_HeroData != null)
		{
			string strAtlas = m_HeroData.HeroData.pAtlas;
			string strSprite = m_HeroData.HeroData.pSprite;
			
			// A matching color entry replaces the hero's default atlas and sprite.
			_COLORDATA_ data = _COLORDATA_.Range(m_HeroData.heroID,m_HeroData.element,m_HeroData.rank);
			if(data != null)
			{
				strAtlas = data.pAtlas;
				strSprite = data.pSprite;
			}
			m_NewAwardPic.atlas = GData.dataLoadManager.LoadObject(strAtlas).GetComponent<UIAtlas>();
			m_NewAwardPicAnime.namePrefix = strSprite + "fight";
		}
		float Start = Time.time;
		while (Time.time - Start < 0.6f)
		{
			m_BigTreasureScale.gameObject.transform.localPosition = 
			Vector3.Lerp(new Vector3(25, 800, -1), new Vector3(25, -250, -1), (Time.time-Start) / 0.6f);
			yield return null;
		}
		m_BigTreasureScale.gameObject.transform.localPosition = new Vector3(25, -250, -1);
		Start = Time.time;
		while (Time.time - Start < m_BigTreasureSpeed)
		{
			m_BigTreasureScale.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1.4f, 0.7f, 1), (Time.time-Start) / m_BigTreasureSpeed);
			yield return null;
		}
		m_BigTreasureScale.transform.localScale = new Vector3(1.4f, 0.7f, 1);
		Start = Time.time;
		while (Time.time - Start < m_BigTreasureSpeed)
		{
			m_BigTreasureScale.transform.localScale = Vector3.Lerp(new Vector3(1.4f, 0.7f, 1), new Vector3(0.8f, 1.45f, 1), (Time.time-Start) / m_BigTreasureSpeed);
			yield return null;
		}
		m_BigTreasureScale.transform.localScale = new Vector3(0.8f, 1.45f, 1);
		Start = Time.time;
		while (Time.time - Start < m_BigTreasureSpeed)
		{
			m_BigTreasureScale.transform.localScale = Vector3.Lerp(new Vector3(0.8f, 1.45f, 1), new Vector3(1, 1, 1), (Time.time-Start) / m_BigTreasureSpeed);
			yield return null;
		}
		m_BigTreasureScale.transform.localScale = new Vector3(1, 1, 1);
	
		yield return new WaitForSeconds(0.1f);
		m_BigTreasure.spriteName = "0102";
		m_BigTreasure.MakePixelPerfect();
		yield return new WaitForSeconds(0.1f);
		
		AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/click_treasurebox01");
		if(clip != null)
		{
			NGUITools.PlaySound(clip);
		}
		
		m_NewAward.SetActive(true);
		Start = Time.time;
		while (Time.time - Start < m_TreasureSpeed)
		{
			m_NewAward.transform.localPosition = Vector3.Lerp(new Vector3(0, 0, 0), new Vector3(0, 150, 0), (Time.time-Start)/m_TreasureSpeed);
			m_NewAward.transform.localScale = Vector3.Lerp(new Vector3(0.01f, 0.01f, 1), new Vector3(1, 1, 1), (Time.time-Start)/m_TreasureSpeed);
			m_NewAwardPic.transform.parent.localScale = 
				Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1.5f, 1.5f, 1.5f), (Time.time-Start)/m_TreasureSpeed);
			yield return null;
		}
		m_NewAward.transform.localPosition = new Vector3(0, 150, 0);
		m_NewAward.transform.localScale = new Vector3(1, 1, 1);
		// Kept in m_Par so HeroDetailOpen can destroy it.
		m_Par = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000r"));
		m_Par.transform.parent = m_NewAwardPic.transform.parent;
		m_Par.transform.localPosition = new Vector3(0, 100, -2);
		NGUITools.SetLayer(m_Par,gameObject.layer);
	}
}
