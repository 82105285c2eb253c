/*
 * Drives the PVP hub window: it shows the used-versus-allowed battle count and a countdown, gates
 * the challenge button, and hands off to sub-windows for rivals, records, defence setup, shop and
 * rules. Every hand-off follows one pattern: take the shared MainScreenControll.g_Lock, create the
 * next window hidden, register it as m_MainScreenControll.m_NextWnd with LOAD_NEXT_WND, then call
 * Leave. The slide-out animation in TitleLeave ends by hiding the menu and calling NextStep, and a
 * hidden menu is what later lets Resume reopen this window.
 */
using UnityEngine; 
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.GameDefines;
using System.Collections.Generic;

using Toolbox;

public class PVPWndControl : BaseWnd {

	public	GameObject			m_Title;

	public	GameObject          m_Menu;

    public GameObject m_TimeSet;

    public UILabel m_Time;

    public UILabel m_BattleTimes;


	//	Init

	public	static string		m_Path	= "THSGUIEx/VestigesWnd/PVPWnd";


	public static PVPWndControl Create ()
    {
		PVPWndControl	obj = ((GameObject)GameObject.Instantiate (Resources.Load (m_Path))).GetComponent<PVPWndControl> ();

		obj.m_Instance = obj.gameObject;

		return obj;
	}

    //  本地使用

    private Vector3 m_TitleStartPos;

    /// <summary>
    /// Three cases: with no instance, a new window is created and opened; with an instance whose
    /// menu was hidden by TitleLeave, this one is reopened; otherwise the window is already
    /// showing, so only the lock is released.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            PVPWndControl obj = Create();

