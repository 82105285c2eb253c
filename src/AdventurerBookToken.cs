/*
 * Shows one numbered hero slot in the adventurer book. SetData loads the icon atlas, sets the
 * portrait, number and frame, and tints the portrait white when a book record is passed, or black
 * with a question mark when it is null. Drag and release input goes to whatever delegates the
 * owner assigned. A click opens the book's detail view only when both the book reference and a
 * book record are set.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 冒险印章
/// </summary>
public class AdventurerBookToken : MonoBehaviour
{
	public UISprite m_ADSetHeadPhoto;
	public UISprite m_ADFrame;
	public UISprite m_Question;
	public UILabel m_ADSetNO;

	private DB_HEROBOOK_DATA m_HeroBookData;
	private TELRELIN.GameData._HERODATA_ m_HeroData;


	public AdventurerBook m_AdventurerBook;

	[HideInInspector]
	public delegate void Drag(Vector2 Delta);
	[HideInInspector]
	public delegate void Press(DB_HERO_DATA Hero, HeroSet NowHero);
	[HideInInspector]
	public delegate void Release();

	[HideInInspector]
	public Drag m_DragFunc;
	[HideInInspector]
	public Release m_ReleaseFunc;
	[HideInInspector]
	public Press m_PressFunc;

	/// <summary>
	/// 设置冒险印章 数据
	/// </summary>
	public void SetData(int no, TELRELIN.GameData._HERODATA_ heroData, DB_HEROBOOK_DATA book)
	{
		m_ADSetHeadPhoto.atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
		m_ADSetHeadPhoto.spriteName = heroData.pSprite;

		m_ADSetNO.text = "No." + no.ToString();

		// The frame reuses the portrait's atlas, so it depends on the load above.
		m_ADFrame.atlas = m_ADSetHeadPhoto.atlas;

		(m_ADFrame.transform).gameObject.SetActive(true);
		(m_ADSetNO.transform).gameObject.SetActive(true);

		// These stored values are what BtnClick hands to DetailOpen, so a click does nothing
		// useful before SetData has run.
		m_HeroData = heroData;
		m_HeroBookData = book;
		if (m_HeroBookData != null)
			m_ADSetHeadPhoto.color = Color.white;
		else
			m_ADSetHeadPhoto.color = Color.black;
		m_Question.gameObject.SetActive(m_HeroBookData == null);

	}
	/// <summary>
	/// 拖曳
	/// </summary>
	/// <param name="Delta"></param>
	private void OnDrag(Vector2 Delta)
	{
		if (m_DragFunc != null)
		{
			m_DragFunc(Delta);
		}
	}
	/// <summary>
	/// 放開
	/// </summary>
	private void OnRelease()
	{
		if (m_ReleaseFunc != null)
		{
			m_ReleaseFunc();
		}
	}
	
	void BtnClick() {
		if (m_AdventurerBook == null)
			return ;
		if(m_HeroBookData != null)
			m_AdventurerBook.DetailOpen(m_HeroData, m_HeroBookData);
	}


}
