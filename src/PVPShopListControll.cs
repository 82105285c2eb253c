/*
 * Lists every special shop entry open for PVP and lets the player spend PVP points on it. Opening
 * rebuilds the rows from the game data table, filtered by IsPVPOpen and sorted by id. Tapping a
 * row checks the local point balance, asks for confirmation, remembers the row in m_NowSet and
 * posts a purchase packet. ShopSetClickResponse then refreshes the balance label. Tapping a row's
 * embedded CommonSet shows either an item popup or a read-only hero detail window. The title slide
 * and BaseWnd row handling match the other list windows.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public class PVPShopListControll : BaseWnd
{
    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public Transform m_ListGrid;
    public UIDraggablePanel m_ListDragPanel;
    public UILabel m_PVP_Point;

    Vector3 m_ListTitleStartPos;    

    /// <summary>
    /// Holds the row chosen in ShopSetClick until the player confirms in ShopSetClickOK.
    /// </summary>
    SpecialShopSet m_NowSet;

    List<SpecialShopSet> m_PVPShopList = new List<SpecialShopSet>();

    public static string m_Path = "THSGUIEx/VestigesWnd/PVPShopList";
    public static PVPShopListControll Create()
    {
        PVPShopListControll listcontroll = ((GameObject)GameObject.Instantiate(Resources.Load(m_Path))).GetComponent<PVPShopListControll>();
        listcontroll.m_Instance = listcontroll.gameObject;
        return listcontroll;
    }

    /// <summary>
    /// Same setup as the other list windows, and the PVP point label is filled from the current
    /// balance.
    /// </summary>
    protected override void Init()
    {
        m_ListTitleStartPos = m_ListTitle.transform.position;
        m_ListTitle.transform.position += new Vector3(-750, 0, 0);
        m_ListTitle.SetActive(true);
        m_ListMenu.SetActive(true);
        foreach (var v in m_Objs)
        {
            v.localPosition = new Vector3(m_LeaveX, v.localPosition.y, v.localPosition.z);
        }

        m_PVP_Point.text = GData.PlayerParams.m_lPVP_Point.ToString();
    }

    /// <summary>
    /// No instance means create and open; a hidden title means reopen; otherwise only the input
    /// lock is released.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            PVPShopListControll instance = Create();
            instance.Open();
        }
        else if (m_Instance != null && !m_ListTitle.activeSelf)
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
        // Rows are rebuilt before base.Open so m_Objs holds the new transforms first.
        LoadPVPShop();
        base.Open();      
    }

    public override void Back()
    {
        base.Back();      
    }

    void LoadPVPShop()
    {
        m_Objs.Clear();
        m_PVPShopList.Clear();
        for (int i = 0; i < m_ListGrid.childCount; ++i)
        {
            GameObject.Destroy(m_ListGrid.GetChild(i).gameObject);
        }
        // Destroy is deferred until the end of the frame; DetachChildren makes the grid empty
        // immediately.
        m_ListGrid.DetachChildren();
        List<_SPECIALSHOP_> allshop = new List<_SPECIALSHOP_>();
        allshop = _GAMEDATA_<uint,_SPECIALSHOP_>.GetDataList().ToList();
        // Keeps only entries whose IsPVPOpen is true, then sorts them ascending by id so the
        // lowest id is the top row.
        allshop = allshop.FindAll(x => x.IsPVPOpen() == true);
        allshop.Sort(
            delegate(_SPECIALSHOP_ x, _SPECIALSHOP_ y)
            { return x.id.CompareTo(y.id); }
        );
        Object obj = Resources.Load("THSGUIEx/VestigesWnd/SpecialShop");
        for (int i = 0; i < allshop.Count; ++i)
        {
            SpecialShopSet specialshopset = ((GameObject)GameObject.Instantiate(obj)).GetComponent<SpecialShopSet>();
            specialshopset.gameObject.transform.parent = m_ListGrid;
            // Rows are 165 units apart: i = 3 sits at y = -495.
            specialshopset.gameObject.transform.localPosition = new Vector3(0, -165f * i, 0);
            specialshopset.SetData(allshop[i]);
            specialshopset.m_ClickFunc = ShopSetClick;
            // Two handlers per row: the whole row starts a purchase, and the embedded CommonSet
            // only shows details.
            specialshopset.m_CommonSet.m_ClickFunc = CommonSetClick;
            m_PVPShopList.Add(specialshopset);
            m_Objs.Add(specialshopset.transform);
        }
    }

    void ShopSetClick(SpecialShopSet NowSet)
    {
        // The price is checked against the locally stored balance before anything is sent. If
        // points are short, string entry 1731 is shown and m_NowSet is left unchanged.
        if (GData.PlayerParams.m_lPVP_Point < NowSet.m_ShopData.PVPPrice)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1731).pString, null, null);
            return;
        }

        m_NowSet = NowSet;
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1729).pString, m_NowSet.m_ShopData.Name, ShopSetClickOK, null);
    }

    bool ShopSetClickOK()
    {
        // Sends only the chosen entry's id; the balance label is not touched here.
        NetworkTask.PostPacket(new C2M_PVPBuySomething()
        { 
            PVPShopID = m_NowSet.m_ShopData.id
        }, this);
        return true;
    }

    public void ShopSetClickResponse()
    {
        // The label is read back from GData.PlayerParams, so it shows whatever balance is stored
        // there when this runs; then string entry 1730 is shown.
        m_PVP_Point.text = GData.PlayerParams.m_lPVP_Point.ToString();
        CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1730).pString, null, null);
    }

    void CommonSetClick(CommonSet NowSet)
    {
        // Item entries open an ItemMsg popup parented here at local z -15 with the NO_BTN type;
        // every other type opens the hero detail.
        if (NowSet.m_Type == CommonSet.COMMONTYPE.ITEM)
        {
            Object obj = Resources.Load("THSGUIEx/HeroWnd/ItemMsg");
            ItemMsgControl itemmsgcontrol = ((GameObject)GameObject.Instantiate(obj)).GetComponent<ItemMsgControl>();
            itemmsgcontrol.gameObject.transform.parent = this.transform;
            itemmsgcontrol.gameObject.transform.localPosition = new Vector3(0, 0, -15.0f);
            itemmsgcontrol.m_Type = ItemMsgControl.ITEMMSGTYPE.NO_BTN;
            itemmsgcontrol.SetData(NowSet.m_ItemData);
        }
        else
        {
            HeroDetailOpen(NowSet.m_HeroData);
        }
    }

    /// <summary>
    /// Builds the same read-only hero view as the record list, but also hides this window's title
    /// and menu before handing the view to MainScreenControll.
    /// </summary>
    void HeroDetailOpen(DB_HERO_DATA Hero)
    {
        HeroDetail instance = HeroDetail.Create();
        instance.m_Action.SetActive(false);
        instance.m_ActionSD.SetActive(false);
        instance.m_LockBtn.SetActive(false);
        instance.m_CombineBtn.SetActive(false);
        instance.m_DetailLeftBtn.SetActive(false);
        instance.m_DetailRightBtn.SetActive(false);
        instance.m_Momo.SetActive(false);
        instance.m_IsShare = false;
        instance.m_IsOpenPoint = false;
        instance.m_DragBox.enabled = false;
        instance.m_DetailLeftBtn = null;
        instance.m_DetailRightBtn = null;
        instance.m_HeroData = Hero;
        instance.transform.parent = base.transform;
        m_ListTitle.SetActive(false);
        m_ListMenu.SetActive(false);
        m_MainScreenControll.m_NextWnd = instance;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
    }

    void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ListTitle.transform.position = Vector3.Lerp(m_ListTitleStartPos + TitleMoveDis, m_ListTitleStartPos, fFactor);

            yield return new WaitForEndOfFrame();
        }
        // The loop stops with a factor below 1, so the title is snapped to its resting position.
        m_ListTitle.transform.position = m_ListTitleStartPos;
    }

    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ListTitle.transform.position = Vector3.Lerp(m_ListTitleStartPos, m_ListTitleStartPos + TitleMoveDis, fFactor);

            yield return new WaitForEndOfFrame();
        }
        // The title is returned to its start after hiding so the next Init captures the right
        // position. Rows go to m_OpenX, and NextStep resumes the main screen's queued action.
        m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
        m_ListTitle.SetActive(false);
        m_ListMenu.SetActive(false);
        m_ListTitle.transform.position = m_ListTitleStartPos;
        foreach (var v in m_Objs)
        {
            v.localPosition = new Vector3(m_OpenX, v.localPosition.y, v.localPosition.z);
        }
        m_MainScreenControll.NextStep();
    }
}
