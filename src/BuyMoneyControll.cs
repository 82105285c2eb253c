/*
 * Builds a shop window listing up to five money-purchase entries from price data, asks for
 * confirmation when one is clicked, and sends a buy packet to the server. Create loads the prefab
 * and records its GameObject, Resume decides whether to create, reopen or just release the global
 * lock, and Open rebuilds the button list before the base opening runs. The clicked button is held
 * in m_NowSet between the confirmation dialog and the packet build, so SetClick must run before
 * ShopSetClickOK. TitleOpen and TitleLeave slide the title 750 units, and TitleLeave restores the
 * state Init expects before handing control back through NextStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;
using FY.HoroSync.BufferQueue;
using TELRELIN.NetworkTasks;
using FY.MatchSync;
using FS;
using TELRELIN;
using TELRELIN.GameData;


[AddComponentMenu("MyScript/BuyMoneyControll")]
public class BuyMoneyControll : BaseWnd
{
	#region 变量
	
	//物件设定
    public GameObject m_ListTitle;
    public GameObject m_ListMenu;
    public Transform m_ListGrid;
    public UIDraggablePanel m_ListDragPanel;
    
    //动画参数
    private Vector3 m_ListTitleStartPos;
    
    //资料
    private BuyBtnSet m_NowSet;
	private List<BuyBtnSet> m_BuyList = new List<BuyBtnSet>();

    #endregion
	
	#region 标准函式
    
    public static string m_Path = "THSGUIEx/ShopWnd/BuyMoney";
    public static BuyMoneyControll Create()
    {
        // Loads and instantiates the prefab, then stores its GameObject in the inherited
        // m_Instance, which Resume tests to tell whether the window exists.
        BuyMoneyControll m_Instance = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<BuyMoneyControll>();
        m_Instance.m_Instance = m_Instance.gameObject;

        return m_Instance;
    }
	
	//初始化
    protected override void Init()
    {
        //标题
        m_ListTitleStartPos = m_ListTitle.transform.position;
        // The resting position is saved first and the title is then shifted 750 units left, so
        // TitleOpen can slide it from that offset back to the saved point.
        m_ListTitle.transform.position += new Vector3( -750.0f, 0.0f, 0.0f );
        m_ListTitle.SetActive(true);
        m_ListMenu.SetActive(true);
        
        foreach( Transform go in m_Objs )
        {
            // Each list entry starts at the leave X, and TitleLeave moves them back to the open X
            // once the window has gone.
            go.localPosition = new Vector3( m_LeaveX, go.localPosition.y, go.localPosition.z );
        }
    }
    
    //Resume
    public override void Resume()
    {
        // Three cases: with no window yet, one is created and opened; if the window exists but
        // TitleLeave hid its title, it is reopened; otherwise it is already showing and only the
        // global lock is released.
        if (m_Instance == null)
        {
            BuyMoneyControll tWnd = Create();
            tWnd.Open();
        }
        else if (m_Instance != null && m_ListTitle.activeSelf == false )
        {
            Open();
        }
        else
        {
            MainScreenControll.g_Lock = false;
        }
    }
    
    //Open
    public override void Open()
    {
		LoadBuyData();
        base.Open();
    }

    //关闭
    public override void Back()
    {
        base.Back();
    }
	
	//读取购买点数的资讯
	private void LoadBuyData()
	{
        //清空Button,重新建立
        m_Objs.Clear();
        // Both lists are cleared and every grid child destroyed, so reopening never stacks
        // duplicate buttons.
        m_BuyList.Clear();
        
        for( int i = 0; i < m_ListGrid.childCount; i++ )
        {
            UnityEngine.Object.Destroy( m_ListGrid.GetChild(i).gameObject );
        }
        // Destroy takes effect later in the frame, so children are detached now to leave the grid
        // empty before new buttons are parented to it.
        m_ListGrid.DetachChildren();

        //从资料库得到购买资讯，目前与购买点数共用
        for (uint i = 21; i < 26; i++)
        {
            // IDs 21 through 25 are read from price data and missing IDs are skipped, so the list
            // holds between zero and five buttons.
            _PRICEDATA_ mData = new _PRICEDATA_();
            mData = _GAMEDATA_<uint, _PRICEDATA_>.GetData(i);

            if (mData == null)
                continue;
            
			//BuyMoneyBtn
            BuyBtnSet tObj = (Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/ShopWnd/BuyBtn")) as GameObject).GetComponent<BuyBtnSet>();
            tObj.gameObject.transform.parent = m_ListGrid;
            tObj.m_Type = BuyBtnSet.BUYTYPE.MONEY;
            tObj.SetData(mData);
            tObj.m_ClickFunc = SetClick;
            NGUITools.SetLayer(tObj.gameObject, this.gameObject.layer);
            m_BuyList.Add(tObj);
            m_Objs.Add(tObj.transform);
            
            // Buttons stack downward 165 units apart by their place in m_BuyList: the first at y
            // 0, the third at y -330.
            tObj.gameObject.transform.localPosition = new Vector3(0, -165 * (m_BuyList.Count - 1), -1);
        }
	}

    
    //切換页面资料整理
    private void SetClick( BuyBtnSet NowSet )
    {
        // The clicked button is kept so the confirm callback can read its price data; the dialog
        // text is string 1443 filled with the price's Point value and its first nParam.
        m_NowSet = NowSet; 
        CommonAskWnd.CreateCommonYesNoWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1440).pString,
                 string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1443).pString, m_NowSet.m_PriceData.Point.ToString(), m_NowSet.m_PriceData.nParam[0].ToString() )
                , ShopSetClickOK );

    }
    
    private bool ShopSetClickOK()
    {
        C2M_BuyMoney tSend = new C2M_BuyMoney();
        // Only the id of the chosen price entry goes to the server.
        tSend.BuyID = (int)m_NowSet.m_PriceData.id;
        NetworkTask.PostPacket(tSend, this);

        return true;
    }

    public void SetClickResponse()
    {
        CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(337).pString);

    }
	#endregion

	#region CallBack


    //Timeout
    private void OnTimeout()
    {
        MainScreenControll.g_Lock = false;
    }
    
    //无补间动画
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3( -750.0f, 0.0f, 0.0f );
        
        float fStartTime = Time.time;
        while( Time.time - fStartTime < m_MoveSpeed )
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            // The factor runs from 0 to 1 over m_MoveSpeed seconds; with m_MoveSpeed 0.5, after
            // 0.25 s the title sits 375 units left of its resting point.
            m_ListTitle.transform.position = Vector3.Lerp(m_ListTitleStartPos + TitleMoveDis, m_ListTitleStartPos, fFactor);

            yield return new WaitForEndOfFrame();
        }
        
        // The loop ends before the factor reaches 1, so the title is snapped to its exact resting
        // position.
        m_ListTitle.transform.position = m_ListTitleStartPos;
        
        yield break;
    }


    //MOVE_TO_LEFT
    protected override IEnumerator TitleLeave()
    { 
        Vector3 TitleMoveDis = new Vector3( -750.0f, 0.0f, 0.0f );
        
        float fStartTime = Time.time;
        while( Time.time - fStartTime < m_MoveSpeed )
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_ListTitle.transform.position = Vector3.Lerp(m_ListTitleStartPos, m_ListTitleStartPos + TitleMoveDis, fFactor);
            
            yield return new WaitForEndOfFrame();
        }
        
        m_ListTitle.transform.position = m_ListTitleStartPos + TitleMoveDis;
        
        m_ListTitle.SetActive(false);
        m_ListMenu.SetActive(false);
        // After hiding, the title goes back to its resting point so a later Init saves the right
        // start position.
        m_ListTitle.transform.position = m_ListTitleStartPos;
        foreach( Transform go in m_Objs )
        {
            go.localPosition = new Vector3( m_OpenX, go.localPosition.y, go.localPosition.z );
        }
        m_MainScreenControll.NextStep();
    }
    
	#endregion
}
