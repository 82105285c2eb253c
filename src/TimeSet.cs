/*
 * Shows an explore duration taken from price data and reports its ID to m_ClickFunc when clicked.
 */
using UnityEngine;

public class TimeSet : MonoBehaviour {

	public UILabel m_Time;
	
	private uint m_ExploreTimeID;
	
	public delegate void ClickFunc(uint ExploreTimeID);
	
	public ClickFunc m_ClickFunc;
	
	public void SetData(uint ExploreTimeID)
	{
		TELRELIN.GameData._PRICEDATA_ NowPriceData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._PRICEDATA_>.GetData(ExploreTimeID);
		
		// An unknown ID leaves the label and the stored ID unchanged. Click ignores ID 0, so a
		// button never set does nothing.
		if(NowPriceData!=null)
		{
			m_ExploreTimeID = ExploreTimeID;
			m_Time.text = string.Format(
				TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.GameData.StringData.ExploreTime).pString,
				NowPriceData.nParam[0]);
		}
	}
	
	
	public void Click()
	{
		if(m_ClickFunc != null && m_ExploreTimeID != 0)
		{
			m_ClickFunc(m_ExploreTimeID);
		}
	}
	
}
