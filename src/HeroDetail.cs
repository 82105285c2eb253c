/*
 * Drives a hero detail window: it fills labels and sprites from a player-owned hero record or from
 * static hero data, and lets the player flip between a stats panel and an introduction panel by
 * swipe or button. Resume and Open rebuild the view from m_HeroData, preferring the fresh copy in
 * GData.PlayerParams.m_Heros. Actions that leave the window, start a server request or start a
 * slide set the shared static MainScreenControll.g_Lock. The code that clears it again
 * (DragEffect, LockResponse, Open) must run afterwards, or other taps stay blocked. Coroutines run
 * text marquees, a rare-hero stamp, head-variant swaps, a Facebook share and a timed rub-the-head
 * minigame whose cooldown is shown in hours and minutes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Newtonsoft.Json;
using TELRELIN;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Object = UnityEngine.Object;


public class HeroDetail : BaseWnd
{
    /// <summary>
    /// Left and right arrows are toggled as a pair so that only the arrow leading to the other
    /// panel is visible: left in the introduction panel, right in the data panel.
    /// </summary>
    public GameObject m_DetailLeftBtn;
    public GameObject m_DetailRightBtn;
    public GameObject m_DetailData;
    public GameObject m_DetailIntroduction;
    public GameObject m_ShareBtn;
    public GameObject m_LockBtn; 
    public GameObject m_CombineBtn;
    public BoxCollider m_DragBox;
    public GameObject m_Action;
    public GameObject m_ActionSD;
    public UISprite m_ActionMask;
    public UISprite m_ActionSDMask;
    public GameObject m_SuperRareTamp;
	public UISprite m_Rare;
    public UISprite m_SD;
    public UISpriteAnimation m_SDAnime;
    public SDWalk m_SDWalk;
    public UISprite m_Lock;
    public PuzzleSet m_PuzzleSet; 
    public PuzzleSet m_PuzzleDetail;
    public UILabel m_PuzzleName; 
    public UILabel m_PuzzleContent;
    public UILabel m_CV;
    /// <summary>
    /// Minimum horizontal drag delta, in the units OnDrag receives, that counts as a swipe; smaller
    /// drags are ignored.
    /// </summary>
    public float m_DragSpacing = 10.0f;
    public float m_MarqueeSpeed = 0.5f;//走马灯的  移动速度
    /// <summary>
    /// StampEffect walks indices 0 to 8 of both this array and m_SuperRareAlpha, so all nine slots
    /// of each must be assigned in the prefab.
    /// </summary>
    public TweenScale[] m_SuperRareScale = new TweenScale[9];
    public TweenAlpha[] m_SuperRareAlpha = new TweenAlpha[9];
    /// <summary>
    /// StampEffect spawns one particle effect at each of the two entries, so both must be set.
    /// </summary>
    public GameObject[] m_Star = new GameObject[2];
    /// <summary>
    /// Row index into the hero's dialog table used when OnDialog is called with type 4.
    /// </summary>
    public int m_Dialog;
    /// <summary>
    /// When true, SetData registers an unseen hero in the player's hero book and may pop up the
    /// newly unlocked vestige entries.
    /// </summary>
    public bool m_IsOpenPoint;
    /// <summary>
    /// One of three conditions for showing the share button; the other two are the share feature
    /// flag and a rank of at least 4.
    /// </summary>
    public bool m_IsShare;

    /// <summary>
    /// Static, so it is shared by every HeroDetail. Resume opens the gift dialog while it is set,
    /// and OnDialog always clears it, so the gift line plays once.
    /// </summary>
    public static bool IsGift;

    public delegate void CloseEvent();
    /// <summary>
    /// Invoked once by Leave and then cleared, so a callback never fires for a later close.
    /// </summary>
    public CloseEvent m_Close;

    /// <summary>
    /// Resources path of the prefab that Create instantiates.
    /// </summary>
    public static string m_Path = "THSGUIEx/HeroWnd/HeroDetail";

    /// <summary>
    /// Which of the two panels is in front; DragEffect flips it only after its slide completes.
    /// </summary>
    public enum Scene
    {
        DATA,
        INTRODUCTION
    }
    public Scene m_NowScene;

    public GameObject m_Momo;
    public UILabel m_MomoHead;
    public UILabel m_MomoHeadTime;
    public GameObject m_Hand;
    public TweenPosition m_Hand_s;
    public GameObject m_MomoBar;
    public GameObject m_HandWorkBar;
    public UISprite m_test;
    public DB_HERO_DATA m_HeroData;

    //伙伴屬性
    public UILabel   m_DetailName;                              //名字
    public UILabel   m_DetailHPTitle;                           //血量
    public UILabel   m_DetailHP;
    public UILabel   m_DetailATKTitle;                          //攻擊
    public UILabel   m_DetailATK;
    public UILabel   m_DetailWISTitle;                          //智力
    public UILabel   m_DetailWIS;
    public UILabel   m_DetailCost;                              //Cost
    public UILabel   m_DetailLevel;                             //等級
    public UILabel   m_DetailFeeling;                           //好感度
    public UILabel   m_DetailPeculiarityName;                   //個性名字
    public UILabel   m_DetailPeculiarityExplain;                //個性說明
    public UILabel   m_DetailSkillName;                         //技能名字
    public UILabel   m_DetailSkillExplain;                      //技能說明
    public UILabel   m_DetailSkillLevel;                        //技能等級
    public UILabel   m_DetailHeroIntroduction;                  //伙伴介紹
    public UISprite  m_DetailHead;                              //頭像
    public UISprite m_DetailShadow;
    public HeroSet m_DetailHeroIcon;
    public UISprite m_Background;

    GameObject m_Par;
    /// <summary>
    /// Set by CheckRare so the draw voice and stamp play only once per instance.
    /// </summary>
    bool m_IsRead;
    //跑馬燈
    Vector3 m_PeculiarityExplainStartPos;
    /// <summary>
    /// Captured in Awake before any marquee moves the labels; TextRunEffect and OnDisable restore
    /// the labels to these positions.
    /// </summary>
    Vector3 m_SkillExplainStartPos;


    //換怪物按鈕
    bool bIsChangeMoning = false;

    /// <summary>
    /// Both positions are captured only when both labels exist, matching the same double check in
    /// StartTextRun and OnDisable.
    /// </summary>
    private void Awake()
    {
        if (m_DetailPeculiarityExplain != null && m_DetailSkillExplain != null)
        {
            m_PeculiarityExplainStartPos = m_DetailPeculiarityExplain.gameObject.transform.localPosition;
            m_SkillExplainStartPos = m_DetailSkillExplain.gameObject.transform.localPosition;
        }    
    }

    /// <summary>
    /// Starts one independent marquee per label; each one exits by itself if its text is short
    /// enough to fit.
    /// </summary>
    public void StartTextRun()
    {
        if (m_DetailPeculiarityExplain != null && m_DetailSkillExplain != null)
        {
            StartCoroutine(TextRunEffect(m_DetailSkillExplain, m_SkillExplainStartPos));
            StartCoroutine(TextRunEffect(m_DetailPeculiarityExplain, m_PeculiarityExplainStartPos));
        }
    }

    /// <summary>
    /// A disable can interrupt a marquee mid-scroll, so the labels are snapped back here; the
    /// coroutines themselves stop because the object is inactive.
    /// </summary>
    private void OnDisable()
    {
        if (m_DetailPeculiarityExplain != null && m_DetailSkillExplain != null)
        {
            m_DetailPeculiarityExplain.gameObject.transform.localPosition = m_PeculiarityExplainStartPos;
            m_DetailSkillExplain.gameObject.transform.localPosition = m_SkillExplainStartPos;
        }
    }

    //Create
    public static HeroDetail Create()

    {
        // The new component records its own GameObject in m_Instance, which Resume later tests to
        // decide whether a window must be rebuilt.
        HeroDetail HeroWindow = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroDetail>();
        HeroWindow.m_Instance = HeroWindow.gameObject;
        return HeroWindow;
    }
    /// <summary>
    /// Resets the window to the data panel state that DragEffect expects as its starting point.
    /// </summary>
    protected override void Init()
    {
        if (m_DetailLeftBtn != null)
        {
            m_DetailLeftBtn.SetActive(false);
        }
        if (m_DetailRightBtn != null)
        {
            m_DetailRightBtn.SetActive(true);
        }
        if (m_DetailData != null)
        {
            m_DetailData.SetActive(true);
        }
        if (m_DetailIntroduction != null)
        {
            m_DetailIntroduction.SetActive(false);
            // Parks the introduction panel at x = 720, the same off-screen x that DragEffect
            // slides from and to, so the first slide starts from the right place.
            m_DetailIntroduction.transform.localPosition =
                new Vector3(720, m_DetailIntroduction.transform.localPosition.y, m_DetailIntroduction.transform.localPosition.z);
        }
    }
    /// <summary>
    /// Re-shows the window in one of three ways: build a new instance when none exists, reactivate
    /// and reopen an inactive one, or only refresh an active one. Each branch prefers the player's
    /// current hero record, looked up by uniqID, over the cached m_HeroData so that changed values
    /// appear. The cached record is the fallback when the hero is no longer in the player's list.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            HeroDetail Wnd = Create();
            if (m_HeroData != null)
            {
                Wnd.Open();
                DB_HERO_DATA NewHeroData = new DB_HERO_DATA();
                // TryGetValue overwrites the freshly allocated placeholder, so that object is only
                // a starting value.
                if (GData.PlayerParams.m_Heros.TryGetValue(m_HeroData.uniqID, out NewHeroData))
                {
                    Wnd.SetData(NewHeroData);
                }
                else
                {
                    Wnd.SetData(m_HeroData);
                }
            }
        }
        else if (m_Instance != null && !m_Instance.activeSelf)
        {
            // The instance exists but is hidden, so it is reactivated before Open rebuilds its
            // contents.
            gameObject.SetActive(true);
            Open();
            if (m_HeroData != null)
            {
                DB_HERO_DATA NewHeroData = new DB_HERO_DATA();
                if (GData.PlayerParams.m_Heros.TryGetValue(m_HeroData.uniqID, out NewHeroData))
                {
                    SetData(NewHeroData);
                }
                else
                {
                    SetData(m_HeroData);
                }
            }
        }
        else if (m_HeroData != null)
        {
            // The window is already visible: only the data is refreshed, and the panel and scene
            // state are kept.
            DB_HERO_DATA NewHeroData = new DB_HERO_DATA();
            if (GData.PlayerParams.m_Heros.TryGetValue(m_HeroData.uniqID, out NewHeroData))
            {
                SetData(NewHeroData);
            }
            else
            {
                SetData(m_HeroData);
            }
        }
        // Runs after whichever branch above, so the gift dialog appears over the refreshed window.
        if (IsGift)
        {
            OnDialog(3, 0);
        }
    }
    /// <summary>
    /// Order matters: Init resets the panels before SetData fills them, and StartTextRun measures
    /// label text, so it must follow SetData. Clearing g_Lock at the end releases any lock set by
    /// the action that led here.
    /// </summary>
    public override void Open()
    {
        m_NowScene = Scene.DATA;
        Init();
        SetData(m_HeroData);
        StartTextRun();
        ReChickMomoHeadTime();
        MainScreenControll.g_Lock = false;
    }
    /// <summary>
    /// m_Close is cleared after the call, so a second Leave does not invoke it again before
    /// NextStep hands control back to the main screen controller.
    /// </summary>
    public override void Leave()
    {
        if (m_Close != null)
        {
            m_Close();
        }
        m_Close = null;
        m_MainScreenControll.NextStep();
    }

    //SetData
    public void SetData(DB_HERO_DATA Hero)
    {
        // A record without static hero data cannot be shown, so the view keeps whatever it showed
        // before.
        if (Hero == null || Hero.HeroData == null)
        {
            return;
        }
        m_HeroData = Hero;
        DB_HEROBOOK_DATA HeroBoodData = new DB_HEROBOOK_DATA();
        // A missing book entry only matters when the lock sprite is present, since the feeling
        // label reads the entry only in that case; the empty book then supplies a default feeling
        // value.
        if (!GData.PlayerParams.m_HeroBookList.TryGetValue(m_HeroData.heroID, out HeroBoodData) && m_Lock != null)
        {
            Debug.Log("herobook error");
            HeroBoodData = new DB_HEROBOOK_DATA();
        }

        //伙伴名字
        if (m_DetailName != null)
        {
            m_DetailName.text = Hero.HeroData.pName;
        }

        //冒险星
        string BackName = "0281";
        // Background sprite chosen by rank threshold, checked from highest down; for example, rank
        // 6 fails the 9 and 7 tests and passes >= 5, giving "0283".
        if (m_Background != null)
        {
            if (Hero.rank >= 9)
            {
                BackName = "0284";//LR
            }
            else if (Hero.rank >= 7)
            {
                BackName = "0284";//UR
            }
            else if (Hero.rank >= 5)
            {
                BackName = "0283";//SR
            }
            else if (Hero.rank >= 3)
            {
                BackName = "0282";//R
            }
            else
            {
                BackName = "0281";//N
            }
            m_Background.spriteName = BackName;
        }

        //头像
        string pAtlas = Hero.HeroData.pAtlas;
        string pSprite = Hero.HeroData.pSprite;
        // A matching colour entry for this hero, element and rank replaces the base atlas and
        // sprite. Every later use of pAtlas and pSprite in this method, including the SD sprites,
        // takes the override.
        _COLORDATA_ Color = _COLORDATA_.Range(Hero.heroID, Hero.element, Hero.rank);
        if (Color != null)
        {
            pAtlas = Color.pAtlas;
            pSprite = Color.pSprite;
        }
        if (m_DetailHead != null)
        {
            m_DetailHead.atlas = GData.dataLoadManager.LoadObject(pAtlas).GetComponent<UIAtlas>();
            // Head sprites follow the pattern sprite + "head"; ChangeMon and MomoHeadAni later
            // read the character before that suffix to tell which variant is shown.
            m_DetailHead.spriteName = pSprite + "head";
            m_DetailHead.MakePixelPerfect();
        }

        // The shadow copies the head's atlas and sprite, so it always shows the same picture.
        if (m_DetailShadow != null)
        {
            m_DetailShadow.atlas = m_DetailHead.atlas;
            m_DetailShadow.spriteName = m_DetailHead.spriteName;
            m_DetailShadow.MakePixelPerfect();
        }
        if (m_Par != null)
        {
            Object.Destroy(m_Par);
        }

        if (m_ShareBtn != null)
        {
            // The share button appears only when the share feature is open, rank is 4 or more and
            // m_IsShare is set; for example, a rank 3 hero never gets it.
            m_ShareBtn.SetActive(GData.PlayerParams.FBShareIsOpen() && Hero.rank >= 4 && m_IsShare);
        }       
        m_DetailHeroIcon.SetData(Hero);
        m_DetailHP.text = Hero.Attr.nMaxHP.ToString();
        m_DetailHPTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(484).pString + ":";
        m_DetailATK.text = Hero.Attr.nATK.ToString();
        m_DetailATKTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(485).pString + ":";
        m_DetailWIS.text = Hero.Attr.nResume.ToString();
        m_DetailWISTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(486).pString + ":";
        m_DetailCost.text = Hero.Cost.ToString();
        m_DetailLevel.text = Hero.level.ToString();
        // Feeling is read from the hero book only when the lock sprite exists; otherwise the label
        // shows "0".
        if (m_Lock != null)
        {
            m_DetailFeeling.text = HeroBoodData.feeling.ToString();
        }
        else
        {
            m_DetailFeeling.text = "0";
        }
        if (m_DetailHeroIntroduction != null)
        {
            m_DetailHeroIntroduction.text = Hero.HeroData.pComment;
        }
        if (Hero.PeculiarityData != null)
        {
            m_DetailPeculiarityName.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(490).pString, Hero.PeculiarityData.pName);
            m_DetailPeculiarityExplain.text = Hero.PeculiarityData.pCommon;
        }
        else
        {
            m_DetailPeculiarityName.text = string.Empty;
            m_DetailPeculiarityExplain.text = string.Empty;
        }
        if (Hero.MagicData != null)
        {
            m_DetailSkillName.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(491).pString, Hero.MagicData.pName);
            m_DetailSkillExplain.text = Hero.MagicData.pComment;
            m_DetailSkillLevel.text = "LV." + Hero.MagicData.cLevel.ToString();
        }
        else
        {
            m_DetailSkillName.text = string.Empty;
            m_DetailSkillExplain.text = string.Empty;
            m_DetailSkillLevel.text = string.Empty;
        }

        // The first time a hero is shown with points enabled, it is added to the hero book. Every
        // grade of every vestige group on the current island is then scanned for entries that list
        // this hero in uOpenHero and pass IsGetBook. Those ids are shown in one popup.
        if (m_IsOpenPoint)
        {
            // The ContainsKey check makes this run once per hero; later views find the book entry
            // and skip the scan.
            if (!GData.PlayerParams.m_HeroBookList.ContainsKey(Hero.heroID))
            {
                //添加伙伴圖鑑
                GData.PlayerParams.m_HeroBookList.Add(Hero.heroID, DB_HEROBOOK_DATA.CreateHeroBook(Hero.heroID));
                List<uint> ShowNewBooks = new List<uint>();
                //當前島 添加新图鉴
                List<_VESTIGESDATA_> Island = GData.PlayerParams.GetIsland();
                foreach (_VESTIGESDATA_ VestigesSingle in Island)
                {
                    //全部等階的圖鑑
                    List<_VESTIGESDATA_> VestigesList = _VESTIGESDATA_.GetDegressDataList(VestigesSingle.uGroup);
                    // GetDegressDataList returns every grade of the group, so a hero named in
                    // several grades yields several ids.
                    foreach (_VESTIGESDATA_ SingleVestiges in VestigesList)
                    {
                        //沒領取
                        if (GData.PlayerParams.IsGetBook(SingleVestiges.id) && Array.Exists(SingleVestiges.uOpenHero, (x) => { return x == Hero.heroID; }))
                        {
                            ShowNewBooks.Add(SingleVestiges.id);
                        }
                    }
                }
                // No popup is created when nothing qualified.
                if (ShowNewBooks.Count > 0)
                {
                    ShowOpenPoint(ShowNewBooks.ToArray());
                }
            }
        }

        if (m_SDWalk != null)
        {
            m_SDWalk.gameObject.SetActive(true);
            m_SDWalk.SetData(pAtlas,pSprite);
        }

        if (m_SD != null)
        {
            m_SD.atlas = GData.dataLoadManager.LoadObject(pAtlas).GetComponent<UIAtlas>();
            m_SDAnime.namePrefix = pSprite + "fight";
            m_SDAnime.enabled = true;
        }

        if (m_CV != null)
        {
            string CVstring = string.Empty;
            // Voice-actor credit uses at most the first two CV entries, joined by a newline; an
            // empty array gives an empty label.
            if (Hero.HeroData.CV.Length > 0)
            {
                CVstring = Hero.HeroData.CV[0];
            }
            if (Hero.HeroData.CV.Length > 1)
            {
                CVstring = CVstring + "\n" + Hero.HeroData.CV[1];
            }
            m_CV.text = CVstring;
            m_CV.pivot = UIWidget.Pivot.TopLeft;
        }
        // Both lock states use fixed sprite names and offsets; LockResponse calls back into
        // SetData, so this is where a toggle becomes visible.
        if (m_Lock != null)
        {
            if (Hero.IsLock())
            {
                m_Lock.gameObject.transform.localPosition = new Vector3(0, 0, -5);
                m_Lock.spriteName = "0299";
                m_Lock.MakePixelPerfect();
            }
            else
            {
                m_Lock.gameObject.transform.localPosition = new Vector3(-5, 0, -5);
                m_Lock.spriteName = "0300";
                m_Lock.MakePixelPerfect();
            }
        }
        // The third argument differs from PuzzleOpen, which passes false for the detail view.
        if (m_PuzzleSet != null)
        {
            m_PuzzleSet.SetData(Hero.HeroData.nPuzzle, Hero.type, true);
        }
    }
    /// <summary>
    /// Fills only the parts available from static hero data, with no player stats, book entry,
    /// colour override or lock state. Labels that this overload does not touch keep their previous
    /// text.
    /// </summary>
    public void SetData(_HERODATA_ HeroData)
    {
        if (HeroData == null)
        {
            return;
        }
        //伙伴名字
        if (m_DetailName != null)
        {
            m_DetailName.text = HeroData.pName;
        }
        // Unlike the other overload, this writes m_DetailHead without a null check, so the head
        // sprite must be assigned when this overload is used.
        m_DetailHead.atlas = GData.dataLoadManager.LoadObject(HeroData.pAtlas).GetComponent<UIAtlas>();
        m_DetailHead.spriteName = HeroData.pSprite + "head";
        m_DetailHead.MakePixelPerfect();

        if (m_DetailShadow != null)
        {
            m_DetailShadow.atlas = m_DetailHead.atlas;
            m_DetailShadow.spriteName = m_DetailHead.spriteName;
            m_DetailShadow.MakePixelPerfect();
        }
        if (m_DetailHeroIntroduction != null)
        {
            m_DetailHeroIntroduction.text = HeroData.pComment;
        }


        if (m_SDWalk != null)
        {
            m_SDWalk.gameObject.SetActive(true);
            m_SDWalk.SetData(HeroData.pAtlas, HeroData.pSprite);
        }
       
        if (m_SD != null)
        {
            m_SD.atlas = GData.dataLoadManager.LoadObject(HeroData.pAtlas).GetComponent<UIAtlas>();
            m_SDAnime.namePrefix = HeroData.pSprite + "fight";
            m_SDAnime.enabled = true;
        }

        if (m_CV != null)
        {
            string CVstring = string.Empty;
            if (HeroData.CV.Length > 0)
            {
                CVstring = HeroData.CV[0];
            }
            if (HeroData.CV.Length > 1)
            {
                CVstring = CVstring + "\n" + HeroData.CV[1];
            }
            m_CV.text = CVstring;
            m_CV.pivot = UIWidget.Pivot.TopLeft;
        }
    }
    /// <summary>
    /// Type 1 picks a random line from the hero's dialog table.
    /// </summary>
    public void TalkCheck()
    {       
        if (m_HeroData == null)
        {
            return;
        }
        OnDialog(1, 0);
    }
    /// <summary>
    /// Collects the vestige ids on the hero's islands for which ChackOldHeroHavePointByFreeing,
    /// given the feeling value from before the change, returns false, and shows them in one popup.
    /// Nothing happens if the hero has no book entry or no id qualifies.
    /// </summary>
    public void CheckOpenPoint(int nOldFeeling)
    {
        List<uint> ShowNewBooks = new List<uint>();
        DB_HEROBOOK_DATA HeroData = null;
        if (GData.PlayerParams.m_HeroBookList.TryGetValue(m_HeroData.heroID, out HeroData))
        {
            List<_VESTIGESDATA_> VestigesList = GData.PlayerParams.GetHeroIsland(m_HeroData.heroID);
            foreach (_VESTIGESDATA_ SingleVestiges in VestigesList)
            {
                // The old feeling value is passed in so each vestige is judged against the value
                // before the change, not the current one.
                if (!GData.PlayerParams.ChackOldHeroHavePointByFreeing(SingleVestiges.id, nOldFeeling, m_HeroData.heroID))
                {
                    ShowNewBooks.Add(SingleVestiges.id);
                }
            }
        }
        if (ShowNewBooks.Count > 0)
        {
            ShowOpenPoint(ShowNewBooks.ToArray());
        }
    }
    /// <summary>
    /// The popup is parented to this window and placed at z = -150 so it draws in front of the
    /// detail contents.
    /// </summary>
    void ShowOpenPoint(uint[] ShowNewBooks)
    {
        CommonGet ShowItem = CommonGet.Create();
        ShowItem.transform.parent = this.gameObject.transform;
        ShowItem.transform.localPosition = new Vector3(0, 0, -150);
        ShowItem.SetData(ShowNewBooks);
    }

    /// <summary>
    /// Starts the rub minigame only when ChickMomoHeadTime allows it; otherwise an info box with
    /// string 1329 appears and nothing moves.
    /// </summary>
    void MomoHeadOnPress()
    {
        if (!GData.PlayerParams.ChickMomoHeadTime())
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1329).pString, null , null);
            return;
        }
        // Both are started by name so that MomoHeadOnRelease and MomoHeadSuccess can stop them by
        // the same names.
        StartCoroutine("MomoHeadAni");
        StartCoroutine("ThingsMoveOut");
    }
    /// <summary>
    /// Releasing early cancels the minigame and slides the side buttons back; the accumulated rub
    /// time is lost because a new MomoHeadAni starts from zero.
    /// </summary>
    void MomoHeadOnRelease()
    {
        if (m_Hand != null)
        {
            m_Hand.gameObject.SetActive(false);
        }
        StopCoroutine("MomoHeadAni");
        StopCoroutine("ThingsMoveOut");
        StartCoroutine("ThingsMoveIn");
        if (m_Hand_s != null)
        {
            m_Hand_s.enabled = false;
            m_Hand_s.gameObject.SetActive(false);
        }
        m_HandWorkBar.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same teardown as a release, then tells the server the rub finished; the response handling
    /// that updates the cooldown is outside this class.
    /// </summary>
    void MomoHeadSuccess()
    {
        if (m_Hand != null)
        {
            m_Hand.gameObject.SetActive(false);
        }
        StopCoroutine("MomoHeadAni");
        StopCoroutine("ThingsMoveOut");
        StartCoroutine("ThingsMoveIn");
        if (m_Hand_s != null)
        {
            m_Hand_s.enabled = false;
            m_Hand_s.gameObject.SetActive(false);
        }
        m_HandWorkBar.gameObject.SetActive(false);
        // Only the hero type id is sent, not the unique instance id.
        NetworkTask.PostPacket(new C2M_MomoHerohead() { hero = m_HeroData.heroID }, this);    
    }
    //播放音樂
    void Voice()
    {
        // Picks one draw voice: a random entry when there are several, the only entry when there
        // is one, and silence when the array is empty.
        string voice = string.Empty;
        if (m_HeroData != null && m_HeroData.HeroData != null)
        {
            if (m_HeroData.HeroData.DrawVoice.Length > 1)
            {
                int random = Utility.GetRandomInt(m_HeroData.HeroData.DrawVoice.Length);
                // The bound check keeps an index equal to or above the array length from being
                // used; voice then stays empty and nothing plays.
                if (random < m_HeroData.HeroData.DrawVoice.Length)
                {
                    voice = m_HeroData.HeroData.DrawVoice[random];
                }
            }
            else if (m_HeroData.HeroData.DrawVoice.Length > 0)
            {
                voice = m_HeroData.HeroData.DrawVoice[0];
            }

            if (voice != string.Empty)
            {
                AudioClip Clip = GData.dataLoadManager.LoadAsAudioClip(voice);
                if (Clip != null)
                {
                    NGUITools.PlaySound(Clip);
                }
            }
        }
    }

    //m_Action  攻击playAni  
    void ATKAction()
    {
        // Each action method swaps the SD animation prefix to a suffix of the base sprite ("atk",
        // "wk", "fight", "hurt", "cast"). Unlike SetData, these use the base atlas, not the colour
        // override.
        if (m_HeroData != null && m_HeroData.HeroData != null && m_SD != null)
        {
            m_SD.atlas = GData.dataLoadManager.LoadObject(m_HeroData.HeroData.pAtlas).GetComponent<UIAtlas>();
            m_SDAnime.namePrefix = m_HeroData.HeroData.pSprite + "atk";
            m_SDAnime.enabled = true;
        }
    }
    //移动 playAni
    void MoveAction()
    {
        if (m_HeroData != null && m_HeroData.HeroData != null && m_SD != null)
        {
            m_SD.atlas = GData.dataLoadManager.LoadObject(m_HeroData.HeroData.pAtlas).GetComponent<UIAtlas>();
            m_SDAnime.namePrefix = m_HeroData.HeroData.pSprite + "wk";
            m_SDAnime.enabled = true;
        }
    }
    //待機 playAni
    void WaitAction()
    {
        if (m_HeroData != null && m_HeroData.HeroData != null && m_SD != null)
        {
            m_SD.atlas = GData.dataLoadManager.LoadObject(m_HeroData.HeroData.pAtlas).GetComponent<UIAtlas>();
            m_SDAnime.namePrefix = m_HeroData.HeroData.pSprite + "fight";
            m_SDAnime.enabled = true;
        }
    }
    //受傷 playAni
    void HurtAction()
    {
        if (m_HeroData != null && m_HeroData.HeroData != null && m_SD != null)
        {
            m_SD.atlas = GData.dataLoadManager.LoadObject(m_HeroData.HeroData.pAtlas).GetComponent<UIAtlas>();
            m_SDAnime.namePrefix = m_HeroData.HeroData.pSprite + "hurt";
            m_SDAnime.enabled = true;
        }
    }
    //魔法 playAni
    void MagicAction()
    {
        if (m_HeroData != null && m_HeroData.HeroData != null && m_SD != null)
        {
            m_SD.atlas = GData.dataLoadManager.LoadObject(m_HeroData.HeroData.pAtlas).GetComponent<UIAtlas>();
            m_SDAnime.namePrefix = m_HeroData.HeroData.pSprite + "cast";
            m_SDAnime.enabled = true;
        }
    }
    bool ChoseCancel()
    {
        return true;
    }

    /// <summary>
    /// A rightward swipe beyond m_DragSpacing returns from the introduction to the data panel, and
    /// a leftward swipe opens the introduction. Swipes toward the panel already shown do nothing.
    /// </summary>
    void OnDrag(Vector2 Delta)
    {
        if (Delta.x > m_DragSpacing && m_NowScene == Scene.INTRODUCTION)
        {
            LeftClick();
        }
        else if (Delta.x < -m_DragSpacing && m_NowScene == Scene.DATA)
        {
            RightClick();
        }
    }

    //LeftClick
    void LeftClick()
    {
        //锁定UI
        if (MainScreenControll.g_Lock)
        {
            // While another action holds the global UI lock, clicks are ignored; DragEffect
            // releases the lock when the slide ends.
            return;
        }
        MainScreenControll.g_Lock = true;

        // If the click arrives in the wrong scene the lock stays set with no slide to release it,
        // until Open or another path clears it.
        if (m_NowScene == Scene.INTRODUCTION)
        {
            m_DetailData.SetActive(true);
            StartCoroutine(DragEffect());
        }
    }
    /// <summary>
    /// Mirror of LeftClick: makes the introduction panel active before it slides in from x = 720.
    /// </summary>
    void RightClick()
    {
        //锁定UI
        if (MainScreenControll.g_Lock)
        {
            return;
        }
        MainScreenControll.g_Lock = true;

        if (m_NowScene == Scene.DATA)
        {
            m_DetailIntroduction.SetActive(true);
            StartCoroutine(DragEffect());
        }
    }

    //CheckRare
    public void CheckRare()
    {
        // Guarded by m_IsRead so reopening or calling again does not replay the voice or the
        // stamp.
        if (m_IsRead)
        {
            return;
        }
        string voice = string.Empty;
        if (m_HeroData != null && m_HeroData.HeroData != null)
        {
            if (m_HeroData.HeroData.DrawVoice.Length > 1)
            {
                int random = Utility.GetRandomInt(m_HeroData.HeroData.DrawVoice.Length);
                if (random < m_HeroData.HeroData.DrawVoice.Length)
                {
                    voice = m_HeroData.HeroData.DrawVoice[random];
                }
            }
            else if (m_HeroData.HeroData.DrawVoice.Length > 0)
            {
                voice = m_HeroData.HeroData.DrawVoice[0];
            }

            if (voice != string.Empty)
            {
                AudioClip Clip = GData.dataLoadManager.LoadAsAudioClip(voice);
                if (Clip != null)
                {
                    NGUITools.PlaySound(Clip);
                }
            }
        }


        

        // The stamp needs m_SuperRareTamp assigned and a rank of 4 or more.
        if (m_SuperRareTamp != null && m_HeroData.rank >= 4)
        {
            StartCoroutine(StampEffect());
        }
        
        m_IsRead = true;
    }

    //Lock
    void Lock()
    {
         //锁定UI
        if (MainScreenControll.g_Lock)
        {
            return;
        }
        MainScreenControll.g_Lock = true;
        // Requests the opposite of the current lock state. g_Lock stays set until LockResponse
        // runs, so the reply must call it.
        NetworkTask.PostPacket(new C2M_LockHero() { UniqueID = m_HeroData.uniqID, IsLock = !m_HeroData.IsLock() }, this);
    }
    /// <summary>
    /// Server reply for the lock toggle: redraws the view from the returned record and releases the
    /// UI lock taken in Lock.
    /// </summary>
    public void LockResponse(DB_HERO_DATA Hero)
    {
        SetData(Hero);
        MainScreenControll.g_Lock = false;
    }

    //PuzzleOpen
    void PuzzleOpen()
    {
        if (m_PuzzleDetail != null)
        {
            // Passing false as the third argument distinguishes this detail view from the summary
            // filled in SetData.
            m_PuzzleDetail.SetData(m_HeroData.HeroData.nPuzzle,m_HeroData.type, false);
            m_PuzzleDetail.SetType(m_HeroData.type);
            _MAGICDATA_ Magic =  _GAMEDATA_<uint, _MAGICDATA_>.GetData(m_HeroData.puzzle_skill);
            // The description comes from the hero's puzzle_skill magic entry inserted into format
            // string 139; a missing magic entry leaves the label empty.
            m_PuzzleContent.text = Magic != null ? string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(139).pString, Magic.pComment) : string.Empty;
        }
    }

    //PuzzleClose
    void PuzzleClose()
    {
        if (m_PuzzleDetail != null)
        {
            m_PuzzleDetail.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds a single dialog entry for the hero and opens it in a DialogWnd, forwarding
    /// nAddFeeling. The entry starts with id 0 and empty fields, so an unknown DialogType or a hero
    /// with no dialog row still opens a dialog, only without text.
    /// </summary>
    public void OnDialog(byte DialogType, int nAddFeeling)
    {
        _DIALOGDATA_ Text = new _DIALOGDATA_();
        Text.id = 0; 
        // Dialog rows are keyed by hero type id; the portrait uses the same colour override as
        // SetData.
        _FDIALOGDATA_ HeroTalk = _GAMEDATA_<uint, _FDIALOGDATA_>.GetData(m_HeroData.heroID);

        if (HeroTalk != null)
        {
            string pAtlas = m_HeroData.HeroData.pAtlas;
            string pSprite = m_HeroData.HeroData.pSprite;
            _COLORDATA_ color = _COLORDATA_.Range(m_HeroData.heroID, m_HeroData.element, m_HeroData.rank);
            if (color != null)
            {
                pAtlas = color.pAtlas;
                pSprite = color.pSprite;
            }

            switch (DialogType) 
            {
                case 1:
                    // The random index is drawn over uGP's length but used to read pDialog and
                    // pVoice, so all three arrays are expected to be the same length; line and
                    // voice share the index and stay matched.
                    int Index = Utility.GetRandomInt(HeroTalk.uGP.Length);
                    Text.pName = HeroTalk.pName;
                    Text.pText = HeroTalk.pDialog[Index];
                    Text.pAtlas = pAtlas;
                    Text.pSprite = pSprite;
                    Text.pVoice = HeroTalk.pVoice[Index];
                    break;
                case 4:
                    Text.pName = HeroTalk.pName;
                    // Type 4 reads the row chosen by m_Dialog instead of a random one.
                    Text.pText = HeroTalk.pDialog[m_Dialog];
                    Text.pAtlas = pAtlas;
                    Text.pSprite = pSprite;
                    Text.pVoice = HeroTalk.pVoice[m_Dialog];
                    break;
                // Type 3 is the gift reaction that Resume opens when IsGift is set.
                case 3:
                    Text.pName = HeroTalk.pName;
                    Text.pAtlas = pAtlas;
                    Text.pSprite = pSprite;
                    Text.pText = HeroTalk.pGift;
                    Text.pVoice = HeroTalk.pVoice_Gift;
                    break;

            }
        }
        DialogWnd.CreateDialogWnd(new List<_DIALOGDATA_>(new _DIALOGDATA_[] { Text }), false, nAddFeeling);
        // Cleared on every call, including non-gift types, so any dialog consumes a pending gift
        // flag.
        IsGift = false;
    }

    //OnGift
    public void OnGift()
    {
        // Blocked while ChangeMon is running, so the window is not torn down mid-animation.
        if (bIsChangeMoning)
        {
            return;
        }
        // Prepares the item list in gift mode for this hero, hidden. The main screen controller
        // takes it as the next window to load when Leave calls NextStep.
        ItemListControl wnd = ItemListControl.Create();
        wnd.m_NowMode = ItemListControl.Mode.GIFT;
        wnd.transform.parent = this.transform.parent;
        wnd.m_GiftHero = m_HeroData;
        wnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        this.gameObject.SetActive(false);
        GData.m_CameraMain.gameObject.SetActive(true);
        // Leave runs m_Close and then NextStep, which loads the window queued above.
        Leave();
    }

    //Combine
    public void Combine()
    {
        // Like OnGift, but it takes the global lock, clears the previous food selection and queues
        // the combine screen with this hero selected. It calls NextStep directly, so m_Close is
        // not invoked.
        if (m_HeroData != null)
        {
            //锁定 
            if (MainScreenControll.g_Lock)
            {
                return;
            }
            MainScreenControll.g_Lock = true;
            // Food selection is static on HeroCombineControl, so leftovers from a previous combine
            // would carry over without this Clear.
            HeroCombineControl.m_Foods.Clear();
            HeroCombineMain wnd = HeroCombineMain.Create();
            wnd.transform.parent = this.transform.parent;
            HeroCombineControl.m_SelectHero = m_HeroData;
            wnd.gameObject.SetActive(false);
            m_MainScreenControll.m_NextWnd = wnd;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            this.gameObject.SetActive(false);
            GData.m_CameraMain.gameObject.SetActive(true);
            m_MainScreenControll.NextStep();
        }
    }

    //ShareToFB
    public IEnumerator ShareToFB()
    {
        // The loading overlay is given float.MaxValue as its time, so it stays until one of the
        // DestroyNowLoading calls removes it.
        NowLoading.CreateNowLoading(float.MaxValue);
        bool wait = true;
        // SDK init is asynchronous; the coroutine polls the wait flag each frame until the init
        // callback clears it.
        if (!FB.IsInitialized)
        {
            FB.Init(
                delegate ()
                {
                    wait = false;
                },
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(675).pString,
                delegate(bool shown)
                {
                    // While the SDK hides the game, shown is false and the game is paused via
                    // Time.timeScale; time resumes when it is shown again.
                    Time.timeScale = shown ? 1 : 0;
                });
            while (wait)
            {
                yield return null;
            }
            // A failed init ends the share quietly after removing the overlay.
            if (!FB.IsInitialized)
            {
                NowLoading.DestroyNowLoading();
                yield break;
            }
        }
        wait = true;
        // Login also completes through a callback; the callback ignores its result, and success is
        // judged only by IsLoggedIn afterwards.
        if (!FB.IsLoggedIn)
        {
            // The publish permission is requested because the feed post below is made on the
            // player's behalf.
            FB.Login("publish_actions",
                delegate(FBResult result)
                {
                    wait = false;
                });
            while (wait)
            {
                yield return null;
            }
            if (!FB.IsLoggedIn)
            {
                NowLoading.DestroyNowLoading();
                yield break;
            }
        }
        // The feed text is built from localized strings; format 672 receives the player name, the
        // hero's rank and the hero name.
        FB.Feed(string.Empty,
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(673).pString,
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(670).pString,
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(671).pString,
            string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(672).pString, GData.PlayerParams.m_pName, m_HeroData.rank, m_HeroData.HeroData.pName),
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(674).pString,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty);
        // The overlay is removed right after Feed is called; the coroutine does not wait for a
        // result from it.
        NowLoading.DestroyNowLoading();
    }

    /// <summary>
    /// Hero ids of 10000 or above, and any id in 3000 to 3999 (for example 3125 / 1000 == 3), have
    /// no alternate heads and are ignored.
    /// </summary>
    public void ChangeMonOk()
    {
        if (m_HeroData.heroID >= 10000 || m_HeroData.heroID / 1000 == 3)
        {
            return;
        }
        // Ignores presses while a swap is already running, so the slide offsets are not applied
        // twice.
        if (!bIsChangeMoning)
        {
            StartCoroutine(ChangeMon());
        }                                                                                                                            
    }

    /// <summary>
    /// Started by name; Open calls this every time, so each open starts another countdown loop.
    /// </summary>
    public void ReChickMomoHeadTime()
    {
        StartCoroutine("MomoHeadTimeSet");
    }

    /// <summary>
    /// True slides toward the SD view, false back; the only difference is which mask is dimmed at
    /// the end.
    /// </summary>
    void ChangeAction()
    {
        StartCoroutine(ChangeActionAni(true));
    }
    void BackAction()
    {
        StartCoroutine(ChangeActionAni(false));
    }

    /// <summary>
    /// Slides the introduction panel between x = 720 and x = 0 over m_MoveSpeed seconds. In DATA it
    /// moves in from 720 to 0; in INTRODUCTION it moves out from 0 to 720. Only when the slide ends
    /// do the scene, the panel visibility, the arrows and the global lock change.
    /// </summary>
    IEnumerator DragEffect()
    {
        // Only x changes; y and z are copied from the current position so the slide stays
        // horizontal.
        Vector3 MoveDis = new Vector3(720, m_DetailIntroduction.transform.localPosition.y, m_DetailIntroduction.transform.localPosition.z);
        Vector3 StartPos = new Vector3(0, m_DetailIntroduction.transform.localPosition.y, m_DetailIntroduction.transform.localPosition.z);
        float fStartTime = Time.time;
        
        while ((Time.time - fStartTime )< m_MoveSpeed)
        {
            float fFactor = ((Time.time- fStartTime) / m_MoveSpeed);
            // The direction is picked from the scene at each frame; m_NowScene does not change
            // until after the loop, so the slide keeps one direction.
            m_DetailIntroduction.transform.localPosition = Vector3.Lerp(m_NowScene == Scene.DATA ? MoveDis : StartPos, m_NowScene == Scene.DATA ? StartPos : MoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact end point because the last frame rarely lands at a factor of exactly
        // 1.
        m_DetailIntroduction.transform.localPosition = m_NowScene == Scene.DATA ? StartPos : MoveDis;

        // The panel that was slid over is deactivated and the arrows swap, leaving the state that
        // LeftClick and RightClick expect next time.
        if (m_NowScene == Scene.DATA)
        {
            m_NowScene = Scene.INTRODUCTION;
            m_DetailData.SetActive(false);
            m_DetailLeftBtn.SetActive(true);
            m_DetailRightBtn.SetActive(false);
        }
        else
        {
            m_NowScene = Scene.DATA;
            m_DetailIntroduction.SetActive(false);
            m_DetailLeftBtn.SetActive(false);
            m_DetailRightBtn.SetActive(true);
        }

        //解除UI
            MainScreenControll.g_Lock = false;

    }
    //string Getlenth by chinese character
    int GetTextLength(string Text)
    {
        // Width estimate for the marquee: ASCII counts 1 and any other character 2; for example
        // "Lv5 攻撃" counts 3 + 1 + 2 + 2 = 8.
        char[] TextChar = Text.ToCharArray();
        int iRet = 0;
        foreach (char c in TextChar)
        {
            if (c <= 127)
            {
                ++iRet;
            }
            else
            {
                iRet += 2;
            }
        }
        return iRet;
    }
    /// <summary>
    /// Loops for as long as the window is active and the text exceeds 42 width units: wait 3 s,
    /// scroll left to reveal the rest, hold 3 s, then run a 1 s pass from x = 330 to x = -240
    /// before resetting. Short text skips the loop and the label is simply set to its start
    /// position.
    /// </summary>
    IEnumerator TextRunEffect(UILabel Text, Vector3 StartPos)
    {
        // The length is checked again on each pass, so after a SetData with shorter text the loop
        // ends.
        while (gameObject.activeSelf && GetTextLength(Text.text) > 42)
        {
            float StartTime = Time.time;
            //Wait 3s
            while (Time.time - StartTime < 3 && gameObject.activeSelf)
            {
                yield return null;
            }

            int StringLength = GetTextLength(Text.text);
            // The overflow beyond 42 units times half the label's x scale gives the scroll
            // distance; for example, 60 units with a scale of 20 gives (60 - 42) * 10 = 180.
            float AddDistance = (StringLength - 42) * (Text.transform.localScale.x * 0.5f);
            float StartDistance = m_MarqueeSpeed;
            // Moves m_MarqueeSpeed per frame, starting at one step, and clamps the last step so it
            // never passes AddDistance.
            while ((StartDistance < AddDistance) && gameObject.activeSelf)
            {
                Text.gameObject.transform.localPosition = StartPos - new Vector3(StartDistance, 0, 0);
                StartDistance = StartDistance + m_MarqueeSpeed;      
                if (StartDistance > AddDistance)
                {
                    StartDistance = AddDistance;
                }
                yield return null;
            }

            // Set again after the loop because the loop exits before drawing the clamped final
            // step.
            Text.gameObject.transform.localPosition = StartPos - new Vector3(AddDistance, 0, 0);

            StartTime = Time.time;
            //Wait 3s
            while (Time.time - StartTime < 3 && gameObject.activeSelf)
            {
                yield return null;
            }

            // The 1 s pass from x = 330 to x = -240 ignores StartPos and keeps the label's current
            // y and z.
            Text.gameObject.transform.localPosition = new Vector3(330, Text.gameObject.transform.localPosition.y, Text.gameObject.transform.localPosition.z);
            StartTime = Time.time;
            while ((Time.time - StartTime) < 1 && gameObject.activeSelf)
            {
                Text.gameObject.transform.localPosition = Vector3.Lerp(new Vector3(330, Text.gameObject.transform.localPosition.y, Text.gameObject.transform.localPosition.z),
                    new Vector3(-240, Text.gameObject.transform.localPosition.y, Text.gameObject.transform.localPosition.z), (Time.time - StartTime) / 1);
                yield return null;
            }

            // Returns to the start before the next pass or exit, so each cycle begins at the same
            // place.
            Text.gameObject.transform.localPosition = StartPos;
        }
        Text.gameObject.transform.localPosition = StartPos;
    }
    /// <summary>
    /// Plays a sound, then shows the nine stamps one after another, 0.1 s apart, each starting at
    /// double scale and half alpha and then settling at normal scale and full alpha. A particle
    /// effect follows at each star.
    /// </summary>
    IEnumerator StampEffect()
    {
        AudioClip clip =  GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/002");
        if (clip != null)
        {
            NGUITools.PlaySound(clip);
        }
        // Each stamp stays enlarged for 0.1 s before it settles, so the whole sequence takes about
        // 0.9 s.
        for (int i = 0; i < 9; ++i)
        {
            m_SuperRareScale[i].gameObject.SetActive(true);
            m_SuperRareScale[i].scale = new Vector3(2, 2, 1);
            m_SuperRareAlpha[i].alpha = 0.5f;
            yield return new WaitForSeconds(0.1f);
            m_SuperRareScale[i].scale = new Vector3(1, 1, 1);
            m_SuperRareAlpha[i].alpha = 1;
        }
        // The effect is parented beside the star and placed at its local position.
        GameObject par1 = Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000s")) as GameObject;
        par1.transform.parent = m_Star[0].transform.parent;
        par1.transform.localPosition = m_Star[0].transform.localPosition;
        // The layer is copied from the star so the same camera that draws the star also draws the
        // effect.
        NGUITools.SetLayer(par1, m_Star[0].layer);
        GameObject par2 = Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000s")) as GameObject;
        par2.transform.parent = m_Star[1].transform.parent;
        par2.transform.localPosition = m_Star[1].transform.localPosition;
        NGUITools.SetLayer(par2, m_Star[1].layer);
    }

    /// <summary>
    /// Swaps the head to its next variant: the head and shadow slide 720 units left and shrink, the
    /// sprite changes while they are off-screen, and after 0.2 s they slide back. bIsChangeMoning
    /// blocks ChangeMonOk and OnGift for the whole run.
    /// </summary>
    IEnumerator ChangeMon()
    {
        bIsChangeMoning = true;
        Vector3 HeadLocation = m_DetailHead.transform.localPosition;
        Vector3 HeadShadowLocation = m_DetailShadow.transform.localPosition;
        // The off-screen target is taken relative to the current position, so the head returns
        // exactly where it started.
        Vector3 NewHeadLocation = m_DetailHead.transform.localPosition + new Vector3(-720, 0, 0);
        Vector3 NewHeadShadowLocation = m_DetailShadow.transform.localPosition + new Vector3(-720, 0, 0);
        Vector3 HeadLocalScale = m_DetailHead.transform.localScale;
        Vector3 HeadShadowLocalScale = m_DetailShadow.transform.localScale;
        // The target scale is 0.8 times the current x and y, with z unchanged.
        Vector3 NewHeadLocalScale = new Vector3(m_DetailHead.transform.localScale.x * 0.8f, m_DetailHead.transform.localScale.y * 0.8f, m_DetailHead.transform.localScale.z);
        Vector3 NewHeadShadowLocalScale = new Vector3(m_DetailShadow.transform.localScale.x * 0.8f, m_DetailShadow.transform.localScale.y * 0.8f, m_DetailShadow.transform.localScale.z);
        float time = Time.time;
        while (Time.time - time < 0.5f)
        {
            // Sine ease-out over 0.5 s; for example, at 0.25 s the factor is sin(π/4) ≈ 0.71.
            float fRate = Mathf.Sin((Time.time - time) / 0.5f * Mathf.PI / 2);
            m_DetailHead.transform.localPosition = Vector3.Lerp(HeadLocation, NewHeadLocation, fRate);
            m_DetailShadow.transform.localPosition = Vector3.Lerp(HeadShadowLocation, NewHeadShadowLocation, fRate);
            // Scale lerps from the current value, not the captured start, so it approaches the
            // target faster than position does.
            m_DetailHead.transform.localScale = Vector3.Lerp(m_DetailHead.transform.localScale, NewHeadLocalScale, fRate);
            m_DetailShadow.transform.localScale = Vector3.Lerp(m_DetailShadow.transform.localScale, NewHeadShadowLocalScale, fRate);
            yield return null;
        }
        m_DetailHead.transform.localPosition = NewHeadLocation;
        m_DetailShadow.transform.localPosition = NewHeadShadowLocation;

        // Uses the same colour override as SetData so the variant comes from the same atlas as the
        // head shown.
        string pAtlas = m_HeroData.HeroData.pAtlas;
        string pSprite = m_HeroData.HeroData.pSprite;
        _COLORDATA_ color = _COLORDATA_.Range(m_HeroData.heroID, m_HeroData.element, m_HeroData.rank);
        if (color != null)
        {
            pAtlas = color.pAtlas;
            pSprite = color.pSprite;
        }
        if (m_DetailHead != null)
        {
            m_DetailHead.atlas = GData.dataLoadManager.LoadObject(pAtlas).GetComponent<UIAtlas>();
            //head -> Ahead -> Hhead -> Shead -> head
            string Name = m_DetailHead.spriteName;
            // Reads the character just before the four-letter "head" suffix; for example
            // "xyzHhead" gives "H" and moves on to "Shead". The cycle is head → Ahead → Hhead →
            // Shead → head.
            string HeadType = Name.Substring(Name.Length - 5, 1);
            if (HeadType.Equals("A"))
            {
                m_DetailHead.spriteName = pSprite + "Hhead";
            }
            else if (HeadType.Equals("H"))
            {
                m_DetailHead.spriteName = pSprite + "Shead";
            }
            else if (HeadType.Equals("S"))
            {
                m_DetailHead.spriteName = pSprite + "head";
            }
            else
            {
                m_DetailHead.spriteName = pSprite + "Ahead";
            }
            m_DetailHead.MakePixelPerfect();
        }
        if (m_DetailShadow != null)
        {
            m_DetailShadow.atlas = m_DetailHead.atlas;
            m_DetailShadow.spriteName = m_DetailHead.spriteName;
            m_DetailShadow.MakePixelPerfect();
        }

        // The short pause keeps the head off-screen while the new sprite is set.
        yield return new WaitForSeconds(0.2f);

        time = Time.time;
        // The return slide only restores position.
        while (Time.time - time < 0.5f)
        {
            float fRate = Mathf.Sin((Time.time - time) / 0.5f * Mathf.PI / 2);
            m_DetailHead.transform.localPosition = Vector3.Lerp(NewHeadLocation, HeadLocation, fRate);
            m_DetailShadow.transform.localPosition = Vector3.Lerp(NewHeadShadowLocation, HeadShadowLocation, fRate);
            yield return null;
        }

        m_DetailHead.transform.localPosition = HeadLocation;
        m_DetailShadow.transform.localPosition = HeadShadowLocation;
        // Cleared only at the very end, so ChangeMonOk and OnGift stay blocked for the whole run
        // of about 1.2 s.
        bIsChangeMoning = false;
    }

    /// <summary>
    /// Both buttons move to fixed points ((345, 95) and (255, 5)) over 0.5 s, then return over
    /// another 0.5 s. Afterwards one mask is dimmed to alpha 0.5 and the other hidden. Both masks
    /// start active and transparent so neither shows during the move.
    /// </summary>
    IEnumerator ChangeActionAni(bool IsActionToSD)
    {
        //大头贴初始化
        m_ActionMask.alpha = 0;
        // Both masks are activated at alpha 0 so the end step can choose which one stays visible.
        m_ActionSDMask.gameObject.SetActive(true);
        m_ActionSDMask.alpha = 0;
        m_ActionMask.gameObject.SetActive(true);

        // The starting positions are captured so the second half can bring both buttons back to
        // where they were.
        Vector3 OldActionLocation = m_Action.gameObject.transform.localPosition;
        Vector3 OldActionSDLocation = m_ActionSD.gameObject.transform.localPosition;
        float StartTime = Time.time;
        //0.5秒
        while (Time.time - StartTime < 0.5f && gameObject.activeSelf)
        {
            // The factor is elapsed time over 1 in a 0.5 s loop, so it peaks near 0.5 each frame,
            // and the lerp from the current position makes the move ease out.
            m_Action.gameObject.transform.localPosition = Vector3.Lerp(m_Action.gameObject.transform.localPosition, new Vector3(345, 95, m_Action.gameObject.transform.localPosition.z), (Time.time - StartTime) / 1);
            m_ActionSD.gameObject.transform.localPosition = Vector3.Lerp(m_ActionSD.gameObject.transform.localPosition, new Vector3(255, 5, m_Action.gameObject.transform.localPosition.z), (Time.time - StartTime) / 1);
            yield return null;
        }
        m_Action.gameObject.transform.localPosition = new Vector3(345, 95, OldActionSDLocation.z);
        m_ActionSD.gameObject.transform.localPosition = new Vector3(255, 5, OldActionLocation.z);

        StartTime = Time.time;
        //0.5秒
        while (Time.time - StartTime < 0.5f && gameObject.activeSelf)
        {
            // The same easing is used on the return leg, which restores x and y while keeping z.
            m_Action.gameObject.transform.localPosition = Vector3.Lerp(m_Action.gameObject.transform.localPosition, new Vector3(OldActionLocation.x, OldActionLocation.y, m_Action.gameObject.transform.localPosition.z), (Time.time - StartTime) / 1);
            m_ActionSD.gameObject.transform.localPosition = Vector3.Lerp(m_ActionSD.gameObject.transform.localPosition, new Vector3(OldActionSDLocation.x, OldActionSDLocation.y, m_ActionSD.gameObject.transform.localPosition.z), (Time.time - StartTime) / 1);
            yield return null;
        }
        m_Action.gameObject.transform.localPosition = new Vector3(OldActionLocation.x, OldActionLocation.y, m_Action.gameObject.transform.localPosition.z);
        m_ActionSD.gameObject.transform.localPosition = new Vector3(OldActionSDLocation.x, OldActionSDLocation.y, m_ActionSD.gameObject.transform.localPosition.z);

        // True leaves the action mask dimmed and hides the SD mask; false does the reverse.
        if (IsActionToSD)
        {
            m_ActionMask.alpha = 0.5f;
            m_ActionSDMask.gameObject.SetActive(false);
        }
        else
        {
            m_ActionSDMask.alpha = 0.5f;
            m_ActionMask.gameObject.SetActive(false);
        }
    }

    //移出镜头
    IEnumerator ThingsMoveOut()
    {   
        // Slides the visible side controls off-screen for the minigame: the two action buttons
        // move 200 right, the puzzle and lock button 200 left. Hidden ones are left alone, and
        // their targets stay at the origin unused.
        Vector3 ActionOutLocation = new Vector3(0, 0, 0);
        Vector3 ActionSDOutLocation = new Vector3(0, 0, 0);
        Vector3 PuzzleSetOutLocation = new Vector3(0, 0, 0);
        Vector3 LockBtnOutLocation = new Vector3(0, 0, 0);
        // Targets are taken from the current positions, so starting while a move-in is half done
        // shortens the trip.
        if (m_Action.activeSelf)
        {
            ActionOutLocation = m_Action.gameObject.transform.localPosition + new Vector3(200, 0, 0);
        }
        if (m_ActionSD.activeSelf)
        {
            ActionSDOutLocation = m_ActionSD.gameObject.transform.localPosition + new Vector3(200, 0, 0);
        }
        if (m_PuzzleSet.gameObject.activeSelf)
        {
            PuzzleSetOutLocation = m_PuzzleSet.gameObject.transform.localPosition + new Vector3(-200, 0, 0);
        }
        if (m_LockBtn.activeSelf)
        {
            LockBtnOutLocation = m_LockBtn.gameObject.transform.localPosition + new Vector3(-200, 0, 0);
        }

        // Runs for 1 s with a sine ease-out factor applied to a lerp from the current position, so
        // movement slows quickly.
        float time = Time.time;
        while (Time.time - time < 1f)
        {
            // For example, at 0.5 s the factor is sin(π/4) ≈ 0.71.
            float fRate = Mathf.Sin(((Time.time - time) / 1f) * Mathf.PI / 2);
            if (m_Action.activeSelf)
            {
                m_Action.transform.localPosition = Vector3.Lerp(m_Action.transform.localPosition, ActionOutLocation, fRate);
            }
            if (m_ActionSD.activeSelf)
            {
                m_ActionSD.transform.localPosition = Vector3.Lerp(m_ActionSD.transform.localPosition, ActionSDOutLocation, fRate);
            }
            if (m_PuzzleSet.gameObject.activeSelf)
            {
                m_PuzzleSet.transform.localPosition = Vector3.Lerp(m_PuzzleSet.transform.localPosition, PuzzleSetOutLocation, fRate);
            }
            if (m_LockBtn.activeSelf)
            {
                m_LockBtn.transform.localPosition = Vector3.Lerp(m_LockBtn.transform.localPosition, LockBtnOutLocation, fRate);
            }
            yield return null;
        }
        // Snaps each visible control to its target, since the eased lerp never quite lands.
        if (m_Action.activeSelf)
        {
            m_Action.transform.localPosition = ActionOutLocation;
        }
        if (m_ActionSD.activeSelf)
        {
            m_ActionSD.transform.localPosition = ActionSDOutLocation;
        }
        if (m_PuzzleSet.gameObject.activeSelf)
        {
            m_PuzzleSet.transform.localPosition = PuzzleSetOutLocation;
        }
        if (m_LockBtn.activeSelf)
        {
            m_LockBtn.transform.localPosition = LockBtnOutLocation;
        }
    }

    //移进镜头
    IEnumerator ThingsMoveIn()
    {
        // Returns the visible controls to fixed home x values (310 and 290 for the action buttons,
        // -270 for the puzzle and lock), keeping y and z.
        Vector3 ActionInLocation = new Vector3(0, 0, 0);
        Vector3 ActionSDInLocation = new Vector3(0, 0, 0);
        Vector3 PuzzleSetInLocation = new Vector3(0, 0, 0);
        Vector3 LockBtnInLocation = new Vector3(0, 0, 0);
        if (m_Action.activeSelf)
        {
            ActionInLocation = new Vector3(310, m_Action.gameObject.transform.localPosition.y,
                m_Action.gameObject.transform.localPosition.z);
        }
        if (m_ActionSD.activeSelf)
        {
            ActionSDInLocation = new Vector3(290, m_ActionSD.gameObject.transform.localPosition.y,
                m_ActionSD.gameObject.transform.localPosition.z);
        }
        if (m_PuzzleSet.gameObject.activeSelf)
        {
            PuzzleSetInLocation = new Vector3(-270, m_PuzzleSet.gameObject.transform.localPosition.y,
                m_PuzzleSet.gameObject.transform.localPosition.z);
        }
        if (m_LockBtn.activeSelf)
        {
            LockBtnInLocation = new Vector3(-270, m_LockBtn.gameObject.transform.localPosition.y, m_LockBtn.gameObject.transform.localPosition.z);
        }

        // Duration scales with how far m_Action is from home: fully out at x = 510 gives (510 -
        // 310) / 200 = 1 s, halfway at 410 gives 0.5 s. At home or closer the loop is skipped and
        // the snap below applies at once.
        float spendTime = ((m_Action.gameObject.transform.localPosition.x - 310) / 200);

        float time = Time.time;
        // Uses the same sine ease as ThingsMoveOut, stretched over spendTime.
        while (Time.time - time < spendTime)
        {
            float fRate = Mathf.Sin(((Time.time - time) / spendTime) * Mathf.PI / 2);
            if (m_Action.activeSelf)
            {
                m_Action.transform.localPosition = Vector3.Lerp(m_Action.transform.localPosition, ActionInLocation, fRate);
            }
            if (m_ActionSD.activeSelf)
            {
                m_ActionSD.transform.localPosition = Vector3.Lerp(m_ActionSD.transform.localPosition, ActionSDInLocation, fRate);
            }
            if (m_PuzzleSet.gameObject.activeSelf)
            {
                m_PuzzleSet.transform.localPosition = Vector3.Lerp(m_PuzzleSet.transform.localPosition, PuzzleSetInLocation, fRate);
            }
            if (m_LockBtn.activeSelf)
            {
                m_LockBtn.transform.localPosition = Vector3.Lerp(m_LockBtn.transform.localPosition, LockBtnInLocation, fRate);
            }
            yield return null;
        }
        // Final snap so each control ends exactly at its home x.
        if (m_Action.activeSelf)
        {
            m_Action.transform.localPosition = ActionInLocation;
        }
        if (m_ActionSD.activeSelf)
        {
            m_ActionSD.transform.localPosition = ActionSDInLocation;
        }
        if (m_PuzzleSet.gameObject.activeSelf)
        {
            m_PuzzleSet.transform.localPosition = PuzzleSetInLocation;
        }
        if (m_LockBtn.activeSelf)
        {
            m_LockBtn.transform.localPosition = LockBtnInLocation;
        }
    }

    /// <summary>
    /// Shows how many rubs are available and the time to the next one. m_MomoHead is a tick
    /// timestamp and 36000000000 ticks is one hour, so each whole hour remaining is one rub still
    /// recharging out of five. Once the timestamp passes, all five are available and the timer is
    /// hidden.
    /// </summary>
    IEnumerator MomoHeadTimeSet()
    {
        // The cooldown has already expired, so the count is full and no timer is needed.
        if (GData.ServerTime.Ticks >= GData.PlayerParams.m_MomoHead)
        {
            if (m_MomoHead != null)
            {
                m_MomoHead.text = "5";
            }
            if (m_MomoHead != null)
            {
                m_MomoHeadTime.gameObject.SetActive(false);
            }
            yield break;
        }
        // Whole hours remaining; for example 2.5 hours ahead gives count 2.
        int count = (int)((GData.PlayerParams.m_MomoHead - GData.ServerTime.Ticks) / 36000000000);
        // Only 0 to 4 hours left is counted down; more than that shows "5" with no timer, as in
        // the expired case.
        if (count <= 4 && count >= 0)
        {
            if (m_MomoHead != null)
            {
                // 5 - (count + 1) is the number available; with count 2 that is 2.
                m_MomoHead.text = (5 - (count + 1)).ToString();
            }
            m_MomoHeadTime.gameObject.SetActive(true);

            // Refreshes every half second until the timestamp passes, or until the timer label is
            // gone.
            while (true)
            {
                // Recomputed each pass from server time, so the display follows the server clock,
                // not local frame time.
                long time = GData.PlayerParams.m_MomoHead - GData.ServerTime.Ticks;
                if (time < 0)
                {
                    if (m_MomoHead != null)
                    {
                        m_MomoHead.text = "5";
                    }
                    if (m_MomoHead != null)
                    {
                        m_MomoHeadTime.gameObject.SetActive(false);
                    }
                    break;
                }
                // The remainder within the current hour, formatted as minutes and seconds; for
                // example 2 h 15 m 30 s left shows "15:30".
                long timeTemp = time % 36000000000;
                int countTemp = (int)(time / 36000000000);
                if (m_MomoHeadTime != null)
                {
                    // Building a DateTime from the remainder ticks makes "mm:ss" print the part of
                    // the hour left.
                    m_MomoHeadTime.text = new System.DateTime(timeTemp).ToString("mm:ss");
                }
                else
                {
                    yield break;
                }
                // When an hour boundary passes, the available count goes up by one.
                if (countTemp != count)
                {
                    count = countTemp;
                    if (m_MomoHead != null)
                    {
                        m_MomoHead.text = (5 - (count + 1)).ToString();
                    }
                }
                // Half-second steps are enough for a seconds display and keep the per-frame work
                // low.
                yield return new WaitForSeconds(0.5f);
            }
        }
        else
        {
            // Same display as when the cooldown has passed.
            if (m_MomoHead != null)
            {
                m_MomoHead.text = "5";
            }
            if (m_MomoHead != null)
            {
                m_MomoHeadTime.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rub minigame: picks the touch rectangle for the head variant shown, then each frame maps the
    /// pointer into a 720x1280 canvas centred on the origin. Time is added up only while the
    /// pointer moves inside the rectangle; after 0.5 s in total, MomoHeadSuccess ends the game.
    /// Release ends it early through MomoHeadOnRelease.
    /// </summary>
    IEnumerator MomoHeadAni()
    {
        //1 奶妈模式选择
        int MomoSetNow = 0;
        // The variant letter before "head" picks the MomoSet row: plain head 0, A 1, H 2, S 3.
        if (m_DetailHead != null)
        {
            string Name = m_DetailHead.spriteName;
            if (Name.Substring(Name.Length - 5, 1).Equals("A") == false &&
                Name.Substring(Name.Length - 5, 1).Equals("H") == false  &&
                Name.Substring(Name.Length - 5, 1).Equals("S") == false)
            {
                MomoSetNow = 0;
            }
            else if (Name.Substring(Name.Length - 5, 1).Equals("A"))
            {
                MomoSetNow = 1;
            }
            else if (Name.Substring(Name.Length - 5, 1).Equals("H"))
            {
                MomoSetNow = 2;
            }
            else if (Name.Substring(Name.Length - 5, 1).Equals("S"))
            {
                MomoSetNow = 3;
            }
            else 
            {
                yield break;
            }
        }
        //2 奶妈数组
        int[] MomoSetNowArray = new int[4] { m_HeroData.HeroData.MomoSet[MomoSetNow,0], m_HeroData.HeroData.MomoSet[MomoSetNow, 1],
            m_HeroData.HeroData.MomoSet[MomoSetNow, 2], m_HeroData.HeroData.MomoSet[MomoSetNow, 3]};
        //3 如果数组为0 退出
        if (MomoSetNowArray[0] == 0 && MomoSetNowArray[1] == 0 && MomoSetNowArray[2] == 0 && MomoSetNowArray[3] == 0)
        {
            // A row of all zeros means this variant has no rub zone, so the minigame ends without
            // showing the hand.
            yield break;
        }
        //4 手掌移动
        //canvas缩放到 720x1280
        float Xrate = 720.0f / (float)Screen.width;
        // The pointer is scaled to a 720x1280 canvas; for example on a 1080-wide screen Xrate is
        // 0.667, so a pointer at x = 540 maps to 540 * 0.667 - 360 = 0.
        float Yrate = 1280.0f / (float)Screen.height;
        float fNewPosX = 0;
        float fNewPosY = 0;
        float fOldPosX = 0;
        float fOldPosY = 0;

        // 5,000,000 ticks is 0.5 s of rubbing needed in total.
        long Range = 5000000;
        long lLastTime = 0;
        long lAllRange = 0 ;
        // bFirst marks a fresh entry into the rectangle so the bar is shown and the timing
        // restarts from that frame.
        bool bFirst = true;
        int nPicX = MomoSetNowArray[0]; //需要按的位置
        int nPicY = MomoSetNowArray[1];//需要按的位置
        int picW = MomoSetNowArray[2];//检测的范围W
        int picH = MomoSetNowArray[3];//检测的范围H
        // The rectangle is centred on (x, y) with half width and height from integer division; for
        // example x = 100, w = 60 gives lines at 70 and 130.
        float rightLine = nPicX + picW/2;
        float leftLine = nPicX - picW / 2;
        float upLine = nPicY + picH / 2;
        float downLine = nPicY - picH / 2;
        if (m_Hand != null)
        {
            m_Hand.gameObject.SetActive(true);
        }
        // The progress bar sits just left of the rectangle's bottom-left corner.
        m_HandWorkBar.transform.localPosition = new Vector3(leftLine - 10, downLine, m_HandWorkBar.transform.localPosition.z);

        // The looping hand hint sways 25 units either side of the target and 40 above it.
        if (m_Hand_s != null)
        {
            m_Hand_s.gameObject.SetActive(true);
            m_Hand_s.Reset();
            // The tween is reset before its from and to change so it starts over from the new
            // positions.
            m_Hand_s.from = new Vector3(nPicX - 25, nPicY + 40, -16);
            m_Hand_s.to = new Vector3(nPicX + 25, nPicY + 40, -16);
            m_Hand_s.enabled = true;
        }
        
        Vector3 pressPos = new Vector3(0, 0, 0);
        while(true)
        {
            // Input.mousePosition is read each frame, and the hand sprite follows it at the mapped
            // position.
            pressPos = Input.mousePosition;
            fNewPosX = pressPos.x * Xrate - 360;
            fNewPosY = pressPos.y * Yrate - 640;
            m_Hand.transform.position = new Vector3(fNewPosX, fNewPosY, m_Hand.transform.position.z);
            // A change of more than 1 unit on either axis since the last frame counts as moving; a
            // still finger does not add time.
            bool bMove = (Math.Abs(fNewPosX - fOldPosX)>1) || (Math.Abs(fNewPosY - fOldPosY)>1) ;
            // Time is counted only when the pointer is inside the rectangle and moving.
            if (fNewPosX < rightLine && fNewPosX > leftLine && 
                fNewPosY < upLine && fNewPosY > downLine && bMove ) 
            {
                // On entry the timer base is set to now, so time spent outside does not count.
                if(bFirst)
                {
                    lLastTime = DateTime.Now.Ticks;
                    m_HandWorkBar.SetActive(true);
                    bFirst = false;
                }

                // lLastTime is refreshed at the end of every frame, so this is the length of one
                // frame.
                long lNewRange = DateTime.Now.Ticks - lLastTime;//距离刚才记录的ticks时间间隔
                lAllRange += lNewRange;//间隔的状态累加
                // Time is added across separate entries into the rectangle, because lAllRange is
                // never reset here; the bar shows the total.
                if (lAllRange < Range)//如果间隔ticks 小于制定的数据范围
                {
                    // The bar's x scale runs from 0 to 100; for example 0.25 s rubbed gives
                    // 2,500,000 / 5,000,000 = 0.5 and a scale of 50.
                    float rate = (float)lAllRange / (float)Range;
                    m_MomoBar.transform.localScale = new Vector3(rate * 100, m_MomoBar.transform.localScale.y, m_MomoBar.transform.localScale.z);
                }
                else//如果间隔ticks 大于制定的数据范围
                {
                    // MomoHeadSuccess stops this coroutine by its string name and sends the
                    // request to the server.
                    MomoHeadSuccess();
                }
            }
            else
            {
                // Leaving the rectangle or holding still only re-arms bFirst; the time already
                // counted is kept.
                bFirst = true;
            }
            fOldPosX = fNewPosX;
            fOldPosY = fNewPosY;
            // Refreshed every frame so the next lNewRange measures only one frame.
            lLastTime = DateTime.Now.Ticks; //刷新上一次时间
            yield return null;
        }
    }
}
