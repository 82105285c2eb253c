/*
 * Input-dialog variant of CommonAskWnd that loads its own prefab and joins the shared g_Asks stack
 * like the base dialogs, but without the open sound or the third button. Its click handlers close
 * the dialog when the callback is null or returns true.
 */
using UnityEngine;

public class CommonInputWnd : CommonAskWnd
{
    public static CommonInputWnd CreateCommonInputWnd(string title, string content, Func ok, Func cancel, CommonInputWnd ask)
    {
        if (ask.m_TitleLabel != null)
            ask.m_TitleLabel.text = title;
        if (ask.m_ContentLabel != null)
            ask.m_ContentLabel.text = content;

        ask.m_OKFunc = ok;
        ask.m_CancelFunc = cancel;

		// The dialog is parented under the main panel before activation, as in the base class.
		ask.transform.parent = GData.m_MainPanel.transform;
        ask.gameObject.SetActive(true);

        g_Asks.Add(ask);
        Order();
        return ask;
    }

    public static CommonInputWnd CreateCommonInputWnd(string title, string content, Func ok, Func cancel)
    {
		GameObject obj = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonInputWnd");
        if (obj == null) return null;
        CommonInputWnd ask = ((GameObject)Object.Instantiate(obj)).GetComponent<CommonInputWnd>();
        if (ask == null) return null;

        return CreateCommonInputWnd(title, content, ok, cancel, ask);
    }

    void BlackMarkClick()
    {
        if (m_CancelFunc == null || m_CancelFunc())
            Destroy(gameObject);
    }

    void EnterClick()
    {
        if (m_OKFunc == null || m_OKFunc())
            Destroy(gameObject);
    }
}
