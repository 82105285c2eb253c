namespace TELRELIN.Data
{
    /// <summary>
    /// Values of M2C_DB_GOVERNMENT_DATA.uPic that switch features; 1 hides an entry.
    /// </summary>
    public enum GOVERNMENTTYPE : byte
    {
        PROMOTION = 2,
    }
}
