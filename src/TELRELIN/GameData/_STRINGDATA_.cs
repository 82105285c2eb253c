/*
 * Loads the text table and keeps one entry, id 3001, as a set of banned characters. IsFilterWord
 * checks input against that set and against a range of character codes. IsReservedWord checks text
 * against a second table, _RESERVEDDATA_, whose entries are walked from id 1 upward.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace TELRELIN.GameData {
  public class _STRINGDATA_ : _GAMEDATA_<_STRINGDATA_> {
    /// <summary>
    /// Empty until Load runs. Before that, IsFilterWord only applies the code-range test.
    /// </summary>
    protected static string FilterWord = string.Empty;

    public string pString =  GetString ("text");

    /*********************************************/

    public static void Load(List<Hashtable> Data_list) {
      _GAMEDATA_<_STRINGDATA_>.Load (Data_list);
      // Entry 3001 must exist. GetData gives null for a missing id, as the reserved-word loop
      // below relies on, and reading pString from null would throw.
      _STRINGDATA_ data = _STRINGDATA_.GetData (3001);
      FilterWord = data.pString;
    }

    /// <summary>
    /// Each character of the input is checked against every character of FilterWord, so the match
    /// is on single characters and not whole words. An empty input returns false.
    /// </summary>
    public static bool IsFilterWord(string pInput) {
      char[] charValue;
      char[] wordValue;

      charValue = pInput.ToCharArray();
      wordValue = FilterWord.ToCharArray();

      foreach (char request in charValue) {
        foreach (char filterWord in wordValue) {
          if (request == filterWord) return true;
        }

        // Codes from 40960 up to but not including 61440 are also rejected, whatever FilterWord
        // holds.
        if (request >= 40960 && request < (40960 + 20480)) {
          return true;
        }
      }

      return false;
    }

    public static bool IsReservedWord(string pText, bool allowSpace = false) {
      string  reservedString = null;
      int     index = 1;
      // The scan stops at the first missing id, so entries after a gap in the ids are never
      // checked.
      for (; ; index++) {
        if (_RESERVEDDATA_.GetData ((uint)index) == null) {
          break;
        }
        reservedString = _RESERVEDDATA_.GetData ((uint)index).pString;
        // With allowSpace set, entries that are only whitespace are not compared.
        if (allowSpace && string.IsNullOrWhiteSpace (reservedString)) continue;
        // A plain substring test. An empty entry matches any text unless allowSpace skips it.
        if (pText.Contains (reservedString)) {
          return true;
        }
      }
      return false;
    }
  }

  /// <summary>
  /// A plain id-to-text table of reserved strings, read by IsReservedWord in id order starting at
  /// 1.
  /// </summary>
  public class _RESERVEDDATA_ : _GAMEDATA_<_RESERVEDDATA_> {
    public string pString =  GetString ("text");

    /*********************************************/

    public static void Load(List<Hashtable> Data_list) {
      _GAMEDATA_<_RESERVEDDATA_>.Load (Data_list);
    }
  }
}
