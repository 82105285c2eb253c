using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.GameData {
  /// <summary>
  /// Adventure maps and books. A map's books carry its id in "group" and follow it by id, so the
  /// map row is the first of its group.
  /// </summary>
  public class _VESTIGESDATA_ : _GAMEDATA_<_VESTIGESDATA_> {
    public uint     uGroup =          GetUInt ("group");
    public string   pVestigesName =   GetString ("name");
    public string   pBookName =       GetString ("book_name");
    public string   pBackground =     GetString ("background");
    public byte     uOpenLevel =      GetByte ("open_level");
    public uint[]   uOpenHero =       GetUIntArray ("open_hero");
    public byte[]   uOpenHeroLevel =  GetByteToArray ("open_hero_level");
    public int[]    uOpenHeroFeel =   GetIntArray ("open_hero_feel");

    /*********************************************/

    /// <summary>
    /// The highest id in the table.
    /// </summary>
    public static uint MaxGroup {
      get { return m_datas.Count == 0 ? 0 : m_datas.Keys[m_datas.Count - 1]; }
    }

    /// <summary>
    /// The rows of one group, in id order.
    /// </summary>
    public static List<_VESTIGESDATA_> GetDegressDataList(uint group) {
      return m_datas.Values.Where(x => x.uGroup == group).ToList();
    }

    public class IDComparer : IComparer<_VESTIGESDATA_> {
      public int Compare(_VESTIGESDATA_ x, _VESTIGESDATA_ y) {
        return x.id.CompareTo(y.id);
      }
    }
  }
}
