using System.Collections.Generic;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace TELRELIN.Tests
{
	public class TaskSystemTests
	{
		class RecordingTask : Task
		{
			readonly List<string> m_Log;
			readonly string m_Name;

			public RecordingTask(TaskType type, int priority, string name, List<string> log) : base(type, priority)
			{
				m_Name = name;
				m_Log = log;
			}

			public override object HandleMessage(Message message)
			{
				m_Log.Add(m_Name + ".Message" + message.ID);
				return m_Name;
			}

			public override void Update() { m_Log.Add(m_Name + ".Update"); }
			public override void LateUpdate() { m_Log.Add(m_Name + ".LateUpdate"); }
			public override void OnRelease() { m_Log.Add(m_Name + ".OnRelease"); }
		}

		[Fact]
		public void TasksRunByPriorityMessagesArriveAtLateUpdateAndReleasedTasksStop()
		{
			GameMainObject main = Game.Start();
			List<string> log = new List<string>();
			GData.AddTask(new RecordingTask(TaskType.MainTask, 50, "main", log));
			GData.AddTask(new RecordingTask(TaskType.NetworkTask, 10, "net", log));
			EngineLoop.RunFrame();
			// Lower priority numbers run first, so net (10) goes before main (50), and every
			// Update comes before any LateUpdate.
			Assert.Equal(new[] { "net.Update", "main.Update", "net.LateUpdate", "main.LateUpdate" }, log);

			log.Clear();
			// SendMessage only queues. Nothing is logged until the frame, and main.Message7
			// arrives after the LateUpdates.
			main.m_TaskScheduler.SendMessage(TaskType.MainTask, 7, null);
			Assert.Empty(log);
			// PostMessage calls the handler at once and returns its result, so "net.Message3" is
			// already logged before the frame runs.
			Assert.Equal("net", GData.PostMessage(TaskType.NetworkTask, 3, null));
			EngineLoop.RunFrame();
			Assert.Equal(new[] { "net.Message3", "net.Update", "main.Update", "net.LateUpdate", "main.LateUpdate", "main.Message7" }, log);

			log.Clear();
			// Release is deferred. The task stays findable, OnRelease runs after that frame's
			// LateUpdate, and the next frame no longer updates it.
			GData.ReleaseTask(TaskType.NetworkTask);
			Assert.NotNull(GData.GetTask(TaskType.NetworkTask));
			EngineLoop.RunFrame();
			EngineLoop.RunFrame();
			Assert.Equal(new[] { "main.Update", "main.LateUpdate", "net.OnRelease", "main.Update", "main.LateUpdate" }, log);
			Assert.Null(GData.GetTask(TaskType.NetworkTask));
		}
	}
}
