/*
 * Shows the guild reward page: a title and a horizontally scrolling list of purchasable box cards.
 * These slide in from opposite sides when the page opens and slide back out when it is left. Open
 * records the resting positions in Init and moves both parts off screen. It then builds one
 * GuildShopSet card per priced box through Load, and WndOpen eases the parts home before clearing
 * MainScreenControll.g_Lock. Back takes that lock, queues a BACK action and runs WndLeave, which
 * hides both parts and calls NextStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Facebook;

public class GuildRewardPageControl : BaseWnd
{
    public static string m_Path = "THSGUIEx/GuildWnd/GuildRewardPage";
    /// <summary>
    /// Instantiates the prefab at m_Path and stores it as m_Instance, which Resume checks; the page
    /// comes back unopened, so the caller runs Open.
    /// </summary>
    public static GuildRewardPageControl Create()
    {
        GameObject GuildRewardWnd = (GameObject)Object.Instantiate(Resources.Load(m_Path));

        GuildRewardPageControl GuildRewardControl = GuildRewardWnd.GetComponent<GuildRewardPageControl>();

        GuildRewardControl.m_Instance = GuildRewardControl.gameObject;

        return GuildRewardControl;
    }

    protected override void Init()
    {
        // Resting positions are read from the live transforms, so they are captured before the
        // 750-unit offsets; WndLeave puts both parts back on them so the next Init reads real
        // positions, not off-screen ones.
        m_TitleStartPos = m_GuildRewardsTitle.transform.position;
        m_MenuStartPos = m_CommonList.gameObject.transform.position;

        m_GuildRewardsTitle.transform.position += new Vector3(-750, 0, 0);
        m_CommonList.gameObject.transform.position += new Vector3(750, 0, 0);

        m_GuildRewardsTitle.SetActive(true);
        m_CommonList.gameObject.SetActive(true);
    }

    /// <summary>
    /// Without an instance a new page is built and opened. A deactivated page is reactivated and
    /// its cards redrawn. If WndLeave has hidden the title, the full Open runs again; otherwise
    /// only the cards are redrawn. The redraw branches clear g_Lock here, while the Open branches
    /// leave that to WndOpen.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            GuildRewardPageControl control = Create();

            control.Open();
        }
        else if (m_Instance != null && m_Instance.activeSelf == false)
        {
            gameObject.SetActive(true);

            m_GuildRewardsTitle.SetActive(true);
            m_CommonList.gameObject.SetActive(true);

            foreach (GuildShopSet Shop in m_Shops)
            {
                Shop.Reset();
            }

            MainScreenControll.g_Lock = false;
        }
        else if (m_Instance != null && m_GuildRewardsTitle.activeSelf == false)
        {
            Open();
        }
        else
        {
            foreach (GuildShopSet Shop in m_Shops)
            {
                Shop.Reset();
            }

            MainScreenControll.g_Lock = false;
        }
    }


    public GameObject m_GuildRewardsTitle;
    public CommonList m_CommonList;

    private Vector3 m_TitleStartPos;
    private Vector3 m_MenuStartPos;

    private GuildShopSet m_NowTeamDetail;
    private int m_NowTeam;

    /// <summary>
    /// Cards built by the last Load, in list order; Resume calls Reset on each to redraw its icons
    /// from the stored box id.
    /// </summary>
    private List<GuildShopSet> m_Shops = new List<GuildShopSet>();
    /// <summary>
    /// Copied into each card's m_PressWait as it is created, so a change after Load does not reach
    /// existing cards.
    /// </summary>
    public float m_PressWaitTime = 0.5f;
    #region Open and Close
    /// <summary>
    /// 開啟視窗
    /// </summary>
    public override void Open()
    {
        Init();
        // Load drops the cards of any earlier call from m_Shops before it adds new ones.
        Load();
        m_CommonList.DragPanelRecordPos = m_CommonList.PanelStartPosition;
        m_CommonList.checkPageBtn();
        StartCoroutine(WndOpen());
    }

    /// <summary>
    /// 關閉視窗
    /// </summary>
    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }
    #endregion
    public void Load()
    {
        // LoadData below destroys the old cards, so only their entries are dropped here.
        m_Shops.Clear();

        Dictionary<uint, TELRELIN.GameData._OPENBOX_> ShopList = TELRELIN.GameData._OPENBOX_.OpenBoxList;
        List<uint> ShopLtI = new List<uint>();
        foreach (KeyValuePair<uint, TELRELIN.GameData._OPENBOX_> _pair in ShopList)
        {
            // Only boxes with a nonzero price get a card, in the dictionary's enumeration order.
            if (_pair.Value.uPrice != 0)
            {
                ShopLtI.Add(_pair.Key);
            }
        }

        m_CommonList.LoadData(ShopLtI.Count);

        Object ShopPrefab = Resources.Load("THSGUIEx/GuildWnd/GuildShop");

        for (int i = 0; i < ShopLtI.Count; ++i)
        {
            GameObject Shop = null;
            Shop = Instantiate(ShopPrefab) as GameObject;
            GuildShopSet Shopset = Shop.GetComponent<GuildShopSet>();

            Shop.transform.parent = m_CommonList.m_Grid;
            // The card gets the box's own id field, not the dictionary key.
            Shopset.SetData(ShopList[ShopLtI[i]].id);
            Shopset.m_PressWait = m_PressWaitTime;
            Shopset.m_DragFunc = m_CommonList.Drag;

            // Cards sit 720 units apart along x under the grid; the third card (i = 2) lands at x
            // = 1440.
            Shop.transform.localPosition = new Vector3(720 * i, 0, 0);

            m_Shops.Add(Shopset);

            Shopset.gameObject.SetActive(true);
        }
    }

    void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    #region Open
    /// <summary>
    /// 開視窗動畫
    /// </summary>
    /// <returns></returns>
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            // fFactor runs from 0 toward 1 over m_MoveSpeed seconds, closing the 750-unit gap
            // linearly; with m_MoveSpeed 0.5 and 0.25 s elapsed, the title sits 375 units left of
            // its rest.
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_GuildRewardsTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);
            m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        {
            // The loop exits before fFactor reaches 1, so both parts are snapped onto their exact
            // resting positions.
            m_GuildRewardsTitle.transform.position = m_TitleStartPos;
            m_CommonList.gameObject.transform.position = m_MenuStartPos;
        }

        // The lock is released only after the slide ends, so Back is ignored while the page is
        // still moving in.
        MainScreenControll.g_Lock = false;

        yield break;
    }
    #endregion
    #region Close
    public override void Back()
    {
        // A set lock means a transition is still running; returning here keeps a second press from
        // starting another WndLeave.
        if (MainScreenControll.g_Lock == true)
        {
            return;
        }

        MainScreenControll.g_Lock = true;
        // This queued BACK action is what the NextStep call at the end of WndLeave acts on.
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;

        Leave();
    }

    /// <summary>
    /// 關閉視窗的動作
    /// </summary>
    /// <returns></returns>
    IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_GuildRewardsTitle.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        {
            // The off-screen positions are immediately replaced by the resting ones, so the hidden
            // parts keep their start positions for the next Init.
            m_GuildRewardsTitle.transform.position = m_TitleStartPos + TitleMoveDis;
            m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis;
            m_GuildRewardsTitle.transform.position = m_TitleStartPos;
            m_CommonList.gameObject.transform.position = m_MenuStartPos;

            m_GuildRewardsTitle.SetActive(false);
            m_CommonList.gameObject.SetActive(false);
        }

        m_MainScreenControll.NextStep();

        yield break;
    }
    #endregion

    public void SendOpenBoxResponse(DB_ITEM_DATA[] GetItems, DB_HERO_DATA[] GetHeros)
    {
        // Shows the received heroes and items in a GetTip popup under this page; SetData takes the
        // heroes first.
        GetTip GetEquip = GetTip.Create();
        GetEquip.transform.parent = gameObject.transform;
        GetEquip.SetData(GetHeros, GetItems);
    }
}
