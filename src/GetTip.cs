/*
 * Shows a popup listing heroes and items, built from a prefab loaded from Resources by Create and
 * then filled by SetData. SetData counts how many rows of four each list needs and resizes the
 * frame for the total rows. It then places item cells first and hero cells in the rows below them,
 * each cloned from m_CommonSetCatah under m_DynamicData. Both arrays must be non-null, though they
 * may be empty.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Messager.Stream;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GetTip : MonoBehaviour {

    public static string m_Path = "THSGUIEx/HeroWnd/GetTip";

    public Transform m_Title;
    public UISprite m_BG;
    public UISprite m_BG2;
    public Transform m_BG3;
    public Transform m_BG4;
    public Transform m_BG5;
    public Transform m_BG6;
    public GameObject m_CommonSetCatah;
    public Transform m_DynamicData;

    public DB_HERO_DATA[] m_HeroData; //获取的武将
    public DB_ITEM_DATA[] m_ItemData; //获取的物品

    /// <summary>
    /// Loads the prefab at m_Path, clones it and returns its GetTip component.
    /// </summary>
    public static GetTip Create()
    {
        GetTip mTip = (UnityEngine.Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<GetTip>();

        return mTip;
    }

    public void SetData(DB_HERO_DATA[] Heros, DB_ITEM_DATA[] Items)
    {
        m_HeroData = Heros;
        m_ItemData = Items;

        LoadCommonSetData();
    }

    private void LoadCommonSetData()
    {
        int ItemLength = m_ItemData.Length;
        int HeroLength = m_HeroData.Length;

        // Ceiling division into rows of four. For example, 5 items give 1 + 1 = 2 rows and 3
        // heroes give 1 row.
        int ItemNeed = ItemLength / 4 + (ItemLength % 4 > 0 ? 1 : 0);
        int HeroNeed = HeroLength / 4 + (HeroLength % 4 > 0 ? 1 : 0);

        // The frame must be resized before the cells are placed, since m_BG6 and the cells are
        // positioned for the new row count.
        ChangeBG(ItemNeed + HeroNeed);

        LoadItemDate(ItemNeed, HeroNeed);

        LoadHeroDate(ItemNeed, HeroNeed);
    }

    private void LoadItemDate(int ItemNeed ,int HeroNeed)
    {
        int Row = ItemNeed + HeroNeed;
        float BaseX = 0;
        // If either list fills a row, both lists use the full-width start of −216, giving columns
        // at −216, −72, 72 and 216. Otherwise a single short row is centred: 3 items give −144, 0
        // and 144.
        if (m_ItemData.Length >= 4 || m_HeroData.Length >= 4)
        {
            BaseX = -216;
        }
        else
        {
            BaseX = -72 * (m_ItemData.Length - 1); 
        }
        
        float BaseY = 0;
        // Centres all rows vertically around 0 on a 144-unit pitch. For example, Row 3 gives 144,
        // giving rows at 144, 0 and −144, and Row 2 gives 72, giving rows at 72 and −72.
        if (Row % 2 == 0)
        {
            BaseY = 144 * (Row / 2 -1) +72;
        }
        else
        {
            BaseY = 144 * (Row / 2);
        }

        for (int i = 0; i < m_ItemData.Length; i++)
        {
            CommonSet pCommonSet = (Instantiate(m_CommonSetCatah) as GameObject).GetComponent<CommonSet>();
            pCommonSet.gameObject.SetActive(true);
            pCommonSet.transform.parent = m_DynamicData;
			// Only item cells get a click handler that opens the item detail; hero cells get none.
			pCommonSet.m_ClickFunc = pCommonSet.ItemDetailOpen;
            // x and y are set as a world position, while z is the clone's local z minus 100.
            pCommonSet.transform.position = new Vector3(BaseX + i % 4 * 144, BaseY - i /4 * 144, pCommonSet.transform.localPosition.z - 100);
            pCommonSet.SetData(m_ItemData[i], false);
        }
    }

    private void LoadHeroDate(int ItemNeed,int HeroNeed)
    {
        int Row = ItemNeed + HeroNeed;
        float BaseX = 0;

        if (m_ItemData.Length >= 4 || m_HeroData.Length >= 4)
        {
            BaseX = -216;
        }
        else
        {
            BaseX = -72 * (m_HeroData.Length - 1); 
        }
        float BaseY = 0;
        if (Row % 2 == 0)
        {
            // Hero rows start ItemNeed rows below the first item row.
            BaseY = 144 * (Row / 2 - 1) + 72 -  ItemNeed * 144;
        }
        else
        {
            BaseY = 144 * (Row / 2) - ItemNeed * 144;
        }

        // m_BG6 sits 72 units above the first hero row, midway between the two groups. It is only
        // shown when both lists have entries.
        if (m_HeroData.Length == 0 || m_ItemData.Length == 0)
        {
            m_BG6.gameObject.SetActive(false);
        }
        else
        {
            m_BG6.localPosition = new Vector3(m_BG6.localPosition.x,BaseY + 72, m_BG6.localPosition.z);
        }

        for (int i = 0; i < m_HeroData.Length; i++)
        {
            CommonSet pCommonSet = (Instantiate(m_CommonSetCatah) as GameObject).GetComponent<CommonSet>();
            pCommonSet.gameObject.SetActive(true);
            pCommonSet.transform.parent = m_DynamicData;
            pCommonSet.transform.position = new Vector3(BaseX + i % 4 * 144, BaseY - i / 4 * 144, pCommonSet.transform.localPosition.z - 100);  
            pCommonSet.SetData(m_HeroData[i], false);
        }
    }

    private void ChangeBG(int row)
    {
        // The unchanged prefab fits one row, so only the extra rows are applied. Each extra row
        // adds 144 units of height, and the top and bottom pieces each move out by half of that.
        // For example, 3 rows give row = 2, so the title moves up 144 and the backgrounds grow by
        // 288.
        row--;
        m_Title.localPosition = new Vector3(m_Title.localPosition.x,
            m_Title.localPosition.y + 72 *row ,
            m_Title.localPosition.z);

        m_BG4.localPosition = new Vector3(m_BG4.localPosition.x,
            m_BG4.localPosition.y + 72 * row,
            m_BG4.localPosition.z);

        m_BG5.localPosition = new Vector3(m_BG5.localPosition.x,
            m_BG5.localPosition.y - 72 * row,
            m_BG5.localPosition.z);

        m_BG3.localScale = new Vector3(m_BG3.localScale.x, 
            m_BG3.localScale.y + 144 * row,
             m_BG3.localScale.z);
            
        m_BG.transform.localScale = new Vector3(m_BG.transform.localScale.x, 
            m_BG.transform.localScale.y + 144 * row,
             m_BG.transform.localScale.z);
        
        float CustomInnerAdd = 144f * row;
        // From 4 extra rows on, the inner height is set to a fixed 760 instead of growing.
        if (row < 4)
        {
            m_BG2.CustomInner = new Rect(m_BG2.CustomInner.x,
                m_BG2.CustomInner.y,
                m_BG2.CustomInner.width,
                m_BG2.CustomInner.height + CustomInnerAdd);
        }
        else
        {
            //橡皮筋长度已定
            m_BG2.CustomInner = new Rect(m_BG2.CustomInner.x,
                m_BG2.CustomInner.y,
                m_BG2.CustomInner.width,
                760);
        }

        m_BG2.transform.localScale = new Vector3(m_BG2.transform.localScale.x,
            m_BG2.transform.localScale.y + 144 * row,
             m_BG2.transform.localScale.z);
    }

    public void DestroySelf()
    {
        // Destroys the whole popup, including every cell created under m_DynamicData.
        Destroy(this.gameObject);
    }

}
