/*
 * Loads a table of probability columns "prob0" to "prob11" and stores it turned sideways. There is
 * one record per column, keyed 0 to 11 to match Type, and each record's nProbs holds that column's
 * value from every kept row, in row order. Load then sets the g_ statics to those twelve records
 * so a column can be reached without a lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData {
  public class _EXPLOREDATA_ : _GAMEDATA_<_EXPLOREDATA_> {
    public enum Type : int {
      AWARDID = 0,
      REPUTATION = 1,
      MONEY = 2,
      ITEM = 3,
      HERO = 4,
      RANK = 5,
      TYPE = 6,
      ELEMENT = 7,
      PECULIARITY = 8,
      SKILL = 9,
      LEVEL = 10,
      RATE = 11,
      COUNT = 12,
    }

    //COMMON DATA，在這邊宣告是為了常用變數的方便訪問
    public static _EXPLOREDATA_ g_Award;
    public static _EXPLOREDATA_ g_Reputation;
    public static _EXPLOREDATA_ g_Money;
    public static _EXPLOREDATA_ g_Item;
    public static _EXPLOREDATA_ g_Hero;
    public static _EXPLOREDATA_ g_Rank;
    public static _EXPLOREDATA_ g_Type;
    public static _EXPLOREDATA_ g_Element;
    public static _EXPLOREDATA_ g_Peculiarity;
    public static _EXPLOREDATA_ g_Skill;
    public static _EXPLOREDATA_ g_Level;
    public static _EXPLOREDATA_ g_Rate;

    /// <summary>
    /// One value per kept row. The index lines up across all twelve records, so g_Item.nProbs[i]
    /// and g_Rate.nProbs[i] come from the same row.
    /// </summary>
    public int[]  nProbs;

    public static void Load(List<Hashtable> Data_list) {
      if(Data_list == null) {
        return;
      }

      if(m_datas != null) m_datas.Clear();
      m_datas = new SortedList<uint, _EXPLOREDATA_>();

      // Counts every row that has a "prob0" column at all. Rows skipped later because prob0 is 0
      // still take a slot here, and those slots stay 0 at the end of each array.
      int maxLength = 0;
      foreach(Hashtable row in Data_list) {
        if(row.Contains("prob0"))
        {
          ++maxLength;
        }
      }

      for(uint index = 0;index < (uint)Type.COUNT;++index) {
        _EXPLOREDATA_ pData = new _EXPLOREDATA_();
        pData.id =  index;
        pData.nProbs = new int[maxLength];
        
        m_datas.Add( index, pData );
      }

      int valueIndex = 0;
      foreach(Hashtable row in Data_list) {
        // The Get* helpers read from m_Table, so the current row must be set here before any value
        // is read.
        m_Table = row;
        // A prob0 of 0 marks a row that is not used.
        if(GetUInt("prob0") == 0)
        {
            continue;
        }

        for(int type = 0;type < (int)Type.COUNT;++type) {
          // The keys are 0 to 11 in order, so position type in the sorted Values matches key type.
          m_datas.Values[type].nProbs[valueIndex] = GetInt("prob"+type.ToString());
        }//for
        ++valueIndex;
      }//foreach

      g_Award = m_datas.Values[(int)Type.AWARDID];
      g_Reputation = m_datas.Values[(int)Type.REPUTATION];
      g_Money = m_datas.Values[(int)Type.MONEY];
      g_Item = m_datas.Values[(int)Type.ITEM];
      g_Hero = m_datas.Values[(int)Type.HERO];
      g_Rank = m_datas.Values[(int)Type.RANK];
      g_Type = m_datas.Values[(int)Type.TYPE];
      g_Element = m_datas.Values[(int)Type.ELEMENT];
      g_Peculiarity = m_datas.Values[(int)Type.PECULIARITY];
      g_Skill = m_datas.Values[(int)Type.SKILL];
      g_Level = m_datas.Values[(int)Type.LEVEL];
      g_Rate = m_datas.Values[(int)Type.RATE];
    }
  }
}
