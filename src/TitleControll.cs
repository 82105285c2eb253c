/*
 * Runs the title screen. On start it may download a connection list from a front URL, then builds
 * a server button list filtered by the current server type, selects the first match and animates
 * the logo. Players sign in through Facebook, Google, a continue code or a 1758 account flow. Each
 * successful social or 1758 route stores a prefixed account string in GData.g_pAccount and calls
 * TouchClick, which hands control to TitleTask.TitleClick. The 1758 coroutines sign every request
 * with a SHA-256 hex hash of concatenated fields ending in the key, and chain through an otp:
 * login or register returns one, which feeds either the account-info call or the change-password
 * panel.
 */
using UnityEngine;
using System;
using System.Collections;
using Oblefen.Tasks;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Xml;
using Facebook;
using Newtonsoft.Json.Linq;

public class TitleControll : MonoBehaviour {
	public GameObject   m_Touch;
	public GameObject	m_Logo;
	public GameObject   m_SelectServer;
	public GameObject   m_Menu;
	public GameObject   m_BG01;
	public GameObject   m_BG02;
	public GameObject   m_MenuTitle;
	public GameObject   m_Server;
	public GameObject   m_ServerMenu;
	public GameObject   m_ContinueCodeBtn;
	public GameObject   m_ContinueCode;

	public GameObject   m_FBBtn;
	public GameObject   m_GoogleBtn;
	
	public UISprite		m_LogoSprite;
	public UILabel		m_ServerNow;
	public UILabel		m_Version;
	
	public UIInput		m_ContinueCodeID;
	public UIInput		m_ContinueCodePassWord;

    private bool                    LoadConnectionSuccess = false;
    /// <summary>
    /// Static backing store, so the selected connection is shared by every instance and survives
    /// scene objects.
    /// </summary>
    protected static TELRELIN.GameData._CONNECTION_ _ConnectionData = null;

    //Global
    [HideInInspector]
    public static WWW               m_Connection = null;
    /// <summary>
    /// The setter compares references. Assigning a different connection clears
    /// NetworkTask.m_MapConnectionMsg, while reassigning the same instance keeps that cached
    /// message.
    /// </summary>
    public static TELRELIN.GameData._CONNECTION_ m_ConnectionData
    {
        get
        {
            return _ConnectionData;
        }
        set
        {
            if (_ConnectionData != value)
            {
                TELRELIN.NetworkTasks.NetworkTask.m_MapConnectionMsg = null;
            }
            _ConnectionData = value;
        }
    }

    // *********************************1758  start
    public TitleTask m_TitleTask;
    public GameObject m_1758Login;
    public GameObject m_1758ChangePW;
    public GameObject m_1758Register;
    public GameObject m_1758QuickRegister;

    public UILabel m_1758QuickRegisterAccount;
    public UILabel m_1758QuickRegisterPassword;

    public UILabel m_1758ChangePWAccount;
    public UILabel m_1758ChangePWOldPW;
    public UIInput m_1758ChangePWNewPW;
    public UIInput m_1758ChangePWRepeatPW;

    public UIInput m_1758RegisterAccount;
    public UIInput m_1758RegisterPW;
    public UIInput m_1758RegisterRepeatPW;

    public UIInput m_1758LgoinAccount;
    public UIInput m_1758LgoinPW;

    /// <summary>
    /// These 1758 settings are filled in Awake and read by the request coroutines below. The key is
    /// appended last to every hash input but never sent itself.
    /// </summary>
    private string m_1758FACID = string.Empty;
    private string m_1758USERIPDEFAULT = string.Empty;
    private string m_1758KEY = string.Empty;
    private string m_1758LOGINAPI = string.Empty;
    private string m_1758GETACCOUNTINFOAPI = string.Empty;
    private string m_1758QUICKREGISTERACCANDPWDAPI = string.Empty;
    private string m_1758JOINAPI = string.Empty;
    private string m_1758CHANGEPASSWDAPI = string.Empty;

    /// <summary>
    /// Credentials produced by the quick-register call. OnClick1758QuickRegDiaLoginBtn and
    /// QuickRegisterChangePW read them, so both do nothing useful until that call has succeeded.
    /// </summary>
    private string m_1758Account = string.Empty;
    private string m_1758Password = string.Empty;
    /// <summary>
    /// Otp kept for the change-password panel. It is set only when a join or login call runs in
    /// change-password mode, and Change refuses to proceed while it is empty.
    /// </summary>
    private string m_1758Otp = string.Empty;
    // *********************************1758  end

