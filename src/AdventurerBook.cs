/*
 * Builds and runs a paged hero book window. Open saves the resting positions of the title and
 * menu, fills the CommonList grid with one token per hero in 20-slot pages, then slides the title
 * and menu in. Tokens call back here for the name tip and the detail view, and pass drag and
 * release on to CommonList. TouchBack closes the detail view if it is open and otherwise goes
 * back. Leave and ChangeWnd slide the title and menu out, hide the window and advance the main
 * screen step. ListDrageEffect animates the panel to a target page, and IsMoving blocks
 * overlapping moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;

public class AdventurerBook : BaseWnd {
    public enum Scene
    {
        MAINMENU,
        DETAIL,
        TALK,
        RELATION,
    };

    /// <summary>
    /// Resources path of the prefab that Create instantiates.
    /// </summary>
    public static string m_Path = "THSGUIEx/SetWnd/AdventurerBook";

    public UIPanel m_AdventurerBookPanel;
    Vector3 PhotoPageStartPos, ModelPageStartPos;

    public GameObject m_ListTitle, m_ListMenu;
    /// <summary>
    /// Resting positions saved by Init. The open and leave slides are offsets from these, so Init
    /// must run before either coroutine.
    /// </summary>
    Vector3 ListTitleStartPos, ListMenuStartPos;

    public CommonList m_CommonList;

    public float m_fMoveSpeed = 0.3f;
    public float m_fDragSensitivity = 9f;
    public float m_fPageBtnSensitivity = 2f;

    /// <summary>
    /// Tokens keyed by hero id and refilled on every LoadAdventurer; a repeated id makes
    /// SortedList.Add throw.
    /// </summary>
    SortedList<uint, AdventurerBookToken> m_AdventurerBookToken = new SortedList<uint, AdventurerBookToken>();
    /// <summary>
    /// Current page index. Open resets it to 0, and it moves by MovePage when a slide finishes
    /// without the page-button flag.
    /// </summary>
    int m_nNowPage = 0;


    #region Bool
    /// <summary>
    /// IsPageBtn stops the page indicator and m_nNowPage from changing for one slide and is then
    /// cleared. IsMoving makes ListDrageEffect ignore new requests while a slide runs.
    /// </summary>
    bool IsPageBtn = false, IsMoving = false;
    #endregion

    #region OBJ
    public PageBtnOnControll m_PageBtnOnControll;
    public UIPanel m_ListPanel;

    public HeroDetail m_Detail;
    
    public UILabel m_NameTip;

    public GameObject m_TalkWnd;
    public UILabel m_TalkName, m_TalkContext;
    public UISprite m_TalkPic;
    public UISprite[] m_TalkFeeling;

    public GameObject m_MainMenu;

	/// <summary>
	/// Template cloned once for each real hero in LoadAdventurer.
	/// </summary>
	public AdventurerBookToken m_CachedHeroBookToken;

	public Scene m_NowScene = Scene.MAINMENU;
    #endregion
    
    #region Open
    /// <summary>
    /// Instantiates the prefab and stores its GameObject in m_Instance; the caller still has to
    /// call Open.
    /// </summary>
    public static AdventurerBook Create()
    {
        AdventurerBook Instance = ((GameObject)Object.Instantiate(Resources.Load(m_Path))).GetComponent<AdventurerBook>();
        Instance.m_Instance = Instance.gameObject;
        return Instance;
    }

    protected override void Init()
    {
        ListTitleStartPos = m_ListTitle.transform.position;
        ListMenuStartPos = m_ListMenu.transform.position;

        m_Detail.gameObject.SetActive(false);
    }

    public override void Resume()
    {
    }

    public override void Open()
    {
        // Init runs on every Open, so the saved start positions are wherever the title and menu
        // sit at that moment.
        Init();

        m_nNowPage = 0;

        gameObject.SetActive(true);
        NGUITools.SetActive(m_ListTitle, true);
        NGUITools.SetActive(m_ListMenu, true);

        LoadAdventurer();

 
        
        StartCoroutine(WndOpen());
    }

    #endregion
    #region Funcs
    public override void Leave()
    {
        StartCoroutine(MainLeave("Back"));
    }

	public void TouchBack()
	{
		if (m_Detail.gameObject.activeInHierarchy)
			DetailClose();
		else
			Back();
	}

	public void ChangeWnd(string pNextWnd)
	{
		StartCoroutine(MainLeave(pNextWnd));
	}
   

    void LoadAdventurer()
    {
        m_AdventurerBookToken.Clear();

        int nHeroCount = _GAMEDATA_<uint, _HERODATA_>.GetMaxCount();
        int nPageAmount = 0;
        // Pages hold 20 slots. A partial last page rounds up and zero heroes still gives one page:
        // 45 heroes give 3 pages, 40 give 2.
        if(nHeroCount%20 != 0 || nHeroCount == 0)
        {
            nPageAmount = nHeroCount / 20 + 1;
        }
        else
        {
            nPageAmount = nHeroCount / 20;
        }
        m_CommonList.LoadData(nPageAmount);

        HeroSet tmpHeroSet = GData.dataLoadManager.LoadObject("THSGUIEx/HeroWnd/NullHero").GetComponent<HeroSet>();

        // Always creates a full 20 slots per page, so the last page is padded with placeholders.
        for(int i = 0; i < nPageAmount*20; ++i)
        {          
            int nPage = i / 20;
            int nPagePos = i % 20;
            //即每页一共4行×5列，列的遍历是先顺序遍历5列，再遍历下一行
            int nTrueIndex = nPage * 20 + (nPagePos % 4 * 5 + nPagePos / 4);
            _HERODATA_ tmpHeroData = _GAMEDATA_<uint, _HERODATA_>.GetByIndex(nTrueIndex);

            GameObject ObjectSet = null;

            // With no heroes, every slot is an empty HeroSet placeholder that still passes drags
            // on to the list.
            if(nHeroCount == 0)
            {
                ObjectSet = Instantiate(tmpHeroSet.gameObject) as GameObject;
                ObjectSet.GetComponent<HeroSet>().m_DragFunc = new HeroSet.Drag(m_CommonList.Drag);
                ObjectSet.GetComponent<HeroSet>().m_ReleaseFunc = new HeroSet.Release(m_CommonList.Release);
            }
            else if (nTrueIndex < nHeroCount && tmpHeroData != null)
            {               
                TELRELIN.Network.Protocols.GameClient.GameServer.DB_HEROBOOK_DATA heroBook = null;
                GData.PlayerParams.m_HeroBookList.TryGetValue(tmpHeroData.id, out heroBook);

                AdventurerBookToken tmpToken = Instantiate(m_CachedHeroBookToken) as AdventurerBookToken;
                // The token gets a one-based number, so slot 0 shows 1.
                tmpToken.SetData(nTrueIndex+1, tmpHeroData, heroBook);
                tmpToken.m_AdventurerBook = this;
                m_AdventurerBookToken.Add(tmpHeroData.id, tmpToken);
                ObjectSet = tmpToken.gameObject;
                ObjectSet.SetActive(true);

                tmpToken.m_DragFunc = new AdventurerBookToken.Drag(m_CommonList.Drag);
                tmpToken.m_ReleaseFunc = new AdventurerBookToken.Release(m_CommonList.Release);
            }
            else
            {
                ObjectSet = Instantiate(tmpHeroSet.gameObject) as GameObject;
                ObjectSet.GetComponent<HeroSet>().m_DragFunc = new HeroSet.Drag(m_CommonList.Drag);
                ObjectSet.GetComponent<HeroSet>().m_ReleaseFunc = new HeroSet.Release(m_CommonList.Release);                            
            }
            
            // Placement uses nTrueIndex: 140 units per column, -137 per row and 700 per page. For
            // example, index 27 lands at x=700+2*140=980, y=-137.
            ObjectSet.transform.parent = m_CommonList.m_Grid.transform;            
            ObjectSet.transform.localPosition = new Vector3(nPage * 700 + (nTrueIndex % 5) * 140, (nTrueIndex / 5) % 4 * (-137), 0);
            // Prefixing the slot index gives each clone a distinct name.
            ObjectSet.name = nTrueIndex.ToString() + ObjectSet.name;
        }
    }

    public void showNameTip(string pName)
    {
        // While a tip is showing, new requests are ignored until TipOff hides it one second later.
        if (!m_NameTip.gameObject.activeSelf)
        {
            // NGUI colour markup shows the name in red.
            m_NameTip.text = "[FF0000]" + pName + "[-]";
            m_NameTip.gameObject.SetActive(true);
            StartCoroutine(TipOff(1.0f));
        }
    }

    IEnumerator TipOff(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        m_NameTip.gameObject.SetActive(false);
    }

    public void DetailOpen(_HERODATA_ HeroData, TELRELIN.Network.Protocols.GameClient.GameServer.DB_HEROBOOK_DATA HeroBookData)
    {
        m_MainMenu.SetActive(false);
        m_Detail.gameObject.SetActive(true);

        m_Detail.SetData(HeroData);
        m_NowScene = Scene.DETAIL;
    }

    void DetailClose()
    {
        NGUITools.SetActive(m_MainMenu, true);
        // Turns the main camera back on when returning to the list.
        GData.m_CameraMain.gameObject.SetActive(true); 
        
        m_Detail.gameObject.SetActive(false); 
        m_NowScene = Scene.MAINMENU;
    }
    #endregion

    #region Editer Added
    IEnumerator WndOpen()
    {
        Vector3 TitleMovDis = new Vector3(-750, 0, 0);
        Vector3 MenuMovDis = new Vector3(+750, 0, 0);

        float fStartTime = Time.time;
        // Each frame moves the title and menu from 750 units off toward their rest positions by
        // the elapsed fraction. At 0.15 s with m_fMoveSpeed 0.3 they are 375 units out.
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * (1 - fFactor);
            m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }
        // The loop ends before the factor reaches 1, so the final positions are set exactly here.
        m_ListTitle.transform.position = ListTitleStartPos;
        m_ListMenu.transform.position = ListMenuStartPos;
    }

    IEnumerator MainLeave(string pNextWnd)
    {
        Vector3 TitleMovDis = new Vector3(-750, 0, 0);
        Vector3 MenuMovDis = new Vector3(+750, 0, 0);

        float fStartTime = Time.time;
        // Mirror of WndOpen: moves from the rest positions to 750 units off, then snaps to the end
        // after the loop.
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis * fFactor;
            m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_ListTitle.transform.position = ListTitleStartPos + TitleMovDis;
        m_ListMenu.transform.position = ListMenuStartPos + MenuMovDis;

        // Only after the window is hidden does NextStep hand control back to the main screen.
        NGUITools.SetActive(m_ListTitle, false);
        NGUITools.SetActive(m_ListMenu, false);
        gameObject.SetActive(false);
        m_MainScreenControll.NextStep();
    }

    IEnumerator ListDrageEffect(Vector3 GoToPosition, int MovePage)
    {
        if (!IsMoving)
        {
            IsMoving = true;
            // Only X changes: the panel slides from its current X to GoToPosition.x.
            Vector3 MovDis = new Vector3(GoToPosition.x - m_AdventurerBookPanel.gameObject.transform.localPosition.x, 0, 0);

            // The page indicator moves 30 units per page, so MovePage -1 shifts it 30 to the left.
            Vector3 BtnMovDis = new Vector3(MovePage * 30, 0, 0);
            Vector3 StartPos = m_AdventurerBookPanel.gameObject.transform.localPosition;
            Vector3 BtnStartPos = m_PageBtnOnControll.gameObject.transform.localPosition;
            float fStartTime = Time.time;

            while (Time.time - fStartTime < m_fMoveSpeed)
            {
                float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
                m_AdventurerBookPanel.gameObject.transform.localPosition = StartPos + MovDis * fFactor;
                // Clip range X is set to the negative of the panel X, so the clipped window stays
                // over the same area while the content slides.
                m_AdventurerBookPanel.clipRange = new Vector4(-m_AdventurerBookPanel.gameObject.transform.localPosition.x, m_AdventurerBookPanel.clipRange.y, m_AdventurerBookPanel.clipRange.z, m_AdventurerBookPanel.clipRange.w);
                if (!IsPageBtn)
                {
                    m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis * fFactor;
                }
                yield return new WaitForEndOfFrame();
            }
            
            if (!IsPageBtn)
            {
                m_PageBtnOnControll.gameObject.transform.localPosition = BtnStartPos + BtnMovDis;
                m_nNowPage += MovePage;
            }

            // The page-button flag covers a single slide only.
            IsPageBtn = false;

            // Snaps the panel and its clip range to the exact target, because the last loop frame
            // stops short of factor 1.
            m_AdventurerBookPanel.gameObject.transform.localPosition = StartPos + MovDis;
            m_AdventurerBookPanel.clipRange = new Vector4(-m_AdventurerBookPanel.gameObject.transform.localPosition.x, m_AdventurerBookPanel.clipRange.y, m_AdventurerBookPanel.clipRange.z, m_AdventurerBookPanel.clipRange.w);
            IsMoving = false;
        }
    }
    #endregion
}
