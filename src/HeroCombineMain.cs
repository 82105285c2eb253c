using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>
/// Strengthens HeroCombineControl.m_SelectHero. In COMBINE mode the heroes of
/// HeroCombineControl.m_Foods (picked in HeroCombineSelect) are eaten for exp and money; in ITEM
/// mode m_Item is used on the hero. The reply runs the exp bar up by m_GetExp and then shows the
/// adventure books that the hero's new level opened.
/// </summary>
public class HeroCombineMain : BaseWnd
{
	static public string m_Path = "THSGUIEx/HeroWnd/02_1HeroCombineMain";
	static public HeroCombineMain Create()
	{
		HeroCombineMain Wnd = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroCombineMain>();
		Wnd.m_Instance = Wnd.gameObject;
		return Wnd;
	}

	public enum TYPE
	{
		COMBINE, ITEM
	}

	public TYPE m_NowType = TYPE.COMBINE;
	public DB_ITEM_DATA m_Item = null;
	/// <summary>
	/// Exp the hero gains; the exp bar runs up by this much when the reply comes.
	/// </summary>
	public long m_GetExp = 0L;
	public bool m_ExpRunning = false;

	public GameObject m_CombineTitle = null;
	public GameObject m_CombineMenu = null;
	public HeroSet m_Eater = null;
	public GameObject m_FoodMenu = null;
	public HeroSet[] m_FoodSets = new HeroSet[10];
	public CommonSet m_ItemSet = null;
	public UILabel m_LevelLabel = null;
	public UISprite m_ExpBar = null;
	public UILabel m_GetExpLabel = null;
	public UILabel m_NeedMoneyLabel = null;
	public float m_ExpTime = 1.0f;
	Vector3 m_CombineTitleStartPos;
	Vector3 m_CombineMenuStartPos;
	long m_StartExp = 0L;
	long m_NeedMoney = 0L;

	protected override void Init()
	{
		m_CombineTitleStartPos = m_CombineTitle.transform.position;
		m_CombineMenuStartPos = m_CombineMenu.transform.position;

		m_CombineTitle.transform.position += new Vector3(-750f, 0f, 0f);
		m_CombineMenu.transform.position += new Vector3(750f, 0f, 0f);

		m_CombineTitle.SetActive(true);
		m_CombineMenu.SetActive(true);
	}

	/// <summary>
	/// Coming back from HeroCombineSelect opens the window again, so the new foods are shown.
	/// </summary>
	public override void Resume()
	{
		if (m_Instance == null)
		{
			HeroCombineMain Wnd = Create();
			Wnd.m_NowType = m_NowType;
			Wnd.m_Item = m_Item;
			Wnd.Open();
		}
		else if (!m_CombineTitle.activeSelf)
		{
			Open();
		}
		else
		{
			MainScreenControll.g_Lock = false;
		}
	}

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

	void SetData()
	{
		DB_HERO_DATA Hero = HeroCombineControl.m_SelectHero;
		m_Eater.SetData(Hero);
		m_StartExp = Hero.exp;
		ShowExp(Hero.exp, Hero.level);

		m_FoodMenu.SetActive(m_NowType == TYPE.COMBINE);
		m_ItemSet.gameObject.SetActive(m_NowType == TYPE.ITEM);
		if (m_NowType == TYPE.ITEM)
		{
			m_ItemSet.SetData(m_Item, false);
			m_GetExp = 0L;
			m_NeedMoney = 0L;
		}
		else
		{
			// Exp and cost are worked out as HeroCombineSelect shows them.
			m_GetExp = 0L;
			for (int i = 0; i < m_FoodSets.Length; i++)
			{
				m_FoodSets[i].gameObject.SetActive(i < HeroCombineControl.m_Foods.Count);
				if (i < HeroCombineControl.m_Foods.Count)
				{
					m_FoodSets[i].SetData(HeroCombineControl.m_Foods[i]);
					m_GetExp += HeroCombineControl.m_Foods[i].GetCombineExp(Hero.type);
				}
			}
			m_NeedMoney = Hero.GetNeedMoney(HeroCombineControl.m_Foods.Count);
		}
		m_GetExpLabel.text = m_GetExp.ToString();
		m_NeedMoneyLabel.text = m_NeedMoney.ToString();
	}

	/// <summary>
	/// The level shown never passes MaxLevel, the level the hero really reached.
	/// </summary>
	void ShowExp(long Exp, byte MaxLevel)
	{
		byte Level = (byte)Mathf.Min(_EXPDATA_.g_HeroExp.FindLevel(Exp), MaxLevel);
		m_LevelLabel.text = "LV." + Level;
		m_ExpBar.fillAmount = _EXPDATA_.g_HeroExp.GetExpRate(Level, Exp);
	}

	void IntoFood()
	{
		if (MainScreenControll.g_Lock)
		{
			return;
		}
		MainScreenControll.g_Lock = true;

		HeroCombineSelect Wnd = HeroCombineSelect.Create();
		Wnd.transform.parent = this.transform.parent;
		Wnd.gameObject.SetActive(false);
		m_MainScreenControll.m_NextWnd = Wnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}

