namespace TELRELIN.Tasks.Base
{
    /// <summary>
    /// The kinds of task the scheduler runs; Broadcast addresses a message to every task.
    /// </summary>
    public enum TaskType
    {
        Broadcast,
        NetworkTask,
        TitleTask,
        MainTask,
    }
}
