/*
 * Fills one news button from a server record: content text, a start and end month-day range, and a
 * picture from the government atlas, falling back to sprite "1". The "new" marker shows when the
 * record id exceeds the player's stored value. ShowMessage passes the stored URL to NewsControl
 * only when both are present.
 */
using UnityEngine;
using TELRELIN.GameData;

public class NewsBtnSet : MonoBehaviour {
	public UISprite m_Picture;
	public UILabel m_Date;
	public UILabel m_Content;
	public GameObject m_NewIcon;
	private string m_Url =  string.Empty;
	public NewsControl m_NewsControl;
	
	public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_GOVERNMENT_DATA data)
	{
		m_Url = data.pUrl;
		m_Content.text = data.content;
		// The format gets four zero-padded values in this order: start month, start day, end
		// month, end day. March becomes "03".
		m_Date.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData((uint)StringData.Date).pString,
			data.lStartTime.Month.ToString("00"),data.lStartTime.Day.ToString("00"),
			data.lEndTime.Month.ToString("00"),data.lEndTime.Day.ToString("00"));
		m_Picture.atlas = GData.dataLoadManager.LoadObject("Data/government/government").GetComponent<UIAtlas>();
		if (m_Picture.atlas.GetSprite (data.uPic.ToString ()) != null) {
				m_Picture.spriteName=data.uPic.ToString ();
		} else {
				m_Picture.spriteName="1";
		}
		 
		if(data.id > GData.PlayerParams.m_lgovernment)
		{
			m_NewIcon.SetActive(true);
		}
		else
		{
			m_NewIcon.SetActive(false);
		}

	}
	private void ShowMessage()
	{
		if(m_NewsControl != null && m_Url != string.Empty)
		m_NewsControl.NewsTouch(m_Url);
	}
}
