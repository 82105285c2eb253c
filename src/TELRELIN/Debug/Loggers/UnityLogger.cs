namespace TELRELIN.Debug.Loggers
{
    /// <summary>
    /// The game's log: prints through Unity's console.
    /// </summary>
    public class UnityLogger
    {
        public static readonly UnityLogger Instance = new UnityLogger();

        public void Notice(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
