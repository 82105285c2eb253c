/*
 * Shop button that shows either an in-app purchase item or a point-priced item, and reports clicks
 * to whichever handler is assigned to m_ClickFunc.
 */
using UnityEngine;
using TELRELIN.GameData;

public class BuyBtnSet : MonoBehaviour
{
    public UILabel      m_Product;
    public UILabel      m_Price;
    public UISprite     m_Icon;


    public _IABDATA_    m_IabData;
    public _PRICEDATA_  m_PriceData;

    [HideInInspector]
    public Click        m_ClickFunc;
    [HideInInspector]
    public BUYTYPE      m_Type;

    public enum BUYTYPE
    {
        POINT,      // 購買本組積分
        MONEY,      // 購買原石
    }
    public delegate void Click(BuyBtnSet NowSet);

    /// <summary>
    /// 按鈕設置
    /// </summary>
    public void SetData(_IABDATA_ iabdata)
    {
        m_Product.text = iabdata.pName;
        // Price text comes from format string 311 filled with nPrice; this overload leaves m_Type
        // unchanged.
        m_Price.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(311).pString, iabdata.nPrice);

        m_IabData = iabdata;
    }
    public void SetData(_PRICEDATA_ BuyData)
    {
        m_PriceData = BuyData;
        m_Type = BUYTYPE.POINT;

        // Label is string 1441 followed by the first nParam value, and the price is Point followed
        // by string 1442.
        m_Product.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1441).pString + BuyData.nParam[0].ToString();
        m_Price.text = BuyData.Point.ToString() + _GAMEDATA_<uint, _STRINGDATA_>.GetData(1442).pString;
        m_Icon.spriteName = "0011";
        m_Icon.transform.localScale = new Vector3(105, 96, 1);
    }

    void OnClick()
    {
        // Without an assigned handler, a click does nothing.
        if (m_ClickFunc != null)
            m_ClickFunc(this);
    }
}
