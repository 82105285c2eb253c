/*
 * Builds experience curves from a table where each row has a "level" column and columns named
 * "exp" plus a number, one per curve. Load turns every numbered column into its own _EXPDATA_
 * record, stores it under that number, and sets shortcut statics for curves 0 to 4. The instance
 * methods then map between levels and experience totals on one curve. All of them rely on the
 * array layout that Load leaves behind: the top level plus one extra copy of the top value.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace TELRELIN.GameData {
  public class _EXPDATA_ : _GAMEDATA_<uint, _EXPDATA_> {  
    public static  _EXPDATA_ g_PlayerExp = null;
    public static  _EXPDATA_ g_HeroExp;
    public static  _EXPDATA_ g_FriendLimit;
    public static  _EXPDATA_ g_EnergyLimit;
    public static  _EXPDATA_ g_CostLimit;
    public static  _EXPDATA_ g_MemberNumber;
    /// <summary>
    /// Indexed by level, so qExp[level] is the total needed for that level. The last slot repeats
    /// the top level's value and acts as a guard for level + 1 lookups.
    /// </summary>
    private long[] qExp;

    /*********************************************/

    public static void Load(List<Hashtable> Data_list) {
      if (Data_list == null) {
        return;
      }

      // Old records are flagged invalid before the list is cleared, so any code still holding them
      // can tell they are stale.
      if (m_datas != null) {
         foreach (var _data in m_datas.Values) {
             _data.m_Valid = false;
         }
         m_datas.Clear();
      }

      // Assumes the first row holds "level" plus one column per curve, so the column count minus
      // one gives the number of curves.
      m_datas = new SortedList<uint, _EXPDATA_>(Data_list [0].Count - 1);
            
      int[] limit = new int[Data_list [0].Count - 1];

      for (uint index = 0; index < limit.Length; ++index) {
        _EXPDATA_ data = new _EXPDATA_ ();
        // 300 is a working bound on level while rows are read; Load trims it later to the real top
        // level.
        data.qExp = new long[300];

        m_datas.Add (index, data);
        limit [index] = 0;
      }

      foreach (Hashtable row in Data_list) {
        if (!row.Contains ("level")) {
          continue;
        }
        int level = Convert.ToInt32 (row ["level"]);
        foreach (string key in row.Keys) {
          if (!key.StartsWith ("exp")) {
            continue;
          }
          // "exp3" becomes curve 3. The number must already exist as a key, so curve numbers have
          // to run from 0 without gaps.
          uint type = Convert.ToUInt32 (key.Substring (3));
          m_datas [type].qExp [level] = Convert.ToInt64 (row [key]);
          if (limit [type] < level) {
            limit [type] = level;
          }//if
        }//foreach
      }//foreach
      
      foreach (var data in m_datas) {
        // With levels 1 to 3 at 0, 100 and 300, limit is 3 and the array becomes
        // [0,0,100,300,300]. The fifth slot is the copied guard.
        Array.Resize<long> (ref data.Value.qExp, limit [data.Key] + 2);
        data.Value.qExp [data.Value.qExp.Length - 1] = data.Value.qExp [data.Value.qExp.Length - 2];
      }

      g_PlayerExp = _EXPDATA_.m_datas [0];
      g_HeroExp = _EXPDATA_.m_datas [1];
      g_FriendLimit = _EXPDATA_.m_datas [2];
      g_EnergyLimit = _EXPDATA_.m_datas [3];
      g_CostLimit = _EXPDATA_.m_datas [4];
    }
            
    /// <summary>
    /// BinarySearch needs the curve to rise with level. With [0,0,100,300,300]: exp 150 is not
    /// found and its insertion point is 3, so the result is level 2. Exp 100 is found at index 2,
    /// giving level 2. Exp 500 is past the end and returns the top level, 3. A hit at index 0 is
    /// lifted to level 1, so level 0 is never returned.
    /// </summary>
    public byte FindLevel(long exp) {
      int index = Array.BinarySearch<long> (qExp, exp);

      if (~index >= qExp.Length - 1) {
        return (byte)(qExp.Length - 2);
      } else if (index > 0) {
        return (byte)(index);
      } else if (index == 0) {
        return 1;
      } else {
        return (byte)(~index - 1);
      }//if
    }
                        
    public long GetExp(byte level) {
      // Clamping means levels above the top read the top value; the result never runs off the
      // array.
      if (level > GetMaxLevel ()) {
        level = GetMaxLevel ();
      }//if
      return qExp [level];
    }

    public byte GetMaxLevel() {
      // The array length minus the guard slot and slot 0.
      return (byte)(qExp.Length - 2);
    }

    /// <summary>
    /// Progress from this level toward the next, from 0 to 1. Level 2 with exp 150 on the curve
    /// above gives (150-100)/(300-100) = 0.25. At the top level, GetExp clamps level + 1, so min
    /// equals max and one of the first two branches returns; the division is never reached.
    /// </summary>
    public float GetExpRate(byte level, long exp) {
      long min = GetExp (level);
      long max = GetExp ((byte)(level + 1));
            
      if (exp >= min && exp >= max) {
        return 1.0f;
      } else if (exp <= min && exp <= max) {
        return 0.0f;
      } else {
        return (float)(exp - min) / (float)(max - min);
      }//if
    }

    public long GetMaxExp() {
        return GetExp(GetMaxLevel());
    }

    /// <summary>
    /// Any HeroId of 10000 or more is capped at 1. Otherwise the cap is rank*10 plus a bonus chosen
    /// by the last digit of skill. For example, rank 3 with skill 25 gives 30 + 9 = 39.
    /// </summary>
    public byte GetMaxLevelForRank(uint HeroId, byte rank, uint skill) {
      if (HeroId >= 10000) return 1;
      switch (skill % 10) {
        case 1:    return (byte)(rank * 10 + 0);
        case 2:    return (byte)(rank * 10 + 2);
        case 3:    return (byte)(rank * 10 + 4);
        case 4:    return (byte)(rank * 10 + 6);
        case 5:    return (byte)(rank * 10 + 9);
        case 6:    return (byte)(rank * 10 + 12);
        case 7:    return (byte)(rank * 10 + 15);
        case 8:    return (byte)(rank * 10 + 20);
        case 9:    return (byte)(rank * 10 + 25);
        case 0:    return (byte)(rank * 10 + 30);
        default:   return (byte)(rank * 10 + 0);
      }
    }

    /// <summary>
    /// Ranks 1 and 2 give 0, rank 3 gives 25, rank 4 gives 50, ranks 5 to 10 give 100, and any
    /// other rank gives 0.
    /// </summary>
    public int GetSkillUpProbForRank(byte rank) {
      switch (rank) {
      case  1:    return 0;
      case  2:    return 0;
      case  3:    return  25;
      case  4:    return  50;
      case  5:    return  100;
      case  6:    return  100;
      case  7:    return  100;
      case  8:    return  100;
      case  9:    return  100;
      case 10:    return  100;
      default:    return    0;
      }
    }
  }
}
