/*
 * Sort-options window for the hero or friend list. The selected sort key, 1 to 10, is saved in
 * PlayerPrefs under HeroOrder or FriendOrder, and each key's direction flag under that name plus a
 * suffix such as LV. Each click handler selects its key, or toggles its direction if it is already
 * selected, then calls Back through UpdateData. Init marks the selected key's button from the
 * stored value, defaulting to key 1, and SetButtonSprite applies a second sprite pair by the same
 * rule.
 */
using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// 排序用的介面
/// </summary>
public class Order : BaseWnd
{
    /// <summary>
    /// Chooses which set of PlayerPrefs keys the window reads and writes; see GetOrderString.
    /// </summary>
    public enum OrderTarget : byte
    {
        HERO = 0x0,
        FRIEND = 0x1
    }

    public UISprite m_GetSprite;
    public UISprite m_RankSprite;
    public UISprite m_LVSprite;
    public UISprite m_HPSprite;
    public UISprite m_ATKSprite;
    public UISprite m_ResumeSprite;
    public UISprite m_TypeSprite;
    public UISprite m_ElementSprite;
    public UISprite m_CostSprite;
    public UISprite m_SkillSprite;
    public UILabel m_GetLabel;

    public GameObject m_Cost;
    public UISprite BG01_2;

    /// <summary>
    /// Background pieces resized and moved in Init; indices 0 through 6 are used, so at least seven
    /// must be assigned.
    /// </summary>
    public GameObject[] BGs = new GameObject[0];
    
    public UpdateFunc m_UpdateFunc;
    public CloseFunc m_CloseFunc;
    public OrderTarget m_OrderTarget;
    /// <summary>
    /// Resources path that Create loads the prefab from.
    /// </summary>
    public static string m_Path = "THSGUIEx/Common/Order";
    public delegate void UpdateFunc();
    public delegate void CloseFunc();
    /// <summary>
    /// Instantiates the prefab and stores its GameObject in m_Instance for BaseWnd.
    /// </summary>
    static public Order Create()
    {
        Order NewWnd = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<Order>();
        NewWnd.m_Instance = NewWnd.gameObject;
        return NewWnd;
    }

