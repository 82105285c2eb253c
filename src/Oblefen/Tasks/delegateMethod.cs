namespace Oblefen.Tasks
{
    /// <summary>
    /// A handler with no arguments, such as MainTask's LateUpdate watcher.
    /// </summary>
    public delegate void delegateMethod();
}
