namespace TELRELIN.GameData {
  public static class DataTools {
    /// <summary>
    /// The text of string row id.
    /// </summary>
    public static string GetWord(int id) {
      return _STRINGDATA_.GetData((uint)id).pString;
    }
  }
}