    protected override void Init()
    {
        string Target = GetOrderString();

        // Buttons are numbered as in the click handlers; GetInt defaults to 1, so with nothing
        // stored the Get button is shown as selected.
        m_GetSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 1 ? "0070" : "0073";
        m_RankSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 2 ? "0070" : "0073";
        m_LVSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 3 ? "0070" : "0073";
        m_HPSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 4 ? "0070" : "0073";
        m_ATKSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 5 ? "0070" : "0073";
        m_ResumeSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 6 ? "0070" : "0073";
        m_TypeSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 7 ? "0070" : "0073";
        m_CostSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 9 ? "0070" : "0073";
        m_SkillSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 10 ? "0070" : "0073";

        m_GetLabel.text = (byte)m_OrderTarget == 0x0 ? _GAMEDATA_<uint, _STRINGDATA_>.GetData(1024).pString : _GAMEDATA_<uint, _STRINGDATA_>.GetData(1034).pString;

        if (m_OrderTarget == OrderTarget.FRIEND || (byte)m_OrderTarget == 0)
        {
            // Shrinks three background pieces by 110 and the fifth by 100, moves the others up by
            // 110, sets the inner rect height to 588 and hides the cost row.
            BGs[0].transform.localScale += new Vector3(0, -110, 0);
            BGs[1].transform.localScale += new Vector3(0, -110, 0);
            BGs[2].transform.localScale += new Vector3(0, -110, 0);
            BGs[3].transform.localPosition += new Vector3(0, 110, 0);
            BGs[4].transform.localScale += new Vector3(0, -100, 0);
            BG01_2.CustomInner = new Rect(BG01_2.CustomInner.x, BG01_2.CustomInner.y, BG01_2.CustomInner.width, 588);
            BGs[5].transform.localPosition += new Vector3(0, 110, 0);
            BGs[6].transform.localPosition += new Vector3(0, 110, 0);
            m_Cost.SetActive(false);
        }

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// 初始化資料
    /// </summary>
    /// 
    public override void Open()
    {
        // Open only reruns Init, so each opening rereads PlayerPrefs.
        Init();
    }

    /// <summary>
    /// 說掰掰
    /// </summary>
    public override void Leave()
    {
        // Hides the window and hands control to m_MainScreenControll.NextStep.
        gameObject.SetActive(false);
        m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// Key 1, suffix Get. If another key is selected, selects 1; if 1 is already selected, flips
    /// the Get flag, e.g. flag 0 becomes 1.
    /// </summary>
    private void GetClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "Get", 0);

        if (Current != 1)
        {
            // Switching key keeps this key's direction flag, so returning to it later restores its
            // direction.
            PlayerPrefs.SetInt(Target, 1);
            UpdateData();
        }
        else
        {
            // Flag 0 becomes 1, and any other stored value becomes 0.
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "Get", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "Get", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 2 with the Rank suffix, by the same rule as GetClick.
    /// </summary>
    private void RankClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "Rank", 0);

        if (Current != 2)
        {
            PlayerPrefs.SetInt(Target, 2);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "Rank", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "Rank", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 3, suffix LV.
    /// </summary>
    private void LVClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "LV", 0);

        if (Current != 3)
        {
            PlayerPrefs.SetInt(Target, 3);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "LV", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "LV", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 4, suffix HP.
    /// </summary>
    private void HPClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "HP", 0);

        if (Current != 4)
        {
            PlayerPrefs.SetInt(Target, 4);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "HP", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "HP", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 5, suffix ATK.
    /// </summary>
    private void ATKClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "ATK", 0);

        if (Current != 5)
        {
            PlayerPrefs.SetInt(Target, 5);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "ATK", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "ATK", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 6, suffix Resume.
    /// </summary>
    private void ResumeClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "Resume", 0);

        if (Current != 6)
        {
            PlayerPrefs.SetInt(Target, 6);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "Resume", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "Resume", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 7, suffix Type.
    /// </summary>
    private void TypeClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "Type", 0);

        if (Current != 7)
        {
            PlayerPrefs.SetInt(Target, 7);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "Type", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "Type", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 8, suffix Element.
    /// </summary>
    private void ElementClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "Element", 0);

        if (Current != 8)
        {
            PlayerPrefs.SetInt(Target, 8);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "Element", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "Element", 0);
            }
            UpdateData();
        }
    }
    /// <summary>
    /// Key 9, suffix Cost.
    /// </summary>
    private void CostClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "Cost", 0);

        if (Current != 9)
        {
            PlayerPrefs.SetInt(Target, 9);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "Cost", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "Cost", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Key 10, suffix Skill.
    /// </summary>
    private void SkillClick()
    {
        string Target = GetOrderString();
        int Current = PlayerPrefs.GetInt(Target, 1);
        int sort = PlayerPrefs.GetInt(Target + "Skill", 0);

        if (Current != 10)
        {
            PlayerPrefs.SetInt(Target, 10);
            UpdateData();
        }
        else
        {
            if (sort == 0)
            {
                PlayerPrefs.SetInt(Target + "Skill", 1);
            }
            else
            {
                PlayerPrefs.SetInt(Target + "Skill", 0);
            }
            UpdateData();
        }
    }

    /// <summary>
    /// Every branch of every click handler ends here, so each click hands off to Back after its
    /// PlayerPrefs write.
    /// </summary>
    private void UpdateData()
    {
        Back();
    }

    /// <summary>
    /// FRIEND maps to FriendOrder and any other value, including undefined bytes, to HeroOrder, so
    /// hero and friend settings are stored apart.
    /// </summary>
    private string GetOrderString()
    {
        switch (m_OrderTarget)
        {
            case OrderTarget.HERO:
                return "HeroOrder";
            case OrderTarget.FRIEND:
                return "FriendOrder";
            default:
                return "HeroOrder";
        }
    }

    /// <summary>
    /// Same selection rule as Init with a different sprite pair, skipping any unassigned button;
    /// the stored key is read again for each button.
    /// </summary>
    public void SetButtonSprite()
    {
        string Target = GetOrderString();
        if (m_GetSprite != null)
            m_GetSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 1 ? "0063" : "0064";
        if (m_RankSprite != null)
            m_RankSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 2 ? "0063" : "0064";
        if (m_LVSprite != null)
            m_LVSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 3 ? "0063" : "0064";
        if (m_HPSprite != null)
            m_HPSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 4 ? "0063" : "0064";
        if (m_ATKSprite != null)
            m_ATKSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 5 ? "0063" : "0064";
        if (m_ResumeSprite != null)
            m_ResumeSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 6 ? "0063" : "0064";
        if (m_TypeSprite != null)
            m_TypeSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 7 ? "0063" : "0064";
        if (m_CostSprite != null)
            m_CostSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 9 ? "0063" : "0064";
        if (m_SkillSprite != null)
            m_SkillSprite.spriteName = PlayerPrefs.GetInt(Target, 1) == 10 ? "0063" : "0064";
    }
}
