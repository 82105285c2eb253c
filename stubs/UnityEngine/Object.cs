// Stand-in for Unity's UnityEngine.Object: names, Unity's null rule for destroyed objects,
// Instantiate (a deep copy of a GameObject tree) and Destroy at the end of the frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID = 1;
		int m_InstanceID = s_NextID++;
		internal bool m_Destroyed;

		public virtual string name { get; set; }

		public Object() { name = GetType().Name; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }
		public override int GetHashCode() { return m_InstanceID; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.CloneTree(null);
			if (original is Component c) return c.gameObject.CloneTree(null).GetComponent(c.GetType());
			// A null original throws NullReferenceException here, while Unity throws an
			// ArgumentException saying the object to instantiate is null.
			Object copy = original.CloneRaw();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, Time.time + t);
		}

		internal virtual void DestroyNow() { m_Destroyed = true; }

		internal Object CloneRaw()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = s_NextID++;
			return copy;
		}
	}
}
