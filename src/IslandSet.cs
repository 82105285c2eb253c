/*
 * Shows one island button with its name and, when the island's last point has a normal boss, that
 * monster's icon. The icon comes from an atlas loaded once and shared by all instances. A click
 * passes the stored island ID to m_ClickFunc.
 */
using UnityEngine;
using TELRELIN.GameData;

public class IslandSet : MonoBehaviour 
{
	public UISprite m_BossIcon;
	public UISprite m_BossBG;
	public UILabel m_MapName;
	uint m_IslandID;

	/// <summary>
	/// Static, so the first SetData loads the atlas and every instance reuses it.
	/// </summary>
	static UIAtlas m_HeadPhoto = null;
	public void SetData(uint IslandID)
	{
		m_IslandID = IslandID;
		_VESTIGESDATA_ VesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(IslandID);
		// With missing or invalid data the name and icon stay as they were, but the ID is already
		// stored for clicks.
		if(VesData == null || ! VesData.Valid)
			return;
		if(m_HeadPhoto == null)
		{
			m_HeadPhoto = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
		}
		System.Collections.Generic.List<_POINTDATA_> PointList = _POINTDATA_.GetMapData(IslandID);
		m_MapName.text = VesData.pVestigesName;
		if(PointList.Count <= 0)
			return;
		// The last point in the map's list is treated as the boss point.
		_POINTDATA_ BossPoint = PointList[PointList.Count - 1];
		_MONSTERDATA_ Monster = null;
		if(BossPoint.uBoss(_POINTDATA_.Type.NOMAL).Length > 0 && BossPoint.Valid)
		{
			uint[] MonsterArray = BossPoint.uBoss(_POINTDATA_.Type.NOMAL);
			Monster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(MonsterArray[0]);
		}
		if(Monster != null && Monster.Valid)
		{
			m_BossIcon.atlas = m_HeadPhoto;
			m_BossIcon.spriteName = Monster.pSprite;
			m_BossIcon.MakePixelPerfect();
		}
		else
		{
			m_BossIcon.gameObject.SetActive(false);
		}
	}

	public delegate void Click(uint IslandID);
	public Click m_ClickFunc;

	void OnClick()
	{
		if(m_ClickFunc != null)
		{
			m_ClickFunc(m_IslandID);
		}
	}
}
