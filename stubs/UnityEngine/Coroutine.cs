// Stand-in for Unity's coroutines and yield instructions: the frame loop steps them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A Coroutine keeps a stack of enumerators, so a yielded IEnumerator runs nested inside it.
	/// Step runs to the next yield that waits and records what it waits on. Ready, called each
	/// frame by EngineLoop, checks whether that wait is over.
	/// </summary>
	public class YieldInstruction { }

	/// <summary>A yielded object the loop waits on until keepWaiting turns false (WWW, for one).</summary>
	public interface IYieldWait { bool keepWaiting { get; } }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_MethodName;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal bool m_EndOfFrame;
		internal float m_WaitUntil;
		internal object m_WaitOn;
		internal int m_SteppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			m_Owner = owner;
			m_Root = root;
			m_MethodName = methodName;
			m_Stack.Push(root);
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Done || m_EndOfFrame != endOfFrame) return false;
			if (!endOfFrame && m_SteppedFrame == Time.frameCount) return false;
			if (Time.time < m_WaitUntil) return false;
			if (m_WaitOn is Coroutine c) return c.m_Done;
			if (m_WaitOn is IYieldWait w) return !w.keepWaiting;
			return true;
		}

		/// <summary>Runs until the next yield that waits; a nested IEnumerator runs inside this one.</summary>
		internal void Step()
		{
			m_SteppedFrame = Time.frameCount;
			m_EndOfFrame = false;
			m_WaitUntil = 0f;
			m_WaitOn = null;
			while (m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				if (!top.MoveNext())
				{
					m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { m_Stack.Push(nested); continue; }
				if (current is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
				else if (current is WaitForEndOfFrame) m_EndOfFrame = true;
				else if (current is Coroutine || current is IYieldWait) m_WaitOn = current;
				return;
			}
			Stop();
		}
	}
}
