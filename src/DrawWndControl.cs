/*
 * Runs the menu window for choosing a draw. Open finds six draw activities in the player's
 * activity list. It shows a button only for each activity that exists and has DrawOpen set, stacks
 * the open ones in Pos order and loads their banner sprites. Each button handler takes the shared
 * MainScreenControll.g_Lock, builds a DrawPageControl for its draw kind, hands it to
 * MainScreenControll as the next window and calls Leave. TitleOpen and TitleLeave slide the title
 * relative to m_TitleStartPos, which Init records; TitleLeave then hides the window and calls
 * NextStep.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using System;

public class DrawWndControl : BaseWnd
{
	/// <summary>
	/// Resources path of the prefab that Create instantiates.
	/// </summary>
	public static String m_Path		= "THSGUIEx/DrawWnd/DrawWnd";
	
	public GameObject m_Title;
	public GameObject m_Menu;
	
	/// <summary>
	/// Index 0 is the reputation draw, 1 the point draw and 2 to 5 the special draws one to four.
	/// Open and ChangePos index it directly, so it needs at least six entries.
	/// </summary>
	public GameObject[] m_ButtonList;
	public UISprite m_RelationDrawBG;
	public UISprite m_PointDrawBG;
	public UISprite m_SpecialDrawBG;
	
	public UISprite m_SpecialDraw2BG;
	public UISprite m_SpecialDraw3BG;
	public UISprite m_SpecialDraw4BG;
	
	/// <summary>
	/// World position of the title at rest, captured in Init. Both title coroutines interpolate
	/// from or to this point.
	/// </summary>
	Vector3 m_TitleStartPos;
	//可用
	TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA m_ReputationDrawActivity;
	/// <summary>
	/// Each of these activity fields is null when the player has no activity of that type. Open
	/// looks all of them up again on every call.
	/// </summary>
	TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA m_PointDrawActivity;
	TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA m_Special_One_DrawActivity;
	TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA m_Special_Two_DrawActivity;
	TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA m_Special_Three_DrawActivity;
	TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA m_Special_Four_DrawActivity;
	
	/// <summary>
	/// Instantiates the prefab and stores the new object in the new control's own m_Instance, which
	/// Resume checks to tell whether a window already exists.
	/// </summary>
	public static DrawWndControl Create()
	{
		GameObject l_Obj = (GameObject)GameObject.Instantiate( Resources.Load( m_Path ) );
		DrawWndControl l_Control = l_Obj.GetComponent<DrawWndControl>();
		l_Control.m_Instance = l_Control.gameObject;
		
		return l_Control;
	}
	
	protected override void Init()
	{
		// The resting position must be saved before the title is pushed 750 units left, because
		// TitleOpen slides it back to exactly this point.
		m_TitleStartPos = m_Title.transform.position;
		m_Title.transform.position += new Vector3( -750, 0, 0 );
		
		// Sets each tracked item's x to m_LeaveX and keeps its y and z.
		foreach( Transform child in m_Objs )
		{
			child.localPosition = new Vector3( m_LeaveX, child.localPosition.y, child.localPosition.z );
		}
		
		m_Title.SetActive( true );
		m_Menu.SetActive( true );
	}
	
	/// <summary>
	/// There are three cases. With no instance, a new window is created and opened. If the instance
	/// exists but its title is hidden, this window reopens. If the window is already showing, the
	/// only step is releasing the lock.
	/// </summary>
	public override void Resume()
	{
		if( m_Instance == null )
		{
			DrawWndControl l_DrawControl = Create();
			l_DrawControl.Open();
		}
		else if( m_Instance != null && !m_Title.activeSelf )
		{
			Open();
		}
		else
		{
			// Nothing needs opening, so the lock is cleared here; otherwise it would stay set and
			// block the draw handlers, which return early while it is set.
			MainScreenControll.g_Lock = false;
		}
	}
	
	public override void Open()
	{
		// Each Find returns the first activity whose type matches, or null when there is none.
		m_ReputationDrawActivity = GData.PlayerParams.m_Activities.Find(
			delegate( TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA x )
		{
			return (int)x.type == (int)TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE.SOUL_DRAW;
		} );
		
		m_PointDrawActivity = GData.PlayerParams.m_Activities.Find(
			delegate( TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA x )
		{
			return (int)x.type == (int)TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE.POINT_DRAW;
		} );
		
		m_Special_One_DrawActivity = GData.PlayerParams.m_Activities.Find(
			delegate( TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA x )
		{
			return (int)x.type == (int)TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE.SPECIAL_DRAW;
		} );
		
		m_Special_Two_DrawActivity = GData.PlayerParams.m_Activities.Find(
			delegate( TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA x )
		{
			return (int)x.type == (int)TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE.SPECIAL_DRAW2;
		} );
		
		m_Special_Three_DrawActivity = GData.PlayerParams.m_Activities.Find(
			delegate( TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA x )
		{
			return (int)x.type == (int)TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE.SPECIAL_DRAW3;
		} );
		
		m_Special_Four_DrawActivity = GData.PlayerParams.m_Activities.Find(
			delegate( TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA x )
		{
			return (int)x.type == (int)TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITY_DATA.DB_ACTIVITY_TYPE.SPECIAL_DRAW4;
		} );

		// Each button is visible only when its activity exists and DrawOpen is true. A missing
		// activity and a closed one both hide it.
		if( m_ReputationDrawActivity != null )
		{
			if( !m_ReputationDrawActivity.DrawOpen )
			{
				m_ButtonList[0].gameObject.SetActive( false );
			}
			else
			{
				m_ButtonList[0].gameObject.SetActive( true );
			}
		}
		else
		{
			m_ButtonList[0].gameObject.SetActive( false );
		}
		
		if( m_PointDrawActivity != null )
		{
			if( !m_PointDrawActivity.DrawOpen )
			{
				m_ButtonList[1].gameObject.SetActive( false );
			}
			else
			{
				m_ButtonList[1].gameObject.SetActive( true );
			}
		}
		else
		{
			m_ButtonList[1].gameObject.SetActive( false );
		}
		
		if( m_Special_One_DrawActivity != null )
		{
			if( !m_Special_One_DrawActivity.DrawOpen )
			{
				m_ButtonList[2].gameObject.SetActive( false );
			}
			else
			{
				m_ButtonList[2].gameObject.SetActive( true );
			}
		}
		else
		{
			m_ButtonList[2].gameObject.SetActive( false );
		}
		
		if( m_Special_Two_DrawActivity != null )
		{
			if( !m_Special_Two_DrawActivity.DrawOpen )
			{
				m_ButtonList[3].gameObject.SetActive( false );
			}
			else
			{
				m_ButtonList[3].gameObject.SetActive( true );
			}
		}
		else
		{
			m_ButtonList[3].gameObject.SetActive( false );
		}
		
		if( m_Special_Three_DrawActivity != null )
		{
			if( !m_Special_Three_DrawActivity.DrawOpen )
			{
				m_ButtonList[4].gameObject.SetActive( false );
			}
			else
			{
				m_ButtonList[4].gameObject.SetActive( true );
			}
		}
		else
		{
			m_ButtonList[4].gameObject.SetActive( false );
		}
		
		if( m_Special_Four_DrawActivity != null )
		{
			if( !m_Special_Four_DrawActivity.DrawOpen )
			{
				m_ButtonList[5].gameObject.SetActive( false );
			}
			else
			{
				m_ButtonList[5].gameObject.SetActive( true );
			}
		}
		else
		{
			m_ButtonList[5].gameObject.SetActive( false );
		}
		
		// ChangePos rebuilds m_Objs and sets the layout and banners before base.Open is called.
		ChangePos();
		DrawBannerChange();
		
		base.Open();
	}
	
	/// <summary>
	/// Walks slots i from 1 to m_ButtonList.Length and places at most one open activity whose Pos
	/// equals i in each slot. Each placed button goes at y = -240 times the number already placed,
	/// so gaps in Pos leave no gaps on screen. For example, if only the point draw (Pos 3) and
	/// special two (Pos 5) are open, they land at y 0 and -240. If two open activities share a Pos,
	/// only the first in this else-if order is placed. A Pos outside 1 to Length is never placed.
	/// </summary>
	void ChangePos()
	{
		// Clearing first means only the buttons placed in this pass are in m_Objs, so hidden
		// buttons take no part in the slide positioning.
		m_Objs.Clear();
		int l_Count = 0;
		for( int i = 1; i <= m_ButtonList.Length; i++ )
		{
			if( m_ReputationDrawActivity != null && m_ReputationDrawActivity.DrawOpen && m_ReputationDrawActivity.Pos == i )
			{
				m_ButtonList[0].transform.localPosition = new Vector3( 0, -240.0f * l_Count, 0 );
				m_Objs.Add( m_ButtonList[0].transform );
				l_Count++;
			}
			else if( m_PointDrawActivity != null && m_PointDrawActivity.DrawOpen && m_PointDrawActivity.Pos == i )
			{
				m_ButtonList[1].transform.localPosition = new Vector3( 0, -240.0f * l_Count, 0 );
				m_Objs.Add( m_ButtonList[1].transform );
				l_Count++;
			}
			else if( m_Special_One_DrawActivity != null && m_Special_One_DrawActivity.DrawOpen && m_Special_One_DrawActivity.Pos == i )
			{
				m_ButtonList[2].transform.localPosition = new Vector3( 0, -240.0f * l_Count, 0 );
				m_Objs.Add( m_ButtonList[2].transform );
				l_Count++;
			}
			else if( m_Special_Two_DrawActivity != null && m_Special_Two_DrawActivity.DrawOpen && m_Special_Two_DrawActivity.Pos == i )
			{
				m_ButtonList[3].transform.localPosition = new Vector3( 0, -240.0f * l_Count, 0 );
				m_Objs.Add( m_ButtonList[3].transform );
				l_Count++;
			}
			else if( m_Special_Three_DrawActivity != null && m_Special_Three_DrawActivity.DrawOpen && m_Special_Three_DrawActivity.Pos == i )
			{
				m_ButtonList[4].transform.localPosition = new Vector3( 0, -240.0f * l_Count, 0 );
				m_Objs.Add( m_ButtonList[4].transform );
				l_Count++;
			}
			else if( m_Special_Four_DrawActivity != null && m_Special_Four_DrawActivity.DrawOpen && m_Special_Four_DrawActivity.Pos == i )
			{
				m_ButtonList[5].transform.localPosition = new Vector3( 0, -240.0f * l_Count, 0 );
				m_Objs.Add( m_ButtonList[5].transform );
				l_Count++;
			}
		}
	}
	
	/// <summary>
	/// For each open activity, sets the sprite on its banner from the ban_draw_s atlas and gives it
	/// a 528 by 208 scale. The reputation and point banners take their sprite name from param2,
	/// while the special banners use Banner.
	/// </summary>
	void DrawBannerChange()
	{
		if( m_ReputationDrawActivity != null && m_ReputationDrawActivity.DrawOpen )
		{
			m_RelationDrawBG.atlas		= GData.dataLoadManager.LoadObject( "Data/ban_draw_s/ban_draw_s" ).GetComponent<UIAtlas>();
			m_RelationDrawBG.spriteName	= m_ReputationDrawActivity.param2.ToString();
			m_RelationDrawBG.transform.localScale = new Vector3( 528, 208, 1 );
			
			m_RelationDrawBG.atlas		= GData.dataLoadManager.LoadObject( "Data/ban_draw_s/ban_draw_s" ).GetComponent<UIAtlas>();
			m_RelationDrawBG.spriteName	= m_ReputationDrawActivity.param2.ToString();
			m_RelationDrawBG.transform.localScale = new Vector3( 528, 208, 1 );
			
		}
		if( m_PointDrawActivity != null && m_PointDrawActivity.DrawOpen )
		{
			m_PointDrawBG.atlas			= GData.dataLoadManager.LoadObject( "Data/ban_draw_s/ban_draw_s" ).GetComponent<UIAtlas>();
			m_PointDrawBG.spriteName	= m_PointDrawActivity.param2.ToString();
			m_PointDrawBG.transform.localScale = new Vector3( 528, 208, 1 );
		}
		if( m_Special_One_DrawActivity != null && m_Special_One_DrawActivity.DrawOpen )
		{
			m_SpecialDrawBG.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw_s/ban_draw_s" ).GetComponent<UIAtlas>();
			m_SpecialDrawBG.spriteName = m_Special_One_DrawActivity.Banner.ToString();
			m_SpecialDrawBG.transform.localScale = new Vector3( 528, 208, 1 );
		}
		if( m_Special_Two_DrawActivity != null && m_Special_Two_DrawActivity.DrawOpen )
		{
			m_SpecialDraw2BG.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw_s/ban_draw_s" ).GetComponent<UIAtlas>();
			m_SpecialDraw2BG.spriteName = m_Special_Two_DrawActivity.Banner.ToString();
			m_SpecialDraw2BG.transform.localScale = new Vector3( 528, 208, 1 );
		}
		if( m_Special_Three_DrawActivity != null && m_Special_Three_DrawActivity.DrawOpen  )
		{
			m_SpecialDraw3BG.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw_s/ban_draw_s" ).GetComponent<UIAtlas>();
			m_SpecialDraw3BG.spriteName = m_Special_Three_DrawActivity.Banner.ToString();
			m_SpecialDraw3BG.transform.localScale = new Vector3( 528, 208, 1 );
		}
		if( m_Special_Four_DrawActivity != null && m_Special_Four_DrawActivity.DrawOpen )
		{
			m_SpecialDraw4BG.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw_s/ban_draw_s" ).GetComponent<UIAtlas>();
			m_SpecialDraw4BG.spriteName = m_Special_Four_DrawActivity.Banner.ToString();
			m_SpecialDraw4BG.transform.localScale = new Vector3( 528, 208, 1 );
		}
	}
	
	/// <summary>
	/// The handlers share one sequence. If g_Lock is already set, they return at once, so only one
	/// transition starts. Otherwise they take the lock and create a DrawPageControl under this
	/// window. They give it its draw kind, a banner from the ban_draw atlas and the activity, then
	/// leave it inactive. Finally they register it with MainScreenControll as the next window with
	/// LOAD_NEXT_WND and call Leave.
	/// </summary>
	void FreeDraw()
	{
		if( MainScreenControll.g_Lock )
		{
			return;
		}
		MainScreenControll.g_Lock = true;
		
		DrawPageControl l_Obj = DrawPageControl.Create();
		l_Obj.transform.parent = transform;
		
		l_Obj.m_NowDraw = DrawPageControl.DrawKind.SOUL_DRAW;
		l_Obj.m_banner.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw/ban_draw" ).GetComponent<UIAtlas>();
		// The activity must be non-null here. Open hides button 0 whenever it is null.
		l_Obj.m_banner.spriteName = m_ReputationDrawActivity.param2.ToString();
		l_Obj.m_DrawActivity = m_ReputationDrawActivity;
		
		// The page is handed over inactive; this window does not show it.
		l_Obj.gameObject.SetActive( false );
		
		m_MainScreenControll.m_NextWnd = l_Obj;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}
	
	/// <summary>
	/// Same sequence as FreeDraw, for POINT_DRAW with the activity behind button 1.
	/// </summary>
	void PointDraw()
	{
		if( MainScreenControll.g_Lock )
		{
			return;
		}
		MainScreenControll.g_Lock = true;
		
		DrawPageControl l_Obj = DrawPageControl.Create();
		l_Obj.transform.parent = transform;
		
		l_Obj.m_NowDraw = DrawPageControl.DrawKind.POINT_DRAW;
		l_Obj.m_banner.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw/ban_draw" ).GetComponent<UIAtlas>();
		l_Obj.m_banner.spriteName = m_PointDrawActivity.param2.ToString();
		l_Obj.m_DrawActivity = m_PointDrawActivity;
		
		l_Obj.gameObject.SetActive( false );
		
		m_MainScreenControll.m_NextWnd = l_Obj;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}
	
	/// <summary>
	/// Same sequence as FreeDraw, for SPECIAL_DRAW with the activity behind button 2.
	/// </summary>
	void SpecialDraw()
	{
		if( MainScreenControll.g_Lock )
		{
			return;
		}
		MainScreenControll.g_Lock = true;
		
		DrawPageControl l_Obj = DrawPageControl.Create();
		l_Obj.transform.parent = transform;
		
		l_Obj.m_NowDraw = DrawPageControl.DrawKind.SPECIAL_DRAW;
		l_Obj.m_banner.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw/ban_draw" ).GetComponent<UIAtlas>();
		// The page banner uses param2, whereas DrawBannerChange names this activity's menu banner
		// from Banner.
		l_Obj.m_banner.spriteName = m_Special_One_DrawActivity.param2.ToString();
		l_Obj.m_DrawActivity = m_Special_One_DrawActivity;
		
		l_Obj.gameObject.SetActive( false );
		
		m_MainScreenControll.m_NextWnd = l_Obj;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}
	
	/// <summary>
	/// Same sequence as FreeDraw, for SPECIAL_DRAW2 with the activity behind button 3.
	/// </summary>
	void SpecialDraw2()
	{
		if( MainScreenControll.g_Lock )
		{
			return;
		}
		MainScreenControll.g_Lock = true;
		
		DrawPageControl l_Obj = DrawPageControl.Create();
		l_Obj.transform.parent = transform;
		
		l_Obj.m_NowDraw = DrawPageControl.DrawKind.SPECIAL_DRAW2;
		l_Obj.m_banner.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw/ban_draw" ).GetComponent<UIAtlas>();
		l_Obj.m_banner.spriteName = m_Special_Two_DrawActivity.param2.ToString();
		l_Obj.m_DrawActivity = m_Special_Two_DrawActivity;
		
		l_Obj.gameObject.SetActive( false );
		
		m_MainScreenControll.m_NextWnd = l_Obj;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}
	
	/// <summary>
	/// Same sequence as FreeDraw, for SPECIAL_DRAW3 with the activity behind button 4.
	/// </summary>
	void SpecialDraw3()
	{
		if( MainScreenControll.g_Lock )
		{
			return;
		}
		MainScreenControll.g_Lock = true;
		
		DrawPageControl l_Obj = DrawPageControl.Create();
		l_Obj.transform.parent = transform;
		
		l_Obj.m_NowDraw = DrawPageControl.DrawKind.SPECIAL_DRAW3;
		l_Obj.m_banner.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw/ban_draw" ).GetComponent<UIAtlas>();
		l_Obj.m_banner.spriteName = m_Special_Three_DrawActivity.param2.ToString();
		l_Obj.m_DrawActivity = m_Special_Three_DrawActivity;
		
		l_Obj.gameObject.SetActive( false );
		
		m_MainScreenControll.m_NextWnd = l_Obj;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}
	
	/// <summary>
	/// Same sequence as FreeDraw, for SPECIAL_DRAW4 with the activity behind button 5.
	/// </summary>
	void SpecialDraw4()
	{
		if( MainScreenControll.g_Lock )
		{
			return;
		}
		MainScreenControll.g_Lock = true;
		
		DrawPageControl l_Obj = DrawPageControl.Create();
		l_Obj.transform.parent = transform;
		
		l_Obj.m_NowDraw = DrawPageControl.DrawKind.SPECIAL_DRAW4;
		l_Obj.m_banner.atlas = GData.dataLoadManager.LoadObject( "Data/ban_draw/ban_draw" ).GetComponent<UIAtlas>();
		l_Obj.m_banner.spriteName = m_Special_Four_DrawActivity.param2.ToString();
		l_Obj.m_DrawActivity = m_Special_Four_DrawActivity;
		
		l_Obj.gameObject.SetActive( false );
		
		m_MainScreenControll.m_NextWnd = l_Obj;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}

	/// <summary>
	/// m_MoveSpeed is used as the duration in seconds. The offset shrinks linearly from 750 units
	/// left to zero; with m_MoveSpeed 0.5, at 0.25 s the factor is 0.5 and the title sits 375 units
	/// left.
	/// </summary>
	protected override IEnumerator TitleOpen()
	{
		Vector3 TitleMoveDis = new Vector3( -750, 0, 0 );
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_MoveSpeed;
			m_Title.transform.position = m_TitleStartPos + TitleMoveDis * ( 1f - fFactor );
			yield return new WaitForEndOfFrame();
		}
		
		// Snaps to the exact rest position, since the last frame of the loop stops short of factor
		// 1.
		m_Title.transform.position = m_TitleStartPos;
	}
	
	/// <summary>
	/// Slides the title out to 750 units left over m_MoveSpeed seconds. It then puts the title back
	/// at its rest position and moves the tracked items to x = m_OpenX. Last, it hides the title
	/// and menu, asks MainScreenControll to unload assets and advances it with NextStep.
	/// </summary>
	protected override IEnumerator TitleLeave()
	{
		Vector3 TitleMoveDis = new Vector3( -750, 0, 0 );
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_MoveSpeed;
			m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		
		m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
		m_Title.transform.position = m_TitleStartPos;
		
		foreach( Transform Obj in m_Objs )
		{
			Obj.localPosition = new Vector3( m_OpenX, Obj.localPosition.y, Obj.localPosition.z );
		}
		
		m_Title.SetActive( false );
		m_Menu.SetActive( false );
		
		// The unload flag is set before NextStep so it is already in place when MainScreenControll
		// advances.
		m_MainScreenControll.m_bNeedUnloadAssets = true;
		m_MainScreenControll.NextStep();
	}
}
