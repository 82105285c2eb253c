/*
 * On Awake, copies string-table entry m_uStringID into m_Label, leaving the label unchanged when
 * the entry is missing.
 */
using UnityEngine;
using TELRELIN.GameData;

public class SetLabel : MonoBehaviour
{
    public UILabel m_Label;
    public uint m_uStringID = 9999;
    void Awake()
    {
        _STRINGDATA_ Data = _GAMEDATA_<uint, _STRINGDATA_>.GetData(m_uStringID);
        if ((object)Data == null)
        {
            return;
        }

        m_Label.text = Data.pString;
    }
    
    void Start()
    {
    
    }

    void Update()
    {
    
    }
}
