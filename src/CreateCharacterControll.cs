/*
 * Runs a three-page character creation screen: name entry, then a swipeable three-portrait type
 * carousel, then a choice between two servants, with SetPage switching which page is visible and
 * OnExit stepping back through them. CheckNameRepeat validates the name locally, then connects and
 * sends a name check, and the server's reply arrives through A2C_NameRepeat, which opens the type
 * page. OnDrag starts OnTypeNext or OnTypeLast, which animate the portraits and change
 * m_SelectType. The confirmation dialogs start CreateCharacterEnd, which reconnects and sends the
 * name, type and account. m_SelectType, m_SelectServant and the m_CreateName label hold the
 * choices that every step reads.
 */
using UnityEngine;
using System;
using System.Collections;
using TELRELIN;
using GameData = TELRELIN.GameData;
using Tasks = TELRELIN.Tasks;
using NetworkTasks = TELRELIN.NetworkTasks;
using Network = TELRELIN.Network;
using TimeTaskFolder = FY.TimeTaskFolder;


public class CreateCharacterControll : MonoBehaviour
{
    public GameObject m_PageName;
    public GameObject m_PageSelectType;
    public GameObject m_PageSelectServant;

    public UILabel m_CreateName;

    // 类型
    private int m_SelectType;
    /// <summary>
    /// Three type portraits forming a carousel. Start records each one's position and colour, and
    /// those recorded values act as three fixed slots the portraits rotate through, with portrait
    /// m_SelectType always ending in slot 0.
    /// </summary>
    public UISprite[] m_TypeSprites = new UISprite[3];
    private Vector3[] m_TypeSpritePos = new Vector3[3];
    private Color[] m_TypeSpriteColor = new Color[3];
    /// <summary>
    /// Element 0 plays the selected type's fight animation, switched by SetTypeSD; element 1 is
    /// only made visible for type 2.
    /// </summary>
    public UISpriteAnimation[] m_TypeSD = new UISpriteAnimation[2];
    public UILabel m_TypeText;
    public UILabel m_TypeComment;
    public Transform m_TypeLeft;
    public Transform m_TypeRight;

    // 灵兽
    public UILabel m_ServantText;
    public UILabel m_ServantComment;
    public UISprite[] m_Servant = new UISprite[2];
    public UISprite[] m_ServantBack = new UISprite[2];
    public UISpriteAnimation[] m_ServantSD = new UISpriteAnimation[2];

    /// <summary>
    /// Index 0 or 1 of the chosen servant; OnServant flips it, and the servant strings and
    /// confirmation read it as an offset.
    /// </summary>
    int m_SelectServant;
    /// <summary>
    /// Z positions and colours OnServant gives the chosen and the other servant; its fade
    /// interpolates between the two colours.
    /// </summary>
    float m_CheckServantZ;
    float m_UncheckServantZ;
    Color m_CheckServantColor;
    Color m_UnchekServantColor;

