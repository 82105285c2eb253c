/*
 * Shows one PVP rival row with leader icon, score, name and level. When Select runs, the stored
 * DB_PVP_DATA is passed to m_ClickFunc.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PVPRivalSet : MonoBehaviour
{
    public HeroSet m_PVPLeader;
    public UILabel m_PVPScore;
    public UILabel m_PVPName;
    public UILabel m_PVPLevel;

    DB_PVP_DATA m_PVP;

    public Click m_ClickFunc;
    public delegate void Click(DB_PVP_DATA PVP);

    public void SetData(DB_PVP_DATA Data)
    {
        if (Data == null)
        {
            return;
        }

        m_PVP = Data;
        // The leader icon shows only when the first defence team slot exists, is non-null and has
        // a nonzero uniqID; in every other case it is hidden.
        if (Data.DefTeams.Length > 0)
        {
            if (Data.DefTeams[0] != null && Data.DefTeams[0].uniqID != 0)
            {
                m_PVPLeader.gameObject.SetActive(true);
                m_PVPLeader.SetData(Data.DefTeams[0]);
            }
            else
            {
                m_PVPLeader.gameObject.SetActive(false);
            }
        }
        else
        {
            m_PVPLeader.gameObject.SetActive(false);
        }

        // The score label is string entry 1707 followed by the rival's score.
        m_PVPScore.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1707).pString + Data.Score.ToString();
        m_PVPName.text = Data.Name;
        m_PVPLevel.text = "LV." + Data.Level.ToString();
    }

    void Select()
    {
        // Does nothing until SetData has stored a rival and a handler is assigned.
        if (m_ClickFunc != null && m_PVP != null)
            m_ClickFunc(m_PVP);
    }
}
