/*
 * Shows one team of four hero slots with summed stats and turns taps, long presses, drags and
 * releases on the slots into delegate calls. SetData looks up each slot's hero in the player data
 * and totals HP, resume, cost and attack split by type, and it shows the skill of the slot 0 hero.
 * A press coroutine waits m_PressWait real seconds, then sets m_IsDetail and calls m_PressFunc.
 * Taps, release and drag cancel a pending press while m_IsDetail is false. Once m_IsDetail is set,
 * these handlers stop acting, and nothing in this class clears it.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TeamSet : MonoBehaviour {

	public UILabel m_TeamNumber;
	public UILabel m_TotalCost;
	public UILabel m_HP;
	public UILabel m_Resume;
	public UILabel m_ATK01;
	public UILabel m_ATK02;
	public UILabel m_ATK03;
	public UILabel m_SkillName;
	public UILabel m_SkillExplain;
	
	public UILabel m_HPTitle;
	public UILabel m_ResumeTitle;
	public UILabel m_ATKTitle01;
	public UILabel m_ATKTitle02;
	public UILabel m_ATKTitle03;
	
	public delegate void ReleaseEvent();
	public delegate void Press(DB_HERO_DATA Hero,TeamSet NowTeam);
	public delegate void Drag(Vector2 Delta);
	public delegate void Select(int Team,int Pos);
	
	
	
	/// <summary>
	/// Hold time in seconds; it is measured with realtimeSinceStartup, so Time.timeScale does not
	/// affect it.
	/// </summary>
	public float m_PressWait = 0.5f;
	
	/// <summary>
	/// Index i holds team position i + 1.
	/// </summary>
	public HeroSet[] m_Heros = new HeroSet[4];
	public HeroSet[] m_HerosBG = new HeroSet[4];
	public UILabel[] m_HeroCosts = new UILabel[4];
	
	public int m_Team;
	/// <summary>
	/// Recomputed from zero on every SetData.
	/// </summary>
	public uint m_NowCost;
	
	public ReleaseEvent m_ReleaseEventFunc;
	public Press m_PressFunc;
	public Drag m_DragFunc;
	public Select m_SelectFunc;
	
	/// <summary>
	/// m_DetailLock is set when a press wait starts, so overlapping presses don't start a second
	/// wait. m_IsDetail is set when a wait completes.
	/// </summary>
	public bool m_IsDetail;
	public bool m_DetailLock;
	
	
	public void Reset()
	{
		SetData(m_Team);
	}
	public  void SetData(int Team)
	{
		m_Team = Team;
		// The team number is shown 1-based with 6 as the second value; team 0 gives 1 and 6.
		m_TeamNumber.text 
		= string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.Team).pString,Team+1,6);
		
		long nHP = 0;
		long nResume = 0;
		long nATK01 = 0;
		long nATK02 = 0;
		long nATK03 = 0;
		
		m_NowCost = 0;
		
		DB_HERO_DATA Data;
		for(int i = 0;i < 4;++i)
		{
			// A slot whose hero id is missing from m_Heros is hidden and shows a cost of 0.
			if(GData.PlayerParams.m_Heros.TryGetValue
			(GData.PlayerParams.m_Team[M2C_Team.IndexOf(Team,i+1)],out Data))
			{
				m_Heros[i].gameObject.SetActive(true);
				m_Heros[i].SetData(Data);
				// A hero without HeroData is shown, but it adds nothing to the totals and shows a
				// cost of 0.
				if(Data.HeroData != null)
				{
					m_HeroCosts[i].gameObject.SetActive(true);
					m_HeroCosts[i].text
						= _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.CostText).pString+":"+Data.Cost.ToString();
					nHP += Data.Attr.nMaxHP;
					nResume += Data.Attr.nResume;
					m_NowCost += Data.Cost;
					// EX_HEAVY and any unlisted type add to the third attack total.
					switch(Data.type)
					{
					case (int)DataUesType.EX_LIGHT:
						nATK01 += Data.Attr.nATK;
						break;
					case (int)DataUesType.EX_MIDDLE:
						nATK02 += Data.Attr.nATK;
						break;
					case (int)DataUesType.EX_HEAVY:
					default:
						nATK03 += Data.Attr.nATK;
						break;
					}
				}
				else
				{
					m_HeroCosts[i].text
						 = _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.CostText).pString+":0";
				}
				
			}
			else
			{
				m_HeroCosts[i].text 
						= _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.CostText).pString+":0";
				m_Heros[i].gameObject.SetActive(false);
			}
			
		}
		
		m_TotalCost.text = 
			string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.TeamCost).pString,
							m_NowCost,GData.PlayerParams.CostLimit());
		
		m_HPTitle.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.TeamHP).pString+":";
		m_ResumeTitle.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.TeamResume).pString+":";
		m_ATKTitle01.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.TeamATK).pString+":";
		m_ATKTitle02.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.TeamATK).pString+":";
		m_ATKTitle03.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.TeamATK).pString+":";
		
		m_HP.text = nHP.ToString();
		m_Resume.text = nResume.ToString();
		m_ATK01.text = nATK01.ToString();
		m_ATK02.text = nATK02.ToString();
		m_ATK03.text = nATK03.ToString();
		
		// Only the slot 0 hero supplies the skill text, and only when that slot is shown and has
		// PeculiarityData.
		if(m_Heros[0].gameObject.activeSelf
			&&m_Heros[0].m_HeroData.PeculiarityData != null)
		{
			m_SkillName.gameObject.SetActive(true);
			m_SkillExplain.gameObject.SetActive(true);
			m_SkillName.text = 
				string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.Skill).pString,
							m_Heros[0].m_HeroData.PeculiarityData.pName);
			
			m_SkillExplain.text = m_Heros[0].m_HeroData.PeculiarityData.pCommon;
		}
		else
		{
			m_SkillName.gameObject.SetActive(false);
			m_SkillExplain.gameObject.SetActive(false);
		}
		
		// Background slots forward their drags to OnDrag here; the handler is reassigned on every
		// SetData.
		foreach(HeroSet hero in m_HerosBG)
		{
			hero.m_DragFunc = OnDrag;
		}
	}
	private void Hero1Click()
	{
		// Reports the 1-based position. StopAllCoroutines cancels the pending long press, so a tap
		// never also opens the detail view.
		if(m_SelectFunc != null && !m_IsDetail)
		{
			StopAllCoroutines();
			m_SelectFunc(m_Team,1);
			m_IsDetail = false;
			m_DetailLock = false;
		}
	}
	private void Hero2Click()
	{
		if(m_SelectFunc != null && !m_IsDetail)
		{
			StopAllCoroutines();
			m_SelectFunc(m_Team,2);
			m_IsDetail = false;
			m_DetailLock = false;
		}
	}
	
	private void Hero3Click()
	{
		if(m_SelectFunc != null && !m_IsDetail)
		{
			StopAllCoroutines();
			m_SelectFunc(m_Team,3);
			m_IsDetail = false;
			m_DetailLock = false;
		}
	}
	
	private void Hero4Click()
	{
		if(m_SelectFunc != null && !m_IsDetail)
		{
			StopAllCoroutines();
			m_SelectFunc(m_Team,4);
			m_IsDetail = false;
			m_DetailLock = false;
		}
	}
	
	private IEnumerator Hero1Press()
	{
		// The conditions are checked once at the start. After the wait, the background slot's
		// event box is disabled before the detail callback receives this slot's hero data. With
		// m_PressWait at 0.5, that happens half a second after the press.
		if(m_PressFunc != null && !m_DetailLock && m_Heros[0].gameObject.activeSelf)
		{
			m_DetailLock = true;
			float StartTime = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup-StartTime < m_PressWait)
			{
				yield return null;
			}
			m_IsDetail = true;
			m_HerosBG[0].m_EventBox.enabled = false;
			m_PressFunc(m_Heros[0].m_HeroData,this);
		}
		
	}
	private IEnumerator Hero2Press()
	{
		if(m_PressFunc != null && !m_DetailLock && m_Heros[1].gameObject.activeSelf)
		{
			m_DetailLock = true;
			float StartTime = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup-StartTime < m_PressWait)
			{
				yield return null;
			}
			m_IsDetail = true;
			m_HerosBG[1].m_EventBox.enabled = false;
			m_PressFunc(m_Heros[1].m_HeroData,this);
		}
	}
	
	private IEnumerator Hero3Press()
	{
		if(m_PressFunc != null && !m_DetailLock && m_Heros[2].gameObject.activeSelf)
		{
			m_DetailLock = true;
			float StartTime = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup-StartTime < m_PressWait)
			{
				yield return null;
			}
			m_IsDetail = true;
			m_HerosBG[2].m_EventBox.enabled = false;
			m_PressFunc(m_Heros[2].m_HeroData,this);
		}
	}
	
	private IEnumerator Hero4Press()
	{
		if(m_PressFunc != null && !m_DetailLock && m_Heros[3].gameObject.activeSelf)
		{
			m_DetailLock = true;
			float StartTime = Time.realtimeSinceStartup;
			while(Time.realtimeSinceStartup-StartTime < m_PressWait)
			{
				yield return null;
			}
			m_IsDetail = true;
			m_HerosBG[3].m_EventBox.enabled = false;
			m_PressFunc(m_Heros[3].m_HeroData,this);
		}
	}
	
	void OnRelease()
	{
		// A release before the detail view opens cancels a pending press and unlocks a new one.
		if(m_ReleaseEventFunc != null && !m_IsDetail)
		{
			m_ReleaseEventFunc();
			StopAllCoroutines();
			m_IsDetail = false;
			m_DetailLock = false;
		}
	}
	
	
	void OnDrag(Vector2 Delta)
	{
		// Forwarding the drag and cancelling the press are separate checks, so a drag still
		// cancels the press when no drag handler is set.
		if(m_DragFunc != null && !m_IsDetail)
		{
			m_DragFunc(Delta);
		}
		if(m_PressFunc != null && !m_IsDetail)
		{
			StopAllCoroutines();
			m_IsDetail = false;
			m_DetailLock = false;
		}
	}
	
	
}
