/*
 * Builds and runs the item shop screen: a grid with one row per entry in
 * GData.PlayerParams.m_ItemShops, plus a title bar that slides in and out. Opening the window
 * rebuilds the rows, and each row reports clicks back to ItemShopClick. A click checks stock and
 * the player's currencies, takes the shared MainScreenControll.g_Lock and asks for confirmation,
 * and confirming posts a purchase packet. IsCancel, BuyItemResponse or OnTimeout release the lock,
 * and BuyItemResponse also refreshes the entry and the row that was clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class ItemShopControl : BaseWnd
{
    public static string m_Path = "THSGUIEx/ShopWnd/ItemShop";
    
    /// <summary>
    /// Records the new window's own GameObject as m_Instance, which Resume uses to tell whether a
    /// window already exists.
    /// </summary>
    public static ItemShopControl Create()
    {
        GameObject objPrefal = UnityEngine.Object.Instantiate(Resources.Load(ItemShopControl.m_Path)) as GameObject;

        ItemShopControl itemShopControl = objPrefal.GetComponent<ItemShopControl>();
        itemShopControl.m_Instance = itemShopControl.gameObject;
        return itemShopControl;
    }

	public GameObject m_ShopTitle;
	public GameObject m_ShopMenu;

	public UILabel m_ShopUpdateTime;

	public Transform m_ShopGrid;
    
	private Vector3 m_ShopTitleStartPos;

	protected override void Init ()
	{
		// The resting position is kept so both slide animations can measure from it, and the title
		// starts 750 units to the left, where TitleOpen moves it in from.
		m_ShopTitleStartPos = m_ShopTitle.transform.position;
		m_ShopTitle.transform.position = m_ShopTitle.transform.position + new Vector3(-750,0,0);
		m_ShopTitle.SetActive(true);
		m_ShopMenu.SetActive(true);

		// A zero tick count means no refresh time is set, so the label is hidden instead of
		// showing a default date.
		if(GData.PlayerParams.m_NextTime.Ticks>0)
		{
			m_ShopUpdateTime.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1439).pString
				, GData.PlayerParams.m_NextTime.ToString("yyyy/MM/dd HH:mm"));
		}
		else
		{
			m_ShopUpdateTime.gameObject.SetActive(false);
		}
	}

    public override void Resume()
    {
        // With no window, a new one is built and opened. If the title is hidden, as it is after
        // TitleLeave, the window is reopened with its animation. Otherwise it is already showing,
        // so only the rows are rebuilt.
        if (m_Instance == null)
        {
            ItemShopControl itemShopControl = ItemShopControl.Create();
            itemShopControl.Open();
        }
        else if (m_Instance != null && !m_ShopTitle.activeSelf)
        {
            Open();
        }
        else
        {
            LoadItemShop();
        }
    }

	public override void Open ()
	{
        LoadItemShop();
        base.Open();
	}

	private void LoadItemShop()
	{
		m_Objs.Clear();

		for(int i=0;i<m_ShopGrid.childCount;++i)
		{
			GameObject.Destroy(m_ShopGrid.GetChild(i).gameObject);
		}
		
		// Destroy takes effect only at the end of the frame, so DetachChildren removes the old
		// rows from the grid at once.
		m_ShopGrid.DetachChildren();

		UnityEngine.Object objLoad = Resources.Load("THSGUIEx/ShopWnd/ItemShopSet");
        List<DB_SHOP_DATA> ItemShops = GData.PlayerParams.m_ItemShops;

        for (int nItemShopIndex = 0; nItemShopIndex < ItemShops.Count; nItemShopIndex++)
        {
            GameObject objPrefal = Instantiate(objLoad) as GameObject;
            ItemShopSet itemShopSet = objPrefal.GetComponent<ItemShopSet>();

            itemShopSet.transform.parent = m_ShopGrid;
            // Rows stack downward 165 units apart, so index 2 sits at y -330.
            itemShopSet.transform.localPosition = new Vector3(0, -165 * nItemShopIndex, 0);

            itemShopSet.SetData(ItemShops[nItemShopIndex]);
            itemShopSet.m_ClickFunc = ItemShopClick;
			m_Objs.Add(itemShopSet.transform);
        }
	}

    private void ItemShopClick(ItemShopSet Select, DB_SHOP_DATA data)
    {
        m_NowSelect = Select;

        // The checks run in the order stock, points (paid and free together), money, reputation,
        // and the first that fails shows a message and stops. Because the lock is tested
        // afterwards, these messages still appear while it is held.
        if (data.SellCount <= 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1435).pString, null, null);

            return;
        }

        if (data.NeedPoint > 0 && (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) < data.NeedPoint)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString, null, null);
            return;
        }
        else if (data.NeedMoney > 0 && GData.PlayerParams.m_lMoney < data.NeedMoney)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(451).pString, null, null);
            return;
        }
        else if (data.NeedReputation > 0 && GData.PlayerParams.GetReputation() < data.NeedReputation)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(340).pString, null, null);
            return;
        }

		// While g_Lock is set, further purchases are ignored, and it stays set until IsCancel,
		// BuyItemResponse or OnTimeout clears it.
		if(MainScreenControll.g_Lock)
		{
			return;
		}

		MainScreenControll.g_Lock = true;

        // Only the first positive cost is described; for example, an entry needing 50 points and
        // 1000 money is confirmed as a 50-point purchase.
        string sPay = string.Empty;
        if (data.NeedPoint > 0)
        {
			sPay += string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1432).pString,data.NeedPoint);
		}
		else if(data.NeedMoney>0)
		{
            sPay += sPay == string.Empty ? string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1433).pString, data.NeedMoney) : "," + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1433).pString, data.NeedMoney);
        }
        else if (data.NeedReputation > 0)
        {
            sPay += sPay == string.Empty ? string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1438).pString, data.NeedReputation) : "," + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1438).pString, data.NeedReputation);
        }

        // The UID is stored in a field because the yes/no callbacks take no arguments, and IsOK
        // reads it from there.
        ItemShopUID = data.UID;
        CommonAskWnd.CreateCommonYesNoWndWithNoTitle(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1431).pString, sPay, data.Name), IsOK, IsCancel);
    }

    private long ItemShopUID;
    private ItemShopSet m_NowSelect;

    private bool IsOK()
    {
        C2M_BuyItemShop pack = new C2M_BuyItemShop();
        pack.ItemShopUID = ItemShopUID;

        NetworkTask.PostPacket(pack,this);

        return true;
    }

    private bool IsCancel()
    {
        MainScreenControll.g_Lock = false;
        return true;
    }

    public void BuyItemResponse(DB_SHOP_DATA data)
    {
        // The updated entry replaces the one with the same UID but is appended at the end, so it
        // is listed last the next time LoadItemShop runs. An unknown UID leaves the list
        // unchanged.
        int nIndex = GData.PlayerParams.m_ItemShops.FindIndex((DB_SHOP_DATA x) => x.UID == data.UID);

        if (nIndex >= 0)
        {
            GData.PlayerParams.m_ItemShops.RemoveAt(nIndex);
            GData.PlayerParams.m_ItemShops.Add(data);
        }

         if (m_NowSelect != null)
         {
             m_NowSelect.SetData(data);
         }

        MainScreenControll.g_Lock = false;

        CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(337).pString, null, null);
    }

    private void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }

	protected override IEnumerator TitleOpen()
	{
        // The title slides in a straight line over m_MoveSpeed seconds, so at half the time it is
        // 375 units left of rest. The final assignment snaps it exactly into place.
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ShopTitle.transform.position = m_ShopTitleStartPos + TitleMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_ShopTitle.transform.position = m_ShopTitleStartPos;
        yield break;
	}

	protected override IEnumerator TitleLeave()
	{
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ShopTitle.transform.position = m_ShopTitleStartPos + TitleMoveDis * (fFactor);
            yield return new WaitForEndOfFrame();
        }

        // The title and menu are hidden and the title is returned to rest, so a later Open can
        // start the sequence afresh. Rows are reset to x m_OpenX before control passes to the main
        // screen's next step.
        m_ShopTitle.transform.position = m_ShopTitleStartPos + TitleMoveDis;
		m_ShopTitle.SetActive(false);
		m_ShopMenu.SetActive(false);
        m_ShopTitle.transform.position = m_ShopTitleStartPos;

		foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_MainScreenControll.NextStep();
        yield break;
	}
}
