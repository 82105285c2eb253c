/*
 * When this server entry is picked, copies its name into the title screen label. It also puts its
 * connection data into the title screen's static field, then opens the server menu; it does
 * nothing if no title screen is linked.
 */
using UnityEngine;
using TELRELIN.GameData;

public class ServerSet : MonoBehaviour {
	public UILabel			m_ServerName;
	public TitleControll	m_TitleControll;
	public _CONNECTION_		m_ConnectionData;

	#region 連接Server
	void ServerSelect() {
		if( m_TitleControll != null ) {
			m_TitleControll.m_ServerNow.text = m_ServerName.text;
			TitleControll.m_ConnectionData = m_ConnectionData;
			m_TitleControll.OpenServerMenu();
		}//if( m_TitleControll != null )
	}//void ServerSelect()
	#endregion
}
