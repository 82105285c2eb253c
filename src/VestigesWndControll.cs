/*
 * Drives a menu window whose four tiles fly in from the corners while an award tile spins and
 * grows into place, and which later animates everything back out before handing control to the
 * main screen controller. Init records each tile's resting transform and then displaces it;
 * WndOpen animates back to rest, and WndLeave reverses the animation. Each menu handler builds the
 * next window, parks it inactive in m_MainScreenControll.m_NextWnd and calls Leave; WndLeave ends
 * with NextStep, which acts on that window. Once opening finishes, CheckBattle can open a
 * sub-window directly from the current battle point's group.
 */
using UnityEngine;
using System.Collections;
using Oblefen.Tasks;
using TELRELIN.GameData;

public class VestigesWndControll:BaseWnd {
	public GameObject m_MainObj;
	public GameObject m_MainStory;
	public GameObject m_Island;
	public GameObject m_Activity;
	public GameObject m_Story;
	public GameObject m_Award;
	public GameObject m_Background;
	public GameObject m_NewAward;
	public UILabel m_ExploreNumber;
	
	/// <summary>
	/// Resting transforms captured by Init. WndOpen and WndLeave interpolate between these and the
	/// displaced values, so Init must have run before either coroutine starts.
	/// </summary>
	private Vector3 m_MainStoryStartPos;
	private Vector3 m_IslandStartPos;
	private Vector3 m_ActivityStartPos;
	private Vector3 m_StoryStartPos;
	private Vector3 m_AwardStartScale;
	private Quaternion m_AwardStartRotation;
	
