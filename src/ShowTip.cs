/*
 * Shows one to four hero portraits in a tip panel. SetData stores the hero array. Each hero then
 * activates its slot in m_Show and sets the matching m_ShowPhoto sprite from the icon1 atlas, and
 * the slot x positions are spread 144 units apart according to the count. Each portrait click
 * opens a CommonAskWnd with that hero's name. TeamSelect and Cancel call the delegates the caller
 * assigns.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class ShowTip : MonoBehaviour
{
    #region 物件
    /// <summary>
    /// 標題
    /// </summary>
    public UILabel m_Title = null;
    /// <summary>
    /// 顯示的人物
    /// </summary>
    public DB_HERO_DATA[] m_HeroData;
    /// <summary>
    /// 四個顯示的物件
    /// </summary>
    public GameObject[] m_Show = new GameObject[4];
    /// <summary>
    /// 四個顯示的圖形物件
    /// </summary>
    public UISprite[] m_ShowPhoto = new UISprite[4];
    /// <summary>
    /// Wnd的路徑
    /// </summary>
    static public string m_Path = "THSGUIEx/HeroWnd/ShowTip";
    #endregion

    #region 產生方程式
    /// <summary>
    /// 初始化
    /// </summary>
    static public ShowTip Create()
    {
        // Loads the prefab at m_Path, instantiates it and returns its ShowTip; no m_Instance or
        // other setup happens here.
        ShowTip Wnd = ((GameObject)ShowTip.Instantiate(Resources.Load(ShowTip.m_Path))).GetComponent<ShowTip>();
        return Wnd;
    }


    /// <summary>
    /// 設定 1~4 人組合
    /// </summary>
    /// <param name="Heros"></param>
    public void SetData( DB_HERO_DATA[] Heros )
    {
        // Heros must be non-null with at most four entries, since each slot array holds four.
        m_HeroData = Heros;
        LoadHeroDate();
    }

    /// <summary>
    /// 讀取人物
    /// </summary>
    private void LoadHeroDate()
    {
        UIAtlas atlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();

        // Slots are only activated here, so slots past the hero count keep whatever active state
        // they had.
        for (int i = 0; i < m_HeroData.Length; ++i )
        {
            m_Show[i].SetActive(true);
            m_ShowPhoto[i].atlas = atlas;
            m_ShowPhoto[i].spriteName = m_HeroData[i].HeroData.pSprite;
        }

        // Positions centre the row with 144-unit spacing. Two heroes go at -72 and 72. Three put
        // slot 0 at -144 and slot 2 at 144, with slot 1 left in place. Four put slots 0 to 2 at
        // -216, -72 and 72, with slot 3 left in place. One hero leaves slot 0 unmoved.
        if (m_HeroData.Length == 2)
        {
            m_Show[0].transform.localPosition = new Vector3(-72.0F, m_Show[0].transform.localPosition.y, m_Show[0].transform.localPosition.z);
            m_Show[1].transform.localPosition = new Vector3(72.0F, m_Show[1].transform.localPosition.y, m_Show[1].transform.localPosition.z);
        }
        else if (m_HeroData.Length == 3)
        {
            m_Show[0].transform.localPosition = new Vector3(-144.0F, m_Show[0].transform.localPosition.y, m_Show[0].transform.localPosition.z);
            // Slot 2 takes its y and z from slot 1, not from itself.
            m_Show[2].transform.localPosition = new Vector3(144.0F, m_Show[1].transform.localPosition.y, m_Show[1].transform.localPosition.z);
        }
        else if (m_HeroData.Length == 4)
        {
            m_Show[0].transform.localPosition = new Vector3(-216.0F, m_Show[0].transform.localPosition.y, m_Show[0].transform.localPosition.z);
            // Slot 1 copies y and z from slot 0, and slot 2 copies them from slot 1.
            m_Show[1].transform.localPosition = new Vector3(-72.0F, m_Show[0].transform.localPosition.y, m_Show[0].transform.localPosition.z);
            m_Show[2].transform.localPosition = new Vector3(72.0F, m_Show[1].transform.localPosition.y, m_Show[1].transform.localPosition.z);
        }
    }

    private void Icon1Click()
    {
        // Requires SetData with at least one hero. Each IconNClick reads index N-1, so it needs at
        // least N heroes.
        CommonAskWnd.CreateCommonAskWnd(string.Empty, m_HeroData[0].HeroData.pName, null, null);
    }

    private void Icon2Click()
    {
        CommonAskWnd.CreateCommonAskWnd(string.Empty, m_HeroData[1].HeroData.pName, null, null);
    }

    private void Icon3Click()
    {
        CommonAskWnd.CreateCommonAskWnd(string.Empty, m_HeroData[2].HeroData.pName, null, null);
    }

    private void Icon4Click()
    {
        CommonAskWnd.CreateCommonAskWnd(string.Empty, m_HeroData[3].HeroData.pName, null, null);
    }

    private void TeamSelect()
    {
        // Called without a null check, so m_HeroOrganizeClickFunc must be assigned before this
        // runs. The same holds for m_CancelClickFunc in Cancel.
        m_HeroOrganizeClickFunc();
    }

    private void Cancel()
    {
        m_CancelClickFunc();
    }

    //Action設定
    public delegate void HeroOrganizeClick();
    public HeroOrganizeClick m_HeroOrganizeClickFunc;

    public delegate void CancelClick();
    public CancelClick m_CancelClickFunc;
    #endregion


}