	void Awake()
	{
        // Both the placeholder and the actual text get the localized prompt, so the inputs open
        // already holding the prompt string as their content.
        m_ContinueCodeID.defaultText = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.TITLE_CONTINUE_CODE_INPUT_NAME).pString;
        m_ContinueCodeID.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.TITLE_CONTINUE_CODE_INPUT_NAME).pString;
        m_ContinueCodePassWord.defaultText = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.TITLE_CONTINUE_CODE_INPUT_PASSSWORD).pString;
        m_ContinueCodePassWord.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.TITLE_CONTINUE_CODE_INPUT_PASSSWORD).pString;

        // *********************************1758 
        m_1758FACID = "YOUR_FAC_ID";
        // This fixed user-ip value goes into the join, login and change-password queries and their
        // hashes. send1758Login sends the device's real IP instead.
        m_1758USERIPDEFAULT = "1758";

        // beta
        m_1758KEY = "YOUR_API_KEY";
        // All five endpoints are GData.MemberApiURL plus a fixed path, so changing that base
        // redirects every 1758 call at once.
        m_1758LOGINAPI = GData.MemberApiURL + "MemberCenterServiceForSDK/Account/LoginForFac";
        m_1758GETACCOUNTINFOAPI = GData.MemberApiURL + "MemberCenterServiceForSDK/Account/GetAccountInfo";
        m_1758QUICKREGISTERACCANDPWDAPI = GData.MemberApiURL + "MemberCenterServiceForSDK/Account/GenAccountForFac";
        m_1758JOINAPI = GData.MemberApiURL + "MemberCenterServiceForSDK/Account/JoinForFac";
        m_1758CHANGEPASSWDAPI = GData.MemberApiURL + "MemberCenterServiceForSDK/Account/ChangePasswordForFac";

        // *********************************1758 
    }

	// Use this for initialization
	IEnumerator Start () {
        // The remote connection list is fetched only when a front URL is set, the setting type is
        // Patch and the first parameter of price entry 52 equals 1. Otherwise the locally loaded
        // connection table is used as is.
        if (GData.HttpFrontURL != string.Empty &&
            GData.g_SettingType == GData.SettingType.Patch &&
            TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._PRICEDATA_>.GetData(52).nParam[0] == 1)
        {
            StartCoroutine(LoadConnection());
            // Polls once per frame. The flag is set only on a successful load, and a failed load's
            // dialog restarts LoadConnection, so Start waits here until some download succeeds.
            while (!LoadConnectionSuccess)
                yield return null;
            m_ContinueCodeBtn.SetActive(true);
            m_Touch.SetActive(true);
        }
        else
        {
            m_ContinueCodeBtn.SetActive(true);
            m_Touch.SetActive(true);
        }

		m_Version.text = TELRELIN.Native.GetVersionName();

		int count = 0;
		// There is no upper bound. The loop stops at the first null from GetByIndex, so entries
		// after a missing index are never listed.
		for (int i = 0; ; ++i)
		{
            TELRELIN.GameData._CONNECTION_ ConnectionData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CONNECTION_>.GetByIndex(i);
			if (ConnectionData == null)
				break;
			
			// Hides an entry whose flag for the active server type is zero. A server type not
			// named in this chain filters nothing.
			if (GData.g_ServerType == GData.SERVERTYPE.FY && ConnectionData.cFY == 0)
				continue;
			else if (GData.g_ServerType == GData.SERVERTYPE.TW_TEST && ConnectionData.cTW_TEST == 0)
				continue;
			else if (GData.g_ServerType == GData.SERVERTYPE.TW && ConnectionData.cTW == 0)
				continue;
			else if (GData.g_ServerType == GData.SERVERTYPE.JP_TEST && ConnectionData.cJP_TEST == 0)
				continue;
			else if (GData.g_ServerType == GData.SERVERTYPE.JP && ConnectionData.cJP == 0)
				continue;

			GameObject Server = Instantiate(Resources.Load("THSGUIEx/TitleWnd/Server")) as GameObject;
			Server.transform.parent = m_ServerMenu.transform;
			// count counts shown entries, not table rows, so skipped rows leave no gaps. For
			// example, the third visible server sits at y = -100.
			Server.transform.localPosition = new Vector3(0, -50 * count, -30);
			
			ServerSet ServerSetData = Server.GetComponent<ServerSet>();
			ServerSetData.m_ServerName.text = ConnectionData.pName;
			
			ServerSetData.m_ConnectionData = ConnectionData;
			ServerSetData.m_TitleControll = this;
			
			// The first visible entry becomes the current selection through the m_ConnectionData
			// setter. If no entry passes the filter, the previous selection and label stay
			// unchanged.
			if (count == 0)
			{
				m_ServerNow.text = ConnectionData.pName;
				m_ConnectionData = ConnectionData;
			}

			++count;
		}
		Debug.Log ("SelectConnectionData_Final");

		StartCoroutine(ShowLogo());
	}

    /// <summary>
    /// Three timed phases. The logo drops in from 1000 units above over 0.5 s, squashes to half
    /// height over 0.1 s, then restores its scale over 0.1 s while hopping up to 50 units and back.
    /// </summary>
    IEnumerator ShowLogo()
    {
		Vector3 pos = m_Logo.transform.position;

		float time = Time.time;
		while (Time.time - time < 0.5f)
		{
			// The offset is cos of the elapsed fraction times π/2, times 1000. At 0.25 s the
			// fraction is 0.5 and the offset is cos(π/4)·1000 ≈ 707; it reaches 0 at 0.5 s.
			m_Logo.transform.position = pos + Vector3.up * Mathf.Cos((Time.time - time) / 0.5f * Mathf.PI / 2) * 1000;
            yield return null;
		}
		// The last frame usually stops short of the end time, so the position is snapped exactly
		// to the start.
		m_Logo.transform.position = pos;

		Vector3 scale = m_Logo.transform.localScale;

		time = Time.time;
		while (Time.time - time < 0.1f)
		{
            // sin eases from the original scale toward half height. At 0.05 s the weight is
            // sin(π/4) ≈ 0.71, so y is about 0.65 of the original.
            m_Logo.transform.localScale = Vector3.Lerp(
				scale,
				new Vector3(scale.x, scale.y / 2, scale.z),
				Mathf.Sin((Time.time - time) / 0.1f * Mathf.PI / 2));
            yield return null;
		}

		time = Time.time;
		while (Time.time - time < 0.1f)
		{
            m_Logo.transform.localScale = Vector3.Lerp(
				scale,
				new Vector3(scale.x, scale.y / 2, scale.z),
				Mathf.Cos((Time.time - time) / 0.1f * Mathf.PI / 2));

			// sin(π·fraction) rises to 1 at the phase midpoint and falls back to 0, giving a
			// single 50-unit hop.
			m_Logo.transform.position = pos + Vector3.up * Mathf.Sin((Time.time - time) / 0.1f * Mathf.PI) * 50;
            yield return null;
		}
		// Snaps both values, because the final frame of the loop can leave a small leftover squash
		// or offset.
		m_Logo.transform.position = pos;
		m_Logo.transform.localScale = scale;

        yield break;
	}

	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A yes/no dialog with localized title and text. IsQuit runs on yes, and no is passed
            // as null.
            CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.POPUP_TITLE_NOTICE).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.ESCAPEGAME).pString, IsQuit, null);
        }
	}

    bool IsQuit()
    {
        // Ends the app by killing its own process.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
        return true;
    }

	/// <summary>
	/// This is the shared handoff after the Facebook, Google and 1758 sign-ins have set
	/// GData.g_pAccount.
	/// </summary>
	void TouchClick()
	{
		m_TitleTask.TitleClick();
	}
	
	public void OpenServerMenu()
	{
		// Each panel flips its own active state. Starting with one of them shown, a call swaps
		// which one is visible.
		m_Menu.SetActive(!m_Menu.activeSelf);
		m_SelectServer.SetActive(!m_SelectServer.activeSelf);
	}

    public IEnumerator onBundleAccountFaceBook()
    {
        // The overlay is given a float.MaxValue duration, so it stays until DestroyNowLoading is
        // called. Each early exit below calls it.
        NowLoading.CreateNowLoading(float.MaxValue, null);
        bool wait = true;
        if (!FB.IsInitialized)
        {
            // The init callback only clears wait. Success is judged afterwards by
            // FB.IsInitialized.
            FB.Init(delegate 
            { 
                wait = false; 
            },
            TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.FACEBOOK_URL).pString,
            delegate(bool shown) 
            {
                Time.timeScale = shown ? 1 : 0;
            });
            while (wait)
                yield return null;
            // If initialization did not succeed, the flow ends with no message to the user.
            if (!FB.IsInitialized)
            {
                NowLoading.DestroyNowLoading();
                yield break;
            }
        }

        wait = true;
        if (!FB.IsLoggedIn)
        {
            // Requests the publish_actions permission. As with Init, the callback only ends the
            // wait and FB.IsLoggedIn decides the outcome.
            FB.Login("publish_actions", delegate(FBResult result) 
            {
                wait = false;
            });
            while (wait)
                yield return null;
            if (!FB.IsLoggedIn)
            {
                NowLoading.DestroyNowLoading();
                yield break;
            }
        }

        // 유저정보
        JObject o = null;
        // o stays null until the callback runs. On an error it becomes an empty JObject, which
        // ends the wait and then fails the id lookup below.
        FB.API("/me?access_token=" + FB.AccessToken, HttpMethod.GET, delegate(FBResult result) 
        {
            if (result.Error != null && result.Error != string.Empty)
            {
                o = new JObject();
            }
            else
            {
                o = JObject.Parse(result.Text);
            }
        });
        while (o == null)
            yield return null;

        JToken jt = null;
        if (!o.TryGetValue("id", out jt))
        {
            NowLoading.DestroyNowLoading();
            yield break;
        }
        
        // The provider prefix (fb_, gl_ and 1758_ elsewhere in this class) keeps ids from
        // different services distinct in g_pAccount.
        GData.g_pAccount = "fb_" + jt.ToString();
        TouchClick();

		yield break;
    }

    /// <summary>
    /// Initializes the SDK if needed, using the same wait pattern as the bundle flow, then logs out
    /// only when a session exists.
    /// </summary>
    IEnumerator FaceBookLogout()
    {
        bool wait = true;
        if (!FB.IsInitialized)
        {
            FB.Init(delegate
            {
                wait = false;
            },
            TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.FACEBOOK_URL).pString,
            delegate(bool shown)
            {
                Time.timeScale = shown ? 1 : 0;
            });
            while (wait)
                yield return null;
            if(!FB.IsInitialized)
                yield break;
        }

        if (FB.IsLoggedIn)
        {
            FB.Logout();
        }
    }

	public void onBundleAccountGoogle()
	{
		// Passes this GameObject's name, the callback name onReceivedGoogle and the access_token=
		// marker. onReceivedGoogle then looks for an access_token key in the string it receives.
		TELRELIN.Native.OpenUrl(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.GOOGLE_URL).pString, name, "onReceivedGoogle", "access_token=");
	}

    IEnumerator onReceivedGoogle(string ReceivedCode)
    {
		// The received string is parsed as a query string. Without an access_token the method
		// returns before creating the overlay, so there is nothing to remove.
		Hashtable table = TELRELIN.Utility.ParseQuery(ReceivedCode);
		
        if (!table.ContainsKey("access_token"))
			yield break;

		NowLoading.CreateNowLoading(float.MaxValue, null);

		// get userinfo
		WWW www = new WWW(GData.GoogleApiURL + "oauth2/v1/userinfo?access_token=" + table["access_token"].ToString());
		
		yield return www;

		if (www.error != null && www.error != string.Empty)
		{
			NowLoading.DestroyNowLoading();
			yield break;
		}
		
		JObject o = JObject.Parse(www.text);
		JToken jt = null;
		if (!o.TryGetValue("id", out jt))
		{
			NowLoading.DestroyNowLoading();
			yield break;
		}
		
		// On success the overlay is not destroyed here, matching the Facebook path, and TouchClick
		// takes over.
		GData.g_pAccount = "gl_" + jt.ToString();
		TouchClick();
    }

    void ContinueCodeOpen()
    {
        m_ContinueCode.SetActive(true);
        // Every open resets both fields to the localized prompts, discarding whatever was typed
        // before.
        m_ContinueCodeID.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.TITLE_CONTINUE_CODE_INPUT_NAME).pString;
        m_ContinueCodePassWord.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.TITLE_CONTINUE_CODE_INPUT_PASSSWORD).pString;
    }

    void ContinueCodeClose()
    {
        m_ContinueCode.SetActive(false);
    }

    void ContinueCodeEnter()
    {
        // The password may have at most 12 characters, and each must be a letter or digit.
        // char.IsLetter accepts any Unicode letter, "abc-12" fails at the '-', and an empty string
        // passes both checks.
        if (m_ContinueCodePassWord.text.Length > 12)
        {
            CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CONTINUE_CODE_FAIL_TITLE).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CONTINUE_CODE_FAIL_MESSAGE).pString, null, null);
            return;
        }

        foreach (char c in m_ContinueCodePassWord.text)
        {
            if (!(char.IsNumber(c) || char.IsLetter(c)))
            {
				CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CONTINUE_CODE_FAIL_TITLE).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CONTINUE_CODE_FAIL_MESSAGE).pString, null, null);
                return;
            }
        }

        // The confirm text is the localized format string filled with the ID and password.
        // Pressing OK runs IsOK.
        CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.POPUP_TITLE_NOTICE).pString, string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.POPUP_CONTINUTE_LOGIN).pString, m_ContinueCodeID.text, m_ContinueCodePassWord.text), IsOK, null);
    }

    bool IsOK()
    {
        // Both values are read again from the inputs at confirm time, so the text they hold then
        // is what gets sent.
        m_TitleTask.SendContinueCode(m_ContinueCodeID.text, m_ContinueCodePassWord.text);
        return true;
    }

    // *********************************1758  start
    
    // *********************************login
    void OnClick1758QuickRegDiaLoginBtn(GameObject obj)
    {
        // Both values come only from a successful quick-register call. Before that they are empty
        // and the click is ignored.
        if (m_1758Account == string.Empty || m_1758Password == string.Empty)
        {
            return;
        }

        // IsLogin true makes a successful join go straight on to send1758Login with the returned
        // otp.
        StartCoroutine(send1758CreateAcc(m_1758Account, m_1758Password, true, false));
    }

    void OnClickRegisterAccount(GameObject obj)
    {
        m_1758Login.SetActive(false);
        m_1758Register.SetActive(true);
    }

    // *********************************register
    void RegisterBackToLogin(GameObject obj)
    {
        m_1758Register.SetActive(false);
        m_1758Login.SetActive(true);
    }

    void Register(GameObject obj)
    {
        // Checks run in order: empty account or password, then a repeat mismatch. A join request
        // is sent only when both pass, with both flags false so success returns to the login
        // panel.
        if (m_1758RegisterAccount.text == string.Empty || m_1758RegisterPW.text == string.Empty)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.REGISTER_INPUT_NOTHING).pString, null, null);
        }
        else if(m_1758RegisterPW.text != m_1758RegisterRepeatPW.text)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.REGISTER_INPUT_PASSWORD_NOT_REPEAT).pString, null, null);
        }
        else 
        {
            StartCoroutine(send1758CreateAcc(m_1758RegisterAccount.text, m_1758RegisterPW.text, false, false));
        }
    }

    // *********************************login
    void Login(GameObject obj)
    {
        if (m_1758LgoinAccount.text == string.Empty || m_1758LgoinPW.text == string.Empty)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.REGISTER_INPUT_NOTHING).pString, null, null);
        }
        else
        {
            StartCoroutine(send1758GetUserOtp(m_1758LgoinAccount.text, m_1758LgoinPW.text, false));
        }
    }

    void Agree()
    {
    }

    // *********************************change pw
    void ChangePWBackToLogin(GameObject obj)
    {
        m_1758ChangePW.SetActive(false);
        m_1758Login.SetActive(true);
    }

    void ChangePW(GameObject obj)
    {
        // Reuses the login panel's fields and fetches an otp in change-password mode. On success
        // the change panel opens instead of signing in.
        if (m_1758LgoinAccount.text == string.Empty || m_1758LgoinPW.text == string.Empty)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.REGISTER_INPUT_NOTHING).pString, null, null);
        }
        else
        {
            StartCoroutine(send1758GetUserOtp(m_1758LgoinAccount.text, m_1758LgoinPW.text, true));
        }
    }

    void Change(GameObject obj)
    {
        // Validation order: a new password must be present, both entries must match, and an otp
        // from a prior login or join must exist. Without the otp the user is sent back to the
        // login panel.
        if (m_1758ChangePWNewPW.text == string.Empty)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CHANGEPW_INPUT_NEW_PASSWORD).pString, null, null);
        }
        else if (m_1758ChangePWNewPW.text != m_1758ChangePWRepeatPW.text)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.REGISTER_INPUT_PASSWORD_NOT_REPEAT).pString, null, null);
        }
        else if (m_1758Otp == string.Empty)
        {
            m_1758ChangePW.SetActive(false);
            m_1758Login.SetActive(true);
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CHANGEPW_CP_FIRST).pString, null, null);

        }
        else
        {
            StartCoroutine(send1758ChangePwd(m_1758Otp, m_1758ChangePWNewPW.text));
        }
    }

    void QuickRegisterChangePW(GameObject obj)
    {
        // Runs the join call in change-password mode with the quick-registered credentials. A
        // successful reply opens the change panel with its otp.
        StartCoroutine(send1758CreateAcc(m_1758Account, m_1758Password, false, true));
    }
    
    // *********************************function
    private int getUnixTimeStamp()
    {
        // Seconds since 1970-01-01 UTC. Convert.ToInt32 rounds the fractional total, so 1.6 s
        // would become 2.
        int unixTimeStamp = Convert.ToInt32(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);

        return unixTimeStamp;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes with SHA-256 and writes each byte as two lowercase hex digits, giving
    /// 64 characters. For example, byte 0x0A becomes "0a".
    /// </summary>
    public static string GetSHA256Hash(string pInputString)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(pInputString);

        SHA256Managed sm = new SHA256Managed();
        byte[] hash = sm.ComputeHash(bytes);

        string hashString = string.Empty;
        foreach (byte x in hash)
        {
            hashString += String.Format("{0:x2}", x);
        }

        return hashString;
    }

    // 快速注册
    private IEnumerator get1758QuickRegisterAccountAndPasswd()
    {
        // A live loading overlay acts as a busy flag, so a second request started while one is in
        // flight is dropped.
        if (NowLoading.g_Instance != null)
            yield break;

        NowLoading.CreateNowLoading(float.MaxValue, null);

        string nowTime = getUnixTimeStamp().ToString();
        // The hash covers facid, timestamp and key in that order, and the request sends the hash
        // but not the key.
        string checkString = m_1758FACID + nowTime + m_1758KEY;
        string checkHash = GetSHA256Hash(checkString);
        string httpSend = string.Format("{0}?facid={1}&timestamp={2}&hash={3}", m_1758QUICKREGISTERACCANDPWDAPI, m_1758FACID, nowTime, checkHash);

        WWW http = new WWW(httpSend);
        yield return http;
        // The overlay is removed as soon as the reply arrives, before parsing, so the error and
        // success dialogs below show without it.
        NowLoading.DestroyNowLoading();

        JObject jo = JObject.Parse(http.text);
        JToken jt = null;

        if (jo.TryGetValue("ReturnMsgNo", out jt))
        {
            Debug.Log("ReturnMsgNo:" + jt.ToString());
        }

        // The success test reads jt as left by the ReturnMsgNo lookup. The string "1" means
        // success here and in every other 1758 reply.
        if (jt.ToString() == "1")
        {
            if (jo.TryGetValue("ReturnMsg", out jt))
            {
                Debug.Log("ReturnMsg:" + jt.ToString());
            }

            if (jo.TryGetValue("accountId", out jt))
            {
                m_1758Account = jt.ToString();
            }

            if (jo.TryGetValue("accountPwd", out jt))
            {
                m_1758Password = jt.ToString();
            }

            // Hides the login panel and shows the generated account and password, each formatted
            // into a localized label.
            m_1758Login.SetActive(false);
            m_1758QuickRegisterAccount.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.QUICKREGISTER_ACCOUNT).pString, m_1758Account);
            m_1758QuickRegisterPassword.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.QUICKREGISTER_PASSWORD).pString, m_1758Password);
            m_1758QuickRegister.SetActive(true);
        }
        else
        {
            string ReturnMsg = string.Empty;

            if (jo.TryGetValue("ReturnMsg", out jt))
            {
                ReturnMsg = jt.ToString();
                Debug.Log("ReturnMsg:" + jt.ToString());
            }

            // An empty or absent server message falls back to the localized default server error.
            if (ReturnMsg == string.Empty)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.DEFALUT_SERVER_ERROR).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, ReturnMsg, null, null);
            }
        }
    }

    /// <summary>
    /// Sends a join request. IsLogin chains to a sign-in, IsChangePassword opens the change panel,
    /// and with neither flag set the user is returned to login with the fields prefilled.
    /// </summary>
    private IEnumerator send1758CreateAcc(string pAccount, string pPasswd, bool IsLogin, bool IsChangePassword)
    {
        if (NowLoading.g_Instance != null)
            yield break;

        NowLoading.CreateNowLoading(float.MaxValue, null);

        string nowTime = getUnixTimeStamp().ToString();
        // The device identifier is sent as extradata and is also part of the hash, so both must
        // carry the same value.
        string deviceUniqueID = SystemInfo.deviceUniqueIdentifier;
        // The hash fields follow the query order: facid, account, password, user ip, timestamp,
        // extradata, then key. The hash uses the raw account and password, while the query carries
        // URL-escaped copies.
        string checkString = m_1758FACID + pAccount + pPasswd + m_1758USERIPDEFAULT + nowTime + deviceUniqueID + m_1758KEY;
        string checkHash = GetSHA256Hash(checkString);
        string httpSend = string.Format("{0}?facid={1}&accountid={2}&accountpwd={3}&userip={4}&timestamp={5}&extradata={6}&hash={7}", m_1758JOINAPI, m_1758FACID, WWW.EscapeURL(pAccount), WWW.EscapeURL(pPasswd), m_1758USERIPDEFAULT, nowTime, deviceUniqueID, checkHash);

        WWW http = new WWW(httpSend);
        yield return http;
        NowLoading.DestroyNowLoading();

        string returnMsgNo = string.Empty;
        string returnMsg = string.Empty;
        string pOtp = string.Empty;
        JObject jo = JObject.Parse(http.text);
        JToken jt = null;

        if (jo.TryGetValue("ReturnMsgNo", out jt))
        {
            returnMsgNo = jt.ToString();
        }

        if (jo.TryGetValue("ReturnMsg", out jt))
        {
            returnMsg = jt.ToString();
        }

        if (jo.TryGetValue("otp", out jt))
        {
            pOtp = jt.ToString();
        }

        // IsLogin is checked before IsChangePassword, so if both were true only the login chain
        // would run.
        if (returnMsgNo == "1")
        {
            if (IsLogin)
            {
                StartCoroutine(send1758Login(pAccount, pPasswd, pOtp));
            }
            else if (IsChangePassword)
            {
                m_1758ChangePWAccount.text = pAccount;
                m_1758ChangePWOldPW.text = pPasswd;
                m_1758Otp = pOtp;
                m_1758QuickRegister.SetActive(false);
                m_1758ChangePW.SetActive(true);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.REGISTER_SUCCESS).pString, null, null);
                m_1758LgoinAccount.text = pAccount;
                m_1758LgoinPW.text = pPasswd;
                // Passing null is enough because RegisterBackToLogin only swaps the register and
                // login panels.
                RegisterBackToLogin(null);
            }
        }
        else
        {
            if (returnMsg == string.Empty)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.REGISTER_FAIL).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, returnMsg, null, null);
            }
        }
    }

    /// <summary>
    /// Has the same request shape and hash order as send1758CreateAcc but targets the login
    /// endpoint. Its otp either opens the change panel or starts the account-info sign-in.
    /// </summary>
    private IEnumerator send1758GetUserOtp(string pAccount, string pPasswd, bool IsChangePW)
    {
        if (NowLoading.g_Instance != null)
            yield break;

        NowLoading.CreateNowLoading(float.MaxValue, null);

        string nowTime = getUnixTimeStamp().ToString();
        string deviceUniqueID = SystemInfo.deviceUniqueIdentifier;
        string checkString = m_1758FACID + pAccount + pPasswd + m_1758USERIPDEFAULT + nowTime + deviceUniqueID + m_1758KEY;

        string checkHash = GetSHA256Hash(checkString);

        string httpSend = string.Format("{0}?facid={1}&accountid={2}&accountpwd={3}&userip={4}&timestamp={5}&extradata={6}&hash={7}", m_1758LOGINAPI, m_1758FACID,
           WWW.EscapeURL(pAccount), WWW.EscapeURL(pPasswd), m_1758USERIPDEFAULT, nowTime, deviceUniqueID, checkHash);

        WWW http = new WWW(httpSend);
        yield return http;
        NowLoading.DestroyNowLoading();

        string returnMsgNo = string.Empty;
        string returnMsg = string.Empty;
        string pOtp = string.Empty;
        JObject jo = JObject.Parse(http.text);
        JToken jt = null;

        if (jo.TryGetValue("ReturnMsgNo", out jt))
        {
            returnMsgNo = jt.ToString();
        }

        if (jo.TryGetValue("ReturnMsg", out jt))
        {
            returnMsg = jt.ToString();
        }

        if (jo.TryGetValue("otp", out jt))
        {
            pOtp = jt.ToString();
        }

        // Any code other than "1" shows the server message, or the localized login error when it
        // is empty, and stops.
        if (returnMsgNo != "1")
        {
            if (returnMsg == string.Empty)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.LOGIN_ERROR).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, returnMsg, null, null);
            }

            yield break;
        }

        if (IsChangePW)
        {
            m_1758ChangePWAccount.text = pAccount;
            m_1758ChangePWOldPW.text = pPasswd;
            m_1758Otp = pOtp;
            m_1758Login.SetActive(false);
            m_1758ChangePW.SetActive(true);
        }
        else
        {
            StartCoroutine(send1758Login(pAccount, pPasswd, pOtp));
        }
    }

    /// <summary>
    /// Unlike the other 1758 coroutines, this one neither checks nor shows the loading overlay, so
    /// repeated presses can send repeated requests.
    /// </summary>
    private IEnumerator send1758ChangePwd(string pOtp, string pPasswd)
    {
        string nowTime = getUnixTimeStamp().ToString();
        // The otp takes the place of account and password in the hash, followed by the new
        // password, user ip, timestamp and key.
        string checkString = m_1758FACID + pOtp + pPasswd + m_1758USERIPDEFAULT + nowTime + m_1758KEY;
        string checkHash = GetSHA256Hash(checkString);
        string httpSend = string.Format("{0}?facid={1}&otp={2}&newpassword={3}&userip={4}&timestamp={5}&hash={6}", m_1758CHANGEPASSWDAPI, m_1758FACID, pOtp, WWW.EscapeURL(pPasswd), m_1758USERIPDEFAULT, nowTime, checkHash);

        WWW http = new WWW(httpSend);
        yield return http;

        Debug.Log(http.text);

        string returnMsgNo = string.Empty;
        string returnMsg = string.Empty;
        JObject jo = JObject.Parse(http.text);
        JToken jt = null;

        if (jo.TryGetValue("ReturnMsgNo", out jt))
        {
            returnMsgNo = jt.ToString();
        }

        if (jo.TryGetValue("ReturnMsg", out jt))
        {
            returnMsg = jt.ToString();
        }

        if (returnMsgNo != "1")
        {
            if (returnMsg == string.Empty)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CHANGEPW_FAIL).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, returnMsg, null, null);
            }

            yield break;
        }

        // A success reply may carry its own message. Only when it is empty is the localized
        // success text shown.
        if (returnMsg == string.Empty)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)TELRELIN.SResString.CHANGEPW_SUCCESS).pString, null, null);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, returnMsg, null, null);
        }

        // Prefills the login panel with the account and the new password, so the user can sign in
        // right away.
        m_1758LgoinAccount.text = m_1758ChangePWAccount.text;
        m_1758LgoinPW.text = m_1758ChangePWNewPW.text;

        m_1758ChangePW.SetActive(false);
        m_1758Login.SetActive(true);
    }

    /// <summary>
    /// Final 1758 step: exchanges the otp for the account's user id and then hands off through
    /// TouchClick.
    /// </summary>
    private IEnumerator send1758Login(string pAccount, string pPasswd, string pOtp)
    {
        if (NowLoading.g_Instance != null)
            yield break;

        NowLoading.CreateNowLoading(float.MaxValue, null);

        // Uses the device's own reported IP here, rather than the fixed default value, in both the
        // query and the hash.
        string userIP = Network.player.ipAddress;

        string nowTime = getUnixTimeStamp().ToString();
        string checkString = m_1758FACID + pOtp + userIP + nowTime + m_1758KEY; // = facid+otp+userip+timestamp+key
        string checkHash = GetSHA256Hash(checkString);
        string httpSend = string.Format("{0}?facid={1}&otp={2}&userip={3}&timestamp={4}&hash={5}", m_1758GETACCOUNTINFOAPI, m_1758FACID, pOtp, userIP, nowTime, checkHash);
        WWW http = new WWW(httpSend);
        yield return http;
        NowLoading.DestroyNowLoading();

        Debug.Log(http.text);

        string pAccountID = string.Empty;
        string returnMsgNo = string.Empty;
        string returnMsg = string.Empty;
        JObject jo = JObject.Parse(http.text);
        JToken jt = null;

        if (jo.TryGetValue("ReturnMsgNo", out jt))
        {
            returnMsgNo = jt.ToString();
        }

        if (jo.TryGetValue("ReturnMsg", out jt))
        {
            returnMsg = jt.ToString();
        }

        if (jo.TryGetValue("userId", out jt))
        {
            pAccountID = jt.ToString();
        }

        if (returnMsgNo == "1")
        {
            // Stores the account name that was typed, not the password, under
            // LastLogin_1758Account.
            PlayerPrefs.SetString("LastLogin_1758Account", pAccount);
            // The game account is the returned userId with the 1758_ prefix. If userId is missing,
            // the account string is just the prefix.
            GData.g_pAccount = "1758_" + pAccountID;
            TouchClick();
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, returnMsg, null, null);
        }
    }
    // *********************************1758  end

    public IEnumerator LoadConnection () {
        Debug.Log("LoadConnectionCoroutine_Start");
        Debug.Log("HttpFrontURL = " + GData.HttpFrontURL);
	    // The request is kept in the static m_Connection, so other code can read the raw reply.
	    m_Connection = new WWW(GData.HttpFrontURL);

		if (m_Connection != null)
            yield return m_Connection;

        if (string.IsNullOrEmpty(m_Connection.error))
        {
            XmlTextReader reader_remote = new XmlTextReader(new StringReader(m_Connection.text));
            // A null resolver makes the reader resolve no external resources the downloaded
            // document refers to.
            reader_remote.XmlResolver = null;
            // Loads the parsed XML into the connection table that Start enumerates once the
            // success flag is set.
            TELRELIN.GameData._GAMEDATA_<TELRELIN.GameData._CONNECTION_>.Load(TELRELIN.GameData._GAMEDATA_.LoadData(reader_remote));
            LoadConnectionSuccess = true;
            Debug.Log("LoadConnectionCoroutine_Complete");
        }
        else
        {
            // Both dialog callbacks are ReloadConnection, so either button restarts the download
            // and Start keeps waiting.
            CommonAskWnd.CreateCommonAskWnd(string.Empty, "ConnectionError", ReloadConnection, ReloadConnection);
            Debug.Log("LoadConnectionCoroutine_Fail");
        }
	}

    bool ReloadConnection()
    {
        // Starts a fresh LoadConnection coroutine, which replaces m_Connection with a new request.
        StartCoroutine(LoadConnection());
        return true;
    }
}
