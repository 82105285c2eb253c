/*
 * Fills one map entry of a map list from a _VESTIGESDATA_ record, or, through SetAwardData, turns
 * the same entry into an award-category row with a pending count. SetData picks the boss icon by
 * map id or group. Two fixed ids get a fixed sprite, and one of them also counts pending daily
 * activity items into m_ActivityText. Id 4000 shows the world-boss activity's remaining time and
 * boss, and other maps use the boss of their last point. That point then decides whether the clear
 * mark and new mark show. Clicks report the map id and/or the award type through m_ClickFunc.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;

public class MapSet : MonoBehaviour
{
    public UISprite m_BossIcon;
    public UISprite m_BossBG;
    public UILabel m_MapName;
    public GameObject m_Clear;
    public GameObject m_New;
	public UILabel m_ActivityText;
    public UILabel m_AwardCount;
    public BoxCollider m_Collider;

    //---點地圖做事情----
    public delegate void Click(uint MapID);
    public Click m_ClickFunc;
    //-----------------

    public _VESTIGESDATA_ m_VesData;
    /// <summary>
    /// Zero unless SetAwardData was called; OnClick compares it with FinishType.NONE.
    /// </summary>
    public byte m_AwardType;
	[HideInInspector]
	public bool m_ClearShow = true;

	//--------------------
	static UIAtlas m_HeadPhoto = null;
	//--------------------
    public void SetData(_VESTIGESDATA_ Vestiges)
    {  
        m_VesData = Vestiges;
        // Stored before the validity check, so an invalid map still reports its id when clicked
        // while nothing else is updated.
        if (Vestiges == null || !Vestiges.Valid)
        {
            return;
        }

        // Stays null for ids 5000 and 5001, and for 4000 unless the activity target is found; a
        // null point makes the clear section below hide m_Clear.
        _POINTDATA_ point = null;

		if (m_HeadPhoto == null) {
			m_HeadPhoto = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
		}

        //---王城----
        if (Vestiges.id == 5000)
        {
            m_BossIcon.atlas = m_HeadPhoto;
            m_BossIcon.spriteName = "2030";
            m_BossIcon.MakePixelPerfect();
        }
        else if (Vestiges.id == 5001) // 晶石圖標
        {
            m_BossIcon.atlas = m_HeadPhoto;
            m_BossIcon.spriteName = "2030";
            m_BossIcon.MakePixelPerfect();

            // num counts pending items; index sums the Val1 of entry 101 and of each completed
            // entry from 102 to 110.
            int num = 0;
            int index = 0;

            index += _GAMEDATA_<uint, _GAMEVAR_>.GetData(101).Val1; //gacha
            for (int i = 2; i <= 10; ++i)
            {
                // Entry 100+i counts as complete when m_DailyActivity[i] reaches its Val2.
                // Incomplete entries add to num, and completed ones add their Val1 to index.
                if (GData.PlayerParams.m_DailyActivity[i] < _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(100 + i)).Val2)
                {
                    ++num;
                }
				else{
					index += _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(100 + i)).Val1;
				}
            }

            // Entries 111–114 are thresholds on index, and bit i of m_DailyActivity[0] being set
            // keeps entry 111+i from counting. For example, with index 25, Val1 20 and bit 0
            // clear, entry 111 adds one to num.
            for (int i = 0; i < 4; i++)
            {
                _GAMEVAR_ daily_data = _GAMEDATA_<uint, _GAMEVAR_>.GetData((uint)(111 + i));
                if (daily_data == null) continue;
                bool bget = false;
                if (i == 0)
                    bget = !((GData.PlayerParams.m_DailyActivity[0] & 0x0001) == 0);
                else if (i == 1)
                    bget = !((GData.PlayerParams.m_DailyActivity[0] & 0x0002) == 0);
                else if (i == 2)
                    bget = !((GData.PlayerParams.m_DailyActivity[0] & 0x0004) == 0);
                else if (i == 3)
                    bget = !((GData.PlayerParams.m_DailyActivity[0] & 0x0008) == 0);

                if (index >= daily_data.Val1 && !bget)
                    ++num;
            }

            // An empty label when nothing is pending, so no zero is shown.
            if (num > 0)
            {
                m_ActivityText.text = num.ToString();
            }
            else
            {
                m_ActivityText.text = string.Empty;
            }
        }
        // 蹤跡本秘寶層數設定
        else if (Vestiges.uGroup == 7000)
        {
            // The boss comes from the last point returned for this map. An empty list returns
            // before the background and map name are set.
            List<_POINTDATA_> Points = _POINTDATA_.GetMapData(m_VesData.id);
            if (Points.Count <= 0)
            {
                return;
            }
            point = Points[Points.Count - 1];

            _MONSTERDATA_ Boss = null;
			if(point.uBoss(_POINTDATA_.Type.NORMAL).Length > 0 && point.Valid){
				uint[] Boss_ID = point.uBoss(_POINTDATA_.Type.NORMAL);
				Boss = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(Boss_ID[0]);
			}

            //--------------------
            if (Boss != null && Boss.Valid)
            {
                m_BossIcon.atlas = m_HeadPhoto;
                m_BossIcon.spriteName = Boss.pSprite;
                m_BossIcon.MakePixelPerfect();
            }
            else
            {
                m_BossIcon.gameObject.SetActive(false);
            }
        }
        // 競技場
        else if (Vestiges.id == 4000)
        {
            // The remaining-time text is written before the boss lookup, so it shows even when the
            // target point or its boss is missing.
            DB_ACTIVITY_DATA Arena = GData.PlayerParams.GetWorldBoss();
            if (Arena != null)
            {
                SetActivityEx(Arena);

                // The activity's target field is used as a point id.
                point = _GAMEDATA_<uint, _POINTDATA_>.GetData(Arena.target);
                if (point != null && point.Valid)
                {
                    _MONSTERDATA_ Boss = null;
                    if (point.uBoss(_POINTDATA_.Type.NORMAL).Length > 0)
                    {
                        uint[] Boss_ID = point.uBoss(_POINTDATA_.Type.NORMAL);
                        Boss = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(Boss_ID[0]);
                    }
                    if (Boss != null && Boss.Valid)
                    {
                        m_BossIcon.atlas = m_HeadPhoto;
                        m_BossIcon.spriteName = Boss.pSprite;
                        m_BossIcon.MakePixelPerfect();
                    }
                    else
                    {
                        m_BossIcon.gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_BossIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                m_BossIcon.gameObject.SetActive(false);
            }

            
        }
        else
        {
            // Same last-point boss lookup as the group 7000 branch. The icon shows only for a
            // valid point with a non-empty NORMAL boss list and a valid monster.
            List<_POINTDATA_> Points = _POINTDATA_.GetMapData(m_VesData.id);
            if (Points.Count <= 0)
            {
                return;
            }
            point = Points[Points.Count - 1];

            _MONSTERDATA_ Boss = null;
			if(point.uBoss(_POINTDATA_.Type.NORMAL).Length > 0 && point.Valid){
				uint[] Boss_ID = point.uBoss(_POINTDATA_.Type.NORMAL);
				Boss = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(Boss_ID[0]);
			}

            //--------------------
            if (Boss != null && Boss.Valid)
            {
                m_BossIcon.atlas = m_HeadPhoto;
                m_BossIcon.spriteName = Boss.pSprite;
                m_BossIcon.MakePixelPerfect();
            }
            else
            {
                m_BossIcon.gameObject.SetActive(false);
            }
        } 

		if (m_BossBG != null && m_HeadPhoto != null) {
			m_BossBG.atlas = m_HeadPhoto;
			m_BossBG.spriteName = "iconlv06";
		}
        //--------------------
        m_MapName.text = Vestiges.pBookName;

		// m_Clear is hidden outright only for id 4000 with m_ClearShow off; every other case goes
		// through the checks below.
		if (m_ClearShow || Vestiges.id != 4000) {
			if (point != null) {
				// 循環活動地圖
				if (Vestiges.uGroup >= 10001) {
					if(GData.PlayerParams.m_Map.ContainsKey(m_VesData.id)){
						// Cleared when the point id stored in m_Map for this map equals the map's
						// last point id.
						m_Clear.SetActive(GData.PlayerParams.m_Map[m_VesData.id] == point.id);
					} else {
						m_Clear.SetActive(false);
					}
				} 
				// 探索地圖
				else if (Vestiges.uGroup >= 1001) {
					m_Clear.SetActive(false);
				} 
				// 蹤跡本
				else if (GData.PlayerParams.m_Map.ContainsKey(101)) {
					_POINTDATA_ bpoint = _GAMEDATA_<uint, _POINTDATA_>.GetData
                        (GData.PlayerParams.m_Map[101]);
					// Ids are compared directly, so the map counts as cleared once the stored
					// point id is at least its last point's id.
					m_Clear.SetActive (bpoint.id >= point.id);

					// Only when not cleared; in the cleared case m_New is left as it was.
					if(bpoint.id < point.id) {
						_POINTDATA_ cpoint = _GAMEDATA_<uint, _POINTDATA_>.GetData
							(GData.PlayerParams.m_Map[101]);
						List<_POINTDATA_> ps = _POINTDATA_.GetMapData(m_VesData.id);

						bool bshow = false;
						// Looks for the point of this map whose id equals the stored point's
						// uOpen. m_New shows when that point has no entry in m_PointRecords, and
						// if none matches, bshow stays false.
						foreach(_POINTDATA_ p in ps) {
							if(p.id != cpoint.uOpen) continue;

							if(GData.PlayerParams.m_PointRecords.ContainsKey(p.id)) {
								bshow = false;
							} else {
								bshow = true;
							}
						}

						m_New.SetActive(bshow);
					}	
				} else {
					m_Clear.SetActive(false);
				}
			} else {
				m_Clear.SetActive(false);
			}
		}else {
			m_Clear.SetActive(false);
		}
    }

	/// <summary>
	/// Returns false and clears the text when there is no activity or it is not active at server
	/// time. Each rate is a percentage where 100 means no change. The branches pick the string for
	/// whichever of drop, exp and money exceed 100, checking combinations first: drop 150 and money
	/// 200 with exp 100 picks string 185.
	/// </summary>
	public bool SetActivity(DB_ACTIVITY_DATA activitydata){
		if(activitydata == null || !activitydata.IsActive(GData.ServerTime)){
			m_ActivityText.text = string.Empty;
			return false;
		}
		_STRINGDATA_ _STR;
		if (activitydata.VestigesDrop > 100 && activitydata.VestigesExp > 100 && activitydata.VestigesMoney > 100)
		{
			_STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(183);
		}
		else if (activitydata.VestigesDrop > 100 && activitydata.VestigesExp > 100)
		{
			_STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(184);
		}else if (activitydata.VestigesDrop > 100 && activitydata.VestigesMoney > 100)
		{
			_STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(185);
		}else if (activitydata.VestigesExp > 100 && activitydata.VestigesMoney > 100)
		{
			_STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(186);
		}else if (activitydata.VestigesDrop > 100)
		{
			_STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(187);
		}else if (activitydata.VestigesExp > 100)
		{
			_STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(188);
		}else if (activitydata.VestigesMoney > 100)
		{
			_STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(189);
		}
		else{
            _STR = null;
		}

        if (_STR == null)
        {
            m_ActivityText.text = string.Empty;
        }
        else
        {
            // All three rates are passed as multipliers, 150 becoming 1.5; the chosen format
            // string decides which it shows.
            m_ActivityText.text = string.Format(_STR.pString, activitydata.VestigesDrop / 100.0f, activitydata.VestigesExp / 100.0f, activitydata.VestigesMoney / 100.0f);
        }

        // An AP rate below 100 appends one more string after the bonus text.
        if (activitydata.VestigesDecAP < 100)
        {
            _STR = _GAMEDATA_<uint, _STRINGDATA_>.GetData(258);
            if (_STR != null)
                m_ActivityText.text += _STR.pString;
        }
        // The result reflects the last string lookup: string 258 when the AP rate is below 100,
        // otherwise the bonus string chosen above.
        return _STR != null;
	}

	public void SetActivityEx(DB_ACTIVITY_DATA activitydata){
		// Picks the coarsest unit. 1 day 3 hours shows 1 via string 272, 2 hours 15 minutes shows
		// 2 and 15 via string 205, and under an hour shows only minutes via string 206.
		System.TimeSpan span = activitydata.Remains(GData.ServerTime);
		if(span.Days >= 1){
			m_ActivityText.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(272).pString, span.Days);
        }
        else if(span.Hours>=1){
            m_ActivityText.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(205).pString, span.Hours, span.Minutes);
        }else{
            m_ActivityText.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(206).pString, span.Minutes);
        }
	}

    /// <summary>
    /// Turns the entry into an award row. The name comes from string 1501 + AwardType, so type 3
    /// reads 1504, except type 18, which reads 1501 itself. The boss icon's parent, clear mark and
    /// activity text are hidden, and the name is moved to x = 0.
    /// </summary>
    public void SetAwardData(byte AwardType)
    {
        m_AwardType = AwardType;

        if (AwardType == 18)
        {
            m_MapName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1501).pString;
        }
        else
        {
            m_MapName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1501u + AwardType).pString;

        }


        // Reads m_AwardType, so it must come after the field is set.
        UpdateAwardCount();
        m_MapName.gameObject.transform.localPosition = new Vector3(0, m_MapName.gameObject.transform.localPosition.y, m_MapName.gameObject.transform.localPosition.z);
        m_BossIcon.gameObject.transform.parent.gameObject.SetActive(false);
        m_Clear.SetActive(false);
        m_ActivityText.gameObject.SetActive(false);

    }

    /// <summary>
    /// Can be called on its own to refresh the count. The count and m_New show only when it is
    /// above zero, and m_New is then placed at local (-280, 5).
    /// </summary>
    public void UpdateAwardCount()
    {
        int AwardCount = GData.PlayerParams.GetAwardCountByFinType(m_AwardType);
        m_AwardCount.text = AwardCount.ToString();
        m_AwardCount.transform.parent.gameObject.SetActive(AwardCount > 0);
        m_New.SetActive(AwardCount > 0);
        if (m_New.activeSelf)
        {
            m_New.transform.localPosition = new Vector3(-280, 5, m_New.transform.localPosition.z);
        }
    }

    /// <summary>
    /// The two checks are independent, so an entry with map data and a non-NONE award type calls
    /// m_ClickFunc twice: first with the map id, then with the award type.
    /// </summary>
    private void OnClick()
    {
        if (m_ClickFunc != null && m_VesData != null)
        {
            m_ClickFunc(m_VesData.id);
        }

        if (m_ClickFunc != null && m_AwardType != (byte)TELRELIN.Network.Protocols.GameClient.GameServer.FinishType.NONE)
        {
            m_ClickFunc(m_AwardType);
        }
    }
}
