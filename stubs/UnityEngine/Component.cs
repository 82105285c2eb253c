// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the parts of a GameObject that the game's scripts are,
// with coroutines run by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Component forwards its lookups and SendMessage calls to its GameObject. Destroying a
	/// component goes through EngineLoop.ComponentDestroyed. Changing a Behaviour's enabled goes
	/// through EngineLoop.EnabledChanged, which may call OnEnable or OnDisable. MonoBehaviour keeps
	/// its running coroutines in m_Coroutines, and Coroutine.Stop removes them from it.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		// A component's name is its GameObject's, as in Unity.
		public override string name { get { return m_GameObject is null ? base.name : m_GameObject.name; } set { if (m_GameObject is null) base.name = value; else m_GameObject.name = value; } }
		public Transform transform { get { return m_GameObject.transform; } }
		// Unity 4's shortcuts; a placeholder's collider is a BoxCollider, as NGUI's are.
		public Collider collider { get { return GetComponent<Collider>() ?? (m_GameObject.m_Placeholder ? m_GameObject.AddComponent<BoxCollider>() : null); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		internal override void DestroyNow()
		{
			if (m_Destroyed || this is Transform) return;
			EngineLoop.ComponentDestroyed(this, m_GameObject.activeInHierarchy);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;
		internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = EngineLoop.CallForEnumerator(this, methodName, value);
			return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_MethodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }
	}
}
