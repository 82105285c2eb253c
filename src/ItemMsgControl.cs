/*
 * Fills an item detail popup from a DB_ITEM_DATA and relays its buttons to caller-supplied
 * delegates. SetData reads m_Type and m_NowMode, so both must be set before it is called. It then
 * picks the icon atlas, lays out the buttons and shows the sell or exchange counters. The sell
 * count changes through press and release coroutines and wraps within 1 to the owned count. Sell
 * and use pass this component to their handlers, and cancel destroys the popup.
 */
using System.Collections.Generic;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.GameData.XmlData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.LoginData;
using UnityEngine;


    public class ItemMsgControl : MonoBehaviour
    {
        public UILabel m_MsgName;
        public UILabel m_MsgComment;
        public UISprite m_MsgIcon;
        public UISprite m_MsgIconFrame;
        public UISprite m_MsgIconFrameBg;
        public GameObject m_ItemIcon;

        public UILabel m_SellNumLabel;
        public GameObject m_SellObject;

        public UILabel m_ChangeNumLabel;
        public UILabel m_ChangeNumBaseLabel;
        public GameObject m_ChangeObject;

        public UISprite m_MsgIconFragment;
        public UILabel m_UseBtnLabel;
        public UISprite m_UseBtnSprite;
        public BoxCollider m_UseBtnBoxCollider;
        public GameObject m_UseBtn;
        public GameObject m_SellBtn;
        public GameObject m_CancelBtn;
        public UISprite m_Bg01;
        public UISprite m_Bg02;
        public UILabel m_OKButtonLabel;

        /// <summary>
        /// Objects hidden when m_Type is NO_BTN; they are never re-shown by this class.
        /// </summary>
        public List<GameObject> m_NoBtnBeFalse = new List<GameObject>();

        public enum ITEMMSGTYPE
        {
            HAVE_BTN = 0,
            NO_BTN,
        }

        public enum Mode
        {
            SELL = 0,               //賣道具模式
            GIFT = 1,               //送禮模式
            GUILD_BOSS = 2,         //工會BOSS模式
        }
        [HideInInspector]
        public Mode m_NowMode = Mode.GIFT;

        /// <summary>
        /// Multiplier of uParam2[0] for the exchange counter; starts at 1, only grows in
        /// ChangeNumAdd and is not reset by SetData.
        /// </summary>
        public int m_ChangeCount = 1;

        public delegate void MsgSell(ItemMsgControl ItemMsgData);

        public MsgSell m_Sell;
        public delegate void MsgUsel(ItemMsgControl ItemMsgData);

        public MsgUsel m_Use;
        public delegate void MsgCancel();

        public MsgCancel m_Cancel;
        [HideInInspector]
        public int m_SellNum;

        public DB_ITEM_DATA m_Item;

        [HideInInspector]
        public ITEMMSGTYPE m_Type;

        private Material m_GrayMat;

        /// <summary>
        /// Shared by every instance; loaded on the first SetData call and reused afterwards.
        /// </summary>
        private static UIAtlas m_ItemAtlas1 = null;

        public void SetData(DB_ITEM_DATA Data)
        {
            // Items without ItemData leave m_Item and all widgets as they were.
            if (Data.ItemData == null)
            {
                return;
            }

            m_Item = Data;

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

            m_MsgName.text = Data.ItemData.pName;
            m_MsgComment.text = Data.ItemData.pComment;
            // The atlas is matched by its path string; any other path leaves m_MsgIcon on whatever
            // atlas it already had.
            if (m_Item.ItemData.pAtlas == "Data/icon3/icon3")
            {
                m_MsgIcon.atlas = m_ItemAtlas;
            }
            else if (m_Item.ItemData.pAtlas == "Data/icon4/icon4")
            {
                m_MsgIcon.atlas = m_ItemAtlas4;
            }
            else if (m_Item.ItemData.pAtlas == "Data/icon1/icon1")
            {
                m_MsgIcon.atlas = m_ItemAtlas1;
            }
            
            m_MsgIcon.spriteName = m_Item.ItemData.pSprite;
            m_MsgIcon.MakePixelPerfect();
            
            // Frame widgets are optional and always take the icon's atlas.
            if (m_MsgIconFrameBg != null)
            {
                m_MsgIconFrameBg.atlas = m_MsgIcon.atlas;
                m_MsgIconFrameBg.spriteName = "iconlv00";
                m_MsgIconFrameBg.MakePixelPerfect();
            }

            if (m_MsgIconFrame != null)
            {
                m_MsgIconFrame.atlas = m_MsgIcon.atlas;
                m_MsgIconFrame.spriteName = "0285";
                m_MsgIconFrame.MakePixelPerfect();
            }

            if (m_Type == ITEMMSGTYPE.HAVE_BTN)
            {
                // Usable items show the use button, with sell at x 0 and cancel at -180; otherwise
                // sell and cancel sit at x 150 and -150, keeping their y and z.
                if (m_Item.ItemData.CanUse())
                {
                    m_UseBtn.SetActive(true);
                    m_SellBtn.transform.localPosition = new Vector3(0f, m_SellBtn.transform.localPosition.y, m_SellBtn.transform.localPosition.z);
                    m_CancelBtn.transform.localPosition = new Vector3(-180f, m_CancelBtn.transform.localPosition.y, m_CancelBtn.transform.localPosition.z);
                }
                else
                {
                    m_UseBtn.SetActive(false);
                    m_SellBtn.transform.localPosition = new Vector3(150f, m_SellBtn.transform.localPosition.y, m_SellBtn.transform.localPosition.z);
                    m_CancelBtn.transform.localPosition = new Vector3(-150f, m_CancelBtn.transform.localPosition.y, m_CancelBtn.transform.localPosition.z);

                }

                if (m_NowMode == Mode.SELL)
                {
                    m_ItemIcon.transform.localPosition = new Vector3(-80f, m_ItemIcon.transform.localPosition.y, m_ItemIcon.transform.localPosition.z);
                    m_SellObject.SetActive(true);
                    m_SellNum = 1;
                    m_SellNumLabel.text = m_SellNum.ToString();
                    m_OKButtonLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2503).pString;
                }
                else if (m_NowMode == Mode.GIFT)
                {
                    m_ItemIcon.transform.localPosition = new Vector3(0f, m_ItemIcon.transform.localPosition.y, m_ItemIcon.transform.localPosition.z);
                    m_SellObject.SetActive(false);
                    m_OKButtonLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2703).pString;
                }
                else if (m_NowMode == Mode.GUILD_BOSS)
                {
                    m_ItemIcon.transform.localPosition = new Vector3(0f, m_ItemIcon.transform.localPosition.y, m_ItemIcon.transform.localPosition.z);
                    m_SellObject.SetActive(false);
                    m_OKButtonLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1293).pString;
                }
              
                // For cType 24 or 23 the counter shows the owned count in red when below
                // uParam2[0], else uParam2[0] itself; with uParam2[0] 10, Num 4 gives "[FF0000]4"
                // over "/10", and Num 25 gives "10" over "/10".
                if (m_Item.ItemData.cType == 24 || m_Item.ItemData.cType == 23)
                {
                    m_UseBtnLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1067).pString;

                    m_ChangeObject.SetActive(true);
                    m_ChangeNumLabel.text = m_Item.Num < m_Item.ItemData.uParam2[0] ? "[FF0000]" + m_Item.Num.ToString() : m_Item.ItemData.uParam2[0].ToString();
                    m_ChangeNumBaseLabel.text = "/" + m_Item.ItemData.uParam2[0].ToString();
                    // Shifts left 20 units per character of the base text, so "/10" moves it 60
                    // units.
                    m_ChangeNumLabel.transform.localPosition = new Vector3(m_ChangeNumLabel.transform.localPosition.x - m_ChangeNumBaseLabel.text.Length * 20, m_ChangeNumLabel.transform.localPosition.y, m_ChangeNumLabel.transform.localPosition.z);

                    m_MsgIconFragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                    m_MsgIconFragment.spriteName = "fragment";
                    m_MsgIconFragment.MakePixelPerfect();
                    m_MsgIconFragment.gameObject.SetActive(true);
                    if (m_Item.Num < m_Item.ItemData.uParam2[0])
                    {
                        // Gray material is built once per instance from the button's current
                        // material and then reused.
                        if (m_GrayMat == null)
                        {
                            m_GrayMat = new Material(m_UseBtnSprite.material);
                            m_GrayMat.shader = Shader.Find("TELRELIN/GuiGray");
                        }
                        // Too few owned: the use button is grayed and its collider disabled so it
                        // cannot be pressed.
                        m_UseBtnSprite.material = m_GrayMat;
                        m_UseBtnBoxCollider.enabled = false;
                    }
                }
                else
                {
                    m_UseBtnLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2516).pString;
                }
            }
            else if (m_Type == ITEMMSGTYPE.NO_BTN)
            {
                foreach (GameObject Now in m_NoBtnBeFalse)
                {
                    Now.SetActive(false);
                }
                // Fixed background heights for the buttonless layout; Bg02's inner rect height is
                // matched to its 423 scale.
                m_Bg01.transform.localScale = new Vector3(m_Bg01.transform.localScale.x, 455, m_Bg01.transform.localScale.z);
                m_Bg02.transform.localScale = new Vector3(m_Bg02.transform.localScale.x, 423, m_Bg02.transform.localScale.z);
                m_Bg02.CustomInner = new Rect(m_Bg02.CustomInner.x, m_Bg02.CustomInner.y, m_Bg02.CustomInner.width, 423);
                if (m_Item.ItemData.cType == 24 || m_Item.ItemData.cType == 23)
                {
                    m_MsgIconFragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                    m_MsgIconFragment.spriteName = "fragment";
                    m_MsgIconFragment.MakePixelPerfect();
                    m_MsgIconFragment.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Raises the exchange multiple only while the next multiple fits the owned count; with
        /// uParam2[0] 10 and Num 25, count 1 becomes 2 (label "20"), then 3 would need 30 and opens
        /// a message window instead.
        /// </summary>
        private void ChangeNumAdd()
        {
            if (m_Item.ItemData.cType != 24 && m_Item.ItemData.cType != 23)
            {
                return;
            }
            if (((m_ChangeCount + 1) * m_Item.ItemData.uParam2[0]) > m_Item.Num)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1079).pString, null, null);
                return;
            }

            m_ChangeCount += 1;
            m_ChangeNumLabel.text = (m_ChangeCount * m_Item.ItemData.uParam2[0]).ToString();
        }

	    private void AddNumPress() 
	    {
		    // Started by name so the matching release can stop it with StopCoroutine of the same
		    // string.
		    StartCoroutine("AddNumAni");
        }
	
	    private void AddNumRelease()
	    {
		    StopCoroutine("AddNumAni");
	    }
	    /// <summary>
	    /// Steps once at once, waits 0.8 s, then steps every 0.1 s until stopped; with Num 3, a
	    /// value of 3 wraps to 1.
	    /// </summary>
	    private IEnumerator AddNumAni()
	    {
		    m_SellNum++;
		    if( m_SellNum > m_Item.Num )
		    {
			    m_SellNum = 1;
		    }
		    m_SellNumLabel.text = m_SellNum.ToString();
		    yield return new WaitForSeconds(0.8f);
		    while( true )
		    {
			    m_SellNum++;
			    if( m_SellNum > m_Item.Num )
			    {
				    m_SellNum = 1;
			    }
			    m_SellNumLabel.text = m_SellNum.ToString();		
			    yield return new WaitForSeconds(0.1f);
		    }
	    }
	    private void CutNumPress() 
	    {
		    StartCoroutine("CutNumAni");
	    }
	
	
	    private void CutNumRelease()
	    {
		    StopCoroutine("CutNumAni");
	    }
	
	    /// <summary>
	    /// Mirror of AddNumAni: stepping below 1 wraps to m_Item.Num, so with Num 3 a value of 1
	    /// becomes 3.
	    /// </summary>
	    private IEnumerator CutNumAni()
	    {
		    m_SellNum--;
		    if( m_SellNum < 1 )
		    {
			    m_SellNum = m_Item.Num;
		    }
		    m_SellNumLabel.text = m_SellNum.ToString();
		    yield return new WaitForSeconds(0.8f);
		    while( true )
		    {
			    m_SellNum--;
			    if( m_SellNum < 1 )
			    {
				    m_SellNum = m_Item.Num;
			    }
			    m_SellNumLabel.text = m_SellNum.ToString();		
			    yield return new WaitForSeconds(0.1f);
		    }
	    }

        private void MaxNum()
        {
            // Jumps straight to the full owned count.
            m_SellNum = m_Item.Num;
            m_SellNumLabel.text = m_SellNum.ToString();
        }

        private void ItemSell()
        {
            // Handlers get this component so they can read m_Item and m_SellNum.
            if (m_Sell != null)
            {
                m_Sell(this);
            }
        }

        private void ItemUse()
        {
            if (m_Use != null)
            {
                m_Use(this);
            }
        }

        private void Cancel()
        {
            // The cancel callback, if any, runs before the popup's GameObject is destroyed; both
            // branches destroy it.
            if (m_Cancel != null)
            {
                m_Cancel();
                Destroy(gameObject);
            }
            else
            {   
                Destroy(gameObject);
            }
            
        }

        /// <summary>
        /// Filled lazily by SetData alongside m_ItemAtlas1.
        /// </summary>
        private static UIAtlas m_ItemAtlas;
        public static UIAtlas m_ItemAtlas4;
    }
