/*
 * Fills one reward-box card with up to four icons looked up from the box's game data, item icons
 * first and hero icons after; Buy posts a purchase request for the stored box id.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class GuildShopSet : MonoBehaviour
{
    /// <summary>
    /// Box id last given to SetData; Reset and Buy both reuse it.
    /// </summary>
    public uint m_Shop;

    public delegate void Drag(Vector2 Delta);
    public Drag m_DragFunc;
    public delegate void Select(int Team, int Pos);
    public Select m_SelectFunc;

    public UISprite[] m_Items = new UISprite[(int)COMMONDEFINE.REWARD_MAX_COUNT];

    public float m_PressWait = 0.5f;

    public void Reset()
    {
        SetData(m_Shop);
    }

    public void SetData(uint ShopID)
    {
        m_Shop = ShopID;

        // Holds the index of the last item slot filled, and items stop at index 3. Heroes start at
        // the next free slot and stop once slot 3 is used. For example, 2 items fill slots 0 and
        // 1, the count moves to 2, and heroes fill slots 2 and 3. With no items, heroes start at
        // slot 0.
        int nHaveGotItem = 0;
        for (int i = 0; i < TELRELIN.GameData._GAMEDATA_<uint, _OPENBOX_>.GetData(ShopID).nItemIds.Length; ++i)
        {
            _ITEMDATA_ Item = TELRELIN.GameData._GAMEDATA_<uint, _ITEMDATA_>.GetData(TELRELIN.GameData._GAMEDATA_<uint, _OPENBOX_>.GetData(ShopID).nItemIds[i]);

            m_Items[i].gameObject.SetActive(true);

            // Only these two item atlases are recognised; for any other path the sprite keeps its
            // previous atlas.
            if (Item.pAtlas == "Data/icon3/icon3")
            {
                m_Items[i].atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            }
            else if (Item.pAtlas == "Data/icon4/icon4")
            {
                m_Items[i].atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
            }
            m_Items[i].spriteName = Item.pSprite;

            nHaveGotItem = i;

            if (nHaveGotItem >= 3)
            {
                break;
            }
        }

        if (nHaveGotItem < 3)
        {
            if (TELRELIN.GameData._GAMEDATA_<uint, _OPENBOX_>.GetData(ShopID).nItemIds.Length != 0)
            {
                ++nHaveGotItem;
            }

            for (int i = 0; i < TELRELIN.GameData._GAMEDATA_<uint, _OPENBOX_>.GetData(ShopID).nHeroIds.Length; ++i)
            {
                _HERODATA_ Hero = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(TELRELIN.GameData._GAMEDATA_<uint, _OPENBOX_>.GetData(ShopID).nHeroIds[i]);

                m_Items[nHaveGotItem].gameObject.SetActive(true);
                m_Items[nHaveGotItem].atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
                m_Items[nHaveGotItem].spriteName = Hero.pSprite;
                ++nHaveGotItem;

                if (nHaveGotItem > 3)
                {
                    break;
                }
            }
        }
    }

    void Buy()
    {
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_BuyGuildShop() { uShopID = m_Shop });
    }
}
