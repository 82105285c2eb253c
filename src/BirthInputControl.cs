/*
 * Lets the player pick a birth date from three combo boxes and posts it to the game server. Init
 * fills the boxes with year, month and day buttons. The click callbacks copy the chosen values
 * into m_Year, m_Month and m_Day, and a year or month change hides day buttons that month cannot
 * have. Send clamps the day to the month's length, posts the date through GetBirth and destroys
 * the window, while Cancel only destroys it.
 */
using UnityEngine;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class BirthInputControl : BaseWnd
{
    public ComboBox m_YearBox;
    public ComboBox m_MonthBox;
    public ComboBox m_DayBox;

    public BuyPointControll m_BuyPoint;

    /// <summary>
    /// Month lists read by CheckDay; a month in neither list falls through to the February
    /// leap-year test.
    /// </summary>
    int[] BigMonth = new int[7] { 1, 3, 5, 7, 8, 10, 12 };
    int[] SmallMonth = new int[4] { 4, 6, 9, 11 };

    /// <summary>
    /// 預設選項
    /// </summary>
    public int m_Year;
    public int m_Month;
    public int m_Day;

    public static BirthInputControl Create()
    {
        // Instantiates the prefab and records its root GameObject in the inherited m_Instance.
        BirthInputControl BirthControl = (Instantiate(Resources.Load("THSGUIEx/ShopWnd/BirthInput")) as GameObject).GetComponent<BirthInputControl>();
        BirthControl.m_Instance = BirthControl.gameObject;
        return BirthControl;
    }
    void Start()
    {
        // Init builds the buttons before the callbacks are hooked; CheckDay is not run here, so
        // all 31 day buttons stay visible until a year or month is picked, which fits the default
        // January.
        Init();

        m_YearBox.m_ClickFunc = UpdateYearData;
        m_MonthBox.m_ClickFunc = UpdateMonthData;
        m_DayBox.m_ClickFunc = UpdateDayData;

        // These defaults overwrite whatever values the inspector held for the preset fields.
        m_Year = 1980;
        m_Month = 1;
        m_Day = 1;
    }
    void Init()
    {
        // 年份最大最小
        m_YearBox.m_ComboBtns.Clear();
        int n = 0;
        // Years 1900 to 2015 inclusive give 116 buttons, with m_nIndex 0 for 1900 and 115 for
        // 2015.
        for (int i = 1900; i <= 2015; i++)
        {
            GameObject btn = Instantiate(Resources.Load("THSGUIEx/ShopWnd/ComboBtn")) as GameObject;
            btn.GetComponent<ComboBtn>().m_BtnVal.text = i.ToString();
            btn.GetComponent<ComboBtn>().m_nIndex = n;
            btn.GetComponent<ComboBtn>().m_ComboBox = m_YearBox;

            m_YearBox.m_ComboBtns.Add(btn.GetComponent<ComboBtn>());

            btn.transform.parent = m_YearBox.m_ComboBtnList.transform;
            btn.transform.localPosition = new Vector3(0, 0, 0);
            // Re-laid out after every add, since each button is parented at the list's local
            // origin.
            m_YearBox.m_ComboBtnList.Reposition();
            n++;
        }

        // 月分
        m_MonthBox.m_ComboBtns.Clear();
        for (int i = 1; i <= 12; i++)
        {
            GameObject btn = Instantiate(Resources.Load("THSGUIEx/ShopWnd/ComboBtn")) as GameObject;
            btn.GetComponent<ComboBtn>().m_BtnVal.text = i.ToString();
            btn.GetComponent<ComboBtn>().m_nIndex = i-1;
            btn.GetComponent<ComboBtn>().m_ComboBox = m_MonthBox;

            m_MonthBox.m_ComboBtns.Add(btn.GetComponent<ComboBtn>());

            btn.transform.parent = m_MonthBox.m_ComboBtnList.transform;
            btn.transform.localPosition = new Vector3(0, 0, 0);
            m_MonthBox.m_ComboBtnList.Reposition();
        }

        // 日期
        m_DayBox.m_ComboBtns.Clear();
        // Days 1 to 31 sit at indexes 0 to 30; CheckDay relies on indexes 28, 29 and 30 being days
        // 29, 30 and 31.
        for (int i = 1; i <= 31; i++)
        {
            GameObject btn = Instantiate(Resources.Load("THSGUIEx/ShopWnd/ComboBtn")) as GameObject;
            btn.GetComponent<ComboBtn>().m_BtnVal.text = i.ToString();
            btn.GetComponent<ComboBtn>().m_nIndex = i - 1;
            btn.GetComponent<ComboBtn>().m_ComboBox = m_DayBox;
            m_DayBox.m_ComboBtns.Add(btn.GetComponent<ComboBtn>());

            btn.transform.parent = m_DayBox.m_ComboBtnList.transform;
            btn.transform.localPosition = new Vector3(0, 0, 0);
            m_DayBox.m_ComboBtnList.Reposition();
        }

    }
    void UpdateYearData(ComboBtn aComboBtn)
    {
        // Reads the box's current label rather than the passed button; the label holds the number
        // text written in Init, so it parses as an integer.
        m_Year = System.Convert.ToInt32(m_YearBox.m_NowVal.text);
        // A year change only matters for February's leap-year branch.
        CheckDay();
    }
    void UpdateMonthData(ComboBtn aComboBtn)
    {
        m_Month = System.Convert.ToInt32(m_MonthBox.m_NowVal.text);
        CheckDay();
    }
    void UpdateDayData(ComboBtn aComboBtn)
    {
        // No CheckDay here, because the day does not change which days are valid.
        m_Day = System.Convert.ToInt32(m_DayBox.m_NowVal.text);
    }
    void CheckDay()
    {
        if (System.Array.Exists<int>(BigMonth, x => x == m_Month))
        {
            m_DayBox.m_ComboBtns[28].gameObject.SetActive(true);
            m_DayBox.m_ComboBtns[29].gameObject.SetActive(true);
            m_DayBox.m_ComboBtns[30].gameObject.SetActive(true);
        }
        else if (System.Array.Exists<int>(SmallMonth, x => x == m_Month))
        {
            m_DayBox.m_ComboBtns[28].gameObject.SetActive(true);
            m_DayBox.m_ComboBtns[29].gameObject.SetActive(true);
            m_DayBox.m_ComboBtns[30].gameObject.SetActive(false);
        }
        else if (m_Month == 2 && ((m_Year % 4 == 0 && m_Year % 100 != 0) || m_Year % 400 == 0))
        {
            m_DayBox.m_ComboBtns[28].gameObject.SetActive(true);
            m_DayBox.m_ComboBtns[29].gameObject.SetActive(false);
            m_DayBox.m_ComboBtns[30].gameObject.SetActive(false);
        }
        else
        {
            m_DayBox.m_ComboBtns[28].gameObject.SetActive(false);
            m_DayBox.m_ComboBtns[29].gameObject.SetActive(false);
            m_DayBox.m_ComboBtns[30].gameObject.SetActive(false);
        }
    }
    public void GetBirth(int year, int month, int day)
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UpdateBirthDate Protocol = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UpdateBirthDate();
        // DateTime throws for an impossible date, so the day passed in must fit the month; Send
        // clamps it first.
        System.DateTime dt = new System.DateTime(year, month, day);
        Protocol.BirthDate = dt;
        NetworkTask.PostPacket(Protocol);
    }

    void Send()
    {
        // CheckDay only hides buttons and leaves m_Day alone. For example, pick 31 under March,
        // then switch to February 2001: m_Day is still 31, DaysInMonth returns 28, and 28 is sent.
        if (m_Day > System.DateTime.DaysInMonth(m_Year, m_Month))
            m_Day = System.DateTime.DaysInMonth(m_Year, m_Month);
        Debug.Log("Year-" + m_Year + " Month-" + m_Month + " Day-" + m_Day);
        GetBirth(m_Year, m_Month, m_Day);
        // The window is destroyed right after posting, without waiting for a reply.
        Destroy(this.gameObject);
    }
    public void Cancel()
    {
        Destroy(this.gameObject);
    }
}