	//创建
	public static string m_Path = "THSGUIEx/VestigesWnd/VestigesWnd";
	/// <summary>
	/// Instantiates the prefab at m_Path and stores its GameObject in m_Instance, which Resume
	/// tests to decide between building a new window and reactivating this one.
	/// </summary>
	public static VestigesWndControll Create(){
		VestigesWndControll VestigesControl = (Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<VestigesWndControll>();
		VestigesControl.m_Instance = VestigesControl.gameObject;
		return VestigesControl;
	}
	
	/// <summary>
	/// Called at the start of every Open. Whatever transform it reads becomes the rest value, so
	/// the tiles must be at rest when it runs; WndLeave restores them to rest at its end to keep
	/// this true.
	/// </summary>
	protected override void Init(){
		m_MainStoryStartPos = m_MainStory.transform.localPosition;
		m_IslandStartPos = m_Island.transform.localPosition;
		m_ActivityStartPos = m_Activity.transform.localPosition;
		m_StoryStartPos = m_Story.transform.localPosition;
		m_AwardStartScale = m_Award.transform.localScale;
		m_AwardStartRotation = m_Award.transform.localRotation;
		
		// Each tile moves 360 units diagonally outward in local space: main story up-left, island
		// up-right, activity down-left, story down-right. WndOpen and WndLeave repeat these same
		// vectors, so all three places must change together.
		m_MainStory.transform.localPosition+= new Vector3(-360f,360f,0);
		m_Island.transform.localPosition += new Vector3(360f,360f,0);
		m_Activity.transform.localPosition += new Vector3(-360f,-360f,0);
		m_Story.transform.localPosition += new Vector3(360f,-360f,0);
		// Only x and y shrink. For example, a rest scale of (1,1,1) becomes (0.1,0.1,1), and the
		// tile is also turned -90 degrees about z.
		m_Award.transform.localScale += new Vector3(-0.9f,-0.9f,0);
		m_Award.transform.localRotation = Quaternion.Euler(0,0,-90);
		
		m_MainObj.SetActive(true);
		// The background stays hidden while the menu is up; WndLeave shows it again once the tiles
		// have left.
		m_Background.SetActive(false);
	}
	
	/// <summary>
	/// If the instance is gone, a fresh copy is loaded and Open is called on that new component,
	/// not on this one. Otherwise this object is reactivated and reopened in place.
	/// </summary>
	public override void Resume(){
		if(	m_Instance==null){
			m_Instance = Object.Instantiate(Resources.Load(m_Path)) as GameObject;
			VestigesWndControll Control = m_Instance.GetComponent<VestigesWndControll>();
			Control.m_Instance = m_Instance;
			Control.Open();
		}
		else if(m_Instance != null) {
			m_Instance.SetActive(true);
			Open();
		}
	}
	
	
	/// <summary>
	/// Init must come before WndOpen so the rest transforms are set. The badge is hidden first, and
	/// UpdateAwards then shows it only if awards are pending.
	/// </summary>
	public override void Open(){
		Init();
		m_NewAward.SetActive(false);
		UpdateAwards();
		StartCoroutine(WndOpen());
	}
	
	public override void Leave(){
		StartCoroutine(WndLeave());
	}
	
	/// <summary>
	/// Each handler from here to Rank follows the same pattern. It creates the target window,
	/// parents it under this one and registers it as the next window with LOAD_NEXT_WND. It keeps
	/// the window inactive and then calls Leave; the window is only shown when WndLeave reaches
	/// NextStep.
	/// </summary>
	private void MainStory(){
		VestigesMapControll Control = VestigesMapControll.Create();
		Control.m_Type = DataDefineManager.VES_NEW_CHALLENGE_01;
		Control.m_Group = DataDefineManager.VES_NEW_CHALLENGE_01;
		Control.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = Control;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		Leave();
	}
	
	/// <summary>
	/// Island sets only m_Type, while the map windows set both m_Type and m_Group to the same
	/// constant.
	/// </summary>
	private void Island(){
		VestigesIslandControl Control = VestigesIslandControl.Create();
		Control.m_Type = DataDefineManager.VES_PAST_CHALLENGE;
		Control.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = Control;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		Leave();
	}
	
	private void Activity(){
		VestigesMapControll Control = VestigesMapControll.Create();
		Control.m_Type = DataDefineManager.VES_ACTIVITY;
		Control.m_Group = DataDefineManager.VES_ACTIVITY;
		Control.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = Control;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		Leave();
	}
	
	/// <summary>
	/// Explore and Rank set no type; they only register the created window.
	/// </summary>
	private void Explore(){
		HeroExploreControl Control = HeroExploreControl.Create();
		Control.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = Control;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		Leave();
	}
	
	private void Award(){
		VestigesMapControll Control = VestigesMapControll.Create();
		Control.m_Type = DataDefineManager.VES_AWARD;
		Control.m_Group = DataDefineManager.VES_AWARD;
		Control.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = Control;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		Leave();
	}
	
	private void Rank(){
		RankControl Control = RankControl.Create();
		Control.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = Control;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		Leave();
	}
	
	/// <summary>
	/// Runs when opening finishes. It does nothing unless m_IsBattle is set and the point lookup
	/// succeeds. Groups are tested from the highest threshold down. For example, group 1500 fails
	/// the 10001 test and passes 1001, so the activity map opens; group 50 matches no branch and
	/// nothing opens. Each branch starts Leave and opens the new window at once, pushing it onto
	/// m_WndStack instead of routing it through NextWnd.
	/// </summary>
	private void CheckBattle(){
		if(m_MainScreenControll.m_IsBattle){
			_POINTDATA_ cPointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(m_MainScreenControll.m_uBattlePoint);
			if(cPointData!=null){
				if(cPointData.uGroup >= 10001){
					
					Leave();
					
					VestigesIslandControl Control = VestigesIslandControl.Create();
					Control.m_Type = DataDefineManager.VES_PAST_CHALLENGE;
					Control.transform.parent = transform;
					Control.m_MainScreenControll = m_MainScreenControll;
					Control.Open();
					
					m_MainScreenControll.m_WndStack.Push(Control);
				}
				else if(cPointData.uGroup >= 1001){
					
					Leave();
					
					VestigesMapControll Control = VestigesMapControll.Create();
					Control.m_Type = DataDefineManager.VES_ACTIVITY;
					Control.m_Group = DataDefineManager.VES_ACTIVITY;
					Control.transform.parent = transform;
					Control.m_MainScreenControll = m_MainScreenControll;
					Control.Open();
					
					m_MainScreenControll.m_WndStack.Push(Control);
				}
				else if(cPointData.uGroup >= 101){
					
					Leave();
					
					VestigesMapControll Control = VestigesMapControll.Create();
					Control.m_Type = DataDefineManager.VES_NEW_CHALLENGE_01;
					Control.m_Group = DataDefineManager.VES_NEW_CHALLENGE_01;
					Control.transform.parent = transform;
					Control.m_MainScreenControll = m_MainScreenControll;
					Control.Open();
					
					m_MainScreenControll.m_WndStack.Push(Control);
				}
			}
		}
	}
	
	/// <summary>
	/// The badge shows when the award count is above zero. The explore count is written into the
	/// label and its parent is shown only when positive; otherwise the parent is hidden.
	/// </summary>
	public void UpdateAwards(){
		if( GData.PlayerParams.GetAllAwardCount() > 0){
			m_NewAward.SetActive(true);
		}
		else{
			m_NewAward.SetActive(false);
		}
		if (GData.PlayerParams.GetExploreEnd() > 0) {
				m_ExploreNumber.text = GData.PlayerParams.GetExploreEnd().ToString();
				m_ExploreNumber.transform.parent.gameObject.SetActive(true);
			} else {
				m_ExploreNumber.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The factor runs from 0 to 1 over m_MoveSpeed seconds. For example, with m_MoveSpeed 0.3 and
	/// 0.15 s elapsed, fFactor is 0.5 and each tile is halfway home. The last frame's factor stays
	/// below 1, so the values are set exactly once the loop ends.
	/// </summary>
	IEnumerator WndOpen(){
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed){
			float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			m_MainStory.transform.localPosition = Vector3.Lerp(m_MainStoryStartPos+new Vector3(-360f,360f,0),m_MainStoryStartPos,fFactor);
			m_Island.transform.localPosition = Vector3.Lerp(m_IslandStartPos+new Vector3(360f,360f,0),m_IslandStartPos,fFactor);
			m_Activity.transform.localPosition = Vector3.Lerp(m_ActivityStartPos+new Vector3(-360f,-360f,0),m_ActivityStartPos,fFactor);
			m_Story.transform.localPosition = Vector3.Lerp(m_StoryStartPos+new Vector3(360f,-360f,0),m_StoryStartPos,fFactor);
			m_Award.transform.localScale = Vector3.Lerp(m_AwardStartScale+new Vector3(-0.9f,-0.9f,0),m_AwardStartScale,fFactor);
			m_Award.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(0,0,-90),m_AwardStartRotation,fFactor);
			
			
			yield return new WaitForEndOfFrame();
		}
		m_MainStory.transform.localPosition = m_MainStoryStartPos;
		m_Island.transform.localPosition = m_IslandStartPos;
		m_Activity.transform.localPosition = m_ActivityStartPos;
		m_Story.transform.localPosition = m_StoryStartPos;
		m_Award.transform.localScale = m_AwardStartScale;
		m_Award.transform.localRotation = m_AwardStartRotation;
		
		// Two pulses of 0.15 s each. Each pulse grows the award scale toward (1.05,1.05,0) and
		// then snaps back to rest.
		for(int i=0;i<2;i++){
			fStartTime = Time.time;
			while( Time.time - fStartTime < 0.15f){
				float fFactor = (Time.time - fStartTime)/0.15f;
				m_Award.transform.localScale = Vector3.Lerp(m_AwardStartScale, new Vector3(1.05f,1.05f,0), fFactor);
				
				yield return new WaitForEndOfFrame();
			}
			m_Award.transform.localScale = m_AwardStartScale;
		}
		
		// The award count and explore count are read again here, after the animation, rather than
		// reused from UpdateAwards.
		if( GData.PlayerParams.GetAllAwardCount() > 0){
			StartCoroutine(ShowNew());
		}
		int Number = GData.PlayerParams.GetExploreEnd();
		if (Number > 0) {
			m_ExploreNumber.text = Number.ToString();
			m_ExploreNumber.transform.parent.gameObject.SetActive(true);
		} else {
			m_ExploreNumber.transform.parent.gameObject.SetActive(false);
		}
		// The global lock is released only after the animation ends, and before CheckBattle may
		// start another transition.
		MainScreenControll.g_Lock = false;
		CheckBattle();
	}
	
	/// <summary>
	/// Starts the badge's parent at scale 0.1 and adds 0.1 on each of nine frames, ending at 1.0.
	/// The z value is taken from the badge's own scale.
	/// </summary>
	IEnumerator ShowNew(){
		m_NewAward.transform.parent.transform.localScale = new Vector3(0.1f,0.1f,m_NewAward.transform.localScale.z);
		m_NewAward.SetActive(true);
		for(int i=0;i<9;i++){
			yield return new WaitForEndOfFrame();
			m_NewAward.transform.parent.transform.localScale += new Vector3(0.1f,0.1f,0);
		}
	}
		
	/// <summary>
	/// Mirrors WndOpen. After snapping to the off-screen values it hides m_MainObj and restores the
	/// rest transforms while hidden, so the next Init reads rest values. It then flags asset
	/// unloading, shows the background and calls NextStep, which acts on whatever NextWnd and
	/// NextAction the caller set.
	/// </summary>
	IEnumerator WndLeave(){
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed){
			float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			m_MainStory.transform.localPosition = Vector3.Lerp(m_MainStoryStartPos,m_MainStoryStartPos+new Vector3(-360f,360f,0),fFactor);
			m_Island.transform.localPosition = Vector3.Lerp(m_IslandStartPos,m_IslandStartPos+new Vector3(360f,360f,0),fFactor);
			m_Activity.transform.localPosition = Vector3.Lerp(m_ActivityStartPos,m_ActivityStartPos+new Vector3(-360f,-360f,0),fFactor);
			m_Story.transform.localPosition = Vector3.Lerp(m_StoryStartPos,m_StoryStartPos+new Vector3(360f,-360f,0),fFactor);
			m_Award.transform.localScale = Vector3.Lerp(m_AwardStartScale,m_AwardStartScale+new Vector3(-0.9f,-0.9f,0),fFactor);
			m_Award.transform.localRotation = Quaternion.Lerp(m_AwardStartRotation,Quaternion.Euler(0,0,-90),fFactor);
			
			
			yield return new WaitForEndOfFrame();
		}
		
		m_MainStory.transform.localPosition = m_MainStoryStartPos +new Vector3(-360f,360f,0);
		m_Island.transform.localPosition = m_IslandStartPos +new Vector3(360f,360f,0) ;
		m_Activity.transform.localPosition = m_ActivityStartPos +new Vector3(-360f,-360f,0);
		m_Story.transform.localPosition = m_StoryStartPos +new Vector3(360f,-360f,0);
		m_Award.transform.localScale = m_AwardStartScale + new Vector3(-0.9f,-0.9f,0);
		m_Award.transform.localRotation = Quaternion.Euler(0,0,-90);
			
		m_MainObj.SetActive(false);
		m_MainStory.transform.localPosition = m_MainStoryStartPos;
		m_Island.transform.localPosition = m_IslandStartPos;
		m_Activity.transform.localPosition = m_ActivityStartPos;
		m_Story.transform.localPosition = m_StoryStartPos;
		m_Award.transform.localScale = m_AwardStartScale;
		m_Award.transform.localRotation = m_AwardStartRotation;
		m_MainScreenControll.m_bNeedUnloadAssets = true;
		m_Background.SetActive(true);
		m_MainScreenControll.NextStep();
	}
}
