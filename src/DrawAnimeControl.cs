/*
 * Runs the result screen for a draw of one or more heroes: a scripted animation first, then
 * swipeable detail pages. Create instantiates the prefab. SetData loads sprites, icons and one
 * HeroDetail page per hero, records the highest rank for the egg colour, and collects island
 * entries that became newly available. CallShow starts ShowAni once; it animates the coin, turn,
 * egg and sprite groups. It then hands off to IconShow for several heroes or DetailShow for one,
 * while m_NowScene moves from WAIT_TOUCH through SHOWING to OPENTIP or DETAIL. Back responds only
 * in DETAIL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DrawAnimeControl : BaseWnd
{
    public static DrawAnimeControl  g_Instance;
    /// <summary>
    /// Resources path of the prefab that Create instantiates.
    /// </summary>
    public static string            m_Path = "THSGUIEx/DrawWnd/03_DrawAnime";

    /// <summary>
    /// ShowAni advances to icons or details only while the scene is still WAIT_TOUCH;
    /// DetailShowEffect sets OPENTIP when a tip is shown and DETAIL when the menu tween ends; Back
    /// acts only in DETAIL.
    /// </summary>
    public enum Scene
    {
        WAIT_TOUCH,
        SHOWING,
        DETAIL,
        OPENTIP
    }
    public Scene                    m_NowScene = Scene.WAIT_TOUCH;

    public GameObject               m_Detail;
    public UIPanel                  m_TenDrawIcons;
    /// <summary>
    /// Slots 0 to 9 plus an eleventh slot; SetData activates a slot explicitly only from index 10
    /// on, and IconShowEffect animates slot 10 only when it is active.
    /// </summary>
    public HeroSet[]                m_TenDrawIconsSet = new HeroSet[11];
    public UIDraggablePanel         m_DetailPanel;

    public GameObject               m_SDShowOne;
    public GameObject               m_SDShowGroup1;
    public GameObject               m_SDShowGroup2;
    public GameObject               m_SDShowGroup3;

    public UISprite                 m_OneDrawSDs;
    /// <summary>
    /// Only the first ten heroes get a sprite here; later heroes still get an icon slot and a
    /// detail page.
    /// </summary>
    public UISprite[]               m_TenDrawSDs = new UISprite[10];

    /// <summary>
    /// IconShowEffect starts all ten tweens but waits only on elements 4 and 9 before continuing.
    /// </summary>
    public TweenPosition[]          m_TenDrawIconsMove = new TweenPosition[10];
    public TweenScale               m_11DrawIconsMove;
    public TweenPosition            m_DetailTitle;
    public TweenPosition            m_DetailMenu;

    public CommonList               m_DetailList;
    public GameObject               m_Background;
    public GameObject               m_Coin;
    public GameObject               m_TurnRotation;
    public UISpriteAnimation        m_TurnRun;
    public GameObject               m_Egg;
    public GameObject               m_EggUpRotation;
    public UISprite                 m_EggUp;
    public UISprite                 m_EggDownFront;
    public UISprite                 m_EggDownBack;
    public UISprite                 m_Plus;
    public UIPanel                  m_Box;

    [HideInInspector]
    public DrawPageControl          m_DrawPageControl;
    public CommonGet                m_OpenPointControl = null;

    /// <summary>
    /// Highest rank seen in SetData; starts at 1 and is clamped to 1..6 by ChangeEggColor.
    /// </summary>
    private int                     m_Rare = 1;
    /// <summary>
    /// Detail pages keyed by their position among heroes that have data (0, 1, 2, ...);
    /// CheckNewData looks pages up by this key.
    /// </summary>
    private SortedList<int, HeroDetail>     m_Details = new SortedList<int, HeroDetail>();

    public UILabel                  m_HeroName;
    /// <summary>
    /// Ids of island entries present after the new hero books were added but not before; a
    /// non-empty list makes DetailShowEffect open the CommonGet tip.
    /// </summary>
    private List<uint>              m_ShowNewBooks = new List<uint>();
    /// <summary>
    /// Cleared by CallShow so ShowAni starts at most once per instance.
    /// </summary>
    private bool                    m_BeStart = true;
    /// <summary>
    /// Collider kept disabled while the icon tweens or fade run and re-enabled when the icons have
    /// settled.
    /// </summary>
    public BoxCollider              m_IconShow;
    /// <summary>
    /// Chooses the group or single path in ShowAni; for several heroes it is Heros.Count, which
    /// also counts entries without HeroData.
    /// </summary>
    private int                     m_HeroNumber;

    /// <summary>
    /// Loads and instantiates the prefab and stores its GameObject in m_Instance so the base window
    /// can refer to it.
    /// </summary>
    public static DrawAnimeControl Create()
    {
        DrawAnimeControl l_Instance = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<DrawAnimeControl>();
        l_Instance.m_Instance = l_Instance.gameObject;
        return l_Instance;
    }

    public override void Back()
    {
        // Only the detail phase can go back; g_Lock drops repeated requests until the main screen
        // clears it.
        if (m_NowScene == Scene.DETAIL)
        {
            if (MainScreenControll.g_Lock) return;
            MainScreenControll.g_Lock = true;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
            m_MainScreenControll.NextStep();
        }
    }

    /// <summary>
    /// Three cases: more than one entry, exactly one entry with HeroData, or anything else, which
    /// calls Back and clears the main screen lock. ChangeEggColor runs after all three.
    /// </summary>
    public void SetData(List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA> Heros)
    {
        Object l_pDetailOB = Resources.Load("THSGUIEx/DrawWnd/HeroDetail");
        int p = 0;

        // Dragging the detail list reports the current page to CheckNewData, which keeps the name
        // label in step with the page.
        m_DetailList.m_DragEventFunc = CheckNewData;
        if (Heros.Count > 1)
        {
            m_HeroNumber = Heros.Count;
            // The list gets the count of entries with HeroData, matching the number of pages
            // created below.
            m_DetailList.LoadData(Heros.Count(h => h.HeroData != null));

            // Snapshot taken before any hero book is added, so the Except below yields only
            // entries unlocked by this draw.
            List<TELRELIN.GameData._VESTIGESDATA_> OldIsland = GData.PlayerParams.GetIsland();
            foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA Hero in Heros)
            {
                // Entries without HeroData are skipped before p advances, so sprite slots, icon
                // slots and page keys stay contiguous.
                if (Hero.HeroData == null) continue;

                if (Hero.rank > m_Rare)
                    m_Rare = Hero.rank;

                string Atlas = Hero.HeroData.pAtlas;
                string Sprite = Hero.HeroData.pSprite;

                // A colour variant found for this hero id, element and rank replaces the base
                // atlas and sprite.
                TELRELIN.GameData._COLORDATA_ l_pColor = TELRELIN.GameData._COLORDATA_.Range(Hero.heroID, Hero.element, Hero.rank);
                if (l_pColor != null)
                {
                    Atlas = l_pColor.pAtlas;
                    Sprite = l_pColor.pSprite;
                }

                if (p < m_TenDrawSDs.Length)
                {
                    m_TenDrawSDs[p].atlas = GData.dataLoadManager.LoadObject(Atlas).GetComponent<UIAtlas>();
                    // The shown sprite is the base name with "fight01" appended, e.g. base "abc"
                    // gives "abcfight01".
                    m_TenDrawSDs[p].spriteName = Sprite + "fight01";
                    m_TenDrawSDs[p].MakePixelPerfect();
                    // A scale of 0 means none is set; otherwise the scale goes on the sprite's
                    // parent on x and y.
                    if (Hero.HeroData.fScale != 0f)
                        m_TenDrawSDs[p].gameObject.transform.parent.localScale = new Vector3(Hero.HeroData.fScale, Hero.HeroData.fScale, 1f);
                }

                // Slots below 10 keep their prefab active state; from index 10 on they are
                // switched on here.
                if (p >= 10) m_TenDrawIconsSet[p].gameObject.SetActive(true);
                
                m_TenDrawIconsSet[p].m_OpenEffect = false;
                m_TenDrawIconsSet[p].SetData(Hero);

                HeroDetail l_pCom = (Instantiate(l_pDetailOB) as GameObject).GetComponent<HeroDetail>();
                l_pCom.transform.parent = m_DetailList.m_Grid;
                // Pages sit 720 units apart on x, e.g. the fourth hero (p = 3) is placed at x =
                // 2160.
                l_pCom.transform.localPosition = new Vector3(720 * p, 0, 0);

                l_pCom.m_IsShare = true;
                l_pCom.m_IsOpenPoint = false;
                l_pCom.SetData(Hero);

                m_Details.Add(p, l_pCom);

                // A book is added only if the hero has none, so a hero drawn twice in one batch
                // adds one book.
                if (!GData.PlayerParams.m_HeroBookList.ContainsKey(Hero.heroID))
                    GData.PlayerParams.m_HeroBookList.Add(Hero.heroID, TELRELIN.Network.Protocols.GameClient.GameServer.DB_HEROBOOK_DATA.CreateHeroBook(Hero.heroID));

                // The label starts on the first page's hero; CheckNewData updates it later.
                if (p == 0)
                    m_HeroName.text = Hero.HeroData.pName;

                p++;
            }

            List<TELRELIN.GameData._VESTIGESDATA_> NowIsland = GData.PlayerParams.GetIsland();
            // Keeps entries of the new list that are absent from the old one, compared by the
            // element type's equality.
            IEnumerable<TELRELIN.GameData._VESTIGESDATA_> Infos = NowIsland.Except(OldIsland);

            foreach (TELRELIN.GameData._VESTIGESDATA_ value in Infos)
                m_ShowNewBooks.Add(value.id);

        }
        else if (Heros.Count >= 1 && Heros[0].HeroData != null)
        {
            // One hero: dragging is turned off, and there is one page at the origin.
            m_DetailPanel.enabled = false;
            m_HeroNumber = 1;
            m_DetailList.LoadData(1);

            if (Heros[0].rank > m_Rare)
                m_Rare = Heros[0].rank;

            string Atlas = Heros[0].HeroData.pAtlas;
            string Sprite = Heros[0].HeroData.pSprite;

            TELRELIN.GameData._COLORDATA_ l_pColor = TELRELIN.GameData._COLORDATA_.Range(Heros[0].heroID, Heros[0].element, Heros[0].rank);
            if (l_pColor != null)
            {
                Atlas = l_pColor.pAtlas;
                Sprite = l_pColor.pSprite;
            }

            m_OneDrawSDs.atlas = GData.dataLoadManager.LoadObject(Atlas).GetComponent<UIAtlas>();
            m_OneDrawSDs.spriteName = Sprite + "fight01";
            m_OneDrawSDs.MakePixelPerfect();
            if (Heros[0].HeroData.fScale != 0f)
                m_OneDrawSDs.gameObject.transform.parent.localScale = new Vector3(Heros[0].HeroData.fScale, Heros[0].HeroData.fScale, 1f);

            HeroDetail l_pCom = (Instantiate(l_pDetailOB) as GameObject).GetComponent<HeroDetail>();
            l_pCom.transform.parent = m_DetailList.m_Grid;
            l_pCom.transform.localPosition = new Vector3(0, 0, 0);

            l_pCom.m_IsShare = true;
            l_pCom.m_IsOpenPoint = false;
            l_pCom.SetData(Heros[0]);

            m_Details.Add(0, l_pCom);

            // The island lists are compared only when the book is new, since otherwise the book
            // list is unchanged.
            if (!GData.PlayerParams.m_HeroBookList.ContainsKey(Heros[0].heroID))
            {
                List<TELRELIN.GameData._VESTIGESDATA_> OldIsland = GData.PlayerParams.GetIsland();
                GData.PlayerParams.m_HeroBookList.Add(Heros[0].heroID, TELRELIN.Network.Protocols.GameClient.GameServer.DB_HEROBOOK_DATA.CreateHeroBook(Heros[0].heroID));

                List<TELRELIN.GameData._VESTIGESDATA_> NowIsland = GData.PlayerParams.GetIsland();
                IEnumerable<TELRELIN.GameData._VESTIGESDATA_> Infos = NowIsland.Except(OldIsland);

                foreach (TELRELIN.GameData._VESTIGESDATA_ value in Infos)
                    m_ShowNewBooks.Add(value.id);
            }

            m_HeroName.text = Heros[0].HeroData.pName;
        }
        else
        {
            Back();
            MainScreenControll.g_Lock = false;
        }
        ChangeEggColor();
    }

    void ChangeEggColor()
    {
        // Rank is clamped into 1..6 before choosing sprites, e.g. a rank of 9 is treated as 6 and
        // 0 as 1.
        if (m_Rare > 6)
            m_Rare = 6;
        if (m_Rare <= 0)
            m_Rare = 1;

        m_Plus.gameObject.SetActive(false);
        string l_Target = string.Empty;
        // Ranks 1 and 2 share "011"; rank 4 gives "013", so the three egg parts use "0131", "0132"
        // and "0133"; rank 6 gives "015".
        if (m_Rare <= 2)
            l_Target = "011";
        else
            l_Target = "01" + (m_Rare - 1).ToString();

        m_EggUp.spriteName = l_Target + "1";
        m_EggDownBack.spriteName = l_Target + "2";
        m_EggDownFront.spriteName = l_Target + "3";
    }

    void CallShow()
    {
        if (m_BeStart)
        {
            StartCoroutine(ShowAni());
            m_BeStart = false;
        }
    }

    /// <summary>
    /// Runs each stage to completion in order: coin arc, turn spin, egg drop, squash, jump, lid
    /// opening, sprite bounce, then a 0.5 s pause before the icons or details.
    /// </summary>
    public IEnumerator ShowAni()
    {
        Vector3 pos = m_Coin.transform.localPosition;
        Quaternion Rotation = m_Coin.transform.rotation;

        float StartTime = Time.time;

        bool bOnce = true;

        while (Time.time - StartTime < 0.7f)
        {
            float fRate_x = Time.time - StartTime;
            float fXr = (fRate_x / 0.7f * 280);
            // Quarter circle of radius 280 (78400 = 280²): at half time fXr = 140 and y ≈ 242.5 −
            // 280 = −37.5; at the end the offset is (−280, −280).
            double fYr = System.Math.Sqrt(78400-fXr*fXr)-280;

            m_Coin.transform.localPosition = pos + new Vector3(-fXr, (float)fYr, 0); 
            m_Coin.transform.rotation = Quaternion.Lerp(Rotation, Quaternion.Euler(0f, 0f, -180), (float)(fRate_x/0.7f));
            // bOnce makes the sound play a single time, on the first frame past 80 % of the arc.
            if ((float)(fRate_x / 0.7f) > 0.8f && bOnce)
            {
                AudioClip source = GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/015c");
                if(source != null) 
                    NGUITools.PlaySound(source);
                bOnce = false;
            }
            yield return null;
        }

        // The last frame of the loop stops short of the end, so the coin is snapped to its final
        // offset.
        m_Coin.transform.localPosition = pos + new Vector3(-280, -280, 0);

        yield return new WaitForSeconds(0.1f);

        AudioClip source2 = GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/facilitie_expup");
        if (source2 != null) 
            NGUITools.PlaySound(source2);

        StartTime = Time.time;

        while (Time.time - StartTime < 0.5f)
        {
            float fRate = (Time.time - StartTime) / 0.5f;
            // Rotation still holds the coin's starting rotation, so the turn piece spins from that
            // to −180° on z over 0.5 s.
            m_TurnRotation.transform.rotation = Quaternion.Lerp(Rotation, Quaternion.Euler(0f, 0f, -180), fRate);

            // The sprite animation is switched on only during the first 0.05 s of the spin.
            if (Time.time - StartTime < 0.05f)
                m_TurnRun.enabled = true;

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        pos = m_Egg.transform.localPosition;
        StartTime = Time.time;

        while (Time.time - StartTime < 0.3f)
        {
            float fRate_y = Time.time - StartTime;
            // The egg drops 170 units over 0.3 s and is then snapped to exactly −170.
            float fYr = (fRate_y / 0.3f * 170);

            m_Egg.transform.localPosition = pos + new Vector3(0, -fYr, 0); 

            yield return null;
        }

        m_Egg.transform.localPosition = pos + new Vector3(0, -170, 0);

        // Keeps the box panel's clip centre and widens its clip size to 1000 by 1000 before the
        // squash and jump.
        m_Box.clipRange = new Vector4(m_Box.clipRange.x, m_Box.clipRange.y, 1000f, 1000f); 

        Vector3 EggScele = m_Egg.transform.localScale;

        StartTime = Time.time;
        while(Time.time - StartTime < 0.15f)
        {
            float fRate_y = Time.time - StartTime;
            float fYr = fRate_y / 0.1f;

            // The y scale eases down to half with a sine curve over 0.15 s; the next loop eases it
            // back with cosine. Both update in 0.03 s steps.
            m_Egg.transform.localScale = Vector3.Lerp(EggScele, new Vector3(EggScele.x, EggScele.y / 2, EggScele.z), Mathf.Sin((Time.time - StartTime) / 0.15f * (Mathf.PI / 2)));

            yield return new WaitForSeconds(0.03f);
        }

        StartTime = Time.time;
        while (Time.time - StartTime < 0.15f)
        {
            m_Egg.transform.localScale = Vector3.Lerp(EggScele, new Vector3(EggScele.x, EggScele.y / 2, EggScele.z), Mathf.Cos((Time.time - StartTime) / 0.15f * (Mathf.PI / 2)));

            yield return new WaitForSeconds(0.03f);
        }

        AudioClip source3 = GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/016b");
        if (source3 != null)
            NGUITools.PlaySound(source3);

        StartTime = Time.time;
        pos = m_Egg.transform.localPosition;

        while (Time.time - StartTime < 0.4f)
        {
            float fRate = (Time.time - StartTime) / 0.4f;
            
            // x advances 165 units from its start over 0.4 s, and y follows a fixed quadratic in
            // x, while the scale grows back to 1 on x and y.
            float fX = pos.x + (fRate) * 165;
            double fY = -0.015 * fX * fX + -2.63 * fX - 323.57;

            m_Egg.transform.localScale = Vector3.Lerp(EggScele, new Vector3(1f, 1f, EggScele.z), fRate);
            m_Egg.transform.localPosition = new Vector3(fX, (float)fY, pos.z);

            yield return new WaitForSeconds(0.03f);
        }

        // The jump then ends at a fixed position with unit scale, whatever the loop reached.
        m_Egg.transform.localPosition = new Vector3(30, -400, EggScele.z);
        m_Egg.transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(0.1f);

        AudioClip source4 = GData.dataLoadManager.LoadAsAudioClip("Data/snd003");
        if (source4 != null)
            NGUITools.PlaySound(source4);
        
        Rotation = m_EggUpRotation.transform.rotation;
        StartTime = Time.time;
        
        // The sprites are shown as the egg lid starts to open.
        if (m_HeroNumber > 1)
            m_SDShowGroup1.SetActive(true);
        else
            m_SDShowOne.SetActive(true);

        while (Time.time - StartTime < 0.5f)
        {
            float fRate = (Time.time - StartTime) / 0.5f;
            // The lid rotates from its current rotation to −120° on z over 0.5 s.
            m_EggUpRotation.transform.rotation = Quaternion.Lerp(Rotation, Quaternion.Euler(0f, 0f, -120), fRate);
            
            yield return null;
        }

        // Several heroes: the groups rise 30, 70 and 70 units one after another, 0.3 s each. All
        // three then lift by 15, 30 and 40 over 0.4 s and drop by the same amounts over 0.2 s.
        if (m_HeroNumber > 1)
        {
            float fRangeTime = 0.3f;

            pos = m_SDShowGroup1.transform.localPosition;
            StartTime = Time.time;
            while (Time.time - StartTime < fRangeTime)
            {
                float fRate_y = Time.time - StartTime;
                float fYr = (fRate_y / fRangeTime * 30);

                m_SDShowGroup1.transform.localPosition = pos + new Vector3(0, fYr, 0);

                yield return null;
            }

            m_SDShowGroup1.transform.localPosition = pos + new Vector3(0, 30, 0);


            m_SDShowGroup2.SetActive(true);
            pos = m_SDShowGroup2.transform.localPosition;
            StartTime = Time.time;
            while (Time.time - StartTime < fRangeTime)
            {
                float fRate_y = Time.time - StartTime;
                float fYr = (fRate_y / fRangeTime * 70);

                m_SDShowGroup2.transform.localPosition = pos + new Vector3(0, fYr, 0);

                yield return null;
            }

            m_SDShowGroup2.transform.localPosition = pos + new Vector3(0, 70, 0);


            m_SDShowGroup3.SetActive(true);
            pos = m_SDShowGroup3.transform.localPosition;
            StartTime = Time.time;
            while (Time.time - StartTime < fRangeTime)
            {
                float fRate_y = Time.time - StartTime;
                float fYr = (fRate_y / fRangeTime * 70);

                m_SDShowGroup3.transform.localPosition = pos + new Vector3(0, fYr, 0);

                yield return null;
            }

            m_SDShowGroup3.transform.localPosition = pos + new Vector3(0, 70, 0);

            float fRangeG1 = 15;
            float fRangeG2 = 30;
            float fRangeG3 = 40;

            float fSpeed = 0.4f;

            Vector3 posGroup1 = m_SDShowGroup1.transform.localPosition;
            Vector3 posGroup2 = m_SDShowGroup2.transform.localPosition;
            Vector3 posGroup3 = m_SDShowGroup3.transform.localPosition;

            
            StartTime = Time.time;
            while (Time.time - StartTime < fSpeed)
            {
                float fRate_y = Time.time - StartTime;
                float fYrG1 = (fRate_y / fSpeed * fRangeG1);
                float fYrG2 = (fRate_y / fSpeed * fRangeG2);
                float fYrG3 = (fRate_y / fSpeed * fRangeG3);

                m_SDShowGroup1.transform.localPosition = posGroup1 + new Vector3(0, fYrG1, 0);
                m_SDShowGroup2.transform.localPosition = posGroup2 + new Vector3(0, fYrG2, 0);
                m_SDShowGroup3.transform.localPosition = posGroup3 + new Vector3(0, fYrG3, 0);

                yield return null;
            }

            m_SDShowGroup1.transform.localPosition = posGroup1 + new Vector3(0, fRangeG1, 0);
            m_SDShowGroup2.transform.localPosition = posGroup2 + new Vector3(0, fRangeG2, 0);
            m_SDShowGroup3.transform.localPosition = posGroup3 + new Vector3(0, fRangeG3, 0);

            posGroup1 = m_SDShowGroup1.transform.localPosition;
            posGroup2 = m_SDShowGroup2.transform.localPosition;
            posGroup3 = m_SDShowGroup3.transform.localPosition;

            fSpeed = 0.2f;

            StartTime = Time.time;
            while (Time.time - StartTime < fSpeed)
            {
                float fRate_y = Time.time - StartTime;
                float fYrG1 = (fRate_y / fSpeed * fRangeG1);
                float fYrG2 = (fRate_y / fSpeed * fRangeG2);
                float fYrG3 = (fRate_y / fSpeed * fRangeG3);

                m_SDShowGroup1.transform.localPosition = posGroup1 + new Vector3(0, -fYrG1, 0);
                m_SDShowGroup2.transform.localPosition = posGroup2 + new Vector3(0, -fYrG2, 0);
                m_SDShowGroup3.transform.localPosition = posGroup3 + new Vector3(0, -fYrG3, 0);
                
                yield return null;
            }

            m_SDShowGroup1.transform.localPosition = posGroup1 + new Vector3(0, -fRangeG1, 0);
            m_SDShowGroup2.transform.localPosition = posGroup2 + new Vector3(0, -fRangeG2, 0);
            m_SDShowGroup3.transform.localPosition = posGroup3 + new Vector3(0, -fRangeG3, 0);

        }
        else if (m_HeroNumber == 1)
        {
            float fRangeShow = 15f;
            float fRange = 0.4f;

            Vector3 posShowOne = m_SDShowOne.transform.localPosition;
            StartTime = Time.time;
            while (Time.time - StartTime < fRange)
            {
                float fRate_y = Time.time - StartTime;
                float fYrS = (fRate_y / fRange * fRangeShow);

                m_SDShowOne.transform.localPosition = posShowOne + new Vector3(0, fYrS, 0);

                yield return null;
            }

            m_SDShowOne.transform.localPosition = posShowOne + new Vector3(0, fRangeShow, 0);
            posShowOne = m_SDShowOne.transform.localPosition;

            fRange = 0.3f;
            StartTime = Time.time;
            while (Time.time - StartTime < fRange)
            {
                float fRate_y = Time.time - StartTime;
                float fYrS = (fRate_y / fRange * fRangeShow);

                m_SDShowOne.transform.localPosition = posShowOne + new Vector3(0, -fYrS, 0);

                yield return null;
            }

            m_SDShowOne.transform.localPosition = posShowOne + new Vector3(0, -fRangeShow, 0);
        }


        yield return new WaitForSeconds(0.5f);
        
        // Moves on only if nothing else has changed the scene meanwhile, and marks it SHOWING.
        if (m_NowScene == Scene.WAIT_TOUCH)
        {
            if(m_HeroNumber > 1)
                IconShow();
            else
                DetailShow();
            m_NowScene = Scene.SHOWING;
        }
    }

    void IconShow()
    {
        m_IconShow.enabled = false;
        StartCoroutine(IconShowEffect());
    }

    /// <summary>
    /// Shows the icon panel, starts all ten icon tweens, waits for elements 4 and 9, then runs the
    /// eleventh icon's scale tween if that slot is active.
    /// </summary>
    IEnumerator IconShowEffect()
    {
        AudioClip l_Source = GData.dataLoadManager.LoadAsAudioClip("Data/snd_specail07");
        if (l_Source != null)
            NGUITools.PlaySound(l_Source);

        m_TenDrawIcons.gameObject.SetActive(true);

        foreach (TweenPosition Icon in m_TenDrawIconsMove)
            Icon.enabled = true;
        
        while (m_TenDrawIconsMove[4].enabled || m_TenDrawIconsMove[9].enabled)
            yield return null;

        if (m_TenDrawIconsSet[10] != null && m_TenDrawIconsSet[10].gameObject.activeSelf)
        {
            // The eleventh icon is centred on x, keeping its y and z, before its scale tween
            // starts.
            m_TenDrawIconsSet[10].transform.localPosition = new Vector3(0, m_TenDrawIconsSet[10].transform.localPosition.y, m_TenDrawIconsSet[10].transform.localPosition.z);
            m_11DrawIconsMove.enabled = true;

            while (m_11DrawIconsMove.enabled)
                yield return null;
        }

        m_IconShow.enabled = true;
    }

    void IconClose()
    {
        m_IconShow.enabled = false;
        StartCoroutine(IconCloseEffect());
    }

    /// <summary>
    /// Fades the icon panel's alpha from 1 to 0 over 0.3 s, then hides the panel and goes on to the
    /// detail pages.
    /// </summary>
    IEnumerator IconCloseEffect()
    {
        float StartTime = Time.time;
        while (Time.time - StartTime < 0.3f)
        {
            m_TenDrawIcons.alpha = Mathf.Lerp(1, 0, (Time.time - StartTime) / 0.3f);
            yield return new WaitForEndOfFrame();
        }

        m_TenDrawIcons.alpha = 0;

        m_TenDrawIcons.gameObject.SetActive(false);

        DetailShow();
    }

    void DetailShow()
    {
        StartCoroutine(DetailShowEffect());
    }

    /// <summary>
    /// Shows the detail view and starts every page's text. It opens the new-entry tip if needed and
    /// sets DETAIL once the menu tween ends.
    /// </summary>
    IEnumerator DetailShowEffect()
    {
        m_Detail.SetActive(true);
        m_Background.SetActive(false);

        foreach (HeroDetail Herodetail in m_Details.Values)
            Herodetail.StartTextRun();

        m_DetailList.checkPageBtn();
        
        m_DetailTitle.enabled = true;
        m_DetailMenu.enabled = true;

        if (m_ShowNewBooks.Count > 0)
        {
            m_NowScene = Scene.OPENTIP;
            // The tip is parented to this window at z −200, and its close callback is
            // OpenPointClose.
            m_OpenPointControl = CommonGet.Create();
            m_OpenPointControl.transform.parent = this.gameObject.transform;
            m_OpenPointControl.transform.localPosition = new Vector3(m_OpenPointControl.transform.localPosition.x,
                                                                     m_OpenPointControl.transform.localPosition.y,
                                                                     -200);
            m_OpenPointControl.SetData(m_ShowNewBooks.ToArray());
            m_OpenPointControl.m_CommonGetClose = OpenPointClose;
        }

        // Waits only on the menu tween; the scene becomes DETAIL here even if the tip is still
        // open, and OpenPointClose sets it again on close.
        while (m_DetailMenu.enabled)
        {
            yield return null;
        }

        m_NowScene = Scene.DETAIL;
        CheckNewData(0);
    }

    /// <summary>
    /// NowDetail must be an existing page key, 0 up to one less than the page count; the label
    /// shows that page's hero name.
    /// </summary>
    void CheckNewData(int NowDetail)
    {
        m_HeroName.text = m_Details[NowDetail].m_HeroData.HeroData.pName;
        m_Details[NowDetail].CheckRare();
    }

    void OpenPointClose()
    {
        m_NowScene = Scene.DETAIL;
        CheckNewData(0);
    }

    public override void OnMusic()
    {
        // Plays the screen's music unless the saved SystemMusic setting is 0; with no saved value
        // the default 1 allows it.
        if (PlayerPrefs.GetInt("SystemMusic", 1) != 0)
            NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_OP_Keikai"));
    }

    /// <summary>
    /// Restores the main screen's music, then unloads unused assets and forces a garbage collection
    /// to free the textures and sounds loaded here.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        MainScreenControll.g_Instance.OnMusic();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
