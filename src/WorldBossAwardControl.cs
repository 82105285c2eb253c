/*
 * Lists boss reward entries for either the world boss or the guild boss, and shows what the server
 * grants when a reward is claimed. Open rebuilds the list from _WORLDBOSSDATA_ rows into
 * m_AwardGrid and m_Objs before calling base.Open. Init parks every m_Objs entry at x = m_LeaveX
 * and offsets the title. AwardGet posts a claim packet, and AwardGetResponse turns the reply into
 * a newline-separated summary. It also records vestige ids whose hero books the new heroes unlock,
 * and AwardTipClose passes them to a CommonGet window.
 */
using UnityEngine;
using System.Collections;
using Oblefen.Tasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;

public class WorldBossAwardControl:BaseWnd  {
	
	
	/// <summary>
	/// Chooses which rows LoadAward keeps: param1 of 0 for WORLD_BOSS and 1 for GUILD_BOSS.
	/// </summary>
	public enum Type : byte{
		WORLD_BOSS,
		GUILD_BOSS,
	}
	
	
	public Type m_Type;
	public GameObject m_AwardTitle;
	public GameObject m_AwardMenu;
	public Transform m_AwardGrid;
	public OpenPointControl m_OpenPointControl;
	public GameObject m_AwardTip;
	public UILabel m_AwardTitleLabel;
	public UILabel m_AwardContent;
	
	private Vector3 m_AwardTitleStartPos;
	
	
	/// <summary>
	/// Vestige ids gathered by AwardGetResponse, cleared on each response and read by
	/// AwardTipClose.
	/// </summary>
	private List<uint>	m_ShowNewBooks = new List<uint>();
	
