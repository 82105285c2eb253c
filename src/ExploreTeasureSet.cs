/*
 * Holds one treasure pickup's get time and passes it to m_TreasureFunc when clicked; a time of 0
 * counts as unset and the click is ignored.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class ExploreTeasureSet : MonoBehaviour 
{
	public delegate void TreasureFunc(long TreasureGetTime);
	
	public TreasureFunc m_TreasureFunc = null;
	
	private long m_TreasureGetTime = 0;
	
	public void SetData(long TreasureGetTime)
	{
		m_TreasureGetTime = TreasureGetTime;
	}
	
	private void Click()
	{
		if(m_TreasureGetTime != 0 && m_TreasureFunc != null)
		{
			m_TreasureFunc(m_TreasureGetTime);
		}
	}
}
