using System.Collections;
using UnityEngine;
using TELRELIN.Tasks;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;

/// <summary>
/// The scene's root object: fills GData, owns the task scheduler and forwards Unity's callbacks to it,
/// and starts the game: the patcher and the network task, then the title once the patch has ended.
/// </summary>
public class GameMainObject : MonoBehaviour
{
	public TaskScheduler m_TaskScheduler;

	void Awake()
	{
		GData.gameMainObject = this;
		GData.LoadSettings();

		GData.m_MainPanel = new GameObject("MainPanel");
		GData.m_CameraMain = new GameObject("CameraMain").AddComponent<Camera>();
		GData.m_CameraBattle = new GameObject("CameraBattle").AddComponent<Camera>();
		GData.m_CameraForeground = new GameObject("CameraForeground").AddComponent<Camera>();
		GData.m_CameraBackground = new GameObject("CameraBackground").AddComponent<Camera>();
		GData.m_CameraTalk = new GameObject("CameraTalk").AddComponent<CameraTalk>();
		GData.m_CameraTalk.gameObject.AddComponent<Camera>();

		m_TaskScheduler = new TaskScheduler(this);
		m_TaskScheduler.Awake();

		GameObject pObject = Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TitleWnd/PatchMainObject")) as GameObject;
		GData.m_PatcherMainObject = pObject.GetComponent<PatcherMainObject>();
		GData.AddTask(new NetworkTask(10));
	}

	IEnumerator Start()
	{
		m_TaskScheduler.Start();

		while (GData.m_PatcherMainObject.m_UpdateSucess == false)
		{
			yield return null;
		}
		GData.AddTask(new TitleTask(50));
	}

	void FixedUpdate()
	{
		m_TaskScheduler.FixedUpdate();
	}

	void Update()
	{
		m_TaskScheduler.Update();
	}

	void LateUpdate()
	{
		m_TaskScheduler.LateUpdate();
	}
}
