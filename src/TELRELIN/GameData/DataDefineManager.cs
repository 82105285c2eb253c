namespace TELRELIN.GameData {
  /// <summary>
  /// The kinds of VestigesMapControll (m_Type) and the ids of its special maps.
  /// </summary>
  public static class DataDefineManager {
    public const uint VES_AWARD = 1;
    public const uint VES_PVE = 10;
    public const uint VES_GALLERY = 11;
    public const uint VES_NEW_CHALLENGE_01 = 101;
    public const uint VES_ACTIVITY = 1001;
    public const uint VES_PAST_CHALLENGE = 10001;
    public const uint VES_PVP = 5000;
    public const uint VES_DAILYACTIVITY = 5001;
  }
}
