/*
 * Shows a singleton loading overlay with a randomly chosen character animation and a row of
 * bouncing pieces, and watches a time limit. CreateNowLoading builds or reuses the instance and
 * sets the limit, target and timeout text; Update acts once when the limit passes. On timeout it
 * either shows a message window and posts a reconnect-timeout message, or first downloads
 * connection data to choose between that window and one that quits. Either button of the timeout
 * window calls Tip, which notifies the target with OnTimeout and destroys the overlay.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;

public class NowLoading : MonoBehaviour
{
    public UISprite m_Hime;
    public UISpriteAnimation m_HimeAnime;
    public GameObject m_Block;
    /// <summary>
    /// Receives OnTimeout through SendMessage when the timeout window is answered; may be null.
    /// </summary>
    public MonoBehaviour m_Target;
    bool m_TimeOut;
    public float m_JumpDelayTime = 0.2f;
    public float m_JumpTime = 0.1f;
    /// <summary>
    /// Seconds after m_Start at which the timeout fires; see SetMaxTime.
    /// </summary>
    float m_nMaxTime;
    float m_Start;
    public bool m_ShowBlock = true;
    public string m_TimeoutMsg = string.Empty;

    public GameObject[] m_Jumps = new GameObject[7];
    public GameObject[] m_Jumps2 = new GameObject[7];
    /// <summary>
    /// One flag per jump index, true while that index's Jump coroutine runs; PoiPoi waits for all
    /// of them to clear.
    /// </summary>
    bool[] m_Locks = new bool[7];

    public static NowLoading g_Instance = null;
    /// <summary>
    /// Only the first call instantiates the prefab; later calls reuse it and replace the limit,
    /// target and message, so a new target overwrites the old one.
    /// </summary>
    static public NowLoading CreateNowLoading(float maxtime, MonoBehaviour target = null)
    {
        if (g_Instance == null)
        {
            g_Instance = ((GameObject)(Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoading")))).GetComponent<NowLoading>();
            g_Instance.transform.parent = GData.m_MainPanel.transform;

            g_Instance.gameObject.SetActive(true);
            
        }
        g_Instance.SetMaxTime(maxtime);
        g_Instance.m_Target = target;
        // The timeout text is reread from string entry 201 on every call.
        g_Instance.m_TimeoutMsg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(201).pString;

        return g_Instance;
    }
    static public void DestroyNowLoading()
    {
        // Clearing the static lets the next CreateNowLoading build a fresh instance.
        if (g_Instance != null)
            Destroy(g_Instance.gameObject);
        g_Instance = null;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Makes the timeout fire time seconds from now. Before Start, m_Start is 0 and the value is
    /// used as is; afterwards elapsed time is added, e.g. started at 10, now 15, time 5 gives 10,
    /// so it fires at 20.
    /// </summary>
    public void SetMaxTime(float time)
    {
        // float.MaxValue is kept exact so the comparison in Update can never pass.
        if(time == float.MaxValue)
            m_nMaxTime = float.MaxValue;
        else if (m_Start == 0)
            m_nMaxTime = time;
        else
            m_nMaxTime = Time.time - m_Start + time;
    }

    /// <summary>
    /// Reads g_Instance rather than this, so it relies on the component having been created through
    /// CreateNowLoading.
    /// </summary>
    void Start()
    {
        m_Locks = new bool[7];
        m_Start = Time.time;
        m_Block.SetActive(m_ShowBlock);
        uint HimeSeq = (uint)Utility.GetRandomInt(3);
        // The character id is the random value plus 1001, e.g. 1 gives the path
        // Data/mon1002/mon1002 and the prefix 1002wk.
        HimeSeq = HimeSeq + 1001;
        string Name = "Data/mon" + HimeSeq + "/mon" + HimeSeq;
        GameObject go = GData.dataLoadManager.LoadObject(Name);
        if (go != null)
        {
            g_Instance.m_Hime.atlas = go.GetComponent<UIAtlas>();
            g_Instance.m_HimeAnime.namePrefix = HimeSeq.ToString() + "wk";
        }
        StartCoroutine(PoiPoi());
    }

    void Update()
    {
        // m_TimeOut latches, so the timeout path runs at most once per instance.
        if (!m_TimeOut && Time.time - m_Start > m_nMaxTime)
        {
            m_TimeOut = true;
            // Connection data is fetched only when a front URL is set, the setting type is Patch
            // and the first param of price entry 52 is 1.
            if (GData.HttpFrontURL != string.Empty && GData.g_SettingType == GData.SettingType.Patch && _GAMEDATA_<uint, _PRICEDATA_>.GetData(52).nParam[0] == 1)
                StartCoroutine(LoadConnection());
            else
            {
                // Hides the overlay while the ask window is shown; the object itself is destroyed
                // later by Tip.
                gameObject.SetActive(false);
                CommonAskWnd.CreateCommonAskWnd(string.Empty, m_TimeoutMsg, Tip, Tip);
                GData.PostMessage(TaskType.NetworkTask, TELRELIN.NetworkTasks.NetworkTask.MessageHandle_ReconnectTimeout, new object());
            }
        }
    }
    /// <summary>
    /// Shared callback for both buttons of the timeout window.
    /// </summary>
    bool Tip()
    {
        if (m_Target != null)
            m_Target.SendMessage("OnTimeout", SendMessageOptions.DontRequireReceiver);
        m_Target = null;
        DestroyNowLoading();
        return true;
    }

    /// <summary>
    /// Starts one Jump per index staggered by i*m_JumpDelayTime, waits frame by frame until every
    /// lock clears, then restarts a frame later; with 7 pieces and a 0.2 s delay the last one
    /// starts at 1.2 s.
    /// </summary>
    IEnumerator PoiPoi()
    {
        while (g_Instance.gameObject != null)
        {
            // Bounded by the shortest of the three arrays, so a shorter array set in the inspector
            // is not overrun.
            for (int i = 0; i < m_Jumps.Length && i < m_Jumps2.Length && i < m_Locks.Length; i++)
            {
                // Cleared here, then set again by Jump before its first yield, so the wait loop
                // below cannot see all locks clear before the jumps finish.
                m_Locks[i] = false;
                StartCoroutine(Jump(i, i * m_JumpDelayTime));
            }
            bool Next = false;
            while (!Next)
            {
                Next = true;
                foreach (bool Lock in m_Locks)
                {
                    if (Lock)
                        Next = false;
                }
                yield return 0;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Raises both pieces at Index by 50 units over m_JumpTime, then lowers them back over the same
    /// time.
    /// </summary>
    IEnumerator Jump(int Index, float WaitTime)
    {
        m_Locks[Index] = true;
        yield return new WaitForSeconds(WaitTime);

        Vector3 OrgPosition1 = m_Jumps[Index].transform.localPosition;
        Vector3 OrgPosition2 = m_Jumps2[Index].transform.localPosition;
        float starttime = Time.time;
        while (Time.time - starttime < m_JumpTime)
        {
            float Factor = (Time.time - starttime) / m_JumpTime;
            m_Jumps[Index].transform.localPosition = Vector3.Lerp(OrgPosition1, OrgPosition1 + new Vector3(0, 50f, 0), Factor);
            m_Jumps2[Index].transform.localPosition = Vector3.Lerp(OrgPosition2, OrgPosition2 + new Vector3(0, 50f, 0), Factor);

            yield return 0;
        }
        // Snaps to the exact peak, since the loop exits before Factor reaches 1.
        m_Jumps[Index].transform.localPosition = OrgPosition1 + new Vector3(0, 50f, 0);
        m_Jumps2[Index].transform.localPosition = OrgPosition2 + new Vector3(0, 50f, 0);

        starttime = Time.time;
        while (Time.time - starttime < m_JumpTime)
        {
            float Factor = (Time.time - starttime) / m_JumpTime;
            m_Jumps[Index].transform.localPosition = Vector3.Lerp(OrgPosition1 + new Vector3(0, 50f, 0), OrgPosition1, Factor);
            m_Jumps2[Index].transform.localPosition = Vector3.Lerp(OrgPosition2 + new Vector3(0, 50f, 0), OrgPosition2, Factor);

            yield return 0;
        }
        // Restores the recorded positions exactly, then frees the lock that PoiPoi waits on.
        m_Jumps[Index].transform.localPosition = OrgPosition1;
        m_Jumps2[Index].transform.localPosition = OrgPosition2;
        m_Locks[Index] = false;
    }

    /// <summary>
    /// Downloads XML from GData.HttpFrontURL, loads it into the connection table and stores the
    /// chosen entry in TitleControll.m_ConnectionData.
    /// </summary>
    public IEnumerator LoadConnection()
    {
        Debug.Log("LoadConnectionCoroutine_Start");
        WWW m_Connection = new WWW(GData.HttpFrontURL);
        if ((object)m_Connection != null)
        {
            yield return m_Connection;
        }

        if (string.IsNullOrEmpty(m_Connection.error))
        {
            System.Xml.XmlTextReader reader_remote = new System.Xml.XmlTextReader(new System.IO.StringReader(m_Connection.text));
            _GAMEDATA_<_CONNECTION_>.Load(_GAMEDATA_.LoadData(reader_remote));
            Debug.Log("LoadConnectionCoroutine_Complete");

            TitleControll.m_ConnectionData = SelectConnectionData();
            Debug.Log("SelectConnectionData_Final");

            // No matching entry, or an open server, falls back to the ordinary timeout window.
            if (TitleControll.m_ConnectionData == null || TitleControll.m_ConnectionData.IsServerOpen())
            {
                Debug.Log("ServerOpenChickOpen");
                gameObject.SetActive(false);
                CommonAskWnd.CreateCommonAskWnd(string.Empty, m_TimeoutMsg, Tip, Tip);
                GData.PostMessage(TaskType.NetworkTask, TELRELIN.NetworkTasks.NetworkTask.MessageHandle_ReconnectTimeout, new object());
            }
            else
            {
                Debug.Log("ServerOpenChickClose");
                gameObject.SetActive(false);

                GData.PostMessage(TaskType.NetworkTask, TELRELIN.NetworkTasks.NetworkTask.MessageHandle_ReconnectTimeout, new object());
                // Otherwise shows the entry's pStage text with QuitGame as the only callback.
                CommonAskWnd.CreateCommonAskWnd(string.Empty, TitleControll.m_ConnectionData.pStage, QuitGame, null);
            }
        }
        else
        {
            // A download error also takes the ordinary timeout path.
            gameObject.SetActive(false);
            CommonAskWnd.CreateCommonAskWnd(string.Empty, m_TimeoutMsg, Tip, Tip);
            GData.PostMessage(TaskType.NetworkTask, TELRELIN.NetworkTasks.NetworkTask.MessageHandle_ReconnectTimeout, new object());
            Debug.Log("LoadConnectionCoroutine_Fail");
        }
    }

    /// <summary>
    /// Walks the table by index until GetByIndex returns null, skips entries whose flag for the
    /// current GData.g_ServerType is 0, and returns the first that remains, or null if none do.
    /// </summary>
    _CONNECTION_ SelectConnectionData()
    {
        _CONNECTION_ Con = null;
        int count = 0;
        for (int i = 0; ; ++i)
        {
            _CONNECTION_ data = _GAMEDATA_<uint, _CONNECTION_>.GetByIndex(i);
            if (data == null)
                break;

            if (GData.g_ServerType == GData.SERVERTYPE.FY && data.cFY == 0) continue;
            if (GData.g_ServerType == GData.SERVERTYPE.TW_TEST && data.cTW_TEST == 0) continue;
            if (GData.g_ServerType == GData.SERVERTYPE.TW && data.cTW == 0) continue;
            if (GData.g_ServerType == GData.SERVERTYPE.JP_TEST && data.cJP_TEST == 0) continue;
            if (GData.g_ServerType == GData.SERVERTYPE.JP && data.cJP == 0) continue;

            // count only ensures the first match is kept; later matches are ignored.
            if (count == 0)
                Con = data;
            count++;
        }
        return Con;
    }

    //關遊戲
    bool QuitGame()
    {
        Debug.Log("QuitGame");
        // Quits only on Android or iOS; elsewhere it just logs and returns.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            UnityEngine.Application.Quit();
        return true;
    }
}
