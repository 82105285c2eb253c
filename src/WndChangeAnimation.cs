using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// The doors between the team select and the battle: CloseDoor slides them shut and then sends
/// m_send; BattleWnd finds this object under the main screen and calls OpenDoor, which slides them
/// apart and removes the object.
/// </summary>
public class WndChangeAnimation : MonoBehaviour
{
	public Transform m_LeftDoor;
	public Transform m_RightDoor;
	public float m_OpenX = 640.0f;
	public float m_MoveSpeed = 0.3f;
	public C2M_CreateBattle m_send;

	public IEnumerator CloseDoor()
	{
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed)
		{
			SetDoor(m_OpenX * (1 - (Time.time - StartTime) / m_MoveSpeed));
			yield return null;
		}
		SetDoor(0);
		NetworkTask.PostPacket(m_send, this);
	}

	public IEnumerator OpenDoor()
	{
		float StartTime = Time.time;
		while (Time.time - StartTime < m_MoveSpeed)
		{
			SetDoor(m_OpenX * (Time.time - StartTime) / m_MoveSpeed);
			yield return null;
		}
		SetDoor(m_OpenX);
		Destroy(gameObject);
	}

	/// <summary>
	/// Each door sits x units from the middle: 0 is shut, m_OpenX is off screen.
	/// </summary>
	void SetDoor(float x)
	{
		m_LeftDoor.localPosition = new Vector3(-x, m_LeftDoor.localPosition.y, m_LeftDoor.localPosition.z);
		m_RightDoor.localPosition = new Vector3(x, m_RightDoor.localPosition.y, m_RightDoor.localPosition.z);
	}

	/// <summary>
	/// No battle came: the doors open again and the team select takes input.
	/// </summary>
	void OnTimeout()
	{
		MainScreenControll.g_Lock = false;
		StartCoroutine(OpenDoor());
	}
}
