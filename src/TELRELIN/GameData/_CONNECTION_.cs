/*
 * Describes one connection entry read from a data row: a name, IP and port, several per-region
 * byte flags, a stage text taken from the "state" column, and per-platform version strings. Three
 * integer columns are kept private and exposed only as true-or-false checks.
 */
namespace TELRELIN.GameData {
  public class _CONNECTION_ : _GAMEDATA_<_CONNECTION_> {
    public string pName =         GetString ("name");
    public string pIP =           GetString ("ip");
    public ushort wPort =         GetUShort ("port");
    public byte   cLocal =        GetByte ("local");
    public byte   cFY =           GetByte ("fy");
    public byte   cTW_TEST =      GetByte ("tw_test");
    public byte   cTW =           GetByte ("tw");
    public byte   cJP_TEST =      GetByte ("jp_test");
    public byte   cJP =           GetByte ("jp");
    public string pStage =        GetString ("state");
    private int   nServerOpen =   GetInt ("server_open");
                                  
    public string pAndroidVersion = GetString ("android_ver");
    private int   nAndroidDeter = GetInt ("android_deter");

    public string pIOSVersion =   GetString ("ios_ver");
    private int   nIOSDeter =     GetInt ("ios_deter");

    /*********************************************/

    public bool IsServerOpen() {
      // The check is exact: only a stored 1 counts as open, so 0, 2 or a missing column (whatever
      // the getter yields) all give false.
      if (nServerOpen == 1) return true;
      return false;
    }

    public bool AndroidVersionDeter() {
      // Same exact-1 rule as IsServerOpen, applied to the Android column.
      if (nAndroidDeter == 1) return true;
      return false;
    }
    
    public bool IOSVersionDeter() {
      // Same exact-1 rule, applied to the iOS column.
      if (nIOSDeter == 1) return true;
      return false;
    }
  }
}
