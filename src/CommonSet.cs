/*
 * Fills one reusable icon slot with a hero, an item or a currency amount, then adds a shared frame
 * and an optional mask. Each SetData overload records what the slot now shows in m_Type (and in
 * m_HeroData or m_ItemData), switches between the hero and item sub-panels, and loads the photo
 * atlas and sprite. Each then calls CommonSetData, which picks the frame and mask atlases and
 * depths from m_Type. Layers are stacked by local z: heroes use -5 for the photo, -9 for the mask
 * and -10 for the frame, while other types use -3 for the photo, -4 for the fragment badge, -6 for
 * the mask and -7 for the frame. Clicks go to m_ClickFunc, and ItemDetailOpen matches that
 * delegate's signature.
 */
using UnityEngine;

public class CommonSet : MonoBehaviour {
	
	/// <summary>
	/// Several names share a value with a base member: BINDME and COIN equal REPUTATION, GAMESCORE
	/// and OIL equal MONEY, SILVER equals POINT, GOLD equals PVPPOINT and EXP equals PVEPOINT, so
	/// code that compares against the base names treats them alike.
	/// </summary>
	public enum	COMMONTYPE : byte
	{
		HERO			= 1,//英雄
		ITEM			= 2,//物品
		REPUTATION		= 3,//声望
		MONEY			= 4,//金钱
		POINT			= 5,//点数
		PVPPOINT		= 6,//PVP点数
		PVEPOINT		= 7,//PVE点数
		BINDME			= REPUTATION,//每日活动奖励的声望
		GAMESCORE		= MONEY,//每日活动奖励的金钱
		COIN			= REPUTATION,//邮件奖励的声望
		OIL				= MONEY,//邮件奖励的金钱
		SILVER			= POINT,//邮件奖励的点数
		GOLD			= PVPPOINT,//邮件奖励的PVP点数
		EXP				= PVEPOINT,//邮件奖励的PVE点数
	}
	
	public UISprite m_Photo;
	public UISprite m_Mask;
	public UISprite m_Frame1;
	
	public GameObject m_ItemUse;
	public UILabel m_ItemNum;
	
	public GameObject m_HeroUse;
	public UISprite m_HeroType;
	public UISprite m_HeroElement;
	public UILabel m_HeroLevel;
	public UILabel m_HeroRank;
	
	public delegate void Click(CommonSet NowSet);
	public Click m_ClickFunc;
	
