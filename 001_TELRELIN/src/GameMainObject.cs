using UnityEngine;
using TELRELIN.Tasks;

/// <summary>
/// The scene's root object: fills GData, owns the task scheduler and forwards Unity's callbacks to it.
/// </summary>
public class GameMainObject : MonoBehaviour
{
	public TaskScheduler m_TaskScheduler;

	void Awake()
	{
		GData.gameMainObject = this;
		GData.LoadSettings();

		m_TaskScheduler = new TaskScheduler(this);
		m_TaskScheduler.Awake();
	}

	void Start()
	{
		m_TaskScheduler.Start();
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
