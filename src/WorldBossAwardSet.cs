/*
 * Fills one world-boss reward row from its award record: a label for the rank or percentage
 * bracket and up to two item slots. The record is looked up by AwardID, and if none exists nothing
 * on the row changes.
 */
using UnityEngine;

using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameData = TELRELIN.GameData;

public class WorldBossAwardSet : MonoBehaviour {
	public const int	AWARD_COUNT = 2;
	public UILabel	    m_AwardName;
	public	CommonSet	m_GetCommon1;
	public	CommonSet	m_GetCommon2;
	public void SetData(uint AwardID)
	{
		GameData._WORLDBOSSDATA_ Data = GameData._GAMEDATA_<uint, GameData._WORLDBOSSDATA_>.GetData(AwardID);
		if(Data == null)
			return;
		// An exact rank uses string 379 with one value, and a rank range uses 380 with both
		// bounds. Without valid ranks, a percent bracket uses 381, and anything else falls back to
		// 1519.
		if(Data.RankUp != 0 &&
			Data.RankDown != 0 &&
			Data.RankUp == Data.RankDown)
		{
			m_AwardName.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(379).pString, (Data.RankUp));
		}
		
		else if(Data.RankUp != 0 &&
			Data.RankDown != 0 &&
			Data.RankUp < Data.RankDown)
		{
			m_AwardName.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(380).pString, (Data.RankUp),(Data.RankDown));
		}
		else if(Data.PercentUP >= 0 &&
			Data.PercentDown > 0)
		{
			// Both percent bounds are divided by 1000 before formatting, so a PercentDown of 50000
			// is shown as 50.
			m_AwardName.text = string.Format(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(381).pString, Data.PercentUP/1000,Data.PercentDown/1000);
		}
		else
		{
            m_AwardName.text = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1519).pString;
		}

        // If an item cannot be created the method returns at once, so a second slot is left
        // untouched.
        if (Data.Item.Length > 0)
        {
            DB_ITEM_DATA item = DB_ITEM_DATA.CreateItem(Data.Item[0], 1, 0);
            if (item == null)
                return;
            m_GetCommon1.SetData(item, false);
            m_GetCommon1.m_ClickFunc = m_GetCommon1.ItemDetailOpen;
            m_GetCommon1.gameObject.SetActive(true);
        }

        if (Data.Item.Length>1)
        {
            DB_ITEM_DATA item = DB_ITEM_DATA.CreateItem(Data.Item[1], 1, 0);
            if (item == null)
                return;
            m_GetCommon2.SetData(item, false);
            m_GetCommon2.gameObject.SetActive(true);
            m_GetCommon2.m_ClickFunc = m_GetCommon2.ItemDetailOpen;
            // With two items the first slot is moved to world x = -76, keeping its y and z.
            m_GetCommon1.gameObject.transform.position = new Vector3(-76, m_GetCommon1.gameObject.transform.position.y, m_GetCommon1.gameObject.transform.position.z);
        }

	}
}
