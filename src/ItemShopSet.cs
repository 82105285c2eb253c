/*
 * Displays one shop entry as a row: its name, remaining stock, price with a currency icon, and an
 * item or hero picture. Icon atlases are loaded on first need into static fields, so every row
 * shares them. Clicks go out through m_ClickFunc, which the shop window sets.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ItemShopSet : MonoBehaviour
{

	public UISprite m_ItemPhoto;
    public UILabel m_ItemName;
    public UILabel m_ItemCount;

    public UILabel m_NeedPrice;
    public UISprite m_CoinType;

    private static UIAtlas m_ItemAtlas;
    public static UIAtlas m_ItemAtlas4;
    private static UIAtlas m_HeroAtlas;

    private DB_SHOP_DATA m_ItemShop;

    /// <summary>
    /// The callback receives the row itself along with its entry, so the handler can refresh that
    /// row later.
    /// </summary>
    public delegate void Click(ItemShopSet Select, DB_SHOP_DATA data);
    public Click m_ClickFunc;

    public void SetData(DB_SHOP_DATA data)
    {
        // Null input is ignored, and the row keeps its previous contents.
        if (null == data)
        {
            return;
        }

        m_ItemShop = data;

        m_ItemName.text = m_ItemShop.Name;

        // The price shows a single currency: points first, then money, and otherwise reputation
        // even when that is zero. The point icon's parent is shrunk to 0.3 scale, and the other
        // branches restore full scale because SetData can run again on the same row.
        if (m_ItemShop.NeedPoint > 0)
        {
            m_CoinType.transform.parent.localScale = new Vector3(0.3f,0.3f,1);
            m_CoinType.spriteName = "0042";
            m_CoinType.MakePixelPerfect();

            m_NeedPrice.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1428).pString, m_ItemShop.NeedPoint);
        }
        else if (m_ItemShop.NeedMoney > 0)
        {
            m_CoinType.transform.parent.localScale = Vector3.one;
            m_CoinType.spriteName = "0011";
            m_CoinType.MakePixelPerfect();

            m_NeedPrice.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1428).pString, m_ItemShop.NeedMoney);
        }
        else
        {
            m_CoinType.transform.parent.localScale = Vector3.one;
            m_CoinType.spriteName = "0012";
            m_CoinType.MakePixelPerfect();

            m_NeedPrice.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1428).pString, m_ItemShop.NeedReputation);
        }

        // A stock of zero or below shows a fixed text instead of a count.
        m_ItemCount.text = m_ItemShop.SellCount > 0 ? string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1429).pString, m_ItemShop.SellCount) : _GAMEDATA_<uint, _STRINGDATA_>.GetData(1430).pString;

        if (null != m_ItemShop.GetItem)
        {
            m_ItemPhoto.gameObject.SetActive(true);
            m_ItemName.gameObject.SetActive(true);
            m_ItemCount.gameObject.SetActive(true);

            // Each atlas is loaded only once and then kept in a static field for all rows.
            if (m_ItemAtlas1 == null)
            {
                m_ItemAtlas1 = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
            }

            if (m_ItemAtlas == null)
            {
                m_ItemAtlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            }

            if (m_ItemAtlas4 == null)
            {
                m_ItemAtlas4 = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
            }

			// The atlas is chosen by comparing the item's atlas path. A path that matches none of
			// the three leaves the photo's current atlas in place, while the sprite name still
			// changes.
			if(m_ItemShop.GetItem.ItemData.pAtlas == "Data/icon3/icon3")
			{
            	m_ItemPhoto.atlas = m_ItemAtlas;
			}
			else if(m_ItemShop.GetItem.ItemData.pAtlas == "Data/icon4/icon4")
			{
            	m_ItemPhoto.atlas = m_ItemAtlas4;
			}
			else if(m_ItemShop.GetItem.ItemData.pAtlas == "Data/icon1/icon1")
			{
            	m_ItemPhoto.atlas = m_ItemAtlas1;
			}
			
            m_ItemPhoto.spriteName = m_ItemShop.GetItem.ItemData.pSprite;
            m_ItemPhoto.MakePixelPerfect();
        }
        else if (null != m_ItemShop.GetHero)
        {
            m_ItemPhoto.gameObject.SetActive(true);
            m_ItemName.gameObject.SetActive(true);
            m_ItemCount.gameObject.SetActive(true);

            if (m_HeroAtlas == null)
            {
                m_HeroAtlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
            }

            m_ItemPhoto.atlas = m_HeroAtlas;
            m_ItemPhoto.spriteName = m_ItemShop.GetHero.HeroData.pSprite;
            m_ItemPhoto.MakePixelPerfect();
        }
        else
        {
            // Entries with neither an item nor a hero hide the picture, name and count but keep
            // the price.
            m_ItemPhoto.gameObject.SetActive(false);
            m_ItemName.gameObject.SetActive(false);
            m_ItemCount.gameObject.SetActive(false);
        }
    }

    private static UIAtlas m_ItemAtlas1 = null;

    private void BuyItem()
    {
        // Does nothing until SetData has stored an entry and a click handler has been assigned.
        if (m_ItemShop != null && m_ClickFunc != null)
        {
            m_ClickFunc(this, m_ItemShop);
        }
    }
}
