/*
 * Plays a one-shot reward reveal with a timed coroutine that starts from Start. It first waits for
 * any open DialogWnd to close, then drops and squashes a treasure box, swaps its sprite, bounces
 * the award frame, spawns a particle effect, and only then shows the amount label and enables the
 * button. g_Instance points at the newest instance so other code can reach it. Back tears the
 * whole object down.
 */
using System.Collections;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class FirstOverPoint : MonoBehaviour {

	public static FirstOverPoint g_Instance = null;

	public UISprite m_BigTreasure;			//宝箱图片
	public GameObject m_BigTreasureScale;	//宝箱变换
	public GameObject m_NewAward;			//领取的免费点券的外框图片

	public Transform m_ShowAni;				//领取动画点
	public UIButtonMessage m_BtnMsg;		//领取按钮
	public UIPanel m_NewAwardPanel;			//领取界面的剪切界面

	public float m_BigTreasureSpeed = 0.25f;	//宝箱变换速度
	public float m_TreasureSpeed = 0.5f;	//宝箱显示速度
	public long m_GetFreePoint = 0;			//领取的免费点券
	public UILabel m_FreePointValue;		//免费点券显示的Label

	void Start()
	{ 
		g_Instance = this;
		StartCoroutine (GetNewAwardEffect ());
	}

	/// <summary>
	/// Each animation stage polls Time.time every 0.03 s, so it runs at about 33 updates per second
	/// whatever the frame rate. Each stage then snaps to its end value so the next stage starts
	/// from an exact state.
	/// </summary>
	IEnumerator GetNewAwardEffect(){

		// The sequence does not start while DialogWnd.g_Instance is set, so it never plays
		// underneath that dialog.
		while(DialogWnd.g_Instance != null)
		{
			yield return null;
		}

		// Puts everything in its pre-animation state: box above the view, award frame hidden
		// below, label hidden, button off.
		m_BigTreasureScale.SetActive (true);
		float Start = Time.time;
		m_BigTreasureScale.gameObject.transform.localPosition = new Vector3 (0, 800, 0);
		m_NewAward.SetActive (false);
		m_NewAward.transform.localPosition = new Vector3 (0, -190, 0);
		m_FreePointValue.gameObject.SetActive (false);
		m_BtnMsg.enabled = false;

		float WaittingTime = 0.03f;
		
		while (Time.time - Start < 0.6)
		{
			m_BigTreasureScale.gameObject.transform.localPosition = Vector3.Lerp(new Vector3(25, 800 , -1), new Vector3(25,-250 , -1),(Time.time - Start )/0.7f);

			yield return new WaitForSeconds(WaittingTime);
		}
		
		// The loop can stop short of the target on its last step, so the box is placed exactly at
		// its landing point here.
		m_BigTreasureScale.gameObject.transform.localPosition = new Vector3 (25, -250, -1);

		Start = Time.time;
		// Squash (1.4, 0.7), then stretch (0.8, 1.45), then back to (1, 1), each taking
		// m_BigTreasureSpeed seconds.
		while(Time.time - Start < m_BigTreasureSpeed)
		{
			m_BigTreasureScale.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1),new Vector3(1.4f,0.7f,1) , (Time.time - Start)/m_BigTreasureSpeed);
			
			yield return new WaitForSeconds(WaittingTime);
		}
		
		m_BigTreasureScale.transform.localScale = new Vector3 (1.4f, 0.7f, 1);
		Start = Time.time;
		
		while(Time.time - Start <  m_BigTreasureSpeed)
		{
			m_BigTreasureScale.transform.localScale = Vector3.Lerp(new Vector3(1.4f, 0.7f, 1),new Vector3(0.8f,1.45f,1) , (Time.time - Start)/m_BigTreasureSpeed);
			
			yield return new WaitForSeconds(WaittingTime);
		}
		
		m_BigTreasureScale.transform.localScale = new Vector3 (0.8f, 1.45f , 1);
		Start = Time.time;
		
		while(Time.time - Start < m_BigTreasureSpeed)
		{
			m_BigTreasureScale.transform.localScale = Vector3.Lerp(new Vector3(0.8f, 1.45f, 1), new Vector3(1,1,1), (Time.time - Start)/m_BigTreasureSpeed);
			
			yield return new WaitForSeconds(WaittingTime);
		}
		m_BigTreasureScale.transform.localScale = new Vector3 (1, 1, 1);

		yield return new WaitForSeconds (0.1f);

		m_BigTreasure.spriteName = "0102";
		// Resizes the sprite to the new image's native size after the swap.
		m_BigTreasure.MakePixelPerfect ();

		yield return new WaitForSeconds (0.1f);

		m_NewAward.SetActive (true);
		Start = Time.time;
		float MoveStart = m_NewAward.transform.localPosition.y;

		while (Time.time - Start < 0.5) {
			// Offset is 2100t − 2100t², which peaks at t = 0.5. For example, t = 0.25 gives 525 −
			// 131.25 = 393.75, and t = 0.5 gives 1050 − 525 = 525 units above the start.
			float MoveDis = (float)(2100f * (Time.time - Start) - 2100.0 * (Time.time - Start) * (Time.time - Start));
			m_NewAward.transform.localPosition = new Vector3 (m_NewAward.transform.localPosition.x, MoveStart + MoveDis, m_NewAward.transform.localPosition.z);

			yield return new WaitForSeconds (WaittingTime);
		}

		Start = Time.time;
		MoveStart = m_NewAward.transform.localPosition.y;
		while (Time.time - Start < 0.35) {
			// Falls by 1775t² from wherever the rise stopped. At t = 0.35 that is 1775 × 0.1225 ≈
			// 217 units down.
			float MoveDis = (float)(1775.0 * (Time.time - Start) * (Time.time - Start));
			m_NewAward.transform.localPosition = new Vector3 (m_NewAward.transform.localPosition.x, MoveStart - MoveDis, m_NewAward.transform.localPosition.z);

			yield return new WaitForSeconds (WaittingTime);
		}

		// Widens the clip area to 1000 × 1000 around the same centre, so the award frame is no
		// longer cut off by the panel.
		m_NewAwardPanel.clipRange = new Vector4 (m_NewAwardPanel.clipRange.x, m_NewAwardPanel.clipRange.y, 1000f, 1000f);
		
		yield return new WaitForSeconds(0.3f);

        // The clone and all its children are moved to this object's layer so they share this UI's
        // layer.
        GameObject par2 = (GameObject)Instantiate((GData.dataLoadManager.LoadObject("Data/par/par6000/6000r")) as Object);
        par2.transform.parent = m_ShowAni.transform;
        par2.transform.localPosition = m_ShowAni.transform.localPosition;
        NGUITools.SetLayer(par2, this.gameObject.layer);

		// Text is the string-table entry with id 1442, followed by "x" and the amount.
		m_FreePointValue.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1442).pString + "x" +  m_GetFreePoint.ToString();
		m_FreePointValue.gameObject.SetActive (true);
		// The button stays disabled until here, so it cannot be pressed while the animation runs.
		m_BtnMsg.enabled = true;

		yield break;
	}


    public void Back()
    {
        // Removes the whole window along with this component.
        Destroy(this.gameObject);
        Destroy(this);
    }


}
