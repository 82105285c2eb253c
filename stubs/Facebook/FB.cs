// Stand-in for the Facebook Unity SDK (FB, FBResult, Facebook.HttpMethod): Init answers at once; Login, API and Feed
// answer with an error, since no one signs in here by themselves, unless a user signed in to the log-in dialog
// (FB.SignIn: a test's call, or the host's for its user's line).

namespace Facebook
{
	public enum HttpMethod { GET }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	static string s_UserId, s_UserToken;

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return AccessToken != ""; } }
	public static string AccessToken { get; private set; } = "";

	/// <summary>The user who signs in to the log-in dialog: the next Login signs them in, with this access token.</summary>
	public static void SignIn(string userId, string accessToken)
	{
		s_UserId = userId;
		s_UserToken = accessToken;
	}

	public static void Init(InitDelegate onInitComplete, string appId, HideUnityDelegate onHideUnity = null)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (s_UserId != null) AccessToken = s_UserToken;
		Answer(callback, "{\"access_token\":\"" + AccessToken + "\"}");
	}

	public static void Logout() { AccessToken = ""; }

	/// <summary>Answers "/me" queries with the user's id.</summary>
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null)
	{
		Answer(callback, query.StartsWith("/me") ? "{\"id\":\"" + s_UserId + "\"}" : "{}");
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", FacebookDelegate callback = null)
	{
		Answer(callback, "{\"id\":\"" + s_UserId + "_post\"}");
	}

	static void Answer(FacebookDelegate callback, string text)
	{
		if (callback == null) return;
		callback(IsLoggedIn ? new FBResult(text, null) : new FBResult("", "Not signed in"));
	}
}
