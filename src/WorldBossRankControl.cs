/*
 * Window listing world-boss rankings for either the current or the last round, chosen by m_IsLast.
 * Open rebuilds the list before the base open runs. Init parks the title 750 units left and each
 * row at m_LeaveX, and the TitleOpen/TitleLeave coroutines slide the title in and out over
 * m_MoveSpeed seconds. Resume recreates the window from its prefab when the instance is gone,
 * carrying m_IsLast over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameServer = TELRELIN.Network.Protocols.GameClient.GameServer;

public class WorldBossRankControl : BaseWnd
{
	public static string m_Path = "THSGUIEx/VestigesWnd/VES_WORLDBOSS_RANK";
	public GameObject m_RankTitle;
	public GameObject m_RankMenu;
	public Transform m_RankGrid;

	private Vector3 m_RankTitleStartPos;

	public bool m_IsLast;
	
	public static WorldBossRankControl Create()
	{
        // Instantiates the prefab at m_Path and records its own GameObject as m_Instance, which
        // Resume checks later.
        WorldBossRankControl WBRankUI = ((GameObject)Instantiate(Resources.Load(m_Path))).GetComponent<WorldBossRankControl>();
        WBRankUI.m_Instance = WBRankUI.gameObject;
        return WBRankUI;
	}
	protected override void Init()
	{
		m_RankTitleStartPos = m_RankTitle.transform.position;
		m_RankTitle.transform.position  = m_RankTitle.transform.position + new Vector3(-750, 0, 0);
		foreach(Transform _T in m_Objs)
		{
			_T.localPosition = new Vector3(m_LeaveX, _T.localPosition.y, _T.localPosition.z);
		}
		m_RankTitle.SetActive(true);
		m_RankMenu.SetActive(true);
	}
	public override void Resume()
	{
		// A missing instance is rebuilt and opened. An existing but hidden one is reopened.
		// Otherwise only the MainScreenControll lock is released.
		if(m_Instance ==null)
		{
            WorldBossRankControl WBRankUI = Create();
            WBRankUI.m_IsLast = m_IsLast;
            WBRankUI.Open();
		}
		else
		{
			if(m_Instance!=null && !m_Instance.activeSelf)
				Open();
			else
				MainScreenControll.g_Lock = false;
		}
	}
	public override void Open()
	{
		LoadRank();
		base.Open();
	}
	
	private void LoadRank()
	{

		m_Objs.Clear();
		for (int i = 0; i < m_RankGrid.childCount;++i )
		{
			// Destroy takes effect at frame end, so DetachChildren below empties the grid
			// immediately before the new rows are added.
			Destroy(m_RankGrid.GetChild(i).gameObject);
		}
		m_RankGrid.DetachChildren();

		List<GameServer.DB_WORLDBOSS_DATA> RankList =  GData.PlayerParams.m_WorldBossRanks;
		// Sorts the list held on GData.PlayerParams in place, highest score first, so that shared
		// list keeps the new order.
		if (m_IsLast)
		{
			RankList.Sort(delegate(GameServer.DB_WORLDBOSS_DATA x, GameServer.DB_WORLDBOSS_DATA y)
			{
				return y.LastScore.CompareTo(x.LastScore);
			});
		}
		else
		{
			RankList.Sort(delegate(GameServer.DB_WORLDBOSS_DATA x, GameServer.DB_WORLDBOSS_DATA y)
			{
				return y.Score.CompareTo(x.Score);
			});
		}
		Object load = Resources.Load("THSGUIEx/VestigesWnd/WorldBossRank");

		for (int i = 0; i < RankList.Count; i++)
		{
			GameObject _obj = Instantiate(load) as GameObject;
			WorldBossRankSet rankSet = _obj.GetComponent<WorldBossRankSet>();
			rankSet.transform.parent = m_RankGrid;
			// Rows are stacked 165 units apart, so the third row (i = 2) sits at y = -330.
			rankSet.transform.localPosition = new Vector3(0, -165 * i, 0);

			if (m_IsLast)
			{
				// Tied scores share a rank, and the next distinct score takes its position: scores
				// 900, 900, 800 give ranks 1, 1, 3. The rank is written back to the list entry for
				// the row to display.
				RankList[i].LastRank = i > 0 && RankList[i].LastScore == RankList[i - 1].LastScore ? RankList[i - 1].LastRank : (uint)(i + 1);
			}
			else
			{
                RankList[i].Rank = i > 0 && RankList[i].Score == RankList[i - 1].Score ? RankList[i - 1].Rank : (uint)(i + 1);
			}
			
			rankSet.SetData(RankList[i], m_IsLast);
			m_Objs.Add(_obj.transform);
		}
	}
	protected override IEnumerator TitleOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		float fStartTime = Time.time;
		// The Lerp factor runs from 0 to 1 over m_MoveSpeed seconds. The loop can stop short of 1,
		// so the position is snapped afterwards.
		while(Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			m_RankTitle.transform.position = Vector3.Lerp(m_RankTitleStartPos + TitleMoveDis,m_RankTitleStartPos, fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_RankTitle.transform.position = m_RankTitleStartPos;
		yield break;
	}
	protected override IEnumerator TitleLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
		float fStartTime = Time.time;
		while(Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			m_RankTitle.transform.position = Vector3.Lerp(m_RankTitleStartPos,m_RankTitleStartPos + TitleMoveDis, fFactor);
			yield return new WaitForEndOfFrame();
		}
		m_RankTitle.transform.position = m_RankTitleStartPos + TitleMoveDis;
		// After sliding out, both parts are hidden and the title is put back at its start position
		// before the main screen advances.
		m_RankTitle.SetActive(false);
		m_RankMenu.SetActive(false);

		m_RankTitle.transform.position = m_RankTitleStartPos;
		m_MainScreenControll.NextStep();
		yield break;
	}
}
