/*
 * Fills a label from a string-table format: SetData lists the book names of the given vestige ids,
 * one per line, and SetString appends a newline to the given text.
 */
using UnityEngine;
using TELRELIN.GameData;

public class OpenPointControl : MonoBehaviour
{
    public ChangeBackground m_ChangeBackground;
    public UILabel m_OpenPointLabel;
    public void SetData(uint[] Vestiges)
    {
        int index = 0;
        string Show = string.Empty;
        foreach (uint Vestige in Vestiges)
        {
            _VESTIGESDATA_ Data = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(Vestige);
            // Ids with no entry are skipped, so they add no line to the list.
            if (Data != null)
            {
                Show += Data.pBookName + "\n";
                index++;
            }
        }

        m_OpenPointLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(182).pString, Show);
    }
    public void SetString(string Show)
    {
        Show += "\n";
        m_OpenPointLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(199).pString, Show);
    }


}
