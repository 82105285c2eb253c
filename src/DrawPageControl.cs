/*
 * Runs a summon page for one banner, chosen by m_NowDraw: it shows how many draws the player's
 * currency covers and how many tickets they hold, asks for confirmation, and sends one-draw or
 * ten-draw requests to the game server. Create instantiates the prefab, Open fills the labels and
 * slides the title and menu in, and Resume rebuilds the page, reopens it, or only refreshes its
 * counts. CheckOneDraw or CheckTenDraw shows the confirm panel, and DrawAccess then runs OneDraw
 * or TenDraw, which check the hero limit, the player's funds and the shared
 * MainScreenControll.g_Lock before posting C2M_DrawCard. DrawCardResponse updates the local award
 * records and passes the drawn heroes to a DrawAnimeControl that becomes the main screen's next
 * window; GetDrawInfoResponse queues a DrawInfoWndControl the same way. g_Lock is taken before
 * each draw request and released by a handled draw response, OnTimeout, the end of the open
 * animation or a refresh in Resume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

/// <summary>
/// The public scene references below are read but never assigned in this class, so each must
/// already be set on the prefab that Create loads before Open or Resume runs. Otherwise those
/// methods throw as soon as they touch the missing reference.
/// </summary>
public class DrawPageControl : BaseWnd
{
    /// <summary>
    /// Resources path of the prefab that Create instantiates. If nothing is loaded from this path,
    /// Create fails before it can return a page.
    /// </summary>
    public static string m_Path = "THSGUIEx/DrawWnd/02_DrawPage";
    
    /// <summary>
    /// Slides in from 750 units to the left and back out again. WndLeave deactivates it, and Resume
    /// reads its activeSelf to tell a hidden page from one that is showing.
    /// </summary>
    public GameObject m_PageTitle;
    /// <summary>
    /// Slides in from 750 units to the right, mirroring m_PageTitle, and is hidden together with it
    /// at the end of WndLeave.
    /// </summary>
    public GameObject m_PageMenu;
    /// <summary>
    /// Confirmation panel. CheckOneDraw and CheckTenDraw show it, and DrawAccess or DrawCancel hide
    /// it again.
    /// </summary>
    public GameObject m_PageMsg;
    
    public UILabel  m_PageTitleLabel;
    public UILabel  m_PageMenuTitle;
    public UILabel  m_PageMenuMsg;
    /// <summary>
    /// Filled with string 319, formatted with the number of whole draws the player's currency
    /// covers at the one-draw price. Open sets it and Resume recomputes it.
    /// </summary>
    public UILabel  m_PageMenuTimes;
    /// <summary>
    /// Shows the one-draw price. String 396 is the format for point-priced banners and string 397
    /// the format for reputation.
    /// </summary>
    public UILabel  m_PriceLabel;
    /// <summary>
    /// A banner-specific prefix string followed by the count of that banner's ticket item, or "0"
    /// when the player holds none.
    /// </summary>
    public UILabel  m_Tickets;
    /// <summary>
    /// SetDrawBtn may move this button to x = 0 of its parent or hide it, depending on the banner
    /// and m_DrawActivity.
    /// </summary>
    public GameObject m_OneDrawBtn;
    public GameObject m_TenDrawBtn;
    
    public UILabel  m_OneDrawLabel;
    public UILabel  m_TenDrawLabel;

    public UISprite m_banner;


    /// <summary>
    /// Selects the banner. Each switch in this class handles 1, 2, 3, 5, 6 and 7. Any other value
    /// leaves Open's labels and animation untouched, makes OneDraw and TenDraw send nothing, and
    /// makes GetDrawInfo post its request without setting DrawType. Resume copies this value onto a
    /// rebuilt page before opening it.
    /// </summary>
    [HideInInspector]
    public int m_NowDraw = 1;

    /// <summary>
    /// The banners by m_NowDraw value: 1 is priced in reputation, 2 in points, the rest are special
    /// banners.
    /// </summary>
    public static class DrawKind
    {
        public const int SOUL_DRAW = 1;
        public const int POINT_DRAW = 2;
        public const int SPECIAL_DRAW = 3;
        /// <summary>
        /// No kind has value 4, and no switch on m_NowDraw in this class has a case 4.
        /// </summary>
        public const int SPECIAL_DRAW2 = 5;
        public const int SPECIAL_DRAW3 = 6;
        public const int SPECIAL_DRAW4 = 7;
    }

    /// <summary>
    /// May be null. Open then shows string 323 on the ten-draw label, and SetDrawBtn hides both
    /// draw buttons on special banners. When it is set, TenDrawHandselOpen selects label string 320
    /// and TenDrawOpen decides whether the ten-draw button stays visible.
    /// </summary>
    public DB_ACTIVITY_DATA m_DrawActivity;

    /// <summary>
    /// Instantiates a new copy of the prefab and stores its GameObject in m_Instance, which Resume
    /// tests to see whether the page still exists. The page is not opened here: callers set
    /// m_NowDraw and then call Open, as Resume does.
    /// </summary>
    public static DrawPageControl Create()
    {
        // The as-cast gives null if the loaded object is not a GameObject, and GetComponent then
        // throws. It also throws if the prefab lacks a DrawPageControl.
        DrawPageControl temp = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<DrawPageControl>();
        temp.m_Instance = temp.gameObject;
        return temp;
    }

    /// <summary>
    /// Records the resting positions first and then pushes the title and menu off screen. The order
    /// matters because WndOpen and WndLeave lerp to and from these stored positions. Open calls
    /// this every time, so each opening starts from off screen.
    /// </summary>
    protected override void Init()
    {
        m_PageTitleStartPos = m_PageTitle.transform.position;
        m_PageMenuStartPos = m_PageMenu.transform.position;

        // These offsets must equal the TitleMoveDis and MenuMoveDis used in WndOpen, or the first
        // animated frame jumps.
        m_PageTitle.transform.position += new Vector3(-750, 0, 0);
        m_PageMenu.transform.position += new Vector3(750, 0, 0);

        // Reactivation is needed because WndLeave deactivates both objects when a page closes.
        m_PageTitle.SetActive(true);
        m_PageMenu.SetActive(true);
    }

    /// <summary>
    /// Chooses one of three paths. If the GameObject is gone, it builds a new page with the same
    /// banner and opens it. If the page exists but WndLeave has hidden it, it reopens this page. If
    /// the page is showing, for example when returning from the draw animation, it only refreshes
    /// the affordable-draw count and the ticket count and releases g_Lock.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            // The rebuilt page is a separate component instance, so only m_NowDraw is carried
            // over; m_DrawActivity and m_isOneDraw start fresh on it.
            DrawPageControl test = Create();
            test.m_NowDraw = m_NowDraw;
            test.Open();
        }
        else if( m_Instance != null && !m_PageTitle.activeSelf )
        {
            // Open runs Init again, which re-reads the resting positions. WndLeave put both
            // objects back at rest before hiding them, so the stored positions come out correct.
            Open();
        }
        else
        {
            // Only the two labels that depend on the player's current currency and inventory are
            // recomputed. Titles, prices and button states set by Open stay as they are.
            DB_ITEM_DATA mDrawItemData = null;
            switch (m_NowDraw)
            {
                case 2:
                    // Draws affordable = (paid points + free points) / Point of price row 3, cut
                    // to a whole number by the int cast. For example, 250 + 40 = 290 points at a
                    // price of 100 shows 2.
                    m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(3).Point));
                    // Find returns the first stack with item ID 11002, or null when the player
                    // holds none, which the next line shows as "0".
                    mDrawItemData = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11002);
                    m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2513).pString + (mDrawItemData == null ? "0" : mDrawItemData.Num.ToString());
                    break;

                case 1:
                    // Reputation banner: draws affordable = reputation / Reputation of price row
                    // 1. For example, 950 reputation at a price of 300 gives 3.
                    m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)(GData.PlayerParams.GetReputation() / GameDataMgr.m_stPriceDB.GetData(1).Reputation));
                    mDrawItemData = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11001);
                    m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2512).pString + (mDrawItemData == null ? "0" : mDrawItemData.Num.ToString());
                    break;

                // Special banners all price in combined points; only the price row, the item ID
                // and the ticket prefix string change. Banner 3 uses row 11 with item 11003, 5
                // uses row 26 with 11010, 6 uses row 28 with 11011, and 7 uses row 30 with 11012.
                case 3:
                    m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(11).Point));
                    mDrawItemData = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11003);
                    m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2514).pString + (mDrawItemData == null ? "0" : mDrawItemData.Num.ToString());
                    break;

                case 5:
                    m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(26).Point));
                    mDrawItemData = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11010);
                    m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2525).pString + (mDrawItemData == null ? "0" : mDrawItemData.Num.ToString());
                    break;

                case 6:
                    m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(28).Point));
                    mDrawItemData = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11011);
                    m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2526).pString + (mDrawItemData == null ? "0" : mDrawItemData.Num.ToString());
                    break;

                case 7:
                    m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(30).Point));
                    mDrawItemData = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11012);
                    m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2527).pString + (mDrawItemData == null ? "0" : mDrawItemData.Num.ToString());
                    break;

            }

            // Releases the lock on the refresh path. The two opening paths leave this to WndOpen,
            // which releases it once the slide-in ends.
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// Runs Init first so the slide starts from off screen, then fills every label for the current
    /// banner and starts WndOpen. Only the six known banner values start the animation. Any other
    /// value leaves the page off screen with stale labels, though SetDrawBtn still runs.
    /// </summary>
    public override void Open()
    {
        Init();

        switch (m_NowDraw)
        {
            // Points banner: title 314, menu title 316, message 318; the one-draw price comes from
            // price row 3.
            case 2:
                m_PageTitleLabel.text = GameDataMgr.m_stStringDB.GetData(314).pString;
                m_PageMenuTitle.text = GameDataMgr.m_stStringDB.GetData(316).pString;
                m_PageMenuMsg.text = GameDataMgr.m_stStringDB.GetData(318).pString;
                m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(3).Point));
                DB_ITEM_DATA RareTicket = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11002);

                // String 396 is a format string that receives the raw Point price. The
                // affordable-draw label above divides by the same row, so the two stay consistent.
                m_PriceLabel.text = string.Format(GameDataMgr.m_stStringDB.GetData(396).pString, GameDataMgr.m_stPriceDB.GetData(3).Point);
                m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2513).pString + (RareTicket == null ? "0" : RareTicket.Num.ToString());

                m_OneDrawLabel.text = GameDataMgr.m_stStringDB.GetData(1054).pString;
                // The && short-circuits, so a null m_DrawActivity never reaches TenDrawHandselOpen
                // and falls through to string 323.
                m_TenDrawLabel.text = m_DrawActivity != null && m_DrawActivity.TenDrawHandselOpen ? GameDataMgr.m_stStringDB.GetData(320).pString : GameDataMgr.m_stStringDB.GetData(323).pString;

                StartCoroutine(WndOpen());
                break;

            // Reputation banner: title 313, menu title 315, message 317; prices come from the
            // Reputation column of price row 1 instead of points.
            case 1:
                m_PageTitleLabel.text = GameDataMgr.m_stStringDB.GetData(313).pString;
                m_PageMenuTitle.text = GameDataMgr.m_stStringDB.GetData(315).pString;
                m_PageMenuMsg.text = GameDataMgr.m_stStringDB.GetData(317).pString;
                m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)(GData.PlayerParams.GetReputation() / GameDataMgr.m_stPriceDB.GetData(1).Reputation));


                DB_ITEM_DATA BlueTicket = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11001);

                // String 397 is the reputation counterpart of 396, filled with price row 1's
                // Reputation.
                m_PriceLabel.text = string.Format(GameDataMgr.m_stStringDB.GetData(397).pString, GameDataMgr.m_stPriceDB.GetData(1).Reputation);
                m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2512).pString + (BlueTicket == null ? "0" : BlueTicket.Num.ToString());

                m_OneDrawLabel.text = GameDataMgr.m_stStringDB.GetData(1054).pString;
                m_TenDrawLabel.text = m_DrawActivity != null && m_DrawActivity.TenDrawHandselOpen ? GameDataMgr.m_stStringDB.GetData(320).pString : GameDataMgr.m_stStringDB.GetData(323).pString;

                StartCoroutine(WndOpen());
                break;
                
            // Special banners share menu title 316 with the points banner and differ only in
            // title, message, price row and ticket item.
            case 3:
                m_PageTitleLabel.text = GameDataMgr.m_stStringDB.GetData(330).pString;
                m_PageMenuTitle.text = GameDataMgr.m_stStringDB.GetData(316).pString;
                m_PageMenuMsg.text = GameDataMgr.m_stStringDB.GetData(331).pString;
                m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(11).Point));
                DB_ITEM_DATA SecretLowTicket = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11003);

                m_PriceLabel.text = string.Format(GameDataMgr.m_stStringDB.GetData(396).pString, GameDataMgr.m_stPriceDB.GetData(11).Point);
                m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2514).pString + (SecretLowTicket == null ? "0" : SecretLowTicket.Num.ToString());

                m_OneDrawLabel.text = GameDataMgr.m_stStringDB.GetData(1054).pString;
                m_TenDrawLabel.text = m_DrawActivity != null && m_DrawActivity.TenDrawHandselOpen ? GameDataMgr.m_stStringDB.GetData(320).pString : GameDataMgr.m_stStringDB.GetData(323).pString;

                StartCoroutine(WndOpen());
                break;

            // Banner 5 follows the banner 3 layout with title 2528, message 2531, price row 26 and
            // item 11010.
            case 5:
                m_PageTitleLabel.text = GameDataMgr.m_stStringDB.GetData(2528).pString;
                m_PageMenuTitle.text = GameDataMgr.m_stStringDB.GetData(316).pString;
                m_PageMenuMsg.text = GameDataMgr.m_stStringDB.GetData(2531).pString;
                m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(26).Point));
                DB_ITEM_DATA _11010 = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11010);

                m_PriceLabel.text = string.Format(GameDataMgr.m_stStringDB.GetData(396).pString, GameDataMgr.m_stPriceDB.GetData(26).Point);
                m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2525).pString + (_11010 == null ? "0" : _11010.Num.ToString());

                m_OneDrawLabel.text = GameDataMgr.m_stStringDB.GetData(1054).pString;
                m_TenDrawLabel.text = m_DrawActivity != null && m_DrawActivity.TenDrawHandselOpen ? GameDataMgr.m_stStringDB.GetData(320).pString : GameDataMgr.m_stStringDB.GetData(323).pString;

                StartCoroutine(WndOpen());
                break;

            // Banner 6 follows the same layout with title 2529, message 2532, price row 28 and
            // item 11011.
            case 6:
                m_PageTitleLabel.text = GameDataMgr.m_stStringDB.GetData(2529).pString;
                m_PageMenuTitle.text = GameDataMgr.m_stStringDB.GetData(316).pString;
                m_PageMenuMsg.text = GameDataMgr.m_stStringDB.GetData(2532).pString;
                m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(28).Point));
                DB_ITEM_DATA _11011 = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11011);

                m_PriceLabel.text = string.Format(GameDataMgr.m_stStringDB.GetData(396).pString, GameDataMgr.m_stPriceDB.GetData(28).Point);
                m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2526).pString + (_11011 == null ? "0" : _11011.Num.ToString());

                m_OneDrawLabel.text = GameDataMgr.m_stStringDB.GetData(1054).pString;
                m_TenDrawLabel.text = m_DrawActivity != null && m_DrawActivity.TenDrawHandselOpen ? GameDataMgr.m_stStringDB.GetData(320).pString : GameDataMgr.m_stStringDB.GetData(323).pString;

                StartCoroutine(WndOpen());
                break;

            // Banner 7 follows the same layout with title 2530, message 2533, price row 30 and
            // item 11012.
            case 7:
                m_PageTitleLabel.text = GameDataMgr.m_stStringDB.GetData(2530).pString;
                m_PageMenuTitle.text = GameDataMgr.m_stStringDB.GetData(316).pString;
                m_PageMenuMsg.text = GameDataMgr.m_stStringDB.GetData(2533).pString;
                m_PageMenuTimes.text = string.Format(GameDataMgr.m_stStringDB.GetData(319).pString, (int)((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / GameDataMgr.m_stPriceDB.GetData(30).Point));
                DB_ITEM_DATA _11012 = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11012);

                m_PriceLabel.text = string.Format(GameDataMgr.m_stStringDB.GetData(396).pString, GameDataMgr.m_stPriceDB.GetData(30).Point);
                m_Tickets.text = GameDataMgr.m_stStringDB.GetData(2527).pString + (_11012 == null ? "0" : _11012.Num.ToString());

                m_OneDrawLabel.text = GameDataMgr.m_stStringDB.GetData(1054).pString;
                m_TenDrawLabel.text = m_DrawActivity != null && m_DrawActivity.TenDrawHandselOpen ? GameDataMgr.m_stStringDB.GetData(320).pString : GameDataMgr.m_stStringDB.GetData(323).pString;

                StartCoroutine(WndOpen());
                break;
        }

        // Runs after the labels are set and whether or not a case matched, so the button layout
        // always reflects m_NowDraw and m_DrawActivity at the time Open is called.
        SetDrawBtn();
    }

    /// <summary>
    /// Banners 1 and 2 keep both buttons as laid out. A special banner with an activity keeps both
    /// unless TenDrawOpen is false; then the one-draw button is centred horizontally (x = 0,
    /// keeping y and z) and the ten-draw button is hidden. A special banner without an activity
    /// hides both buttons, so no draw can start from the page. Nothing here reactivates a button,
    /// so a page reopened on the same instance keeps whatever an earlier call hid.
    /// </summary>
    void SetDrawBtn()
    {
        if (m_NowDraw == DrawKind.SOUL_DRAW || m_NowDraw == DrawKind.POINT_DRAW)
        { }
        else if (m_DrawActivity != null)
        {
            if (!m_DrawActivity.TenDrawOpen)
            {
                m_OneDrawBtn.transform.localPosition = new Vector3(0, m_OneDrawBtn.transform.localPosition.y, m_OneDrawBtn.transform.localPosition.z);
                m_TenDrawBtn.SetActive(false);
            }
        }
        else
        {
            m_OneDrawBtn.SetActive(false);
            m_TenDrawBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Only starts the slide-out. WndLeave calls m_MainScreenControll.NextStep when it finishes, so
    /// callers set m_NextWnd and m_NextAction before calling this, as GetDrawInfoResponse and
    /// OpenBuyPoint do.
    /// </summary>
    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    /// <summary>
    /// First looks for a ticket stack of this banner's item with Num &gt; 0. It then checks, in
    /// order, the hero limit, the player's funds (only when no ticket was found) and g_Lock, and
    /// finally posts C2M_DrawCard carrying the ticket's UniqID when one was found. The response is
    /// routed to this page because the page is passed to PostPacket.
    /// </summary>
    void OneDraw()
    {
        DB_ITEM_DATA _sDrawItemData = null;
        // Iterates the inventory in dictionary order, so if several stacks of the same item have
        // Num > 0, the first one met is used.
        foreach (DB_ITEM_DATA v in GData.PlayerParams.m_Items.Values)
        {
            switch (m_NowDraw)
            {
                case 2:
                    if (v.ItemID == 11002 && v.Num > 0)
                    {
                         _sDrawItemData = v;
                    }
                    break;

                case 1:
                    if (v.ItemID == 11001 && v.Num > 0)
                    {
                        _sDrawItemData = v;
                    }
                    break;

                case 3:
                    if (v.ItemID == 11003 && v.Num > 0)
                    {
                        _sDrawItemData = v;
                    }
                    break;

                case 5:
                    if (v.ItemID == 11010 && v.Num > 0)
                    {
                        _sDrawItemData = v;
                    }
                    break;

                case 6:
                    if (v.ItemID == 11011 && v.Num > 0)
                    {
                        _sDrawItemData = v;
                    }
                    break;

                case 7:
                    if (v.ItemID == 11012 && v.Num > 0)
                    {
                        _sDrawItemData = v;
                    }
                    break;
            }

            // The breaks inside the switch only leave the switch; this one ends the foreach once a
            // usable ticket is found.
            if (_sDrawItemData != null)
                break;
        }

        switch (m_NowDraw)
        {
            case 2:
                // A full hero list blocks the draw and offers three ways out instead. The message
                // shows m_Heros.Count minus m_nHeroLimit; for example, 102 heroes with a limit of
                // 100 shows 2.
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());
                    
                    // The callbacks bind to the dialog's buttons in order: shop, hero sell, hero
                    // combine. The labels are then overwritten with strings 1056, 2503 and 1057 in
                    // the same order.
                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                }
                else if (_sDrawItemData == null && GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(3).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                }
                else
                {

                    // A tap made while another request holds g_Lock is dropped without any
                    // message. Taking the lock here blocks repeat sends until something releases
                    // it, such as DrawCardResponse, OnTimeout or a Resume refresh.
                    if (MainScreenControll.g_Lock)
                        break;
                    MainScreenControll.g_Lock = true;
                    C2M_DrawCard _c2m_DrawCard = new C2M_DrawCard();
                    // One-draw type codes sent per banner: 2→5, 1→3, 3→8, 5→11, 6→14, 7→17.
                    // DrawCardResponse switches on the same codes to pick the award records it
                    // updates.
                    _c2m_DrawCard.DrawType = 5;
                    // ItemUid is set only when a ticket stack was found, so a draw paid with
                    // currency goes out without it.
                    if( _sDrawItemData != null )
                    {
                        _c2m_DrawCard.ItemUid = _sDrawItemData.UniqID;
                    }
                    NetworkTask.PostPacket(_c2m_DrawCard, this);
                    // Resources.UnloadUnusedAssets starts an asynchronous unload of assets nothing
                    // references, and GC.Collect forces a full collection. Both run after the
                    // packet is posted, so they do not hold back the send.
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                break;

            // Reputation banner: the same checks as the points banner, but the funds test compares
            // reputation with price row 1.
            case 1:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                    // The blocking branches return here instead of using else, so the send below
                    // runs only when no dialog was shown. The effect is the same as the if/else
                    // form of the points banner.
                    return;
                }
                else if (_sDrawItemData == null && GData.PlayerParams.GetReputation() < GameDataMgr.m_stPriceDB.GetData(1).Reputation && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(340).pString, null, null);
                    return;
                }
                
                
                // Here break leaves the switch with nothing sent, which has the same effect as
                // returning.
                if (MainScreenControll.g_Lock)
                    break;
                MainScreenControll.g_Lock = true;
                C2M_DrawCard c2m_DrawCard = new C2M_DrawCard();
                c2m_DrawCard.DrawType = 3;
                if (_sDrawItemData != null)
                {
                    c2m_DrawCard.ItemUid = _sDrawItemData.UniqID;
                }
                NetworkTask.PostPacket(c2m_DrawCard, this);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;


            // Special banner 3 checks combined points against price row 11 and sends draw type 8.
            case 3:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                    return;
                }
                else if (_sDrawItemData == null && GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(11).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                    return;
                }
                
                // The lock pattern is the same in every banner's branch: drop the tap if the lock
                // is held, otherwise take it just before building the packet.
                if (MainScreenControll.g_Lock)
                    break;
                MainScreenControll.g_Lock = true;
                C2M_DrawCard c2m_DrawCard2 = new C2M_DrawCard();
                c2m_DrawCard2.DrawType = 8;
                if (_sDrawItemData != null)
                {
                    c2m_DrawCard2.ItemUid = _sDrawItemData.UniqID;
                }
                NetworkTask.PostPacket(c2m_DrawCard2, this);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;

            // Banner 5 repeats the banner 3 flow with its own ticket item and sends draw type 11.
            case 5:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                    return;
                }
                else if (_sDrawItemData == null && GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(11).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                    return;
                }
                
                if (MainScreenControll.g_Lock)
                    break;
                MainScreenControll.g_Lock = true;
                C2M_DrawCard c2m_DrawCard3 = new C2M_DrawCard();
                c2m_DrawCard3.DrawType = 11;
                if (_sDrawItemData != null)
                {
                    c2m_DrawCard3.ItemUid = _sDrawItemData.UniqID;
                }
                NetworkTask.PostPacket(c2m_DrawCard3, this);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;

            // Banner 6 repeats the same flow and sends draw type 14.
            case 6:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                    return;
                }
                else if (_sDrawItemData == null && GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(11).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                    return;
                }
                
                if (MainScreenControll.g_Lock)
                    break;
                MainScreenControll.g_Lock = true;
                C2M_DrawCard c2m_DrawCard4 = new C2M_DrawCard();
                c2m_DrawCard4.DrawType = 14;
                if (_sDrawItemData != null)
                {
                    c2m_DrawCard4.ItemUid = _sDrawItemData.UniqID;
                }
                NetworkTask.PostPacket(c2m_DrawCard4, this);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;

            // Banner 7 repeats the same flow and sends draw type 17.
            case 7:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                    return;
                }
                else if (_sDrawItemData == null && GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(11).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                    return;
                }
                
                if (MainScreenControll.g_Lock)
                    break;
                MainScreenControll.g_Lock = true;
                C2M_DrawCard c2m_DrawCard5 = new C2M_DrawCard();
                c2m_DrawCard5.DrawType = 17;
                if (_sDrawItemData != null)
                {
                    c2m_DrawCard5.ItemUid = _sDrawItemData.UniqID;
                }
                NetworkTask.PostPacket(c2m_DrawCard5, this);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
        }
    }

    /// <summary>
    /// Follows the same guard order as OneDraw but never looks for tickets. It checks the hero
    /// limit, then the player's funds against the ten-draw price row when bit 0x01 of m_uFlag is
    /// set, then g_Lock, and posts C2M_DrawCard without an ItemUid.
    /// </summary>
    void TenDraw()
    {
        switch (m_NowDraw)
        {
            case 2:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                }
                else if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(4).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                }
                else
                {

                    if (MainScreenControll.g_Lock)
                        break;
                    MainScreenControll.g_Lock = true;
                    C2M_DrawCard _c2m_DrawCard = new C2M_DrawCard();
                    // Ten-draw type codes per banner: 2→6, 1→4, 3→9, 5→12, 6→15, 7→18. GetDrawInfo
                    // sends the same codes.
                    _c2m_DrawCard.DrawType = 6;
                    NetworkTask.PostPacket(_c2m_DrawCard, this);
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                break;

            case 1:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                }
                else if (GData.PlayerParams.GetReputation() < GameDataMgr.m_stPriceDB.GetData(2).Reputation && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(340).pString, null, null);
                }
                else
                {

                    if (MainScreenControll.g_Lock)
                        break;
                    MainScreenControll.g_Lock = true;
                    C2M_DrawCard _c2m_DrawCard = new C2M_DrawCard();
                    _c2m_DrawCard.DrawType = 4;
                    NetworkTask.PostPacket(_c2m_DrawCard, this);
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                break;

            case 3:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                }
                else if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(12).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                }
                else
                {

                    if (MainScreenControll.g_Lock)
                        break;
                    MainScreenControll.g_Lock = true;
                    C2M_DrawCard _c2m_DrawCard = new C2M_DrawCard();
                    _c2m_DrawCard.DrawType = 9;
                    NetworkTask.PostPacket(_c2m_DrawCard, this);
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                break;

            case 5:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                }
                else if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(12).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                }
                else
                {
                    if (MainScreenControll.g_Lock)
                        break;
                    MainScreenControll.g_Lock = true;
                    C2M_DrawCard _c2m_DrawCard = new C2M_DrawCard();
                    _c2m_DrawCard.DrawType = 12;
                    NetworkTask.PostPacket(_c2m_DrawCard, this);
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                break;

            case 6:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                }
                else if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(12).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                }
                else
                {
                    if (MainScreenControll.g_Lock)
                        break;
                    MainScreenControll.g_Lock = true;
                    C2M_DrawCard _c2m_DrawCard = new C2M_DrawCard();
                    _c2m_DrawCard.DrawType = 15;
                    NetworkTask.PostPacket(_c2m_DrawCard, this);
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                break;

            case 7:
                if (GData.PlayerParams.IsHeroFull())
                {
                    string content = string.Format(GameDataMgr.m_stStringDB.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());

                    CommonAskWnd commonAskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(content, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
                    commonAskWnd.m_ButtonLabel[0].text = GameDataMgr.m_stStringDB.GetData(1056).pString;
                    commonAskWnd.m_ButtonLabel[1].text = GameDataMgr.m_stStringDB.GetData(2503).pString;
                    commonAskWnd.m_ButtonLabel[2].text = GameDataMgr.m_stStringDB.GetData(1057).pString;
                }
                else if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < GameDataMgr.m_stPriceDB.GetData(12).Point && ((GData.PlayerParams.m_uFlag & 0x01) != 0))
                {
                    CommonAskWnd.CreateCommonAskWnd(GameDataMgr.m_stStringDB.GetData(1011).pString, GameDataMgr.m_stStringDB.GetData(339).pString, null, null);
                }
                else
                {
                    if (MainScreenControll.g_Lock)
                        break;
                    MainScreenControll.g_Lock = true;
                    C2M_DrawCard _c2m_DrawCard = new C2M_DrawCard();
                    _c2m_DrawCard.DrawType = 18;
                    NetworkTask.PostPacket(_c2m_DrawCard, this);
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                break;
        }
    }

    /// <summary>
    /// Dialog callbacks. Each one fetches the task registered as MainTask from GData, casts it, and
    /// calls a main-screen click handler. The cast throws if that task is not an
    /// Oblefen.Tasks.MainTask, and a null result fails at the member access. Each returns true to
    /// the dialog.
    /// </summary>
    bool SwitchToShop()
    {
        Oblefen.Tasks.MainTask mainTask = (Oblefen.Tasks.MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
        mainTask.m_MainScreenControll.ShopOnClick();
        return true;
    }

    /// <summary>
    /// Opens the hero screen through HeroOnClick.
    /// </summary>
    bool SwitchToHeroSell()
    {
        Oblefen.Tasks.MainTask mainTask = (Oblefen.Tasks.MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
        mainTask.m_MainScreenControll.HeroOnClick();
        return true;
    }

    bool SwitchToHeroCombine()
    {
        Oblefen.Tasks.MainTask mainTask = (Oblefen.Tasks.MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
        mainTask.m_MainScreenControll.HeroOnClick();
        return true;
    }

    /// <summary>
    /// Builds the list of drawn heroes by looking up each returned uniqID in the local hero table,
    /// in packet order. Heroes missing from m_Heros are skipped. If none are found, the method does
    /// nothing else: no award records change, g_Lock keeps its value and no animation is queued.
    /// </summary>
    public void DrawCardResponse(M2C_DrawCard Protocol)
    {
        List<DB_HERO_DATA> drawList = new List<DB_HERO_DATA>();
        foreach (DB_HERO_DATA temp in Protocol.heros)
        {
            DB_HERO_DATA temp2 = new DB_HERO_DATA();
            // TryGetValue overwrites the object allocated just above, so whatever is added is the
            // instance stored in m_Heros.
            if (GData.PlayerParams.m_Heros.TryGetValue(temp.uniqID, out temp2))
            {
                drawList.Add(temp2);
            }
        }

        if (drawList.Count > 0)
        {
            DB_AWARD_RECORD _sawardRecord = new DB_AWARD_RECORD();
            DB_AWARD_RECORD _stotalRecord = new DB_AWARD_RECORD();
            // For each draw type, and only when bit 0x01 of m_uFlag is set, two award records are
            // updated and the main screen's award icon is refreshed. One-draw codes 5, 8, 11, 14
            // and 17 share one record pair, and ten-draw codes 6, 9, 12, 15 and 18 share another.
            // Code 3 has its own secret pair and code 4 its own elite pair.
            switch (Protocol.DrawType)
            {
                case 5://DRAW_HERO_RARE_COST_ITEM
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        // The first record counts per server day. If its UpdateTime falls on an
                        // earlier date than GData.ServerTime, Count restarts at 1. For example,
                        // Count 4 set yesterday becomes 1, while Count 4 set today becomes 5.
                        // UpdateTime is then stamped with the current ticks either way.
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            // When the record does not exist yet, it is created with Count 1 and
                            // added under its AwardType, which is the same byte used for the
                            // lookup, so the next response finds and updates it.
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        // The second record is never reset by date; each handled response adds 1.
                        // Its UpdateTime is set only when the record is created.
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        // Refreshes the award indicator after both records change, so it reflects
                        // the new counts.
                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;

                // Code 6, the points ten-draw, updates the ten-draw record pair.
                case 6://DRAW_HERO_RARE_COST_POINT
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;
                // Code 3, the reputation one-draw, updates the secret record pair.
                case 3:
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_SECRET_COST_POINT, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_SECRET_COST_POINT;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_SECRET, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_SECRET;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;
                // Code 4, the reputation ten-draw, updates the elite record pair.
                case 4://DRAW_HERO_ELITE_COST_POINT
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_ELITE_COST_POINT, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_ELITE_COST_POINT;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_ELITE, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_ELITE;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }
                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;
                // Code 8, the banner 3 one-draw, updates the same one-draw pair as code 5.
                case 8:
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;
                // Code 9, the banner 3 ten-draw, updates the same ten-draw pair as code 6.
                case 9://DRAW_HERO_COST_POINT_TEN_TIMES
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;

                // Codes 11, 14 and 17 repeat the one-draw pair update for banners 5, 6 and 7.
                case 11:
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;

                // Codes 12, 15 and 18 repeat the ten-draw pair update for banners 5, 6 and 7.
                case 12://DRAW_HERO_RARE_COST_POINT_TEN_TIMES
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;

                case 14:
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;
                case 15://DRAW_HERO_SECRET_COST_POINT_TEN_TIMES
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;

                case 17:
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_ITEM_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_HIGH_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }
                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;

                case 18:
                    if ((GData.PlayerParams.m_uFlag & 0x01) != 0)
                    {
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES, out _sawardRecord))//累積次數
                        {
                            if (new System.DateTime(_sawardRecord.UpdateTime).Date == GData.ServerTime.Date)
                            {
                                _sawardRecord.Count += 1;
                            }
                            else
                            {
                                _sawardRecord.Count = 1;
                            }
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                        }
                        else
                        {
                            _sawardRecord = new DB_AWARD_RECORD();
                            _sawardRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_COST_POINT_TEN_TIMES;
                            _sawardRecord.Count = 1;
                            _sawardRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_sawardRecord.AwardType, _sawardRecord);
                        }
                        if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES, out _stotalRecord))//總次數
                        {
                            _stotalRecord.Count += 1;
                        }
                        else
                        {
                            _stotalRecord = new DB_AWARD_RECORD();
                            _stotalRecord.AwardType = (byte)DRAW_AWARD_TYPE.DRAW_HERO_LOW_RATE_TEN_TIMES;
                            _stotalRecord.Count = 1;
                            _stotalRecord.UpdateTime = GData.ServerTime.Ticks;
                            GData.PlayerParams.m_AwardRecords.Add(_stotalRecord.AwardType, _stotalRecord);
                        }

                        m_MainScreenControll.SetNewAwardIcon();
                    }
                    break;

                // Any other draw type returns here, before the player refresh, the lock release
                // and the animation.
                default:
                    return;
            }

            // Runs for every handled draw type, whether or not bit 0x01 was set, so the currency
            // and inventory display catch up with the draw.
            m_MainScreenControll.UpdatePlayer();

            // Released before the animation window is built, so the main screen can accept input
            // again once it takes over.
            MainScreenControll.g_Lock = false;

            // The animation window is parented under this page and left inactive; nothing in this
            // class activates it, and it is handed over through m_NextWnd.
            DrawAnimeControl _temp = DrawAnimeControl.Create();
            _temp.transform.parent = transform;

            _temp.SetData(drawList);
            _temp.gameObject.SetActive(false);

            m_MainScreenControll.m_NextWnd = _temp;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

            // Unlike GetDrawInfoResponse and OpenBuyPoint, this calls NextStep directly instead of
            // going through Leave, so the page is not slid out before the animation window loads.
            m_MainScreenControll.NextStep();
        }
    }

    /// <summary>
    /// Asks for the hero pool of the current banner, using the ten-draw type codes. It neither
    /// checks nor takes g_Lock, and it posts without passing this page as the handler, unlike the
    /// draw requests.
    /// </summary>
    public void GetDrawInfo()
    {
        C2M_GetDrawInfo vDrawInfo = new C2M_GetDrawInfo();
        if (m_NowDraw == DrawKind.SOUL_DRAW)
            vDrawInfo.DrawType = 4;
        else if (m_NowDraw == DrawKind.POINT_DRAW)
            vDrawInfo.DrawType = 6;
        else if (m_NowDraw == DrawKind.SPECIAL_DRAW)
            vDrawInfo.DrawType = 9;
        else if (m_NowDraw == DrawKind.SPECIAL_DRAW2)
            vDrawInfo.DrawType = 12;
        else if (m_NowDraw == DrawKind.SPECIAL_DRAW3)
            vDrawInfo.DrawType = 15;
        else if (m_NowDraw == DrawKind.SPECIAL_DRAW4)
            vDrawInfo.DrawType = 18;
        // An m_NowDraw outside the six kinds reaches here with DrawType left unset.
        NetworkTask.PostPacket(vDrawInfo);
    }
    /// <summary>
    /// Pairs DrawHeroId[i] with DrawHeroRank[i] by index. For example, ids {101, 205} and ranks {3,
    /// 5} give (101, 3) and (205, 5). DrawHeroRank must be at least as long as DrawHeroId, or
    /// indexing throws.
    /// </summary>
    public void GetDrawInfoResponse(M2C_GetDrawInfo protocol)
    {
        List<KeyValuePair<int, int>> HeroList = new List<KeyValuePair<int, int>>();
        for (int i = 0; i < protocol.DrawHeroId.Length; i++)
        {
            KeyValuePair<int, int> tempKeyValuePair = new KeyValuePair<int, int>(protocol.DrawHeroId[i], (int)protocol.DrawHeroRank[i]);
            HeroList.Add(tempKeyValuePair);
        }

        
        // The info window is built, parented under this page, hidden and queued as the next
        // window. Leave then slides this page out, and WndLeave's NextStep call loads the queued
        // window.
        DrawInfoWndControl _temp = DrawInfoWndControl.Create( HeroList );

        _temp.transform.parent = transform;

        _temp.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = _temp;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    /// <summary>
    /// Only shows the confirm panel and records the choice; nothing is sent until DrawAccess runs.
    /// </summary>
    public void CheckOneDraw()
    {
        m_PageMsg.SetActive(true);
        m_isOneDraw = true;
    }

    public void CheckTenDraw()
    {
        m_PageMsg.SetActive(true);
        m_isOneDraw = false;
    }

    /// <summary>
    /// Runs the draw chosen by the most recent Check call, then hides the panel whatever the draw
    /// method decided. If neither Check method has run, m_isOneDraw keeps its default of false and
    /// a ten-draw runs.
    /// </summary>
    public void DrawAccess()
    {
        if (m_isOneDraw)
        {
            OneDraw();
        }
        else
        {
            TenDraw();
        }
        m_PageMsg.SetActive(false);
    }

    /// <summary>
    /// Hides the panel without clearing m_isOneDraw; the next Check call overwrites it.
    /// </summary>
    public void DrawCancel()
    {
        m_PageMsg.SetActive(false);
    }

    /// <summary>
    /// Ignored while g_Lock is held. Otherwise it takes the lock, builds the point-purchase window
    /// hidden under this page, queues it on the main screen and slides this page out so NextStep
    /// loads it.
    /// </summary>
    void OpenBuyPoint()
    {
        if (MainScreenControll.g_Lock)
            return;
        MainScreenControll.g_Lock = true;
        BuyPointControll _temp = BuyPointControll.Create();
        _temp.transform.parent = transform;

        _temp.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = _temp;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    /// <summary>
    /// Only releases the shared lock; it neither resends nor undoes the pending request.
    /// </summary>
    void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    #region 動畫狀態: Open, Leave

    /// <summary>
    /// Resting positions captured by Init. Both animations lerp between these and a 750-unit
    /// offset, and WndLeave restores them after hiding the page.
    /// </summary>
    UnityEngine.Vector3 m_PageTitleStartPos, m_PageMenuStartPos;

    /// <summary>
    /// Set to true by CheckOneDraw and to false by CheckTenDraw; DrawAccess reads it to pick the
    /// draw.
    /// </summary>
    bool m_isOneDraw;

    /// <summary>
    /// Moves both parts from the offset back to rest over m_MoveSpeed seconds, one step per frame.
    /// For example, with m_MoveSpeed 0.5, a frame 0.25 s in has factor 0.5, which puts the title
    /// 375 units left of rest. When the slide ends it releases g_Lock.
    /// </summary>
    IEnumerator WndOpen()
    {
        //pre-step
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

        // Step...1
        float fStartTime = Time.time;
        // If m_MoveSpeed is zero or negative, the loop never runs and both parts snap straight to
        // rest.
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_PageTitle.transform.position = Vector3.Lerp(m_PageTitleStartPos + TitleMoveDis, m_PageTitleStartPos, fFactor);
            m_PageMenu.transform.position = Vector3.Lerp(m_PageMenuStartPos + MenuMoveDis, m_PageMenuStartPos, fFactor);

            yield return new WaitForEndOfFrame();
        }

        // Step...2
        m_PageTitle.transform.position = m_PageTitleStartPos;
        m_PageMenu.transform.position = m_PageMenuStartPos;

        // This release is what frees the lock on Resume's two opening paths and after any Open.
        MainScreenControll.g_Lock = false;

        yield break;
    }

    /// <summary>
    /// Moves both parts from rest to the offset over m_MoveSpeed seconds, hides them, puts them
    /// back at rest and advances the main screen.
    /// </summary>
    IEnumerator WndLeave()
    {
        //pre-step
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);
        // Step...1
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_PageTitle.transform.position = Vector3.Lerp(m_PageTitleStartPos, m_PageTitleStartPos + TitleMoveDis, fFactor);
            m_PageMenu.transform.position = Vector3.Lerp(m_PageMenuStartPos, m_PageMenuStartPos + MenuMoveDis, fFactor);

            yield return new WaitForEndOfFrame();
        }

        //pre-step2
        m_PageTitle.transform.position = m_PageTitleStartPos + TitleMoveDis;
        m_PageMenu.transform.position = m_PageMenuStartPos + MenuMoveDis;
        // Deactivating the title is what Resume later reads to choose its reopen path.
        m_PageTitle.SetActive(false);
        m_PageMenu.SetActive(false);
        // Restoring the resting positions while hidden lets the next Init capture the true layout
        // instead of the off-screen offset.
        m_PageTitle.transform.position = m_PageTitleStartPos;
        m_PageMenu.transform.position = m_PageMenuStartPos;
        // Advances the main screen's step after the slide-out ends, so whatever m_NextWnd and
        // m_NextAction the caller queued before Leave takes effect now.
        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion

}
