/*
 * Loads tutorial steps under composite keys: the row id times 65536, plus a running count for
 * further rows with the same id. Range then returns every step for one id from that key block.
 */
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData {
  public class _TUTORIALDATA_ : _GAMEDATA_<_TUTORIALDATA_> {
    public enum Type : int{
      SUMMARY = 1,
      DIALOG = 2,
      DELAY = 3,
      RANDOM_CLICK = 4,
      ASSIGN_CLICK = 5,
      ASSIGN_DRAG = 6,
      SUMMARY_EX = 7
    }

    public string pPostMsg = GetString ("post_msg");
    public Type   cType =  (Type)GetByte("type");
    public string[] pParams = GetStringToArray("param", 3);

    /*********************************************/

    static private uint m_qLastKey = 0;
    static protected KeyFunc m_KeyFunc;

    static _TUTORIALDATA_() {
      m_KeyFunc = delegate(out uint key) {
        // Rows with the same id are grouped only when they are next to each other. For three rows
        // with id 2, the keys are 131072, 131073 and 131074.
        key = GetUInt ("id") * 65536;
        // An id of 0 gives key 0 and marks the row as having no key.
        if (key == 0) return false;
        if (m_qLastKey/65536 == key/65536) {
          key = m_qLastKey = m_qLastKey + 1;
        } else {
          m_qLastKey = key;
        }
        return true;
      };
    }
    public static void Load(List<Hashtable> Data_list) {
      _GAMEDATA_<_TUTORIALDATA_>.Load (Data_list, m_KeyFunc);
    }
    public static List<_TUTORIALDATA_> Range(uint id) {
      // Covers the whole block of keys for one id. Id 2 gives keys 131072 to 196607, which holds
      // up to 65536 steps.
      return _GAMEDATA_<_TUTORIALDATA_>.RangeData (id * 65536, id * 65536 + 65535);
    }
  }

}
