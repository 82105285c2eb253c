/*
 * Shows one inventory item in an NGUI slot and turns its drag, tap, press and release events into
 * callbacks. SetData draws the icon, count, frame sprites and, in gift or guild boss mode, the
 * blocker, and it stores the item that the tap and long-press handlers pass back. The three icon
 * atlases are static, so they are loaded on the first SetData and shared by all slots. A press
 * starts a timed wait that a tap cancels through StopAllCoroutines. When the wait finishes it sets
 * m_IsDetail, which makes the release of that same press skip m_ReleaseFunc.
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


    /// <summary>
    /// One inventory slot: shows an item and forwards tap, drag, release and long press to its
    /// callbacks.
    /// </summary>
    public class ItemSet : MonoBehaviour
    {
        public UISprite m_ItemPhoto;
        public UISprite m_ItemFrame;
        public UISprite m_ItemFrame1;
        public UILabel m_ItemNum;
        public UIButtonOffset m_BtnOffset;
        public UIButtonScale m_BtnScale;
        public UIButtonSound m_BtnSound;
        public GameObject m_ItemBlocker;
        public UILabel m_BlockerLabel;    //物品被屏蔽的原因
        public UISprite m_ItemBlockerPhoto;
        public UISprite m_ItemFragment;

        //道具被按下的detail
        public float m_PressWaitTime = 3.0f;
        //是否顯示過一次detail
        public bool m_IsDetail;
        /// <summary>
        /// Any callback may be left null, because each handler checks for null before it calls.
        /// </summary>
        public Click m_ClickFunc;
        public Drag m_DragFunc;
        public Release m_ReleaseFunc;
        public Press m_PressFunc;
        public Filter m_FilterFunc;
        /// <summary>
        /// Set by SetData or SetItemData and passed to the tap and press callbacks; OnClick does
        /// nothing while it is null.
        /// </summary>
        public DB_ITEM_DATA m_ItemData;

        /// <summary>
        /// Shared by every ItemSet; SetData loads each one only while it is null, so later slots
        /// reuse the first load.
        /// </summary>
        public static UIAtlas m_ItemAtlas1 = null;
        public static UIAtlas m_ItemAtlas;
        public static UIAtlas m_ItemAtlas4;

        public Vector3 m_LocalCenter;

        public delegate void Click(DB_ITEM_DATA Hero, ItemSet NowItem);
        public delegate void Drag(Vector2 Delta);
        public delegate bool Filter(DB_ITEM_DATA Item, ItemSet Itemset);
        public delegate void Press(DB_ITEM_DATA Item, ItemSet NowItem);
        public delegate void Release();

        public Vector3 Center
        {
            get
            {
                return m_LocalCenter;
            }
            set
            {
                m_LocalCenter = value;
            }
        }

        public enum Mode
        {
            SELL = 0,               //賣道具模式
            GIFT = 1,               //送禮模式
            GUILD_BOSS = 2,         //工會BOSS模式
        }
        /// <summary>
        /// Set from code; in the default SELL mode SetData never touches m_ItemBlocker, so the
        /// blocker keeps whatever state it had.
        /// </summary>
        [HideInInspector]
        public Mode m_NowMode;

        /// <summary>
        /// Adds a second ItemSet to the same GameObject sharing the same widgets and callbacks; the
        /// copy starts disabled, so its click and press handlers do nothing until enabled.
        /// </summary>
        public ItemSet Clone()
        {
            // m_NowMode and m_LocalCenter are not copied, so the copy starts in SELL mode with a
            // zero center.
            ItemSet CopyData = gameObject.AddComponent<ItemSet>();
            CopyData.m_ItemPhoto = this.m_ItemPhoto;
            CopyData.m_ItemBlocker = this.m_ItemBlocker;
            CopyData.m_BtnOffset = this.m_BtnOffset;
            CopyData.m_BtnScale = this.m_BtnScale;
            CopyData.m_BtnSound = this.m_BtnSound;
            CopyData.m_BlockerLabel = this.m_BlockerLabel;
            CopyData.m_ClickFunc = this.m_ClickFunc;
            CopyData.m_DragFunc = this.m_DragFunc;
            CopyData.m_ReleaseFunc = this.m_ReleaseFunc;
            CopyData.m_PressFunc = this.m_PressFunc;
            CopyData.m_PressWaitTime = this.m_PressWaitTime;
            CopyData.m_FilterFunc = this.m_FilterFunc;
            CopyData.m_IsDetail = this.m_IsDetail;
            CopyData.m_ItemData = this.m_ItemData;
            CopyData.m_ItemFrame = this.m_ItemFrame;
            CopyData.m_ItemFrame1 = this.m_ItemFrame1;
            CopyData.m_ItemNum= this.m_ItemNum;
            CopyData.m_ItemBlockerPhoto = this.m_ItemBlockerPhoto;
            CopyData.m_ItemFragment = this.m_ItemFragment;
            // OnDrag and OnRelease do not check enabled, so only the tap and press handlers are
            // held back by this.
            CopyData.enabled = false;
            return CopyData;
        }

        public void SetData(DB_ITEM_DATA Item)
        {
            // When the item is rejected, m_ItemData and every widget keep their previous state.
            if (Item == null || Item.ItemData == null)
            {
                return;
            }

            // Each atlas is loaded from its resource path only once, and the result is kept in the
            // static field.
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

            // The count label is optional; the other widgets used below are expected to be
            // assigned.
            if (m_ItemNum != null)
            {
                m_ItemNum.text = Item.Num.ToString();
            }

            m_ItemData = Item;
            // If the path matches none of these three, the photo keeps its current atlas and only
            // the sprite name below changes.
            if (Item.ItemData.pAtlas == "Data/icon3/icon3")
            {
                m_ItemPhoto.atlas = m_ItemAtlas;
            }
            else if (Item.ItemData.pAtlas == "Data/icon4/icon4")
            {
                m_ItemPhoto.atlas = m_ItemAtlas4;
            }
            else if(Item.ItemData.pAtlas == "Data/icon1/icon1")
            {
                m_ItemPhoto.atlas = m_ItemAtlas1;
            }
            m_ItemPhoto.spriteName = Item.ItemData.pSprite;
            // MakePixelPerfect resizes the widget to the sprite's native size after each sprite
            // change.
            m_ItemPhoto.MakePixelPerfect();

            // Both frame layers are reset to the same fixed sprites on every call, whatever the
            // item.
            m_ItemFrame.atlas = m_ItemAtlas;
            m_ItemFrame.spriteName = "iconlv00";
            m_ItemFrame.MakePixelPerfect();

            m_ItemFrame1.atlas = m_ItemAtlas4;
            m_ItemFrame1.spriteName = "0285";
            m_ItemFrame1.MakePixelPerfect();
            // In gift mode only type 1 items are usable; in guild boss mode only type 22; other
            // items get the blocker and its reason text.
            if (m_NowMode == Mode.GIFT)
            {
                // These mode checks read the type from the table row looked up by ItemID, and in
                // these modes m_ItemBlocker and m_BlockerLabel must be assigned.
                _ITEMDATA_ I = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemData.ItemID);
                if (I.cType == (byte)_ITEMDATA_.ITEMTYPE.GIFT)
                {
                    m_ItemBlocker.SetActive(false);
                    m_BlockerLabel.text = string.Empty;
                }
                else
                {
                    m_ItemBlocker.SetActive(true);
                    m_BlockerLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2506).pString;
                }
            }
            else if (m_NowMode == Mode.GUILD_BOSS)
            {
                _ITEMDATA_ I = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemData.ItemID);
                if (I.cType == (byte)_ITEMDATA_.ITEMTYPE.GUILD_BOSS)
                {
                    m_ItemBlocker.SetActive(false);
                    m_BlockerLabel.text = string.Empty;
                }
                else
                {
                    m_ItemBlocker.SetActive(true);
                    m_BlockerLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(2506).pString;
                }
            }
            // Non-fragment items also hide the blocker photo and fragment mark, which reused slots
            // may still show.
            if (m_ItemData.ItemData.cType == 24 || m_ItemData.ItemData.cType == 23)
            {
                // Types 23 and 24 get the fragment mark from the icon4 atlas, and
                // m_ItemBlockerPhoto is left as it is.
                if (m_ItemFragment != null)
                {
                    m_ItemFragment.atlas = m_ItemAtlas4;
                    m_ItemFragment.spriteName = "fragment";
                    m_ItemFragment.MakePixelPerfect();
                    m_ItemFragment.gameObject.SetActive(true);
                }
            }
            else
            {
                if (m_ItemBlockerPhoto != null)
                {
                    m_ItemBlockerPhoto.gameObject.SetActive(false);
                }
                if (m_ItemFragment != null)
                {
                    m_ItemFragment.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Replaces the item without redrawing the slot; null items or items without table data are
        /// ignored.
        /// </summary>
        public void SetItemData(DB_ITEM_DATA Item)
        {
            if (Item != null && Item.ItemData != null)
            {
                m_ItemData = Item;
            }
        }

        private void OnDrag( Vector2 Delta )
        {
            // Drag is forwarded even while the blocker is shown or the component is disabled.
            if( m_DragFunc != null )
            {
                m_DragFunc(Delta);
            }
        }
        private void OnClick()
        {
            //如果是被block的狀態的話除了OnPress無法做到其他操作
            if (m_ItemBlocker != null && m_ItemBlocker.activeInHierarchy)
            {
                return;
            }
            // The enabled check keeps a disabled clone on the same GameObject from firing the
            // shared callback.
            if( m_ClickFunc != null && m_ItemData != null && enabled)
            {
                m_ClickFunc(m_ItemData, this);
                // Stops a pending long-press wait so a tap does not also open the detail.
                StopAllCoroutines();
            }
        }
        private void OnRelease()
        {
            // Skipped once the long-press detail has fired, so one press does not also send
            // release.
            if( m_ReleaseFunc != null && m_IsDetail == false )
            {
		        m_ReleaseFunc();
                StopAllCoroutines();
            }
            // This reset runs even when there is no release callback, so every new press starts
            // with the flag clear.
            m_IsDetail = false;
        }

        /// <summary>
        /// Long press: after m_PressWaitTime seconds of real time the press callback fires and
        /// m_IsDetail is set.
        /// </summary>
        private IEnumerator OnPress( bool IsPress )
        {
            // On release, any running wait is stopped and this call ends without firing.
            if( !IsPress )
            {
                StopAllCoroutines();
            }
            // Without a press callback or while disabled, no wait starts at all.
            if( m_PressFunc != null && IsPress && enabled )
            {
                // Real time is used, so a paused timeScale does not stop the wait.
                float StartTime = Time.realtimeSinceStartup;
                // With the default 3.0 s, a press released after 2 s is stopped before it fires. A
                // press held past 3 s fires m_PressFunc while the finger is still down.
                while( ( Time.realtimeSinceStartup - StartTime ) < m_PressWaitTime )
                {
                    yield return null;
                }
		        m_IsDetail = true;
            		
                m_PressFunc( m_ItemData, this );
            }
            yield break;
        }

    }
