namespace TELRELIN
{
    /// <summary>
    /// The game's seeded random stream: the same seed gives the same draws, so a battle replays alike.
    /// </summary>
    public class Random : System.Random
    {
        public Random(int seed) : base(seed) { }
    }
}
