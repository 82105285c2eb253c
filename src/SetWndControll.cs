/*
 * Settings menu window built on BaseWnd. Open chooses which menu buttons are shown, stacks them
 * 160 units apart into m_Objs and then calls base.Open. The title is animated by the TitleOpen and
 * TitleLeave overrides. Most menu handlers create a target window under this one, hide it, store
 * it with LOAD_NEXT_WND in m_MainScreenControll, and call Leave; TitleLeave then calls NextStep.
 * The account-binding handlers open an external URL and name a callback coroutine on this object
 * by string. Each callback parses the returned query, extracts a user id, and posts either
 * C2M_AccountLock with a prefixed id or C2M_MKCheck. The M2C_MKCheck reply drives a second dialog,
 * which either locks the account or switches to another and restarts login.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.ImageServer;
using Oblefen.Network;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;
using System.IO;
using Oblefen.Tasks;
///<summary> 设置界面 </summary>
public class SetWndControll : BaseWnd 
{  
    public static string m_Path = "THSGUIEx/SetWnd/SetWnd";//UI资源路径
    public GameObject m_Title;//标题
    public GameObject m_Menu;//菜单

    /// <summary>
    /// Open toggles entries 1, 6, 7 and 8, so the array needs at least nine entries. The order of
    /// the array is the display order.
    /// </summary>
    public GameObject[] m_ButtonList;

    public AdventurerBook m_AdventurerBook;

    /// <summary>
    /// Recorded in Init. TitleOpen and TitleLeave animate relative to it and reset to it.
    /// </summary>
    private	Vector3 m_TitleStartPos;
    public static SetWndControll Create()
    {
        SetWndControll Wnd = ((GameObject)GameObject.Instantiate(Resources.Load(m_Path))).GetComponent<SetWndControll>();
        Wnd.m_Instance = Wnd.gameObject;
        return Wnd;
    }

    protected override void Init()
    {
        //目前位置记录
        m_TitleStartPos = m_Title.transform.position;

        //计算移出位置
        m_Title.transform.position += ((new Vector3(-750f, 0f, 0f)));
        // Moves every collected menu transform to x = m_LeaveX, keeping its y and z. TitleLeave
        // later returns them to m_OpenX.
        foreach (Transform t in m_Objs)
        {
            t.localPosition = new Vector3(m_LeaveX, t.localPosition.y, t.localPosition.z);
        }

        //控制框架显示   
        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }

    /// <summary>
    /// Same three cases as the other windows. With no instance, a new window is created and opened.
    /// If the title is hidden, the window is reopened. Otherwise only g_Lock is released.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            SetWndControll Control = Create();
            Control.Open();
        }
        else if (m_Instance != null && m_Title.activeSelf == false)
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
        
        M2C_DB_GOVERNMENT_DATA item = new M2C_DB_GOVERNMENT_DATA();
        // Button 1 is shown only when entry key 2 exists and its uPic is not 1. TryGetValue
        // overwrites the preset item.
        m_ButtonList[1].SetActive(GData.PlayerParams.m_GovernmentList.TryGetValue(2, out item) && item.uPic != 1);
        m_ButtonList[6].SetActive(true);
        m_ButtonList[7].SetActive(false);
        m_ButtonList[8].SetActive(false);
        int showcount = 0;
        // m_Objs is rebuilt on every Open, so only buttons active in the hierarchy are laid out.
        // If buttons 0, 2 and 3 are active, they get y values of 0, -160 and -320.
        m_Objs.Clear();
        for (int i = 0; i < m_ButtonList.Length; i++)
        {
            if (m_ButtonList[i].activeInHierarchy)
            {
                m_ButtonList[i].transform.localPosition = new Vector3(0f, -160f * showcount++, 0f);
                m_Objs.Add(m_ButtonList[i].transform);
            }
        }


        // The init request is posted only while the local hero book list is empty.
        if (GData.PlayerParams.m_HeroBookList.Count == 0)
        {
            C2M_RequestInitAdventurerBook protocol = new C2M_RequestInitAdventurerBook();
            NetworkTask.PostPacket(protocol);
        }

        // Called last, after the button layout and m_Objs are ready.
        base.Open();
    }



    private void News()
    {
        NewsControl News = NewsControl.Create();
        News.transform.parent = transform;
        // Hides the news window's own background, because it is shown as a child of this window.
        News.m_Background.SetActive(false);
        m_MainScreenControll.m_NextWnd = News;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        Leave();
    }

    private void InputVItemNo()
    {
        VItemControll Control = VItemControll.Create();
        Control.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = Control;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        Leave();
    }

    private void HeroBook()
    {
        AdventurerBook Book = AdventurerBook.Create();
        Book.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = Book;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        // Unlike most handlers, this one also asks the main screen to unload assets when switching
        // windows; Story does the same.
        m_MainScreenControll.m_bNeedUnloadAssets = true;
        Leave();
    }

    private void Story()
    {
        StoryWndControll Control = StoryWndControll.Create();
        Control.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = Control;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        m_MainScreenControll.m_bNeedUnloadAssets = true;
        Leave();
    }

    private void System()
    {
        SystemControll Control = SystemControll.Create();
        Control.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = Control;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        Leave();
    }

    private void Helps()
    {
        HelpControl Control = HelpControl.Create();
        Control.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = Control;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        Leave();
    }

    private void ContinueCode()//玩家数据继承
    {

        ContinueCodeControl Control = ContinueCodeControl.Create();
        Control.transform.parent = transform;
        m_MainScreenControll.m_NextWnd = Control;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        Leave();
    }


    private void FaceBookAccountLock()
    {

        // Accounts already starting with fb_ or gl_ get an information dialog and stop here.
        // Otherwise a yes/no dialog is shown, and confirming runs IsOK.
        if (GData.g_pAccount.StartsWith("fb_") || GData.g_pAccount.StartsWith("gl_"))
        {
            CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)713).pString);
            return;
        }

        CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)715).pString, IsOK);
    }

    private void GoogleAccountLock()
    {
        if (GData.g_pAccount.StartsWith("fb_") || GData.g_pAccount.StartsWith("gl_"))
        {
            CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)713).pString);
            return;
        }

        CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)718).pString, IsOK2);
    }

    private void MKAccountLock()
    {
        // The callback is named by the string "OnBindMK" on this object's name, so renaming that
        // coroutine or the object breaks the link.
        TELRELIN.Native.OpenUrl(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)257).pString, name, "OnBindMK", "openid.mode=id_res");
    }


    private void ReportMailWnd()
    {
        // Returns early while g_Lock is set and sets the lock before building the help window, so
        // repeated taps do not stack windows.
        if (MainScreenControll.g_Lock) return;
        MainScreenControll.g_Lock = true;


        RulesHelpControll Wnd = RulesHelpControll.Create();
        Wnd.transform.parent = transform;
        Wnd.SetData(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)267).pString, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)267).pString, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)268).pString);
        // Routes the help window's button to ReportMail.
        Wnd.m_ClickFunc = ReportMail;
        Wnd.m_ReportMailBtn.SetActive(true);
        Wnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    public void ReportMail(RulesHelpControll NowSet)
    {
        string MailTi = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)264).pString;
        // Builds a mailto URI whose address comes from string entry 264, with an empty subject and
        // body.
        Application.OpenURL("mailto:" + MailTi + "?subject=&body=");
    }

    /// <summary>
    /// Takes the main-bulletin entry with the latest lStartTime and shows it only if ServerTime
    /// falls within its start and end, inclusive. Start 100 and end 200 show at server time 150 and
    /// return at 250. Older active bulletins are not considered.
    /// </summary>
    private void ShowMainBulletin()
    {
        List<M2C_DB_GOVERNMENT_DATA> items = new List<M2C_DB_GOVERNMENT_DATA>();
        foreach (M2C_DB_GOVERNMENT_DATA item in GData.PlayerParams.m_GovernmentList.Values)
        {
            if (item.IsMainBulletun == false)
                continue;
            items.Add(item);
        }
        items.Sort(delegate(M2C_DB_GOVERNMENT_DATA x, M2C_DB_GOVERNMENT_DATA y)
            {
                return y.lStartTime.CompareTo(x.lStartTime);
            }
        );
        if (items.Count == 0)
            return;
        if (items[0].lEndTime < GData.ServerTime || items[0].lStartTime > GData.ServerTime)
            return;

        ShowTextControll Control = ShowTextControll.Create();
        Control.gameObject.transform.parent = gameObject.transform;
        Control.SetData(items[0].title, items[0].content);
        Control.StartOpen(false);
    }

    private bool IsOK()
    {
        // Opens the login URL from string entry 250 and asks for the result to be delivered to
        // OnBindFacebook on this object.
        TELRELIN.Native.OpenUrl(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)250).pString, name, "OnBindFacebook", "access_token=");
        return true;
    }
    private bool IsOK2()
    {
        TELRELIN.Native.OpenUrl(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)251).pString, name, "OnBindGoogle", "access_token=");
        return true;
    }
    /// <summary>
    /// Without an access_token in the returned query it stops before any loading indicator appears.
    /// </summary>
    IEnumerator OnBindFacebook(string ReceivedCode)
    {
        Hashtable table = TELRELIN.Utility.ParseQuery(ReceivedCode);
        if (table.ContainsKey("access_token") == false)
            yield break;

        // Creates a loading indicator with no time limit. The HTTP error path and the missing-id
        // path below both destroy it before stopping.
        NowLoading.CreateNowLoading(float.MaxValue);
        // Queries the graph "me" endpoint with the token and reads "id" from the JSON reply.
        WWW www = new WWW(GData.FacebookGraphURL + "me?access_token=" + table["access_token"]);
        yield return www;

        if (www.error != null && www.error != string.Empty)
        {
            NowLoading.DestroyNowLoading();
            yield break;
        }
        JObject o = JObject.Parse(www.text);
        JToken jt_id = null;
        if (o.TryGetValue("id", out jt_id) == false)
        {
            NowLoading.DestroyNowLoading();
            yield break;
        }


        C2M_AccountLock protocol = new C2M_AccountLock();
        // Lock type 1 pairs with the "fb_" prefix, Google with type 2 and "gl_", and this third
        // binding with type 3 and "mk_". These prefixes are what the account-lock handlers check.
        protocol.cLockType = 1;
        protocol.pLockID = "fb_" + jt_id.ToString();
        NetworkTask.PostPacket(protocol);
    }
    IEnumerator OnBindGoogle(string ReceivedCode)
    {
        Hashtable table = TELRELIN.Utility.ParseQuery(ReceivedCode);
        if (table.ContainsKey("access_token") == false)
            yield break;

        NowLoading.CreateNowLoading(float.MaxValue);
        WWW www = new WWW(GData.GoogleApiURL + "oauth2/v1/userinfo?access_token=" + table["access_token"]);
        yield return www;

        if (www.error != null && www.error != string.Empty)
        {
            NowLoading.DestroyNowLoading();
            yield break;
        }
        JObject o = JObject.Parse(www.text);
        JToken jt_id = null;
        if (o.TryGetValue("id", out jt_id) == false)
        {
            NowLoading.DestroyNowLoading();
            yield break;
        }

        C2M_AccountLock protocol = new C2M_AccountLock();
        protocol.cLockType = 2;
        protocol.pLockID = "gl_" + jt_id.ToString();
        NetworkTask.PostPacket(protocol);
    }

    /// <summary>
    /// Unescapes the reply and parses the text after its first '?' as a query. It then keeps the
    /// part of openid.identity after its last '/', so "a/b/xyz" yields "xyz".
    /// </summary>
    IEnumerator OnBindMK(string ReceivedCode)
    {
        UnityEngine.Debug.Log("ReceivedCode length = " + (ReceivedCode == null ? 0 : ReceivedCode.Length) + "\n");
        string Rechange = WWW.UnEscapeURL(ReceivedCode);
        UnityEngine.Debug.Log("Rechange length = " + (Rechange == null ? 0 : Rechange.Length) + "\n");
        int Index = Rechange.IndexOf('?');
        if (Index < 0)
        {
            UnityEngine.Debug.Log("Rechange Not Find '?'\n");
            yield break;
        }
        UnityEngine.Debug.Log("index = " + Index);
        Hashtable table = TELRELIN.Utility.ParseQuery(Rechange.Substring(Index + 1));
        if (table.ContainsKey("openid.identity") == false)
        {
            UnityEngine.Debug.Log("table ContainsKey(openid.identity) false\n");
            yield break;
        }

        Index = table["openid.identity"].ToString().LastIndexOf('/');
        if (Index < 0)
        {
            UnityEngine.Debug.Log("Rechange Not Find '/'\n");
            yield break;
        }

        NowLoading.CreateNowLoading(float.MaxValue);

        C2M_MKCheck protocol = new C2M_MKCheck();
        protocol.MKID = table["openid.identity"].ToString().Substring(Index + 1);
        NetworkTask.PostPacket(protocol);
    }

    /// <summary>
    /// Set by BindMKRepsonse and read by the confirm callbacks IsOK3 and IsOK4. It stays empty
    /// until a reply arrives.
    /// </summary>
    private string m_MKID = string.Empty;
    public void BindMKRepsonse(M2C_MKCheck protocol)
    {
        m_MKID = protocol.MKID;
        // If the id is already bound, the dialog leads to IsOK4, which switches to that account.
        // Otherwise it leads to IsOK3, which locks the current account to it.
        if (protocol.IsBind)
        {
            CommonAskWnd.CreateCommonYesNoWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)753).pString, IsOK4);
        }
        else
        {
            CommonAskWnd.CreateCommonYesNoWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)752).pString, IsOK3);
        }
    }

    private bool IsOK3()
    {
        // Does nothing when no id has been received yet.
        if (m_MKID == string.Empty)
        {
            return true;
        }

        C2M_AccountLock protocol = new C2M_AccountLock();
        protocol.cLockType = 3;
        protocol.pLockID = "mk_" + m_MKID;
        NetworkTask.PostPacket(protocol);

        return true;
    }

    private bool IsOK4()
    {
        // The new account id is saved under the PlayerPrefs key "Account". Change then runs on
        // GData.gameMainObject, so the coroutine's lifetime follows that object rather than this
        // window.
        GData.g_pAccount = "mk_" + m_MKID;
        PlayerPrefs.SetString("Account", GData.g_pAccount);

        GData.gameMainObject.StartCoroutine(Change());

        return true;
    }
    /// <summary>
    /// Same interpolation as the window slides. With m_MoveSpeed 0.5, the factor is 0.5 at 0.25
    /// seconds and the title sits 375 units left of its rest. The final assignment snaps it
    /// exactly.
    /// </summary>
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);


        float StartTime = Time.time;
        while (Time.time - StartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - StartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - Factor);
            yield return new WaitForEndOfFrame();
        }
        m_Title.transform.position = m_TitleStartPos;
        yield break;
    }
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);


        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float Factor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * Factor;
            yield return new WaitForEndOfFrame();
        }
        // After the slide, both objects are hidden and reset: the title goes back to its rest and
        // the menu items to m_OpenX. This gives the next Init a known starting state before
        // NextStep runs.
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        m_Title.transform.position = m_TitleStartPos;
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }
        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// Shows the switching overlay, removes any loading indicator, releases MainTask and starts
    /// login. It then waits frame by frame until the main screen instance exists before running the
    /// switching coroutine.
    /// </summary>
    IEnumerator Change()
    {
        Switching.CreateSwitching(false);

        if (NowLoading.g_Instance != null)
        {
            Destroy(NowLoading.g_Instance.gameObject);
        }

        GData.ReleaseTask(TaskType.MainTask);
        GData.gameMainObject.StartCoroutine(TitleTask.C2A_Login());
        while (MainScreenControll.g_Instance == null)
        {
            yield return null;
        }

        GData.gameMainObject.StartCoroutine(Switching.g_Instance.Co());
        yield break;
    }
}
