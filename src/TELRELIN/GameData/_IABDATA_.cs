/*
 * Keys in-app purchase products by their sku string instead of a number. Each record carries an
 * icon, a store type, a name, a price and point amounts.
 */
using System.Collections.Generic;
using System.Collections;

namespace TELRELIN.GameData {
  public class _IABDATA_ : _GAMEDATA_<string, _IABDATA_> {
    public enum Type : int {
      GooglePlay = 1,
      MyCard = 2,
      AppStore = 3,
      /// <summary>
      /// Point is an alias with the same value as GooglePlay (1). A switch cannot list both, and a
      /// stored 1 reads as either.
      /// </summary>
      Point = GooglePlay
    }

    public string  pSku =        GetString ("sku");
    public int     nIcon =       GetInt ("icon");
    /// <summary>
    /// The byte is cast without a check, so values outside 1 to 3 still give a Type with no name.
    /// </summary>
    public Type    type =        (Type)GetByte ("type");
    public string  pName =       GetString ("name");
    public int     nPrice =      GetInt ("price");
    public int     nPoint =      GetInt ("point");
    public int     nFreePoint =  GetInt ("free_point");

    /*********************************************/

    public static void Load (List<Hashtable> Data_list) {
      // The key callback reads the sku column and returns false when it is empty, which marks that
      // row as having no key.
      _GAMEDATA_<string, _IABDATA_>.Load (Data_list, delegate(out string key) {
        key = GetString ("sku");
        return (key != string.Empty);
      });
    }
  }
}
