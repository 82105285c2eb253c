/*
 * Runs IEnumerator coroutines by hand: each call to Execute advances every registered coroutine
 * one step, in ascending handle order. A coroutine that yields another IEnumerator runs it as a
 * nested routine and resumes itself once the inner one ends. m_uCurrentCoroutine holds the handle
 * being stepped, so code inside a coroutine can stop itself with StopCurrentCoroutine; it is 0
 * outside Execute.
 */
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.Coroutine
{
	//! @class CoroutineManager
	//! @brief Coroutine manager that runs without a MonoBehaviour
	public class CoroutineManager
	{
		#region Current coroutine
		private uint m_uCurrentCoroutine;
		public uint CurrentCoroutine{ get { return m_uCurrentCoroutine; } }
		#endregion

		#region Coroutine
		protected class Coroutine
		{
			#region Fields
			private IEnumerator currentRoutine;
			/// <summary>
			/// Suspended outer routines, waiting for the nested one in currentRoutine to finish.
			/// </summary>
			private readonly Stack<IEnumerator> stackFrame = new Stack<IEnumerator>();
			/// <summary>
			/// Counts Execute calls, including those that only pop a finished nested routine.
			/// </summary>
			public uint m_uFrameCount{ get;private set; }
			#endregion

			#region constructor
			public Coroutine( IEnumerator entryPoint )
			{
				currentRoutine = entryPoint;
				m_uFrameCount = 0;
			}
			#endregion

			#region Methods
			public bool Execute()
			{
				++m_uFrameCount;
				if( currentRoutine.MoveNext() )
				{
					var subroutine = currentRoutine.Current as IEnumerator;
					if( subroutine != null )
					{
						stackFrame.Push( currentRoutine );
						currentRoutine = subroutine;
					}
				}
				else
				{
					if( stackFrame.Count > 0 )
					{
						// Popping only restores the outer routine; it is advanced on the next
						// Execute, not this one.
						currentRoutine = stackFrame.Pop();
					}
					else
					{
						return false;
					}
				}
				return true;
			}
			#endregion
		}
		#endregion

		#region Coroutine management
		#region Fields
		private SortedDictionary<uint, Coroutine> m_Dict = new SortedDictionary<uint, Coroutine>();
		#endregion

		#region constructor
		public CoroutineManager()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Static, so handles are unique across all manager instances; 0 is skipped after wrapping
		/// because 0 means no current coroutine.
		/// </summary>
		static uint m_uHandle = 1;
		//! Starts a coroutine and returns its handle
		public uint StartCoroutine( IEnumerator entryPoint )
		{
			if( m_uHandle == 0 )
			{
				++m_uHandle;
			}
			m_Dict.Add( m_uHandle, new Coroutine( entryPoint ) );
			return m_uHandle++;
		}
		//! Stops the coroutine with the given handle
		public void StopCoroutine( uint handle )
		{
			m_Dict.Remove( handle );
		}
		//! Stops the coroutine that is currently executing
		public void StopCurrentCoroutine()
		{
			if( m_uCurrentCoroutine != 0 )
			{
				StopCoroutine( m_uCurrentCoroutine );
			}
		}
		#endregion
		#endregion

		#region 辅助方法
		public bool HaveCoroutine( uint handle )
		{
			Coroutine routine;
			return m_Dict.TryGetValue( handle, out routine );
		}
		public int GetCoroutineCount()
		{
			return m_Dict.Count;
		}
		public uint GetCoroutineFrameCount( uint handle )
		{
			Coroutine routine;
			if( m_Dict.TryGetValue( handle, out routine ) )
			{
				return routine.m_uFrameCount;
			}
			// uint.MaxValue signals an unknown handle.
			return uint.MaxValue;
		}
		#endregion

		#region Update
		public void Execute()
		{
			// Iterating a copy lets coroutines start or stop others during the pass; one removed
			// earlier in this pass is still stepped once from the copy.
			foreach( var item in new SortedDictionary<uint, Coroutine>( m_Dict ) )
			{
				m_uCurrentCoroutine = item.Key;
				if( !item.Value.Execute() )
				{
					m_Dict.Remove( item.Key );
				}
			}
			m_uCurrentCoroutine = 0;
		}
		#endregion
	}
}
