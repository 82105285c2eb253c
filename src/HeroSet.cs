/*
 * Drives one hero portrait in an NGUI list: SetData fills the sprites and labels from a hero
 * record, or from an id and rank pair for the hero collection, and then works out the filter and
 * click-filter marks that SetColor turns into tints. SetSelect and SetMark update the selection
 * number, the greying when a limit is reached and the button effects. LateUpdate hides portraits
 * clipped by their panel and animates the blinking level/stat label and mark label. NGUI input
 * handlers forward to the delegate fields, and a press held for m_PressWaitTime switches the
 * portrait into detail mode, which then blocks the click, drag and release delegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 英雄頭像介面。
/// </summary>
public class HeroSet : MonoBehaviour
{
    /// <summary>
    /// 點擊的委派。
    /// </summary>
    /// <param name="Hero">英雄。</param>
    /// <param name="NowHero">頭像本身。</param>
    [HideInInspector]
    public delegate void Click(DB_HERO_DATA Hero, HeroSet NowHero);

    /// <summary>
    /// 拖曳的委派。
    /// </summary>
    /// <param name="Delta">移動的距離。</param>
    [HideInInspector]
    public delegate void Drag(Vector2 Delta);

    /// <summary>
    /// 放開的委派。
    /// </summary>
    [HideInInspector]
    public delegate void Release();

    /// <summary>
    /// 匡格的委派。
    /// </summary>
    /// <param name="Hero">英雄數據。</param>
    /// <param name="Heroset">頭像本身。</param>
    /// <returns>若回傳true則不執行。</returns>
    [HideInInspector]
    public delegate bool Filter(DB_HERO_DATA Hero, HeroSet Heroset);

    /// <summary>
    /// 匡格的委派。
    /// </summary>
    /// <param name="Hero">英雄數據。</param>
    /// <param name="Heroset">頭像本身。</param>
    /// <returns>若回傳true則不執行。</returns>
    public delegate bool ClickFilter(DB_HERO_DATA Hero, HeroSet Heroset);

    /// <summary>
    /// 長按的委派。
    /// </summary>
    /// <param name="Hero">英雄數據。</param>
    /// <param name="NowHero">頭像本身。</param>
    [HideInInspector]
    public delegate void Press(DB_HERO_DATA Hero, HeroSet NowHero);

    /// <summary>
    /// 頭像圖片。
    /// </summary>
    public UISprite m_HeroHeadPhoto;

    /// <summary>
    /// 職別圖片。
    /// </summary>
    public UISprite m_HeroType;

    /// <summary>
    /// 屬性圖片。
    /// </summary>
    public UISprite m_HeroElement;

    /// <summary>
    /// 匡格圖片。
    /// </summary>
    public UISprite m_HeroFrame;

    /// <summary>
    /// 匡格圖片.
    /// </summary>
    public UISprite m_HeroFrame1;

    /// <summary>
    /// 上鎖圖片。
    /// </summary>
    public UISprite m_HeroLock;

    /// <summary>
    /// 編隊旗子圖片。
    /// </summary>
    public UISprite m_OrganizeFlag;

    /// <summary>
    /// 探索旗子圖片。
    /// </summary>
    public UISprite m_ExploreFlag;

    /// <summary>
    /// 用來複製整個DragPanel的物件。
    /// </summary>
    public UIDragPanelContents m_EventBox;

    /// <summary>
    /// 等級文字。
    /// </summary>
    public UILabel m_HeroLevel;

    /// <summary>
    /// 名字文字。
    /// </summary>
    public UILabel m_HeroName;

    /// <summary>
    /// 星級文字。
    /// </summary>
    public UILabel m_HeroRank;

    /// <summary>
    /// 標記文字。
    /// </summary>
    public UILabel m_MarkMsg;

    /// <summary>
    /// 是否被過濾標記。
    /// </summary>
    private bool m_Mark;

    /// <summary>
    /// 是否是使用等級過濾標記。
    /// </summary>
    private bool m_ClickMark;

    /// <summary>
    /// 是否被選取標記。
    /// </summary>
    private bool m_SelectMark;

    /// <summary>
    /// 點擊函式。
    /// </summary>
    [HideInInspector]
    public Click m_ClickFunc;

    /// <summary>
    /// 拖曳函式。
    /// </summary>
    [HideInInspector]
    public Drag m_DragFunc;

    /// <summary>
    /// 放開函式。
    /// </summary>
    [HideInInspector]
    public Release m_ReleaseFunc;

    /// <summary>
    /// 長按函式。
    /// </summary>
    [HideInInspector]
    public Press m_PressFunc;

    /// <summary>
    /// 匡格函式。
    /// </summary>
    [HideInInspector]
    public Filter m_FilterFunc;

    /// <summary>
    /// 點擊匡格函式。
    /// </summary>
    [HideInInspector]
    public ClickFilter m_ClickFilterFunc;

    /// <summary>
    /// 稀有框。
    /// </summary>
    public GameObject m_Rare;

    /// <summary>
    /// Enabled only when m_FilterFunc does not exclude the hero; SetData and SetMark toggle it
    /// together with m_BtnScale and m_BtnSound, so a greyed portrait gives no press feedback.
    /// </summary>
    public UIButtonOffset m_BtnOffset;

    /// <summary>
    /// Toggled in step with m_BtnOffset by the same filter result.
    /// </summary>
    public UIButtonScale m_BtnScale;

    /// <summary>
    /// Toggled in step with m_BtnOffset by the same filter result.
    /// </summary>
    public UIButtonSound m_BtnSound;

    /// <summary>
    /// 現在是否是長按的介面。
    /// </summary>
    [HideInInspector]
    public bool m_IsDetail = false;

    /// <summary>
    /// 被選的順序。
    /// </summary>
    [HideInInspector]
    public int m_SelectNumber = 0;

    /// <summary>
    /// 英雄資料。
    /// </summary>
    public DB_HERO_DATA m_HeroData;

    /// <summary>
    /// 英雄資料，只用於英雄圖鑑。
    /// </summary>
    public KeyValuePair<int, int> m_TempData = new KeyValuePair<int, int>();

    /// <summary>
    /// 是否開啟特效。
    /// </summary>
    public bool m_OpenEffect;

    /// <summary>
    /// 是否開啟特效。
    /// </summary>
    private bool m_IsEffect;

    /// <summary>
    /// 長按等待時間。
    /// </summary>
    public float m_PressWaitTime = 1.5f;

    /// <summary>
    /// 閃爍速度。
    /// </summary>
    public float m_FlickerSpeed = 5.0f;

    /// <summary>
    /// 標記文字閃爍時間點。
    /// </summary>
    private static float m_MarkStartTime = 0;

    /// <summary>
    /// Seconds the mark label stays nearly invisible between blinks, measured from the shared
    /// static m_MarkStartTime; Awake and SetMark backdate that time by this amount so the first
    /// blink starts at once.
    /// </summary>
    public float m_MarkMsgFlickerSpacing = 3.0f;

    /// <summary>
    /// Level text (for example "LV.30" or "LV MAX") shown in white during the first half of each
    /// flicker cycle; filled by SetLVEffect only when a stat effect is chosen.
    /// </summary>
    private string m_EffectString1 = string.Empty;

    /// <summary>
    /// Stat value shown in green during the second half of each flicker cycle, chosen by the
    /// "HeroOrder" preference in SetLVEffect.
    /// </summary>
    private string m_EffectString2 = string.Empty;

    // 英雄圖集。
    public static UIAtlas m_HeroAtlas = null;

    /// <summary>
    /// Enclosing panel found by CreatePanel; while it is null, LateUpdate skips the clipping check,
    /// so it stays null until Start runs or Clone calls CreatePanel.
    /// </summary>
    private UIPanel m_Panel;

    /// <summary>
    /// 位置中心。
    /// </summary>
    public Vector3 m_LocalCenter;

    /// <summary>
    /// 位置中心。
    /// </summary>
    public Vector3 Center
    {
        get
        {
            return m_LocalCenter;
        }
        set
        {
            m_LocalCenter = value;
        }
    }

    /// <summary>
    /// Adds a second HeroSet to the same GameObject that points at the same widgets, so both
    /// components drive one set of sprites and labels. Inspector settings and m_TempData are
    /// copied, but the delegates, m_HeroData, m_HeroFrame1 and the mark flags are not, so callers
    /// must set them before SetData.
    /// </summary>
    public HeroSet Clone()
    {
        HeroSet Retval = gameObject.AddComponent<HeroSet>();
        Retval.m_HeroHeadPhoto = m_HeroHeadPhoto;
        Retval.m_HeroType = m_HeroType;
        Retval.m_HeroElement = m_HeroElement;
        Retval.m_HeroFrame = m_HeroFrame;
        Retval.m_EventBox = m_EventBox;
        Retval.m_HeroLevel = m_HeroLevel;
        Retval.m_HeroRank = m_HeroRank;
        Retval.m_MarkMsg = m_MarkMsg;
        Retval.m_HeroLock = m_HeroLock;
        Retval.m_HeroName = m_HeroName;
        Retval.m_TempData = m_TempData;
        Retval.m_Rare = m_Rare;
        Retval.m_BtnOffset = m_BtnOffset;
        Retval.m_BtnScale = m_BtnScale;
        Retval.m_BtnSound = m_BtnSound;
        Retval.m_PressWaitTime = m_PressWaitTime;
        Retval.m_OpenEffect = m_OpenEffect;
        Retval.m_FlickerSpeed = m_FlickerSpeed;
        Retval.m_MarkMsgFlickerSpacing = m_MarkMsgFlickerSpacing;
        Retval.m_OrganizeFlag = m_OrganizeFlag;
        Retval.m_ExploreFlag = m_ExploreFlag;
        // A disabled copy gets no LateUpdate, and the enabled checks in OnClick, OnPress,
        // SetSelect and SetMark keep it from reacting or changing marks.
        Retval.enabled = false;
        // Start does not run for a component that has never been enabled, so the panel lookup is
        // done here instead.
        Retval.CreatePanel();
        return Retval;
    }

    /// <summary>
    /// Caches the enclosing panel; the null check lets both Clone and Start call it while the
    /// lookup runs only once.
    /// </summary>
    private void CreatePanel()
    {
        if (m_Panel == null)
        {
            m_Panel = UIPanel.Find(transform);
        }
    }

    private void Start()
    {
        CreatePanel();
    }

    private void Awake()
    {
        // m_MarkStartTime is static, so all portraits share one blink clock, and each new instance
        // resets it. With a spacing of 3 and realtimeSinceStartup 10 it becomes 7, so the
        // elapsed-time test in LateUpdate already passes and every mark label starts blinking
        // together at once.
        m_MarkStartTime = Time.realtimeSinceStartup - m_MarkMsgFlickerSpacing;
    }

    /// <summary>
    /// Runs three steps each frame: clipping visibility, the level/stat flicker, then the mark
    /// label blink. A portrait found clipped returns early, so its labels stop animating until it
    /// scrolls back into view.
    /// </summary>
    private void LateUpdate()
    {
        if (m_HeroFrame != null && m_Panel != null)
        {
            // The frame alone decides visibility. Every listed part is set fully opaque or fully
            // transparent, never partly faded, while the level, name, lock and flag widgets are
            // not touched here.
            if (m_Panel.CheckVisibility)
            {
                m_HeroFrame.alpha = 1.0f;
                float Alpha = m_Panel.IsVisible(m_HeroFrame) ? 1.0f : 0.0f;
                if (m_HeroHeadPhoto != null)
                {
                    m_HeroHeadPhoto.alpha = Alpha;
                }
                if (m_HeroType != null)
                {
                    m_HeroType.alpha = Alpha;
                }
                if (m_HeroElement != null)
                {
                    m_HeroElement.alpha = Alpha;
                }
                if (m_HeroFrame != null)
                {
                    m_HeroFrame.alpha = Alpha;
                }
                if (m_HeroRank != null)
                {
                    m_HeroRank.alpha = Alpha;
                }
                // Turning off the collider keeps clipped, invisible portraits from catching
                // touches meant for whatever lies beneath them.
                if (collider != null)
                {
                    collider.enabled = Alpha > 0.0f ? true : false;
                    if (!collider.enabled)
                    {
                        return;
                    }
                }
            }
        }
        if (m_OpenEffect && m_IsEffect)
        {
            // The phase is the time since the shared GData origin, wrapped to m_FlickerSpeed,
            // mapped onto 0 to 2π. With a speed of 5, an offset of 1.25 s gives π/2 (sin 1), so
            // the white level text shows at full alpha. An offset of 3.75 s gives 1.5π (sin −1),
            // so the green stat text shows at full alpha. Near 0 and 2.5 s the alpha drops toward
            // 0, which hides each swap of text. Using one origin keeps every portrait swapping in
            // step.
            if (Mathf.Sin((Time.realtimeSinceStartup - GData.PlayerParams.m_GlobalTime) % m_FlickerSpeed / (m_FlickerSpeed * 0.5f) * Mathf.PI) > 0.0f)
            {
                m_HeroLevel.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Abs(Mathf.Sin((Time.realtimeSinceStartup - GData.PlayerParams.m_GlobalTime) % m_FlickerSpeed / (m_FlickerSpeed * 0.5f) * Mathf.PI)));
                m_HeroLevel.text = m_EffectString1;
            }
            else
            {
                m_HeroLevel.color = new Color(0.0f, 1.0f, 0.0f, Mathf.Abs(Mathf.Sin((Time.realtimeSinceStartup - GData.PlayerParams.m_GlobalTime) % m_FlickerSpeed / (m_FlickerSpeed * 0.5f) * Mathf.PI)));
                m_HeroLevel.text = m_EffectString2;
            }
        }
        // Runs only while the portrait is unselected and the label holds text; a selected portrait
        // keeps the solid orange number that SetSelect sets.
        if (m_OpenEffect && !m_SelectMark && m_MarkMsg != null && m_MarkMsg.text != string.Empty)
        {
            if (Time.realtimeSinceStartup - m_MarkStartTime >= m_MarkMsgFlickerSpacing)
            {
                // The phase counts from the end of the wait (start plus spacing), so with a speed
                // of 5 the label fades in and out over the first 2.5 s. Once sin is no longer
                // positive, the else branch restarts the wait. Because the start time is shared,
                // whichever portrait reaches that point first restarts the wait for all of them.
                if (Mathf.Sin((Time.realtimeSinceStartup - (m_MarkStartTime + m_MarkMsgFlickerSpacing)) % m_FlickerSpeed / (m_FlickerSpeed * 0.5f) * Mathf.PI) > 0.0f)
                {
                    m_MarkMsg.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Abs(Mathf.Sin((Time.realtimeSinceStartup - (m_MarkStartTime + m_MarkMsgFlickerSpacing)) % m_FlickerSpeed / (m_FlickerSpeed * 0.5f) * Mathf.PI)));
                }
                else
                {
                    m_MarkMsg.color = new Color(1.0f, 1.0f, 1.0f, 0.01f);
                    m_MarkStartTime = Time.realtimeSinceStartup;
                }
            }
            else
            {
                // During the wait the label is held at alpha 0.01 rather than removed, so its text
                // stays in place.
                m_MarkMsg.color = new Color(1.0f, 1.0f, 1.0f, 0.01f);
            }
        }
    }

    /// <summary>
    /// 設定英雄數據。
    /// </summary>
    /// <param name="Hero">英雄數據。</param>
    public void SetData(DB_HERO_DATA Hero)
    {
        // A null record or a record without HeroData leaves the portrait showing whatever it
        // showed before.
        if (null == Hero || null == Hero.HeroData)
        {
            return;
        }
        // The atlas is static, so it is loaded on the first SetData of any instance and shared by
        // all portraits afterwards.
        if (m_HeroAtlas == null)
        {
            m_HeroAtlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
        }
        // Must be set before SetLVEffect and the filter delegates, which all read m_HeroData.
        m_HeroData = Hero;
        if (m_HeroHeadPhoto != null)
        {
            m_HeroHeadPhoto.atlas = m_HeroAtlas;
            m_HeroHeadPhoto.spriteName = Hero.HeroData.pSprite;
            m_HeroHeadPhoto.MakePixelPerfect();
        }
        if (m_HeroType != null)
        {
            m_HeroType.atlas = m_HeroAtlas;
            m_HeroType.spriteName = _HERODATA_.GetHeroType(Hero.type);
            m_HeroType.MakePixelPerfect();
        }
        if (m_HeroFrame != null)
        {
            m_HeroFrame.atlas = m_HeroAtlas;
            m_HeroFrame.spriteName = _HERODATA_.GetHeroRankFrame(Hero.rank);
            m_HeroFrame.MakePixelPerfect();
        }
        if (m_HeroFrame1 != null)
        {
            m_HeroFrame1.atlas = m_HeroAtlas;
            m_HeroFrame1.spriteName = "0285";
            m_HeroFrame1.MakePixelPerfect();
        }
        if (m_OrganizeFlag != null)
        {
            m_OrganizeFlag.atlas = m_HeroAtlas;
            m_OrganizeFlag.spriteName = "0348";
            m_OrganizeFlag.MakePixelPerfect();
        }
        if (m_ExploreFlag != null)
        {
            m_ExploreFlag.atlas = m_HeroAtlas;
            m_ExploreFlag.spriteName = "0352";
            m_ExploreFlag.MakePixelPerfect();
        }
        if (m_HeroRank != null)
        {
            m_HeroRank.text = "" + Hero.rank;
        }
        // SetLVEffect writes to m_HeroLevel without a null check, so this overload needs a level
        // label assigned.
        SetLVEffect();
        if (m_Rare != null)
        {
            // Rank 4 and above shows the rare frame, so rank 3 hides it and ranks 4 and 5 show it.
            if (Hero.rank >= 4)
            {
                m_Rare.SetActive(true);
            }
            else
            {
                m_Rare.SetActive(false);
            }
        }
        if (m_HeroLock != null)
        {
            m_HeroLock.atlas = m_HeroAtlas;
            m_HeroLock.spriteName = "0286";
            m_HeroLock.MakePixelPerfect();
            m_HeroLock.gameObject.SetActive(Hero.IsLock());
        }
        // The filter is called up to four times per SetData (here and for each button component),
        // so it must give the same answer for the same hero on every call or the tint and the
        // button effects will disagree.
        m_Mark = m_FilterFunc != null ? m_FilterFunc(m_HeroData, this) : false;
        if (m_BtnOffset != null)
        {
            m_BtnOffset.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
        }
        if (m_BtnScale != null)
        {
            m_BtnScale.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
        }
        if (m_BtnSound != null)
        {
            m_BtnSound.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
        }
        if (m_OrganizeFlag != null)
        {
            m_OrganizeFlag.gameObject.SetActive(Hero.IsOrganize());
        }
        if (m_ExploreFlag != null)
        {
            m_ExploreFlag.gameObject.SetActive(Hero.IsExplore());
        }
        // The click filter is consulted only for heroes the main filter did not mark; a marked
        // hero never gets the click tint.
        m_ClickMark = !m_Mark && m_ClickFilterFunc != null ? m_ClickFilterFunc(m_HeroData, this) : false;
        // SetColor dereferences the photo, type, element, frame, rank and level widgets without
        // null checks, so all six must be assigned.
        SetColor();
    }

    /// <summary>
    /// 設定英雄數據。
    /// </summary>
    /// <param name="Hero">英雄數據。</param>
    public void SetData(KeyValuePair<int, int> Hero)
    {
        // Collection overload: Key is used as the hero id to look up the table, and Value as the
        // rank (cast to byte for the record and the frame). It shows the name instead of the level
        // and hides the lock and flags. Unlike the other overload it computes no click mark, calls
        // neither SetLVEffect nor SetColor, and leaves the tints as they were until SetSelect or
        // SetMark runs.
        if (m_HeroAtlas == null)
        {
            m_HeroAtlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
        }
        m_HeroData = new DB_HERO_DATA();
        // Builds a record from the id and rank so that m_FilterFunc and m_ClickFunc get a
        // DB_HERO_DATA just as with the other overload.
        m_HeroData = DB_HERO_DATA.CreateHero((uint)Hero.Key, (byte)Hero.Value, 0);
        m_TempData = Hero;
        if (m_HeroHeadPhoto != null)
        {
            m_HeroHeadPhoto.atlas = m_HeroAtlas;
            m_HeroHeadPhoto.spriteName = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)Hero.Key).pSprite;
            m_HeroHeadPhoto.MakePixelPerfect();
        }
        if (m_HeroType != null)
        {
            m_HeroType.atlas = m_HeroAtlas;
            m_HeroType.spriteName = _HERODATA_.GetHeroType(_GAMEDATA_<uint, _HERODATA_>.GetData((uint)Hero.Key).cType);
            m_HeroType.MakePixelPerfect();
        }
        if (m_HeroFrame != null)
        {
            m_HeroFrame.atlas = m_HeroAtlas;
            m_HeroFrame.spriteName = _HERODATA_.GetHeroRankFrame((byte)Hero.Value);
            m_HeroFrame.MakePixelPerfect();
        }
        if (m_HeroFrame1 != null)
        {
            m_HeroFrame1.atlas = m_HeroAtlas;
            m_HeroFrame1.spriteName = "0285";
            m_HeroFrame1.MakePixelPerfect();
        }
        if (m_HeroRank != null)
        {
            m_HeroRank.text = "" + Hero.Value;
        }
        if (m_Rare != null)
        {
            if (Hero.Value >= 4)
            {
                m_Rare.SetActive(true);
            }
            else
            {
                m_Rare.SetActive(false);
            }
        }
        m_Mark = m_FilterFunc != null ? m_FilterFunc(m_HeroData, this) : false;
        if (m_BtnOffset != null)
        {
            m_BtnOffset.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
        }
        if (m_BtnScale != null)
        {
            m_BtnScale.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
        }
        if (m_BtnSound != null)
        {
            m_BtnSound.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
        }
        if (m_HeroName != null)
        {
            m_HeroName.text = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)Hero.Key).pName;
            m_HeroName.gameObject.SetActive(true);
        }
        if (m_HeroLevel != null)
        {
            m_HeroLevel.gameObject.SetActive(false);
        }
        if (m_HeroLock != null)
        {
            m_HeroLock.gameObject.SetActive(false);
        }
        if (m_OrganizeFlag != null)
        {
            m_OrganizeFlag.gameObject.SetActive(false);
        }
        if (m_ExploreFlag != null)
        {
            m_ExploreFlag.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 設定等級或是其他Status而且包含特效。
    /// </summary>
    private void SetLVEffect()
    {
        // The "HeroOrder" preference (default 1) picks which stat alternates with the level: 4
        // maximum HP, 5 ATK, 6 nResume, 9 Cost. Any other value, or m_OpenEffect off, writes a
        // fixed white level label. For example, HeroOrder 5 with level 30 below the limit makes
        // "LV.30" alternate with the attack value. In the effect cases the label text is written
        // only by LateUpdate.
        if (m_OpenEffect)
        {
            switch (PlayerPrefs.GetInt("HeroOrder", 1))
            {
                case 4:
                    m_IsEffect = true;
                    if (m_HeroData.level >= m_HeroData.GetLevelLimit())
                    {
                        m_EffectString1 = "LV MAX";
                    }
                    else
                    {
                        m_EffectString1 = "LV." + m_HeroData.level;
                    }
                    m_EffectString2 = "" + m_HeroData.Attr.nMaxHP;
                    break;
                case 5:
                    m_IsEffect = true;
                    if (m_HeroData.level >= m_HeroData.GetLevelLimit())
                    {
                        m_EffectString1 = "LV MAX";
                    }
                    else
                    {
                        m_EffectString1 = "LV." + m_HeroData.level;
                    }
                    m_EffectString2 = "" + m_HeroData.Attr.nATK;
                    break;
                case 6:
                    m_IsEffect = true;
                    if (m_HeroData.level >= m_HeroData.GetLevelLimit())
                    {
                        m_EffectString1 = "LV MAX";
                    }
                    else
                    {
                        m_EffectString1 = "LV." + m_HeroData.level;
                    }
                    m_EffectString2 = "" + m_HeroData.Attr.nResume;
                    break;
                case 9:
                    m_IsEffect = true;
                    if (m_HeroData.level >= m_HeroData.GetLevelLimit())
                    {
                        m_EffectString1 = "LV MAX";
                    }
                    else
                    {
                        m_EffectString1 = "LV." + m_HeroData.level;
                    }
                    m_EffectString2 = "" + m_HeroData.Cost;
                    break;
                default:
                    m_IsEffect = false;
                    if (m_HeroData.level >= m_HeroData.GetLevelLimit())
                    {
                        m_HeroLevel.text = "LV MAX";
                    }
                    else
                    {
                        m_HeroLevel.text = "LV." + m_HeroData.level;
                    }
                    // Resets the colour to opaque white because LateUpdate may have left the label
                    // green or faded from an earlier effect mode.
                    m_HeroLevel.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    break;
            }
        }
        else
        {
            m_IsEffect = false;
            if (m_HeroData.level >= m_HeroData.GetLevelLimit())
            {
                m_HeroLevel.text = "LV MAX";
            }
            else
            {
                m_HeroLevel.text = "LV." + m_HeroData.level;
            }
            m_HeroLevel.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// 設定英雄數據。
    /// </summary>
    /// <param name="Hero">英雄數據。</param>
    public void SetHeroData(DB_HERO_DATA Hero)
    {
        // Swaps the stored record without refreshing any widget. A null record, or one without
        // HeroData, is ignored.
        if (null != Hero && null != Hero.HeroData)
        {
            m_HeroData = Hero;
        }
    }

    /// <summary>
    /// 設定英雄數據，只用於英雄圖鑑。
    /// </summary>
    /// <param name="Hero">英雄數據。</param>
    public void SetHeroData(KeyValuePair<int, int> Hero)
    {
        // Stores the pair only; the widgets keep showing the previous hero until SetData is
        // called.
        m_TempData = Hero;
    }

    /// <summary>
    /// 設定被選定標記。
    /// </summary>
    public void SetSelect()
    {
        // Does nothing for a filtered portrait or a disabled clone. When selected, the label shows
        // the selection order in orange; when not, it is cleared. The tint is refreshed only if a
        // mark label exists.
        if (!m_Mark && enabled)
        {
            if (m_MarkMsg != null)
            {
                m_MarkMsg.text = m_SelectMark ? m_SelectNumber.ToString() : string.Empty;
                m_MarkMsg.color = new Color32(255, 185, 0, 255);
                SetColor();
            }
        }
    }

    /// <summary>
    /// 設定被選定標記。
    /// </summary>
    public void SetSelect(bool IsSelect, int Number)
    {
        // The number is kept only while selected, so m_SelectNumber 0 means unselected; SetMark
        // relies on this to spare selected portraits when the limit is reached.
        m_SelectMark = IsSelect;
        if (IsSelect)
        {
            m_SelectNumber = Number;
        }
        else
        {
            m_SelectNumber = 0;
        }
        SetSelect();
    }

    /// <summary>
    /// 設定沒有英雄的樣子。
    /// </summary>
    public void SetNoHero()
    {
        // Hides only the photo, type, level and rank. The frame, element, lock and flags stay as
        // they are, m_HeroData is kept, and neither SetData overload reactivates these widgets.
        if (m_HeroHeadPhoto != null)
        {
            m_HeroHeadPhoto.gameObject.SetActive(false);
        }
        if (m_HeroType != null)
        {
            m_HeroType.gameObject.SetActive(false);
        }
        if (m_HeroLevel != null)
        {
            m_HeroLevel.gameObject.SetActive(false);
        }
        if (m_HeroRank != null)
        {
            m_HeroRank.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 設定幽靈。
    /// </summary>
    /// <param name="Number"></param>
    /// <param name="Limit"></param>
    public void SetMark(int Number, int Limit)
    {
        // When Number reaches Limit, every unselected and unmarked portrait is marked, which greys
        // it, clears its label and disables its button effects. Below the limit, the marks are
        // rebuilt from m_FilterFunc. With Limit 5, Number 5 greys all unselected portraits, and
        // Number 4 restores those the filter accepts. m_MarkMsg is used without a null check when
        // enabled.
        if (Number >= Limit)
        {
            if (!m_Mark && m_SelectNumber == 0)
            {
                m_Mark = true;
                if (enabled)
                {
                    m_MarkMsg.text = string.Empty;
                }
                if (enabled && m_BtnOffset != null)
                {
                    m_BtnOffset.enabled = false;
                }
                if (enabled && m_BtnScale != null)
                {
                    m_BtnScale.enabled = false;
                }
                if (enabled && m_BtnSound != null)
                {
                    m_BtnSound.enabled = false;
                }
            }
        }
        else
        {
            // Backdates the shared blink clock so the restored mark labels start blinking at once.
            m_MarkStartTime = Time.realtimeSinceStartup - m_MarkMsgFlickerSpacing;
            if (enabled)
            {
                // Only an enabled component recomputes m_Mark, so a disabled clone keeps the mark
                // set while at the limit.
                m_Mark = m_FilterFunc != null ? m_FilterFunc(m_HeroData, this) : false;
            }
            if (enabled && m_BtnOffset != null)
            {
                m_BtnOffset.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
            }
            if (enabled && m_BtnScale != null)
            {
                m_BtnScale.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
            }
            if (enabled && m_BtnSound != null)
            {
                m_BtnSound.enabled = m_FilterFunc != null ? !m_FilterFunc(m_HeroData, this) : true;
            }
        }
        if (enabled)
        {
            SetColor();
        }
    }

    /// <summary>
    /// 設置顏色。
    /// </summary>
    private void SetColor()
    {
        // Precedence is filtered (grey 76), then selected (darker 56), then click-filtered (light
        // 176), then white. The level tint is overwritten each frame by LateUpdate while the stat
        // flicker is running.
        if (m_Mark)
        {
            Color MarkColor = new Color32(76, 76, 76, 255);
            m_HeroHeadPhoto.color = MarkColor;
            m_HeroType.color = MarkColor;
            m_HeroElement.color = MarkColor;
            m_HeroFrame.color = MarkColor;
            m_HeroRank.color = MarkColor;
            m_HeroLevel.color = MarkColor;
        }
        else if (m_SelectMark)
        {
            Color SelectColor = new Color32(56, 56, 56, 255);
            m_HeroHeadPhoto.color = SelectColor;
            m_HeroType.color = SelectColor;
            m_HeroElement.color = SelectColor;
            m_HeroFrame.color = SelectColor;
            m_HeroRank.color = SelectColor;
            m_HeroLevel.color = SelectColor;
        }
        else if (m_ClickMark)
        {
            Color ClickColor = new Color32(176, 176, 176, 255);
            m_HeroHeadPhoto.color = ClickColor;
            m_HeroType.color = ClickColor;
            m_HeroElement.color = ClickColor;
            m_HeroFrame.color = ClickColor;
            m_HeroRank.color = ClickColor;
            m_HeroLevel.color = ClickColor;
        }
        else
        {
            Color TCloor = Color.white;
            m_HeroHeadPhoto.color = TCloor;
            m_HeroType.color = TCloor;
            m_HeroElement.color = TCloor;
            m_HeroFrame.color = TCloor;
            m_HeroRank.color = TCloor;
            m_HeroLevel.color = TCloor;
        }
    }

    /// <summary>
    /// 設置顏色。
    /// </summary>
    public void SetGray()
    {
        // Greys everything except the head photo with null checks. Nothing records this state, so
        // the next SetColor call replaces it.
        Color GrayColor = new Color32(120, 120, 120, 255);
        if (m_HeroType != null)
        {
            m_HeroType.color = GrayColor;
        }
        if (m_HeroElement != null)
        {
            m_HeroElement.color = GrayColor;
        }
        if (m_HeroFrame != null)
        {
            m_HeroFrame.color = GrayColor;
        }
        if (m_HeroRank != null)
        {
            m_HeroRank.color = GrayColor;
        }
        if (m_HeroLevel != null)
        {
            m_HeroLevel.color = GrayColor;
        }
    }

    /// <summary>
    /// 拖曳觸發。
    /// </summary>
    /// <param name="Delta">移動的距離。</param>
    private void OnDrag(Vector2 Delta)
    {
        // Outside detail mode, a drag is forwarded and also stops any pending long-press wait, so
        // scrolling the list never opens the detail view.
        if (null != m_DragFunc && !m_IsDetail)
        {
            m_DragFunc(Delta);
        }
        if (null != m_PressFunc && !m_IsDetail)
        {
            StopAllCoroutines();
            m_IsDetail = false;
        }
    }

    /// <summary>
    /// 點擊觸發。
    /// </summary>
    private void OnClick()
    {
        // The enabled check stops a disabled clone from firing clicks. Clicks are dropped for
        // filtered portraits, for portraits without data and during detail mode, and a click
        // arriving before the press timer ends cancels that timer.
        if (!enabled)
        {
            return;
        }
        if (null != m_ClickFunc && null != m_HeroData && !m_IsDetail && !m_Mark)
        {
            m_ClickFunc(m_HeroData, this);
        }
        if (null != m_PressFunc && !m_IsDetail)
        {
            StopAllCoroutines();
            m_IsDetail = false;
        }
    }

    /// <summary>
    /// 放開觸發。
    /// </summary>
    private void OnRelease()
    {
        // Forwards only outside detail mode and, like a drag or a click, cancels a pending
        // long-press wait.
        if (null != m_ReleaseFunc && !m_IsDetail)
        {
            m_ReleaseFunc();
        }
        if (null != m_PressFunc && !m_IsDetail)
        {
            StopAllCoroutines();
            m_IsDetail = false;
        }
    }

    /// <summary>
    /// 長按觸發。
    /// </summary>
    private IEnumerator OnPress(bool IsPress)
    {
        // On press it waits m_PressWaitTime seconds of real time (1.5 by default), checking each
        // frame, and any drag, click or release cancels the wait through StopAllCoroutines. It
        // then disables the drag-panel contents so further finger movement does not scroll the
        // list, sets m_IsDetail and calls m_PressFunc. Nothing in this class clears m_IsDetail
        // afterwards, so the click, drag and release delegates stay blocked until it is reset from
        // outside.
        if (null != m_PressFunc && IsPress && enabled)
        {
            float StartTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - StartTime < m_PressWaitTime)
            {
                yield return null;
            }
            if (m_EventBox != null)
            {
                m_EventBox.enabled = false;
            }
            m_IsDetail = true;
            m_PressFunc(m_HeroData, this);
        }
    }
}
