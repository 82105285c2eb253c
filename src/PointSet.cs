/*
 * Fills one map-point entry from the static point table and the player's saved progress, then
 * greys the entry out once its daily clear allowance is used up. The owner sets m_NowType and the
 * click delegates before calling SetData. SetData reads _POINTDATA_ for that mode, picks a boss
 * portrait and fills the labels. It then picks the clear mark and raid button state from
 * GData.PlayerParams and works out how many clears remain today. Gray materials made there are
 * kept in m_Mats for OnDestroy to free, and OnClick and OnRaidClick pass the stored point ID to
 * the delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using assetCache;
using TELRELIN.GameData;
using System.Linq;
using System;

public class PointSet : MonoBehaviour
{
    /// <summary>
    /// Callback signature for both taps; it receives the point ID that was last given to SetData.
    /// </summary>
    public delegate void Click(uint PointID);
    public delegate void RaidClick(uint PointID);
    [HideInInspector]
    public Click m_ClickFunc;
    [HideInInspector]
    public Click m_RaidClickFunc;
    [HideInInspector]
    public _POINTDATA_.Type m_NowType;
    public UISprite m_BossIcon;
    public UISprite m_BossBG;
    public UILabel m_PointName;
    public UILabel m_AP;
    public UILabel m_Stage;
    public UISprite m_Clear;
    public UILabel m_Limit;
    public GameObject m_RaidsBtn;
    public UILabel m_RaidsLabel;
[HideInInspector]
    private static UIAtlas m_HeadPhoto = null;
    private uint m_PointID;
    /// <summary>
    /// Material copies made when the entry is greyed out; they are not shared assets, so OnDestroy
    /// must destroy them.
    /// </summary>
    private List<Material> m_Mats = new List<Material>();
    [HideInInspector]
    public bool m_ClearShow = true;

    public UIButtonOffset m_ButtonOffset;
    public UIButtonScale m_ButtonScale;
    public UIButtonSound m_ButtonSound;
    public UIButtonMessage m_ButtonMessage;
    
    /// <summary>
    /// Stores the ID first, so the click handlers report it even when the point has no table entry
    /// and SetData returns early with the widgets unchanged.
    /// </summary>
    public void SetData(uint PointID)
    {
        m_PointID = PointID;

        _POINTDATA_ Data = _POINTDATA_.GetData(PointID);

        if (Data == null)
        {
            return;
        }

        _MONSTERDATA_ BossData = null;

        // Only the first boss in the mode's list is shown; an empty list leaves BossData null, and
        // the portrait is then hidden.
        if( Data.uBoss( m_NowType ).Length > 0 )
        {
            uint[] BossList = Data.uBoss( m_NowType );
            BossData = _MONSTERDATA_.GetData( BossList[ 0 ] );            
        }

        if (m_HeadPhoto == null)
        {
            m_HeadPhoto = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
        }        

        if (BossData != null)
        {
            m_BossIcon.atlas = m_HeadPhoto;
            m_BossIcon.spriteName = BossData.pSprite;
            m_BossIcon.MakePixelPerfect();
        }
        else
        {
            // The portrait is only ever hidden here and never re-activated, so reusing this entry
            // for a point with a boss keeps the icon hidden.
            m_BossIcon.gameObject.SetActive(false);
        }
        m_PointName.text = Data.pName;
        m_AP.text = "AP:" + Data.nAp( m_NowType ).ToString();
        // Shows the number of entries in the mode's round list, not a round value; for example, a
        // list of three rounds shows "BATTLE:3".
        m_Stage.text = "BATTLE:" + Data.nRound( m_NowType ).Length.ToString();

        // 添加BOOS ICON框
        if (m_BossBG != null && m_HeadPhoto != null)
        {
            m_BossBG.atlas = m_HeadPhoto;
            m_BossBG.spriteName = "iconlv06";
        }

        if (m_ClearShow)
        {

            // Groups from 10001 up and groups from 1001 up go through the same steps. Both use
            // only the per-point record: a record marks the point with sprite 0144, which is
            // visible only if its count is above zero. No record shows sprite 0143.
            if (Data.uGroup >= 10001)
            {

                DB_POINT_RECORD pointRecord = new DB_POINT_RECORD();
                if (GData.PlayerParams.m_PointRecords.TryGetValue(Data.id, out pointRecord))
                {
                    m_Clear.spriteName = "0144";
                    m_Clear.MakePixelPerfect();
                    m_Clear.gameObject.SetActive(pointRecord.count > 0);
                    // Inside this branch the raid button follows only GData.g_bRaidBattle, even
                    // when the record's count is zero and the clear mark is hidden.
                    m_RaidsBtn.SetActive(GData.g_bRaidBattle);
                    // Copies all held items into a list and takes the first one with ItemID 11009.
                    // Its Num is appended to string 2509, and 0 is shown when the item isn't held.
                    DB_ITEM_DATA item = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11009);
                    if (m_RaidsBtn.gameObject.activeSelf && m_RaidsLabel != null)
                    {
                        m_RaidsLabel.text = _STRINGDATA_.GetData(2509).pString + (item != null ? item.Num.ToString() : "0");
                    }
                }
                else
                {
                    // In the no-record paths the raid button is not set, so it keeps whatever
                    // state it had before.
                    m_Clear.spriteName = "0143";
                    m_Clear.MakePixelPerfect();
                    m_Clear.gameObject.SetActive(true);
                }
            }
            else if (Data.uGroup >= 1001)
            {
                DB_POINT_RECORD pointRecord = new DB_POINT_RECORD();
                if (GData.PlayerParams.m_PointRecords.TryGetValue(Data.id, out pointRecord))
                {
                    m_Clear.spriteName = "0144";
                    m_Clear.MakePixelPerfect();
                    m_Clear.gameObject.SetActive(pointRecord.count > 0);
                    m_RaidsBtn.SetActive(GData.g_bRaidBattle);
                    DB_ITEM_DATA item = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11009);
                    if (m_RaidsBtn.gameObject.activeSelf && m_RaidsLabel != null)
                    {
                        m_RaidsLabel.text = _STRINGDATA_.GetData(2509).pString + (item != null ? item.Num.ToString() : "0");
                    }
                }
                else
                {
                    m_Clear.spriteName = "0143";
                    m_Clear.MakePixelPerfect();
                    m_Clear.gameObject.SetActive(true);
                }
            }
            else
            {
                // Groups below 1001 depend on the progress map entry under key 101. Without it,
                // every such point shows sprite 0143.
                if (GData.PlayerParams.m_Map.ContainsKey(101))
                {
                     
                    if (m_NowType == _POINTDATA_.Type.Normal)
                    {
                        if (GData.PlayerParams.m_MapN.ContainsKey(101))
                        {
                            // The stored value works as a high-water mark compared with point IDs.
                            // For example, with m_MapN[101] = 1005, point 1003 passes and gets
                            // sprite 0144 and the raid button. Point 1007 falls through to its own
                            // record's normal_count.
                            if (GData.PlayerParams.m_MapN[101] >= Data.id)
                            {
                                m_Clear.spriteName = "0144";
                                m_Clear.MakePixelPerfect();
                                m_Clear.gameObject.SetActive(true);
                                m_RaidsBtn.SetActive(m_Clear.gameObject.activeSelf&& GData.g_bRaidBattle);
                                DB_ITEM_DATA item = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11009);
                                if (m_RaidsBtn.gameObject.activeSelf && m_RaidsLabel != null)
                                {
                                    m_RaidsLabel.text = _STRINGDATA_.GetData(2509).pString + (item != null ? item.Num.ToString() : "0");
                                }
                            }
                            else
                            {
                                // TryGetValue overwrites this instance through the out parameter.
                                // A record with normal_count above zero counts as cleared even
                                // beyond the high-water mark.
                                DB_POINT_RECORD pointRecord = new DB_POINT_RECORD();

                                if (GData.PlayerParams.m_PointRecords.TryGetValue(Data.id, out pointRecord))
                                {
                                    if (pointRecord.normal_count > 0)
                                    {
                                        m_Clear.spriteName = "0144";
                                        m_Clear.MakePixelPerfect();
                                        m_Clear.gameObject.SetActive(true);
                                        m_RaidsBtn.SetActive(m_Clear.gameObject.activeSelf&& GData.g_bRaidBattle);
                                        DB_ITEM_DATA item = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11009);
                                        if (m_RaidsBtn.gameObject.activeSelf && m_RaidsLabel != null)
                                        {
                                            m_RaidsLabel.text = _STRINGDATA_.GetData(2509).pString + (item != null ? item.Num.ToString() : "0");
                                        }
                                    }
                                    else
                                    {
                                        m_Clear.spriteName = "0143";
                                        m_Clear.MakePixelPerfect();
                                        m_Clear.gameObject.SetActive(true);
                                    }
                                }
                                else
                                {
                                    m_Clear.spriteName = "0143";
                                    m_Clear.MakePixelPerfect();
                                    m_Clear.gameObject.SetActive(true);
                                }
                            }
                        }
                        else
                        {
                            m_Clear.spriteName = "0143";
                            m_Clear.MakePixelPerfect();
                            m_Clear.gameObject.SetActive(true);
                        }
                    }
                    else if (m_NowType == _POINTDATA_.Type.Hard)
                    {
                        // Same steps as the Normal mode, but using m_MapH and the record's
                        // hard_count.
                        if (GData.PlayerParams.m_MapH.ContainsKey(101))
                        {
                            if (GData.PlayerParams.m_MapH[101] >= Data.id)
                            {
                                m_Clear.spriteName = "0144";
                                m_Clear.MakePixelPerfect();
                                m_Clear.gameObject.SetActive(true);
                                m_RaidsBtn.SetActive(m_Clear.gameObject.activeSelf&& GData.g_bRaidBattle);
                                DB_ITEM_DATA item = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11009);
                                if (m_RaidsBtn.gameObject.activeSelf && m_RaidsLabel != null)
                                {
                                    m_RaidsLabel.text = _STRINGDATA_.GetData(2509).pString + (item != null ? item.Num.ToString() : "0");
                                }
                            }
                            else
                            {
                                DB_POINT_RECORD pointRecord = new DB_POINT_RECORD();

                                if (GData.PlayerParams.m_PointRecords.TryGetValue(Data.id, out pointRecord))
                                {
                                    if (pointRecord.hard_count > 0)
                                    {
                                        m_Clear.spriteName = "0144";
                                        m_Clear.MakePixelPerfect();
                                        m_Clear.gameObject.SetActive(true);
                                        m_RaidsBtn.SetActive(m_Clear.gameObject.activeSelf&& GData.g_bRaidBattle);
                                        DB_ITEM_DATA item = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11009);
                                        if (m_RaidsBtn.gameObject.activeSelf && m_RaidsLabel != null)
                                        {
                                            m_RaidsLabel.text = _STRINGDATA_.GetData(2509).pString + (item != null ? item.Num.ToString() : "0");
                                        }
                                    }
                                    else
                                    {
                                        m_Clear.spriteName = "0143";
                                        m_Clear.MakePixelPerfect();
                                        m_Clear.gameObject.SetActive(true);
                                    }
                                }
                                else
                                {
                                    m_Clear.spriteName = "0143";
                                    m_Clear.MakePixelPerfect();
                                    m_Clear.gameObject.SetActive(true);
                                }
                            }
                        }
                        else
                        {
                            m_Clear.spriteName = "0143";
                            m_Clear.MakePixelPerfect();
                            m_Clear.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // Any other mode reads m_Map[101] directly. The key is known to exist here
                        // because the enclosing ContainsKey check passed.
                        if (GData.PlayerParams.m_Map[101] >= Data.id)
                        {
                            m_Clear.spriteName = "0144";
                            m_Clear.MakePixelPerfect();
                            m_Clear.gameObject.SetActive(true);
                            m_RaidsBtn.SetActive(m_Clear.gameObject.activeSelf&& GData.g_bRaidBattle);
                            DB_ITEM_DATA item = GData.PlayerParams.m_Items.Values.ToList().Find(x => x.ItemID == 11009);
                            if (m_RaidsBtn.gameObject.activeSelf && m_RaidsLabel != null)
                            {
                                m_RaidsLabel.text = _STRINGDATA_.GetData(2509).pString + (item != null ? item.Num.ToString() : "0");
                            }
                        }
                        else
                        {
                            // Below the high-water mark, a point that already has a record hides
                            // the clear mark entirely instead of showing 0143.
                            if (GData.PlayerParams.m_PointRecords.ContainsKey(Data.id))
                            {
                                m_Clear.gameObject.SetActive(false);
                            }
                            else
                            {
                                m_Clear.spriteName = "0143";
                                m_Clear.MakePixelPerfect();
                                m_Clear.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    m_Clear.spriteName = "0143";
                    m_Clear.MakePixelPerfect();
                    m_Clear.gameObject.SetActive(true);
                }
            }
        }else
        {
            m_Clear.gameObject.SetActive(false);
        }
        
		// The limit label shows only for points with a positive daily cap. A cap of zero or less
		// sets the remaining count to int.MaxValue, so the entry is never greyed.
		m_Limit.gameObject.SetActive(Data.nDayClear > 0);
        int nDayClear = 0;
        if (Data.nDayClear <= 0)
            nDayClear = int.MaxValue;
        else
        {
            DB_POINT_RECORD pointRecord = new DB_POINT_RECORD();
            // Remaining clears today: the full cap if there is no record or if the record's
            // update_time (read as DateTime ticks) falls on another date than GData.ServerTime.
            // Otherwise it is cap minus count. For example, cap 3 with count 3 today gives 0. The
            // label clamps to 0, but nDayClear keeps the raw, possibly negative, difference.
            if (!GData.PlayerParams.m_PointRecords.TryGetValue(Data.id, out pointRecord))
                m_Limit.text = String.Format(_STRINGDATA_.GetData(190).pString, nDayClear=Data.nDayClear);
            else if (new DateTime(pointRecord.update_time).Date != GData.ServerTime.Date)
                m_Limit.text = String.Format(_STRINGDATA_.GetData(190).pString, nDayClear = Data.nDayClear);
            else
                m_Limit.text = String.Format(_STRINGDATA_.GetData(190).pString, Mathf.Max(0, nDayClear = Data.nDayClear - pointRecord.count));
        }
        // Spent allowance: the button components are disabled so taps no longer offset, scale,
        // play sound or send messages, and every child sprite is drawn with the gray shader.
        if (nDayClear <= 0)
        {
            m_ButtonOffset.enabled = false;
            m_ButtonScale.enabled = false;
            m_ButtonSound.enabled = false;
            m_ButtonMessage.enabled = false;

            UISprite[] sprites = GetComponentsInChildren<UISprite>();

            foreach (UISprite sprite in sprites)
            {
                // The material is copied before its shader is swapped. Changing the shared atlas
                // material would grey out every other widget that uses it.
                sprite.material = new Material( sprite.material );
                sprite.material.shader = Shader.Find("TELRELIN/GuiGray");
                m_Mats.Add(sprite.material);
            }
        }
    }

    /// <summary>
    /// Frees the gray material copies. SetData only adds to m_Mats, so each greyed SetData call
    /// adds more copies, and they live until the entry is destroyed.
    /// </summary>
    void OnDestroy()
    {
        foreach (Material material in m_Mats)
        {
            Destroy(material);
        }
    }

    /// <summary>
    /// Does nothing when no handler is set. If SetData never ran, the handler receives the default
    /// ID 0.
    /// </summary>
    private void OnClick()
    {
        if (m_ClickFunc != null)
        {
            m_ClickFunc(m_PointID);
        }
    }

    /// <summary>
    /// Same forwarding as OnClick, but through m_RaidClickFunc.
    /// </summary>
    private void OnRaidClick()
    {
        if (m_RaidClickFunc != null)
        {
            m_RaidClickFunc(m_PointID);
        }
    }

}
