/*
 * Shows the player's heroes as a paged grid inside a shared CommonList, and slides that grid in
 * and out. Open runs Init, which records the layout and pushes the title left and the list right
 * by 750. It then runs Load to build every cell, and the WndOpen coroutine slides both parts back.
 * Leave runs WndLeave, which slides them out, restores and hides them, then calls NextStep on the
 * main screen. LateUpdate keeps only cells near the clipped viewport enabled, while the static
 * MainScreenControll.g_Lock drops clicks during transitions.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class HeroListControl : BaseWnd
{
	/// <summary>
	/// 編隊畫面路徑
	/// </summary>
	public static string m_Path = "THSGUIEx/HeroWnd/05_HeroList";

	/// <summary>
	/// 異世界LOGO
	/// </summary>
	public GameObject m_HeroListTitle;

	/// <summary>
	/// 共用編隊物件
	/// </summary>
	public CommonList m_CommonList;

	/// <summary>
	/// 角色數量
	/// </summary>
	public UILabel m_HeroNumber;

	/// <summary>
	/// 排序顯示
	/// </summary>
	public UILabel m_OrderLabel;

	/// <summary>
	/// 角色資料
	/// </summary>
	private SortedList<int, HeroSet> m_HeroList = new SortedList<int, HeroSet>();


	/// <summary>
	/// 動畫前位置
	/// </summary>
	private Vector3 m_TitleStartPos;

	/// <summary>
	/// 動畫前位置
	/// </summary>
	private Vector3 m_MenuStartPos;

	/// <summary>
	/// 更新角色的隊料是否在可見區域
	/// </summary>
	private void LateUpdate()
	{
		// Runs after each frame's updates, but only while the panel reports CheckVisibility;
		// otherwise every cell keeps its current state.
		if(m_CommonList.m_ListPanel.CheckVisibility)
		{
			// Builds the visible rectangle in grid-local coordinates: clipRange holds the panel
			// centre (x, y) and size (z, w), the grid's local offset is subtracted, and a 66-unit
			// margin is added on every side. Example: centre x 0, width 840 and grid x -700 give
			// lx = 0 - 420 + 700 - 66 = 214 and hx = 1186.
			float lx = m_CommonList.m_ListPanel.clipRange.x - m_CommonList.m_ListPanel.clipRange.z / 2.0f - m_CommonList.m_Grid.transform.localPosition.x - 66.0f;
			float hx = m_CommonList.m_ListPanel.clipRange.x + m_CommonList.m_ListPanel.clipRange.z / 2.0f - m_CommonList.m_Grid.transform.localPosition.x + 66.0f;
			float ly = m_CommonList.m_ListPanel.clipRange.y - m_CommonList.m_ListPanel.clipRange.w / 2.0f - m_CommonList.m_Grid.transform.localPosition.y - 66.0f;
			float hy = m_CommonList.m_ListPanel.clipRange.y + m_CommonList.m_ListPanel.clipRange.w / 2.0f - m_CommonList.m_Grid.transform.localPosition.y + 66.0f;

			// The true argument includes inactive children, so empty and locked slots are tested
			// as well.
			foreach(HeroSet NowHero in m_CommonList.m_Grid.GetComponentsInChildren<HeroSet>(true))
			{
				// Cells whose Center lies outside the rectangle are disabled; cells inside are
				// refilled through SetData and snapped back to their Center.
				NowHero.enabled = NowHero.Center.x >= lx && NowHero.Center.x <= hx && NowHero.Center.y >= ly && NowHero.Center.y <= hy;
				if(NowHero.enabled)
				{
					NowHero.SetData(NowHero.m_HeroData);
					NowHero.transform.localPosition = NowHero.Center;
				}
			}

			// Refresh lets the panel redraw once the enabled states have changed.
			m_CommonList.m_ListPanel.Refresh();
		}
	}

	/// <summary>
	/// Create
	/// </summary>
	public static HeroListControl Create()
	{
		// Stores the new window's own GameObject as m_Instance, which Resume tests to decide
		// whether the window must be built again.
		HeroListControl Reset = (UnityEngine.Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<HeroListControl>();
		Reset.m_Instance = Reset.gameObject;
		return Reset;
	}

	/// <summary>
	/// 由CS呼叫，進入畫面前需要做的初始化
	/// </summary>
	protected override void Init ()
	{
		// The start positions are captured before the offset, so both coroutines can slide back to
		// them.
		m_TitleStartPos = m_HeroListTitle.transform.position;
		m_MenuStartPos = m_CommonList.gameObject.transform.position;

		m_HeroListTitle.transform.position += new Vector3(-750.0f, 0, 0);
		m_CommonList.gameObject.transform.position += new Vector3(750.0f, 0, 0);

		m_HeroListTitle.SetActive(true);
		m_CommonList.gameObject.SetActive(true);
	}


	public override void Resume ()
	{
		// No instance builds and opens a fresh window. An inactive window is reactivated and
		// refreshed. A window whose title WndLeave hid goes through Open again, which rebuilds the
		// grid. Otherwise the data is refreshed in place. Both refresh paths clear g_Lock
		// themselves because no open animation runs to clear it.
		if(m_Instance == null)
		{
			HeroListControl HeroOp = HeroListControl.Create();
			HeroOp.Open();
		}
		else if(m_Instance != null && !m_Instance.activeSelf)
		{
			m_Instance.SetActive(true);
			HeroUpdate();
			MainScreenControll.g_Lock = false;
		}
		else if(m_Instance != null && !m_HeroListTitle.activeSelf)
		{
			Open ();
		}
		else
		{
			HeroUpdate();
			MainScreenControll.g_Lock = false;
		}
	}

	/// <summary>
	/// 開啟動畫
	/// </summary>
	public override void Open ()
	{
		this.Init();
		Load();
		// The count label is a game string looked up by ID 420, followed by owned/limit; for
		// example, 12 heroes with a limit of 50 append "12/50".
		m_HeroNumber.text = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STRINGDATA_>.GetData(420).pString
						+ GData.PlayerParams.m_Heros.Count.ToString() + "/" + GData.PlayerParams.m_nHeroLimit.ToString();
		m_CommonList.DragPanelRecordPos = m_CommonList.PanelStartPosition;
		m_CommonList.checkPageBtn();
		StartCoroutine(WndOpen());
	}

	/// <summary>
	/// 關閉動畫 大廳離開展開動畫
	/// </summary>
	public override void Leave ()
	{
		StartCoroutine(WndLeave());
	}

	/// <summary>
	/// 讀取資料
	/// </summary>
	public void Load()
	{
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
		m_HeroList.Clear();

		// 角色資料
		List<DB_HERO_DATA> Heros = Filter(GData.PlayerParams.GetHeroList());

		// Sizes the grid for the larger of the hero count and the hero limit, in whole pages of 20
		// (5 columns by 4 rows). So 45 gives 3 pages and 40 gives 2, while 0 takes the else branch
		// and gives 1.
		int Pages = Heros.Count > GData.PlayerParams.m_nHeroLimit ? Heros.Count : GData.PlayerParams.m_nHeroLimit;
		if(Pages % 20 == 0 && Pages != 0)
		{
			Pages /= 20;
		}
		else
		{
			Pages = Pages / 20 + 1;
		}

		m_CommonList.LoadData(Pages);
		// Three prefabs are used: a hero cell, an empty slot below the limit, and a locked slot
		// past the limit.
		UnityEngine.Object Hero = Resources.Load("THSGUIEx/HeroWnd/Hero");
		UnityEngine.Object NullHero = Resources.Load("THSGUIEx/HeroWnd/NullHero");
		UnityEngine.Object Locked = Resources.Load("THSGUIEx/HeroWnd/NotExpand");

		// i selects the row i / 6 and the column remainder i % 6. j then steps that column by 6,
		// so col = j * 6 + i % 6 walks across every page.
		for(int i=0;i < 24;i++)
		{
			HeroSet NowHero = null;
			HeroSet NowNullHero = null;
			HeroSet NowLocker = null;

			// Maps a screen column to page col / 5 and in-page column col % 5: HeroIndex = page *
			// 20 + row * 5 + col % 5. For i = 7 and j = 1, col is 7 and row is 1, so the index is
			// 20 + 5 + 2 = 27 at x = 980, y = -137. The loop stops once the index reaches Pages *
			// 20.
			for(int j=0;(j * 6 + i % 6) / 5 * 20 + i / 6 * 5 + (j * 6 + i % 6) % 5 < Pages * 20;j++)
			{
				Vector3 HeroPos = new Vector3(j * 6 * 140.0f + i % 6 * 140.0f, i / 6 * -137.0f);
				int HeroIndex = (j * 6 + i % 6) / 5 * 20 + i / 6 * 5 + (j * 6 + i % 6) % 5;

				if(HeroIndex < Heros.Count)
				{
					// For each i, the first cell of a kind is instantiated and placed. Later cells
					// of that kind come from Clone on the previous one and are filled with
					// SetHeroData rather than SetData.
					if(NowHero == null)
					{
						NowHero = (UnityEngine.Object.Instantiate(Hero) as GameObject).GetComponent<HeroSet>();
						NowHero.transform.parent = m_CommonList.m_Grid;
						NowHero.transform.localPosition = HeroPos;
						NowHero.SetData(Heros[HeroIndex]);
					}
					else
					{
						NowHero = NowHero.Clone();
						NowHero.SetHeroData(Heros[HeroIndex]);
					}

					// Center is the spot LateUpdate snaps visible cells back to. Clicks go to
					// HeroClick, while drags and releases go to the shared list so the grid still
					// scrolls.
					NowHero.Center = HeroPos;
					NowHero.m_ClickFunc = HeroClick;
					NowHero.m_DragFunc = m_CommonList.Drag;
					NowHero.m_ReleaseFunc = m_CommonList.Release;
					// Only real heroes are added, under indices 0 to count - 1, so the
					// SortedList's Values follow the same order as the hero list HeroUpdate pairs
					// them with.
					m_HeroList.Add(HeroIndex, NowHero);
				}
				else if(HeroIndex < GData.PlayerParams.m_nHeroLimit)
				{
					if(NowNullHero == null)
					{
						NowNullHero = (UnityEngine.Object.Instantiate(NullHero) as GameObject).GetComponent<HeroSet>();
						NowNullHero.transform.parent = m_CommonList.m_Grid;
						NowNullHero.transform.localPosition = HeroPos;
					}
					else
					{
						NowNullHero = NowNullHero.Clone();
					}
					
					NowNullHero.Center = HeroPos;
					NowNullHero.m_DragFunc = m_CommonList.Drag;
					NowNullHero.m_ReleaseFunc = m_CommonList.Release;
				}
				else
				{
					if(NowLocker == null)
					{
						NowLocker = (UnityEngine.Object.Instantiate(Locked) as GameObject).GetComponent<HeroSet>();
						NowLocker.transform.parent = m_CommonList.m_Grid;
						NowLocker.transform.localPosition = HeroPos;
					}
					else
					{
						NowLocker = NowLocker.Clone();
					}

					NowLocker.Center = HeroPos;
					NowLocker.m_DragFunc = m_CommonList.Drag;
					NowLocker.m_ReleaseFunc = m_CommonList.Release;
				}
			}
		}

		// Removes every UIButtonOffset under the grid, inactive ones included, after the cells are
		// built.
		foreach(UIButtonOffset DestoryScript in m_CommonList.m_Grid.GetComponentsInChildren<UIButtonOffset>(true))
		{
			UnityEngine.Object.Destroy(DestoryScript);
		}
	}

	/// <summary>
	/// 角色物件被點選
	/// </summary>
	/// <param name="Hero"></param>
	private void HeroClick(DB_HERO_DATA Hero, HeroSet NowHero)
	{
		// Drops the click while another transition holds the static lock.
		if(MainScreenControll.g_Lock)
		{
			return;
		}

		MainScreenControll.g_Lock = true;

		HeroDetail HeroDetailWnd = HeroDetail.Create();
		HeroDetailWnd.m_LockBtn.SetActive(true);
		HeroDetailWnd.m_CombineBtn.SetActive(false);
		HeroDetailWnd.m_DetailLeftBtn.SetActive(true);
		HeroDetailWnd.m_DetailRightBtn.SetActive(true);
		HeroDetailWnd.m_IsShare = false;
		HeroDetailWnd.m_IsOpenPoint = false;
		HeroDetailWnd.m_DragBox.enabled = true;
		HeroDetailWnd.m_HeroData = Hero;
		// The detail window shares this window's parent. This window is then hidden, and NextStep
		// has the main screen load the detail.
		HeroDetailWnd.transform.parent = transform.parent;
		m_MainScreenControll.m_NextWnd = HeroDetailWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		gameObject.SetActive(false);
		m_MainScreenControll.NextStep();
	}

	/// <summary>
	/// 開啟排序
	/// </summary>
	private void OrderOpen()
	{
		Order OrderWnd = Order.Create();
		OrderWnd.m_OrderTarget = Order.OrderTarget.HERO;
		OrderWnd.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = OrderWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.NextStep();
	}

	/// <summary>
	/// 角色資料更新
	/// </summary>
	private void HeroUpdate()
	{
		m_OrderLabel.text = GData.PlayerParams.SetOrderLabel();
		// 角色資料
		List<DB_HERO_DATA> Heros = Filter(GData.PlayerParams.GetHeroList());

		// Cells are refilled only while the hero count still equals the number of hero cells;
		// otherwise only the order label changes. Enabled cells get SetData and disabled ones
		// SetHeroData.
		if(Heros.Count == m_HeroList.Count)
		{
			for(int i=0;i<Heros.Count;i++)
			{
				if(m_HeroList.Values[i].enabled)
				{
					m_HeroList.Values[i].SetData(Heros[i]);
				}
				else
				{
					m_HeroList.Values[i].SetHeroData(Heros[i]);
				}
			}
		}
	}

	private List<DB_HERO_DATA> Filter(List<DB_HERO_DATA> Heros)
	{
		// The list is returned unchanged.
		return Heros;
	}

	/// <summary>
	/// 動畫結束後 允許點擊下一個畫面
	/// </summary>
	private void OnTimeout()
	{
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// 開啟動畫
	/// </summary>
	/// <returns></returns>
	private IEnumerator WndOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
		Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

		float fStartTime = Time.time;
		
		// Linear slide over m_MoveSpeed seconds, with the offset at 750 * (1 - elapsed /
		// m_MoveSpeed). With 0.5 s, at 0.25 s the title sits 375 left of its start. A zero or
		// negative m_MoveSpeed skips the loop and the parts snap into place.
		while(Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			m_HeroListTitle.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f-fFactor);
			m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (1.0f-fFactor);
			yield return new WaitForEndOfFrame();
		}

		// Snapping removes the last frame's leftover offset before g_Lock is cleared and clicks
		// resume.
		m_HeroListTitle.transform.position = m_TitleStartPos;
		m_CommonList.gameObject.transform.position = m_MenuStartPos;
		MainScreenControll.g_Lock = false;
	}

	/// <summary>
	/// 關閉動畫 完成後隱藏 讓大廳出現
	/// </summary>
	/// <returns></returns>
	private IEnumerator WndLeave()
	{
		Vector3 TitleMoveDis = new Vector3(-750.0f, 0, 0);
		Vector3 MenuMoveDis = new Vector3(750.0f, 0, 0);

		float fStartTime = Time.time;
		
		// Same timing as WndOpen with the factor reversed, so both parts move from their start
		// positions out to the 750 offsets.
		while(Time.time - fStartTime < m_MoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
			m_HeroListTitle.transform.position = m_TitleStartPos + TitleMoveDis * (fFactor);
			m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis * (fFactor);
			yield return new WaitForEndOfFrame();
		}

		m_HeroListTitle.transform.position = m_TitleStartPos + TitleMoveDis;
		m_CommonList.gameObject.transform.position = m_MenuStartPos + MenuMoveDis;

		// 狀況復原
		m_HeroListTitle.transform.position = m_TitleStartPos;
		// Both parts return to their start positions before being hidden. This lets the next Init
		// capture the real layout, and lets Resume see from the inactive title that Open is
		// needed.
		m_CommonList.gameObject.transform.position = m_MenuStartPos;
		m_HeroListTitle.SetActive(false);
		m_CommonList.gameObject.SetActive(false);

		// NextStep runs only after the slide-out, so the main screen's queued action waits for the
		// animation.
		m_MainScreenControll.NextStep();
	}
}
