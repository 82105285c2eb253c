/*
 * Shop menu window on the main screen. Create loads its prefab, and Init shows only the entries
 * that apply and stacks them. Menu actions either hand a new child window to MainScreenControll
 * and leave, or open a yes/no prompt whose confirm callback checks limits and points and then
 * posts a request packet. The matching Success handler applies the result to PlayerParams.
 * MainScreenControll.g_Lock is set before any transition or request and cleared by the success
 * handlers, OnTimeout or Resume. TitleOpen and TitleLeave slide the title in and out, and
 * TitleLeave ends by calling NextStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class ShopWndControll : BaseWnd {
	public GameObject m_TitleObj;
	public GameObject m_MenuObj;
	/// <summary>
	/// Slots are fixed by position: Init toggles indices 0, 2 and 7 directly, so the order in this
	/// list matters.
	/// </summary>
	public List<GameObject> m_MenuList = new List<GameObject>();
	/// <summary>
	/// World position captured in Init; both slide animations are measured from it.
	/// </summary>
	private Vector3 m_TitleStartPos;

	#region 實體化
	public static string m_Path = "THSGUIEx/ShopWnd/ShopWnd";
	#endregion

	//----------------------------------------------------

	#region 實體化
	public static ShopWndControll Create() {
		// Each call instantiates a new copy of the prefab; m_Instance is pointed at that copy's
		// own GameObject, and Resume tests it.
		GameObject Temp = (GameObject)Instantiate( Resources.Load( m_Path) );
		ShopWndControll pControl = Temp.GetComponent<ShopWndControll>();
		pControl.m_Instance = pControl.gameObject;
		return pControl;
	}
	#endregion

	//----------------------------------------------------

	#region Function : Place obj in the start position
	protected override void Init() {
		m_TitleStartPos = m_TitleObj.transform.position;
		// Offset the title to the left before it is shown; TitleOpen then takes over its position.
		m_TitleObj.transform.position += new Vector3( -370, 0, 0 );
		m_MenuList[0].SetActive( GData.g_bGooglePlay );
		m_MenuList[2].SetActive( GData.g_bMyCard );
		// The item shop entry is hidden when the player has no item shops.
		if( GData.PlayerParams.m_ItemShops.Count == 0 ) { m_MenuList[7].SetActive( false ); }

		m_TitleObj.SetActive( true );
		m_MenuObj.SetActive( true );

		// m_Objs is rebuilt from visible entries only, 156 units apart, so hidden slots leave no
		// gaps. With entry 0 hidden, entry 1 lands at y=0 and entry 3 at y=-156.
		m_Objs.Clear();
		int nCount = 0;
		foreach( GameObject Obj in m_MenuList ) {
			if( Obj.activeSelf ) {
				Obj.transform.localPosition = new Vector3( 0, -156*nCount, -2 );
				m_Objs.Add( Obj.transform );
				nCount++;
			}
		}
		// Runs after the layout and m_Objs are filled.
		base.Init();
	}//void Init()
	#endregion

	//----------------------------------------------------

	public override void Resume() {
		// Three cases: there is no instance, so a new window is created and opened; the window
		// exists but its title was hidden by TitleLeave, so it reopens; or it is already showing,
		// so only the lock is released.
		if( m_Instance == null ) {
			ShopWndControll pWnd = Create();
			pWnd.Open();
		} else if( m_Instance != null && m_TitleObj.activeSelf == false ) {
			Open();
		} else {
			MainScreenControll.g_Lock = false;
		}
	}//void Resume()

	//----------------------------------------------------

	#region 開啟購買寶石視窗
	private void OpenBuyPoint() {
		// A pending transition or request leaves g_Lock set, so a second tap returns here without
		// acting.
		if( MainScreenControll.g_Lock ){ return; }
		MainScreenControll.g_Lock = true;

		BuyPointControll pControll = BuyPointControll.Create();
		// The child is parented under this window and kept inactive. MainScreenControll gets it as
		// m_NextWnd with LOAD_NEXT_WND, and Leave then closes this window.
		pControll.transform.parent = transform;
		pControll.gameObject.SetActive( false );
		m_MainScreenControll.m_NextWnd = pControll as BaseWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}//void OpenBuyPoint()
	#endregion

	//----------------------------------------------------

	#region 開啟購買糧食視窗
	private void OpenBuyMoney() {
		if( MainScreenControll.g_Lock ){ return; }
		MainScreenControll.g_Lock = true;

		// Same hand-off as OpenBuyPoint, for the BuyMoneyControll window.
		BuyMoneyControll pControll = BuyMoneyControll.Create();
		pControll.transform.parent = transform;
		pControll.gameObject.SetActive( false );
		m_MainScreenControll.m_NextWnd = pControll as BaseWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}//void OpenBuyMoney()
	#endregion

	//----------------------------------------------------

	#region 開啟道具商店
	private void OpenItemShop() {
		if( MainScreenControll.g_Lock ){ return; }
		MainScreenControll.g_Lock = true;

		// No window is built here; ItemShopResponse builds it when the reply comes in, and the
		// lock stays set until then.
		C2M_GetItemShop pData = new C2M_GetItemShop();
		NetworkTask.PostPacket( pData, this );
	}//void OpenItemShop()
	#endregion

	public void ItemShopResponse() {
		ItemShopControl pControl = ItemShopControl.Create();
		pControl.transform.parent = transform;
		pControl.gameObject.SetActive( false );
		m_MainScreenControll.m_NextWnd = pControl as BaseWnd;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		Leave();
	}//void ItemShopResponse()

	//----------------------------------------------------

	#region 體力回復
	private void OpenEnergyResume() {
		// The price is looked up from the buy count m_uBuyEnergyTimes, so it is recomputed again
		// at confirm time in EneryResumeEnter.
		int nPrice = _PRICEDATA_.GetEnergyResume( GData.PlayerParams.m_uBuyEnergyTimes ); //回復體力價格
		string Message = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 359 ).pString, nPrice );	//body絕料要花<c*red*><v1>元寶才能幫您檢個<v2>
		string Message1 = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 333 ).pString, GData.PlayerParams.GetEnergyResumeTimesLimit() );	//超越回復次數
		// Confirming calls EneryResumeEnter; there is no callback for the other answer.
		CommonAskWnd.CreateCommonYesNoWnd( Message, Message1, EneryResumeEnter, null );
	}//void OpenEnergyResume()
	#endregion
	#region 進行體力回復
	/// <summary>
	/// Checks run in order: energy already at its limit, then combined points (GetPoint plus
	/// GetFreePoint) below the current price. Only if both pass is a request sent. Every branch
	/// returns true.
	/// </summary>
	bool EneryResumeEnter() {
		if ( GData.PlayerParams.GetEnergy() >= GData.PlayerParams.GetEnergyLimit() ) {
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(335).pString );		//您的體力還滿著，不用回復喔
		} else if( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetEnergyResume( GData.PlayerParams.m_uBuyEnergyTimes ) ){
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString );		//您的元寶不夠，不能進行回復體力
		}else{
			// The lock is tested after the checks, so the warnings still appear while a request is
			// pending; only the packet is held back.
			if( MainScreenControll.g_Lock ){ return true; }
			MainScreenControll.g_Lock = true;

			C2M_EnergyResume pData = new C2M_EnergyResume();
			NetworkTask.PostPacket( pData, this );
		}
		return true;
	}//bool EneryResumeEnter()
	#endregion
	#region 體力回復成功
	/// <summary>
	/// Clears the lock set in EneryResumeEnter. Unlike the expand handlers, it changes no player
	/// values.
	/// </summary>
	public void OpenEnergyResumeSuccess() {
		MainScreenControll.g_Lock = false;
		//播放聲音
		AudioClip Sound = GData.dataLoadManager.LoadAsAudioClip("Data/snd904");
		if ( Sound != null ) {
			NGUITools.PlaySound( Sound );
		}
		CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(342).pString );	//交易完成，您獲得體力回復
	}//void OpenEnergyResumeSuccess()  
	#endregion

	//----------------------------------------------------

	#region 開啟馬廄擴充
	private void OpenFenceExpand() {
		int nPrice = _PRICEDATA_.GetFenceExpand();
		string Message = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 359 ).pString, nPrice );	//body絕料要花<c*red*><v1>元寶才能幫您檢個<v2>
		// The 5 is a literal used only for the prompt text; the real increase comes from
		// data.nLimitAdd in OpenFenceExpandSuccess.
		string Message1 = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(336).pString, 5, GData.PlayerParams.m_nHeroLimit );  //每次將擴充<v1>格空間，目前已有<v2>格馬廄欄位，請問您是否要購買?
		CommonAskWnd.CreateCommonYesNoWnd( Message, Message1, FenceExpandEnter, null );
	}//void OpenFenceExpand()
	#endregion
	#region 進行馬廄擴充
	bool FenceExpandEnter() {
		// Refused when the current stall limit m_nHeroLimit has already reached GetHeroLimit().
		if ( GData.PlayerParams.m_nHeroLimit >= GData.PlayerParams.GetHeroLimit() ) {
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(341).pString );	//擁有武將已達上限
		} else if( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetFenceExpand() ){
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString );	//您的元寶不夠，不能進行回復體力
		}else{
			if( MainScreenControll.g_Lock ){ return true; }
			MainScreenControll.g_Lock = true;

			C2M_FenceExpand pData = new C2M_FenceExpand();
			NetworkTask.PostPacket( pData, this );
		}
		return true;
	}//bool FenceExpandEnter()
	#endregion

	//----------------------------------------------------

	#region 開啟道具擴充
	private void OpenItemExpand() {
		int nPrice = _PRICEDATA_.GetItemExpand();
		string Message = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 359 ).pString, nPrice );	//body絕料要花<c*red*><v1>元寶才能幫您檢個<v2>
		string Message1 = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 363 ).pString, 5, GData.PlayerParams.m_nItemLimit );	//"每次將擴充<v1>格空間，目前已有<v2>格道具欄位，請問您是否要購買?"
		CommonAskWnd.CreateCommonYesNoWnd( Message, Message1, ItemExpandEnter, null );
	}//void OpenItemExpand()
	#endregion
	#region 進行道具擴充
	bool ItemExpandEnter() {
		// Same pattern as FenceExpandEnter, comparing m_nItemLimit with GetMaxItemLimit().
		if ( GData.PlayerParams.m_nItemLimit >= GData.PlayerParams.GetMaxItemLimit() ) {
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(362).pString );	//擁有道具ㄧ已達上限
		} else if( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetItemExpand() ){
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString );	//您的元寶不夠，不能進行回復體力
		}else{
			if( MainScreenControll.g_Lock ){ return true; }
			MainScreenControll.g_Lock = true;

			C2M_ItemExpand pData = new C2M_ItemExpand();
			NetworkTask.PostPacket( pData, this );
		}
		return true;
	}//bool ItemExpandEnter()
	#endregion

	//----------------------------------------------------

	#region 開啟朋友擴充
	private void OpenFriendExpand() {
		int nPrice = _PRICEDATA_.GetFriendExpand();
		string Message = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 359 ).pString, nPrice );	//body絕料要花<c*red*><v1>元寶才能幫您檢個<v2>
		// The prompt shows GetFriendLimit(), while FriendExpandEnter checks m_nFriendLimitEx
		// against GetMaxFriendLimitEx().
		string Message1 = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(366).pString, 5, GData.PlayerParams.GetFriendLimit() );  //每次將擴充<v1>格空間，目前已有<v2>格朋友欄位，請問您是否要購買?
		CommonAskWnd.CreateCommonYesNoWnd( Message, Message1, FriendExpandEnter, null );
	}//void OpenFriendExpand()
	#endregion
	#region 進行朋友擴充
	bool FriendExpandEnter() {
		if ( GData.PlayerParams.m_nFriendLimitEx >= GData.PlayerParams.GetMaxFriendLimitEx() ) {
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(365).pString );
		} else if( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < _PRICEDATA_.GetFriendExpand() ){
			CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString );	//您的元寶不夠，不能進行回復體力
		}else{
			if( MainScreenControll.g_Lock ){ return true; }
			MainScreenControll.g_Lock = true;

			C2M_FriendExpand pData = new C2M_FriendExpand();
			NetworkTask.PostPacket( pData, this );
		}
		return true;
	}//bool FriendExpandEnter()
	#endregion

	//----------------------------------------------------

	#region 開啟馬廄擴充成功
	public void OpenFenceExpandSuccess( M2C_FenceExpand data ) {
		MainScreenControll.g_Lock = false;
		//播放聲音
		AudioClip Sound = GData.dataLoadManager.LoadAsAudioClip("Data/snd904");
		if ( Sound != null ) {
			NGUITools.PlaySound( Sound );
		}
		// Deducts the amount lPoint sent in the response, not the local price. The main screen
		// then shows the new combined total.
		GData.PlayerParams.DecPoints( data.lPoint );
		// The limit grows by nLimitAdd from the response: for example 30 with nLimitAdd 5 becomes
		// 35, which the message then reports.
		GData.PlayerParams.m_nHeroLimit += data.nLimitAdd;
		m_MainScreenControll.m_MainPoint.text = ( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() ).ToString();
		CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(343).pString, data.nLimitAdd, GData.PlayerParams.m_nHeroLimit ) );	//交易完成，成功擴充馬廄空間
	}//void OpenFenceExpandSuccess()
	#endregion

	//----------------------------------------------------

	#region 開啟道具擴充成功
	public void OpenItemExpandSuccess( M2C_ItemExpand data ) {
		MainScreenControll.g_Lock = false;
		//播放聲音
		AudioClip Sound = GData.dataLoadManager.LoadAsAudioClip("Data/snd904");
		if ( Sound != null ) {
			NGUITools.PlaySound( Sound );
		}
		// Same update as the stall expansion, applied to m_nItemLimit.
		GData.PlayerParams.DecPoints( data.lPoint );
		GData.PlayerParams.m_nItemLimit += data.nLimitAdd;
		m_MainScreenControll.m_MainPoint.text = ( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() ).ToString();
		CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(364).pString, data.nLimitAdd, GData.PlayerParams.m_nItemLimit ) );	//交易完成，成功擴充道具空間
	}//void OpenItemExpandSuccess()
	#endregion

	//----------------------------------------------------

	#region 開啟朋友擴充成功
	public void OpenFriendExpandSuccess( M2C_FriendExpand data ) {
		MainScreenControll.g_Lock = false;
		//播放聲音
		AudioClip Sound = GData.dataLoadManager.LoadAsAudioClip("Data/snd904");
		if ( Sound != null ) {
			NGUITools.PlaySound( Sound );
		}
		GData.PlayerParams.DecPoints( data.lPoint );
		// Adds to the extra friend slots m_nFriendLimitEx; the message shows the resulting
		// GetFriendLimit().
		GData.PlayerParams.m_nFriendLimitEx += data.nLimitAdd;
		m_MainScreenControll.m_MainPoint.text = ( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() ).ToString();
		CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035).pString, string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(367).pString, data.nLimitAdd, GData.PlayerParams.GetFriendLimit() ) );
	}//void OpenFriendExpandSuccess()
	#endregion

	#region 開啟元寶付費(MyCard)
	private void MyCardInAppBilling() {
		// Only accounts with this prefix go on. The five prefix characters are removed, and the
		// rest is passed as the receipt id together with the login id.
		if( GData.g_pAccount.StartsWith( "1758_" ) ) {
			string ReceiptId = GData.g_pAccount.Remove( 0, 5 );
			Debug.Log( ReceiptId );
			TELRELIN.Native.MyCardInAppBilling( ReceiptId, "YOUR_MYCARD_SERVICE_ID", GData.PlayerParams.m_lLoginID.ToString() );
		}
	}//void MyCardInAppBilling()
	#endregion

	//----------------------------------------------------

	#region 開啟逾時(Google)
	void OnTimeout() {
		// Releases the lock so the menu accepts input again after a timed-out purchase.
		MainScreenControll.g_Lock = false;
	}//void OnTimeout()
	#endregion

	//----------------------------------------------------

	#region 視窗開啟時的效果
	protected override IEnumerator TitleOpen() {
		// Slides the title from 750 units left of its start back to the start over m_MoveSpeed
		// seconds; at fFactor 0.5 it sits 375 units left.
		Vector3 TitleMoveDis = new Vector3( -750, 0, 0 );
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed ) {
			float fFactor = ( Time.time - fStartTime ) / m_MoveSpeed;
			m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis * ( 1-fFactor );
			yield return new WaitForEndOfFrame();
		}
		// Snaps to the exact end, since the loop exits before fFactor reaches 1.
		m_TitleObj.transform.position = m_TitleStartPos;
	}//IEnumerator TitleOpen()
	#endregion

	//----------------------------------------------------

	#region 視窗關閉時的效果
	protected override IEnumerator TitleLeave() {
		Vector3 TitleMoveDis = new Vector3( -750, 0, 0 );
		float fStartTime = Time.time;
		while( Time.time - fStartTime < m_MoveSpeed ) {
			float fFactor = ( Time.time - fStartTime ) / m_MoveSpeed;
			// Mirror of TitleOpen: moves from the start to 750 units left as fFactor rises from 0
			// to 1.
			m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
			yield return new WaitForEndOfFrame();
		}
		// Once the title is out of view, both objects are hidden and the title is put back at its
		// start. Each entry's x is reset to m_OpenX, so a later Open begins from the same layout.
		m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis;
		m_TitleObj.SetActive( false );
		m_MenuObj.SetActive( false );
		m_TitleObj.transform.position = m_TitleStartPos;
		foreach( Transform Obj in m_Objs ) {
			Obj.localPosition = new Vector3( m_OpenX, Obj.localPosition.y, Obj.localPosition.z );
		}

		// Runs last, once this window is fully gone, handing control back to MainScreenControll.
		m_MainScreenControll.NextStep();
	}//IEnumerator TitleLeave()
	#endregion
}