	public TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA m_HeroData;
	public TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA m_ItemData;
	
	
	public UISprite m_ItemFragment;
	/// <summary>
	/// Set only by the SetData overloads, and read by CommonSetData, SetCommonMask and
	/// ItemDetailOpen to choose atlas, depth and whether item details apply.
	/// </summary>
	[HideInInspector]
	public COMMONTYPE m_Type;
	// Use this for initialization
	public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA Hero, bool bIsMask)
	{
		// A null hero or missing hero table data leaves the slot untouched, including its previous
		// m_Type.
		if (null == Hero || null == Hero.HeroData)
        {
			return;
        }
		
		m_HeroData = Hero;
		m_Type = COMMONTYPE.HERO;
		m_ItemUse.SetActive(false);
		m_HeroUse.SetActive(true);

        if(null != m_Photo)
        {
			// Hero portraits always come from the icon1 atlas, and CommonSetData later reuses this
			// atlas for the hero frame.
			m_Photo.atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
			m_Photo.spriteName = Hero.HeroData.pSprite;
			m_Photo.MakePixelPerfect();
			m_Photo.transform.localPosition = new Vector3( m_Photo.transform.localPosition.x, m_Photo.transform.localPosition.y, -5f);
        }
		
		if (null != m_HeroType)
		{
			m_HeroType.atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
	        m_HeroType.spriteName = TELRELIN.GameData._HERODATA_.GetHeroType(Hero.type);
	        m_HeroType.MakePixelPerfect();
		}
		
		if (null != m_HeroRank)
			m_HeroRank.text = Hero.rank.ToString();
		
		if (null != m_HeroLevel)
			m_HeroLevel.text = "LV." + Hero.level.ToString();
		
		CommonSetData(bIsMask);
	}
	
	// Use this for initialization
	public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA Item, bool bIsMask)
	{
		if (null == Item || null == Item.ItemData)
			return;		
		
		m_ItemData = Item;
		m_Type = COMMONTYPE.ITEM;
		m_HeroUse.SetActive(false);
		m_ItemUse.SetActive(true);

        if(null != m_Photo)
        {
			// Unlike heroes, the atlas path comes from the item's own table entry.
			m_Photo.atlas = GData.dataLoadManager.LoadObject(Item.ItemData.pAtlas).GetComponent<UIAtlas>();
			m_Photo.spriteName = Item.ItemData.pSprite;
			m_Photo.MakePixelPerfect();
			m_Photo.transform.localPosition = new Vector3( m_Photo.transform.localPosition.x, m_Photo.transform.localPosition.y, -3f);
        }
		
		if (null != m_ItemNum)
			m_ItemNum.text = Item.Num.ToString();
		
		// Hero and item fragments get an extra badge from icon4, and every other item type hides
		// it, so a reused slot drops a badge left over from an earlier fragment.
		if(m_ItemData.ItemData.cType == (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.HERO_FRARMENT || m_ItemData.ItemData.cType == (byte)TELRELIN.GameData._ITEMDATA_.ITEMTYPE.ITEM_FRARMENT)
		{
			if(null != m_ItemFragment)
			{
				m_ItemFragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
		        m_ItemFragment.spriteName = "fragment";
		        m_ItemFragment.MakePixelPerfect();
				m_ItemFragment.transform.localPosition = new Vector3(m_ItemFragment.transform.localPosition.x, m_ItemFragment.transform.localPosition.y, -4f);	
				m_ItemFragment.gameObject.SetActive(true);	
			}
		}
		else if(null != m_ItemFragment)
		{
				m_ItemFragment.gameObject.SetActive(false);	
		}
		
		CommonSetData(bIsMask);
	}
	
	public void SetData(COMMONTYPE Type, int nNum, bool bIsMask)
	{
		// A zero or negative amount shows nothing and keeps the slot as it was.
		if (nNum <= 0)
        {
			return;
        }
		
		m_HeroUse.SetActive(false);
		m_ItemUse.SetActive(true);

        if(null != m_Photo)
        {
			m_Photo.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
			// Because of the shared enum values, passing OIL (value 4) matches here and stores
			// MONEY.
			if (Type == COMMONTYPE.MONEY)
			{
				m_Type = COMMONTYPE.MONEY;
				m_Photo.spriteName = "money";
			}
			else if (Type == COMMONTYPE.REPUTATION)
			{
				m_Type = COMMONTYPE.REPUTATION;
				m_Photo.spriteName = "reputation";
			}
			else if (Type == COMMONTYPE.POINT)
			{
				m_Type = COMMONTYPE.POINT;
				m_Photo.spriteName = "point";
			}
			else if (Type == COMMONTYPE.PVPPOINT)
			{
				m_Type = COMMONTYPE.PVPPOINT;
				m_Photo.spriteName = "pvppoint";
			}
			else if (Type == COMMONTYPE.PVEPOINT)
			{
				m_Type = COMMONTYPE.PVEPOINT;
				m_Photo.spriteName = "pvepoint";
			}
			else
			{
				// HERO, ITEM or any undefined value returns here, after the item panel is already
				// shown, without setting the count or the frame.
				return;	
			}
				
			m_Photo.MakePixelPerfect();
        }
		

		if (null != m_ItemNum)
        {
			m_ItemNum.text = nNum.ToString();
        }
		
		CommonSetData(bIsMask);
	}
	
	void CommonSetData(bool bIsMask)
	{
		if (null != m_Frame1)
		{
			// A hero frame shares the portrait atlas, and every other type loads its frame from
			// icon4.
			if (m_Type == COMMONTYPE.HERO)
				m_Frame1.atlas = m_Photo.atlas;
			else
				m_Frame1.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
			m_Frame1.spriteName = "0285";
			m_Frame1.MakePixelPerfect();
			
			m_Frame1.transform.localPosition = new Vector3(m_Frame1.transform.localPosition.x, m_Frame1.transform.localPosition.y, (m_Type == COMMONTYPE.HERO) ? -10f : -7f);
		}
		
		
		
		// The mask copies the frame's atlas, so it relies on m_Frame1 having been set above.
		if (null != m_Mask && bIsMask)
		{
			m_Mask.atlas = m_Frame1.atlas;
			m_Mask.spriteName = "iconlv00";
			m_Mask.gameObject.SetActive(true);
			
			m_Mask.transform.localPosition = new Vector3(m_Mask.transform.localPosition.x, m_Mask.transform.localPosition.y, (m_Type == COMMONTYPE.HERO) ? -9f : -6f);
		}
		else if (null != m_Mask)
			m_Mask.gameObject.SetActive(false);
		
		
	}
	
	/// <summary>
	/// Unlike CommonSetData, this makes no null checks and takes the frame atlas loaded by an
	/// earlier SetData call.
	/// </summary>
	public void SetCommonMask()
	{
		m_Mask.atlas = m_Frame1.atlas;
		m_Mask.spriteName = "iconlv00";
		m_Mask.gameObject.SetActive(true);
		
		m_Mask.transform.localPosition = new Vector3(m_Mask.transform.localPosition.x, m_Mask.transform.localPosition.y, (m_Type == COMMONTYPE.HERO) ? -9f : -6f);
	}
	
	public void ItemDetailOpen(CommonSet NowSet)
	{
		// Acts on the slot passed in, not on this one, and opens only for items that carry data.
		if (NowSet.m_Type != COMMONTYPE.ITEM || null == NowSet.m_ItemData)	//!= 物品类型
			return;
		Object R_ItemMsg = Resources.Load("THSGUIEx/HeroWnd/ItemMsg");
		ItemMsgControl _ItemMsg = ((GameObject)Instantiate(R_ItemMsg)).GetComponent<ItemMsgControl>();
		_ItemMsg.gameObject.transform.parent = GData.m_MainPanel.transform;
		// The window is centred at world x and y zero, with z 30 below this slot, so a slot at z
		// -2 gives a window at z -32.
		_ItemMsg.gameObject.transform.position = new Vector3(0, 0, this.gameObject.transform.position.z - 30f);

		// The mode is set before SetData so the window is filled in its no-button form.
		_ItemMsg.m_Type = ItemMsgControl.ITEMMSGTYPE.NO_BTN;
		_ItemMsg.SetData(NowSet.m_ItemData);
		
	}
	
	private  void CommonClick()
    {
		// A disabled component ignores clicks even when a callback is set.
		if (!enabled)
			return;
		if(null != m_ClickFunc)
			m_ClickFunc(this);
    }
}
