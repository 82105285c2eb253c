/*
 * Panel where the player types a card number to redeem rewards. OnInputVItemNo rejects the
 * untouched prompt text, takes MainScreenControll.g_Lock and posts the number. GetVItemResponse
 * turns the reply into reward text lines, registers a newly gained hero and collects diary books
 * that hero unlocks, then shows a CommonGet popup and frees the lock. Closing that popup opens a
 * second one for the collected books. Open, Leave and Resume slide the title and menu in from and
 * out to 750 units on either side.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network;
using TELRELIN.GameData;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class VItemControll : BaseWnd
{
    public GameObject m_Title;
    public GameObject m_Menu;
    public UIInput m_Input;


    /// <summary>
    /// Home positions captured by Init; WndLeave restores them after hiding so the next Open starts
    /// from the same place.
    /// </summary>
    private Vector3 m_IDSearchTitleStartPos;
    private Vector3 m_IDSearchMenuStartPos;

    /// <summary>
    /// Book ids gathered in GetVItemResponse for GetItemClose to show; the list is cleared at the
    /// start of each response.
    /// </summary>
    private List<uint> m_ShowNewBooks = new List<uint>();

    public static string m_Path = "THSGUIEx/SetWnd/04_VItem";
    public static VItemControll Create()
    {
        VItemControll IDReward = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<VItemControll>();
        IDReward.m_Instance = IDReward.gameObject;
        return IDReward;
    }
    protected override void Init()
    {
        m_IDSearchTitleStartPos = m_Title.transform.position;
        m_IDSearchMenuStartPos = m_Menu.transform.position;

        // Offsets equal to the coroutine move distances, so WndOpen slides in from exactly here.
        m_Title.transform.position = m_Title.transform.position + new Vector3(-750, 0, 0);
        m_Menu.transform.position = m_Menu.transform.position + new Vector3(750, 0, 0);

        m_Title.SetActive(true);
        m_Menu.SetActive(true);
    }
    public override void Resume()
    {
        // With no instance, a new panel is created and opened; a hidden one reopens; a visible one
        // only frees the lock.
        if (m_Instance == null)
        {
            VItemControll IDReward = Create();
            IDReward.Open();
        }
        else
        {
            if (m_Instance != null && m_Title.activeSelf == false)
            {
                Open();
            }
            else
            {
                MainScreenControll.g_Lock = false;
            }
        }
    }
    public override void Open()
    {
        Init();
        // Text and defaultText are both set to the prompt string, so OnInputVItemNo can spot an
        // untouched field by comparing them; reopening also clears any number typed before.
        m_Input.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(721).pString;
        m_Input.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(721).pString;
        StartCoroutine(WndOpen());
    }
    public override void Leave()
    {
        StartCoroutine(WndLeave());
    }
    


    private void OnInputVItemNo()
    {
        // The unchanged prompt gets a message window instead of a request, and the lock is left as
        // it was.
        if (m_Input.text == m_Input.defaultText)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(722).pString, null, null);
            return;
        }

        // A held lock means a request or animation is in progress, so a second press is ignored.
        if (MainScreenControll.g_Lock == true)
            return;

        // The lock stays set until GetVItemResponse or OnTimeout clears it.
        MainScreenControll.g_Lock = true;
        NetworkTask.PostPacket(new C2M_GetVItemForCardNo
            {
                pCardno = m_Input.text,
            }, this);
    }
    public void GetVItemResponse(M2C_GetVItemForCardNo Protocol)
    {
        // Each reward kind adds a line only when its amount is positive or its data is present; a
        // reply with none still opens the popup with no lines.
        List<string> pStrings = new List<string>();

        // 聲望
        if (Protocol.Reputation > 0)
            pStrings.Add(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(191).pString, Protocol.Reputation));

        //金錢
        if (Protocol.Money > 0)
            pStrings.Add(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(192).pString, Protocol.Money));

        // 積分
        if (Protocol.Point > 0)
            pStrings.Add(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(193).pString, Protocol.Point));

        // 行動力
        if (Protocol.AP > 0)
            pStrings.Add(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(194).pString, Protocol.AP));

        // 經驗值
        if (Protocol.EXP > 0)
            pStrings.Add(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(195).pString, Protocol.EXP));

        // 道具
        if (Protocol.Item.ItemData != null)
            pStrings.Add(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(196).pString, Protocol.Item.ItemData.pName));

        // The islands are fetched once, before the hero check that uses them.
        List<_VESTIGESDATA_> pAllDiary = GData.PlayerParams.GetIsland();
        m_ShowNewBooks.Clear();

        // 英雄
        if (Protocol.Hero.HeroData != null)
        {
            pStrings.Add(string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(196).pString, Protocol.Hero.HeroData.pName));
            // The book entry and diary scan happen only the first time a hero is gained; a hero
            // already in the list adds just the text line.
            if (!GData.PlayerParams.m_HeroBookList.ContainsKey(Protocol.Hero.heroID))
            {
                GData.PlayerParams.m_HeroBookList.Add(Protocol.Hero.heroID, DB_HEROBOOK_DATA.CreateHeroBook(Protocol.Hero.heroID));

                // 新的日記記錄
                foreach (_VESTIGESDATA_ Island in pAllDiary)            // 全部的島
                {
                    List<_VESTIGESDATA_> pIslandBooks = _VESTIGESDATA_.GetDegressDataList(Island.uGroup);   // 島嶼整理依照難度排
                    foreach (_VESTIGESDATA_ Book in pIslandBooks)       // 每一個島嶼中的日記
                    {
                        // A book is collected if the player owns it, its uOpenHero lists this
                        // hero, and it is not already in the list, which keeps ids unique.
                        if (GData.PlayerParams.IsGetBook(Book.id) &&                                        // 如果有這本日記
                            System.Array.Exists<uint>(Book.uOpenHero, x => x == Protocol.Hero.heroID) &&    // 如果此日記因為有此英雄解開   
                            !m_ShowNewBooks.Contains(Book.id))
                            m_ShowNewBooks.Add(Book.id);
                    }
                }

            }
        }
        
        // The popup is parented to this panel, and its close callback chains to GetItemClose.
        CommonGet GetBook = CommonGet.Create();
        GetBook.transform.parent = gameObject.transform;
        GetBook.SetString(pStrings.ToArray());
        GetBook.m_CommonGetClose = GetItemClose;
        // The lock is freed once the popup is up, so the panel accepts input again.
        MainScreenControll.g_Lock = false;

    }
    void GetItemClose()
    {
        // The second popup appears only when the new hero unlocked at least one owned book.
        if (m_ShowNewBooks.Count > 0)
        {
            CommonGet GetBook = CommonGet.Create();
            GetBook.transform.parent = gameObject.transform;
            GetBook.SetData(m_ShowNewBooks.ToArray());
        }
    }

    void OnTimeout()
    {
        // Frees the lock on timeout so another number can be submitted.
        MainScreenControll.g_Lock = false;
    }

    #region Wnd Action
    IEnumerator WndOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_Title.transform.position = Vector3.Lerp(m_IDSearchTitleStartPos + TitleMoveDis, m_IDSearchTitleStartPos, fFactor);
            m_Menu.transform.position = Vector3.Lerp(m_IDSearchMenuStartPos + MenuMoveDis, m_IDSearchMenuStartPos, fFactor);

            yield return new WaitForEndOfFrame();
        }
        // Snaps to home after the last partial frame, then frees the lock the request path checks.
        m_Title.transform.position = m_IDSearchTitleStartPos;
        m_Menu.transform.position = m_IDSearchMenuStartPos;
        MainScreenControll.g_Lock = false;
    }
    IEnumerator WndLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
        Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

        float StartTime = Time.time;
        while (Time.time - StartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - StartTime) / m_MoveSpeed;
            m_Title.transform.position = Vector3.Lerp(m_IDSearchTitleStartPos, m_IDSearchTitleStartPos + TitleMoveDis, fFactor);
            m_Menu.transform.position = Vector3.Lerp(m_IDSearchMenuStartPos, m_IDSearchMenuStartPos + MenuMoveDis, fFactor);

            yield return new WaitForEndOfFrame();
        }

        // Snaps to the off-screen end, hides both objects and restores home positions before
        // NextStep hands control on.
        m_Title.transform.position = m_IDSearchTitleStartPos + TitleMoveDis;
        m_Menu.transform.position = m_IDSearchMenuStartPos + MenuMoveDis;
        m_Title.SetActive(false);
        m_Menu.SetActive(false);
        m_Title.transform.position = m_IDSearchTitleStartPos;
        m_Menu.transform.position = m_IDSearchMenuStartPos;

        m_MainScreenControll.NextStep();
    }
    #endregion
}
