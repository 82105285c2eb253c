// Stand-in for Unity's player loop: the host points it at the Assets folder and runs frames. Each frame calls the
// scripts' callbacks in Unity's order (FixedUpdate, Start, Update, coroutines, LateUpdate, end-of-frame coroutines),
// then destroys what Destroy asked for. Time advances a fixed step a frame and never runs ahead of the real clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameStep = 1f / 30f;
		public static string AssetsPath;
		public static bool QuitRequested;
		/// <summary>Exceptions thrown by the scripts; Unity logs them and goes on, and so does this loop.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		static readonly List<GameObject> s_Scene = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static float s_Unscaled;

		internal static void Remember(GameObject go) { s_Scene.Add(go); }
		internal static void Forget(GameObject go) { s_Scene.Remove(go); }
		internal static GameObject[] SceneObjects() { return s_Scene.ToArray(); }

		/// <summary>Runs one frame.</summary>
		public static void RunFrame()
		{
			s_Unscaled += FrameStep;
			double wait = s_Unscaled - Time.s_Clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			Time.frameCount++;
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;

			ForEachBehaviour(mb => Call(mb, "FixedUpdate"));
			ForEachBehaviour(mb =>
			{
				if (mb.m_Started || DueForDestroy(mb)) return; // Unity starts nothing destroyed in the frame that made it
				mb.m_Started = true;
				object r = Call(mb, "Start");
				if (r is IEnumerator routine) StartCoroutine(mb, routine, "Start");
			});
			ForEachBehaviour(mb => { if (mb.m_Started) Call(mb, "Update"); });
			StepCoroutines(false);
			ForEachBehaviour(mb => { if (mb.m_Started) Call(mb, "LateUpdate"); });
			StepCoroutines(true);

			foreach (KeyValuePair<Object, float> item in s_DestroyQueue.ToArray())
			{
				if (item.Value > Time.time) continue;
				s_DestroyQueue.Remove(item);
				if (item.Key) item.Key.DestroyNow();
			}
			Input.EndFrame();
		}

		static bool DueForDestroy(Component c)
		{
			foreach (KeyValuePair<Object, float> item in s_DestroyQueue)
				if (item.Value <= Time.time && (item.Key == c || (item.Key is GameObject go && c.transform.IsChildOf(go.transform)))) return true;
			return false;
		}

		/// <summary>Runs frames until the condition holds or the seconds of game time run out; tells whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			float end = Time.time + seconds;
			while (!condition())
			{
				if (Time.time >= end || QuitRequested) return false;
				RunFrame();
			}
			return true;
		}

		/// <summary>Destroys every object in the scene and forgets the queued work, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Scene.ToArray())
				if (go && go.transform.parent == null) go.DestroyNow();
			s_Scene.Clear();
			s_Behaviours.Clear();
			s_DestroyQueue.Clear();
			Exceptions.Clear();
			QuitRequested = false;
		}

		static void ForEachBehaviour(Action<MonoBehaviour> action)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.activeInHierarchy)
					action(mb);
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				foreach (Coroutine c in mb.m_Coroutines.ToArray())
				{
					if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) { c.Stop(); continue; }
					if (c.Ready(endOfFrame)) Guard(c.Step, c);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(owner, routine, methodName);
			owner.m_Coroutines.Add(c);
			Guard(c.Step, c);
			return c;
		}

		static void Guard(Action step, Coroutine c)
		{
			try { step(); }
			catch (Exception e) { Report(e); c.Stop(); }
		}

		static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static void ScheduleDestroy(Object obj, float time) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, time)); }

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			s_Behaviours.Add(mb);
			if (mb.m_GameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed)
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void ComponentDestroyed(Component c, bool wasActive)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (wasActive) Deactivate(mb);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
				foreach (Coroutine co in mb.m_Coroutines.ToArray()) co.Stop();
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
			if (!(c is Transform)) c.m_GameObject.m_Components.Remove(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.m_GameObject.m_InScene || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Activate(mb); else Deactivate(mb);
		}

		internal static void ActivationChanged(GameObject go, bool before)
		{
			if (!go.m_InScene || before == go.activeInHierarchy) return;
			ApplyActivation(go, go.activeInHierarchy);
		}

		static void ApplyActivation(GameObject go, bool active)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				if (active) Activate(mb);
				else
				{
					Deactivate(mb);
					foreach (Coroutine co in mb.m_Coroutines.ToArray()) co.Stop();
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				ApplyActivation(child.gameObject, active);
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m == null) return null;
			try { return m.Invoke(mb, null); }
			catch (Exception e) { Report(e); return null; }
		}

		static MethodInfo Find(Type type, string name, int preferredArgs)
		{
			string key = type.FullName + ":" + name + ":" + preferredArgs;
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo fallback = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					if (m.GetParameters().Length == preferredArgs) { found = m; break; }
					fallback = fallback ?? m;
				}
				found = found ?? fallback;
			}
			s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name as SendMessage does; an IEnumerator it returns runs as a coroutine.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value == null ? 0 : 1);
			if (m == null) return false;
			object[] args = Arguments(m, value);
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine, name);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value == null ? 0 : 1);
			return m == null ? null : m.Invoke(mb, Arguments(m, value)) as IEnumerator;
		}

		static object[] Arguments(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			Type pt = ps[0].ParameterType;
			if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
			return new object[] { value };
		}

		internal static GameObject CreatePlaceholderPrefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.m_Placeholder = true;
			return go;
		}

		const int PlaceholderDepthLimit = 4;

		/// <summary>
		/// On a placeholder, a component's empty public fields of an engine object type get blank placeholders:
		/// a child GameObject carrying the component the field wants; those named in empty stay empty.
		/// </summary>
		internal static void FillPlaceholderFields(Component c, int depth, ICollection<string> empty = null)
		{
			if (depth >= PlaceholderDepthLimit) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsNotSerialized || empty != null && empty.Contains(f.Name)) continue; // [NonSerialized]: no part of the prefab, only the code sets it
				// An array or list the script sized itself (new GameObject[7], new List<GameObject>(new GameObject[8]))
				// gets its empty slots filled.
				Type slot = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
				if (f.GetValue(c) is IList slots && slot != null && typeof(Object).IsAssignableFrom(slot) && !slot.IsAbstract)
					for (int i = 0; i < slots.Count; i++)
						if (slots[i] == null) slots[i] = Placeholder(c.gameObject, f.Name, slot, depth + 1);
				if (f.IsInitOnly || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
					f.SetValue(c, Placeholder(c.gameObject, f.Name, t, depth + 1));
			}
		}

		static object Placeholder(GameObject parent, string name, Type type, int depth)
		{
			if (type == typeof(GameObject) || type == typeof(Transform) || typeof(Component).IsAssignableFrom(type))
			{
				// A script the prefab already holds above this one is what such a field points at.
				for (Transform t = parent.transform; t != null && typeof(MonoBehaviour).IsAssignableFrom(type); t = t.m_Parent)
					foreach (Component c in t.gameObject.m_Components)
						if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
				// A script kept in a static field of its own type (g_Instance) is a scene object, never a part of a
				// prefab: the field points at the live one, or stays empty until the code sets it.
				foreach (FieldInfo single in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (single.FieldType == type) return single.GetValue(null) is Object live && live ? live : null;
				// A window that makes itself from its own prefab (a static Create) is no part of another's prefab: the
				// field stays empty until the code sets it (a layout may point it at one that the prefab holds).
				if (type.GetMethods(BindingFlags.Static | BindingFlags.Public).Any(m => m.ReturnType == type && m.GetParameters().Length == 0 && !m.IsSpecialName))
					return null;

				// Under a holder of its own, so that the code's parent.SetActive reaches no further than a prefab's would.
				GameObject child = PlaceholderChild(PlaceholderChild(parent, name, depth), name, depth);
				if (type == typeof(GameObject)) return child;
				return type == typeof(Transform) ? (object)child.transform : child.GetComponent(type);
			}
			if (type == typeof(Object)) return CreatePlaceholderPrefab(name);
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return null; }
		}

		internal static GameObject PlaceholderChild(GameObject parent, string name, int depth)
		{
			GameObject child = new GameObject(name, false);
			child.m_Placeholder = true;
			child.m_PlaceholderDepth = depth;
			child.transform.m_Parent = parent.transform;
			parent.transform.m_Children.Add(child.transform);
			if (parent.m_InScene) { child.m_InScene = true; Remember(child); }
			return child;
		}

		internal static Component CloneComponent(Component original)
		{
			Component copy = (Component)original.CloneRaw();
			if (copy is MonoBehaviour mb)
			{
				mb.m_Awoken = mb.m_Started = mb.m_OnEnableCalled = false;
				mb.m_Coroutines = new List<Coroutine>();
				// Unity's Instantiate builds each copy anew: it gets lists and arrays of its own, not the original's.
				for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(mb) is ICollection items)
							f.SetValue(mb, items is Array array ? array.Clone() : Activator.CreateInstance(items.GetType(), items));
			}
			return copy;
		}

		/// <summary>Points a copied component's references into the original tree at the copies.</summary>
		internal static void RemapReferences(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (v is Object[] arr)
					{
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < arr.Length; i++)
							if (arr[i] != null && map.TryGetValue(arr[i], out Object m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
				}
			}
		}
	}
}
