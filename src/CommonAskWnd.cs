/*
 * Builds modal ask dialogs from prefabs, fills in title, content and button texts, and stacks
 * every open dialog in the static g_Asks list. Each Create method instantiates a prefab and hands
 * it to the six-argument CreateCommonAskWnd, which plays a sound, parents the dialog under
 * GData.m_MainPanel, registers it and restacks the list. Button handlers call the matching Func; a
 * null Func or one returning true destroys the dialog, and OnDestroy removes it from the list and
 * restacks the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;

public class CommonAskWnd : MonoBehaviour
{
	/// <summary>
	/// Returns true when the dialog should close after the button's action.
	/// </summary>
	public delegate bool Func();
	
	public UISprite				m_BlackMark			= null;

	public UILabel				m_TitleLabel		= null;
	public UILabel				m_ContentLabel		= null;

	public GameObject[]			m_Buttons			= null;
	public UILabel[]			m_ButtonLabel		= null;

	public UILabel				m_PuzzleTitle		= null;
	public PuzzleSet			m_PuzzleSet			= null;
	public Transform[]			m_PuzzlePos			= new Transform[7];

	public Func					m_OKFunc			= null;
	public Func					m_CancelFunc		= null;
	public Func					m_ExtraFunc			= null;
	public Func					m_ExitFunc			= null;

	//  여러개 나올 경우를 위해. 기본은 1
	public static List<CommonAskWnd> g_Asks		= new List<CommonAskWnd>();
	public static int AskCount
	{
		get { return g_Asks.Count; }
	}

	void OnDestroy()
	{
		g_Asks.Remove(this);
		Order();
	}

	//  우선순위 순서대로 나오게
	protected static void Order()
	{
		for (int i = 0; i < g_Asks.Count; ++i)
		{
			// Each dialog sits 10 units further along -z than the one before it (index 0 at -10,
			// index 1 at -20), and only the first in the list shows the dark backdrop.
			g_Asks[i].transform.position = new Vector3(0.0f, 0.0f, -10.0f) * (i + 1);
			g_Asks[i].m_BlackMark.enabled = i == 0 ? true : false;
		}
	}

	public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok, Func cancel, CommonAskWnd ask)
	{
		return CreateCommonAskWnd(title, content, ok, cancel, ask, null);
	}

    public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok, Func cancel, CommonAskWnd ask, Func extra)
    {
		AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("Data/snd913");
		if (clip != null)
			NGUITools.PlaySound(clip);

        // Title and content labels are optional; a missing label is skipped.
        if (ask.m_TitleLabel != null)
            ask.m_TitleLabel.text = title;
        if (ask.m_ContentLabel != null)
            ask.m_ContentLabel.text = content;

        ask.m_OKFunc = ok;
        ask.m_CancelFunc = cancel;

		ask.transform.parent = GData.m_MainPanel.transform;

		// With a third choice, the first two buttons move 40 toward each other and the third
		// button is shown.
		if (extra != null)
		{
			ask.m_ExtraFunc = extra;
			ask.m_Buttons[0].transform.localPosition += new Vector3(40.0f, 0.0f, 0.0f);
			ask.m_Buttons[1].transform.localPosition -= new Vector3(40.0f, 0.0f, 0.0f);
			ask.m_Buttons[2].SetActive(true);
		}

        ask.gameObject.SetActive(true);

        // Registration comes after activation; Order and Get only see dialogs in g_Asks.
        g_Asks.Add(ask);
        Order();
        return ask;
    }

    public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok = null, Func cancel = null)
    {
		GameObject obj = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonAskWnd");
        if (obj == null) return null;
        // A prefab without a CommonAskWnd component yields null.
        CommonAskWnd ask = ((GameObject)Object.Instantiate(obj)).GetComponent<CommonAskWnd>();
        if (ask == null) return null;

        return CreateCommonAskWnd(title, content, ok, cancel, ask);
    }

    public static CommonAskWnd CreateCommonYesNoWnd(string title, string content, Func ok, Func cancel = null)
    {
        GameObject obj = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonYesNoWnd");
        if (obj == null) return null;
        CommonAskWnd ask = ((GameObject)Object.Instantiate(obj)).GetComponent<CommonAskWnd>();
        if (ask == null) return null;

        // Both button labels come from string table entries, one per button.
        ask.m_ButtonLabel[0].text   = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1018).pString;
        ask.m_ButtonLabel[1].text   = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1010).pString;

        return CreateCommonAskWnd(title, content, ok, cancel, ask);
    }

	public static CommonAskWnd CreatePuzzleYesNo(string title, string content, byte type, int[] Puzzle, string PuzzleComment, Func ok, Func cancel)
	{
		GameObject obj = GData.dataLoadManager.LoadObject("THSGUIEx/Common/PuzzleSkillWnd");
		if (obj == null) return null;
		CommonAskWnd ask = ((GameObject)Object.Instantiate(obj)).GetComponent<CommonAskWnd>();
		if (ask == null) return null;

		ask.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1018).pString;
		ask.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1010).pString;

		// The puzzle comment is inserted into a format string taken from the string table.
		ask.m_PuzzleTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(139).pString, PuzzleComment);

		ask.m_PuzzleSet.SetData(Puzzle, type, false);
		ask.m_PuzzleSet.SetType(type);

		return CreateCommonAskWnd(title, content, ok, cancel, ask);
	}

    public static CommonAskWnd CreateCommonYesNoWndWithNoTitle(string content, Func ok, Func cancel)
    {
		GameObject obj = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonYesNoWndWithNoTitle");
        if (obj == null) return null;
        CommonAskWnd ask = ((GameObject)Object.Instantiate(obj)).GetComponent<CommonAskWnd>();
        if (ask == null) return null;

        return CreateCommonAskWnd(string.Empty, content, ok, cancel, ask);
    }

	public static CommonAskWnd CreateCommonThreeChoiceWnd(string content, Func one, Func two, Func three)
	{
		GameObject obj = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonYesNoWndWithNoTitle");
		if (obj == null) return null;
		CommonAskWnd ask = ((GameObject)Object.Instantiate(obj)).GetComponent<CommonAskWnd>();
		if (ask == null) return null;

		// The three choices map to OK, cancel and extra, so the third button runs the extra
		// callback.
		return CreateCommonAskWnd(string.Empty, content, one, two, ask, three);
	}

	public static CommonAskWnd CreateCommonScrollWnd(string title, string content, Func ok, Func cancel)
	{
		GameObject obj = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonScrollWnd");
		if (obj == null) return null;
		CommonAskWnd ask = ((GameObject)Object.Instantiate(obj)).GetComponent<CommonAskWnd>();
		if (ask == null) return null;

		return CreateCommonAskWnd(title, content, ok, cancel, ask);
	}

    public static void Clear()
    {
        for (int i = 0; i < g_Asks.Count; ++i)
            Destroy(g_Asks[i].gameObject);
        g_Asks.Clear();
    }

    public static CommonAskWnd Get(string name)
    {
        for (int i = 0; i < g_Asks.Count; ++i)
        {
            // Matches on the GameObject name and returns the first dialog that has it.
            if (g_Asks[i].name == name)
                return g_Asks[i];
        }
        return null;
    }

    public void BlackMarkClick()
    {
        // A cancel callback returning false keeps the dialog open.
        if (m_CancelFunc == null || m_CancelFunc())
            Destroy(gameObject);
    }

	void ExtraButtonClick()
	{
		if (m_ExtraFunc == null || m_ExtraFunc())
			Destroy(gameObject);
	}

    void EnterClick()
    {
        if (m_OKFunc == null || m_OKFunc())
            Destroy(gameObject);
    }

    void ExitClick()
    {
        //  타이틀로 바로 가기 위한 Exit함수
        if(m_ExitFunc != null) {
            if (m_ExitFunc())
                Destroy(gameObject);
        }
        else {
            if (m_CancelFunc == null || m_CancelFunc())
                Destroy(gameObject);
        }
    }
}
