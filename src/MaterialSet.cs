/*
 * Shows one crafting material, an item when Type is 1 and a hero otherwise, and reports which
 * owned instance can supply it. SetData loads the icon, checks the player's items or heroes, and
 * toggles a mark when the need is unmet. Clicks are forwarded with the stored ID and type.
 */
using System;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.GameData.XmlData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.LoginData;
using UnityEngine;


    public class MaterialSet : MonoBehaviour
    {
        public UISprite m_Icon;
        public GameObject m_Mark;
        public UILabel m_Num;
        [HideInInspector]
        public Click m_ClickFunc;
        /// <summary>
        /// Receives the material ID and type stored by the last successful SetData.
        /// </summary>
        public delegate void Click( uint MaterialID, byte Type );

        private uint m_MaterialID;
        private byte m_Type;

        /// <summary>
        /// Returns the unique ID of the matching owned item or hero, or 0 when none qualifies; with
        /// Num 5 and a stack of 3, the mark shows, the label reads "3/5" and 0 is returned.
        /// </summary>
        public long SetData( uint MaterialID, byte Type, uint Num = 0 )
        {
            if( Type == 1 )
            {
                _ITEMDATA_ Data = _GAMEDATA_<uint, _ITEMDATA_>.GetData( MaterialID );
                if ( Data != null )
                {
                    m_MaterialID = MaterialID;
                    m_Type = Type;
                    m_Icon.atlas = GData.dataLoadManager.LoadObject(Data.pAtlas).GetComponent<UIAtlas>();
                    m_Icon.spriteName = Data.pSprite;
                    m_Icon.MakePixelPerfect();
                    foreach( DB_ITEM_DATA Item in GData.PlayerParams.m_Items.Values )
                    {
                        // Empty stacks are skipped; the first non-empty stack with this ID decides
                        // the result.
                        if( Item.Num <= 0)
                        {
                            continue;
                        }

                        if (Item.ItemID == MaterialID)
                        {
                            if (Item.Num >= Num)
                            {
                                m_Mark.SetActive(false);
                                m_Num.text = Item.Num + "/" + Num.ToString();
                                m_Num.gameObject.SetActive(true);
                                return Item.UniqID;
                            }
                            else
                            {
                                m_Mark.SetActive(true);
                                m_Num.text = Item.Num + "/" + Num.ToString();
                                m_Num.gameObject.SetActive(true);
                                return 0;
                            }
                        }
                    }
                    // No owned stack matched, so the owned count shows as 0.
                    m_Num.text = "0/" + Num.ToString();
                    m_Num.gameObject.SetActive(true);
                    m_Mark.SetActive( true );
                    return 0;
                }
            }
            else
            {
                _HERODATA_ Data = _GAMEDATA_<uint, _HERODATA_>.GetData( MaterialID );
                if ( Data != null )
                {
                    m_MaterialID = MaterialID;
                    m_Type = Type;
                    m_Icon.atlas = GData.dataLoadManager.LoadObject(Data.pAtlas).GetComponent<UIAtlas>();
                    m_Icon.spriteName = Data.pSprite;
                    m_Icon.MakePixelPerfect();
                    foreach( DB_HERO_DATA Hero in GData.PlayerParams.m_Heros.Values )
                    {
                        // Only a hero whose flag is 0 counts; the first such match is returned.
                        if ( Hero.heroID == MaterialID && Hero.flag == 0 )
                        {
                            m_Mark.SetActive( false );
                            return (long)Hero.uniqID;
                        }
                    }
                    m_Mark.SetActive( true );
                    return 0;
                }
            }
            // Unknown IDs hide the whole entry and leave the stored ID and type unchanged.
            gameObject.SetActive( false );
            return 0;
        }

        private void IconClick()
        {
            // A zero ID or type never fires the callback, so entries that were never filled stay
            // inert.
            if( m_ClickFunc != null && m_MaterialID != 0 && m_Type != 0 )
            {
                m_ClickFunc( m_MaterialID, m_Type );
            }
        }

    }
