/*
 * Runs one battle screen from setup to result. M2C_CreateBattle fills the hero slots from the
 * server's create-battle reply, builds a BattleAI, replays any saved orders and draws the first
 * state: enemies, runes, buffs, shields, HP and cooldowns. OnStart then loops on the AI's
 * ExecuteMain, turns each round's action results into Effect components on the actors with
 * staggered enable times, and waits for them before the next round. When the AI reports a winner
 * it plays the win or lose sequence and reports the orders to the server. m_PointData and
 * m_CreateBattle must be set before Open, and Start reads m_PointData on the first frame.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;



/// <summary>
/// BattleWnd
/// </summary>
public class BattleWnd : BaseWnd
{
	/// <summary>
	/// Assigned in Awake, so it points at the most recently instantiated battle window.
	/// </summary>
	public static BattleWnd g_Instance;
	/// <summary>
	/// Resources path of the prefab that Create instantiates.
	/// </summary>
	public static string m_Path = "THSGUIEx/BattleWnd/BattleWnd";
	#region "UI Component"
    public UICamera        m_RuneCamera;
    public UITexture       m_Background;
    public Transform       m_BattleMainScreen;
    public UILabel         m_DropCount;
    public UILabel         m_GainMoney;
    public Transform       m_Pop;
    public UISprite        m_LinkTip;
    public GameObject      m_BattleTip1;
    public GameObject      m_BlackMask;
    /// <summary>
    /// Indexed like response.heros. Combatant indexes below heros.Length map straight onto this
    /// array in GetControllByIndex.
    /// </summary>
    public AdventurerControll[] m_Adventurers;
	/// <summary>
	/// Indexed by combatant index minus heros.Length. With 3 heroes, combatant 4 is m_Enemys[1].
	/// </summary>
	public AdventurerControll[] m_Enemys;
    public UISprite[] m_SkillBGs = new UISprite[0];
    public UISprite[] m_PuzzleBGs = new UISprite[0];
    public UISprite        m_HeroHP1;
    public UISpriteAnimation m_HeroHPSP;
    public UILabel         m_HeroHPText;
    /// <summary>
    /// Shield icon slots filled by UpdateShield. A slot is set back to null whenever its object is
    /// destroyed, so null means free.
    /// </summary>
    public UISprite[]      m_Shields = new UISprite[5];
    public UISprite        m_CachedGlass;
    public UILabel         m_CachedHP;
    public UISprite        m_CachedLine;
    public UISprite        m_CachedPoint;
    public UISprite        m_CachedShine;
    public UISprite        m_CachedMult;
    public UISprite        m_CachedMult2;
    public UISprite        m_CachedDrop;
    public UISprite        m_CachedAtkIcon;
    public UISprite        m_CachedDefIcon;
    public UISprite        m_CachedUpArrow;
    public UISprite        m_CachedDownArrow;
    public UILabel         m_CachedBuffLabel;
    public Transform       m_RuneFlop;
    public UISprite        m_FlopIcon;
    public UISprite        m_ChangeArrow;
    public GameObject      m_SkillCutin;
    public UISprite        m_SkillHead;
	public UILabel         m_SkillName;
    public UISpriteAnimation m_SkillBiliBili;
    public TweenPosition   m_SkillTP1;
    public TweenPosition   m_SkillTP2;
    public UISprite        m_SkillCutinBG;
    public UISprite        m_SkillHead2;
    public UISprite        m_SkillHeadShadow;
    public UILabel         m_SkillName2;
    public GameObject      m_PuzzleCutin;
    public UISprite        m_PuzzleHead;
	public UILabel         m_PuzzleName;
    public UISpriteAnimation m_PuzzleBiliBili;
    public TweenPosition   m_PuzzleTP1;
    public TweenPosition   m_PuzzleTP2;
    public UILabel         m_HeroComment;
    public UISprite        m_HeroCommentType;
    public UISprite        m_HeroCommentElement;
	public UILabel         m_PuzzleTitle;
	public PuzzleSet       m_PuzzleSet;
    public UISprite[]      m_HeroCommentBase = new UISprite[4];
    public GameObject      m_BackgroundTrans;
    public BonusLink       m_BonusLink;
    public UILabel         m_Speed;
    #endregion
    #region "Obj"
	[HideInInspector]
	public _POINTDATA_ m_PointData   = null;
    [HideInInspector]
    public _POINTDATA_.Type m_NowType = 0;
    [HideInInspector]
    public _VESTIGESDATA_ m_VestigesData = null;
    /// <summary>
    /// Replaced by M2C_CreateBattle. Every other method that reads it expects that call to have
    /// run.
    /// </summary>
    public  BattleAI m_BattleAI;
	[HideInInspector]
	public bool m_isPVP   = false;
    /// <summary>
    /// Effects created for the current round. OnStart clears it at the start of each round and
    /// polls it until the non-buff entries are gone. Entries are null-checked because a destroyed
    /// Unity component compares equal to null.
    /// </summary>
    private List<EffectBase> m_Effects = new List<EffectBase>();
    /// <summary>
    /// Shield values from the last ShieldResult, stored in reverse order. CreateShieldResult
    /// compares them with the next result to find which shield changed.
    /// </summary>
    private List<int>        m_ShieldTemps = new List<int>();
    #endregion
    public  WarningControl m_Warning;
	public  M2C_CreateBattle m_CreateBattle;
    /// <summary>
    /// Created lazily by UpdateShield and destroyed whenever the shield list becomes empty or a new
    /// wave starts.
    /// </summary>
    private UISprite         m_ShieldBG;
    public  UISprite         m_CachedShieldBG;
    public  UISprite         m_CachedShield;
    private CommonAskWnd     m_AskWnd;

	public GameObject      m_FinishCollider;

    public TweenScale[]     m_LoseScale = new TweenScale[0];
    public TweenColor[]     m_LoseColor = new TweenColor[0];
    public TweenScale[]     m_WinScale = new TweenScale[0];
    public TweenColor[]     m_WinColor = new TweenColor[0];
    public TweenPosition    m_LosePosition;
    public TweenPosition    m_WinPosition;
    public TweenRotation    m_LoseRotation;
    public UISprite         m_LoseE;
    public GameObject[]     m_WinBlin = new GameObject[0];
    public UIButtonMessage  m_LoseWinBGButton;

    #region "Menu"
    public GameObject m_Menu;
    public GameObject m_System;

    public UILabel m_MenuVestigesName;
    public UILabel m_MenuPointName;
    public UILabel m_MenuRound;
    public UILabel m_MenuMoney;
    public UILabel m_MenuExp;
    public UISprite[] m_MenuDrop = new UISprite[10];
    public GameObject m_MenuExit;

    public UISprite[] m_SystemOn = new UISprite[6];
    public UISprite[] m_SystemOff = new UISprite[6];
	#endregion

	/// <summary>
	/// Instantiates the prefab and records its GameObject in m_Instance. Awake has already run by
	/// the time this returns, so g_Instance is set too.
	/// </summary>
	public static BattleWnd Create()
	{
		// Create Wnd
		BattleWnd ret = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<BattleWnd>();

		// Update UI Content
		ret.m_Instance = ret.gameObject;

		return ret;
	}

    public override void Open() { 
        // A missing key reads as 0 and falls through to the default of X1 at 1.2. Exact float
        // comparison works because ChangeSpeed writes only these literals.
        float t = PlayerPrefs.GetFloat("BattleSpeed");
        if( t == 1.2f ){
            m_Speed.text = "X1";
            Time.timeScale = 1.2f;
        }else if( t == 1.5f ){
            m_Speed.text = "X2";
            Time.timeScale = 1.5f;
        }else if( t == 2.0f ){
            m_Speed.text = "X4";
            Time.timeScale = 2.0f;
        }else{
            m_Speed.text = "X1";
            Time.timeScale = 1.2f;
        }
        
        // Builds the whole battle from the stored point data and reply. Without this call
        // m_BattleAI is never created.
        M2C_CreateBattle(m_PointData, m_CreateBattle);

    }
    public override void Leave()    { }
    public override void Back()     { }

	void Awake()
	{
        // Publishes the popup panel and this instance on Instantiate, before any Start or Open
        // runs.
        SkillOrderSet.g_PopPanel = m_Pop;
		g_Instance = this;
	}

    IEnumerator Start()
    {
        // The rune camera gets a fixed aspect and copies the foreground camera's viewport, so the
        // rune board lines up with the foreground UI.
        m_RuneCamera.camera.aspect = 0.4f;
        m_RuneCamera.camera.rect   = GData.m_CameraForeground.camera.rect;
        // The background is chosen by the point data and parented under the battle screen on the
        // same layer. Local z 99 places it behind the actors.
        m_Background = (Instantiate(GData.dataLoadManager.LoadObject(m_PointData.pBackground)) as GameObject).GetComponent<UITexture>();
        m_Background.transform.parent = m_BattleMainScreen.transform;
        NGUITools.SetLayer(m_Background.gameObject, m_BattleMainScreen.gameObject.layer);
        m_Background.transform.localPosition = new Vector3(0,0,99);
        // These two cameras stay off for the life of the window. OnDisable turns them back on.
        GData.m_CameraBackground.gameObject.SetActive(false);
        GData.m_CameraMain.gameObject.SetActive(false);

        OnBattleTip();

        if( m_BonusLink != null ){
            // Waits until no screen switch or dialog is open before showing bonus links. This step
            // needs m_BattleAI, so M2C_CreateBattle must already have run.
            while( Switching.g_Instance != null || DialogWnd.g_Instance != null ){ yield return null; }
            m_BonusLink.SetData(m_BattleAI.GetBonusLink());
        }

        yield break;
    }

    /// <summary>
    /// Undoes what Start and OnStart change: the hidden cameras come back, and the battle and
    /// foreground cameras are re-enabled even if a round was in progress.
    /// </summary>
    void OnDisable()
    {
        GData.m_CameraBackground.gameObject.SetActive(true);
        GData.m_CameraMain.gameObject.SetActive(true);
        GData.m_CameraBattle.enabled     = true;
        GData.m_CameraForeground.enabled = true;
        if( m_AskWnd != null ){ 
            Destroy(m_AskWnd.gameObject);
        }
    }

    void OnDestroy()
    {
        // Time.timeScale is global and Open/ChangeSpeed raise it. It is reset here so scenes after
        // the battle run at normal speed.
        Time.timeScale = 1.0f;
        Grayscale grayscale = GData.m_CameraTalk.GetComponent<Grayscale>();
        if( grayscale != null ){
            Destroy(grayscale);
        }

        // The reborn prompt is looked up by the name YouLose gives it. Destroying it here keeps it
        // from outliving the battle.
        CommonAskWnd ask_wnd = CommonAskWnd.Get("AskBattleReborn");
        if( ask_wnd != null ){
            Destroy(ask_wnd.gameObject);
        }

        SkillOrderSet.OnBattleWndDestroy();
    }

    public override void OnMusic() { OnMusic(true); }
    /// <summary>
    /// Picks the background music by priority: music turned off stops playback, a decided battle
    /// plays the lose or win track, a boss battle plays the boss track, and any other battle plays
    /// a track from the six-entry list. play_boss_sound additionally spawns the warning banner.
    /// </summary>
    protected void OnMusic(bool play_boss_sound)
    {
		BattleAI.Winner winner = m_BattleAI.GetWinnder();
		if(PlayerPrefs.GetInt("SystemMusic", 1) == 0){
			NGUITools.PlayMusic(null);
		}else if(winner == BattleAI.Winner.ENEMY){						// 輸
			NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_ORG_Ayashimu"));
		}else if(winner == BattleAI.Winner.SELF){		// 勝
			NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_map_LOD"));
		}else if(m_BattleAI.Boss){		// 最終戰
			NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_OP_Sencho"));
		}else{
			string[] stage_bgm = new string[6]{
				"Data/BGM/RGZ_OP_Sentai"	// 一般戰
			   ,"Data/BGM/RGZ_GRD_Ayashiku" // 一般戰
               ,"Data/BGM/RGZ_OP_Awatete"          // 一般戰
               ,"Data/BGM/RGZ_OP_KowakuSemaru"     // 一般戰
               ,"Data/BGM/RGZ_OP_Pinchi"           // 一般戰
               ,"Data/BGM/RGZ_ORG_HellTheme"// 一般戰
			};
			int index = TELRELIN.Utility.GetRandomInt(0, 5);
			
			NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip(stage_bgm[index]));
		}
		
		
		// The banner is created only while the battle is undecided and only once, because
		// m_Warning is checked for null. Callers pass false after a result so it never reappears.
		if (play_boss_sound &&
			winner == BattleAI.Winner.NONE && 
			m_BattleAI.Boss && 
			m_Warning == null)
		{
			m_Warning = (Instantiate(Resources.Load("THSGUIEx/BattleWnd/07_Warning")) as GameObject).GetComponent<WarningControl>();
            m_Warning.transform.parent = base.transform;
            m_Warning.gameObject.SetActive( true );
		}
    }

    /// <summary>
    /// Lays out hero slots from the reply, hides the unused slots, then creates the AI and draws
    /// the initial state. The vestiges lookup uses m_PointData, while the group checks use the
    /// pointData argument; Open passes the same object for both.
    /// </summary>
    public void M2C_CreateBattle(_POINTDATA_ pointData, M2C_CreateBattle response)
    {
        m_VestigesData = m_PointData == null ? null : _GAMEDATA_<uint, _VESTIGESDATA_>.GetData( m_PointData.uGroup );

        // Assumes m_Adventurers has at least as many slots as response.heros. A null hero, or one
        // without HeroData, leaves its slot hidden.
        for( int i = 0; i < response.heros.Length; i++ )
        {
            if( response.heros[i] == null || response.heros[i].HeroData == null ){
                m_Adventurers[i].gameObject.SetActive( false );
            }else{
                // The slot stays inactive while its atlas is swapped and is re-activated once the
                // atlas and name are set.
                m_Adventurers[i].gameObject.SetActive( false );
                string         pAtlas     = response.heros[i].HeroData.pAtlas;
                string         pSprite    = response.heros[i].HeroData.pSprite;
                // A matching color variant for this hero id, element and rank replaces the default
                // atlas and sprite prefix.
                _COLORDATA_ colorData = _COLORDATA_.Range( response.heros[i].heroID, response.heros[i].element, response.heros[i].rank );
                if( colorData != null ){
                    pAtlas     = colorData.pAtlas;
                    pSprite    = colorData.pSprite;
                }
                GameObject atlasObj = GData.dataLoadManager.LoadObject( pAtlas );
                if( atlasObj == null ){
                    m_Adventurers[i].m_Animation.GetComponent<UISprite>().atlas = null;
                }else{
                    m_Adventurers[i].m_Animation.GetComponent<UISprite>().atlas = atlasObj.GetComponent<UIAtlas>();
                }
                m_Adventurers[i].name          = response.heros[i].HeroData.pName;
                m_Adventurers[i].gameObject.SetActive( true );
                m_Adventurers[i].m_pPrefix     = pSprite;
                m_Adventurers[i].m_cType       = response.heros[i].type;
                m_Adventurers[i].m_cElement    = response.heros[i].element;
                // For point group 4000 the puzzle widget is hidden and no puzzle id or magic data
                // is assigned. SetCooldown also blocks casting for that group.
                if( pointData.uGroup != 4000 ) {
                    if( m_Adventurers[i].m_Puzzle != null) {
                       
                        m_Adventurers[i].m_PuzzleID = response.heros[i].puzzle_skill;
                        m_Adventurers[i].m_Puzzle.SetData( response.heros[i].HeroData.nPuzzle, response.heros[i].type, true );
                        bool enablePuzzle = true;
                        // The SystemPuzzle preference defaults to 1, so puzzles show unless the
                        // player turned them off in the system menu.
                        if( PlayerPrefs.GetInt("SystemPuzzle", 1) == 0 ){
                            enablePuzzle = false;
                        }
                        m_Adventurers[i].m_Puzzle.gameObject.SetActive( enablePuzzle );
                    }
                }
                else if( m_Adventurers[i].m_Puzzle != null ) {
                    m_Adventurers[i].m_Puzzle.gameObject.SetActive( false );
                }
                if( response.heros[i].type > 0 ){
                    // The type number is appended to "rune0", so type 3 gives sprite "rune03".
                    // Type 0 or lower clears the badge.
                    m_Adventurers[i].m_Element.spriteName = "rune0" + response.heros[i].type.ToString();
                }else{
                    m_Adventurers[i].m_Element.spriteName = string.Empty;
                }
                m_Adventurers[i].m_Element.MakePixelPerfect();
                // Scaling the animation's parent in x and y keeps the sprite's own pixel-perfect
                // size and z untouched.
                m_Adventurers[i].m_Animation.transform.parent.localScale
                    = new Vector3(response.heros[i].HeroData.fScale,response.heros[i].HeroData.fScale,1.0f);
                m_Adventurers[i].Idle();

                if( pointData.uGroup != 4000 ) {
                    m_Adventurers[i].m_MagicData = response.heros[i].MagicData;
                }
                m_Adventurers[i].m_HeroData = response.heros[i].HeroData;
            }

        }

        // Any slot beyond the reply's hero count is hidden, so leftovers from the prefab never
        // show.
        for( int i = response.heros.Length; i < m_Adventurers.Length; i++ )
        {
            m_Adventurers[i].gameObject.SetActive( false );
        }

        // create battle
        m_isPVP = (m_VestigesData.id == 5000u);
        // The AI is created from the stored m_CreateBattle rather than the response argument. All
        // the Init calls below read state from this new AI.
        m_BattleAI = BattleAI.CreateBattle(m_VestigesData, m_PointData, m_CreateBattle);
        // Replaying saved orders before the Init calls makes a resumed battle open in its saved
        // state rather than at the start.
        LoadOrder();
        InitMonster(m_BattleAI.GetCurrentMonsterResult());
        InitRune(m_BattleAI.GetCurrentRuneResult());
        InitBuff(m_BattleAI.GetCurrentBuffResult());
        InitShield(m_BattleAI.GetCurrentShieldResult());
        SetHeroHPText(m_BattleAI.m_HerosHP);
        SetHeroHPBar(m_BattleAI.m_HerosHP);
        SetAtk();
        SetRuneFlop();
        m_GainMoney.text = ":" + m_BattleAI.m_GainMoney.ToString();


        // start battle
		WndChangeAnimation WndChange = m_MainScreenControll.GetComponentInChildren<WndChangeAnimation>();
        if (WndChange != null)
            StartCoroutine(WndChange.OpenDoor());

        // The replayed orders may already have decided the battle, in which case the result
        // sequence starts without any round being played.
        BattleAI.Winner winner = m_BattleAI.GetWinnder();
        if( winner == BattleAI.Winner.ENEMY )
        {
            StartCoroutine(YouLose());
        }
        else if( winner == BattleAI.Winner.SELF )
        {
            StartCoroutine(YouWin());
        }
    }

    /// <summary>
    /// Copies each rune's type and multiplier from the AI's current rune state. ar.runes and
    /// ar.multiply must be at least as long as SkillOrderSet.g_Runes.
    /// </summary>
    private void InitRune(BattleAI.RuneResult ar)
    {
        for( int i = 0; i < SkillOrderSet.g_Runes.Length; i++ )
        {
            SkillOrderSet.g_Runes[i].Type = ar.runes[i];
            SkillOrderSet.g_Runes[i].SetMult2(ar.multiply[i]);
        }
    }

    /// <summary>
    /// Draws the current wave of enemies. In PVP they come from the defender team in the reply's
    /// param string; otherwise they come from the AI's monster data. Both branches end with
    /// SetCooldown.
    /// </summary>
    private void InitMonster(BattleAI.MonsterResult ar)
    {
        if( m_isPVP )
        {
            DB_PVP_DATA cdt = new DB_PVP_DATA();
            // The param text uses '#' where the parser expects ',', so it is rewritten before
            // parsing.
            cdt.Parse(m_CreateBattle.param.Replace("#", ","));
            List<DB_HERO_DATA> heros = new List<DB_HERO_DATA>();
            foreach( var item in cdt.DefTeams ){
                // Entries with uniqID 0 are dropped, so the remaining defenders fill enemy slots
                // from 0 with no gaps.
                if( item.uniqID != 0 ) {
                    heros.Add(item);
                }
            }
            for( int i = 0; i < m_Enemys.Length; i++ )
            {
                if( i < heros.Count )
                {
                    if( heros[i].HeroData == null ){
                        m_Enemys[i].gameObject.SetActive( false );
                    }else{
                        _HERODATA_ hero = heros[i].HeroData;
                        GameObject pObj = GData.dataLoadManager.LoadObject( hero.pAtlas );
                        if( pObj == null ){
                            m_Enemys[i].m_Animation.GetComponent<UISprite>().atlas = null;
                        }else{
                            m_Enemys[i].m_Animation.GetComponent<UISprite>().atlas = pObj.GetComponent<UIAtlas>();
                        }

                        // Enemy HP results use combatant indexing. With 3 heroes, enemy slot 0
                        // asks for index 3.
                        BattleAI.HPResult hp = m_BattleAI.GetCurrentHPResult(m_CreateBattle.heros.Length+i);
                        if( hp != null ){
                            m_Enemys[i].SetHP(hp.rate);
                        }

                        m_Enemys[i].name          = hero.pName;
                        // An enemy shows only if it has an HP result with a positive delta, so
                        // defenders that are already down stay hidden.
                        m_Enemys[i].gameObject.SetActive( hp != null && hp.delta > 0 );
                        m_Enemys[i].m_pPrefix     = hero.pSprite;
                        m_Enemys[i].m_cType       = heros[i].type;
                        m_Enemys[i].m_cElement    = heros[i].element;
                        if( heros[i].type > 0 ){
                            m_Enemys[i].m_Element.spriteName = "rune0" + heros[i].type.ToString();
                        }else{
                            m_Enemys[i].m_Element.spriteName = string.Empty;
                        }
                        m_Enemys[i].m_Element.MakePixelPerfect();
                        // Rank 4 and above gets an aura particle. The rank is capped at 6 and
                        // combined with the element: rank 5, element 2 gives 490 + 2 + 20 = 512,
                        // which loads "Data/par/par0512/par0512".
                        if( heros[i].rank >= 4 )
                        {
                            byte c = heros[i].rank >= 6 ? (byte)6 : heros[i].rank;
                            int par_id = 490 + (c - 3) + (heros[i].element * 10);
                            GameObject par_res = GData.dataLoadManager.LoadObject(
                                "Data/par/par" + par_id.ToString("0000") + "/par" + par_id.ToString("0000"));
                            if( par_res != null )
                            {
                                par_res = Instantiate(par_res) as GameObject;
                                par_res.transform.parent = m_Enemys[i].transform;
                                NGUITools.SetLayer(par_res, m_Enemys[i].gameObject.layer);
                                par_res.transform.localPosition = Vector3.zero;
                                ParticleSystem[] parts = par_res.GetComponentsInChildren<ParticleSystem>();
                                foreach( ParticleSystem p1 in parts ){
                                    // Every particle system in the aura gets a ParticleScaler
                                    // component.
                                    p1.gameObject.AddComponent<ParticleScaler>();
                                }
                            }
                        }
                        m_Enemys[i].m_Animation.transform.parent.localScale
                            = new Vector3(hero.fScale,hero.fScale,1.0f);
                        m_Enemys[i].Idle();
                    }
                }else{
                    m_Enemys[i].gameObject.SetActive( false );
                }
            }

            for( int i = heros.Count; i < m_Enemys.Length; i++ )
            {
                m_Enemys[i].gameObject.SetActive( false );
            }
            SetCooldown();
        }
        else
        {
            // Bounded by both arrays, so extra monster data without a slot is ignored. ar.types
            // and ar.elements run parallel to ar.monsterDatas.
            for( int i = 0; i < m_Enemys.Length && i < ar.monsterDatas.Length; i++ )
            {
                if( ar.monsterDatas[i] == null ){
                    m_Enemys[i].gameObject.SetActive( false );
                }else{
                    GameObject pObj = GData.dataLoadManager.LoadObject( ar.monsterDatas[i].pAtlas );
                    if( pObj == null ){
                        m_Enemys[i].m_Animation.GetComponent<UISprite>().atlas = null;
                    }else{
                        m_Enemys[i].m_Animation.GetComponent<UISprite>().atlas = pObj.GetComponent<UIAtlas>();
                    }

                    BattleAI.HPResult hp = m_BattleAI.GetCurrentHPResult(m_CreateBattle.heros.Length+i);
                    if( hp != null ){
                        m_Enemys[i].SetHP(hp.rate);
                    }

                    m_Enemys[i].name          = ar.monsterDatas[i].pName;
                    m_Enemys[i].gameObject.SetActive( hp != null && hp.delta > 0 );
                    m_Enemys[i].m_pPrefix     = ar.monsterDatas[i].pSprite;
                    m_Enemys[i].m_cType       = ar.types[i];
                    m_Enemys[i].m_cElement    = ar.elements[i];
                    if( ar.types[i] > 0 ){
                        m_Enemys[i].m_Element.spriteName = "rune0" + ar.types[i].ToString();
                    }else{
                        m_Enemys[i].m_Element.spriteName = string.Empty;
                    }
                    m_Enemys[i].m_Element.MakePixelPerfect();
                    m_Enemys[i].m_Animation.transform.parent.localScale
                        = new Vector3(ar.monsterDatas[i].fScale,ar.monsterDatas[i].fScale,1.0f);
                    m_Enemys[i].Idle();
                }
            }

            // Hides enemy slots that this wave's monster data does not cover.
            for( int i = ar.monsterDatas.Length; i < m_Enemys.Length; i++ )
            {
                m_Enemys[i].gameObject.SetActive( false );
            }
            SetCooldown();
        }
    }

    /// <summary>
    /// The AI's cooldown array uses combatant order: heroes first, then enemies. Example: with 3
    /// heroes and 6 entries, entries 3 to 5 go to m_Enemys[0] to [2].
    /// </summary>
    private void SetCooldown()
    {
        int[] cooldown = m_BattleAI.GetCooldown();
        // This loop reads cooldown[i] for every hero, so the AI's array must have at least
        // heros.Length entries.
        for( int i = 0; i < m_CreateBattle.heros.Length; i++ ){
            m_Adventurers[i].m_nCooldown = cooldown[i];
        }

        for( int i = 0; i < m_CreateBattle.heros.Length && i < cooldown.Length; i++ )
        {
            AdventurerControll a = m_Adventurers[i];
            // A hero can cast only at cooldown 0 and never in point group 4000. Each state change
            // runs as a coroutine on the hero's control.
            if( cooldown[i] == 0 && m_PointData.uGroup != 4000) {
                StartCoroutine(a.EnableCast());
            }else{
                StartCoroutine(a.DisableCast());
            }
        }

        for( int i = m_CreateBattle.heros.Length; i < cooldown.Length; i++ )
        {
            m_Enemys[i-m_CreateBattle.heros.Length].m_nCooldown = cooldown[i];
            m_Enemys[i-m_CreateBattle.heros.Length].m_Cooldown.text = cooldown[i].ToString();

            // Enemy cooldown sprite and label flicker once the count is 1 or less, marking an
            // enemy about to act.
            m_Enemys[i-m_CreateBattle.heros.Length].m_CDSprite.SetFlicker(cooldown[i] <= 1);
            m_Enemys[i-m_CreateBattle.heros.Length].m_CDLabel .SetFlicker(cooldown[i] <= 1);
        }
    }

    private void SetAtk()
    {
        // Shows each hero's attack value from the AI, bounded by both the hero count and the array
        // length.
        long[] atks = m_BattleAI.GetAtk();
        for( int i = 0; i < m_CreateBattle.heros.Length && i < atks.Length; i++ ){
            m_Adventurers[i].m_Atk.text = atks[i].ToString();
        }
    }

    /// <summary>
    /// Rebuilds the rune-change row: source rune icons, an arrow, then target rune icons, each 60
    /// units to the right of the previous one. With 2 sources and 1 target they sit at x 0 and 60,
    /// the arrow at 120 and the target at 180.
    /// </summary>
    private void SetRuneFlop()
    {
        for( int i = 0; i < m_RuneFlop.childCount; i++){
            Destroy(m_RuneFlop.GetChild(i).gameObject);
        }
        // Destroy takes effect only at the end of the frame, so the children are detached to empty
        // the row now.
        m_RuneFlop.DetachChildren();
        if( m_BattleAI.IsRuneFlop() )
        {
            int index = 0;
            List<int> targetRune = m_BattleAI.GetTargetRune();
            List<int> destRune   = m_BattleAI.GetDestRune();
            if( targetRune.Count > 0 && destRune.Count > 0 ){
                foreach( var item in targetRune )
                {
                    UISprite flopIcon     = Instantiate(m_FlopIcon) as UISprite;
                    flopIcon.gameObject.transform.parent = m_RuneFlop;
                    flopIcon.gameObject.transform.localPosition = new Vector3(60*index,0,0);
                    // The sprite name is built by adding 335 to the rune value and prefixing "0".
                    // A value of 2 gives "0337".
                    flopIcon.spriteName = "0" + (335 + item).ToString();
                    flopIcon.MakePixelPerfect();
                    index++;
                }
                UISprite changeArrow = Instantiate(m_ChangeArrow) as UISprite;
                changeArrow.gameObject.transform.parent = m_RuneFlop;
                changeArrow.gameObject.transform.localPosition = new Vector3(60*index,0,0);
                index++;

                foreach( var item in destRune )
                {
                    UISprite flopIcon     = Instantiate(m_FlopIcon) as UISprite;
                    flopIcon.gameObject.transform.parent = m_RuneFlop;
                    flopIcon.gameObject.transform.localPosition = new Vector3(60*index,0,0);
                    flopIcon.spriteName = "0" + (335 + item).ToString();
                    flopIcon.MakePixelPerfect();
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Restores buff visuals on setup. Null entries and owners without a slot are skipped. A blank
    /// AttackResult and zero wait make the effects start at once.
    /// </summary>
    private void InitBuff(BattleAI.BuffResult[] ars)
    {
        for( int i = 0; i < ars.Length; i++ )
        {
            if( ars[i] == null ){ 
                continue;
            }
            AdventurerControll attacker = GetControllByIndex(ars[i].owner);
            if( attacker == null ){ 
                continue;
            }

            CreateBuffResult(ars[i], new BattleAI.AttackResult(), 0.0f);
        }
    }

    /// <summary>
    /// Draws the starting shields. A zero wait means CreateShieldResult enables any animation
    /// immediately.
    /// </summary>
    private void InitShield(BattleAI.ShieldResult[] ars)
    {
        for( int i = 0; i < ars.Length; i++ )
        {
            if( ars[i] == null ){ continue; }
            CreateShieldResult(ars[i], 0.0f);
        }
    }

	public void SetHeroHPText(long hp)
    {
        // Shown as current over maximum, e.g. "750/1000".
        m_HeroHPText.text = hp + "/" + m_BattleAI.m_HerosMaxHP.ToString();
    }

    public void SetHeroHPBar(long hp)
    {
        // Heroes share one HP pool. 750 of 1000 gives a fill of 0.75.
        SetHeroHPBar((float)hp / (float)m_BattleAI.m_HerosMaxHP);
    }

    public void SetHeroHPBar(float rate)
    {
        m_HeroHP1.fillAmount = rate;
    }

    /// <summary>
    /// Fills the hero info panel from string table entries: entry 231 formatted with the name, the
    /// type's string at 630 + type, and the skill. The cooldown adds one more line: a positive
    /// value appends entry 247 and the number; int.MinValue and int.MinValue + 1 append entries 246
    /// and 253; any other value adds nothing.
    /// </summary>
    public void OpenHeroComment(string name, int type, string skill, int cooldown, int[] Puzzle, string PuzzleComment)
    {
        foreach( var item in m_HeroCommentBase ){
            item.gameObject.SetActive( true );
        }
        string content = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(231).pString, name, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(630u+(uint)type).pString, skill) + "\n";
        if( cooldown > 0 ){
            content = content + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(247u).pString + cooldown.ToString();
        }else if( cooldown == int.MinValue){
			content = content + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(246u).pString;
		}else if( cooldown == (int.MinValue+1)){
			content = content + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(253u).pString;
		}
        m_HeroComment.text = content;
        m_HeroCommentType.spriteName = _HERODATA_.GetHeroType((byte)type);
        m_HeroCommentType.MakePixelPerfect();
        m_HeroComment.gameObject.SetActive(true);
        m_HeroCommentType.gameObject.SetActive( true );

		// The puzzle panel shows the given puzzle with entry 139 as its formatted title. Its type
		// is set both in SetData and again in SetType.
		m_PuzzleTitle.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STRINGDATA_>.GetData(139).pString, PuzzleComment);
		m_PuzzleTitle.gameObject.SetActive(true);
		m_PuzzleSet.gameObject.SetActive(true);
		m_PuzzleSet.SetData(Puzzle,(byte)type,false);

        m_PuzzleSet.SetType(type);
    }

    /// <summary>
    /// Hides everything OpenHeroComment showed. The text itself is left in place for the next open.
    /// </summary>
    private void CloseHeroComment()
    {
        foreach( var item in m_HeroCommentBase ){
            item.gameObject.SetActive( false );
        }
        m_HeroComment.gameObject.SetActive(false);
        m_HeroCommentType.gameObject.SetActive( false );

		m_PuzzleTitle.gameObject.SetActive(false);
		m_PuzzleSet.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns on each disabled effect whose enable time has passed. Returns true only when no
    /// non-null effect is still waiting, which is how OnStart knows the round has fully started.
    /// </summary>
    private bool EnableEffects()
    {
        bool ret = true;
        foreach( EffectBase effect in m_Effects ){
            if( effect == null ) { continue; }
            if( effect.enabled == false && Time.time >= effect.m_fEnableTime ){
                effect.enabled = true;
            }
            if( effect.enabled == false ){
                ret = false;
            }
        }
        return ret;
    }


    /// <summary>
    /// hero attack or enemy effecting
    /// </summary>
    public bool HasEffect()
    {
        foreach( EffectBase effect in m_Effects ){
            if( effect == null ) { continue; }
            if( effect is EffectBuff ){ continue; }
            return true;
        }
        return false;
    }

	/// <summary>
	/// Maps a combatant index to its control: indexes below the hero count select a hero, the rest
	/// an enemy. With 3 heroes, index 5 gives m_Enemys[2]. An index past both arrays throws instead
	/// of returning null.
	/// </summary>
	public AdventurerControll GetControllByIndex(int index)
    {
        if( index < m_CreateBattle.heros.Length )
        {
			return m_Adventurers[index];
        }
        return m_Enemys[index - m_CreateBattle.heros.Length];
    }

	/// <summary>
	/// Averages the world positions of the enemies that are active themselves. With none active it
	/// returns the zero vector.
	/// </summary>
	public Vector3 GetAllEnemysCenter(){
        Vector3 center = Vector3.zero;
        float   count  = 0.0f;
        for( int i = 0; i < m_Enemys.Length; i++ )
        {
            if( !m_Enemys[i].gameObject.activeSelf ){ continue; }

            center += m_Enemys[i].gameObject.transform.position;
            count  += 1.0f;
        }
        if( count == 0 ){ return center; }
        center = new Vector3(center.x / count, center.y / count, center.z / count);
        return center;
    }


    /// <summary>
    /// Queues the attack's effects and returns the time at which its hit results should play. With
    /// effects turned off it returns wait2 unchanged. Otherwise a START_TIME row's milliseconds are
    /// added, so wait2 0.2 and nStartTime 600 give 0.8. Without such a row, or without an attacker,
    /// 0.4 s is added.
    /// </summary>
    private float CreateAttackResult( BattleAI.AttackResult ar, float wait2 )
    {
        if( PlayerPrefs.GetInt("SystemEffect", 1) == 0 ){
            return wait2;
        }
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null )
        {
            return wait2+0.4f;
        }

        _EFFECTDATA_ ed = CreateEffect(m_Effects, attacker, ar, wait2, ar.effect);
        if( ed != null ){
            return wait2 + ed.nStartTime / 1000f;
        }

        return wait2 + 0.40f;
    }

    /// <summary>
    /// Walks every data row for EffectID. Each row adds components to the attacker, the defenders
    /// or earlier particles, and the loop at the end of each pass stamps the new ones with that row
    /// and enable time. Returns the START_TIME row, or null when there is none.
    /// </summary>
    public _EFFECTDATA_ CreateEffect(List<EffectBase> Effects, AdventurerControll attacker, BattleAI.AttackResult ar, float wait2, uint EffectID )
    {
        _EFFECTDATA_ createParticleData = null;
        _EFFECTDATA_ ret = null;
        // Marks the first entry not yet stamped. Only components added after it belong to the row
        // being processed.
        int count = Effects.Count;
        foreach( _EFFECTDATA_ data in _EFFECTDATA_.Range(EffectID) )
        {
            switch( data.cType )
            {
            case _EFFECTDATA_.Type.ATTACKER_JUMP_ATTACK:
                Effects.Add(attacker.gameObject.AddComponent<EffectJumpAttack>());
                break;
            case _EFFECTDATA_.Type.ATTACKER_ATTACK:
                Effects.Add(attacker.gameObject.AddComponent<EffectAttack>());
                break;
            case _EFFECTDATA_.Type.ATTACKER_CAST:
                Effects.Add(attacker.gameObject.AddComponent<EffectCast>());
                break;
            case _EFFECTDATA_.Type.ATTACKER_OPACITY:
                Effects.Add(attacker.gameObject.AddComponent<EffectAttackerBlur>());
                break;
            case _EFFECTDATA_.Type.ATTACKER_COLOR:
                Effects.Add(attacker.gameObject.AddComponent<EffectAttackerColor>());
                break;
            case _EFFECTDATA_.Type.DEFENDER_SCALE:
                foreach( int index in ar.defenders ){
                    if( GetControllByIndex(index) != null ){
                        Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderScale>());
                    }
                }
                break;
            case _EFFECTDATA_.Type.START_TIME:
                ret = data;
                break;
            case _EFFECTDATA_.Type.ATTACKER_PARTICLE:
                // Remembers the latest particle-creating row. The modifier rows that follow attach
                // only to particle effects from that row and this same attack result.
                createParticleData = data;
                Effects.Add(attacker.gameObject.AddComponent<EffectAttackerParticle>());
                break;
            case _EFFECTDATA_.Type.DEFENDER_PARTICLE:
                createParticleData = data;
                foreach( int index in ar.defenders ){
                    if( GetControllByIndex(index) != null ){
                        Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderParticle>());
                    }
                }
                break;
            case _EFFECTDATA_.Type.WORLD_PARTICLE:
                createParticleData = data;
                Effects.Add(attacker.gameObject.AddComponent<EffectWorldParticle>());
                break;
            case _EFFECTDATA_.Type.PARTICLE_REMOVE:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) ){
                    EffectParticleRemove re = e.gameObject.AddComponent<EffectParticleRemove>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_FADE:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticleFade re = e.gameObject.AddComponent<EffectParticleFade>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_SCALE:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticleScale re = e.gameObject.AddComponent<EffectParticleScale>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_MOVE_DIRECTION:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticleMoveDir re = e.gameObject.AddComponent<EffectParticleMoveDir>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_TRACE_LINEAR:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticleTraceLinear re = e.gameObject.AddComponent<EffectParticleTraceLinear>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                // Numbers the trace components this row just added, starting at 0. count still
                // points at the first of them, so with count 5 and two new traces they get indexes
                // 0 and 1.
                for( int i = 0; count + i < Effects.Count; i++ )
                {
                    (Effects[count + i] as EffectParticleTraceLinear).m_Index = i;
                }
                break;
			case _EFFECTDATA_.Type.PARTICLE_TRACE_ALL:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    // Unlike the other modifiers, trace-all lives on the attacker and only
                    // references the particle effect it follows.
                    EffectParticleTraceAll re = attacker.gameObject.AddComponent<EffectParticleTraceAll>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_PARABOLA:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticleParabola re = e.gameObject.AddComponent<EffectParticleParabola>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_DRAG:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticleDrag re = e.gameObject.AddComponent<EffectParticleDrag>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_ROTATE:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticleRotate re = e.gameObject.AddComponent<EffectParticleRotate>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.PARTICLE_PAUSE:
                foreach( EffectBase e in Effects.FindAll(r =>{ return r.m_EffectData == createParticleData && r.m_Ar == ar; }) )
                {
                    EffectParticlePause re = e.gameObject.AddComponent<EffectParticlePause>();
                    re.m_CreateParticle = e;
                    Effects.Add(re);
                }
                break;
            case _EFFECTDATA_.Type.CAMERA_MAIN_POST_SOUND:
                Effects.Add(attacker.gameObject.AddComponent<EffectSound>());
                break;
            case _EFFECTDATA_.Type.CAMERA_MAIN_POST_VIRBRATE:
                Effects.Add(attacker.gameObject.AddComponent<EffectEarthQuake>());
                break;
            case _EFFECTDATA_.Type.DEFENDER_MOVE:
                foreach( int index in ar.defenders ){
                    if( GetControllByIndex(index) != null ){
                        Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderMove>());
                    }
                }
                break;
            case _EFFECTDATA_.Type.DEFENDER_REBORN:
                foreach( int index in ar.defenders ){
                    if (GetControllByIndex(index) != null){
                        Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderReborn>());
                    }
                }
                break;
            }

            // Stamps each new component with this row, the attack result and its start time. It is
            // enabled at once only when wait2 is 0 or less; otherwise EnableEffects turns it on
            // later.
            while( count < Effects.Count )
            {
                Effects[count].m_EffectData = data;
                Effects[count].m_Ar         = ar;
                Effects[count].enabled      = ( wait2 <= 0 );
                Effects[count].m_fEnableTime = Time.time + wait2;
                count++;
            }
        }

        // The skill name is shown only when the attacker has a name label and the result carries
        // magic data.
        if (attacker.m_SkillName != null && ar != null && ar.magicdata != null)
        {
            StartCoroutine( attacker.ShowSkillName(ar.magicdata.pName) );
        }

        return ret;
    }


    /// <summary>
    /// Every miss adds a new floating popup. The EffectMiss itself is shared per actor: a later
    /// miss only swaps its result and keeps the first one's enable time.
    /// </summary>
    private void CreateMissResult(BattleAI.MissResult ar, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null )
        {
            return;
        }

        EffectBase jm = (EffectBase)attacker.gameObject.AddComponent<EffectJumpHP>();
        jm.m_Ar = ar;
        jm.enabled = false;
        jm.m_fEnableTime = Time.time + wait;
        m_Effects.Add(jm);

        EffectMiss e = attacker.gameObject.GetComponent<EffectMiss>();
        if( e == null ){
            e = attacker.gameObject.AddComponent<EffectMiss>();
            e.enabled = false;
            e.m_fEnableTime = Time.time + wait;
            m_Effects.Add(e);
        }
        e.m_Ar = ar;
    }

    /// <summary>
    /// Adds a floating number for the HP change, then animates the bar. Hero damage feeds the
    /// shared hero bar, so its decay effect always sits on m_Adventurers[0], whichever hero was
    /// hit.
    /// </summary>
    private void CreateHPResult(BattleAI.HPResult ar, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null )
        {
            return;
        }

        EffectBase jm = (EffectBase)attacker.gameObject.AddComponent<EffectJumpHP>();
        jm.m_Ar = ar;
        jm.enabled = false;
        jm.m_fEnableTime = Time.time + wait;
        m_Effects.Add(jm);

        // A later HP result reuses the existing decay component and only replaces its result. Its
        // enable time stays at the first one.
        if( ar.owner < m_CreateBattle.heros.Length )
        {
            EffectDecayHeroHP e = m_Adventurers[0].gameObject.GetComponent<EffectDecayHeroHP>();
            if( e == null ){
                e = m_Adventurers[0].gameObject.AddComponent<EffectDecayHeroHP>();
                e.enabled = false;
                e.m_fEnableTime = Time.time + wait;
                m_Effects.Add(e);
            }
            e.m_Ar = ar;
        }
        else
        {
            EffectDecayHP e = attacker.gameObject.GetComponent<EffectDecayHP>();
            if( e == null ){
                e = attacker.gameObject.AddComponent<EffectDecayHP>();
                e.enabled = false;
                e.m_fEnableTime = Time.time + wait;
                m_Effects.Add(e);
            }
            e.m_Ar = ar;
        }
    }

    /// <summary>
    /// Only one hurt animation per actor can run at a time. Further hurt results are dropped until
    /// the component is gone.
    /// </summary>
    private void CreateHurtResult(BattleAI.HurtResult ar, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null )
        {
            return;
        }

        if( attacker.gameObject.GetComponent<EffectHurt>() != null )
        {
            return;
        }

        EffectBase e = attacker.gameObject.AddComponent<EffectHurt>();
        e.m_Ar = ar;
        e.enabled = false;
        e.m_fEnableTime = Time.time + wait;
        m_Effects.Add(e);
    }

    /// <summary>
    /// A second death result only pushes the existing effect back to the later of the two times. A
    /// new death also clears the actor's buff display by giving its EffectBuff the empty buff
    /// result and enabling it.
    /// </summary>
    private void CreateDeadResult(BattleAI.DeadResult ar, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null )
        {
            return;
        }

        EffectBase e = attacker.gameObject.GetComponent<EffectDead>();
        if( e != null )
        {
            e.m_fEnableTime = Mathf.Max(e.m_fEnableTime, Time.time+wait);
            return;
        }

        e = attacker.gameObject.AddComponent<EffectDead>();
        e.m_Ar = ar;
        e.enabled = false;
        e.m_fEnableTime = Time.time + wait;
        m_Effects.Add(e);

        EffectBuff b = attacker.gameObject.GetComponent<EffectBuff>();
        if( b != null ){
            b.m_Ar = (BattleAI.BuffResult.Empty);
            b.enabled = true;
        }
    }

    /// <summary>
    /// The actor is activated before the reborn effect is added so the component can run. A reborn
    /// already in progress makes later results a no-op.
    /// </summary>
    private void CreateRebornResult(BattleAI.RebornResult ar, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null ){ return; }
        if( attacker.gameObject.GetComponent<EffectReborn>() != null ){ return; }

        attacker.gameObject.SetActive(true);
        EffectBase e = attacker.gameObject.AddComponent<EffectReborn>();
        e.m_Ar = ar;
        e.enabled = false;
        e.m_fEnableTime = Time.time + wait;
        m_Effects.Add(e);
    }

    /// <summary>
    /// Syncs each buff state with its flag. When a state turns on, its effects are created once,
    /// provided the effect id is non-zero. When it turns off, its effects are interrupted and the
    /// key removed. For Atk and Def the sign picks the up or down effect; a change of sign while
    /// the key exists keeps the current effects, and only zero clears them.
    /// </summary>
    private void CreateBuffResult(BattleAI.BuffResult ar, BattleAI.AttackResult attackresult, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null )
        {
            return;
        }

        if( ar.Seal ){
            if( !attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Seal) && ar.SealEffect != 0 ){
                attacker.m_Buffs.Add(AdventurerControll.BuffState.Seal, new List<EffectBase>());
                CreateEffect(attacker.m_Buffs[AdventurerControll.BuffState.Seal], attacker, attackresult, wait, ar.SealEffect);
            }
        }else{
            if( attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Seal) ){
                foreach( var item in attacker.m_Buffs[AdventurerControll.BuffState.Seal] ){
                    if( item != null ){
                        item.Interrupt();
                    }
                }
                attacker.m_Buffs.Remove(AdventurerControll.BuffState.Seal);
            }
        }

        if( ar.Reduce ){
            if( !attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Reduce) && ar.ReduceEffect != 0 ){
                attacker.m_Buffs.Add(AdventurerControll.BuffState.Reduce, new List<EffectBase>());
                CreateEffect(attacker.m_Buffs[AdventurerControll.BuffState.Reduce], attacker, attackresult, wait, ar.ReduceEffect);
            }
        }else{
            if( attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Reduce) ){
                foreach( var item in attacker.m_Buffs[AdventurerControll.BuffState.Reduce] ){
                    if( item != null ){
                        item.Interrupt();
                    }
                }
                attacker.m_Buffs.Remove(AdventurerControll.BuffState.Reduce);
            }
        }

        if( ar.ResistUp ){
            if( !attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.ResistUp) && ar.ResistUpEffect != 0 ){
                attacker.m_Buffs.Add(AdventurerControll.BuffState.ResistUp, new List<EffectBase>());
                CreateEffect(attacker.m_Buffs[AdventurerControll.BuffState.ResistUp], attacker, attackresult, wait, ar.ResistUpEffect);
            }
        }else{
            if( attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.ResistUp) ){
                foreach( var item in attacker.m_Buffs[AdventurerControll.BuffState.ResistUp] ){
                    if( item != null ){
                        item.Interrupt();
                    }
                }
                attacker.m_Buffs.Remove(AdventurerControll.BuffState.ResistUp);
            }
        }

        if( ar.Atk > 0 ){
            if( !attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Atk) && ar.AtkUpEffect != 0 ){
                attacker.m_Buffs.Add(AdventurerControll.BuffState.Atk, new List<EffectBase>());
                CreateEffect(attacker.m_Buffs[AdventurerControll.BuffState.Atk], attacker, attackresult, wait, ar.AtkUpEffect);
            }
        }else if( ar.Atk < 0 ){
            if( !attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Atk) && ar.AtkDownEffect != 0 ){
                attacker.m_Buffs.Add(AdventurerControll.BuffState.Atk, new List<EffectBase>());
                CreateEffect(attacker.m_Buffs[AdventurerControll.BuffState.Atk], attacker, attackresult, wait, ar.AtkDownEffect);
            }
        }else{
            if( attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Atk) ){
                foreach( var item in attacker.m_Buffs[AdventurerControll.BuffState.Atk] ){
                    if( item != null ){
                        item.Interrupt();
                    }
                }
                attacker.m_Buffs.Remove(AdventurerControll.BuffState.Atk);
            }
        }

        if( ar.Def > 0 ){
            if( !attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Def) && ar.DefUpEffect != 0 ){
                attacker.m_Buffs.Add(AdventurerControll.BuffState.Def, new List<EffectBase>());
                CreateEffect(attacker.m_Buffs[AdventurerControll.BuffState.Def], attacker, attackresult, wait, ar.DefUpEffect);
            }
        }else if( ar.Def < 0 ){
            if( !attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Def) && ar.DefDownEffect != 0 ){
                attacker.m_Buffs.Add(AdventurerControll.BuffState.Def, new List<EffectBase>());
                CreateEffect(attacker.m_Buffs[AdventurerControll.BuffState.Def], attacker, attackresult, wait, ar.DefDownEffect);
            }
        }else{
            if( attacker.m_Buffs.ContainsKey(AdventurerControll.BuffState.Def) ){
                foreach( var item in attacker.m_Buffs[AdventurerControll.BuffState.Def] ){
                    if( item != null ){
                        item.Interrupt();
                    }
                }
                attacker.m_Buffs.Remove(AdventurerControll.BuffState.Def);
            }
        }

        // Every buff effect on the actor is enabled now, overriding the delayed start CreateEffect
        // gave it.
        foreach( List<EffectBase> items in attacker.m_Buffs.Values ){
            foreach( var item in items ){
                if( item != null && item.enabled == false ){
                    item.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Like CreateDeadResult: a second drop on the same actor only delays the existing effect.
    /// </summary>
    private void CreateDropResult(BattleAI.DropResult ar, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null )
        {
            return;
        }

        EffectBase e = attacker.gameObject.GetComponent<EffectDrop>();
        if( e != null )
        {
            e.m_fEnableTime = Mathf.Max(e.m_fEnableTime, Time.time+wait);
            return;
        }

        e = attacker.gameObject.AddComponent<EffectDrop>();
        e.m_Ar = ar;
        e.enabled = false;
        e.m_fEnableTime = Time.time + wait;
        m_Effects.Add(e);
    }

    /// <summary>
    /// Starts a new wave. Shields from the last wave are cleared along with their record,
    /// InitMonster redraws the enemies, and each visible enemy gets an entry animation that starts
    /// enabled. A boss wave re-picks the music and may show the warning.
    /// </summary>
    private void CreateMonsterResult(BattleAI.MonsterResult ar)
    {
        m_ShieldTemps.Clear();
        if( m_ShieldBG != null ){
            Destroy(m_ShieldBG.gameObject);
            m_ShieldBG = null;
        }
        for( int i = 0; i < m_Shields.Length; i++ ){
            if( m_Shields[i] != null ){
                Destroy(m_Shields[i].gameObject);
                m_Shields[i] = null;
            }
        }
        InitMonster(ar);

        for( int i = 0; i < m_Enemys.Length; i++ )
        {
            if( !m_Enemys[i].gameObject.activeInHierarchy ){
                continue;
            }
            EffectBase e = m_Enemys[i].gameObject.AddComponent<EffectMonster>();
            e.m_Ar = ar;
            m_Effects.Add(e);
        }

        if( m_BattleAI.Boss ){
            OnMusic();
        }
    }
    
    private void CreateRuneResult(BattleAI.RuneResult ar, float wait)
    {
        // The rune change runs as a coroutine in SkillOrderSet, with the same delay as the other
        // results of this attack.
        StartCoroutine(SkillOrderSet.ChangeRune(ar, wait));
    }

    /// <summary>
    /// One limit effect lives on the first hero. It is created only when the limit turns on, gets
    /// each new result, and is cancelled when the limit turns off.
    /// </summary>
    private void CreateLimitResult(BattleAI.LimitResult ar)
    {
        EffectLimit e = m_Adventurers[0].GetComponent<EffectLimit>();
        if( ar.limit && e == null ){
            e = m_Adventurers[0].gameObject.AddComponent<EffectLimit>();
        }
        if( e != null ){
            e.m_Ar = ar;
        }

        if( !ar.limit && e != null ){
            e.CancelLimit();
        }
    }

    /// <summary>
    /// Works out which shield changed by removing the new values from the previous list. Example:
    /// previous shields [1,2] are stored as [2,1]; the new result [2] removes 2, leaving 1 as the
    /// change type. Only if shields were already shown is the change animated; otherwise the icons
    /// are drawn at once.
    /// </summary>
    private void CreateShieldResult(BattleAI.ShieldResult ar, float wait)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null ){ return; }

        bool hasShield = m_ShieldTemps.Count > 0;
        int shieldChangeType = 0;
        for( int k = 0 ; k < ar.shields.Length ; k++ ){
            // Remove drops only the first match, so duplicate values are consumed one per new
            // shield.
            if( m_ShieldTemps.Contains(ar.shields[k]) ){ m_ShieldTemps.Remove(ar.shields[k]); }
        }
        if( m_ShieldTemps.Count > 0 ){ shieldChangeType = m_ShieldTemps[0]; }
        m_ShieldTemps.Clear();
        for( int i = ar.shields.Length - 1; i >= 0; i-- )
        {
            m_ShieldTemps.Add(ar.shields[i]);
        }

        if( hasShield )
        {
            EffectShield s = attacker.gameObject.AddComponent<EffectShield>();
            s.m_Ar = ar;
            s.enabled = false;
            s.m_fEnableTime = Time.time + wait;
            s.m_EffectType = shieldChangeType;
            m_Effects.Add(s);
        }
        else
        {
            UpdateShield(ar);
        }
    }

    /// <summary>
    /// Draws the shields over the owner. An empty list clears the background, all icons and the
    /// stored values. Otherwise the slots are filled from the last index down, so only the first
    /// five values are shown.
    /// </summary>
    public void UpdateShield(BattleAI.ShieldResult ar)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null ){ return; }

        if( ar.shields.Length <= 0 )
        {
            m_ShieldTemps.Clear();
            if( m_ShieldBG != null ){
                Destroy(m_ShieldBG.gameObject);
                m_ShieldBG = null;
            }
            for( int i = 0; i < m_Shields.Length; i++){
                if( m_Shields[i] != null ){
                    Destroy(m_Shields[i].gameObject);
                    m_Shields[i] = null;
                }
            }
        }
        else
        {
            if( m_ShieldBG == null ){
                m_ShieldBG = (Instantiate(m_CachedShieldBG) as UISprite);
                m_ShieldBG.gameObject.transform.parent = attacker.gameObject.transform;
                m_ShieldBG.gameObject.transform.localPosition = new Vector3(0, 50, -5);
                // The background is created once per shield set and scaled to 200 by 63 behind the
                // icons.
                m_ShieldBG.gameObject.transform.localScale = new Vector3(200, 63, 1);
            }
            int j = 0;
            for( int i = m_Shields.Length - 1; i >= 0; i-- )
            {
                if( i < ar.shields.Length ){
                    if( m_Shields[i] == null ){
                        m_Shields[i] = Instantiate(m_CachedShield) as UISprite;
                        m_Shields[i].gameObject.transform.parent = attacker.gameObject.transform;
                    }
                    if( ar.shields[i] == 1 ){
                        m_Shields[i].spriteName = "0336";
                    }else if( ar.shields[i] == 2 ){
                        m_Shields[i].spriteName = "0337";
                    }else{
                        m_Shields[i].spriteName = "0338";
                    }
                    // j counts the icons already placed, so x = -60 + 60j. With two shields,
                    // shields[1] goes to x -60 and shields[0] to x 0.
                    m_Shields[i].gameObject.transform.localPosition = new Vector3(-60 + 60 * j, 50, -10);
                    m_Shields[i].MakePixelPerfect();
                    j++;
                }else if( m_Shields[i] != null ){
                    Destroy(m_Shields[i].gameObject);
                    m_Shields[i] = null;
                }
            }
        }
    }

    /// <summary>
    /// The puzzle animation starts enabled on its owner and is tracked with this round's effects.
    /// </summary>
    private void CreatePuzzleResult(BattleAI.PuzzleResult ar)
    {
        AdventurerControll attacker = GetControllByIndex(ar.owner);
        if( attacker == null ){ return; }

        EffectPuzzle b = attacker.gameObject.AddComponent<EffectPuzzle>();
        b.m_Ar = ar;
        m_Effects.Add(b);
    }

    private void CreateBonusLinkResult(BattleAI.BonusLinkResult ar)
    {
        m_BonusLink.SetData(ar.BonusLinks);
    }

    /// <summary>
    /// Plays one of two sounds: the all-clear sound when all is true, the normal one otherwise.
    /// Nothing plays if the clip fails to load.
    /// </summary>
    public void SetEliminate(bool all)
    {
		AudioClip eliminate = null;
		if( all ){
			// 全點, 閃電
			eliminate = GData.dataLoadManager.LoadAsAudioClip("Data/snd915");
		}else{
			// 一般
			eliminate = GData.dataLoadManager.LoadAsAudioClip("Data/snd914");
		}
        if( eliminate != null ){
			NGUITools.PlaySound(eliminate);
		}
    }

    /// <summary>
    /// Retries LoadOrder(0) once per frame until the AI accepts it, then saves the orders.
    /// </summary>
    public IEnumerator CancelLimit()
    {
        while( !m_BattleAI.LoadOrder((short)0) ){ yield return null; }
        SaveOrder();
    }

    /// <summary>
    /// Saves the seed next to the orders so LoadOrder replays them only for the same battle. The
    /// orders are stored comma-joined with a trailing comma.
    /// </summary>
    public void SaveOrder()
    {
        PlayerPrefs.SetInt("BattleSeed", m_CreateBattle.seed);
        PlayerPrefs.SetString("BattleOrder", ProtocolBase.ArrayToString(m_BattleAI.Orders) + ",");
    }

    /// <summary>
    /// Returns false without touching the AI when the seed differs, nothing is saved, or the text
    /// fails to parse. On success it replays the saved orders and then a single 0, as CancelLimit
    /// does.
    /// </summary>
    protected bool LoadOrder()
    {
        if (PlayerPrefs.GetInt("BattleSeed", 0) != m_CreateBattle.seed)
            return false;

        string order = PlayerPrefs.GetString("BattleOrder", string.Empty);
        short[] array = null;
        if (order == string.Empty || !ProtocolBase.ParseArray(ref order, out array))
            return false;

        m_BattleAI.LoadOrder(array);
        m_BattleAI.LoadOrder((short)0);
        return true;
    }

    public void WarningDestory()
    {
        // Calls OnStart by message on this object's components.
        SendMessage( "OnStart" );
    }

    /// <summary>
    /// Plays rounds until ExecuteMain returns false. Input cameras stay off meanwhile; the game
    /// waits for any rune clear or flight before starting. Each round turns the AI's action results
    /// into effects, waits until all are enabled, then waits until the non-buff ones are gone.
    /// </summary>
    public IEnumerator OnStart()
    {
		GData.m_CameraBattle.enabled = false;
        m_RuneCamera.enabled         = false;
        while( SkillOrderSet.Eliminating || SkillOrderSet.RuneFlying ){ yield return null; }
        if( m_LinkTip.gameObject.activeSelf ){
            m_LinkTip.gameObject.SetActive( false );
        }

        while (m_BattleAI.ExecuteMain())
        {
            // Effects from the last round are dropped, and each buff's list of attack results is
            // emptied before new ones arrive.
            m_Effects.Clear();
            foreach (EffectBuff eb in m_BattleMainScreen.GetComponentsInChildren<EffectBuff>())
                eb.m_AttackResults.Clear();

            // wait2 is when the next attacker starts and grows by 0.2 s after each attack not cast
            // together. wait is when the current attack's results play, and every non-attack
            // result uses it. Example: attack A starts at 0 with a 0.6 s start time, so its
            // results play at 0.6; attack B starts at 0.2.
            float wait = 0.0f;
            float wait2 = 0.0f;
            int count = 0;
            BattleAI.AttackResult attackresult = null;
            foreach (BattleAI.ActionResult ar in m_BattleAI.m_ActionResules)
            {
                if (ar is BattleAI.AttackResult) ++count;
                if (ar is BattleAI.AttackResult)
                {
                    BattleAI.AttackResult _ar = ar as BattleAI.AttackResult;
                    attackresult = _ar;
                    wait = CreateAttackResult(_ar, wait2);
                }
                else if( ar is BattleAI.MissResult )
                {
                    CreateMissResult(ar as BattleAI.MissResult, wait);
                }
                else if (ar is BattleAI.HPResult)
                {
                    CreateHPResult(ar as BattleAI.HPResult, wait);
                }
                else if (ar is BattleAI.HurtResult)
                {
                    CreateHurtResult(ar as BattleAI.HurtResult, wait);
                }
                else if (ar is BattleAI.DeadResult)
                {
                    CreateDeadResult(ar as BattleAI.DeadResult, wait);
                }
                else if (ar is BattleAI.RebornResult)
                {
                    CreateRebornResult(ar as BattleAI.RebornResult, wait);
                }
                else if( ar is BattleAI.BuffResult )
                {
                    // A buff result borrows the last attack result seen in this round, or null if
                    // none came before it.
                    CreateBuffResult(ar as BattleAI.BuffResult, attackresult, wait);
                }
                else if (ar is BattleAI.DropResult)
                {
                    CreateDropResult(ar as BattleAI.DropResult, wait);
                }
                else if( ar is BattleAI.MonsterResult )
                {
                    CreateMonsterResult(ar as BattleAI.MonsterResult);
                }
                else if( ar is BattleAI.RuneResult )
                {
                    CreateRuneResult(ar as BattleAI.RuneResult, wait);
                }
                else if (ar is BattleAI.LimitResult)
                {
                    CreateLimitResult(ar as BattleAI.LimitResult);
                }
                else if( ar is BattleAI.ShieldResult )
                {
                    CreateShieldResult(ar as BattleAI.ShieldResult, wait);
                }
                else if( ar is BattleAI.PuzzleResult )
                {
                    CreatePuzzleResult(ar as BattleAI.PuzzleResult);
                }
                else if (ar is BattleAI.BonusLinkResult)
                {
                    CreateBonusLinkResult(ar as BattleAI.BonusLinkResult);
                }

                // An attack cast together with the next one leaves wait2 unchanged, so both
                // attackers start at the same time.
                if( ar is BattleAI.AttackResult && !(ar as BattleAI.AttackResult).magicdata.CastTogether() )
                {
                    wait2 += 0.200f;
                }
            }

            while (!EnableEffects())
                yield return null;

            foreach (EffectBase effect in m_Effects)
            {
                if (effect != null && effect.enabled == false)
                    effect.enabled = true;
            }

            // Keeps the round going while any non-buff effect still exists.
            while (HasEffect())
                yield return null;

            // The rune-change row is rebuilt after every round, since the next change may differ.
            SetRuneFlop();
        }


        // With no winner, buffs are switched back on, cooldowns and attack values refreshed, and
        // input cameras re-enabled for the next turn. A decided battle starts its result sequence
        // and switches the music.
        BattleAI.Winner winner = m_BattleAI.GetWinnder();
        if( winner == BattleAI.Winner.NONE )
        {
            foreach (EffectBuff eb in m_BattleMainScreen.GetComponentsInChildren<EffectBuff>())
                eb.enabled = true;
            SetCooldown();
            SetAtk();
            GData.m_CameraBattle.enabled = true;
            m_RuneCamera.enabled         = true;
        }
        else if( winner == BattleAI.Winner.ENEMY )
        {
            StartCoroutine(YouLose());
            OnMusic(false);
        }
        else if( winner == BattleAI.Winner.SELF )
        {
            StartCoroutine(YouWin());
            OnMusic(false);
        }
    }

    /// <summary>
    /// Reports the result, unless a loading screen is up, in which case nothing is sent. PVP sends
    /// the orders alone; other battles also flag a win. Used as the ask windows' callback, it
    /// returns true only when no reborn prompt exists.
    /// </summary>
    private bool SendBattleFinish()
    {
        if (NowLoading.g_Instance != null)
            return CommonAskWnd.Get("AskBattleReborn") == null;

        if (m_isPVP)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_PVPBattleResult() { orders = m_BattleAI.Orders }, this);
        }
        else
        {
            C2M_BattleResult finish = new C2M_BattleResult();
            if( m_BattleAI.GetWinnder() == BattleAI.Winner.SELF ){
                finish.bIsWin = true;
            }
            finish.orders = m_BattleAI.Orders;
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(finish, this);
        }

        return CommonAskWnd.Get("AskBattleReborn") == null;
    }

    /// <summary>
    /// Plays the lose banner in stages: a slide-in, four scale-and-color steps, a pause and a
    /// rotation. Each stage polls its tweens' enabled flags until they switch themselves off.
    /// m_LoseScale and m_LoseColor need at least four entries.
    /// </summary>
    IEnumerator YouLose()
    {
        while (DialogWnd.g_Instance != null)
            yield return null;

        m_LoseWinBGButton.gameObject.SetActive(true);
        m_LoseWinBGButton.enabled = false;

        m_LosePosition.gameObject.SetActive(true);
        m_LosePosition.enabled = true;
        while (m_LosePosition.enabled)
        {
            yield return null;
        }

        m_LoseScale[0].gameObject.SetActive(true);
        m_LoseScale[0].enabled = true;
        m_LoseColor[0].enabled = true;
        while (m_LoseScale[0].enabled || m_LoseColor[0].enabled)
        {
            yield return null;
        }

        m_LoseScale[1].gameObject.SetActive(true);
        m_LoseScale[1].enabled = true;
        m_LoseColor[1].enabled = true;
        while (m_LoseScale[1].enabled || m_LoseColor[1].enabled)
        {
            yield return null;
        }

        m_LoseScale[2].gameObject.SetActive(true);
        m_LoseScale[2].enabled = true;
        m_LoseColor[2].enabled = true;
        while (m_LoseScale[2].enabled || m_LoseColor[2].enabled)
        {
            yield return null;
        }

        m_LoseScale[3].gameObject.SetActive(true);
        m_LoseScale[3].enabled = true;
        m_LoseColor[3].enabled = true;
        while (m_LoseScale[3].enabled || m_LoseColor[3].enabled)
        {
            yield return null;
        }

        // The pivot moves to the bottom-left corner before the rotation plays.
        m_LoseE.pivot = UIWidget.Pivot.BottomLeft;
        yield return new WaitForSeconds(0.3f);

        m_LoseRotation.enabled = true;
        while (m_LoseRotation.enabled)
        {
            yield return null;
        }

        CommonAskWnd ask = null;
		// The prompt depends on the point group. Group 5000 gets a plain "YOU LOSE" box where both
		// buttons report the result. Groups other than 4000 get a yes/no reborn offer with its
		// price. Group 4000 gets a plain box with string 383.
		if(m_PointData.uGroup == 5000u){
			ask = CommonAskWnd.CreateCommonAskWnd(string.Empty,
                                                    "YOU LOSE",
                                                    SendBattleFinish,
                                                    SendBattleFinish);
		}else if( m_PointData.uGroup != 4000u ){
            ask = CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(368).pString,
                string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(369).pString, TELRELIN.GameData._PRICEDATA_.GetReborn()),
                OnReborn, SendBattleFinish);
            // The reborn prompt's mask stops catching clicks, and the prompt is named so
            // OnDestroy, SendBattleFinish and OpenBuyPoint can find it.
            ask.m_BlackMark.collider.enabled = false;
            ask.name = "AskBattleReborn";
        }else{
            ask = CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(383).pString,
                SendBattleFinish, SendBattleFinish);
        }
    }

    /// <summary>
    /// Asks the server to revive at the current order count. The reply arrives in M2C_BattleReborn,
    /// which clears the prompts itself.
    /// </summary>
    private bool OnReborn()
    {
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_BattleReborn() { order_count = (short)m_BattleAI.Orders.Length });
        return false;
    }

    /// <summary>
    /// A ticket of 0 opens the point shop and leaves the prompt in place. Any other ticket revives:
    /// the order count and ticket are recorded, the AI loads the ticket, rounds restart, orders are
    /// saved, fallen heroes get a reborn effect and the lose banner is hidden.
    /// </summary>
    public void M2C_BattleReborn(M2C_BattleReborn protocol)
    {
        if( protocol.ticket == 0 ){
            StartCoroutine(OpenBuyPoint());
            return;
        }
        CommonAskWnd.Clear();
        m_BlackMask.SetActive(false);
        AudioClip yes = null;
        yes = GData.dataLoadManager.LoadAsAudioClip("Data/snd904");
        if (yes != null)
        {
			NGUITools.PlaySound(yes);
        }

        // Each revive appends the pair (order count, ticket). Empty tickets, 12 orders and ticket
        // 7 give [12, 7].
        List<short> can_reborn = new List<short>(m_CreateBattle.reborn_ticket);
        can_reborn.Add((short)m_BattleAI.Orders.Length);
        can_reborn.Add(protocol.ticket);
        m_CreateBattle.reborn_ticket = can_reborn.ToArray();
        if( GData.m_CameraTalk.GetComponent<Grayscale>() ){
            Destroy(GData.m_CameraTalk.GetComponent<Grayscale>());
        }
        m_BattleAI.LoadOrder(protocol.ticket);
        StartCoroutine(OnStart());
        SaveOrder();

        // Only heroes that are inactive are revived. m_Effects is cleared when OnStart plays its
        // next round.
        for( int i = 0; i < m_Adventurers.Length && i < m_CreateBattle.heros.Length; i++ )
        {
            if( m_Adventurers[i].gameObject.activeInHierarchy ){ continue; }
            m_Adventurers[i].gameObject.SetActive(true);
            m_Effects.Add(m_Adventurers[i].gameObject.AddComponent<EffectReborn>());
        }

        m_LoseWinBGButton.gameObject.SetActive(false);
        m_LosePosition.gameObject.SetActive(false);
        foreach( var item in m_LoseScale ){
            item.gameObject.SetActive(false);
        }

        OnMusic(false);
    }

    /// <summary>
    /// Opens the point shop as the next window and hides the reborn prompt. The prompt returns once
    /// neither the shop nor the rules help is the current window.
    /// </summary>
    IEnumerator OpenBuyPoint()
    {
        m_BlackMask.SetActive(true);
        BuyPointControll wnd = BuyPointControll.Create();
        wnd.transform.parent = m_Pop.transform;
        wnd.transform.position = new Vector3(0,0,-10);
        wnd.m_Background.SetActive(true);
        NGUITools.SetLayer(wnd.gameObject, m_Pop.gameObject.layer);
        wnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
        CommonAskWnd ask = CommonAskWnd.Get("AskBattleReborn");
        if( ask != null ){ ask.gameObject.SetActive(false); }
        while( m_MainScreenControll.m_NowWnd is BuyPointControll || m_MainScreenControll.m_NowWnd is RulesHelpControll ){
            yield return null;
        }
        if( ask != null ){ ask.gameObject.SetActive(true); }
    }

    /// <summary>
    /// Plays the win banner in three scale-and-color stages after a slide-in. It then starts the
    /// two blink objects and finally makes the background button clickable. m_WinScale, m_WinColor
    /// and m_WinBlin need enough entries.
    /// </summary>
    IEnumerator YouWin()
    {
        while (DialogWnd.g_Instance != null)
            yield return null;

        m_LoseWinBGButton.gameObject.SetActive(true);
        m_LoseWinBGButton.enabled = false;

        m_WinPosition.gameObject.SetActive(true);
        m_WinPosition.enabled = true;
        while (m_WinPosition.enabled)
        {
            yield return null;
        }

        m_WinScale[0].gameObject.SetActive(true);
        m_WinScale[0].enabled = true;
        m_WinColor[0].enabled = true;
        while (m_WinScale[0].enabled || m_WinColor[0].enabled)
        {
            yield return null;
        }

        m_WinScale[1].gameObject.SetActive(true);
        m_WinScale[1].enabled = true;
        m_WinColor[1].enabled = true;
        while (m_WinScale[1].enabled || m_WinColor[1].enabled)
        {
            yield return null;
        }

        m_WinScale[2].gameObject.SetActive(true);
        m_WinScale[2].enabled = true;
        m_WinColor[2].enabled = true;
        while (m_WinScale[2].enabled || m_WinColor[2].enabled)
        {
            yield return null;
        }

        m_WinBlin[0].SetActive(true);
        m_WinBlin[1].SetActive(true);
        m_LoseWinBGButton.enabled = true;
    }

    /// <summary>
    /// Shows the menu page of the pause panel. The round reads "Battle r/n", where n is the number
    /// of rounds this point has for m_NowType. Drop icons are shown one per drop, so 2 drops show
    /// the first two.
    /// </summary>
    private void OpenMenu()
    {
        m_Menu.transform.parent.gameObject.SetActive(true);
        m_Menu.gameObject.SetActive(true);
        m_System.gameObject.SetActive(false);
        m_MenuVestigesName.text = m_VestigesData.pBookName;
        m_MenuPointName.text = m_PointData.pName;
        m_MenuRound.text = "Battle "+m_BattleAI.m_Round+"/"+m_PointData.nRound(m_NowType).Length;
        m_MenuMoney.text = m_BattleAI.m_GainMoney.ToString();
        m_MenuExp.text = m_BattleAI.m_GainExp.ToString();
        for( int i = 0; i < m_MenuDrop.Length; i++ ){
            m_MenuDrop[i].gameObject.SetActive(m_BattleAI.m_Drops.Count > i);
        }
    }

    /// <summary>
    /// Shows the system page. For each setting both buttons are renamed to its preference key so
    /// OnSystemOn and OnSystemOff can use the name as the key. Only the button that changes the
    /// current state stays clickable. Every setting defaults to on.
    /// </summary>
    private void OpenSystem()
    {
        m_Menu.transform.parent.gameObject.SetActive(true);
        m_Menu.gameObject.SetActive(false);
        m_System.gameObject.SetActive(true);
        {
            m_SystemOff[0].name = "SystemMusic";
            m_SystemOn[0].name = "SystemMusic";
            string key = "SystemMusic";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[0].spriteName = on ? "0070" : "0073";
            m_SystemOff[0].spriteName = on ? "0073" : "0070";
            m_SystemOn[0].collider.enabled = !on;
            m_SystemOff[0].collider.enabled = on;
        }
        {
            m_SystemOff[1].name = "SystemSound";
            m_SystemOn[1].name = "SystemSound";
            string key = "SystemSound";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[1].spriteName = on ? "0070" : "0073";
            m_SystemOff[1].spriteName = on ? "0073" : "0070";
            m_SystemOn[1].collider.enabled = !on;
            m_SystemOff[1].collider.enabled = on;
        }
        {
            m_SystemOff[2].name = "SystemElement";
            m_SystemOn[2].name = "SystemElement";
            string key = "SystemElement";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[2].spriteName = on ? "0070" : "0073";
            m_SystemOff[2].spriteName = on ? "0073" : "0070";
            m_SystemOn[2].collider.enabled = !on;
            m_SystemOff[2].collider.enabled = on;
        }
        {
            m_SystemOff[3].name = "SystemType";
            m_SystemOn[3].name = "SystemType";
            string key = "SystemType";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[3].spriteName = on ? "0070" : "0073";
            m_SystemOff[3].spriteName = on ? "0073" : "0070";
            m_SystemOn[3].collider.enabled = !on;
            m_SystemOff[3].collider.enabled = on;
        }
        {
            m_SystemOff[4].name = "SystemEffect";
            m_SystemOn[4].name = "SystemEffect";
            string key = "SystemEffect";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[4].spriteName = on ? "0070" : "0073";
            m_SystemOff[4].spriteName = on ? "0073" : "0070";
            m_SystemOn[4].collider.enabled = !on;
            m_SystemOff[4].collider.enabled = on;
        }
        {
            m_SystemOff[5].name = "SystemCast";
            m_SystemOn[5].name = "SystemCast";
            string key = "SystemCast";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[5].spriteName = on ? "0070" : "0073";
            m_SystemOff[5].spriteName = on ? "0073" : "0070";
            m_SystemOn[5].collider.enabled = !on;
            m_SystemOff[5].collider.enabled = on;
        }
        {
            m_SystemOff[6].name = "SystemPuzzle";
            m_SystemOn[6].name = "SystemPuzzle";
            string key = "SystemPuzzle";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[6].spriteName = on ? "0070" : "0073";
            m_SystemOff[6].spriteName = on ? "0073" : "0070";
            m_SystemOn[6].collider.enabled = !on;
            m_SystemOff[6].collider.enabled = on;
        }
        {
            m_SystemOff[7].name = "SystemBattleTip";
            m_SystemOn[7].name = "SystemBattleTip";
            string key = "SystemBattleTip";
            bool on = PlayerPrefs.GetInt(key, 1) != 0;
            m_SystemOn[7].spriteName = on ? "0070" : "0073";
            m_SystemOff[7].spriteName = on ? "0073" : "0070";
            m_SystemOn[7].collider.enabled = !on;
            m_SystemOff[7].collider.enabled = on;
        }
    }

    /// <summary>
    /// Finds the clicked button's slot and ignores objects that are not in the list. It stores 1
    /// under the button's name, then swaps sprites and colliders so only the off button can be
    /// clicked.
    /// </summary>
    private void OnSystemOn(GameObject go)
    {
        int i;
        for( i = 0 ; i < m_SystemOn.Length ; i++ ){
            if( m_SystemOn[i].gameObject == go ){
                break;
            }
        }
        if( i >= m_SystemOn.Length ){ return; }
        PlayerPrefs.SetInt(go.name, 1);
        m_SystemOn[i].collider.enabled = false;
        m_SystemOn[i].spriteName = "0070";
        m_SystemOff[i].collider.enabled = true;
        m_SystemOff[i].spriteName = "0073";
    }

    /// <summary>
    /// Mirror of OnSystemOn: stores 0 and leaves only the on button clickable.
    /// </summary>
    private void OnSystemOff(GameObject go)
    {
        int i;
        for( i = 0 ; i < m_SystemOff.Length ; i++ ){
            if( m_SystemOff[i].gameObject == go ){
                break;
            }
        }
        if( i >= m_SystemOff.Length ){ return; }
        PlayerPrefs.SetInt(go.name, 0);
        m_SystemOff[i].collider.enabled = false;
        m_SystemOff[i].spriteName = "0070";
        m_SystemOn [i].collider.enabled = true;
        m_SystemOn [i].spriteName = "0073";
    }

    private void OnSystemMusic()
    {
        // Re-picks the music for the new setting without spawning the boss warning.
        OnMusic(false);
    }

    /// <summary>
    /// Shows an actor's element badge only when the setting is on and its type is above 0.
    /// </summary>
    private void OnSystemElement()
    {
        bool enable = !(PlayerPrefs.GetInt("SystemElement", 1) == 0);
        for( int i = 0 ; i < m_Adventurers.Length ; i++ ){
            if( m_Adventurers[i] != null ){
                m_Adventurers[i].m_Element.gameObject.SetActive(enable && (m_Adventurers[i].m_cType > 0));
            }
        }
        for( int i = 0 ; i < m_Enemys.Length ; i++ ){
            if( m_Enemys[i] != null ){
                m_Enemys[i].m_Element.gameObject.SetActive(enable && (m_Enemys[i].m_cType > 0));
            }
        }
    }

    /// <summary>
    /// Reads SystemType but toggles the same m_Element badges under the same type condition as
    /// OnSystemElement.
    /// </summary>
    private void OnSystemType()
    {
        bool enable = !(PlayerPrefs.GetInt("SystemType", 1) == 0);
        for( int i = 0 ; i < m_Adventurers.Length ; i++ ){
            if( m_Adventurers[i] != null ){
                m_Adventurers[i].m_Element.gameObject.SetActive(enable && (m_Adventurers[i].m_cType > 0));
            }
        }
        for( int i = 0 ; i < m_Enemys.Length ; i++ ){
            if( m_Enemys[i] != null ){
                m_Enemys[i].m_Element.gameObject.SetActive(enable && (m_Enemys[i].m_cType > 0));
            }
        }
    }

    /// <summary>
    /// Shows or hides each hero's puzzle widget. Slots without one are skipped.
    /// </summary>
    private void OnSystemPuzzle()
    {
        bool enable = !(PlayerPrefs.GetInt("SystemPuzzle", 1) == 0);
        for( int i = 0 ; i < m_Adventurers.Length ; i++ ){
            if( m_Adventurers[i] != null && m_Adventurers[i].m_Puzzle != null ){
                m_Adventurers[i].m_Puzzle.gameObject.SetActive(enable);
            }
        }
    }

    private void OnBattleTip()
    {
        // Also called from Start, so a disabled tip is hidden from the first frame.
        bool enable = !(PlayerPrefs.GetInt("SystemBattleTip", 1) == 0);
        m_BattleTip1.SetActive(enable);
    }

	/// <summary>
	/// Back steps out one level: from the system page to the menu page, and from the menu page the
	/// whole panel closes.
	/// </summary>
	public void TouchBack()
	{
		if( m_System.gameObject.activeInHierarchy ){
			OpenMenu();
        }else if( m_Menu.gameObject.activeInHierarchy ){
			m_Menu.transform.parent.gameObject.SetActive(false);
		}
	}

    private void QuitBattle()
    {
        // Confirming sends the result right away through SendBattleFinish.
        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(202).pString, SendBattleFinish, null);
    }

    /// <summary>
    /// Cycles the speed 1.2 to 1.5 to 2.0 and back to 1.2, labelled X1, X2 and X4, and saves it for
    /// Open. Any other timeScale value leaves the speed unchanged.
    /// </summary>
    public void ChangeSpeed()
    {
        if( Time.timeScale == 1.2f ){
            m_Speed.text = "X2";
            PlayerPrefs.SetFloat("BattleSpeed", 1.5f);
            Time.timeScale = 1.5f;
        }else if( Time.timeScale == 1.5f ){
            m_Speed.text = "X4";
            PlayerPrefs.SetFloat("BattleSpeed", 2.0f);
            Time.timeScale = 2.0f;
        }else if( Time.timeScale == 2.0f ){
            m_Speed.text = "X1";
            PlayerPrefs.SetFloat("BattleSpeed", 1.2f);
            Time.timeScale = 1.2f;
        }
    }
}
