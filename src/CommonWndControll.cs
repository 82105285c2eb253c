/*
 * Animates a title and a column of menu items onto and off the screen. Start offsets the title 370
 * to the left and the menu 800 down, then at once restores the menu and slides the title back to
 * its start while each menu item slides in, staggered by m_fMoveTimeDelta. ChangeScene runs the
 * reverse: items slide out starting from the last one, and when index 0 finishes, the title slides
 * left and the whole object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonWndControll : MonoBehaviour
{
    public List<GameObject> m_MenuList = new List<GameObject>();

	public GameObject m_TitleObj						= null;
	public GameObject m_MenuObj							= null;

	private GameObject m_TSParent						= null;
	
	private Vector3 m_TitleStartPos						= Vector3.zero;

	private bool m_bStartOpen							= false;

	private MainScreenControll m_MainScreenControll		= null;

	public float m_fMoveTimeDelta						= 0.05f;
	public float m_fMoveSpeed							= 0.3f;

	void Start()
	{
		Init();
		StartOpen();		//  등장 시작
		// The parent lookup runs after the coroutines have started, and they do not use it.
		m_TSParent = transform.parent.gameObject;
		m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>();
	}

	void Update()
	{
		if (!m_bStartOpen)
		{
			m_bStartOpen = true;

			// Runs once, on the first Update: any item whose local x is not already -670 is
			// shifted by -670.
			foreach(GameObject obj in m_MenuList)
			{
				if(obj.transform.localPosition.x != -670.0f)
					obj.transform.localPosition += new Vector3(-670.0f, 0.0f, 0.0f);
			}
		}
	}

	public void ChangeScene(string NextWnd)
	{
		EndLeave(NextWnd);
	}

	void Init()
	{
		m_TitleStartPos = m_TitleObj.transform.position;
		m_TitleObj.transform.position += new Vector3(-370.0f, 0.0f, 0.0f);

		m_MenuObj.transform.position += new Vector3(0.0f, -800.0f, 0.0f);
	}

	void StartOpen()
	{
		m_MenuObj.transform.position += new Vector3(0.0f, 800.0f, 0.0f);
		StartCoroutine(TitleOpen());

		for (int i = 0; i < m_MenuList.Count; ++i)
		{
			// Item i waits m_fMoveTimeDelta * i; with 0.05 and four items, the last one starts
			// after 0.15 s.
			StartCoroutine(MenuOpen(i, m_fMoveTimeDelta * i));
		}
	}

	void EndLeave(string pNextWnd)
	{
		for (int i = m_MenuList.Count - 1; i >= 0; --i)
		{
			// Delays are reversed: the last item starts at once and index 0 starts last, e.g.
			// after 0.15 s for four items at 0.05.
			StartCoroutine(MenuLeave(i, pNextWnd, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
		}
	}

	IEnumerator TitleOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			// The factor runs from 0 to 1, taking the title from 370 left of its start back to the
			// start.
			m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f - fFactor);

			yield return new WaitForEndOfFrame();
		}
		m_TitleObj.transform.position = m_TitleStartPos;
	}

	IEnumerator MenuOpen(int nIndex, float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);

		Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
		// X is forced to 0, so each item moves from -670 toward 0 wherever it was before.
		Vector3 StartPos = new Vector3(0, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator TitleLeave(string NextWnd)
	{
		Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;

			yield return new WaitForEndOfFrame();
		}
		m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis;

		Destroy(gameObject);
	}

	IEnumerator MenuLeave(int nIndex, string pNextWnd, float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);

		Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
		Vector3 StartPos = new Vector3(0, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}
		m_MenuList[nIndex].transform.localPosition = StartPos + MovDis;
		// Index 0 leaves last, so its finish starts the title exit, which ends by destroying this
		// object.
		if(nIndex == 0)
			StartCoroutine(TitleLeave(pNextWnd));
	}
}
