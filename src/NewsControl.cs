/*
 * Builds and animates a news window. Create instantiates the prefab at m_Path and stores its
 * object as m_Instance. Open runs Init, then LoadNews, then the WndOpen coroutine. Init records
 * where the title and menu rest and pushes them 750 units outward, the title to the left and the
 * menu to the right. WndOpen and WndLeave then slide between the resting points and that offset
 * over m_MoveSpeed seconds. LoadNews stacks one button per shown entry under m_NewsList, and each
 * button gets a reference to this window. The open animation releases MainScreenControll.g_Lock
 * when it ends, and the leave animation calls NextStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BuildStatus;
using Oblefen.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class NewsControl : BaseWnd
{
		public GameObject m_NewsTitle;
		public GameObject m_NewsMenu;
		public Transform m_NewsList;
		public GameObject m_Background;
    /// <summary>
    /// Picks which 600-unit page the list starts on, matching the 600-unit button spacing in
    /// LoadNews. For example, ClickIndex 2 puts the draggable panel at y=1200 and centres the clip
    /// window at y=-1200, which shows the third button.
    /// </summary>
    public int ClickIndex;
	    public static string m_Path = "THSGUIEx/NewsWnd/NewsWnd";//UI资源路径
	
	/// <summary>
	/// Resting positions recorded by Init. Both coroutines animate relative to them and reset to
	/// them, so Init must run before either coroutine.
	/// </summary>
	private	Vector3 m_NewsTitleStartPos;
	private	Vector3 m_NewsMenuStartPos;
	
    public static NewsControl Create()
	    {
		    NewsControl Wnd = ((GameObject)GameObject.Instantiate(Resources.Load(m_Path))).GetComponent<NewsControl>();
		    Wnd.m_Instance = Wnd.gameObject;
		    return Wnd;
	    }
    protected override void Init()
	    {
		    //目前位置记录
		    m_NewsTitleStartPos = m_NewsTitle.transform.position;
		    m_NewsMenuStartPos = m_NewsMenu.transform.position;
		
		    //计算移出位置
		    m_NewsTitle.transform.position += (new Vector3(-750,0 ,0));
		    m_NewsMenu.transform.position += (new Vector3(750,0 ,0));
		
		    //控制框架显示
		     m_NewsTitle.SetActive(true);
		     m_NewsMenu.SetActive(true);
		
		
          // The panel offset and the clip range move by the same amount in opposite directions, so
          // the visible area stays in place while the content scrolls. The clip size is 720 by
          // 740.
          m_NewsMenu.GetComponentInChildren<UIDraggablePanel>().transform.localPosition=new Vector3(0f,ClickIndex*600f,0);
          m_NewsMenu.GetComponentInChildren<UIPanel>().clipRange=new Vector4(0,ClickIndex*-600f,720,740);

	    }
    /// <summary>
    /// Three cases. With no instance, a new window is created and opened. If the window exists but
    /// is hidden, it is reopened. Otherwise nothing opens and only the global lock is released.
    /// </summary>
    public override void Resume()
        {
		    if(m_Instance == null)
		    {
		    	NewsControl Control = Create();
		    	Control.Open();
		    }
		    else if(m_Instance != null && m_NewsTitle.activeSelf == false)
		    {
			    Open();
		    }
		    else
		    {
			    MainScreenControll.g_Lock = false;
		    }
	    }
    public override void Open()
	    {
		    // Init must come first: it reads the resting positions before moving the objects out,
		    // and WndOpen slides them back to those positions.
		    Init();
		
		    LoadNews();
		
		    StartCoroutine(WndOpen());
	    }
    public override void Back()//返回主界面
    {
        if (m_MainScreenControll.m_WndStack.Count > 0)
        {
            base.Back();
        }
        else
        {
            m_MainScreenControll.MainPageBtnOnClick();
        }
    }
    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }

    /// <summary>
    /// Keeps only entries whose IsShow is set and sorts them ascending by sort. It then places
    /// button i at local y = -600*i, so the third button sits at -1200.
    /// </summary>
    private void LoadNews()
    {
        Object BtnObj = Resources.Load("THSGUIEx/NewsWnd/NewsBtn");
        List<M2C_DB_GOVERNMENT_DATA> items = new List<M2C_DB_GOVERNMENT_DATA>();
        for (int i = 0; i < GData.PlayerParams.m_GovernmentList.Count; i++)
        {
            if (!GData.PlayerParams.m_GovernmentList.Values[i].IsShow)
                continue;
            items.Add(GData.PlayerParams.m_GovernmentList.Values[i]);
        }
        items.Sort(delegate(M2C_DB_GOVERNMENT_DATA x, M2C_DB_GOVERNMENT_DATA y)
            {
                return x.sort.CompareTo(y.sort);
            }
        );
        for (int i = 0; i < items.Count; i++)
        {
            NewsBtnSet Btn = ((GameObject)GameObject.Instantiate(BtnObj)).GetComponent<NewsBtnSet>();
            Btn.gameObject.transform.parent = m_NewsList;
            Btn.transform.localPosition = new Vector3(0, -600 * i, 0);
            Btn.m_NewsControl = this;
            Btn.SetData(items[i]);
        }

    }
    /// <summary>
    /// Known keywords route to main-screen actions. Any other string is passed to
    /// Application.OpenURL.
    /// </summary>
    public void NewsTouch(string pUrl)
    {
		switch(pUrl)
		{
		case "MAINPAGE":
			m_MainScreenControll.MainPageBtnOnClick();
			break;
		case "HERO":
			m_MainScreenControll.HeroOnClick();
			break;
		case "SHOP":
			m_MainScreenControll.ShopOnClick();
			break;
		case "DRAW":
			m_MainScreenControll.DrawOnClick();
			break;
        case "ACTIVE":
            m_MainScreenControll.DrawOnClick();
            break;
		case "FRIEND":
			m_MainScreenControll.FriendOnClick();
			break;
		case "SET":
			m_MainScreenControll.SetOnClick();
			break;
		default:
            Application.OpenURL(pUrl);
			break;
		}
    }

	/// <summary>
	/// fFactor rises from 0 toward 1 over m_MoveSpeed seconds, and the offset is scaled by
	/// 1-fFactor. Halfway through, the title sits 375 units left of its resting point. The loop
	/// exits before the factor reaches 1, so the positions are snapped afterwards.
	/// </summary>
	protected IEnumerator WndOpen()
	    {
		    Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		    Vector3 MenuMoveDis = new Vector3(750, 0, 0);

		    float fStartTime = Time.time;
		    while(Time.time - fStartTime < m_MoveSpeed)
		    {
			    float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			    m_NewsMenu.transform.position = m_NewsMenuStartPos + MenuMoveDis*(1-fFactor);
			    m_NewsTitle.transform.position = m_NewsTitleStartPos + TitleMoveDis*(1-fFactor);
			    yield return new WaitForEndOfFrame();
		    }
		    m_NewsMenu.transform.position = m_NewsMenuStartPos;
		    m_NewsTitle.transform.position = m_NewsTitleStartPos;

		    MainScreenControll.g_Lock = false;
	    }
	
	/// <summary>
	/// Runs the slide in reverse. After hiding both objects it puts them back at their resting
	/// positions, so the next Init records the right positions.
	/// </summary>
	protected IEnumerator WndLeave()
	    {
		    Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		    Vector3 MenuMoveDis = new Vector3(750, 0, 0);
		
		    float fStartTime = Time.time;
		    while(Time.time - fStartTime < m_MoveSpeed)
		    {
			    float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			    m_NewsMenu.transform.position = m_NewsMenuStartPos + MenuMoveDis*fFactor;
			    m_NewsTitle.transform.position = m_NewsTitleStartPos + TitleMoveDis*fFactor;
			    yield return new WaitForEndOfFrame();
		    }
		    m_NewsMenu.transform.position = m_NewsMenuStartPos + MenuMoveDis;
		    m_NewsTitle.transform.position = m_NewsTitleStartPos + TitleMoveDis;
		    m_NewsTitle.SetActive(false);
		    m_NewsMenu.SetActive(false);
		
		    m_NewsTitle.transform.position = m_NewsTitleStartPos;
		    m_NewsMenu.transform.position = m_NewsMenuStartPos;
		    m_MainScreenControll.NextStep();
	    }
	
}
