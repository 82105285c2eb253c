/*
 * Shows the point packages sold through in-app billing, sorted by price, and carries each store
 * purchase to the server for confirmation. Open rebuilds the buttons and asks the native store for
 * products; the native side answers through onQueryInventoryFinished with JSON and signature
 * pairs, which are kept in the static m_Iabs list and sent in one packet. When M2C_InAppBilling
 * arrives, entries whose tokens it lists are dropped and button labels are refreshed, so a package
 * with a stored entry shows a different label. A click passes a birth date check and a spending
 * cap before the store purchase starts.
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

[AddComponentMenu("MyScript/BuyPointControll")]
public class BuyPointControll : BaseWnd
{
	#region 变量
	
	//物件设定
    public GameObject m_Title;
    public GameObject m_Menu;
    public Transform m_Grid;
    public GameObject m_Background;
    public GameObject m_Mask;
    
    /// <summary>
    /// One store purchase as reported by the native side: the raw JSON and its signature go to the
    /// server, while product and token are read from the JSON to match buttons and server replies.
    /// </summary>
    private class InAppBilling
    {
	    public string pJson;
	    public string pSignature;
	    public string pProduct;
	    public string pToken;
    }
    
    //动画参数
    private Vector3 m_TitleStartPos;
    
    //资料
    private BuyBtnSet m_NowSet;
	/// <summary>
	/// Static, so stored purchases outlive a closed window and are still sent or matched when a new
	/// instance opens.
	/// </summary>
	private static List<InAppBilling> m_Iabs = new List<InAppBilling>();
	#endregion

	#region API

	public static string m_Path = "THSGUIEx/ShopWnd/BuyPoint";
    public static BuyPointControll Create()
    {
        BuyPointControll m_Instance = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<BuyPointControll>();
        m_Instance.m_Instance = m_Instance.gameObject;

        return m_Instance;
    }
	
	//初始化
    protected override void Init()
    {
        //标题
        m_TitleStartPos = m_Title.transform.position;
        // The 370 unit shift matches the MovDis used by both title coroutines.
        m_Title.transform.position += new Vector3( -370.0f, 0.0f, 0.0f );
        m_Title.SetActive(true);
        m_Menu.SetActive(true);
        
        foreach( Transform go in m_Objs )
        {
            go.localPosition = new Vector3( m_LeaveX, go.localPosition.y, go.localPosition.z );
        }
    }
    
    //Resume
    public override void Resume()
    {
        if (m_Instance == null)
        {
            BuyPointControll tWnd = Create();
            tWnd.Open();
        }
        else if (m_Instance != null && m_Title.activeSelf == false )
        {
            Open();
        }
        else
        {
            // Already open: labels are refreshed from m_Iabs, which may have changed while the
            // window was visible, before the lock is released.
            UpdatePurchaseState();
            MainScreenControll.g_Lock = false;
        }
    }
    
    //Open
    public override void Open()
    {
		Load();
        base.Open();
        // The object's name and the callback method name go to the native side so it can report
        // back to onQueryInventoryFinished; Load and base.Open run first so the buttons exist when
        // that answer arrives.
        Native.RequestProduct(name, "onQueryInventoryFinished");
    }
	#endregion

	#region 逻辑
	
	//读取购买点数的资讯
	private void Load()
	{
        //清空Button,重新建立
        m_Objs.Clear();
        for( int i = 0; i < m_Grid.childCount; i++ )
        {
            UnityEngine.Object.Destroy( m_Grid.GetChild(i).gameObject );
        }
        m_Grid.DetachChildren();

        //抓取类型1 (点数) 并按照价格排序
        List<_IABDATA_> Points = new List<_IABDATA_>();
       
		// There is no upper bound: scanning stops at the first index that returns null.
		for( int i = 0; ; i++ )
        {
	        _IABDATA_ data = _GAMEDATA_<string, _IABDATA_>.GetByIndex( i );
	        if( data == null ) { break; }
	        // Only Point-type entries get buttons.
	        if( data.type != _IABDATA_.Type.Point ) { continue; }
	        	
	        Points.Add( data );
        }

		// Sorted ascending by nPrice, so prices 300, 100, 500 become 100, 300, 500.
		Points.Sort( delegate( _IABDATA_ x, _IABDATA_ y ){ return x.nPrice.CompareTo( y.nPrice ); } ); 
        
        //建立List资讯
        foreach (_IABDATA_ mData in Points)
        {
            BuyBtnSet tObj = (Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/ShopWnd/BuyBtn")) as GameObject).GetComponent<BuyBtnSet>();
            tObj.transform.parent = m_Grid;
            NGUITools.SetLayer(tObj.gameObject, this.gameObject.layer);
            tObj.SetData(mData);
            tObj.m_ClickFunc = OnBuyPoint;
            
            // The count is read before the Add below, so the first button sits at y 0 and the
            // second at -160.
            tObj.transform.localPosition = new Vector3(0, m_Objs.Count * -160, -1);
            tObj.gameObject.SetActive(true);
            
            //記錄對象，下一步動畫使用
            m_Objs.Add(tObj.gameObject.transform);
        }
	}
	
	//傳送購買點數動作的協定內容
	private C2M_InAppBilling GetSendInAppBilling()
	{
		C2M_InAppBilling iab = new C2M_InAppBilling();
		// Every stored purchase goes out in one packet, with pJson[i] and pSignature[i] taken from
		// the same entry.
		iab.pJson = new string[m_Iabs.Count];
		iab.pSignature = new string[m_Iabs.Count];
				
		for( int i = 0; i < m_Iabs.Count; i++ )
		{
			iab.pJson[i] = m_Iabs[i].pJson;
			iab.pSignature[i] = m_Iabs[i].pSignature; 
		}
		
		return iab;
	}
	
	//APK完成購買動作後的CallBack
	private void onQueryInventoryFinished( string p )
	{
		// Fields are expected to alternate JSON then signature, separated by ';'; empty fields are
		// dropped, so "a;b;" gives two entries.
		string[] args = p.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
		if( args.Length < 2 )
		{
			// Fewer than two fields means there is no purchase to report, so the mask is hidden
			// and nothing is sent.
			if( m_Mask != null )
			{
				m_Mask.SetActive(false);
			}
			return;
		}
		
		//解开购买结果 與 签章证明
		for( int i = 0; i < args.Length; i+=2 )
		{
			InAppBilling iab = new InAppBilling();
			iab.pJson = args[i];
			iab.pSignature = args[i + 1];
			
			// Parsed only to read productId and purchaseToken; a missing key leaves that field
			// null, so the entry matches no button and no server token.
			Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Parse(args[i]);
			
			Newtonsoft.Json.Linq.JToken jt = null;
			if( jo.TryGetValue("productId", out jt) )
			{
				iab.pProduct = jt.ToString();
			}
			
			if( jo.TryGetValue("purchaseToken", out jt) )
			{
				iab.pToken = jt.ToString();
			}
			
			m_Iabs.Add(iab);
		}
		
        // Sends the whole static list, including entries from earlier calls the server has not yet
        // confirmed.
        NetworkTask.PostPacket(GetSendInAppBilling() , this);
	}
	
	public void M2C_InAppBilling( M2C_InAppBilling protocol )
	{
		//移除除存資料
		foreach( string token in protocol.pToken )
		{
			// Each token the server returns removes at most one matching entry, and tokens with no
			// match are ignored.
			int nIndex = m_Iabs.FindIndex( iab => iab.pToken == token );
			if( nIndex >= 0 && nIndex < m_Iabs.Count )
			{
				m_Iabs.RemoveAt(nIndex);
			}
		}
		
		//If wnd closed and reopen, need update purchase state to right
		UpdatePurchaseState();
	}
	
	//更新按鈕顯示文字
	private void UpdatePurchaseState()
	{
		for( int i = 0; i < m_Objs.Count; i++ )
		{
			BuyBtnSet buyPoint = m_Objs[i].gameObject.GetComponent<BuyBtnSet>();
			
			// A button shows text 312 while any stored purchase names its SKU, and otherwise text
			// 311 formatted with its price.
			InAppBilling iab = m_Iabs.Find( x => x.pProduct == buyPoint.m_IabData.pSku );
			if( iab == null )
			{
				buyPoint.m_Price.text = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(311).pString, buyPoint.m_IabData.nPrice );
			}
			else
			{
				buyPoint.m_Price.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(312).pString;
			}
		}
	}
	
	#endregion

	#region CallBack
	
	/// <summary>
	/// UI Callback
	/// </summary>
    
    //切換页面资料整理
    private void OnBuyPoint( BuyBtnSet NowSet )
    {

        m_NowSet = NowSet;

		int year  = GData.PlayerParams.m_BirthDate.Year;
        int month = GData.PlayerParams.m_BirthDate.Month;
        int day   = GData.PlayerParams.m_BirthDate.Day;


        // A birth date of year 1, month 1, day 1 counts as not entered, so a birth input window is
        // opened under this window instead of buying.
        if (year == 1 && month == 1 && day == 1)
        {
            // 年齡輸入
            BirthInputControl BIC = BirthInputControl.Create();
            
            //反應事件之GameObject
            BIC.transform.parent = this.gameObject.transform;
            BIC.transform.localPosition = new Vector3(0, 0, -50);
            BIC.gameObject.SetActive(true);
        }
        else if (CheckAge(year, month, day))
        {
            ConfirmBuy();
        }
        else
        {
            // Below the CheckAge limit a purchase is refused when m_CostOnPoint plus this price
            // exceeds 20000: 19800 already spent plus a 300 package gives 20100 and shows text 394
            // with the amount spent.
            if (GData.PlayerParams.m_CostOnPoint + m_NowSet.m_IabData.nPrice > 20000)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(394).pString, GData.PlayerParams.m_CostOnPoint));
            }
            else
            {
                ConfirmBuy();
            }
        }
    }
    
    /// <summary>
    /// 确定购买
    /// </summary>
    private void ConfirmBuy()
    {
		// If a purchase of this SKU is already stored, the store is not asked again and the stored
		// list is resent to the server instead.
		InAppBilling iab = m_Iabs.Find( x => x.pProduct == m_NowSet.m_IabData.pSku );
		if(iab == null )
		{
			do
			{
				// The store's answer comes back through onQueryInventoryFinished, the same path as
				// the product query in Open.
				Native.AskToBuy(m_NowSet.m_IabData.pSku, name, "onQueryInventoryFinished");
			}
			while(false);
			
			return;
		}
		
        NetworkTask.PostPacket(GetSendInAppBilling(), this);
    }
    
    public void GetBirthResources()
    {
        CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(395).pString);
    }

    public bool CheckAge(int year,int month,int day )
    {
        //首先讲传递过来的年龄和当前年龄经进行对比，如果大于20，则表示成年
        int age = 0;
        System.DateTime now = System.DateTime.Now;
        // The parts are joined as year-month-day text and parsed back into a DateTime.
        System.DateTime dateTime = System.Convert.ToDateTime(year.ToString()+"-"+month.ToString()+"-"+day.ToString());
        // When the years differ by exactly 20, month and then day decide: a birth date exactly 20
        // years before today returns false, one day earlier returns true; more than 20 years
        // returns true and fewer returns false.
        if((now.Year - dateTime.Year)== 20)
        {
            if(now.Month > dateTime.Month)
            {
                return true;
            }
            else if(now.Month < dateTime.Month)
            {
                return false;
            }
            else
            {
                if(now.Day > dateTime.Day)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else if((now.Year -dateTime.Year)>20)
        {
            return true;
        }
        return false;
    }
    
    //游戏说明
    private void RuleDescriptionA()
    {
        // Returns at once while the global lock is held, so a second tap during a transition opens
        // nothing.
        if (MainScreenControll.g_Lock)
            return;

        MainScreenControll.g_Lock = true;
        RulesHelpControll tWnd = RulesHelpControll.Create();

        //反应事件之GameObject
        tWnd.transform.parent = this.transform;
        tWnd.transform.localPosition = new Vector3(0, 0, 0);
        NGUITools.SetLayer(tWnd.gameObject, this.gameObject.layer);
        tWnd.SetData(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1444).pString,_GAMEDATA_<uint, _STRINGDATA_>.GetData(1444).pString,_GAMEDATA_<uint, _STRINGDATA_>.GetData(1446).pString);

        // The help window is created inactive and handed to MainScreenControll as the next window;
        // Leave starts this window's exit, and TitleLeave ends by calling NextStep.
        tWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = tWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    /// <summary>
    /// Works like RuleDescriptionA but fills the help window from strings 1445 and 1447.
    /// </summary>
    private void RuleDescriptionB()
    {
        if (MainScreenControll.g_Lock)
            return;

        MainScreenControll.g_Lock = true;
        RulesHelpControll tWnd = RulesHelpControll.Create();

        //反应事件之GameObject
        tWnd.transform.parent = this.transform;
        tWnd.transform.localPosition = new Vector3(0, 0, 0);
        NGUITools.SetLayer(tWnd.gameObject, this.gameObject.layer);

        tWnd.SetData(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1445).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1445).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1447).pString);

        tWnd.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = tWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    
    private void OnTimeout()
    {
        // On timeout the labels are refreshed from the stored purchases and the lock is released.
        UpdatePurchaseState();
        MainScreenControll.g_Lock = false;
    }
    
    //无补间动画
    protected override IEnumerator TitleOpen()
    {
        Vector3 MovDis = new Vector3( -370.0f, 0.0f, 0.0f );

        float fStartTime = Time.time;
        while( Time.time - fStartTime < m_MoveSpeed )
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            // Slides from the 370 unit offset back to the start: at factor 0.25 the title is 277.5
            // units left of it.
            m_Title.transform.position = m_TitleStartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos;
        
        yield break;
    }
    
    protected IEnumerator SetMask()
    {
        // Shows the mask, if one is assigned, for ten seconds and then hides it again.
        if( m_Mask != null )
        {
            m_Mask.SetActive(true);
        }
        
        yield return new WaitForSeconds( 10.0f );
        
        if( m_Mask != null )
        {
            m_Mask.SetActive(false);
        }
    }

    //MOVE_TO_LEFT
    protected override IEnumerator TitleLeave()
    {
        Vector3 MovDis = new Vector3( -370.0f, 0.0f, 0.0f );
        
        float fStartTime = Time.time;
        while( Time.time - fStartTime < m_MoveSpeed )
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + MovDis * fFactor;
            
            yield return new WaitForEndOfFrame();
        }
        m_Title.transform.localPosition = m_TitleStartPos + MovDis;
        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        
        // Reset to the start so the next Init records the true resting position.
        m_Title.transform.position = m_TitleStartPos;

        foreach( Transform go in m_Objs )
        {
            go.localPosition = new Vector3( m_OpenX, go.localPosition.y, go.localPosition.z );
        }
        m_MainScreenControll.NextStep();
    }
    
	#endregion
}
