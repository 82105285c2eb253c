/*
 * Base class for scheduled tasks. Subclasses must implement HandleMessage, which takes a Message
 * and returns an object result, and may override the empty lifecycle hooks. Type and priority are
 * fixed at construction, while TaskId, Data, FadeData and IsReleased stay writable from outside.
 */
using System;

namespace TELRELIN.Tasks.Base
{
    public abstract class Task
    {
        public abstract object HandleMessage(Message message);

        public Task(TaskType taskType, int priority)
        {
            this.Priority = priority;
            this.TaskType = taskType;

            this.IsReleased = false;
        }

        public UInt32 TaskId { get; set; }

        public TaskType TaskType { get; private set; }

        public int Priority { get; private set; }
         
        public object Data { get; set; }

        public object FadeData { get; set; }

        public Boolean IsReleased { get; set; }

        public virtual void Start()
        {
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void OnAddTask()
        {
        }

        public virtual void OnRelease()
        {
        }
    }
}