            obj.Open();
        }

        else if (m_Instance != null && !m_Menu.activeSelf)
        {
            Open();
        }

        else
        {
            MainScreenControll.g_Lock = false;
        }
    }

	protected override void Init ()
    {
        // The start position is captured before the title is pushed 750 units left, so TitleOpen
        // and TitleLeave can slide relative to it; Init must run before either of them.
        m_TitleStartPos = m_Title.transform.position;

        m_Title.transform.position += new Vector3(-750, 0, 0);

		foreach (Transform obj in m_Objs)
        {
            obj.localPosition = new Vector3 (m_LeaveX, obj.localPosition.y, obj.localPosition.z);
		}

		m_Title.SetActive (true);

		m_Menu.SetActive (true);
    }

    // 打开窗口，必定是被动打开的，不会是从本窗口来打开本窗口

    public override void Open()
    {
        base.Open();

        // Shows battles used over the limit from game var 51, e.g. "3/5".
        m_BattleTimes.text = GData.PlayerParams.m_PVP.Times.ToString()+"/"+_GAMEDATA_<uint, _GAMEVAR_>.GetData(51).Val1.ToString();

        // Stopping first keeps a reopen from running two countdown loops; stopping by name works
        // because the coroutine is also started by name.
        StopCoroutine("TimeSet");

        StartCoroutine("TimeSet");
       
    }

    // 挑战

    private void Battle()
    {
        // key stays true only if every defence team ID is 0, meaning no defence team is set.
        bool key = true;

        foreach (long ID in GData.PlayerParams.m_PVP.DefTeamIDs)
        {
            if (ID != 0)
            {
                key = false;
            }
        }

        // DateTime ticks are 100 ns, so 10000000 ticks make one second and nParam[0] below is a
        // count of seconds; e.g. with nParam[0] = 300 and 120 s elapsed, the 1726 message is
        // shown.
        long remainder = GData.ServerTime.Ticks - GData.PlayerParams.m_PVP.UpdateTime;

        // The checks run in order and only the first that fails shows its message: no defence
        // team, then battles used up, then cooldown still running.
        if (key)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1727).pString, null, null);
        }

        else if (GData.PlayerParams.m_PVP.Times >= _GAMEDATA_<uint, _GAMEVAR_>.GetData(51).Val1)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1725).pString, null, null);
        }

        else if (remainder < 10000000L * _GAMEDATA_<uint, _PRICEDATA_>.GetData(34).nParam[0])
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1726).pString, null, null);
        }

        else
        {
            BattleOK();
        }
    }

    private void BattleOK()
    {
        // Cached rivals are reused; otherwise a rivals request is posted with this window passed
        // along.
        if (GData.PlayerParams.m_PVPRivals.Count > 0)
        {
            BattleResponse();
        }

        else
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetRivals request = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetRivals();

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(request, this); 
        }
    }

    private void BattleLog()
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetPVPRecord request = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetPVPRecord();

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(request, this); 
    }

	/// <summary>
	/// The g_Lock check stops a second window from being queued while a transition is pending.
	/// </summary>
	private void DefOrganize()
    {
        if (MainScreenControll.g_Lock)
        {
            return;
        }

        MainScreenControll.g_Lock = true;

		PVPDefOrganizeControl obj = PVPDefOrganizeControl.Create();
		
        obj.transform.parent = transform;

		obj.gameObject.SetActive (false);

        m_MainScreenControll.m_NextWnd = obj;
        
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        
        Leave();
	}

	private void Award()
    {
        if (MainScreenControll.g_Lock)
        {
            return;
        }

        MainScreenControll.g_Lock = true;

		PVPShopListControll obj = PVPShopListControll.Create();
		
        obj.transform.parent = transform;

		obj.gameObject.SetActive (false);

        m_MainScreenControll.m_NextWnd = obj;
        
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		
		Leave();
	}

	private void RuleDescription()
    {
        if (MainScreenControll.g_Lock)
        {
            return;
        }

        MainScreenControll.g_Lock = true;
	
		RulesHelpControll obj = RulesHelpControll.Create();
		
        obj.transform.parent = transform;

        obj.SetData(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1703).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1710).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1711).pString);

		obj.gameObject.SetActive (false);

        m_MainScreenControll.m_NextWnd = obj;
        
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		
		Leave();
	}

    // 挑战请求
    public void BattleResponse()
    {
        // Unlike the other hand-offs, this one does not check the lock before taking it and
        // parents the new window to this window's parent rather than to this window.
        MainScreenControll.g_Lock = true;

        PVPRivalControl obj = PVPRivalControl.Create();

        obj.transform.parent = transform.parent;

        obj.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = obj;

        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    // 战报请求
    public void BattleLogResponse ()
    {
        if (MainScreenControll.g_Lock)
        {
            return;
        }

        MainScreenControll.g_Lock = true;

        PVPRecordListControll obj = PVPRecordListControll.Create();

        obj.transform.parent = transform;

        obj.gameObject.SetActive(false);

        m_MainScreenControll.m_NextWnd = obj;

        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

        Leave();
    }

    private IEnumerator TimeSet()
    {
        m_TimeSet.SetActive(true);

        while (true)
        {
            // Recomputed every half second from server time, so the display follows the server
            // clock rather than counting down locally.
            long ltime = GData.ServerTime.Ticks - GData.PlayerParams.m_PVP.UpdateTime;

            if (ltime > 10000000L * _GAMEDATA_<uint, _PRICEDATA_>.GetData(34).nParam[0])
            {
                m_Time.text = "00:00";

                m_TimeSet.SetActive(false);

                yield break;
            }

            else
            {
                // The remaining ticks are shown as a time of day formatted mm:ss; e.g. 95 s left
                // gives "01:35".
                m_Time.text = (new DateTime(10000000L * _GAMEDATA_<uint, _PRICEDATA_>.GetData(34).nParam[0] - ltime)).ToString("mm:ss");
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 重写父类的方法，打开，OpenAni的执行
    /// </summary>
    protected override IEnumerator TitleOpen()
    {
        // Moves linearly from 750 units left of the start position back to it over m_MoveSpeed
        // seconds; at half the time the title sits 375 units left.
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact start position, since the last frame of the loop stops short of
        // factor 1.
        m_Title.transform.position = m_TitleStartPos;
    }

    /// <summary>
    /// 重写父类方法，OpenAni的关闭
    /// </summary>
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;

            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        // After sliding out, the title and menu are hidden and m_Objs are reset to m_OpenX. The
        // title is then returned to its start position so the next TitleOpen starts from the
        // expected place.
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;

        m_Title.SetActive(false);

        m_Menu.SetActive(false);

        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_Title.transform.position = m_TitleStartPos;

        // Lets the main screen continue with the window queued in m_NextWnd.
        m_MainScreenControll.NextStep();
    }
}
