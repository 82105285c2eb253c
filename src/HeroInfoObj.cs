/*
 * Fills a hero entry: loads the icon1 atlas, takes the sprite and name from the hero data table,
 * and shows the name followed by the rank label and HeroRank.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class HeroInfoObj : MonoBehaviour
{
	public UISprite m_HeroIcon;
	public UILabel m_HeroName;

	public HeroInfoObj()
	{
		
	}
	
	public void SetData( int HeroID, int HeroRank )
	{
		m_HeroIcon.atlas	= GData.dataLoadManager.LoadObject( "Data/icon1/icon1" ).GetComponent<UIAtlas>();
		m_HeroIcon.spriteName = _GAMEDATA_<uint,_HERODATA_>.GetData( (uint)HeroID ).pSprite;
		m_HeroName.text = _GAMEDATA_<uint,_HERODATA_>.GetData( (uint)HeroID ).pName + "     階級:" + HeroRank;
	}
}
