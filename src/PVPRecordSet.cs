/*
 * Fills one PVP history row from a DB_PVP_RECORD: rival leader icon, name, level, result label and
 * the time elapsed since the record's UpdataTime against GData.ServerTime. Clicks are forwarded to
 * m_ClickFunc only after a record has been set.
 */
using System;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PVPRecordSet : MonoBehaviour
{
    public HeroSet m_RivalLeader;
    public UILabel m_RivalName;
    public UILabel m_RivalLevel;
    public UILabel m_UpdataTime;
    public UILabel m_Win;

    DB_PVP_RECORD m_PVPRecord;

    [HideInInspector]
    public Click m_ClickFunc;
    public delegate void Click(PVPRecordSet NowPVPRecord);

    public void SetData(DB_PVP_RECORD PVPRecord)
    {
        if (PVPRecord == null)
        {
            return;
        }

        m_PVPRecord = PVPRecord;

        if (PVPRecord.Rival.Leader != null)
        {
            m_RivalLeader.SetData(PVPRecord.Rival.Leader);
        }

        m_RivalName.text = PVPRecord.Rival.Name;
        m_RivalLevel.text = "LV." + PVPRecord.Rival.Level.ToString();
        // The label reads WIN when the record's IsAtkFail flag is true and LOSE otherwise.
        m_Win.text = PVPRecord.IsAtkFail ? "WIN" : "LOSE";
        // A zero tick count is treated as having no timestamp and is shown as the zero-second
        // text.
        if (PVPRecord.UpdataTime.Ticks != 0)
        {
            TimeSpan t = GData.ServerTime - PVPRecord.UpdataTime;
            m_UpdataTime.text = TimeCal(t.TotalSeconds);
        }
        else
        {
            m_UpdataTime.text = TimeCal(0);
        }

    }

    /// <summary>
    /// Uses the largest unit whose threshold is strictly exceeded and truncates the count. For
    /// example, 7200 s is not over 86400 but is over 3600, so string entry 4 is formatted with "2".
    /// Exactly 3600 s falls to the minute branch and gives "60".
    /// </summary>
    string TimeCal(double time)
    {
        if (time > 3600 * 24)
        {
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(5).pString, ((int)(time / (3600 * 24))).ToString());
        }
        else if (time > 3600)
        {
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(4).pString, ((int)(time / 3600)).ToString());
        }
        else if (time > 60)
        {
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3).pString, ((int)(time / 60)).ToString());
        }
        else
        {
            return string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(2).pString, ((int)time).ToString());
        }
    }

    void OnClick()
    {
        // Clicks are ignored until SetData has accepted a non-null record.
        if (m_ClickFunc != null && m_PVPRecord != null)
            m_ClickFunc(this);
    }
}
