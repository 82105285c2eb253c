/*
 * Text popup: Create instantiates the prefab at m_Path from Resources, SetData fills the title and
 * body and hides the menu, StartOpen slides and widens the menu into view, and Close slides it out
 * and destroys the whole object. SetData should run before StartOpen, since opening reactivates
 * the menu it hides.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 文本显示窗口
/// </summary>
public class ShowTextControll : MonoBehaviour
{
    public static string m_Path = "THSGUIEx/Common/ShowText";

    public static ShowTextControll Create()
    {
        ShowTextControll go = (Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<ShowTextControll>();
        return go;
    }

    /// <summary>
    /// 阅读的标题
    /// </summary>
    public UILabel m_ReadTitle;

    /// <summary>
    /// 阅读的内容
    /// </summary>
    public UILabel m_ReadContect;

    public GameObject m_Menu;
    public UISprite m_Mask;

    /// <summary>
    /// 设置阅读内容
    /// </summary>
    /// <param name="sReadTitle">阅读标题</param>
    /// <param name="sReadContect">阅读内容</param>
    public void SetData(string sReadTitle,
                        string sReadContect)
    {
        m_ReadTitle.text = sReadTitle;
        m_ReadContect.text = sReadContect;
        m_Menu.SetActive(false);
    }

    public void StartOpen(bool bWait)
    {
        StartCoroutine(ShowOpen(bWait));
    }

    public void Close()
    {
        StartCoroutine(ShowLeave());
    }

    #region 显示动画

    Vector3 m_TitleStartPos;
    Vector3 m_MenuStartPos;
    Vector3 m_ReadStartPos;

    IEnumerator ShowOpen(bool bWait)
    {
        if (bWait)
        {
            yield return new WaitForSeconds(1.0f);
        }

        // The menu's laid-out position and scale are captured as the target before it is moved to
        // y -1280 with zero width.
        Vector3 m_MenuLocation = m_Menu.transform.localPosition;
        Vector3 m_MenuLocalScale = m_Menu.transform.localScale;

        m_Menu.transform.localPosition = new Vector3(m_Menu.transform.localPosition.x, -1280, m_Menu.transform.localPosition.z);
        m_Menu.transform.localScale = new Vector3(0, 1, 1);
        m_Menu.SetActive(true);
        m_Mask.gameObject.SetActive(true);

        float timePoint = Time.time;

        while (Time.time - timePoint < 1.0f)
        {
            // fRate follows a quarter sine, about 0.71 at 0.5 seconds; each frame interpolates
            // from the current value rather than the start, so the menu settles faster than the
            // sine alone.
            float fRate = Mathf.Sin((Time.time - timePoint) / 1.0f * Mathf.PI / 2.0f);

            m_Menu.transform.localPosition = Vector3.Lerp(m_Menu.transform.localPosition, m_MenuLocation, fRate);
            m_Menu.transform.localScale = Vector3.Lerp(m_Menu.transform.localScale, m_MenuLocalScale, fRate);

            yield return null;
        }

        m_Menu.transform.localPosition = m_MenuLocation;
        m_Menu.transform.localScale = m_MenuLocalScale;

        yield break;
    }

    IEnumerator ShowLeave()
    {
        Vector3 m_MenuLocation = new Vector3(m_Menu.transform.localPosition.x, -1280, m_Menu.transform.localPosition.z);
        Vector3 m_MenuLocalScale = new Vector3(0, 1, 1);
        // The mask hides at once while the menu slides down to y -1280 and shrinks to zero width
        // with the same easing, and only then is the object destroyed.
        m_Mask.gameObject.SetActive(false);
        float timePoint = Time.time;

        while (Time.time - timePoint < 1.0f)
        {
            float fRate = Mathf.Sin((Time.time - timePoint) / 1.0f * Mathf.PI / 2.0f);

            m_Menu.transform.localPosition = Vector3.Lerp(m_Menu.transform.localPosition, m_MenuLocation, fRate);
            m_Menu.transform.localScale = Vector3.Lerp(m_Menu.transform.localScale, m_MenuLocalScale, fRate);

            yield return null;
        }

        Destroy(gameObject);

        yield break;
    }
    #endregion
}
