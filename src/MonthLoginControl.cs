/*
 * Shows a monthly login award grid and stamps the claimed days. Open stores the login record,
 * moves the title and menu off screen, builds up to 25 award cells for the month taken from the
 * record, and slides the title and menu in. If the newest stamp is animated, StempEffect shrinks
 * it into place, greys the cell and opens today's award popup. MainScreenControll.g_Lock is held
 * from Open until those animations end, and from Back until LeaveEffect destroys the object.
 * Clicking a cell shows its award in the same popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MonthLoginControl : MonoBehaviour 
{
    public enum Scene
    {
        MAIN,
        DETAIL,
        TIP,
    };

    public GameObject m_MonthTitle;
    public GameObject m_MonthMenu;

    public GameObject m_TodayAward;
    public AwardSet	m_TodayAwardSet;
    public UILabel m_TodayAwardLabel;
    public UILabel m_TodayAwardTitle;

    private Vector3 m_MonthTitleStartPos;
    private Vector3 m_MonthMenuStartPos;
	
	public Transform m_AwardTrans;

    public AwardSet m_CacheAward;
    public GameObject m_CacheStemp;

    public MainScreenControll m_MainScreenControl;

    /// <summary>
    /// Login record passed to Open. Its UpdateTime picks the month, and its Count sets how many
    /// cells are flagged and stamped.
    /// </summary>
    DB_AWARD_RECORD m_AwardRecord;

    /// <summary>
    /// Stamp for the newest claimed cell, animated by StempEffect; m_AwardSet and m_MonthData hold
    /// that cell and its month entry.
    /// </summary>
    public GameObject m_NowStemp;
    AwardSet m_AwardSet;
    _MONTHDATA_ m_MonthData;

    public float m_MoveTimeDelta = 0.05f;
    public float m_MoveSpeed = 0.1f;

	public Scene m_NowScene = Scene.MAIN;

    [HideInInspector]
    public bool m_bAni = true;

    public void ChangeScene(string NextWnd)
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                break;
            case Scene.DETAIL:
                break;
            case Scene.TIP:
                break;
        }
    }

    /// <summary>
    /// In MAIN this leaves the window, in DETAIL it only closes the popup, and in TIP it does
    /// nothing.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Back();
                break;
            case Scene.DETAIL:
                CloseTodayAward();
                break;
            case Scene.TIP:
                break;
        }
    }

    /// <summary>
    /// Saves the rest positions, then pushes the title and menu 750 units off to each side so
    /// OpenEffect can slide them back.
    /// </summary>
    void Init()
    {
        m_MonthTitleStartPos = m_MonthTitle.transform.position;
        m_MonthMenuStartPos = m_MonthMenu.transform.position;

        m_MonthTitle.transform.position += new Vector3(-750, 0, 0);
        m_MonthMenu.transform.position += new Vector3(+750, 0, 0);

        m_MonthTitle.SetActive(true);
        m_MonthMenu.SetActive(true);
    }

    /// <summary>
    /// Hides the title and menu and restores their saved positions; LeaveEffect calls this just
    /// before the object is destroyed.
    /// </summary>
    void Resume()
    {
        m_MonthTitle.SetActive(false);
        m_MonthMenu.SetActive(false);

        m_MonthTitle.transform.position = m_MonthTitleStartPos;
        m_MonthMenu.transform.position = m_MonthMenuStartPos;
    }

    public void Open(DB_AWARD_RECORD AwardRecord)
    {
        m_AwardRecord = AwardRecord;
        Init();

        Load();

        // The global lock stays set until OpenEffect or StempEffect finishes, which also stops
        // Back from starting a leave during the open.
        MainScreenControll.g_Lock = true;
        StartCoroutine(OpenEffect());
    }

    public void Load()
    {
        if (m_AwardRecord == null)
            return;

        // The DateTime(long) constructor reads UpdateTime as ticks; only the Month is used.
        System.DateTime DateTime = new System.DateTime(m_AwardRecord.UpdateTime);
        List<_MONTHDATA_> MonthDataSet = _MONTHDATA_.GetMonthData(DateTime.Month);
        // Places at most 25 cells in a 5-wide grid, 140 units apart, so i=7 sits at x=280, y=-140.
        // Null entries are skipped but keep their index, which leaves that cell empty.
        for (int i = 0; i < MonthDataSet.Count && i < 25; ++i)
        {
            if (MonthDataSet[i] == null)
                continue;

            AwardSet award = Instantiate(m_CacheAward) as AwardSet;
            award.transform.parent = m_AwardTrans;
			award.transform.localPosition = new Vector3(140 * (i % 5), -140 * (i / 5), award.transform.localPosition.z);
			// Cells with index below Count get true as the second argument.
			award.SetMonthData(MonthDataSet[i].id, i < m_AwardRecord.Count);
            award.m_ClickFunc = new AwardSet.Click(AwardClick);

			// With Count=3, cells 0 and 1 get a plain stamp, cell 2 becomes the current cell with
			// m_NowStemp, and later cells get none. Count 0 leaves m_MonthData unset.
			if (i + 1 < m_AwardRecord.Count)
			{
				GameObject stemp = Instantiate(m_CacheStemp) as GameObject;
				stemp.transform.parent = m_AwardTrans;
				stemp.transform.localPosition = new Vector3(award.transform.localPosition.x, award.transform.localPosition.y, stemp.transform.localPosition.z);
			}
			else if (i + 1 == m_AwardRecord.Count)
			{
                m_MonthData = MonthDataSet[i];
                m_AwardSet = award;



				m_NowStemp = Instantiate(m_CacheStemp) as GameObject;
				m_NowStemp.transform.parent = m_AwardTrans;
                if (m_bAni)
                {
                    m_NowStemp.transform.localPosition = new Vector3(award.transform.localPosition.x, award.transform.localPosition.y, m_NowStemp.transform.localPosition.z);
                    m_NowStemp.transform.localScale = new Vector3(2.5f, 2.5f, 1);
                    m_NowStemp.SetActive(false);
                }
                else 
                {
                    m_NowStemp.transform.localPosition = new Vector3(award.transform.localPosition.x, award.transform.localPosition.y, m_NowStemp.transform.localPosition.z);
                }
			}
        }
    }

    void Back()
    {
        // Ignored while any locked animation runs. Setting the lock here blocks a second Back
        // during the slide.
        if (MainScreenControll.g_Lock == true)
            return;

        MainScreenControll.g_Lock = true;
		StartCoroutine(LeaveEffect());
    }

	/// <summary>
	/// Reads m_MonthData without a null check. OpenEffect only starts StempEffect, which calls
	/// this, after checking it.
	/// </summary>
	public void OpenTodayAward()
	{
		m_NowScene = Scene.TIP;
		m_TodayAward.SetActive(true);

		m_TodayAwardSet.SetMonthData(m_MonthData.id, false);
        m_TodayAwardTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(651).pString;

		// The label comes from the first positive field in the order Reputation, Money, Point, AP,
		// Exp, then the first item, then the first hero. If the chosen item or hero record is
		// missing, or nothing matches, the popup is hidden again and the scene goes back to MAIN.
		if (m_MonthData.Reputation > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(652).pString, m_MonthData.Reputation);
		else if (m_MonthData.Money > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(653).pString, m_MonthData.Money);
		else if (m_MonthData.Point > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(654).pString, m_MonthData.Point);
		else if (m_MonthData.AP > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(655).pString, m_MonthData.AP);
		else if (m_MonthData.Exp > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(656).pString, m_MonthData.Exp);
		else if (m_MonthData.Item.Length >= 1)
		{
			_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_MonthData.Item[0]);
			if (itemData != null)
                m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(657).pString, itemData.pName);
			else
			{
				m_NowScene = Scene.MAIN;
				m_TodayAward.SetActive(false);
			}
		}
		else if (m_MonthData.Hero.Length >= 1 &&
			m_MonthData.HeroRank.Length >= 1 &&
			m_MonthData.HeroType.Length >= 1 &&
			m_MonthData.HeroElement.Length >= 1 &&
			m_MonthData.HeroLevel.Length >= 1)
		{
			// Builds a temporary hero from the first hero id and rank, with the level and its
			// matching exp, only to read the rank and name for the label.
			DB_HERO_DATA data = DB_HERO_DATA.CreateHero(m_MonthData.Hero[0], m_MonthData.HeroRank[0]);
			data.level = m_MonthData.HeroLevel[0];
            data.exp = _EXPDATA_.g_HeroExp.GetExp(m_MonthData.HeroLevel[0]);
			if (data.HeroData != null)
                m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(658).pString, data.rank, data.HeroData.pName);
			else
			{
				m_NowScene = Scene.MAIN;
				m_TodayAward.SetActive(false);
			}
		}
		else
		{
			m_NowScene = Scene.MAIN;
			m_TodayAward.SetActive(false);
		}
	}

	void CloseTodayAward()
	{
		m_NowScene = Scene.MAIN;
		m_TodayAward.SetActive(false);
	}

	/// <summary>
	/// Opens the popup in DETAIL for whichever cell was clicked, using that cell's own month entry;
	/// unknown ids are ignored.
	/// </summary>
	void AwardClick(uint AwardID)
	{
		_MONTHDATA_ MonthData = _GAMEDATA_<uint, _MONTHDATA_>.GetData(AwardID);
		if (MonthData == null)
			return;

		m_NowScene = Scene.DETAIL;
		m_TodayAward.SetActive(true);

		// Day number from the id: 215 gives 15, and 115 gives -85, then 15.
		int Day = (int)AwardID;
		Day -= 200;
		if (Day < 0)
			Day += 100;

		m_TodayAwardSet.SetMonthData(MonthData.id, false);
		m_TodayAwardTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(659).pString, Day);

		// Same field order as OpenTodayAward, but with other string entries, and the item name is
		// shown without formatting.
		if (MonthData.Reputation > 0)
			m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(660).pString, MonthData.Reputation);
		else if (MonthData.Money > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(661).pString, MonthData.Money);
		else if (MonthData.Point > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(662).pString, MonthData.Point);
		else if (MonthData.AP > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(663).pString, MonthData.AP);
		else if (MonthData.Exp > 0)
            m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(664).pString, MonthData.Exp);
		else if (MonthData.Item.Length >= 1)
		{
			_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(MonthData.Item[0]);
			if (itemData != null)
				m_TodayAwardLabel.text = itemData.pName;
			else
			{
				m_NowScene = Scene.MAIN;
				m_TodayAward.SetActive(false);
			}
		}
		else if (MonthData.Hero.Length >= 1 &&
			MonthData.HeroRank.Length >= 1 &&
			MonthData.HeroType.Length >= 1 &&
			MonthData.HeroElement.Length >= 1 &&
			MonthData.HeroLevel.Length >= 1)
		{
			DB_HERO_DATA data = DB_HERO_DATA.CreateHero(MonthData.Hero[0], MonthData.HeroRank[0]);
			data.level = MonthData.HeroLevel[0];
            data.exp = _EXPDATA_.g_HeroExp.GetExp(MonthData.HeroLevel[0]);
			if (data.HeroData != null)
                m_TodayAwardLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(665).pString, data.rank, data.HeroData.pName);
		}
		else
		{
			m_NowScene = Scene.MAIN;
			m_TodayAward.SetActive(false);
		}
	}

    void OnTimeout()
    {
        // Releases the global lock.
        MainScreenControll.g_Lock = false;
    }

    IEnumerator OpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(+750, 0, 0);

        float fStartTime = Time.time;
        // Lerps from 750 units off to the rest position, so at half of m_MoveSpeed each is 375
        // units out. The positions are snapped afterwards because the last frame's factor is below
        // 1.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_MonthTitle.transform.position = Vector3.Lerp(m_MonthTitleStartPos + TitleMoveDis, m_MonthTitleStartPos, fFactor);
            m_MonthMenu.transform.position = Vector3.Lerp(m_MonthMenuStartPos + MenuMoveDis, m_MonthMenuStartPos, fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MonthTitle.transform.position = m_MonthTitleStartPos;
        m_MonthMenu.transform.position = m_MonthMenuStartPos;

        // StempEffect runs only when Load found the current cell and animation is on, and it
        // releases the lock itself; otherwise the lock is released here.
        if (m_NowStemp != null && m_AwardSet != null && m_MonthData != null && m_bAni == true)
        {
            StartCoroutine(StempEffect());
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

    IEnumerator LeaveEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(+750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_MonthTitle.transform.position = Vector3.Lerp(m_MonthTitleStartPos, m_MonthTitleStartPos + TitleMoveDis, fFactor);
            m_MonthMenu.transform.position = Vector3.Lerp(m_MonthMenuStartPos, m_MonthMenuStartPos + MenuMoveDis, fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MonthTitle.transform.position = m_MonthTitleStartPos + TitleMoveDis;
        m_MonthMenu.transform.position = m_MonthMenuStartPos + MenuMoveDis;

        // Puts the title and menu back before the object is destroyed, and clears the main
        // screen's reference so it no longer points at this object.
        Resume();		
		MainScreenControll.g_Lock = false;
        m_MainScreenControl.m_MonthLoginControl = null;
		Destroy(this.gameObject);
    }

    IEnumerator StempEffect()
    {
        // Waits until no Switching instance exists before showing the stamp.
        while (Switching.g_Instance != null)
        {
            yield return null;
        }
        m_NowStemp.SetActive(true);
        float StartTime = Time.time;

        // Scales the stamp from 2.5 down to 1 over 0.5 s; at 0.25 s it is 1.75.
        while (Time.time - StartTime < 0.5f)
        {
            float Factor = (Time.time - StartTime) / 0.5F;
            m_NowStemp.transform.localScale = Vector3.Lerp(new Vector3(2.5f, 2.5f, 1), new Vector3(1, 1, 1), Factor);
            yield return null;
        }

        m_NowStemp.transform.localScale = new Vector3(1, 1, 1);

        // Greys the stamped cell, opens today's award popup in TIP and then releases the lock.
        m_AwardSet.SetGray();
		OpenTodayAward();
        MainScreenControll.g_Lock = false;
    }
}
