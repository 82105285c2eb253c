using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace TELRELIN.GameData {
  /// <summary>
  /// The table loader. A table is an XML text: a row an element, a column an attribute.
  /// </summary>
  public class _GAMEDATA_ {
    /// <summary>
    /// Every table the client reads, under the name its XML file (or setting-package asset) has.
    /// </summary>
    static readonly Dictionary<string, Action<List<Hashtable>>> s_Tables = new Dictionary<string, Action<List<Hashtable>>> {
      { "loadpatchstring", _LOADPATCHSTRING.Load },
      { "string",          _STRINGDATA_.Load },
      { "reserved",        _RESERVEDDATA_.Load },
      { "connection",      _CONNECTION_.Load },
      { "set",             _SETDATA_.Load },
      { "price",           _PRICEDATA_.Load },
      { "gamevar",         _GAMEVAR_.Load },
      { "exp",             _EXPDATA_.Load },
      { "hero",            _HERODATA_.Load },
      { "color",           _COLORDATA_.Load },
      { "peculiarity",     _PECULIARITYDATA_.Load },
      { "magic",           _MAGICDATA_.Load },
      { "monster",         _MONSTERDATA_.Load },
      { "rankup",          _RANKUPDATA_.Load },
      { "item",            _ITEMDATA_.Load },
      { "openbox",         _OPENBOX_.Load },
      { "iab",             _IABDATA_.Load },
      { "specialshop",     _SPECIALSHOP_.Load },
      { "drawcard",        _DRAWCARDDATA_.Load },
      { "vestiges",        _VESTIGESDATA_.Load },
      { "point",           _POINTDATA_.Load },
      { "effect",          _EFFECTDATA_.Load },
      { "dialog",          _DIALOGDATA_.Load },
      { "fdialog",         _FDIALOGDATA_.Load },
      { "tutorial",        _TUTORIALDATA_.Load },
      { "award",           _AWARDDATA_.Load },
      { "month",           _MONTHDATA_.Load },
      { "worldboss",       _WORLDBOSSDATA_.Load },
      { "explore",         _EXPLOREDATA_.Load },
      { "exploremap",      _EXPLOREMAPDATA_.Load },
    };

    /// <summary>
    /// One Hashtable a row: every element with attributes is a row, each attribute a column.
    /// </summary>
    public static List<Hashtable> LoadData(XmlTextReader reader) {
      List<Hashtable> rows = new List<Hashtable>();
      while (reader.Read()) {
        if (reader.NodeType != XmlNodeType.Element || !reader.HasAttributes) continue;
        Hashtable row = new Hashtable();
        while (reader.MoveToNextAttribute()) row[reader.Name] = reader.Value;
        rows.Add(row);
      }
      return rows;
    }

    /// <summary>
    /// Loads every table whose reader the callback gives; a null reader leaves that table as it is.
    /// </summary>
    public static void LoadDataFromXML1(Func<string, XmlTextReader> func) {
      foreach (var table in s_Tables) {
        XmlTextReader reader = func(table.Key);
        if (reader != null) table.Value(LoadData(reader));
      }
    }

    public static void LoadDataFromXML3(Func<string, XmlTextReader> func) {
      LoadDataFromXML1(func);
    }
  }

  /// <summary>
  /// Rows of one table, keyed by K and sorted. The column getters read the row being loaded, so the
  /// tables call them from their field initialisers. An array cell is "1,2,3"; a cell with one
  /// group per difficulty (the *Special getters) is "easy|normal|hard".
  /// </summary>
  public class _GAMEDATA_<K, V> : _GAMEDATA_ where V : _GAMEDATA_<K, V>, new() {
    public delegate bool KeyFunc(out K key);

    protected static SortedList<K, V> m_datas;
    protected static KeyFunc m_KeyFunc;
    protected static Hashtable m_Table;
    protected bool m_Valid = true;

    public bool Valid { get { return m_Valid; } }

    public static void Load(List<Hashtable> Data_list) {
      Load(Data_list, null);
    }

    /// <summary>
    /// Builds one V a row under the key keyFunc gives (the "id" column without one); a row whose
    /// keyFunc returns false is skipped, a repeated key keeps the later row. The rows of the former
    /// load are marked invalid.
    /// </summary>
    public static void Load(List<Hashtable> Data_list, KeyFunc keyFunc) {
      if (Data_list == null) return;
      SortedList<K, V> datas = new SortedList<K, V>();
      foreach (Hashtable row in Data_list) {
        m_Table = row;
        K key;
        if (!(keyFunc ?? IdKey)(out key)) continue;
        datas[key] = new V();
      }
      m_Table = null;
      if (m_datas != null) {
        foreach (V data in m_datas.Values) data.m_Valid = false;
      }
      m_datas = datas;
    }

    static bool IdKey(out K key) {
      key = default(K);
      if (GetString("id") == string.Empty) return false;
      key = (K)Convert.ChangeType(GetString("id"), typeof(K), CultureInfo.InvariantCulture);
      return true;
    }

    public static V GetData(K key) {
      V data = null;
      if (m_datas != null) m_datas.TryGetValue(key, out data);
      return data;
    }

    public static V GetByIndex(int index) {
      return (m_datas != null && index < m_datas.Count) ? m_datas.Values[index] : null;
    }

    /// <summary>
    /// The rows whose keys lie from "from" to "to", both included, in key order.
    /// </summary>
    public static List<V> RangeData(K from, K to) {
      return Utility.RangeValue(m_datas, from, to);
    }

    public static IList<V> GetDataList() {
      return m_datas.Values;
    }

    public static int GetMaxCount() {
      return m_datas == null ? 0 : m_datas.Count;
    }

    /*********************************************/

    static T Parse<T>(string cell, T def) {
      return cell == string.Empty ? def : (T)Convert.ChangeType(cell.Trim(), typeof(T), CultureInfo.InvariantCulture);
    }

    static T[] Split<T>(string cell, char separator) {
      return cell == string.Empty ? new T[0] : cell.Split(separator).Select(x => Parse(x, default(T))).ToArray();
    }

    /// <summary>
    /// Group "set" (1 easy, 2 normal, 3 hard) of a "easy|normal|hard" cell; empty when missing.
    /// </summary>
    static string Group(string p, int set) {
      string[] groups = GetString(p).Split('|');
      return set >= 1 && set <= groups.Length ? groups[set - 1] : string.Empty;
    }

    protected static string GetString(string p) {
      return (m_Table == null ? null : m_Table[p] as string) ?? string.Empty;
    }

    protected static int GetInt(string p, int def = 0) { return Parse(GetString(p), def); }
    protected static uint GetUInt(string p, uint def = 0) { return Parse(GetString(p), def); }
    protected static byte GetByte(string p, byte def = 0) { return Parse(GetString(p), def); }
    protected static ushort GetUShort(string p, ushort def = 0) { return Parse(GetString(p), def); }
    protected static long GetLong(string p, long def = 0) { return Parse(GetString(p), def); }
    protected static float GetFloat(string p, float def = 0f) { return Parse(GetString(p), def); }

    protected static int[] GetIntArray(string p) { return Split<int>(GetString(p), ','); }
    protected static uint[] GetUIntArray(string p) { return Split<uint>(GetString(p), ','); }
    protected static byte[] GetByteToArray(string p) { return Split<byte>(GetString(p), ','); }
    protected static string[] GetStringArray(string p) { return Split<string>(GetString(p), ','); }

    /// <summary>
    /// One value a difficulty: "easy|normal|hard".
    /// </summary>
    protected static int[] GetIntArraySpecial(string p) { return Split<int>(GetString(p), '|'); }
    protected static byte[] GetByteToArraySpecial(string p) { return Split<byte>(GetString(p), '|'); }

    /// <summary>
    /// The list of difficulty "set".
    /// </summary>
    protected static int[] GetIntArraySpecial(string p, int set) { return Split<int>(Group(p, set), ','); }
    protected static uint[] GetUIntArraySpecial(string p, int set) { return Split<uint>(Group(p, set), ','); }
    protected static long GetLongSpecial(string p, int set) { return Parse(Group(p, set), 0L); }

    /// <summary>
    /// Columns p0 .. p(count-1).
    /// </summary>
    protected static int[] GetintToArray(string p, int count) {
      return Enumerable.Range(0, count).Select(i => GetInt(p + i)).ToArray();
    }

    protected static string[] GetStringToArray(string p, int count) {
      return Enumerable.Range(0, count).Select(i => GetString(p + i)).ToArray();
    }

    /// <summary>
    /// [i, j] from the column string.Format(format, i, j).
    /// </summary>
    protected static int[,] GetIntToArray2(string format, int count1, int count2) {
      int[,] values = new int[count1, count2];
      for (int i = 0; i < count1; i++)
        for (int j = 0; j < count2; j++)
          values[i, j] = GetInt(string.Format(format, i, j));
      return values;
    }

    /// <summary>
    /// Four groups of four: "x,y,w,h|x,y,w,h|..." for the plain, A, H and S portraits.
    /// </summary>
    protected static int[,] GetIntArrayMomoHeadUse(string p) {
      int[,] values = new int[4, 4];
      for (int i = 0; i < 4; i++) {
        int[] group = Split<int>(Group(p, i + 1), ',');
        for (int j = 0; j < 4 && j < group.Length; j++) values[i, j] = group[j];
      }
      return values;
    }
  }

  /// <summary>
  /// A table keyed by its "id" column.
  /// </summary>
  public class _GAMEDATA_<V> : _GAMEDATA_<uint, V> where V : _GAMEDATA_<V>, new() {
    public uint id = GetUInt("id");
  }
}
