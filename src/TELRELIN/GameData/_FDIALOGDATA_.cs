/*
 * Holds one dialog entry: a name, gift dialog and voice, a "gp" number list, and 36 slots each of
 * dialog text and voice read from numbered columns.
 */
namespace TELRELIN.GameData {
  public class _FDIALOGDATA_ : _GAMEDATA_<_FDIALOGDATA_> {
      public string   pName =         GetString ("name");
      public string   pGift =         GetString ("gift_dialog");
      public uint[]   uGP =           GetUIntArray ("gp");

      public string pVoice_Gift =       GetString ("gift_voice");
      public string[] pDialog =         GetStringToArray ("text", 36);
      public string[] pVoice =          GetStringToArray ("voice", 36);
  }
}
