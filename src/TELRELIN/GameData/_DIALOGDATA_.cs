/*
 * Holds dialog lines loaded from hashtable rows and keys them so that all lines sharing one id
 * form a contiguous key block. The static constructor installs a key function that maps an id to
 * id*65536 and numbers repeated ids upward inside that block. Load hands that function to the base
 * loader, and Range returns one block as a list. Each instance fills its fields from base getters
 * when it is built.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Text;
using TELRELIN.Util;

namespace TELRELIN
{
    namespace GameData
    {
        public class _DIALOGDATA_ : _GAMEDATA_<_DIALOGDATA_>
        {
            public _DIALOGDATA_()
            {
            }

            public enum DialogType : byte
            {
                None,
                Talk,
                Gift_Normal,
                Gift_Favorite,
                MomoHead,
                /// <summary>
                /// Follows the last real type, so its value equals the count of the members before
                /// it.
                /// </summary>
                Num
            }

            static _DIALOGDATA_()
            {
                m_qLastKey = 0;

                if (m_KeyFunc == null)
                {
                    // Adjacent rows with the same id get id*65536, then +1, +2 and so on: three
                    // rows with id 3 get 196608, 196609 and 196610. The numbering relies on rows
                    // of one id being adjacent, and an id of 0 makes the function return false.
                    // The multiplication is unchecked uint arithmetic, so ids of 65536 and above
                    // wrap.
                    m_KeyFunc = delegate(out uint key)
                    {
                        key = GetUInt("id") * 65536;
                        if (key == 0)
                            return false;

                        if (m_qLastKey / 65536 == key / 65536)
                            key = ++m_qLastKey;
                        else
                            m_qLastKey = key;

                        return true;
                    };
                }
            }

            public static void Load(List<Hashtable> Data_list)
            {
                Load(Data_list, m_KeyFunc);
            }

            public static List<_DIALOGDATA_> Range(uint id)
            {
                // Covers the whole 65536-key block of one id, which holds every key the key
                // function can give that id.
                return RangeData(id * 65536, id * 65536 + 65535);
            }

            private static uint m_qLastKey;
            public const int POS_LEFT = 1;
            public const int POS_RIGHT = 2;
            public const int POS_CENTER = 3;
            protected static KeyFunc m_KeyFunc;

            // Data
            public uint uGroup = GetUInt("id");
            public string pTitle = GetString("title");
            public string pBackground = GetString("background");
            public string pAtlas = GetString("atlas");
            public string pSprite = GetString("sprite");
            public string pName = GetString("name");
            public string pText = GetString("text");
            public string pVoice = string.Empty;
        }
    }
}
