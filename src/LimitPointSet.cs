/*
 * Fills one stage entry of a list from point table data: boss portrait, name, AP cost, battle
 * count, and, for points whose group is in 7000–7999, a clear mark and a row of record sprites.
 * SetData reads m_NowType to pick which variant of the boss, AP and round lists to show, so the
 * caller must set m_NowType first. The point id it stores is what both click handlers pass to the
 * caller-assigned delegates. The icon atlas is loaded once and shared by every instance through a
 * static field.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class LimitPointSet : MonoBehaviour
{
    public UISprite m_BossIcon;
    public UISprite m_BossBG;
    public UILabel m_PointName;
    public UILabel m_AP;
    public UILabel m_Stage;
    public UISprite m_Clear;
    /// <summary>
    /// Record marks, one per slot; null entries are skipped by SetData.
    /// </summary>
    public List<UISprite> m_RecordSprite = new List<UISprite>();

    public delegate void Click(uint PointID);
    public Click m_ClickFunc;

    //---- 點左右icon----
    public delegate void IconClick(uint PointID);
    public IconClick m_IconClickFunc;
    //--------------------

    [HideInInspector]
	public _POINTDATA_.Type m_NowType;

    private uint m_PointID;
    [HideInInspector]
    public bool m_ClearShow = true;

    //--------------------
    [HideInInspector]
    static UIAtlas m_HeadPhoto = null;
    //--------------------
    public void SetData(uint PointID, DB_POINT_RECORD PointRecord, DB_ACTIVITY_DATA Activity)
    {
        // Stored before the lookup, so the click handlers still report the id even when the point
        // is not found and the rest of the display is left unset.
        m_PointID = PointID;
        _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(PointID);
        if (point == null)
        {
            return;
        }

        _MONSTERDATA_ Boss = null;
		// Only the first boss in the list for the current type is shown.
		if(point.uBoss(m_NowType).Length > 0){
			uint[] Boss_ID = point.uBoss(m_NowType);
			Boss = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(Boss_ID[0]);
		}
        
        // Loaded on the first SetData of any instance and kept for all later ones.
        if (m_HeadPhoto == null)
        {
            m_HeadPhoto = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
        }

        if (Boss != null)
        {
            m_BossIcon.atlas = m_HeadPhoto;
            m_BossIcon.spriteName = Boss.pSprite;
            m_BossIcon.MakePixelPerfect();
        }
        else
        {
            m_BossIcon.gameObject.SetActive(false);
        }

        m_PointName.text = point.pName;
		int AP = point.nAp(m_NowType);
        // VestigesDecAP is a percentage: AP 15 with VestigesDecAP 50 gives 7.5, which the int cast
        // truncates to 7.
        if (Activity != null)
            AP = (int)(AP * ((float)Activity.VestigesDecAP / 100.0f));
		m_AP.text = "AP:" + AP.ToString();
        // Shows how many rounds the point has, not a round number.
        m_Stage.text = "BATTLE:" + point.nRound(m_NowType).Length.ToString();

        if (m_BossBG != null && m_HeadPhoto != null)
        {
            m_BossBG.atlas = m_HeadPhoto;
            m_BossBG.spriteName = "iconlv06";
        }

        // 蹤跡本
        if (m_ClearShow && point.uGroup >= 7000 && point.uGroup <= 7999)
        {
            if (PointRecord == null)
            {
                m_Clear.spriteName = "0143";
                m_Clear.MakePixelPerfect();
                m_Clear.gameObject.SetActive(true);
                // Without a record, every mark gets "0117", or is hidden when uOpen is 0.
                for (int i = 0; i < m_RecordSprite.Count; i++)
                {
                    if (m_RecordSprite[i] == null)
                    {
                        continue;
                    }
                    if (point.uOpen > 0)
                    {
                        m_RecordSprite[i].spriteName = "0117";
                        m_RecordSprite[i].transform.localScale = new Vector3(50.0f, 50.0f, 1.0f);
                    }
                    else
                    {
                        m_RecordSprite[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                m_Clear.spriteName = "0144";
                m_Clear.MakePixelPerfect();
                m_Clear.gameObject.SetActive((PointRecord.count > 0));
                for (int i = 0; i < m_RecordSprite.Count; i++)
                {
                    if (m_RecordSprite[i] == null)
                    {
                        continue;
                    }

                    if (point.uOpen > 0)
                    {
                        // Marks fill from the left. With count 2 and three sprites, indices 0 and
                        // 1 get "0315" and index 2 gets "0117".
                        if (PointRecord.count >= (i + 1))
                        {
                            m_RecordSprite[i].spriteName = "0315";
                        }
                        else
                        {
                            m_RecordSprite[i].spriteName = "0117";
                        }
                        m_RecordSprite[i].transform.localScale = new Vector3(50.0f, 50.0f, 1.0f);
                    }
                    else
                    {
                        m_RecordSprite[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sent by NGUI when the entry's collider is clicked; does nothing until m_ClickFunc is
    /// assigned.
    /// </summary>
    private void OnClick()
    {
        if (m_ClickFunc != null)
        {
            m_ClickFunc(m_PointID);
        }
    }

    /// <summary>
    /// Forwards the same stored point id to m_IconClickFunc, if one is assigned.
    /// </summary>
    private void PointIconClick()
    {
        if (m_IconClickFunc != null)
        {
            m_IconClickFunc(m_PointID);
        }
    }
}
