namespace TELRELIN.GameData {
  /// <summary>
  /// The string and price tables as objects.
  /// </summary>
  public static class GameDataMgr {
    public class DB<V> where V : _GAMEDATA_<V>, new() {
      public V GetData(uint id) {
        return _GAMEDATA_<V>.GetData(id);
      }
    }

    public static DB<_STRINGDATA_> m_stStringDB = new DB<_STRINGDATA_>();
    public static DB<_PRICEDATA_> m_stPriceDB = new DB<_PRICEDATA_>();
  }
}
