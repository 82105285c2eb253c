namespace TELRELIN.GameData {
  /// <summary>
  /// Activity kinds, as DB_ACTIVITY_DATA.type carries them (1 is a map activity, checked by number).
  /// </summary>
  public class _ACTIVITYDATA_ {
    public enum Type : byte {
      COMBINE = 2,
      TINSALE = 3,
      WORLDBOSS = 4,
      TINPRICE = 20,
    }
  }
}
