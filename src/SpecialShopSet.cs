/*
 * Fills one special-shop entry from a _SPECIALSHOP_ record and forwards clicks. SetData keeps the
 * record and writes the price label. It then builds an item or a hero according to cType and
 * passes it to the matching ShopSet overload, which writes the name and hands the object to
 * m_CommonSet. OnClick passes this entry to m_ClickFunc when one is set.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class SpecialShopSet : MonoBehaviour
{
    #region 物件
    /// <summary>
    /// 道具的名子
    /// </summary>
    public UILabel m_UseName = null;
    /// <summary>
    /// 價格
    /// </summary>
    public UILabel m_Price = null;
    /// <summary>
    /// 剩餘數量
    /// </summary>
    public UILabel m_Limmit = null;
    /// <summary>
    /// 共用模組
    /// </summary>
    public CommonSet m_CommonSet = null;

    /// <summary>
    /// 特殊道具的種類
    /// </summary>
    [HideInInspector]
    public enum SHOPTYPE : byte
    {
        /// <summary>
        /// Values match the cType byte in the shop record.
        /// </summary>
        HERO = 1,
        ITEM = 2,
    }

    /// <summary>
    /// 物件資料
    /// </summary>
    [HideInInspector]
    public _SPECIALSHOP_ m_ShopData;
    /// <summary>
    /// 道具種類
    /// </summary>
    [HideInInspector]
    public SHOPTYPE m_Type;
    #endregion

    #region 設定

    public void SetData(_SPECIALSHOP_ ShopData)
    {
        // A null record leaves every field and label as it was.
        if (ShopData == null)
        {
            return;
        }

        m_ShopData = ShopData;

        // Price text is string-table entry 1713 followed by PVPPrice, for example that text then
        // 300.
        m_Price.text = _GAMEDATA_<UInt32, _STRINGDATA_>.GetData(1713).pString + ShopData.PVPPrice.ToString();

        // A cType other than 1 or 2 sets only the price; m_Type and the name keep their earlier
        // values.
        if (ShopData.cType == (byte)SHOPTYPE.ITEM)//道具
        {
            m_Type = SHOPTYPE.ITEM;
            DB_ITEM_DATA Item = new DB_ITEM_DATA();

            // The item is built from TypeID, TypeStage and 0, and it replaces the object created
            // on the line above.
            Item = DB_ITEM_DATA.CreateItem(ShopData.TypeID, ShopData.TypeStage, 0);

            ShopSet(Item);
        }
        else if (ShopData.cType == (byte)SHOPTYPE.HERO)//英雄
        {
            m_Type = SHOPTYPE.HERO;
            DB_HERO_DATA Hero = new DB_HERO_DATA();

            // TypeStage is cast to byte for CreateHero.
            Hero = DB_HERO_DATA.CreateHero(ShopData.TypeID, (byte)ShopData.TypeStage, 0);

            ShopSet(Hero);
        }
    }

    private void ShopSet( DB_ITEM_DATA Item)
    {
        // A null object from the factory leaves the name and CommonSet unchanged.
        if (Item == null)
        {
            return;
        }

        m_UseName.text = Item.ItemData.pName;
        // false is passed to CommonSet.SetData for both items and heroes.
        m_CommonSet.SetData(Item,false);
    }

    private void ShopSet(DB_HERO_DATA Hero)
    {
        if (Hero == null)
        {
            return;
        }

        m_UseName.text = Hero.HeroData.pName;
        m_CommonSet.SetData(Hero,false);
    }

    /// <summary>
    /// 按下 
    /// </summary>
    private void OnClick()
    {
        // With no handler assigned, the click does nothing.
        if (m_ClickFunc != null)
        {
            m_ClickFunc(this);
        }
    }

    //Action設定
    [HideInInspector]
    public delegate void Click(SpecialShopSet NowSet);
    [HideInInspector]
    public Click m_ClickFunc;
    #endregion
}