	/// <summary>
	/// The lock set here is cleared by IsCancel, OnTimeout or the end of ExpEffect.
	/// </summary>
	void CombineHero()
	{
		if (MainScreenControll.g_Lock)
		{
			return;
		}
		MainScreenControll.g_Lock = true;

		if (m_NowType == TYPE.ITEM)
		{
			if (m_Item == null || m_Item.Num <= 0)
			{
				MainScreenControll.g_Lock = false;
				return;
			}
			C2M_HeroUpByItem protocol = new C2M_HeroUpByItem();
			protocol.HeroID = HeroCombineControl.m_SelectHero.uniqID;
			protocol.ItemID = m_Item.UniqID;
			NetworkTask.PostPacket(protocol, this);
		}
		else if (HeroCombineControl.m_Foods.Count == 0)
		{
			MainScreenControll.g_Lock = false;
		}
		else if (GData.PlayerParams.m_lMoney >= m_NeedMoney)
		{
			C2M_CombineHero protocol = new C2M_CombineHero();
			protocol.Eater = HeroCombineControl.m_SelectHero.uniqID;
			protocol.Foods = HeroCombineControl.m_Foods.Select(x => x.uniqID).ToArray();
			NetworkTask.PostPacket(protocol, this);
		}
		else
		{
			CommonAskWnd.CreateCommonAskWnd(string.Empty,
											_GAMEDATA_<uint, _STRINGDATA_>.GetData(451).pString,
											IsCancel, IsCancel);
		}
	}

	/// <summary>
	/// Lv is the best level the hero book held before this combine (0 without a book entry).
	/// </summary>
	public void CombineHeroResponse(DB_HERO_DATA Hero, byte Lv)
	{
		if (m_NowType == TYPE.ITEM)
		{
			m_GetExp = Hero.exp - m_StartExp;
			GData.PlayerParams.m_Items.TryGetValue(m_Item.UniqID, out m_Item);
		}
		m_ExpRunning = true;
		StartCoroutine(ExpEffect(Hero, Lv));
	}

	bool IsCancel()
	{
		MainScreenControll.g_Lock = false;
		return true;
	}

	IEnumerator ExpEffect(DB_HERO_DATA Hero, byte Lv)
	{
		float StartTime = Time.time;
		while (Time.time - StartTime < m_ExpTime)
		{
			ShowExp(m_StartExp + (long)(m_GetExp * (Time.time - StartTime) / m_ExpTime), Hero.level);
			yield return null;
		}

		// The eaten heroes are gone, so the window goes on with the strengthened hero and no food.
		HeroCombineControl.m_SelectHero = Hero;
		HeroCombineControl.m_Foods.Clear();
		SetData();

		// Books this hero opens at its new level but did not open at the old best level.
		List<uint> ShowNewBooks = new List<uint>();
		foreach (_VESTIGESDATA_ Book in GData.PlayerParams.GetHeroIsland(Hero.heroID))
		{
			if (!GData.PlayerParams.ChackOldHeroHavePointByLv(Book.id, Lv, Hero.heroID))
			{
				ShowNewBooks.Add(Book.id);
			}
		}
		if (ShowNewBooks.Count > 0)
		{
			CommonGet ShowItem = CommonGet.Create();
			ShowItem.transform.parent = m_MainScreenControll.transform;
			ShowItem.transform.localPosition = new Vector3(0, 0, -150);
			ShowItem.SetData(ShowNewBooks.ToArray());
		}

		m_ExpRunning = false;
		MainScreenControll.g_Lock = false;
	}

	IEnumerator WndOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		Vector3 MenuMoveDis = new Vector3(750f, 0f, 0f);
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed)
		{
			float Factor = (Time.time - StartTime) / m_MoveSpeed;
			m_CombineTitle.transform.position = m_CombineTitleStartPos + TitleMoveDis * (1.0f - Factor);
			m_CombineMenu.transform.position = m_CombineMenuStartPos + MenuMoveDis * (1.0f - Factor);
			yield return new WaitForEndOfFrame();
		}
		m_CombineTitle.transform.position = m_CombineTitleStartPos;
		m_CombineMenu.transform.position = m_CombineMenuStartPos;
		MainScreenControll.g_Lock = false;
	}

	IEnumerator WndLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750f, 0f, 0f);
		Vector3 MenuMoveDis = new Vector3(750f, 0f, 0f);
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - StartTime) / m_MoveSpeed;
			m_CombineTitle.transform.position = m_CombineTitleStartPos + TitleMoveDis * fFactor;
			m_CombineMenu.transform.position = m_CombineMenuStartPos + MenuMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		// Put back before hiding, so the next Init reads the resting positions.
		m_CombineTitle.transform.position = m_CombineTitleStartPos;
		m_CombineMenu.transform.position = m_CombineMenuStartPos;

		m_CombineTitle.SetActive(false);
		m_CombineMenu.SetActive(false);
		m_MainScreenControll.NextStep();
	}
}
