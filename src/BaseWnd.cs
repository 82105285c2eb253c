/*
 * Slides a window's listed child objects between an off-screen x (m_LeaveX) and an open x
 * (m_OpenX), and uses the shared MainScreenControll.g_Lock flag to block input while a slide runs.
 * Open moves every object to m_LeaveX, then slides them in one after another, and the last one
 * started clears the lock when it lands. Leave slides them out in reverse order, and when index 0
 * arrives, TitleLeave asks the controller for its next step. Back sets the lock and the BACK
 * action before calling Leave, so the controller knows why it is stepping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseWnd : MonoBehaviour
{
	public MainScreenControll	m_MainScreenControll				= null;
	public UIPanel				m_MainPanel							= null;

	public GameObject			m_Instance							= null;
	public List<Transform>		m_Objs								= new List<Transform>();
	public float				m_OpenX								= 0.0f;
	
	public float				m_LeaveX							= 400.0f;
	/// <summary>
	/// Length of each slide in seconds; OpenEffect and LeaveEffect divide elapsed time by it.
	/// </summary>
	public float				m_MoveSpeed							= 0.1f;
	public float				m_MoveTimeDelta						= 0.05f;

	[HideInInspector]
	public Transform			MyTransform							= null;
	[HideInInspector]
	public Vector3				localPosition;
	[HideInInspector]
	public Vector3				localScale;
	[HideInInspector]
	public Quaternion			localRotation;

	protected virtual void Start()
	{
		MyTransform = transform;
		localPosition = MyTransform.localPosition;
		localScale = MyTransform.localScale;
		localRotation = MyTransform.localRotation;
	}

	/// <summary>
	/// Every object is placed at m_LeaveX with its y and z kept, so each Open starts from the same
	/// off-screen spot.
	/// </summary>
	protected virtual void Init()
	{
		foreach (Transform obj in m_Objs)
		{
			obj.localPosition = new Vector3(m_LeaveX, obj.localPosition.y, obj.localPosition.z);
		}
	}

	public virtual void Resume()
	{ }

	public virtual void Open()
	{
		Init();

		StartCoroutine(TitleOpen());

		// With no panel or no objects nothing slides, so the lock is released at once.
		if (m_MainPanel != null && m_Objs.Count > 0)
		{
			float DelayTime = 0.0f;
			for (int i = 0; i < m_Objs.Count; ++i)
			{
				StartCoroutine(OpenEffect(m_Objs[i], new Vector3(m_OpenX, m_Objs[i].localPosition.y, m_Objs[i].localPosition.z), 
					DelayTime, i == m_Objs.Count - 1));
				// Only visible objects push the delay forward, so a hidden one starts together
				// with the next; e.g. with 0.05 and the middle of three hidden, the delays are 0,
				// 0.05 and 0.05.
				if (m_MainPanel.IsVisible(m_Objs[i].position))
					DelayTime += m_MoveTimeDelta;
			}
		}
		else
			MainScreenControll.g_Lock = false;
	}

	public virtual void Leave()
	{
		if (m_MainPanel != null && m_Objs.Count > 0)
		{
			float DelayTime = 0.0f;
			for (int i = m_Objs.Count - 1; i >= 0; --i)
			{
				StartCoroutine(LeaveEffect(m_Objs[i], new Vector3(m_LeaveX, m_Objs[i].localPosition.y, m_Objs[i].localPosition.z), 
					DelayTime, i == 0));
				if (m_MainPanel.IsVisible(m_Objs[i].position))
					DelayTime += m_MoveTimeDelta;
			}
		}
		else
			StartCoroutine(TitleLeave());
	}

	public virtual void Back()
	{
		// Presses are ignored while any slide holds the lock.
		if (MainScreenControll.g_Lock)
			return;

		MainScreenControll.g_Lock = true;
		m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
		Leave();
	}

	public virtual void OnMusic()
	{
		// Music plays unless the SystemMusic preference is stored as 0; it defaults to 1.
		if (PlayerPrefs.GetInt("SystemMusic", 1) != 0)
			NGUITools.PlayMusic(GData.dataLoadManager.LoadAsAudioClip("Data/BGM/RGZ_ORG_OdayakanaAsa"));
	}

	protected virtual void OnDestroy()
	{
		StopAllCoroutines();
	}

	protected virtual void OnTimeout()
	{
		MainScreenControll.g_Lock = false;
	}

	protected virtual IEnumerator TitleOpen()
	{
		yield break;
	}

	protected virtual IEnumerator OpenEffect(Transform Obj, Vector3 DesLocalPos, float DelayTime, bool IsFinal)
	{
		yield return new WaitForSeconds(DelayTime);

		// The start point is read after the delay, so the slide begins from wherever the object is
		// at that moment.
		Vector3 StartLocalPos = Obj.localPosition;
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed)
		{
			Obj.localPosition = Vector3.Lerp(StartLocalPos, DesLocalPos, (Time.time - StartTime) / m_MoveSpeed);
			yield return null;
		}

		Obj.localPosition = DesLocalPos;
		// Only the final object releases the lock, after it has snapped to its target.
		if (IsFinal)
			MainScreenControll.g_Lock = false;
		yield break;
	}

	protected virtual IEnumerator TitleLeave()
	{
		m_MainScreenControll.NextStep();
		yield break;
	}

	protected virtual IEnumerator LeaveEffect(Transform Obj, Vector3 DesLocalPos, float DelayTime, bool IsFinal)
	{
		yield return new WaitForSeconds(DelayTime);

		Vector3 StartLocalPos = Obj.localPosition;
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed)
		{
			Obj.localPosition = Vector3.Lerp(StartLocalPos, DesLocalPos, (Time.time - StartTime) / m_MoveSpeed);
			yield return null;
		}

		Obj.localPosition = DesLocalPos;
		if (IsFinal)
			StartCoroutine(TitleLeave());
		yield break;
	}
}
