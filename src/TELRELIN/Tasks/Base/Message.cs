/*
 * Carries a message for the task system. The first constructor addresses a task type and leaves
 * TargetTaskId at 0. The second addresses one task id and sets the type to Broadcast. ID selects
 * the message and Param carries its payload.
 */
using System;

namespace TELRELIN.Tasks.Base
{
    public class Message
    {
        public Message(TaskType targetTaskType, int messageID, object param)
        {
            this.TargetTaskType = targetTaskType;
            this.TargetTaskId = 0;

            this.ID = messageID;
            this.Param = param;
        }

        public Message(UInt32 targetTaskId, int messageID, object param)
        {
            this.TargetTaskType = TaskType.Broadcast;
            this.TargetTaskId = targetTaskId;

            this.ID = messageID;
            this.Param = param;
        }

        public const int GlobalMessage_SendPacket = 1;

        public TaskType TargetTaskType { get; private set; }

        public UInt32 TargetTaskId { get; private set; }

        public int ID { get; private set; }

        public object Param { get; private set; }
    }
}
