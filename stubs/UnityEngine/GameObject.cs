// Stand-in for Unity's GameObject: a tree node carrying components, with active flags, SendMessage by name,
// and the blank placeholders that stand in for missing prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_InScene;
		internal bool m_Placeholder;
		internal int m_PlaceholderDepth;
		bool m_ActiveSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AttachComponent(new Transform());
			if (inScene) { m_InScene = true; EngineLoop.Remember(this); }
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, while Unity throws when a tag is set that the project does
		/// not define.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			EngineLoop.ActivationChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			if (m_Placeholder) EngineLoop.FillPlaceholderFields(c, m_PlaceholderDepth);
			if (m_InScene) EngineLoop.ComponentAdded(c);
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.m_GameObject = this;
			// The name is copied once here, so renaming the GameObject later leaves its
			// components' names as they were, while in Unity a component's name is always its
			// GameObject's.
			c.name = name;
			m_Components.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			// On a placeholder, a missing concrete component is added and returned, while Unity's
			// GetComponent gives null.
			if (m_Placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				return AddComponent(type);
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T t && !c.m_Destroyed) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			if (found.Length > 0) return found[0];
			return m_Placeholder && m_PlaceholderDepth > 0 ? GetComponent<T>() : default(T); // a prefab's root holds no window made from another prefab
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (c is T t && !c.m_Destroyed) list.Add(t);
			foreach (Transform child in transform.m_Children)
				child.gameObject.CollectInChildren(list, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && !c.m_Destroyed && EngineLoop.Invoke(mb, methodName, value))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			bool wasActive = activeInHierarchy;
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in m_Components.ToArray())
				EngineLoop.ComponentDestroyed(c, wasActive);
			if (transform.parent != null) transform.parent.m_Children.Remove(transform);
			EngineLoop.Forget(this);
			m_Destroyed = true;
		}

		/// <summary>Copies this tree, as Instantiate does: references inside the tree point at the copies.</summary>
		internal GameObject CloneTree(Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyNodes(map, true);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Value is Component c && !(c is Transform)) EngineLoop.RemapReferences(c, map);
			}
			if (parent != null) root.transform.SetParent(parent, false);
			root.RegisterCloned();
			return root;
		}

		GameObject CopyNodes(Dictionary<Object, Object> map, bool isRoot)
		{
			GameObject copy = new GameObject(isRoot ? name + "(Clone)" : name, false);
			copy.m_Placeholder = m_Placeholder;
			copy.m_PlaceholderDepth = m_PlaceholderDepth;
			copy.m_ActiveSelf = m_ActiveSelf;
			copy.layer = layer;
			copy.tag = tag;
			map[this] = copy;
			Transform src = transform, dst = copy.transform;
			dst.localPosition = src.localPosition;
			dst.localRotation = src.localRotation;
			dst.localScale = src.localScale;
			map[src] = dst;
			for (int i = 1; i < m_Components.Count; i++)
			{
				Component c = EngineLoop.CloneComponent(m_Components[i]);
				copy.AttachComponent(c);
				map[m_Components[i]] = c;
			}
			foreach (Transform child in src.m_Children)
			{
				GameObject childCopy = child.gameObject.CopyNodes(map, false);
				childCopy.transform.m_Parent = dst;
				dst.m_Children.Add(childCopy.transform);
			}
			return copy;
		}

		void RegisterCloned()
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			foreach (GameObject go in tree) { go.m_InScene = true; EngineLoop.Remember(go); }
			foreach (GameObject go in tree)
				foreach (Component c in go.m_Components.ToArray())
					EngineLoop.ComponentAdded(c);
		}

		void CollectTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in transform.m_Children) child.gameObject.CollectTree(tree);
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
