/*
 * Shows the selected hero at its current rank beside its next rank, fills up to five material
 * slots, and sends a rank-up request. Open runs Init, which parks the title and menu 750 units
 * off-screen and routes slot clicks to DetailShow. It then runs SetData to fill labels, slots,
 * cost and button states, and WndOpen slides the panels back in. RankUp and SendSpecialRankUp set
 * the shared MainScreenControll.g_Lock flag and post C2M_RankUpHero with the material ids that
 * SetData collected. RankUpResponse plays RankUpEffect, which stores the returned hero, redraws
 * through SetData and clears the lock; IsCancel, OnTimeout and WndOpen also clear it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using PacketLib;
using UnityEngine;
using GameData = TELRELIN.GameData;

public class HeroRankUpMain : BaseWnd
{
	static public string m_Path = "THSGUIEx/HeroWnd/03_1HeroRankUpMain";
	/// <summary>
	/// Instantiates the prefab at m_Path and records its root in m_Instance, which Resume checks to
	/// tell whether the window still exists; the caller must still call Open.
	/// </summary>
	static public HeroRankUpMain Create()
	{
		HeroRankUpMain Wnd = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroRankUpMain>();
		Wnd.m_Instance = Wnd.gameObject;
		return Wnd;
	}

	/// <summary>
	/// Must be non-null before Open, because SetData, SetEnterSprite and SetSpecialRankUpSprite all
	/// read its rank and HeroData.
	/// </summary>
	public DB_HERO_DATA m_NowSelectHero = null;
	public GameObject m_RankUpTitle = null;
	public GameObject m_RankUpMenu = null;
	public GameObject m_Detail = null;
	public UISprite m_EnterSprite = null;
	public UISprite m_SpecialRankUpSprite = null;
	public UISprite m_DetailIcon = null;
	public BoxCollider m_EnterBoxCollider = null;
	public BoxCollider m_SpecialRankUpBoxCollider = null;
	public BoxCollider m_JumpBoxCollider = null;
	public UILabel m_NeedMoneyLabel = null;
	public UILabel m_DetailName = null;
	public UILabel m_DetailExplain = null;
	/// <summary>
	/// Resting positions captured in Init; WndOpen and WndLeave compute every frame's position as
	/// an offset from these.
	/// </summary>
	Vector3 m_RankUpTitleStartPos;
	Vector3 m_RankUpMenuStartPos;
	/// <summary>
	/// Cost shown in m_NeedMoneyLabel and compared with the player's money before sending; SetData
	/// sets it to 0 at max rank.
	/// </summary>
	long m_NeedMoney = 0L;
	/// <summary>
	/// Gray copies made lazily on first need and reused after that; OnDestroy destroys them because
	/// they are created with new Material.
	/// </summary>
	Material m_GrayMat = null;
	Material m_GrayMat2 = null;
	/// <summary>
	/// SetData fills these slots with item materials first, then hero materials, and hides any left
	/// over.
	/// </summary>
	public MaterialSet[] m_Materials = new MaterialSet[5];
	/// <summary>
	/// Only the nonzero ids returned by slot SetData calls are kept here; RankUp copies both lists
	/// into the request.
	/// </summary>
	List<long> m_MaterialHeros = new List<long>();
	List<long> m_MaterialItems = new List<long>();
	#region 进化前后加上升项 1020
	public UILabel m_BeforeHP;
	public UILabel m_BeforeATK;
	public UILabel m_BeforeWIS;
	public UILabel m_BeforeLV;
	public UILabel m_BeforeSkillLV;
	public UILabel m_BeforeRank;

	public UISprite m_BeforeType;
	public UISprite m_BeforeElement;
	public UISprite m_BeforeHeroSD;
	public UISpriteAnimation m_BeforeHeroSDAnime;
	public GameObject m_BeforePar; //上升特效

	public GameObject m_After;
	public UILabel m_AfterHP;
	public UILabel m_AfterATK;
	public UILabel m_AfterWIS;
	public UILabel m_AfterLV;
	public UILabel m_AfterSkillLV;
	public UILabel m_AfterRank;

    public UISprite m_AfterType;
    public UISprite m_AfterElement;
    public UISprite m_AfterHeroSD;
    public UISpriteAnimation m_AfterHeroSDAnime;
    public GameObject m_AfterPar;
	#endregion
	public GameObject m_CombineTip;
	public UISprite m_SD;
	public UISpriteAnimation m_SDAnime;
	public Transform m_ShowThunderAni;
	public GameObject[] m_Star = new GameObject[2];
	public TweenScale[] m_RareUpScale = new TweenScale[7];
	public TweenAlpha[] m_RareUpAlpha = new TweenAlpha[7];
	public GameObject m_EngineBG;
	int m_Step = 0;//0:未进化 1:进化中 2:进行下一步

	/// <summary>
	/// WndLeave restores the start positions before hiding the panels, so calling Init again on a
	/// later Open captures the same resting positions.
	/// </summary>
	protected override void Init()
	{
		m_RankUpTitleStartPos = m_RankUpTitle.transform.position;
		m_RankUpMenuStartPos = m_RankUpMenu.transform.position;

		m_RankUpTitle.transform.position += new Vector3(-750f, 0f, 0f);
		m_RankUpMenu.transform.position += new Vector3(750f, 0f, 0f);

		m_RankUpTitle.SetActive(true);
		m_RankUpMenu.SetActive(true);
		// Plain assignment replaces any earlier handler, so repeated Init calls do not register
		// DetailShow more than once.
		foreach (var item in m_Materials) {
			item.m_ClickFunc = DetailShow;
		}
	}

	/// <summary>
	/// Recreates the window if its object is gone, reopens it if WndLeave hid the panels, and
	/// otherwise only releases the lock.
	/// </summary>
	public override void Resume()
	{
		if (m_Instance == null) {
			HeroRankUpMain Wnd = Create();
			// The new instance takes over the selected hero, since SetData needs it during Open.
			Wnd.m_NowSelectHero = m_NowSelectHero;
			Wnd.Open();
		}
		else if (m_Instance != null && !m_RankUpTitle.activeSelf) {
            Open();
		}
		else {
            MainScreenControll.g_Lock = false;
		}
	}

	/// <summary>
	/// Init must come first, because it records the start positions that WndOpen interpolates
	/// toward.
	/// </summary>
	public override void Open()
	{
		Init();
		SetData();
		StartCoroutine(WndOpen());
	}

	public override void Leave()
	{
		StartCoroutine(WndLeave());
	}

	/// <summary>
	/// An open detail popup is closed first, so Back needs a second press to leave the window.
	/// </summary>
	public override void Back()
	{
		if (m_Detail.activeSelf) {
			DetailClose();
		}
		else {
			base.Back();
		}
	}

	/// <summary>
	/// Fills the current-rank panel and, below max rank, the next-rank panel, material slots and
	/// cost; the two button-state calls at the end read the slot marks set here.
	/// </summary>
	void SetData()
	{
		if (m_NowSelectHero != null && m_NowSelectHero.HeroData != null) {
			m_BeforeHP.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(440).pString,
										   m_NowSelectHero.Attr.nMaxHP);
			m_BeforeATK.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(441).pString,
										   m_NowSelectHero.Attr.nATK);
			m_BeforeWIS.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(442).pString,
										   m_NowSelectHero.Attr.nResume);
			m_BeforeSkillLV.text = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(487).pString + "LV." + m_NowSelectHero.MagicData.cLevel;
			m_BeforeRank.text = "RANK." + m_NowSelectHero.rank;
			m_BeforeLV.text = m_NowSelectHero.level < m_NowSelectHero.GetLevelLimit() ? "LV." + m_NowSelectHero.level : "LV MAX";
			m_BeforeType.spriteName = GameData._HERODATA_.GetHeroType(m_NowSelectHero.type);
			m_BeforeType.MakePixelPerfect();

			string strAtlas = m_NowSelectHero.HeroData.pAtlas;
			string strSprite = m_NowSelectHero.HeroData.pSprite;
			// When color data exists for this hero id, element and rank, its atlas and sprite
			// replace the hero's defaults.
			var pData = _COLORDATA_.Range(m_NowSelectHero.heroID, m_NowSelectHero.element, m_NowSelectHero.rank);
			if (pData != null) {
				strAtlas = pData.pAtlas;
				strSprite = pData.pSprite;
			}
			m_BeforeHeroSD.atlas = GData.dataLoadManager.LoadObject(strAtlas).GetComponent<UIAtlas>();
			m_BeforeHeroSDAnime.namePrefix = strSprite + "fight";
			{
				// A zero fScale leaves the parent's scale untouched; otherwise it uses 80% of
				// fScale, so 1.5 gives 1.2.
				if (m_NowSelectHero.HeroData.fScale != 0)
				{
					m_BeforeHeroSD.gameObject.transform.parent.localScale = new Vector3(m_NowSelectHero.HeroData.fScale * 0.8f, m_NowSelectHero.HeroData.fScale * 0.8f, 1);
				}
			}
		}
		if (m_NowSelectHero.rank < m_NowSelectHero.HeroData.cMaxRank) {
			m_After.SetActive(true);
			if (m_NowSelectHero != null && m_NowSelectHero.HeroData != null) {
				// Next-rank stats come from GetAttr at level 1 and rank + 1 and are wrapped in
				// NGUI color tags.
				m_AfterHP.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(440).pString,
											  "[00FF00]" + DB_HERO_DATA.GetAttr(m_NowSelectHero.HeroData, 1, (byte)(m_NowSelectHero.rank + 1), m_NowSelectHero.type).nMaxHP + "[-]");
				m_AfterATK.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(441).pString,
											   "[00FF00]" + DB_HERO_DATA.GetAttr(m_NowSelectHero.HeroData, 1, (byte)(m_NowSelectHero.rank + 1), m_NowSelectHero.type).nATK + "[-]");
				m_AfterWIS.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(442).pString,
											   "[00FF00]" + DB_HERO_DATA.GetAttr(m_NowSelectHero.HeroData, 1, (byte)(m_NowSelectHero.rank + 1), m_NowSelectHero.type).nResume + "[-]");
				m_AfterSkillLV.text = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(487).pString + "LV." + m_NowSelectHero.MagicData.cLevel;
				m_AfterRank.text = "RANK.[00FF00]" + (m_NowSelectHero.rank + 1) + "[-]";
				// Always LV.1, matching the level 1 passed to GetAttr above.
				m_AfterLV.text = "LV.1";
				m_AfterType.spriteName = GameData._HERODATA_.GetHeroType(m_NowSelectHero.type);
                m_AfterType.MakePixelPerfect();

				string strAtlas = m_NowSelectHero.HeroData.pAtlas;
				string strSprite = m_NowSelectHero.HeroData.pSprite;
				// Looks up the color data at rank + 1, so the after portrait uses the next rank's
				// appearance.
				var pData = _COLORDATA_.Range(m_NowSelectHero.heroID, m_NowSelectHero.element, (byte)(m_NowSelectHero.rank + 1));
				if (pData != null) {
					strAtlas = pData.pAtlas;
					strSprite = pData.pSprite;
				}
				m_AfterHeroSD.atlas = GData.dataLoadManager.LoadObject(strAtlas).GetComponent<UIAtlas>();
				m_AfterHeroSDAnime.namePrefix = strSprite + "fight";
				{
					if (m_NowSelectHero.HeroData.fScale != 0)
					{
						m_AfterHeroSD.gameObject.transform.parent.localScale = new Vector3(m_NowSelectHero.HeroData.fScale * 0.8f, m_NowSelectHero.HeroData.fScale * 0.8f, 1);
					}
				}

				m_NeedMoney = m_NowSelectHero.GetRankUpNeedMoney();
				m_NeedMoneyLabel.text = m_NeedMoney.ToString();
			}

			// Count is the next free slot and is shared by the item loop and the hero loop.
			int Count = 0;
			Dictionary<uint, uint> ItemMat = GetRankUpItemMaterial(m_NowSelectHero);
			m_MaterialItems.Clear();
			m_MaterialHeros.Clear();
			foreach (var item in ItemMat) {
				// Item entries beyond the slot count are skipped, so they are neither shown nor
				// sent.
				if (Count < m_Materials.Length) {
					m_Materials[Count].gameObject.SetActive(true);
					// Type 1 marks an item slot, given the required amount from the table.
					long id = m_Materials[Count].SetData(item.Key, 1, item.Value);
					if (id != 0L) {
						m_MaterialItems.Add(id);
					}
					Count++;
				}
			}
			if (Count < 5) {
				List<uint> HeroMat = m_NowSelectHero.GetRankUpHeroMaterial();
				// Both indexes advance together until heroes or slots run out. With 2 items and 4
				// hero materials, slots 0–1 hold items, slots 2–4 hold heroes, and the fourth hero
				// is not shown.
				for (int i = 0; i < HeroMat.Count && Count < m_Materials.Length; Count++, i++) {
					m_Materials[Count].gameObject.SetActive(true);
					// Type 2 marks a hero slot; DetailShow uses the same 1/2 split.
					long id = m_Materials[Count].SetData(HeroMat[i], 2, 0u);
					if (id != 0L) {
						m_MaterialHeros.Add(id);
					}
				}
			}
			if (Count < 5) {
				for (int i = Count; i < m_Materials.Length; i++) {
					m_Materials[i].gameObject.SetActive(false);
				}
			}

		}
		else {
			// At max rank, nothing can be spent, so the after panel and every slot are hidden.
			m_NeedMoney = 0L;
			m_NeedMoneyLabel.text = m_NeedMoney.ToString();
			m_After.SetActive(false);
			foreach (var item in m_Materials) {
				item.gameObject.SetActive(false);
			}
		}
		SetEnterSprite();
		SetSpecialRankUpSprite();
	}

	/// <summary>
	/// Merges the rank-up rows keyed by 20 + type, 10 + element and the hero id, in that order, for
	/// the hero's current rank. The first row to name an id fixes its count, and a missing count
	/// defaults to 1. For example, type {7:3} and element {7:5, 9:?} give {7:3, 9:1}. A null hero
	/// returns an empty dictionary.
	/// </summary>
	public Dictionary<uint, uint> GetRankUpItemMaterial(DB_HERO_DATA Hero)
	{
		Dictionary<uint, uint> MatID = new Dictionary<uint, uint>();
		if (Hero == null) {
			return MatID;
		}
		var typeData = GameData._GAMEDATA_<uint, _RANKUPDATA_>.GetData(20 + (uint)Hero.type);
		var elementData = GameData._GAMEDATA_<uint, _RANKUPDATA_>.GetData(10 + (uint)Hero.element);
		var heroData = GameData._GAMEDATA_<uint, _RANKUPDATA_>.GetData(Hero.heroID);

		uint[] MatIDs = new uint[0];
		uint[] MatNum = new uint[0];
		if (typeData != null) {
			MatIDs = typeData.GetRankItems(Hero.rank);
			MatNum = typeData.GetRankItemsNum(Hero.rank);
			for (int i = 0; i < MatIDs.Length; i++) {
				if (!MatID.ContainsKey(MatIDs[i])) {
					// Used when the count array is shorter than the id array.
					if (MatNum.Length > i) {
						MatID.Add(MatIDs[i], MatNum[i]);
					}
					else {
						MatID.Add(MatIDs[i], 1);
					}
				}
			}
		}
		if (elementData != null) {
			MatIDs = elementData.GetRankItems(Hero.rank);
			MatNum = elementData.GetRankItemsNum(Hero.rank);
			for (int i = 0; i < MatIDs.Length; i++) {
				if (!MatID.ContainsKey(MatIDs[i])) {
					if (MatNum.Length > i)
						MatID.Add(MatIDs[i], MatNum[i]);
					else
						MatID.Add(MatIDs[i], 1);
				}
			}
		}
		if (heroData != null) {
			MatIDs = heroData.GetRankItems(Hero.rank);
			MatNum = heroData.GetRankItemsNum(Hero.rank);
			for (int i = 0; i < MatIDs.Length; i++) {
				if (!MatID.ContainsKey(MatIDs[i])) {
					if (MatNum.Length > i)
						MatID.Add(MatIDs[i], MatNum[i]);
					else
						MatID.Add(MatIDs[i], 1);
				}
			}
		}
		return MatID;
	}

	/// <summary>
	/// Disables the enter button if any visible slot shows its m_Mark object, or if the hero is
	/// already at cMaxRank.
	/// </summary>
	void SetEnterSprite()
	{
		bool IsCanRankUp = true;
		foreach (var item in m_Materials) {
			if (item.gameObject.activeSelf && item.m_Mark.activeSelf) {
				IsCanRankUp = false;
			}
		}
		//判断是否满级
		if (IsCanRankUp && m_NowSelectHero.rank < m_NowSelectHero.HeroData.cMaxRank) {
			m_EnterBoxCollider.enabled = true;
			// Switching back to the atlas material undoes any earlier graying.
			m_EnterSprite.material = m_EnterSprite.atlas.spriteMaterial;
		}
		else {
			if (m_GrayMat == null) {
				m_GrayMat = new Material(m_EnterSprite.material);
                m_GrayMat.shader = Shader.Find("FY/GuiGray");
			}
			// Turning off the collider is what actually blocks clicks; the gray material only
			// changes the look.
			m_EnterBoxCollider.enabled = false;
			m_EnterSprite.material = m_GrayMat;
		}
	}

	/// <summary>
	/// Enables special rank-up only when the player holds the hero's special item and is below max
	/// rank.
	/// </summary>
	void SetSpecialRankUpSprite()
	{
		bool IsSpecialRankUp = false;
		foreach (var item in GData.PlayerParams.m_Items.Values) {
			if (item.ItemID == m_NowSelectHero.GetRankUpSpecialItemId()) {
				if (item.Num > 0) {
					IsSpecialRankUp = true;
				}
				// Stops at the first inventory entry with that id, whatever its count.
				break;
			}
		}
		if (m_NowSelectHero.rank >= m_NowSelectHero.HeroData.cMaxRank) {
			IsSpecialRankUp = false;
		}

		if (IsSpecialRankUp) {
			m_SpecialRankUpBoxCollider.enabled = true;
			m_SpecialRankUpSprite.material = m_SpecialRankUpSprite.atlas.spriteMaterial;
		}
		else {
			if (m_GrayMat2 == null) {
				m_GrayMat2 = new Material(m_SpecialRankUpSprite.material);
				m_GrayMat2.shader = Shader.Find("FY/GuiGray");
			}
			m_SpecialRankUpBoxCollider.enabled = false;
			m_SpecialRankUpSprite.material = m_GrayMat2;
		}
	}

	/// <summary>
	/// Type 1 reads the item table and any other value reads the hero table; both fill the same
	/// icon, name and explanation widgets.
	/// </summary>
	void DetailShow(uint MaterialID, byte Type)
	{
		if (Type == 1) {
			_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MaterialID);
			m_DetailIcon.atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
			m_DetailIcon.spriteName = data.pSprite;
            m_DetailIcon.MakePixelPerfect();
			m_DetailName.text = data.pName;
			m_DetailExplain.text = data.pComment;
		}
		else {
			_HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(MaterialID);
			m_DetailIcon.atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
			m_DetailIcon.spriteName = data.pSprite;
			m_DetailIcon.MakePixelPerfect();
			m_DetailName.text = data.pName;
			m_DetailExplain.text = data.pComment;
		}
		m_Detail.SetActive(true);
	}

	void DetailClose()
	{
		m_Detail.SetActive(false);
	}

	/// <summary>
	/// The lock blocks a second request. It stays set while an ask window is open, until IsCancel,
	/// passed as both callbacks, clears it.
	/// </summary>
	void RankUp()
	{
        if (MainScreenControll.g_Lock)
        {
            return;
        }
        MainScreenControll.g_Lock = true;
		// Requires level of at least rank × 10, so a rank 3 hero needs level 30.
		if (m_NowSelectHero.level < m_NowSelectHero.rank * 10) {
			CommonAskWnd.CreateCommonAskWnd(string.Empty,
											_GAMEDATA_<uint, _STRINGDATA_>.GetData(540).pString,
											IsCancel, IsCancel);
			return;
		}
		if (GData.PlayerParams.m_lMoney >= m_NeedMoney) {
			C2M_RankUpHero protocol = new C2M_RankUpHero();
			protocol.Eater = m_NowSelectHero.uniqID;
			protocol.MaterialItems = m_MaterialItems.ToArray();
			protocol.MaterialHeros = m_MaterialHeros.ToArray();
			// The lock stays set after posting; RankUpEffect or OnTimeout clears it.
			NetworkTask.PostPacket(protocol, this);
		}
		else {
			CommonAskWnd.CreateCommonAskWnd(string.Empty,
											_GAMEDATA_<uint, _STRINGDATA_>.GetData(451).pString,
											IsCancel, IsCancel);
		}
	}

	void SpecialRankUp()
	{
		// The confirmation shows the special item's name; confirming runs SendSpecialRankUp.
		CommonAskWnd.CreateCommonYesNoWndWithNoTitle(GameData._GAMEDATA_<uint,GameData._ITEMDATA_>.GetData(m_NowSelectHero.GetRankUpSpecialItemId()).pName, SendSpecialRankUp, null);
	}

	/// <summary>
	/// Same level and money checks as RankUp, but the request is flagged SpecialRankUp and carries
	/// only the hero material ids.
	/// </summary>
	bool SendSpecialRankUp()
	{
        if (MainScreenControll.g_Lock)
        {
            return true;
		}
		MainScreenControll.g_Lock = true;
        if (m_NowSelectHero.level < m_NowSelectHero.rank * 10) {
            CommonAskWnd.CreateCommonAskWnd(string.Empty,
                                            _GAMEDATA_<uint, _STRINGDATA_>.GetData(540).pString,
                                            IsCancel, IsCancel);
            return false;
        }
        if (GData.PlayerParams.m_lMoney >= m_NeedMoney)
        {
            C2M_RankUpHero protocol = new C2M_RankUpHero();
            protocol.Eater = m_NowSelectHero.uniqID;
			protocol.SpecialRankUp = true;
            protocol.MaterialHeros = m_MaterialHeros.ToArray();
            NetworkTask.PostPacket(protocol, this);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty,
                                            _GAMEDATA_<uint, _STRINGDATA_>.GetData(451).pString,
                                            IsCancel, IsCancel);
        }
        
        return true;
	}

	/// <summary>
	/// Counts the rank-up in award record 13, creating the record on first use, then sets up m_SD
	/// with the returned hero and starts the effect.
	/// </summary>
	public void RankUpResponse(DB_HERO_DATA Hero)
	{
        DB_AWARD_RECORD Record = new DB_AWARD_RECORD();
        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)13, out Record))
        {
            Record.Count += 1;
            Record.UpdateTime = GData.ServerTime.Ticks;
        }
        else
        {
            Record = new DB_AWARD_RECORD();
            Record.AwardType = 13;
            Record.Count = 1;
            Record.UpdateTime = GData.ServerTime.Ticks;
            GData.PlayerParams.m_AwardRecords[(byte)13] = Record;
        }
		if (Hero.HeroData != null) {
			// Only an fScale of exactly 1 enlarges the parent to 1.3; other values leave its scale
			// as it was.
			if (Hero.HeroData.fScale == 1)
			{
				m_SD.gameObject.transform.parent.localScale = new Vector3(1.3f, 1.3f, 1);
			}
			m_SD.atlas = GData.dataLoadManager.LoadObject(Hero.HeroData.pAtlas).GetComponent<UIAtlas>();
			m_SDAnime.namePrefix = Hero.HeroData.pSprite + "fight";
			m_SDAnime.enabled = true;
		}
		// Runs after the record update so the award icon sees the new count.
		m_MainScreenControll.SetNewAwardIcon();
		StartCoroutine(RankUpEffect(Hero));
	}

	/// <summary>
	/// Used as the callback on ask windows; it releases the lock and returns true.
	/// </summary>
	bool IsCancel()
	{
        MainScreenControll.g_Lock = false;
		return true;
	}

	void OnDestroy()
	{
		if (m_GrayMat != null) {
			Destroy(m_GrayMat);
		}
		if (m_GrayMat2 != null) {
			Destroy(m_GrayMat2);
		}
	}

	/// <summary>
	/// Releases the lock so the buttons respond again; no other state is reset.
	/// </summary>
	void OnTimeout()
	{
        MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// Moves the panels linearly from their offset back to rest over m_MoveSpeed seconds. With
	/// m_MoveSpeed 0.5, at 0.25 s the factor is 0.5 and the title sits 375 units left of rest.
	/// </summary>
	IEnumerator WndOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		Vector3 MenuMoveDis = new Vector3(750f, 0f, 0f);
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed) {
			float Factor = (Time.time - StartTime) / m_MoveSpeed;
			m_RankUpTitle.transform.position = m_RankUpTitleStartPos + TitleMoveDis * (1.0f - Factor);
			m_RankUpMenu.transform.position = m_RankUpMenuStartPos + MenuMoveDis * (1.0f - Factor);
			yield return new WaitForEndOfFrame();
		}
		// Snaps to the exact rest position, since the last frame usually stops short of factor 1,
		// and then releases the lock.
		m_RankUpTitle.transform.position = m_RankUpTitleStartPos;
		m_RankUpMenu.transform.position = m_RankUpMenuStartPos;
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// Mirror of WndOpen, moving the panels out; it restores the rest positions before deactivating
	/// them so the next Init reads correct starts, then hands off to NextStep.
	/// </summary>
	IEnumerator WndLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		Vector3 MenuMoveDis = new Vector3(750f, 0f, 0f);
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed) {
			float fFactor = (Time.time - StartTime) / m_MoveSpeed;
			m_RankUpTitle.transform.position = m_RankUpTitleStartPos + TitleMoveDis * fFactor;
			m_RankUpMenu.transform.position = m_RankUpMenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		m_RankUpTitle.transform.position = m_RankUpTitleStartPos + TitleMoveDis;
		m_RankUpMenu.transform.position = m_RankUpMenuStartPos + MenuMoveDis;
		m_RankUpTitle.transform.position = m_RankUpTitleStartPos;
		m_RankUpMenu.transform.position = m_RankUpMenuStartPos;

		m_RankUpTitle.SetActive(false);
		m_RankUpMenu.SetActive(false);
		m_MainScreenControll.NextStep();
	}

	void JumpStep()
	{
		m_Step = 2;
	}

	/// <summary>
	/// Shows the tip and the jump collider, plays the strike effect and a shake, then pops seven
	/// rank icons with star particles, and finally redraws for the returned hero.
	/// </summary>
	IEnumerator RankUpEffect(DB_HERO_DATA Hero)
	{
		m_Step = 1;
		m_JumpBoxCollider.enabled = true;
		m_CombineTip.SetActive(true);

		yield return new WaitForSeconds(1.5f);

		AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("Data/snd_specail18");
		if (clip != null)
		{
			NGUITools.PlaySound(clip);
		}
		Vector3 pos = m_EngineBG.transform.localPosition;
		Vector3 SDpos = m_SD.transform.localPosition;
		float DeltaTime = 0.07f;
		float[] EngineMove = {5, 4, 4, 5, 3};
		float[] SDMove = { 2, 3, 2, 3, 1 };

		// The particle is put on the tip's layer so it renders alongside the tip panel.
		GameObject par = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000u"));
		par.transform.parent = m_ShowThunderAni.transform;
		par.transform.localPosition = m_ShowThunderAni.transform.localPosition;
		NGUITools.SetLayer(par, m_CombineTip.layer);

		yield return new WaitForSeconds(0.2f);

		// The animation is stopped so the static hurt frame stays visible during the shake.
		m_SDAnime.enabled = false;
		m_SD.spriteName = Hero.HeroData.pSprite + "hurt";
		m_SD.MakePixelPerfect();

		// Each of five rounds moves the background down by EngineMove[i] and the portrait down by
		// SDMove[i] over 0.07 s, then back up by the same amount. In round 0 the background goes
		// down 5 and back, so the net offset is zero.
		for (int i = 0; i < EngineMove.Length; i++)
		{
            float y = Time.time;
            while (Time.time - y < DeltaTime)
            {
                float fRate_y = Time.time - y;
                float EnginefYr = fRate_y / DeltaTime * EngineMove[i];
                float SDfYr = fRate_y / DeltaTime * SDMove[i];
                m_EngineBG.transform.localPosition = pos + new Vector3(0, -EnginefYr, 0);
                m_SD.transform.localPosition = SDpos + new Vector3(0, -SDfYr, 0);
                yield return new WaitForSeconds(0.02f);
            }
            m_EngineBG.transform.localPosition = pos + new Vector3(0, -EngineMove[i], 0);
            m_SD.transform.localPosition = SDpos + new Vector3(0, -SDMove[i], 0);
            // Re-reading the positions after the snap makes the next phase start from the exact
            // end point, not a mid-frame value.
            pos = m_EngineBG.transform.localPosition;
            SDpos = m_SD.transform.localPosition;

            y = Time.time;
            while (Time.time - y < DeltaTime)
            {
                float fRate_y = Time.time - y;
                float EnginefYr = fRate_y / DeltaTime * EngineMove[i];
                float SDfYr = fRate_y / DeltaTime * SDMove[i];
                m_EngineBG.transform.localPosition = pos + new Vector3(0, EnginefYr, 0);
                m_SD.transform.localPosition = SDpos + new Vector3(0, SDfYr, 0);
                yield return new WaitForSeconds(0.02f);
            }
            m_EngineBG.transform.localPosition = pos + new Vector3(0, EngineMove[i], 0);
            m_SD.transform.localPosition = SDpos + new Vector3(0, SDMove[i], 0);
            pos = m_EngineBG.transform.localPosition;
            SDpos = m_SD.transform.localPosition;
        }

        //消除特效 顿
        Destroy(par);
		yield return new WaitForSeconds(1.5f);
		m_SD.spriteName = Hero.HeroData.pSprite + "cast";
		m_SD.MakePixelPerfect();

		AudioClip clip2 = GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/002");
		if (clip2 != null)
		{
			NGUITools.PlaySound(clip2);
		}

		GameObject[] par2 = new GameObject[2];

		// Each icon appears at scale 2 and alpha 0.5, then after 0.1 s settles at scale 1 and
		// alpha 1.
		for (int i = 0; i < 7; i++)
		{
			m_RareUpScale[i].gameObject.SetActive(true);
			m_RareUpScale[i].scale = new Vector3(2, 2, 1);
			m_RareUpAlpha[i].alpha = 0.5f;
			yield return new WaitForSeconds(0.1f);
			m_RareUpScale[i].scale = new Vector3(1, 1, 1);
			m_RareUpAlpha[i].alpha = 1f;
			// Star particles attach to m_Star[0] at the second icon and to m_Star[1] at the
			// fourth, so both par2 entries are set before the cleanup loop.
			if (i == 1)
			{
				par2[0] = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000s"));
				par2[0].transform.parent = m_Star[0].transform;
				par2[0].transform.localPosition = new Vector3(0, 0, 0);
				NGUITools.SetLayer(par2[0], m_CombineTip.layer);
			}
			else if (i == 3)
			{
				par2[1] = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000s"));
				par2[1].transform.parent = m_Star[1].transform;
				par2[1].transform.localPosition = new Vector3(0, 0, 0);
				NGUITools.SetLayer(par2[1], m_CombineTip.layer);
			}
		}
		yield return new WaitForSeconds(1.5f);
		m_SDAnime.Reset();
		for (int i = 0; i < 7; i++)
		{
			m_RareUpScale[i].gameObject.SetActive(false);
		}
		foreach (var item in par2)
		{
			Destroy(item);
		}
		m_CombineTip.SetActive(false);
		m_JumpBoxCollider.enabled = false;

		// The returned hero becomes the selection, so SetData shows its next rank and new
		// materials before the lock is released.
		m_NowSelectHero = Hero;
		SetData();
        MainScreenControll.g_Lock = false;
	}
}
