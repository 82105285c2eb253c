/*
 * Holds an AdventurerBook reference and a float position for other components to read; it has no
 * behaviour of its own.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.GameData.XmlData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.LoginData;
using UnityEngine;


    public class PageBtnOnControll : MonoBehaviour
    {
        public AdventurerBook m_AdventurerBook;

        public float m_fLastPointPos;
    }