	//创建
	public static string m_Path = "THSGUIEx/VestigesWnd/VES_WORLDBOSS_AWARD";
	public static WorldBossAwardControl Create(){
		WorldBossAwardControl Control = (Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<WorldBossAwardControl>();
		Control.m_Instance = Control.gameObject;
		return Control;
	}
	
	#region 初始化LabelControl
	/// <summary>
	/// The title uses world position, unlike the local positions used elsewhere, so the -750 offset
	/// is in world units. The entries moved to m_LeaveX are whatever LoadAward last put into
	/// m_Objs.
	/// </summary>
	protected override void Init(){
		m_AwardTitleStartPos = m_AwardTitle.transform.position;
		m_AwardTitle.transform.position += new Vector3(-750f,0,0);
		
		foreach(Transform	cObj in m_Objs){
			cObj.localPosition = new Vector3(m_LeaveX,cObj.localPosition.y,cObj.localPosition.z);
		}
		
	
		m_AwardTitle.SetActive(true);
		m_AwardMenu.SetActive(true);
	}
	
	/// <summary>
	/// There are three cases: with no instance a new window is created and opened; an inactive
	/// instance is reopened; an already active one only releases the global lock.
	/// </summary>
	public override void Resume(){
		if(m_Instance==null){
			WorldBossAwardControl Control = Create();
			Control.Open();
		}else if(m_Instance != null && m_Instance.activeSelf == false){
			Open();
		}
		else{
			MainScreenControll.g_Lock = false;
		}
	}
	
	public override void Open(){
		LoadAward();
		base.Open();
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so DetachChildren unparents the old entries at
	/// once and the new entries start in an empty grid.
	/// </summary>
	private void LoadAward(){
		m_Objs.Clear();
		for(int i=0;i<m_AwardGrid.childCount;i++){
			GameObject.Destroy(m_AwardGrid.GetChild(i).gameObject);
		}
		m_AwardGrid.DetachChildren();
		if( m_Type == Type.WORLD_BOSS){
			Object Res = Resources.Load("THSGUIEx/VestigesWnd/WorldBossAward");
			
			// Walks rows by index until GetByIndex returns null. The y position uses the raw
			// index, so skipped rows leave gaps. For example, if rows 0 and 2 are kept, they sit
			// at y 0 and -540.
			for(int i=0;_WORLDBOSSDATA_.GetByIndex(i)!=null;i++){
				_WORLDBOSSDATA_ cData = _WORLDBOSSDATA_.GetByIndex(i);
				if(cData.param1 == 0){
					GameObject NewAward = Object.Instantiate(Res) as GameObject;
					WorldBossAwardSet script = NewAward.GetComponent<WorldBossAwardSet>();
					script.transform.parent = m_AwardGrid;
					script.transform.localPosition = new Vector3(0,-270*i,0);
					script.SetData(cData.id);
					m_Objs.Add(NewAward.transform);
				}
			}
		}
		else if( m_Type == Type.GUILD_BOSS){
			Object Res = Resources.Load("THSGUIEx/VestigesWnd/WorldBossAward");
			
			// Here i counts only kept rows, so entries pack at 0, -270, -540 and so on. The loop
			// stops at the first reward id that has no data.
			int i=0;
			foreach(_WORLDBOSSDATA_ cGuildData in _WORLDBOSSDATA_.GetGuildBossRewardList(1) ){
				
				_WORLDBOSSDATA_ cData = _WORLDBOSSDATA_.GetData(cGuildData.id);
				if(cData==null){
					break;
				}
				if(cData.param1 == 1){
					GameObject NewAward = Object.Instantiate(Res) as GameObject;
					WorldBossAwardSet script = NewAward.GetComponent<WorldBossAwardSet>();
					script.transform.parent = m_AwardGrid;
					script.transform.localPosition = new Vector3(0,-270*i,0);
					script.SetData(cData.id);
					m_Objs.Add(NewAward.transform);
					++i;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Posts the claim request with this window passed along to the network task.
	/// </summary>
	private void AwardGet(){
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetWorldBossAward(), this);
	}
	

	/// <summary>
	/// Each positive amount adds one line formatted from a string-table entry, and a newline is
	/// added only before lines after the first. For example, Reputation 0, Money 500 and Exp 20
	/// give two lines: money, then exp. Every item and hero then adds one line showing its name.
	/// </summary>
	public void AwardGetResponse(M2C_GetWorldBossAward Protocol){
		
		string AwardContent = string.Empty;
		if(Protocol.Reputation>0){
			AwardContent = string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(191).pString, Protocol.Reputation);
		}
		if(Protocol.Money>0){
			
			if( AwardContent == string.Empty){
				AwardContent = AwardContent + 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(192).pString, Protocol.Money);
			}
			else{
				AwardContent = AwardContent + "\n"+ 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(192).pString, Protocol.Money);
			}
		}
		if(Protocol.FreePoint>0){
			
			if( AwardContent == string.Empty){
				AwardContent = AwardContent + 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(193).pString, Protocol.FreePoint);
			}
			else{
				AwardContent = AwardContent + "\n"+
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(193).pString, Protocol.FreePoint);
			}
		}
		if(Protocol.AP>0){
			
			if( AwardContent == string.Empty){
				AwardContent = AwardContent + 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(194).pString, Protocol.AP);
			}
			else{
				AwardContent = AwardContent + "\n"+
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(194).pString, Protocol.AP);
			}
		}
		if(Protocol.Exp>0){
			
			if( AwardContent == string.Empty){
				AwardContent = AwardContent + 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(195).pString, Protocol.Exp);
			}
			else{
				AwardContent = AwardContent + "\n"+ 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(195).pString, Protocol.Exp);
			}
		}
		foreach(DB_ITEM_DATA c in Protocol.Item){
			if( AwardContent == string.Empty){
				AwardContent = AwardContent + 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString, c.ItemData.pName);
			}
			else{
				AwardContent = AwardContent + "\n"+ 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString, c.ItemData.pName);
			}
		}
		
		List<_VESTIGESDATA_>	lstRoute = GData.PlayerParams.GetIsland();
		
		m_ShowNewBooks.Clear();
		foreach(DB_HERO_DATA Hero in Protocol.Hero){
			if( AwardContent == string.Empty){
				AwardContent = AwardContent + 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString, Hero.HeroData.pName);
			}
			else{
				AwardContent = AwardContent + "\n"+ 
					string.Format( _GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString, Hero.HeroData.pName);
			}
			
			// Only heroes not yet in m_HeroBookList get a new book entry. For each one, every
			// vestige in the groups of the player's islands is checked. An id is recorded when
			// IsGetBook is true for it, its uOpenHero contains this hero, and it is not already in
			// the list.
			if(!GData.PlayerParams.m_HeroBookList.ContainsKey(Hero.heroID)) {
				GData.PlayerParams.m_HeroBookList.Add(Hero.heroID, DB_HEROBOOK_DATA.CreateHeroBook (Hero.heroID));	
				
				foreach(	_VESTIGESDATA_	cRoute in lstRoute) {
					List<_VESTIGESDATA_> AwardList = _VESTIGESDATA_.GetDegressDataList(cRoute.uGroup);
				
					foreach( _VESTIGESDATA_ cVestiges in AwardList) {
						if(GData.PlayerParams.IsGetBook(cVestiges.id) && System.Array.Exists(
							              cVestiges.uOpenHero,delegate(uint x) { return x == Hero.heroID; })
						        && !m_ShowNewBooks.Contains(cVestiges.id)) {
						    m_ShowNewBooks.Add(cVestiges.id);
						}
					}
				}
			}
		}
		// The title, content and tip are set only after all lines are built, so the tip shows the
		// whole reply at once.
		m_AwardTitleLabel.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(723).pString;
		m_AwardContent.text = AwardContent;
		m_AwardTip.SetActive(true);
	}

	
	/// <summary>
	/// The tip is always hidden. If any book ids were gathered, a CommonGet window is placed under
	/// the main screen at z -150 and given the ids.
	/// </summary>
	private void AwardTipClose(){
		if(m_ShowNewBooks.Count>0){
			m_AwardTip.SetActive(false);
			CommonGet Control = CommonGet.Create();
			Control.transform.parent = m_MainScreenControll.gameObject.transform;
			Control.transform.localPosition = new Vector3(0,0,-150);
			Control.SetData(m_ShowNewBooks.ToArray());
		}
		else{
			m_AwardTip.SetActive(false);
		}
	}
	
	private void OpenPointTipClose(){
		m_OpenPointControl.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each Switch method releases the global lock, fetches the main task through GData, calls a
	/// handler on its main screen controller and returns true.
	/// </summary>
	private bool	SwitchToShop()
	{
		MainScreenControll.g_Lock = false;
		MainTask mainTask = (MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		mainTask.m_MainScreenControll.ShopOnClick();
		return true;
	}
	
	private bool	SwitchToHeroSell()
	{
		MainScreenControll.g_Lock = false;
		MainTask mainTask = (MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		mainTask.m_MainScreenControll.HeroOnClick();
		return true;
	}
	
	private bool	SwitchToItemSell()
	{
		MainScreenControll.g_Lock = false;
		MainTask mainTask = (MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		mainTask.m_MainScreenControll.HeroOnClick();
		return true;
	}
	
	private bool	SwitchToHeroCombine()
	{
		MainScreenControll.g_Lock = false;
		MainTask mainTask = (MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
		mainTask.m_MainScreenControll.HeroOnClick();
		return true;
	}
	
	/// <summary>
	/// Hides the detail window's action, lock, combine, navigation and momo controls, and disables
	/// dragging. It clears the left and right button fields after deactivating them. The window is
	/// loaded immediately through NextStep, and DetailClose reactivates the main camera when it
	/// closes.
	/// </summary>
	private void DetailOpen(DB_HERO_DATA Hero,HeroSet NowHero){
		HeroDetail Control = HeroDetail.Create();
		Control.m_Action.SetActive(false);
		Control.m_ActionSD.SetActive(false);
		Control.m_LockBtn.SetActive(false);
		Control.m_CombineBtn.SetActive(false);
		Control.m_DetailLeftBtn.SetActive(false);
		Control.m_DetailRightBtn.SetActive(false);
		Control.m_Momo.SetActive(false);
		Control.m_IsShare = false;
		Control.m_IsOpenPoint = false;
		Control.m_DragBox.enabled = false;
		Control.m_DetailLeftBtn = null;
		Control.m_DetailRightBtn = null;
		Control.m_HeroData = Hero;
		
		Control.m_Close = new HeroDetail.CloseEvent(DetailClose);
		Control.transform.parent = transform;
		m_MainScreenControll.m_NextWnd = Control;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.NextStep();
	}
	
	private void DetailClose(){
		GData.m_CameraMain.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Releases the global lock so the screen accepts input again.
	/// </summary>
	void OnTimeout(){
		MainScreenControll.g_Lock = false;
	}
	
	
	
	/// <summary>
	/// Slides the title from the offset back to its start over m_MoveSpeed seconds, then sets it
	/// exactly, since the last frame's factor stays below 1.
	/// </summary>
	protected override IEnumerator TitleOpen(){
		Vector3 TitleMoveDis = new Vector3(-750f,0f,0f);
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed){
			float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			m_AwardTitle.transform.position = Vector3.Lerp(m_AwardTitleStartPos+TitleMoveDis,
				                                               m_AwardTitleStartPos,fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		
		m_AwardTitle.transform.position = m_AwardTitleStartPos;
	}
	
	/// <summary>
	/// Reverse slide. Afterwards the title and menu are hidden and NextStep runs, so the next
	/// transition waits until the title has left.
	/// </summary>
	protected override IEnumerator TitleLeave(){
		Vector3 TitleMoveDis = new Vector3(-750f,0f,0f);
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed){
			float fFactor = (Time.time - fStartTime)/m_MoveSpeed;
			m_AwardTitle.transform.position = Vector3.Lerp(m_AwardTitleStartPos,					
				                                               m_AwardTitleStartPos+TitleMoveDis,fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		
		m_AwardTitle.transform.position = m_AwardTitleStartPos + TitleMoveDis;
		m_AwardTitle.SetActive(false);
		m_AwardMenu.SetActive(false);
		m_MainScreenControll.NextStep();
	}
	#endregion
}