    // Use this for initialization
    void Start()
    {
        // 加载图片, 参考跳过激战动画的处理
        m_TypeSprites[0].atlas = GData.dataLoadManager.LoadObject("Data/mon1001/mon1001").GetComponent<UIAtlas>();
        m_TypeSprites[0].spriteName = "1001head";
        m_TypeSprites[1].atlas = GData.dataLoadManager.LoadObject("Data/mon1002/mon1002").GetComponent<UIAtlas>();
        m_TypeSprites[1].spriteName = "1002head";
        m_TypeSprites[2].atlas = GData.dataLoadManager.LoadObject("Data/mon1003/mon1003").GetComponent<UIAtlas>();
        m_TypeSprites[2].spriteName = "1003head";
        SetTypeSD();

        m_SelectType = 0;
        // Slots must be captured before any swipe, because OnTypeNext and OnTypeLast interpolate
        // between these recorded values rather than the sprites' live ones.
        for (int i = 0; i < m_TypeSprites.Length; i++)
        {
            m_TypeSpritePos[i] = m_TypeSprites[i].transform.position;
            m_TypeSpriteColor[i] = m_TypeSprites[i].color;
        }

        SetPage(1);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_PageSelectType.gameObject.activeInHierarchy)
        {
            // Sine with a 0.6 second period. At Time.time 0.15 it is 1, placing the left arrow 10
            // units left and the right arrow 10 units right; the whole localPosition is
            // overwritten, so y and z stay 0.
            float fValue = Mathf.Sin(Time.time / 0.3f * Mathf.PI);

            m_TypeLeft.transform.localPosition = Vector3.left * fValue * 10;
            m_TypeRight.transform.localPosition = Vector3.right * fValue * 10;
        }
    }

    // 设置页面显示
    void SetPage(int page)
    {
        // Page 1 is name entry, 2 type selection, 3 servant selection; any other number hides all
        // three.
        m_PageName.SetActive((page == 1));
        m_PageSelectType.SetActive((page == 2));
        m_PageSelectServant.SetActive((page == 3));
    }

    // 退出和返回处理
    void OnExit()
    {
        // Steps back one page; only from the name page does it leave, by posting DoCharacterChoice
        // to the title task.
        if (m_PageSelectServant.activeInHierarchy)
        {
            SetPage(2);
        }
        else if (m_PageSelectType.activeInHierarchy)
        {
            SetPage(1);
        }
        else
        {
            GData.PostMessage(Tasks.Base.TaskType.TitleTask, (int)TimeTaskFolder.TitleTaskFolder.Msg.DoCharacterChoice, null);
        }
    }

    /// <summary>
    /// Handles the server's answer to the C2A_NameRepeat request sent by CheckNameRepeat: a taken
    /// name shows a warning and stays on page 1, a free one opens type selection.
    /// </summary>
    public void A2C_NameRepeat(Network.Protocols.GameClient.GameServer.A2C_NameRepeat protocol)
    {
        if (protocol.bIsRepeat == true)
        {
            CommonAskWnd.CreateCommonAskWnd
            (
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Global_Caption_Warning).pString,
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Title_Wgc_NameAlreadyUsed).pString,
                null,
                null
            );
        }
        else
        {
            // 更名完成, 跳转到第二个界面
            SetPage(2);
        }
    }

    /// <summary>
    /// Local checks run first and the server is only contacted once all of them pass; each failed
    /// check shows a warning and ends the coroutine with nothing sent.
    /// </summary>
    IEnumerator CheckNameRepeat()
    {
        // 检测名称的合法性

        // 太长或者太短
        // 名称颜色不是白色, 表明这一个名称是不合法的
        if (m_CreateName.text.Length > 8 || m_CreateName.text.Length < 1
            || m_CreateName.color != new Color(1, 1, 1) || m_CreateName.text == GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Title_Wgc_TypeAName).pString)
        {
            // Reached for a length outside 1 to 8 UTF-16 code units, a label colour other than
            // opaque white, or text still equal to the Title_Wgc_TypeAName prompt string.
            CommonAskWnd.CreateCommonAskWnd
            (
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Global_Caption_Warning).pString,
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.DEL_STRING_706).pString,
                null,
                null
            );
            yield break;
        }

        // 带有屏蔽词汇
        if (GameData._STRINGDATA_.IsFilterWord(m_CreateName.text))
        {
            CommonAskWnd.CreateCommonAskWnd
            (
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Global_Caption_Warning).pString,
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Title_Wgc_TypeABanWords).pString,
                null,
                null
            );
            yield break;
        }
        // Reserved words get the same banned-words message as filtered ones.
        if (GameData._STRINGDATA_.IsReservedWord(m_CreateName.text, false) == true)
        {
            CommonAskWnd.CreateCommonAskWnd
            (
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Global_Caption_Warning).pString,
                GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Title_Wgc_TypeABanWords).pString,
                null,
                null
            );
            yield break;
        }

        // The overlay must exist before the maintenance branch below, which writes to the instance
        // through NowLoading.g_Instance.
        NowLoading.CreateNowLoading(10.0f, GData.gameMainObject);

        if ((GData.m_PatcherMainObject != null) &&
            (GData.m_PatcherMainObject.m_nIsMaintain != 0))
        {
            // While the patcher reports maintenance, the overlay's timeout message is replaced
            // with this string.
            NowLoading.g_Instance.m_TimeoutMsg = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.TITLE_STRING_632).pString;
        }

        // Connects to the address stored in TitleControll.m_ConnectionData; the answer to the
        // request sent below comes back later through A2C_NameRepeat.
        GData.PostMessage(Tasks.Base.TaskType.NetworkTask, (int)NetworkTasks.TaskMessageDefine.ConnectServer, new NetworkTasks.MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP, TitleControll.m_ConnectionData.wPort, 3.0f));
        NetworkTasks.NetworkTask nettask = (NetworkTasks.NetworkTask)(GData.GetTask(Tasks.Base.TaskType.NetworkTask));
        // Polls once per frame; the loop ends only when the status becomes Connected,
        // FailedConnect or DisConnected.
        while (nettask.ConnectStatus != NetworkTasks.ConnectStatus.Connected && nettask.ConnectStatus != NetworkTasks.ConnectStatus.FailedConnect && nettask.ConnectStatus != NetworkTasks.ConnectStatus.DisConnected)
        {
            yield return null;
        }

        // On FailedConnect or DisConnected nothing is sent and the coroutine just ends.
        if (nettask.ConnectStatus == NetworkTasks.ConnectStatus.Connected)
        {
            Network.Protocols.GameClient.GameServer.C2A_NameRepeat send = new Network.Protocols.GameClient.GameServer.C2A_NameRepeat();
            send.pName = m_CreateName.text;

            GData.PostMessage(Tasks.Base.TaskType.NetworkTask, (int)NetworkTasks.TaskMessageDefine.Send, send);
        }
    }

    #region 滑动切换职业
    /// <summary>
    /// totalDelta accumulates the drag's movement: past 100 to the right plays OnTypeNext, past 100
    /// to the left plays OnTypeLast, and zeroing it means another 100 is needed before the next
    /// switch.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (UICamera.currentTouch.totalDelta.x > 100)
        {
            StartCoroutine(OnTypeNext());
            UICamera.currentTouch.totalDelta = Vector3.zero;
        }

        if (UICamera.currentTouch.totalDelta.x < -100)
        {
            StartCoroutine(OnTypeLast());
            UICamera.currentTouch.totalDelta = Vector3.zero;
        }
    }

    /// <summary>
    /// Picks the preview animation's atlas and frame prefix for m_SelectType; a value outside 0 to
    /// 2 falls back to type 0's look.
    /// </summary>
    void SetTypeSD()
    {
        switch (m_SelectType)
        {
            case 0:
                {
                    m_TypeSD[0].GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("Data/mon1001/mon1001").GetComponent<UIAtlas>();
                    m_TypeSD[0].namePrefix = "1001fight";
                    m_TypeSD[1].gameObject.SetActive(false);
                }
                break;

            case 1:
                {
                    m_TypeSD[0].GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("Data/mon1002/mon1002").GetComponent<UIAtlas>();
                    m_TypeSD[0].namePrefix = "1002fight";
                    m_TypeSD[1].gameObject.SetActive(false);
                }
                break;

            case 2:
                {
                    m_TypeSD[0].GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("Data/mon1003/mon1003").GetComponent<UIAtlas>();
                    m_TypeSD[0].namePrefix = "1003fight";
                    m_TypeSD[1].gameObject.SetActive(true);
                }
                break;

            default:
                {
                    m_TypeSD[0].GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("Data/mon1001/mon1001").GetComponent<UIAtlas>();
                    m_TypeSD[0].namePrefix = "1001fight";
                    m_TypeSD[1].gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Rotates the carousel one step forward over 0.3 seconds. GData.m_CameraMain.enabled is the
    /// busy flag: it is off during the transition, so a swipe arriving meanwhile exits at once, and
    /// it is turned back on at the end.
    /// </summary>
    IEnumerator OnTypeNext()
    {
        if (GData.m_CameraMain.enabled == false) yield break;
        GData.m_CameraMain.enabled = false;

        float t = Time.time;
        while (Time.time - t < 0.15f)
        {
            // Sprite i sits in slot (i - m_SelectType) mod 3 and moves to slot (i - m_SelectType +
            // 2) mod 3; with m_SelectType 0, sprite 1 moves from slot 1 into slot 0. tt is the
            // square root of progress, an ease-out: 0.5 at 0.075 seconds.
            float tt = Mathf.Pow((Time.time - t) / 0.3f, 0.5f);
            for (int i = 0; i < m_TypeSprites.Length; i++)
            {
                m_TypeSprites[i].transform.position = Vector3.Lerp(m_TypeSpritePos[(i + 3 - m_SelectType + 0) % 3],
                                                                    m_TypeSpritePos[(i + 3 - m_SelectType + 2) % 3], tt);
                m_TypeSprites[i].color = Color.Lerp(m_TypeSpriteColor[(i + 3 - m_SelectType + 0) % 3],
                                                    m_TypeSpriteColor[(i + 3 - m_SelectType + 2) % 3], tt);
            }
            // Labels fade out linearly over the first 0.15 seconds, e.g. alpha 0.5 at 0.075
            // seconds.
            tt = 1 - (Time.time - t) / (0.3f / 2);
            m_TypeText.alpha = tt;
            m_TypeComment.alpha = tt;
            yield return null;
        }

        // Text is swapped at the midpoint while invisible, reading the entries (m_SelectType + 1)
        // mod 3 places after Title_Wgc_TypeA and Title_Wgc_TypeAComment, the ones for the type
        // about to be selected.
        m_TypeText.text = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_TypeA + ((m_SelectType + 1) % 3))).pString;
        m_TypeComment.text = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_TypeAComment + ((m_SelectType + 1) % 3))).pString;

        while (Time.time - t < 0.3f)
        {
            float tt = Mathf.Pow((Time.time - t) / 0.3f, 0.5f);
            for (int i = 0; i < m_TypeSprites.Length; i++)
            {
                m_TypeSprites[i].transform.position = Vector3.Lerp(m_TypeSpritePos[(i + 3 - m_SelectType + 0) % 3],
                                                                    m_TypeSpritePos[(i + 3 - m_SelectType + 2) % 3], tt);
                m_TypeSprites[i].color = Color.Lerp(m_TypeSpriteColor[(i + 3 - m_SelectType + 0) % 3],
                                                    m_TypeSpriteColor[(i + 3 - m_SelectType + 2) % 3], tt);
            }
            // Fades the labels back in from 0 to 1 over the second 0.15 seconds.
            tt = (Time.time - t - (0.3f / 2)) / (0.3f / 2);
            m_TypeText.alpha = tt;
            m_TypeComment.alpha = tt;
            yield return null;
        }
        // Snaps to the end state, since the last frame usually stops short of tt reaching 1.
        for (int i = 0; i < m_TypeSprites.Length; i++)
        {
            m_TypeSprites[i].transform.position = m_TypeSpritePos[(i + 3 - m_SelectType + 2) % 3];
            m_TypeSprites[i].color = m_TypeSpriteColor[(i + 3 - m_SelectType + 2) % 3];
        }
        m_TypeText.alpha = 1;
        m_TypeComment.alpha = 1;

        // Updated only after the animation, because the loops above compute slots from the old
        // value.
        m_SelectType = (m_SelectType + 1) % 3;

        SetTypeSD();

        GData.m_CameraMain.enabled = true;

        // Clears the drag total so a drag still in progress does not trigger another switch
        // straight away.
        if (UICamera.currentTouch != null)
        {
            UICamera.currentTouch.totalDelta = Vector3.zero;
        }
    }

    /// <summary>
    /// Mirror of OnTypeNext rotating backward: each sprite moves to slot (i - m_SelectType + 1) mod
    /// 3 and the selection becomes (m_SelectType + 2) mod 3, one less with 0 wrapping to 2; with
    /// m_SelectType 0, sprite 2 moves from slot 2 into slot 0.
    /// </summary>
    IEnumerator OnTypeLast()
    {
        if (GData.m_CameraMain.enabled == false) yield break;
        GData.m_CameraMain.enabled = false;

        float t = Time.time;
        while (Time.time - t < 0.15f)
        {
            float tt = Mathf.Pow((Time.time - t) / 0.3f, 0.5f);
            for (int i = 0; i < m_TypeSprites.Length; i++)
            {
                m_TypeSprites[i].transform.position = Vector3.Lerp(m_TypeSpritePos[(i + 3 - m_SelectType + 0) % 3],
                                                                    m_TypeSpritePos[(i + 3 - m_SelectType + 1) % 3], tt);
                m_TypeSprites[i].color = Color.Lerp(m_TypeSpriteColor[(i + 3 - m_SelectType + 0) % 3],
                                                    m_TypeSpriteColor[(i + 3 - m_SelectType + 1) % 3], tt);
            }
            tt = 1 - (Time.time - t) / (0.3f / 2);
            m_TypeText.alpha = tt;
            m_TypeComment.alpha = tt;
            yield return null;
        }

        m_TypeText.text = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_TypeA + (m_SelectType + 2) % 3)).pString;
        m_TypeComment.text = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_TypeAComment + (m_SelectType + 2) % 3)).pString;

        while (Time.time - t < 0.3f)
        {
            float tt = Mathf.Pow((Time.time - t) / 0.3f, 0.5f);
            for (int i = 0; i < m_TypeSprites.Length; i++)
            {
                m_TypeSprites[i].transform.position = Vector3.Lerp(m_TypeSpritePos[(i + 3 - m_SelectType + 0) % 3],
                                                                    m_TypeSpritePos[(i + 3 - m_SelectType + 1) % 3], tt);
                m_TypeSprites[i].color = Color.Lerp(m_TypeSpriteColor[(i + 3 - m_SelectType + 0) % 3],
                                                    m_TypeSpriteColor[(i + 3 - m_SelectType + 1) % 3], tt);
            }
            tt = (Time.time - t - (0.3f / 2)) / (0.3f / 2);
            m_TypeText.alpha = tt;
            m_TypeComment.alpha = tt;
            yield return null;
        }
        for (int i = 0; i < m_TypeSprites.Length; i++)
        {
            m_TypeSprites[i].transform.position = m_TypeSpritePos[(i + 3 - m_SelectType + 1) % 3];
            m_TypeSprites[i].color = m_TypeSpriteColor[(i + 3 - m_SelectType + 1) % 3];
        }
        m_TypeText.alpha = 1;
        m_TypeComment.alpha = 1;

        m_SelectType = (m_SelectType + 2) % 3;

        SetTypeSD();

        GData.m_CameraMain.enabled = true;

        if (UICamera.currentTouch != null)
        {
            UICamera.currentTouch.totalDelta = Vector3.zero;
        }
    }

    /// <summary>
    /// Formats Title_Wgc_FinialSureType with the name, the current type's name and the default
    /// servant name; only the Yes callback starts CreateCharacterEnd.
    /// </summary>
    void OnSelectTypeOK()
    {
        string msg = string.Format(GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Title_Wgc_FinialSureType).pString,
                                    m_CreateName.text, GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_TypeA + m_SelectType)).pString,
                                        GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Title_Wgc_NameDefaultServantName).pString);

        CommonAskWnd.CreateCommonYesNoWnd
        (
            GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Global_Caption_Notice).pString,
            msg,
            delegate() 
            {
                StartCoroutine(CreateCharacterEnd());
                return true;
            },
            null
        );
    }

    #endregion

    #region 灵兽选择处理

    /// <summary>
    /// Clicking the already selected servant does nothing; with only two servants, any other object
    /// toggles the selection.
    /// </summary>
    IEnumerator OnServant(GameObject go)
    {
        if (go == m_Servant[m_SelectServant].gameObject)
        {
            yield break;
        }
        m_SelectServant = (m_SelectServant + 1) % 2;

        // The chosen servant is placed at m_CheckServantZ and the other at m_UncheckServantZ, and
        // only the chosen one's animation runs.
        m_Servant[m_SelectServant].transform.position = new Vector3(m_Servant[m_SelectServant].transform.position.x, m_Servant[m_SelectServant].transform.position.y, m_CheckServantZ);
        m_Servant[(m_SelectServant + 1) % 2].transform.position = new Vector3(m_Servant[(m_SelectServant + 1) % 2].transform.position.x, m_Servant[(m_SelectServant + 1) % 2].transform.position.y, m_UncheckServantZ);

        m_ServantSD[m_SelectServant].enabled = true;
        m_ServantSD[(m_SelectServant + 1) % 2].enabled = false;

        float now = Time.time;
        float total = 0.3f;
        // Backdates the start by how far the newly chosen sprite's grayscale already lies between
        // the unchecked and checked colours, so an interrupted fade resumes. Halfway gives 0.5 and
        // moves the start back 0.15 seconds: the first loop is skipped and the text swaps at once.
        now -= total * Mathf.InverseLerp(m_UnchekServantColor.grayscale, m_CheckServantColor.grayscale, m_Servant[m_SelectServant].color.grayscale);
        while (Time.time - now < 0.15f)
        {
            // t rises linearly from 0 to 1 over 0.3 seconds while the labels fade out across the
            // first half.
            float t = (Time.time - now) / (0.3f);
            m_Servant[m_SelectServant].color = Color.Lerp(m_UnchekServantColor, m_CheckServantColor, t);
            m_ServantSD[m_SelectServant].GetComponent<UISprite>().color = Color.Lerp(m_UnchekServantColor, m_CheckServantColor, t);
            m_Servant[(m_SelectServant + 1) % 2].color = Color.Lerp(m_CheckServantColor, m_UnchekServantColor, t);
            m_ServantSD[(m_SelectServant + 1) % 2].GetComponent<UISprite>().color = Color.Lerp(m_CheckServantColor, m_UnchekServantColor, t);
            m_ServantText.alpha = m_ServantComment.alpha = 1 - (Time.time - now) / (0.3f / 2);
            yield return null;
        }

        // 将名字+点评显示改为下一个
        m_ServantText.text = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_NameServantName + m_SelectServant)).pString;
        m_ServantComment.text = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Wgc_ServantText + m_SelectServant)).pString;

        while (Time.time - now < 0.3f)
        {
            float t = (Time.time - now) / (0.3f);
            m_Servant[m_SelectServant].color = Color.Lerp(m_UnchekServantColor, m_CheckServantColor, t);
            m_ServantSD[m_SelectServant].GetComponent<UISprite>().color = Color.Lerp(m_UnchekServantColor, m_CheckServantColor, t);
            m_Servant[(m_SelectServant + 1) % 2].color = Color.Lerp(m_CheckServantColor, m_UnchekServantColor, t);
            m_ServantSD[(m_SelectServant + 1) % 2].GetComponent<UISprite>().color = Color.Lerp(m_CheckServantColor, m_UnchekServantColor, t);
            // Labels fade back in across the second half.
            m_ServantText.alpha = m_ServantComment.alpha = (Time.time - now - (0.3f / 2)) / (0.3f / 2);
            yield return null;
        }

        // Snaps both servant sprites to their final colours.
        m_Servant[m_SelectServant].color = m_CheckServantColor;
        m_Servant[(m_SelectServant + 1) % 2].color = m_UnchekServantColor;
        m_ServantText.alpha = m_ServantComment.alpha = 1;
    }

    /// <summary>
    /// Same as OnSelectTypeOK, but names the servant read m_SelectServant entries after
    /// Title_Wgc_NameServantName.
    /// </summary>
    void OnSelectServantOK()
    {
        string msg = string.Format(GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Title_Wgc_FinialSureType).pString,
                                    m_CreateName.text, GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_TypeA + m_SelectType)).pString,
                                        GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)((UInt32)StringFile.StringDefine.Title_Wgc_NameServantName + m_SelectServant)).pString);

        CommonAskWnd.CreateCommonYesNoWnd
        (
            GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.Global_Caption_Notice).pString,
            msg,
            delegate() 
            {
                StartCoroutine(CreateCharacterEnd());
                return true;
            },
            null
        );
    }

    /// <summary>
    /// Follows the same wait-for-connection pattern as CheckNameRepeat, but posts the connect
    /// message before setting the maintenance timeout text.
    /// </summary>
    public IEnumerator CreateCharacterEnd()
    {
        NowLoading.CreateNowLoading(10.0f, GData.gameMainObject);

        GData.PostMessage(Tasks.Base.TaskType.NetworkTask, (int)NetworkTasks.TaskMessageDefine.ConnectServer, new NetworkTasks.MessageObject_ConnectServer(TitleControll.m_ConnectionData.pIP, TitleControll.m_ConnectionData.wPort, 3.0f));

        if ((GData.m_PatcherMainObject != null) &&
            (GData.m_PatcherMainObject.m_nIsMaintain != 0))
        {
            NowLoading.g_Instance.m_TimeoutMsg = GameData._GAMEDATA_<UInt32, GameData._STRINGDATA_>.GetData((UInt32)StringFile.StringDefine.TITLE_STRING_632).pString;
        }

        NetworkTasks.NetworkTask nettask = (NetworkTasks.NetworkTask)(GData.GetTask(Tasks.Base.TaskType.NetworkTask));
        while (nettask.ConnectStatus != NetworkTasks.ConnectStatus.Connected && nettask.ConnectStatus != NetworkTasks.ConnectStatus.FailedConnect && nettask.ConnectStatus != NetworkTasks.ConnectStatus.DisConnected)
        {
            yield return null;
        }

        if (nettask.ConnectStatus == NetworkTasks.ConnectStatus.Connected)
        {
            Network.Protocols.GameClient.GameServer.C2A_CreateCharacter send = new Network.Protocols.GameClient.GameServer.C2A_CreateCharacter();
            send.pName          = m_CreateName.text;
            // cType is 1-based: selection 0 is sent as 1 and selection 2 as 3.
            send.cType          = (byte)(m_SelectType     + 1);
            send.cServant       = 1;
            send.pAccount       = GData.g_pAccount;
            send.uVersion       = 1536863787;
            GData.PostMessage(Tasks.Base.TaskType.NetworkTask, (int)NetworkTasks.TaskMessageDefine.Send, send);
        }
    }
}
#endregion
