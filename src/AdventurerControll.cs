/*
 * Drives one hero or enemy figure on the battle screen: its NGUI sprites, HP bar, cast particle,
 * target marker and clicks. A hero click shows the skill's comment while on cooldown, casts at
 * once, or asks first. A cast loads an order into the battle AI, saves it and plays the skill
 * cut-in. An enemy click makes it the AI's main target, or clears it, and fades the target markers
 * to match. m_BattleWnd is found in Start and used by every handler and coroutine, and the static
 * Casting flag is true while either cut-in runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TELRELIN;
using GameData = TELRELIN.GameData;

public class AdventurerControll : MonoBehaviour {
	/// <summary>
	/// Sprite-name prefix for this figure: Idle plays prefix + "fight" frames and both cut-ins show
	/// the prefix + "head" sprite.
	/// </summary>
	public string m_pPrefix = string.Empty;
	
	/// <summary>
	/// Frame rate Idle gives the animation.
	/// </summary>
	public const int DEFAULT_FPS = 9;
	
	public UISprite m_Adventurer;
	public UISpriteAnimation m_Animation;
	public UISprite m_Type;
	public UISprite m_HP;
	public UISprite m_Element;
	public UISprite m_Shadow;
	public UISprite m_Cast;
	public PuzzleSet m_Puzzle;
	public bool m_bBoss = false;
	public Vector3 ScaleBase = Vector3.one;
	private float m_fScale;
	public UILabel m_Cooldown;
	public UILabel m_Atk;
	public UISprite m_Target;
	public CDFlicker m_CDSprite;
	public CDFlicker m_CDLabel;
	
	/// <summary>
	/// Keys of m_Buffs; because a SortedList orders by key, its lists are visited from Atk up to
	/// ResistUp.
	/// </summary>
	public enum BuffState {
		Atk = 1,
		Def = 2,
		Seal = 3,
		Reduce = 4,
		ResistUp = 5,
	}
	
	/// <summary>
	/// Active effects grouped by buff kind; DeadBuffEffectCancel interrupts every effect in every
	/// list and then empties the whole map.
	/// </summary>
	public SortedList<BuffState, List<EffectBase>> m_Buffs = new SortedList<BuffState,List<EffectBase>>();
	
	protected BattleWnd m_BattleWnd;
	
	/// <summary>
	/// 1, 2 and 3 each pick a cast particle in EnableCast, and 0 keeps the element icon hidden in
	/// Start; it is also passed on to the comment and confirm windows.
	/// </summary>
	public byte m_cType = 0;
	public byte m_cElement = 0;
	/// <summary>
	/// Any nonzero value makes ClickHero show the skill comment instead of casting.
	/// </summary>
	public int m_nCooldown = 0;
	public GameData._MAGICDATA_ m_MagicData = null;
	public GameData._HERODATA_ m_HeroData = null;
	/// <summary>
	/// Key into the magic table whose pComment is shown as the puzzle description in the hero
	/// windows.
	/// </summary>
	public uint m_PuzzleID;
	public UILabel m_SkillName;
	public UISprite m_SkillNameBg;

	/// <summary>
	/// The single cast particle instance; EnableCast creates it only when the field is null, and
	/// DisableCast destroys it.
	/// </summary>
	private GameObject m_CastPar;
	
	// Use this for initialization
	void Start () {
		// Every later handler goes through this parent window, so it must be found before any
		// click or coroutine runs.
		m_BattleWnd = NGUITools.FindInParents<BattleWnd>(this.gameObject);

		// The element icon shows only when the "SystemElement" setting (default 1) is nonzero and
		// the figure has a type above 0.
		m_Element.gameObject.SetActive(PlayerPrefs.GetInt("SystemElement", 1) != 0 && m_cType > 0);
		m_Type.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Each time the figure is enabled the marker starts hidden and fully transparent, so
	/// FocusTarget fades in from zero.
	/// </summary>
	void OnEnable() {
		if(m_Target != null) {
			m_Target.alpha = 0f;
			m_Target.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Because this is an iterator, its body runs only when it is started as a coroutine; calling
	/// it directly creates nothing.
	/// </summary>
	public IEnumerator EnableCast() {
		if(m_CastPar == null) {
			if(m_cType == 1) {
				m_CastPar = (GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000xr"));
			}
			else if(m_cType == 2) {
				m_CastPar = (GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000xb"));
			}
			else if(m_cType == 3) {
				m_CastPar = (GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000xy"));
			}
			
			// A type other than 1, 2 or 3 leaves the field null, so nothing is attached.
			if(m_CastPar != null) {
				m_CastPar.transform.parent    = this.transform;
				m_CastPar.transform.localPosition = new Vector3(0f, 0f, 0f);
				
				// The particle takes this figure's layer, so the camera that draws the figure also
				// draws it.
				NGUITools.SetLayer(m_CastPar, gameObject.layer);
			}
		}
		yield break;
	}

	public IEnumerator DisableCast() {
		if(m_CastPar != null) {
			GameObject.Destroy(m_CastPar);
		}
		yield break;
	}
	
	/// <summary>
	/// Routes a hero click: no skill data ends it, a cooldown opens the comment window, and
	/// otherwise the cast happens now or after confirmation.
	/// </summary>
	void ClickHero() {
		GameData._MAGICDATA_ tPDESC = GameData._GAMEDATA_<uint, GameData._MAGICDATA_>.GetData(m_PuzzleID);
		if(m_MagicData == null) {
			return;
		}
		// Still cooling down: show the name, cooldown and puzzle pieces rather than casting.
		if(m_nCooldown != 0) {
			m_BattleWnd.OpenHeroComment(name, m_cType, m_MagicData.pName, m_nCooldown, m_Puzzle.m_Puzzles.ToArray(),
				tPDESC != null ? tPDESC.pComment: string.Empty);
		}
		else if(PlayerPrefs.GetInt("SystemCast", 1) == 0) {
			// With "SystemCast" at 0 the confirmation is skipped, and SkillCutin also skips its
			// animation.
			OnCast();
		}
		else {
			// OnCast is the yes callback, so the cast happens only if the player confirms.
			CommonAskWnd wnd = CommonAskWnd.CreatePuzzleYesNo(
				"[FF0000]"+m_MagicData.pName+"[-]",
				m_MagicData.pComment + "\n" + GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(241).pString,
				m_cType, m_Puzzle.m_Puzzles.ToArray(), tPDESC != null ? tPDESC.pComment: string.Empty,
				OnCast, null);
			wnd.gameObject.transform.localPosition += new Vector3(0f, 200f, 0f);
		}
	}
	
	/// <summary>
	/// Encodes an enemy target as the bitwise complement of its overall slot, with enemies counted
	/// after the heroes; with 4 heroes, enemy 1 gives ~5 = -6.
	/// </summary>
	short OrderTarget(int i) {
		return (short)(~(m_BattleWnd.m_CreateBattle.heros.Length + i));
	}
	/// <summary>
	/// Toggles this enemy as the AI's main target and fades the markers; a figure not in the enemy
	/// list does nothing.
	/// </summary>
	void ClickEnemy() {
		int i = 0;
		for(; i < m_BattleWnd.m_Enemys.Length; i++	) {
			if(m_BattleWnd.m_Enemys[i] == this) {
				break;
			}
		}
		if(i >= m_BattleWnd.m_Enemys.Length) {
			return;
		}
		// Clicking the current main target again loads the order for enemy 0 and fades this marker
		// out.
		if(m_BattleWnd.m_BattleAI.MainTarget != m_BattleWnd.m_CreateBattle.heros.Length + i) {
			m_BattleWnd.m_BattleAI.LoadOrder(OrderTarget(i));
			StartCoroutine(FocusTarget(m_BattleWnd.m_CreateBattle.heros.Length + i));
		}
		else {
			m_BattleWnd.m_BattleAI.LoadOrder(OrderTarget(0));
			StartCoroutine(UnfocusTarget(m_BattleWnd.m_CreateBattle.heros.Length + i));
		}
		
		// Every other enemy whose marker is still showing fades it out.
		for(int j = 0; j < m_BattleWnd.m_Enemys.Length; j++	) {
			if(m_BattleWnd.m_Enemys[j] != this && m_BattleWnd.m_Enemys[j].m_Target.gameObject.activeInHierarchy) {
				m_BattleWnd.m_Enemys[j].StartCoroutine(m_BattleWnd.m_Enemys[j].UnfocusTarget(m_BattleWnd.m_CreateBattle.heros.Length + j));
			}
		}
	}
	
	/// <summary>
	/// Start time is moved back by the current alpha, so a half-visible marker (0.5) finishes in
	/// the last 0.15 of the 0.3 seconds; the fade stops early if the main target changes.
	/// </summary>
	IEnumerator FocusTarget(int target) {
		m_Target.gameObject.SetActive(true);
		float time = Time.time - 0.3f * m_Target.alpha;
		
		while(Time.time - time < 0.3f && m_BattleWnd.m_BattleAI.MainTarget == target)	{
			m_Target.alpha = (Time.time - time) / 0.3f;
			yield return null;
		}
	}
	
	/// <summary>
	/// Mirror of FocusTarget that fades from the current alpha toward zero; the marker is hidden
	/// only if this slot is still not the main target when the loop ends.
	/// </summary>
	IEnumerator UnfocusTarget(int target) {
		float time = Time.time - 0.3f * (1f - m_Target.alpha);
		
		while(Time.time - time < 0.3f && m_BattleWnd.m_BattleAI.MainTarget != target)	{
			m_Target.alpha = 1f - (Time.time - time) / 0.3f;
			yield return null;
		}
		
		if(m_BattleWnd.m_BattleAI.MainTarget != target) {
			m_Target.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Encodes a cast by hero index as its complement; hero 2 gives ~2 = -3.
	/// </summary>
	short OrderCast(int i) {
		return (short)~ i;
	}
	/// <summary>
	/// Returns true on every path, including when this figure is not in the adventurer list or the
	/// AI refuses the order.
	/// </summary>
	bool OnCast() {
		int i = 0;
		for(; i < m_BattleWnd.m_Adventurers.Length; i++	) {
			if(m_BattleWnd.m_Adventurers[i] == this) {
				break;
			}
		}
		if(i >= m_BattleWnd.m_Adventurers.Length) {
			return true;
		}
		
		if(!m_BattleWnd.m_BattleAI.LoadOrder(OrderCast(i))) {
			return true;
		}

		// The order is saved only after the AI accepts it; the cut-in and particle removal then
		// run as coroutines on the battle window.
		m_BattleWnd.SaveOrder();
		m_BattleWnd.StartCoroutine(SkillCutin());
		m_BattleWnd.StartCoroutine(DisableCast());
		return true;
	}
	
	/// <summary>
	/// Reads the label's left edge while it is bottom-left pivoted, then right-aligns it at x = 80
	/// and widens the background to reach from that edge plus a 20 margin; a left edge of -100
	/// gives a width of 200. Both show for 1.5 seconds.
	/// </summary>
	public IEnumerator ShowSkillName(string SkillName) {
		m_SkillName.text = SkillName;
		// 技能名稱：貼左貼下的
		m_SkillName.pivot = UIWidget.Pivot.BottomLeft;
		float fLeftLimit = m_SkillName.transform.localPosition.x;
		// 技能名稱：貼右貼下的
		m_SkillName.pivot = UIWidget.Pivot.BottomRight;
		m_SkillName.transform.localPosition = new Vector3(80, 182, -100);
		m_SkillNameBg.transform.localScale = new Vector3(80 - fLeftLimit + 20, m_SkillNameBg.transform.localScale.y, m_SkillNameBg.transform.localScale.z);

		m_SkillNameBg.gameObject.SetActive(true);
		m_SkillName.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		m_SkillNameBg.gameObject.SetActive(false);
		m_SkillName.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The rate is written straight into the bar's fill amount; a figure with no bar ignores it.
	/// </summary>
	public void SetHP(float rate) {
		if(m_HP != null) {
			m_HP.fillAmount = rate;
		}
	}
	
	/// <summary>
	/// Reads the bar's fill back, or 0 when there is no bar.
	/// </summary>
	public float GetHP() {
		if(m_HP == null) {
			return 0f;
		}
		return m_HP.fillAmount;
	}
	
	/// <summary>
	/// Loops the prefix + "fight" frames at the default rate.
	/// </summary>
	public void Idle() {
		m_Animation.namePrefix = m_pPrefix + "fight";
		m_Animation.loop = true;
		m_Animation.framesPerSecond = DEFAULT_FPS;
		m_Animation.enabled = true;
	}

	/// <summary>
	/// Static, so it is shared by every figure and reports whether any cut-in is running.
	/// </summary>
	private static bool m_Casting = false;
	public static bool Casting {
		get { return m_Casting; }
	}
	
	/// <summary>
	/// Pauses the battle view for a skill: it turns off both cameras, grays the runes, plays a
	/// voice and, if "SystemCast" allows, the sliding cut-in. It then clears Casting, starts the
	/// window's OnStart, and recolors the runes only once the rune camera is enabled again.
	/// </summary>
	protected IEnumerator SkillCutin() {
		m_Casting = true;
		
		GData.m_CameraBattle.enabled = false;
		m_BattleWnd.m_RuneCamera.enabled = false;

		for(int i = 0; i < SkillOrderSet.g_Runes.Length; ++i) {
			SkillOrderSet.g_Runes[i].m_Icon.color = Color.gray;
		}

		{
			string VoicePath = string.Empty;
			// With several voices one is picked at random, and the index check keeps it inside the
			// array; with one voice it is used; with none the path stays empty and nothing plays.
			if(m_HeroData.SkillVoice.Length > 1) {
				int index = Utility.GetRandomInt(m_HeroData.SkillVoice.Length);
				if(index < m_HeroData.SkillVoice.Length) {
					VoicePath = m_HeroData.SkillVoice[index];
				}
			}
			
			else if(m_HeroData.SkillVoice.Length > 0) {
				VoicePath = m_HeroData.SkillVoice[0];
			}
			
			if(VoicePath != string.Empty) {
				var clip = GData.dataLoadManager.LoadAsAudioClip(VoicePath);
				if(clip != null) {
					NGUITools.PlaySound(clip);
				}
			}
		}

		{
			// Turning the setting off skips only the animation; the voice still plays and the
			// battle still restarts below.
			if(PlayerPrefs.GetInt("SystemCast", 1) != 0) {
				m_BattleWnd.m_SkillCutin.SetActive(true);
				m_BattleWnd.m_SkillCutin.transform.localPosition = new Vector3(0f, 290f, 0f);
				
				// 隱藏以下物件
				m_BattleWnd.m_SkillCutinBG.gameObject.SetActive(false);
				m_BattleWnd.m_SkillName2.gameObject.SetActive(false);
				m_BattleWnd.m_SkillHead2.gameObject.SetActive(false);
				m_BattleWnd.m_SkillHeadShadow.gameObject.SetActive(false);
				
				// Alpha重設為1
				m_BattleWnd.m_SkillCutinBG.alpha = 1f;
				m_BattleWnd.m_SkillHeadShadow.alpha = 1f;
				m_BattleWnd.m_SkillHead2.alpha = 1f;
				m_BattleWnd.m_SkillName2.alpha = 1f;
				
				// 設定技能頭圖
				m_BattleWnd.m_SkillHead2.atlas = m_Animation.GetComponent<UISprite>().atlas;
				m_BattleWnd.m_SkillHead2.spriteName = m_pPrefix + "head";
				m_BattleWnd.m_SkillHeadShadow.atlas = m_Animation.GetComponent<UISprite>().atlas;
				m_BattleWnd.m_SkillHeadShadow.spriteName = m_pPrefix + "head";

				// The head uses the sprite's own height unless the hero data gives a nonzero Cutin
				// height.
				float height = m_BattleWnd.m_SkillHead2.GetSize().y;
				
				if((object)m_HeroData != null && m_HeroData.Cutin != 0f) {
					height = m_HeroData.Cutin;
				}
				
				// Head and shadow get the same inner rect and scale, using the head's width and
				// the chosen height.
				m_BattleWnd.m_SkillHead2.CustomInner = new Rect(0, 0, m_BattleWnd.m_SkillHead2.GetSize().x, height);				
				m_BattleWnd.m_SkillHead2.gameObject.transform.localScale = new Vector3(m_BattleWnd.m_SkillHead2.GetSize().x, height, 1);
				m_BattleWnd.m_SkillHeadShadow.CustomInner = new Rect(0, 0, m_BattleWnd.m_SkillHead2.GetSize().x, height);				
				m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localScale = new Vector3(m_BattleWnd.m_SkillHead2.GetSize().x, height, 1);
				
				// 設定技能名稱
				if((object)m_MagicData != null) {
					m_BattleWnd.m_SkillName2.text = m_MagicData.pName;
				}

				// 設定技能頭圖位置
				Vector3 locationStart = new Vector3(-990.0f, -485.0f, m_BattleWnd.m_SkillCutinBG.gameObject.transform.localPosition.z);
				Vector3 locationEnd = new Vector3(-360.0f, -370.0f, m_BattleWnd.m_SkillCutinBG.gameObject.transform.localPosition.z);
				m_BattleWnd.m_SkillCutinBG.transform.localPosition = locationStart;
				m_BattleWnd.m_SkillCutinBG.gameObject.SetActive(true);

				// Each slide eases out with sin(t / duration * pi / 2); a quarter second into this
				// 0.5 second move the rate is sin(pi / 4), about 0.71 of the way.
				float time = Time.time;

				//技能條 冽升
				while(Time.time - time < 0.5f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.5f * Mathf.PI / 2f);
					m_BattleWnd.m_SkillCutinBG.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					yield return null;
				}
				// The loop can stop short of rate 1, so the end position is set exactly.
				m_BattleWnd.m_SkillCutinBG.transform.localPosition = locationEnd;



				// 設定技能頭圖陰影位置
				locationStart = new Vector3(-600.0f, -310.0f, m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition.z);
				locationEnd = new Vector3(-230.0f, -310.0f, m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition.z);
				// The shadow slides in first, and the head follows over the same 0.3 seconds, 10
				// units above and left of it.
				m_BattleWnd.m_SkillHeadShadow.gameObject.SetActive(true);

				time = Time.time;

				//頭陰影 X軸右移
				while(Time.time - time < 0.3f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.3f * Mathf.PI / 2f);					
					m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					yield return null;
				}
				m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition = locationEnd;
				
				// 設定技能頭圖位置
				locationStart = new Vector3(-590.0f, -300.0f, m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition.z);
				locationEnd = new Vector3(-240.0f, -300.0f, m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition.z);
				m_BattleWnd.m_SkillHead2.gameObject.SetActive(true);

				time = Time.time;

				// X軸右移
				while(Time.time - time < 0.3f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.3f * Mathf.PI / 2f);					
					m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					yield return null;
				}
				m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition = locationEnd;
				
				// 設定技能名稱Active True
				m_BattleWnd.m_SkillName2.gameObject.SetActive(true);

				// After a short hold the whole cut-in moves up and right while all four widgets
				// fade together.
				yield return new WaitForSeconds(0.2f);

				locationStart = new Vector3(0.0f, 290.0f, m_BattleWnd.m_SkillCutin.gameObject.transform.localPosition.z);
				locationEnd = new Vector3(720.0f, 440.0f, m_BattleWnd.m_SkillCutin.gameObject.transform.localPosition.z);

				time = Time.time;

				// 技能條游出去
				while(Time.time - time < 0.3f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.3f * Mathf.PI / 2f);
					m_BattleWnd.m_SkillCutin.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					m_BattleWnd.m_SkillCutinBG.alpha = 1.0f - fRate;
					m_BattleWnd.m_SkillHeadShadow.alpha = 1.0f - fRate;
					m_BattleWnd.m_SkillHead2.alpha = 1.0f - fRate;
					m_BattleWnd.m_SkillName2.alpha = 1.0f - fRate;
					yield return null;
				}
				// The cut-in stays up, faded, for another second before it is hidden.
				yield return new WaitForSeconds(1.0f);
				m_BattleWnd.m_SkillCutin.SetActive(false);
			}
		}

		m_Casting = false;
		
		// The battle restarts through the window's coroutine; runes stay gray until the rune
		// camera is turned back on.
		m_BattleWnd.StartCoroutine(m_BattleWnd.OnStart());

		while(!m_BattleWnd.m_RuneCamera.enabled) {
			yield return null;
		}

		for(int i = 0; i < SkillOrderSet.g_Runes.Length; ++i) {
			SkillOrderSet.g_Runes[i].m_Icon.color = Color.white;
		}
	}

	/// <summary>
	/// Runs the same cut-in for a puzzle skill, using the puzzle voices, the "SystemPuzzle" setting
	/// and the name from the given data. It ends by clearing Casting and does not restart the
	/// battle or recolor the runes.
	/// </summary>
	public IEnumerator PuzzleCutin(GameData._MAGICDATA_ magicdata) {
		m_Casting = true;
		
		GData.m_CameraBattle.enabled = false;
		m_BattleWnd.m_RuneCamera.enabled = false;

		for(int i = 0; i < SkillOrderSet.g_Runes.Length; ++i) {
			SkillOrderSet.g_Runes[i].m_Icon.color = Color.gray;
		}

		{
			string VoicePath = string.Empty;
			if(m_HeroData.PuzzleSkillVoice.Length > 1) {
				int index = Utility.GetRandomInt(m_HeroData.PuzzleSkillVoice.Length);
				if(index < m_HeroData.PuzzleSkillVoice.Length) {
					VoicePath = m_HeroData.PuzzleSkillVoice[index];
				}
			}
			else if(m_HeroData.PuzzleSkillVoice.Length > 0) {
				VoicePath = m_HeroData.PuzzleSkillVoice[0];
			}
			
			if(VoicePath != string.Empty) {
				var clip = GData.dataLoadManager.LoadAsAudioClip(VoicePath);
				if(clip != null) {
					NGUITools.PlaySound(clip);
				}
			}
		}

		{
			if(PlayerPrefs.GetInt("SystemPuzzle", 1) != 0) {
				m_BattleWnd.m_SkillCutin.SetActive(true);
				m_BattleWnd.m_SkillCutin.transform.localPosition = new Vector3(0f, 290f, 0f);
				
				// 隱藏以下物件
				m_BattleWnd.m_SkillCutinBG.gameObject.SetActive(false);
				m_BattleWnd.m_SkillName2.gameObject.SetActive(false);
				m_BattleWnd.m_SkillHead2.gameObject.SetActive(false);
				m_BattleWnd.m_SkillHeadShadow.gameObject.SetActive(false);
				
				// Alpha重設為1
				m_BattleWnd.m_SkillCutinBG.alpha = 1f;
				m_BattleWnd.m_SkillHeadShadow.alpha = 1f;
				m_BattleWnd.m_SkillHead2.alpha = 1f;
				m_BattleWnd.m_SkillName2.alpha = 1f;
				
				// 設定技能頭圖
				m_BattleWnd.m_SkillHead2.atlas = m_Animation.GetComponent<UISprite>().atlas;
				m_BattleWnd.m_SkillHead2.spriteName = m_pPrefix + "head";
				m_BattleWnd.m_SkillHeadShadow.atlas = m_Animation.GetComponent<UISprite>().atlas;
				m_BattleWnd.m_SkillHeadShadow.spriteName = m_pPrefix + "head";
				
				float height = m_BattleWnd.m_SkillHead2.GetSize().y;
				if((object)m_HeroData != null && m_HeroData.Cutin != 0f) {
					height = m_HeroData.Cutin;
				}
				
				m_BattleWnd.m_SkillHead2.CustomInner = new Rect(0, 0, m_BattleWnd.m_SkillHead2.GetSize().x, height);				
				m_BattleWnd.m_SkillHead2.gameObject.transform.localScale = new Vector3(m_BattleWnd.m_SkillHead2.GetSize().x, height, 1);
				m_BattleWnd.m_SkillHeadShadow.CustomInner = new Rect(0, 0, m_BattleWnd.m_SkillHead2.GetSize().x, height);				
				m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localScale = new Vector3(m_BattleWnd.m_SkillHead2.GetSize().x, height, 1);
				
				// 設定技能名稱
				if((object)m_MagicData != null) {
					// The name comes from the parameter, though the check above tests the figure's
					// own magic data.
					m_BattleWnd.m_SkillName2.text = magicdata.pName;
				}

				// 設定技能頭圖位置
				Vector3 locationStart = new Vector3(-990.0f, -485.0f, m_BattleWnd.m_SkillCutinBG.gameObject.transform.localPosition.z);
				Vector3 locationEnd = new Vector3(-360.0f, -370.0f, m_BattleWnd.m_SkillCutinBG.gameObject.transform.localPosition.z);
				m_BattleWnd.m_SkillCutinBG.transform.localPosition = locationStart;
				m_BattleWnd.m_SkillCutinBG.gameObject.SetActive(true);

				float time = Time.time;

				//技能條 冽升
				while(Time.time - time < 0.5f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.5f * Mathf.PI / 2f);
					m_BattleWnd.m_SkillCutinBG.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					yield return null;
				}
				m_BattleWnd.m_SkillCutinBG.transform.localPosition = locationEnd;



				// 設定技能頭圖陰影位置
				locationStart = new Vector3(-600.0f, -310.0f, m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition.z);
				locationEnd = new Vector3(-230.0f, -310.0f, m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition.z);
				m_BattleWnd.m_SkillHeadShadow.gameObject.SetActive(true);

				time = Time.time;

				//頭陰影 X軸右移
				while(Time.time - time < 0.3f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.3f * Mathf.PI / 2f);					
					m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					yield return null;
				}
				m_BattleWnd.m_SkillHeadShadow.gameObject.transform.localPosition = locationEnd;
				
				// 設定技能頭圖位置
				locationStart = new Vector3(-590.0f, -300.0f, m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition.z);
				locationEnd = new Vector3(-240.0f, -300.0f, m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition.z);
				m_BattleWnd.m_SkillHead2.gameObject.SetActive(true);

				time = Time.time;

				// X軸右移
				while(Time.time - time < 0.3f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.3f * Mathf.PI / 2f);					
					m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					yield return null;
				}
				m_BattleWnd.m_SkillHead2.gameObject.transform.localPosition = locationEnd;
				
				// 設定技能名稱Active True
				m_BattleWnd.m_SkillName2.gameObject.SetActive(true);

				yield return new WaitForSeconds(0.2f);

				locationStart = new Vector3(0.0f, 290.0f, m_BattleWnd.m_SkillCutin.gameObject.transform.localPosition.z);
				locationEnd = new Vector3(720.0f, 440.0f, m_BattleWnd.m_SkillCutin.gameObject.transform.localPosition.z);

				time = Time.time;

				// 技能條游出去
				while(Time.time - time < 0.3f) {
					float fRate = Mathf.Sin((Time.time - time) / 0.3f * Mathf.PI / 2f);
					m_BattleWnd.m_SkillCutin.transform.localPosition = Vector3.Lerp(locationStart, locationEnd, fRate);
					m_BattleWnd.m_SkillCutinBG.alpha = 1.0f - fRate;
					m_BattleWnd.m_SkillHeadShadow.alpha = 1.0f - fRate;
					m_BattleWnd.m_SkillHead2.alpha = 1.0f - fRate;
					m_BattleWnd.m_SkillName2.alpha = 1.0f - fRate;
					yield return null;
				}
				yield return new WaitForSeconds(1.0f);
				m_BattleWnd.m_SkillCutin.SetActive(false);
			}
		}

		m_Casting = false;
	}
	
	/// <summary>
	/// Interrupts every buff and debuff effect on this figure, then clears all buff lists.
	/// </summary>
	public void DeadBuffEffectCancel() {
		foreach(List<EffectBase> el in m_Buffs.Values) {
			foreach(EffectBase e in el) {
				e.Interrupt();
			}
		}
		m_Buffs.Clear();
	}
}
