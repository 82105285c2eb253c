using System.Collections.Generic;
using TELRELIN.Tasks.Base;

namespace TELRELIN.Tasks
{
	/// <summary>
	/// Runs tasks in ascending Priority order and delivers messages to them. Released tasks are
	/// skipped at once but are only unlinked and given OnRelease at the end of LateUpdate.
	/// </summary>
	public class TaskScheduler
	{
		public TaskScheduler(GameMainObject parent)
		{
			Parent = parent;
			NextTaskID = 1;
		}

		private LinkedList<Task> TaskPriorityList { get; set; }
		private Queue<Message> MessageQueue { get; set; }
		private GameMainObject Parent { get; set; }
		private uint NextTaskID;
		private const int taskCapacity = 100;

		private delegate void UpdateFunc(Task task);

		public void Awake()
		{
			TaskPriorityList = new LinkedList<Task>();
			MessageQueue = new Queue<Message>(taskCapacity);
		}

		public void Start()
		{
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (!node.Value.IsReleased)
					node.Value.Start();
			}
		}

		public void FixedUpdate()
		{
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (!node.Value.IsReleased)
					node.Value.FixedUpdate();
			}
		}

		public void Update()
		{
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (!node.Value.IsReleased)
					node.Value.Update();
			}
		}

		public void LateUpdate()
		{
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (!node.Value.IsReleased)
					node.Value.LateUpdate();
			}
			// Removal runs after every LateUpdate call, so a task released anywhere this frame
			// still received the callbacks that came before its release.
			RemoveFinishedOrExpiredTasks();

			// Messages queued by SendMessage are handled here, after the removal pass. Released
			// tasks are gone by then and never see them. Messages enqueued while the queue drains
			// are handled in the same loop.
			while (MessageQueue.Count > 0)
			{
				PostMessage(MessageQueue.Dequeue());
			}
		}

		/// <summary>
		/// 태스크를 추가하는 함수
		/// </summary>
		/// <param name="task"></param>
		public uint AddTask(Task task)
		{
			// The insertion point search starts from the head. A new task goes before the first
			// task with a strictly greater Priority, so tasks of equal priority keep the order
			// they were added in.
			LinkedListNode<Task> node = TaskPriorityList.First;

			task.TaskId = NextTaskID;
			NextTaskID++;

			// 부호 있는 음수가 들어가지 않도록 
			if (NextTaskID == 0)
				NextTaskID++;

			for (; node != null; node = node.Next)
			{
				if (node.Value.Priority > task.Priority)
				{
					TaskPriorityList.AddBefore(node, task);
					// OnAddTask runs after the task is linked, so the handler can already find its
					// own task through the scheduler.
					task.OnAddTask();
					return task.TaskId;
				}
			}

			TaskPriorityList.AddLast(task);
			task.OnAddTask();
			return task.TaskId;
		}

		#region 삭제

		/// <summary>
		/// 해당 테스크타입을 가진 테스크들을 해제하는 함수
		/// </summary>
		/// <param name="Type"></param>
		public void ReleaseTask(TaskType type)
		{
			// This only flags tasks, so walking the list while calling it is fine. The nodes are
			// not removed until RemoveFinishedOrExpiredTasks runs.
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (type == node.Value.TaskType)
					ReleaseTask(node.Value);
			}
		}

		/// <summary>
		/// 테스크 아이디를 통해 테스크를 해제하는 함수
		/// </summary>
		/// <param name="taskId"></param>
		public void ReleaseTask(uint taskId)
		{
			Task task = GetTask(taskId);
			if (task != null)
				ReleaseTask(task);
		}

		/// <summary>
		/// one-off방식의 삭제함수
		/// </summary>
		/// <param name="task"></param>
		public void ReleaseTask(Task task)
		{
			// The task stays in the list and can still be found by GetTask and receive PostMessage
			// until the end of the frame.
			task.IsReleased = true;
		}

		/// <summary>
		/// 모든 Task를 Release하는 함수
		/// </summary>
		public void ReleaseAllTask()
		{
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				ReleaseTask(node.Value);
			}
		}
		#endregion
		/// <summary>
		/// 테스크 포인터를 주면 리스트를 뒤져서 리스트노드 포인터를 리턴하는 함수
		/// </summary>
		/// <param name="ptr"></param>
		/// <param name="linked"></param>
		/// <returns></returns>
		public bool TryGetTask(Task pointer, out LinkedListNode<Task> task)
		{
			// LinkedList.Find compares with Equals and returns the first match, scanning from the
			// head.
			task = TaskPriorityList.Find(pointer);

			return task != null;
		}

		/// <summary>
		/// 프레임 끝에 제거 가능한 xx
		/// </summary>
		private void RemoveFinishedOrExpiredTasks()
		{

			// The walk goes from tail to head, and the previous node is taken before the current
			// one is removed, so removing it does not break the walk.
			LinkedListNode<Task> node = TaskPriorityList.Last;

			while (node != null)
			{
				LinkedListNode<Task> lastnode;
				// Each node is looked up again by value, so every step scans the list. The cost is
				// quadratic in the task count.
				if (TryGetTask(node.Value, out lastnode))
				{
					node = lastnode.Previous;
					if (lastnode.Value.IsReleased)
					{
						lastnode.Value.OnRelease();
						TaskPriorityList.Remove(lastnode);
					}
				}
			}

		}

		#region 메세지 함수 관련
		#region 메세지 전달
		/// <summary>
		/// 메세지를 다음 프레임에 전달하는 함수
		/// </summary>
		/// <param name="targetTaskType"></param>
		/// <param name="messageID"></param>
		/// <param name="param"></param>
		public void SendMessage(TaskType targetTaskType, int messageID, object param)
		{
			MessageQueue.Enqueue(new Message(targetTaskType, messageID, param));
		}

		/// <summary>
		/// 메세지를 다음 프레임에 전달하는 함수
		/// </summary>
		/// <param name="taskId"></param>
		/// <param name="messageID"></param>
		/// <param name="param"></param>
		public void SendMessage(uint taskId, int messageID, object param)
		{
			MessageQueue.Enqueue(new Message(taskId, messageID, param));
		}
		#endregion
		#region 메세지 처리
		/// <summary>
		/// 메세지를 즉시 전달하고 처리하는 함수
		/// </summary>
		/// <param name="targetTaskType"></param>
		/// <param name="messageID"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		public object PostMessage(TaskType targetTaskType, int messageID, object param)
		{
			return PostMessage(new Message(targetTaskType, messageID, param));
		}
		/// <summary>
		/// 메세지를 즉시 전달하고 처리하는 함수
		/// </summary>
		/// <param name="taskId"></param>
		/// <param name="messageID"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		public object PostMessage(uint taskId, int messageID, object param)
		{
			return PostMessage(new Message(taskId, messageID, param));
		}
		/// <summary>
		/// 메세지를 즉시 처리하는 함수
		/// </summary>
		/// <param name="msg"></param>
		/// <returns></returns>
		public object PostMessage(Message msg)
		{
			// Returns null when no task matches.
			object result = null;
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				// A non-zero id targets exactly one task, returns that task's result and stops.
				// With id 0 the message goes to every task of the type, or to all tasks for
				// Broadcast, and only the last handler's result is returned.
				if (msg.TargetTaskId != 0)
				{
					if (msg.TargetTaskId == node.Value.TaskId)
					{
						return node.Value.HandleMessage(msg);
					}
				}
				else if (msg.TargetTaskType == TaskType.Broadcast || msg.TargetTaskType == node.Value.TaskType)
				{
					result = node.Value.HandleMessage(msg);
				}
			}
			return result;
		}
		#endregion
		#endregion
		#region get task 관련 함수
		#region 탐색
		/// <summary>
		/// 해당 TaskType을 가진 테스크가 있는지 확인하는 함수
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		public bool TryGetTask(TaskType targetTaskType)
		{
			// Released tasks that are still linked are counted here too.
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (targetTaskType == node.Value.TaskType)
					return true;
			}
			return false;
		}
		#endregion
		#region get task
		/// <summary>
		/// Task아이디로 Task가져오기
		/// </summary>
		/// <param name="taskId"></param>
		/// <returns></returns>
		public Task GetTask(uint taskId)
		{
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (taskId == node.Value.TaskId)
				{
					return node.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// TaskType을 가진 Task가져오기
		/// </summary>
		/// <param name="targetTaskType"></param>
		/// <returns></returns>
		public Task GetTask(TaskType targetTaskType)
		{
			// Returns the first match in priority order, which can be a task already flagged as
			// released.
			for (LinkedListNode<Task> node = TaskPriorityList.First; node != null; node = node.Next)
			{
				if (targetTaskType == node.Value.TaskType)
					return node.Value;
			}
			return null;
		}
	}

	#endregion
	#endregion
}
