/*
 * Marks one page of an AdventurerBook and reports its page number to a subscriber when clicked.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.GameData.XmlData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.LoginData;
using UnityEngine;


    public class PagePoint : MonoBehaviour
    {
        public int m_nPage;
        public AdventurerBook m_AdventurerBook;
        [HideInInspector]
        public Click m_Click;

        [HideInInspector]
        public delegate void Click(int Page);

        private void BtnClick()
        {
            // Nothing happens until a handler is assigned; m_nPage is passed unchanged.
            if (m_Click != null)
            {
                m_Click(m_nPage);
            }
        }
    }
