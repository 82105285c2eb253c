/*
 * Applies server replies to the client's main-screen state. Each public M2C_ method takes either a
 * decoded reply or a raw ProtocolBase whose Data it unpacks itself. Most of them write the reply
 * into the shared GData.PlayerParams store, then refresh MainScreenControll and whichever window
 * m_MainScreenControll.m_NowWnd currently holds, picked by runtime type tests. Screen changes use
 * the same steps each time: m_NextWnd and m_NextAction are filled in, then NextStep is called.
 * OnAddTask builds the main screen hidden and M2C_SelfData loads and shows it; most handlers use
 * m_MainScreenControll without a null check, so they expect it to be set by then.
 */
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Oblefen.Tasks
{
    /// <summary>
    /// A Task registered as TaskType.MainTask. It owns the single main-screen object and receives
    /// the server replies that change player data or the open window.
    /// </summary>
    public class MainTask : Task
    {
        public const int Message_Protocol = 23000;
        /// <summary>
        /// The main-screen controller, set by ShowMainScreen and destroyed in OnRelease. Nearly
        /// every handler reads m_NowWnd, m_WndStack or the battle fields through it.
        /// </summary>
        public MainScreenControll m_MainScreenControll;

        /// <summary>
        /// Per-frame callback run from LateUpdate. OnAddTask points it at D_ConnectIDLEUpDate, and
        /// that method sets it to null once no NetworkTask can be found, which stops the polling
        /// for good.
        /// </summary>
        private delegateMethod m_lateUpdateHandler;


        /// <summary>
        /// The task type is fixed to TaskType.MainTask; only the scheduling priority comes from the
        /// caller.
        /// </summary>
        public MainTask(int priority)
            : base(TaskType.MainTask, priority)
        {
        }

        /// <summary>
        /// Order matters here. The LateUpdate callback is set up first, then a Switching is created
        /// with false, then the main screen is instantiated, and only after that can its GameObject
        /// be switched off.
        /// </summary>
        public override void OnAddTask()
        {
            m_lateUpdateHandler = D_ConnectIDLEUpDate;

            Switching.CreateSwitching(false);

            this.ShowMainScreen();
            // The screen stays hidden until M2C_SelfData has loaded the player's data into it and
            // reactivates it. This line requires ShowMainScreen to have assigned
            // m_MainScreenControll.
            m_MainScreenControll.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the whole main-screen GameObject together with its child windows. The null
        /// check covers the case where ShowMainScreen never assigned the controller.
        /// </summary>
        public override void OnRelease()
        {
            if (m_MainScreenControll != null)
            {
                GameObject.Destroy(m_MainScreenControll.gameObject);
            }
        }

        /// <summary>
        /// Runs whatever m_lateUpdateHandler holds. Once D_ConnectIDLEUpDate has cleared it, this
        /// becomes a no-op for the rest of the task's life.
        /// </summary>
        public override void LateUpdate()
        {
            if (m_lateUpdateHandler != null)
            {
                m_lateUpdateHandler();
            }
        }

        /// <summary>
        /// Looks up the NetworkTask from GData each frame and reads its ConnectStatus. The result
        /// changes nothing here except when the task is missing.
        /// </summary>
        private void D_ConnectIDLEUpDate()
        {
            NetworkTask networktask = GData.GetTask(TaskType.NetworkTask) as NetworkTask;

            if (networktask == null)
            {
                // With no network task, the handler is dropped, so LateUpdate stops calling this
                // method and the lookup is not repeated on later frames.
                m_lateUpdateHandler = null;
                return;
            }

            // Every ConnectStatus case listed ends in a plain break, so for any status the handler
            // stays installed and runs again next frame.
            switch (networktask.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                case ConnectStatus.Connecting:
                case ConnectStatus.Connected:
                    break;

                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    break;
            }
        }

        /// <summary>
        /// Returns null for every message passed through the generic task channel. Server replies
        /// reach this task through the typed M2C_ methods instead.
        /// </summary>
        public override object HandleMessage(TELRELIN.Tasks.Base.Message msg)
        {
            return null;
        }

        /// <summary>
        /// Stores the player's full self data and then makes sure a main screen exists before
        /// loading that data into it.
        /// </summary>
        public void M2C_SelfData(M2C_SelfData recvparam)
        {
            GData.PlayerParams.LoadSelfData(recvparam);
            // Recreates the screen if OnRelease or a failed ShowMainScreen left the controller
            // null, so the LoadSelfData call below has a target.
            if (m_MainScreenControll == null)
                this.ShowMainScreen();

            m_MainScreenControll.LoadSelfData();
            // This is the point where the screen hidden by OnAddTask becomes visible.
            m_MainScreenControll.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hands the mail list straight to PlayerParams; no window is refreshed here.
        /// </summary>
        public void M2C_PlayerMail(M2C_PlayerMail recvparam)
        {
            GData.PlayerParams.LoadMail(recvparam.playerMailDBData);
        }

        /// <summary>
        /// Marks one mail as read, then refreshes unread counters on the main page or friend
        /// window, and passes the mail to an open mail-list window.
        /// </summary>
        public void M2C_ReadMail(M2C_ReadMail recvparam)
        {
            M2C_DB_MAIL_DATA mail = null;

            // TryGetValue leaves mail as null when the id is unknown. The local mail cache is then
            // untouched, but the counters below are still refreshed.
            if (GData.PlayerParams.m_Mails.TryGetValue(recvparam.UniqID, out mail) == true)
            {
                mail.SetRead(true);
            }

            // These two type tests are independent ifs, not else-ifs. At most one can match,
            // because m_NowWnd holds a single window.
            if (m_MainScreenControll.m_NowWnd is MainPageWndControl)
            {
                ((MainPageWndControl)m_MainScreenControll.m_NowWnd).SetMailCount();
            }
            if (m_MainScreenControll.m_NowWnd is FriendWndControll)
            {
                ((FriendWndControll)m_MainScreenControll.m_NowWnd).SetNewsIcon();
            }

            // The mail window only gets the reply when the mail was found locally, so
            // ReceiveMailControll.M2C_ReadMail never receives a null mail from here.
            if (mail != null)
            {
                if (m_MainScreenControll.m_NowWnd is ReceiveMailControll)
                {
                    ((ReceiveMailControll)m_MainScreenControll.m_NowWnd).M2C_ReadMail(recvparam, mail);
                }
            }
        }

        /// <summary>
        /// Overwrites the cached resources and reloads the main screen's self data so the displayed
        /// values follow.
        /// </summary>
        public void M2C_Resources(M2C_Resources recvparam)
        {
            GData.PlayerParams.LoadResources(recvparam);
            m_MainScreenControll.LoadSelfData();
        }

        /// <summary>
        /// Shows a text notice from the server in a CommonAskWnd. The text is string-table entry
        /// uNoteID, formatted with recvparam.Params.
        /// </summary>
        public void M2C_Note(M2C_Note recvparam)
        {
            _STRINGDATA_ note = _GAMEDATA_<uint, _STRINGDATA_>.GetData(recvparam.uNoteID);

            // If the string id is unknown and there are no parameters, there is nothing to show,
            // so the notice is dropped silently.
            if (note == null && recvparam.Params.Length <= 0)
                return;

            // With a missing string but some parameters, the fallback format "{0}" prints only the
            // first parameter; for example, Params {"abc", 5} shows "abc". bShowTitle picks string
            // 1011 as the title; otherwise the title is a single space. IsCancel serves as both
            // callbacks.
            if (recvparam.bShowTitle == true)
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, string.Format((note != null ? note.pString : "{0}"), recvparam.Params), this.IsCancel, this.IsCancel);
            else
                CommonAskWnd.CreateCommonAskWnd(" ", string.Format((note != null ? note.pString : "{0}"), recvparam.Params), this.IsCancel, this.IsCancel);
        }

        /// <summary>
        /// Applies an in-app purchase result: points, resources and heroes are updated first, then
        /// the cost value, then the screen, and only then is the notice shown.
        /// </summary>
        public void M2C_IabNote(M2C_IabNote recvparam)
        {
            GData.PlayerParams.LoadPoints(recvparam.Points);
            GData.PlayerParams.LoadResources(recvparam.Resources);

            foreach (DB_HERO_DATA indata in recvparam.heros)
            {
                // Remove followed by Add replaces an existing hero with the same uniqID or inserts
                // a new one. If a uniqID appears twice in the batch, the later entry wins.
                GData.PlayerParams.m_Heros.Remove(indata.uniqID);
                GData.PlayerParams.m_Heros.Add(indata.uniqID, indata);
            }

            GData.PlayerParams.m_CostOnPoint = recvparam.uCostPrice;

            if (m_MainScreenControll != null)
            {
                m_MainScreenControll.LoadSelfData();
                m_MainScreenControll.UpdatePlayer();
            }

            // The notice logic matches M2C_Note, including the "{0}" fallback and string 1011 as
            // the title.
            _STRINGDATA_ note = _GAMEDATA_<uint, _STRINGDATA_>.GetData(recvparam.uNoteID);

            if (note == null && recvparam.Params.Length <= 0)
                return;

            if (recvparam.bShowTitle == true)
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, string.Format((note != null ? note.pString : "{0}"), recvparam.Params), this.IsCancel, this.IsCancel);
            else
                CommonAskWnd.CreateCommonAskWnd(" ", string.Format((note != null ? note.pString : "{0}"), recvparam.Params), this.IsCancel, this.IsCancel);

            // Hides the purchase window's m_Mask once the reply has been applied, so that window
            // becomes interactive again.
            if (m_MainScreenControll.m_NowWnd is BuyPointControll)
            {
                ((BuyPointControll)m_MainScreenControll.m_NowWnd).m_Mask.SetActive(false);
            }
        }

        /// <summary>
        /// Callback handed to CommonAskWnd for both buttons; it returns true in every case.
        /// </summary>
        private bool IsCancel()
        {
            return true;
        }

        /// <summary>
        /// Replaces heroes in two passes: the first loop removes every incoming uniqID, the second
        /// adds each one back and makes sure a hero-book entry exists for its heroID.
        /// </summary>
        public void M2C_Heros(M2C_Heros recvparam)
        {
            // Removing everything first means the ContainsKey check below only skips duplicates
            // within this same batch. For two entries with the same uniqID, the first one is kept.
            foreach (DB_HERO_DATA outdata in recvparam.heros)
            {
                GData.PlayerParams.m_Heros.Remove(outdata.uniqID);
            }

            foreach (DB_HERO_DATA indata in recvparam.heros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(indata.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(indata.uniqID, indata);
                }

                // A new book entry is created with DB_HEROBOOK_DATA.CreateHeroBook only for
                // heroIDs not seen before; existing book entries are left unchanged.
                if (GData.PlayerParams.m_HeroBookList.ContainsKey(indata.heroID) == false)
                {
                    GData.PlayerParams.m_HeroBookList.Add(indata.heroID, DB_HEROBOOK_DATA.CreateHeroBook(indata.heroID));
                }
            }

            if (m_MainScreenControll != null)
            {
                m_MainScreenControll.LoadSelfData();
            }
        }

        /// <summary>
        /// Merges the item list through UpdateItemData and reloads the screen when one exists.
        /// </summary>
        public void M2C_Items(M2C_Items recvparam)
        {
            GData.PlayerParams.UpdateItemData(recvparam.items);

            if (m_MainScreenControll != null)
            {
                m_MainScreenControll.LoadSelfData();
            }
        }

        /// <summary>
        /// Unpacks the PVP battle history and replaces the cached list with a fresh List built from
        /// the reply's array.
        /// </summary>
        public void M2C_GetPVPRecord(ProtocolBase protocol)
        {
            M2C_GetPVPRecord protocolRecv = new M2C_GetPVPRecord();
            // Unpack fills the new object from the raw Data bytes; every ProtocolBase handler in
            // this class starts this way.
            protocolRecv.Unpack(protocol.Data);

            // ToList copies the array into a new list, which lets M2C_PVPBattleResult call Add on
            // it later.
            GData.PlayerParams.m_PVPRecords = protocolRecv.PVPRecords.ToList();

            if (m_MainScreenControll.m_NowWnd is PVPWndControl)
            {
                ((PVPWndControl)m_MainScreenControll.m_NowWnd).BattleLogResponse();
            }
        }

        /// <summary>
        /// Applies a PVP shop purchase. The PVP point total is set to the server's value, new
        /// heroes are added, and items are merged only when some were sent.
        /// </summary>
        public void M2C_PVPBuySomething(ProtocolBase protocol)
        {
            M2C_PVPBuySomething protocolRecv = new M2C_PVPBuySomething();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_lPVP_Point = protocolRecv.PVP_Point;

            // Heroes already present are kept as they are; only unknown uniqIDs are added.
            foreach (DB_HERO_DATA heroData in protocolRecv.Heros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(heroData.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(heroData.uniqID, heroData);
                }
            }

            // An empty Items array skips UpdateItemData completely.
            if (protocolRecv.Items.Length > 0)
                GData.PlayerParams.UpdateItemData(protocolRecv.Items);

            if (m_MainScreenControll.m_NowWnd is PVPShopListControll)
            {
                ((PVPShopListControll)m_MainScreenControll.m_NowWnd).ShopSetClickResponse();
            }
        }

        /// <summary>
        /// Applies the reply that resets the PVP timer: points reload and m_PVP.UpdateTime is set
        /// to zero before the rival window is told.
        /// </summary>
        public void M2C_PVPTimeResult(ProtocolBase protocol)
        {
            M2C_PVPTimeResult protocolRecv = new M2C_PVPTimeResult();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.LoadPoints(protocolRecv.Points);
            // Zeroing UpdateTime on the stored m_PVP object is the local part of the reset;
            // ReserPVPTimeResponse then runs with the cleared value.
            GData.PlayerParams.m_PVP.UpdateTime = 0;

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is PVPRivalControl)
            {
                ((PVPRivalControl)m_MainScreenControll.m_NowWnd).ReserPVPTimeResponse();
            }
        }

        /// <summary>
        /// Replaces the player's PVP data and records when it was fetched, then either answers the
        /// map window or leaves the current window.
        /// </summary>
        public void M2C_GetSelfPVP(ProtocolBase protocol)
        {
            M2C_GetSelfPVP protocolRecv = new M2C_GetSelfPVP();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_PVP = protocolRecv.PVPData;
            // The fetch time is the local clock in DateTime ticks, stored in slot 0 of
            // m_PVPReflashTime.
            GData.PlayerParams.m_PVPReflashTime[0] = DateTime.Now.Ticks;

            if (m_MainScreenControll.m_NowWnd is VestigesMapControll)
            {
                ((VestigesMapControll)m_MainScreenControll.m_NowWnd).GetSelfPVPResponse();
            }
            else if (m_MainScreenControll.m_NowWnd is BaseWnd)
            {
                // For any other BaseWnd, the Grayscale effect is removed from GData.m_CameraTalk
                // if it is present. The same teardown is used in M2C_PVPBattleResult and
                // M2C_BattleFinish.
                bool ishCheck = GData.m_CameraTalk.GetComponent<Grayscale>() != null;

                if (ishCheck)
                {
                    GameObject.Destroy(GData.m_CameraTalk.GetComponent<Grayscale>());
                }

                // After the switching effect, the battle flag is cleared and a BACK step is queued
                // and run. Unused assets are then released and a GC pass is forced, with
                // m_bNeedUnloadAssets cleared first.
                Switching.CreateSwitching();

                this.m_MainScreenControll.m_IsBattle = false;
                this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
                this.m_MainScreenControll.NextStep();
                this.m_MainScreenControll.m_bNeedUnloadAssets = false;

                // Resources.UnloadUnusedAssets frees assets no longer referenced after the window
                // change, and GC.Collect reclaims managed objects straight away.
                Resources.UnloadUnusedAssets();
                GC.Collect();

                m_MainScreenControll.OnMusic();
            }
        }

        /// <summary>
        /// Stores the saved PVP team data and tells whichever team-organize window is open, defence
        /// or attack, that the save succeeded.
        /// </summary>
        public void M2C_PVPSaveTeam(ProtocolBase protocol)
        {
            M2C_PVPSaveTeam protocolRecv = new M2C_PVPSaveTeam();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_PVP = protocolRecv.SaveData;

            if (m_MainScreenControll.m_NowWnd is PVPDefOrganizeControl)
            {
                ((PVPDefOrganizeControl)m_MainScreenControll.m_NowWnd).SaveDefTeamResponse();
            }
            else if (m_MainScreenControll.m_NowWnd is PVPBattleOrganizeControl)
            {
                ((PVPBattleOrganizeControl)m_MainScreenControll.m_NowWnd).SaveAtkTeamResponse();
            }
        }

        /// <summary>
        /// Replaces the rival list with a copy of the reply's array and, on the PVP window, reports
        /// the result through BattleResponse.
        /// </summary>
        public void M2C_GetRivals(ProtocolBase protocol)
        {
            M2C_GetRivals protocolRecv = new M2C_GetRivals();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_PVPRivals = protocolRecv.Rivals.ToList();

            if (m_MainScreenControll.m_NowWnd is PVPWndControl)
            {
                ((PVPWndControl)m_MainScreenControll.m_NowWnd).BattleResponse();
            }
        }

        /// <summary>
        /// Starts a PVP battle using point-table entry 5000 for its point data. m_PVP is stored
        /// before that lookup, so it is updated even when the entry is missing and the method
        /// returns early.
        /// </summary>
        public void M2C_PVPCreateBattle(ProtocolBase protocol)
        {
            M2C_PVPCreateBattle protocolRecv = new M2C_PVPCreateBattle();
            protocolRecv.Unpack(protocol.Data);
            GData.PlayerParams.m_PVP = protocolRecv.SelfPVP;

            // _GAMEDATA_ lookups return null for an unknown key here, which the following check
            // relies on.
            _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(5000);

            if (point == null)
                return;

            // Assets are unloaded and memory collected before the battle window is created, so the
            // release happens while the old window is still current.
            this.m_MainScreenControll.m_bNeedUnloadAssets = false;
            Resources.UnloadUnusedAssets();
            GC.Collect();
            Switching.CreateSwitching();

            // A dialog is opened first when the point defines uBeforeDialog1 greater than zero.
            if (point.uBeforeDialog1 > 0)
                DialogWnd.CreateDialogWnd(point.uBeforeDialog1, true);

            // Both blocks run only once flag bit 0x00000001 is set; M2C_FinishTutorial is where
            // that bit is turned on. The point record is replaced by Remove then Add, keyed by its
            // point.
            if ((GData.PlayerParams.m_uFlag & 0x00000001) != 0)
            {
                GData.PlayerParams.m_PointRecords.Remove(protocolRecv.Battle.PointRecord.point);
                GData.PlayerParams.m_PointRecords.Add(protocolRecv.Battle.PointRecord.point, protocolRecv.Battle.PointRecord);
            }
            if ((GData.PlayerParams.m_uFlag & 0x00000001) != 0)
            {
                GData.PlayerParams.LoadResources(protocolRecv.Battle.Resource);
            }

            // The battle window is parented under the main screen and created inactive. It gets
            // the point data and battle data, is queued as m_NextWnd with LOAD_NEXT_WND, and is
            // loaded by NextStep.
            this.m_MainScreenControll.m_IsBattle = true;
            this.m_MainScreenControll.m_uBattlePoint = 5000;
            BattleWnd battlewnd = BattleWnd.Create();
            battlewnd.transform.parent = this.m_MainScreenControll.transform;
            battlewnd.gameObject.SetActive(false);
            battlewnd.m_PointData = point;
            battlewnd.m_CreateBattle = protocolRecv.Battle;
            this.m_MainScreenControll.m_NextWnd = battlewnd;
            this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            this.m_MainScreenControll.NextStep();
            // PVPBattleStart is called after NextStep, once the new window has been queued and
            // stepped to.
            this.m_MainScreenControll.PVPBattleStart();

            m_MainScreenControll.UpdatePlayer();

            m_MainScreenControll.OnMusic();
        }

        /// <summary>
        /// Applies a finished PVP battle. Rivals are cleared, PVP data and history are updated, the
        /// battle window is left, and a result window is queued through CalculationWnd.
        /// </summary>
        public void M2C_PVPBattleResult(ProtocolBase protocol)
        {
            M2C_PVPBattleResult protocolRecv = new M2C_PVPBattleResult();
            protocolRecv.Unpack(protocol.Data);

            // Clearing the rival list means the next rival request starts from an empty list.
            GData.PlayerParams.m_PVPRivals.Clear();
            GData.PlayerParams.m_PVP = protocolRecv.PVPSelfData;
            // On a win m_PVP is set again below.
            GData.PlayerParams.m_PVPRecords.Add(protocolRecv.PVPRecord);

            // On a loss, the Grayscale camera effect is removed before switching. On a win,
            // resources reload only when sent, and PVPSelfData is applied again only when it is
            // not null.
            if (protocolRecv.IsLose)
            {
                bool ishCheck = GData.m_CameraTalk.GetComponent<Grayscale>() != null;

                if (ishCheck)
                {
                    GameObject.Destroy(GData.m_CameraTalk.GetComponent<Grayscale>());
                }

                Switching.CreateSwitching();
            }
            else
            {
                Switching.CreateSwitching();

                if (protocolRecv.BattleResult.resources != null)
                {
                    GData.PlayerParams.LoadResources(protocolRecv.BattleResult.resources);
                }

                if (protocolRecv.PVPSelfData != null)
                {
                    GData.PlayerParams.m_PVP = protocolRecv.PVPSelfData;
                }

                m_MainScreenControll.UpdatePlayer();
            }

            // The BACK step runs only when the battle window is current. In every case a
            // CalculationWnd is created afterwards and loaded as the next window.
            if (m_MainScreenControll.m_NowWnd is BattleWnd)
            {
                this.m_MainScreenControll.m_IsBattle = false;
                this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
                this.m_MainScreenControll.NextStep();
                this.m_MainScreenControll.m_bNeedUnloadAssets = false;

                Resources.UnloadUnusedAssets();
                GC.Collect();
            }

            // CreateCalculationWnd sets CalculationWnd.g_Instance, and that instance is what gets
            // queued as m_NextWnd on the next line.
            CalculationWnd.CreateCalculationWnd(protocolRecv.BattleResult, m_MainScreenControll);
            m_MainScreenControll.m_NextWnd = CalculationWnd.g_Instance;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            this.m_MainScreenControll.NextStep();
            m_MainScreenControll.OnMusic();
        }

        /// <summary>
        /// Starts a normal battle at the point given by the server. Nothing is changed when a
        /// battle window is already current or the point data is missing.
        /// </summary>
        public void M2C_CreateBattle(M2C_CreateBattle protocol)
        {
            // This early return stops a second battle window from being created while a BattleWnd
            // is m_NowWnd.
            if (m_MainScreenControll.m_NowWnd is BattleWnd)
                return;

            _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(protocol.point);

            // This return comes before any state change, so an unknown point leaves PlayerParams
            // untouched.
            if (point == null)
                return;

            this.m_MainScreenControll.m_bNeedUnloadAssets = false;
            Resources.UnloadUnusedAssets();
            GC.Collect();
            Switching.CreateSwitching();

            // Reads team slot nTeam * 4, the first slot of that team when m_Team is grouped in
            // fours; for example, nTeam 2 reads index 8. If that slot is non-zero and differs from
            // m_lLeader, it becomes the leader and the team index is saved to PlayerPrefs.
            if (GData.PlayerParams.m_Team[protocol.nTeam * 4] != 0 && GData.PlayerParams.m_lLeader != GData.PlayerParams.m_Team[protocol.nTeam * 4])
            {
                // The PlayerPrefs "Leader" key stores the team index, not the hero id copied into
                // m_lLeader.
                PlayerPrefs.SetInt("Leader", protocol.nTeam);
                GData.PlayerParams.m_lLeader = GData.PlayerParams.m_Team[protocol.nTeam * 4];
                m_MainScreenControll.SetLeaderIcon();
            }
            if (GData.PlayerParams.m_Friends.ContainsKey(protocol.FriendID))
            {
                // The friend's ColdTime is set one hour after GData.ServerTime, and only when
                // FriendID is a known friend.
                GData.PlayerParams.m_Friends[protocol.FriendID].ColdTime = GData.ServerTime.AddHours(1);
            }

            if (point.uBeforeDialog1 > 0)
                DialogWnd.CreateDialogWnd(point.uBeforeDialog1, true);

            if ((GData.PlayerParams.m_uFlag & 0x00000001) != 0)
            {
                GData.PlayerParams.m_PointRecords.Remove(protocol.PointRecord.point);
                GData.PlayerParams.m_PointRecords.Add(protocol.PointRecord.point, protocol.PointRecord);
            }
            if ((GData.PlayerParams.m_uFlag & 0x00000001) != 0)
            {
                GData.PlayerParams.LoadResources(protocol.Resource);
            }

            // Inclusive range check: point 7000 and 7999 both match, 8000 does not. The matching
            // reply's LimitPointData overwrites the entry at its Vestiges_id.
            if (protocol.point >= 7000 && protocol.point <= 7999)
            {
                GData.PlayerParams.m_LiminPointData[protocol.LimitPointData.Vestiges_id] = protocol.LimitPointData; // 重新設定之惑關卡資料
            }

            // Same queue-then-step pattern as M2C_PVPCreateBattle, except the window stays active
            // and m_NowType is taken from the reply. BattleStart runs after NextStep.
            this.m_MainScreenControll.m_IsBattle = true;
            this.m_MainScreenControll.m_uBattlePoint = protocol.point;
            BattleWnd battlewnd = BattleWnd.Create();
            battlewnd.transform.parent = this.m_MainScreenControll.transform;

            battlewnd.m_PointData = point;
            battlewnd.m_NowType = (_POINTDATA_.Type)protocol.NowType;
            battlewnd.m_CreateBattle = protocol;
            this.m_MainScreenControll.m_NextWnd = battlewnd;
            this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            this.m_MainScreenControll.NextStep();

            this.m_MainScreenControll.BattleStart();

            m_MainScreenControll.UpdatePlayer();

            m_MainScreenControll.OnMusic();
        }

        /// <summary>
        /// Applies a battle result. Optional parts are applied only when present: resources, map,
        /// point record and limit-point data. The battle window is then replaced by a
        /// CalculationWnd.
        /// </summary>
        public void M2C_BattleResult(M2C_BattleResult recvparam)
        {
            Switching.CreateSwitching();

            if (recvparam.resources != null)
            {
                GData.PlayerParams.LoadResources(recvparam.resources);
            }

            if (recvparam.map != null)
            {
                GData.PlayerParams.LoadMapData(recvparam.map, recvparam.mapN, recvparam.mapH);
            }

            if (recvparam.point_record != null)
            {
                GData.PlayerParams.m_PointRecords.Remove(recvparam.point_record.point);
                GData.PlayerParams.m_PointRecords.Add(recvparam.point_record.point, recvparam.point_record);
            }


            // A UniqueID of zero counts as "no limit-point data", so the stored entry for that
            // Vestiges_id is kept.
            if (recvparam.LimitPointData.UniqueID != 0)
            {
                GData.PlayerParams.m_LiminPointData[recvparam.LimitPointData.Vestiges_id] = recvparam.LimitPointData; // 重新設定之惑關卡資料
            }

            // 當前卡號已經通過，且已經通關，而且對方已經沒有紀錄時，解除與該格子的連線
            if (recvparam.point >= 7000 && recvparam.point <= 7999 && 
                this.m_MainScreenControll.m_NowWnd is BattleWnd &&
                ((BattleWnd)this.m_MainScreenControll.m_NowWnd).m_BattleAI.GetWinnder() == BattleAI.Winner.Own && 
                recvparam.PointData.uOpen == 0 && 
                recvparam.LimitPointData.LimitPointRecords.Length == 0)
            {
                // Pops the top entry of m_WndStack and destroys its GameObject. This runs only
                // when every condition above holds.
                BaseWnd pop = m_MainScreenControll.m_WndStack.Pop();

                if (pop.gameObject != null)
                {
                    GameObject.Destroy(pop.gameObject);
                }
            }

            m_MainScreenControll.UpdatePlayer();

            m_MainScreenControll.SetNewAwardIcon();

            // If the battle window is current, it is destroyed directly and
            // CalculationWnd.g_Instance is assigned to m_NowWnd without a NextStep. The other two
            // branches go through LOAD_NEXT_WND and NextStep.
            if (this.m_MainScreenControll.m_NowWnd is BattleWnd)
            {
                GameObject.Destroy(this.m_MainScreenControll.m_NowWnd.gameObject);

                this.m_MainScreenControll.m_IsBattle = false;
                CalculationWnd.CreateCalculationWnd(recvparam, m_MainScreenControll);
                this.m_MainScreenControll.m_NowWnd = CalculationWnd.g_Instance;
            }
            else if (this.m_MainScreenControll.m_NowWnd is VestigesPointControll)
            {
                // The VestigesPointControll branch and the final else branch run the same three
                // steps.
                CalculationWnd.CreateCalculationWnd(recvparam, m_MainScreenControll);
                this.m_MainScreenControll.m_NextWnd = CalculationWnd.g_Instance;
                this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
                this.m_MainScreenControll.NextStep();
            }
            else
            {
                CalculationWnd.CreateCalculationWnd(recvparam, m_MainScreenControll);
                this.m_MainScreenControll.m_NextWnd = CalculationWnd.g_Instance;
                this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
                this.m_MainScreenControll.NextStep();
            }


            m_MainScreenControll.OnMusic();
        }

        /// <summary>
        /// Ends a battle. The talk camera's Grayscale effect is removed and a switching effect
        /// started; if a BattleWnd is current, it is left via a BACK step with asset unload. Music
        /// is restarted in every case.
        /// </summary>
        public void M2C_BattleFinish(M2C_BattleFinish recvparam)
        {
            bool ishCheck = GData.m_CameraTalk.GetComponent<Grayscale>() != null;

            if (ishCheck)
            {
                GameObject.Destroy(GData.m_CameraTalk.GetComponent<Grayscale>());
            }

            Switching.CreateSwitching();
            if (m_MainScreenControll.m_NowWnd is BattleWnd)
            {
                if (((BattleWnd)m_MainScreenControll.m_NowWnd).m_BattleAI.GetWinnder() == BattleAI.Winner.Own)
                {
                    // After a win at a point whose uGroup is 4000, the GetWorldBoss entry is
                    // removed from m_Activities when one exists, and the top of m_WndStack is
                    // popped and destroyed.
                    if (((BattleWnd)m_MainScreenControll.m_NowWnd).m_PointData.uGroup == 4000)
                    {
                        // 世界王戰鬥有獲得勝利
                        DB_ACTIVITY_DATA worldBoss = GData.PlayerParams.GetWorldBoss();

                        if (worldBoss != null)
                        {
                            GData.PlayerParams.m_Activities.Remove(worldBoss);
                        }

                        BaseWnd pop = m_MainScreenControll.m_WndStack.Pop();

                        if (pop.gameObject != null)
                        {
                            GameObject.Destroy(pop.gameObject);
                        }
                    }
                }

                // The BACK step and the asset unload run for any BattleWnd, whether the own side
                // won or not.
                this.m_MainScreenControll.m_IsBattle = false;
                this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
                this.m_MainScreenControll.NextStep();
                this.m_MainScreenControll.m_bNeedUnloadAssets = false;

                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
            m_MainScreenControll.OnMusic();
        }

        /// <summary>
        /// Stores the guild and member data first, then leaves the battle window or refreshes
        /// GuildBossSet. A failure notice (string 1296) is shown after music restarts.
        /// </summary>
        public void M2C_GuildBossBattleFinish(M2C_GuildBossBattleFinish recvparam)
        {
            GData.PlayerParams.m_Member = recvparam.Member;
            GData.PlayerParams.m_Guild = recvparam.Guild;

            if (m_MainScreenControll.m_NowWnd is BattleWnd)
            {
                this.m_MainScreenControll.m_IsBattle = false;
                this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
                this.m_MainScreenControll.NextStep();
                this.m_MainScreenControll.m_bNeedUnloadAssets = false;

                Resources.UnloadUnusedAssets();
                GC.Collect();
            }
            else if (m_MainScreenControll.m_NowWnd is GuildBossSet)
            {
                ((GuildBossSet)MainScreenControll.g_Instance.m_NowWnd).RefreshResponse();
            }

            m_MainScreenControll.OnMusic();

            // The stored data and window change above already apply when isSuccess is false; this
            // branch only adds the notice.
            if (recvparam.isSuccess == false)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1296).pString, null, null);
                return;
            }
        }

        /// <summary>
        /// Replaces the whole flag word. This can set or clear bit 0x00000001, which the battle
        /// handlers test.
        /// </summary>
        public void M2C_ModifyFlag(M2C_ModifyFlag recvparam)
        {
            GData.PlayerParams.m_uFlag = recvparam.flag;
        }

        /// <summary>
        /// Reloads points and redraws the player header.
        /// </summary>
        public void M2C_UpdatePoint(M2C_UpdatePoint recvparam)
        {
            GData.PlayerParams.LoadPoints(recvparam);

            this.m_MainScreenControll.UpdatePlayer();
        }

        /// <summary>
        /// Hands the government list to LoadGovernment with no window refresh.
        /// </summary>
        public void M2C_Government(M2C_Government recvparam)
        {
            GData.PlayerParams.LoadGovernment(recvparam.governmentlist);
        }

        /// <summary>
        /// Applies a periodic batch of new friends, friend requests, mails, governments and
        /// activities, then refreshes the marquee and counters when the main screen instance
        /// exists.
        /// </summary>
        public void M2C_ReloadBase(M2C_ReloadBase protocol)
        {
            foreach (var friend in protocol.new_friends)
            {
                // A new friend is first removed from the pending request list, so it is not listed
                // both as a request and as a friend.
                GData.PlayerParams.m_CheckFriendList.Remove(friend.pFriendID);
                GData.PlayerParams.AddFriend(friend);
            }
            GData.PlayerParams.AddCheckFriendList(protocol.new_check_friends);
            GData.PlayerParams.AddMail(protocol.new_mails);
            // Governments and activities are passed on only when the arrays are non-empty, so an
            // empty batch leaves the loaded lists as they are.
            if(protocol.new_governments.Length>0)
                GData.PlayerParams.LoadGovernment(protocol.new_governments);
            if(protocol.new_activities.Length>0)
                GData.PlayerParams.LoadActivity(protocol.new_activities);

            // Guarded by MainScreenControll.g_Instance, but the MainPageWndControl test reads
            // m_MainScreenControll, so both need to be set on this path.
            if (MainScreenControll.g_Instance != null)
            {
                MainScreenControll.g_Instance.UpdataMarquee();
                if (m_MainScreenControll.m_NowWnd is MainPageWndControl)
                {
                    ((MainPageWndControl)m_MainScreenControll.m_NowWnd).SetMailCount();
                }
                if (MainScreenControll.g_Instance.m_NowWnd is FriendWndControll)
                {
                    (MainScreenControll.g_Instance.m_NowWnd as FriendWndControll).SetNewsIcon();
                }
            }
        }

        /// <summary>
        /// Forwards a friend search result to the open search or member-list window. No
        /// PlayerParams data is stored.
        /// </summary>
        public void M2C_FriendIDSearch(M2C_FriendIDSearch recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is IDSearchControll)
            {
                // Builds a friend record from name, id, leader, login time and level. Other fields
                // keep their defaults. The MemberListPageControl branch builds the same record.
                M2C_DB_FRIEND_DATA friend = new M2C_DB_FRIEND_DATA();
                friend.pFriendName = recvparam.name;
                friend.pFriendID = recvparam.invite_id;
                friend.Leader = recvparam.Leader;
                friend.lLoginTime = recvparam.login_time;
                friend.cLevel = recvparam.level;

                ((IDSearchControll)m_MainScreenControll.m_NowWnd).SearchResponse(friend);
            }
            else if (m_MainScreenControll.m_NowWnd is MemberListPageControl)
            {
                M2C_DB_FRIEND_DATA friend = new M2C_DB_FRIEND_DATA();
                friend.pFriendName = recvparam.name;
                friend.pFriendID = recvparam.invite_id;
                friend.Leader = recvparam.Leader;
                friend.lLoginTime = recvparam.login_time;
                friend.cLevel = recvparam.level;

                ((MemberListPageControl)m_MainScreenControll.m_NowWnd).SearchResponse(friend);
            }
        }

        /// <summary>
        /// Passes the success flag and server message to whichever of the three windows is open.
        /// The friend-request icon is refreshed regardless of the window.
        /// </summary>
        public void M2C_AddFriendApply(M2C_AddFriendApply recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is IDSearchControll)
            {
                ((IDSearchControll)m_MainScreenControll.m_NowWnd).AddFriendResponse(recvparam.IsSucced, recvparam.pMsg);
            }
            else if (m_MainScreenControll.m_NowWnd is RankSubControl)
            {
                ((RankSubControl)m_MainScreenControll.m_NowWnd).AddFriendResponse(recvparam.IsSucced, recvparam.pMsg);
            }
            else if (m_MainScreenControll.m_NowWnd is MemberListPageControl)
            {
                ((MemberListPageControl)m_MainScreenControll.m_NowWnd).AddFriendResponse(recvparam.IsSucced, recvparam.pMsg);
            }

            m_MainScreenControll.SetFriendRequestIcon();
        }

        /// <summary>
        /// Reloads the pending friend-request list, then updates the unread counts on the main page
        /// or friend window.
        /// </summary>
        public void M2C_GetCheckFriend(M2C_GetCheckFriend recvparam)
        {
            GData.PlayerParams.LoadCheckFriendList(recvparam.CheckFriends);

            if (m_MainScreenControll.m_NowWnd is MainPageWndControl)
            {
                ((MainPageWndControl)m_MainScreenControll.m_NowWnd).SetMailCount();
            }
            if (m_MainScreenControll.m_NowWnd is FriendWndControll)
            {
                ((FriendWndControll)m_MainScreenControll.m_NowWnd).SetNewsIcon();
            }
        }

        /// <summary>
        /// Drops the answered request from the pending list, adds the friend only when both IsAgree
        /// and IsAdd are true, then updates the mail window and counters.
        /// </summary>
        public void M2C_CheckAdd(M2C_CheckAdd recvparam)
        {
            if (GData.PlayerParams.m_CheckFriendList.ContainsKey(recvparam.Friend.pFriendID))
            {
                GData.PlayerParams.m_CheckFriendList.Remove(recvparam.Friend.pFriendID);
            }

            if (recvparam.IsAgree == true && recvparam.IsAdd == true)
            {
                GData.PlayerParams.AddFriend(recvparam.Friend);
            }

            if (m_MainScreenControll.m_NowWnd is ReceiveMailControll)
            {
                ((ReceiveMailControll)m_MainScreenControll.m_NowWnd).CheckAddResponse(recvparam);
            }
            if (m_MainScreenControll.m_NowWnd is MainPageWndControl)
            {
                ((MainPageWndControl)m_MainScreenControll.m_NowWnd).SetMailCount();
            }
            if (m_MainScreenControll.m_NowWnd is FriendWndControll)
            {
                ((FriendWndControll)m_MainScreenControll.m_NowWnd).SetNewsIcon();
            }
        }

        /// <summary>
        /// Replaces the friend list through LoadFriend.
        /// </summary>
        public void M2C_GetFriend(M2C_GetFriend recvparam)
        {
            GData.PlayerParams.LoadFriend(recvparam.FriendList);
        }

        /// <summary>
        /// Removes the friend when known; the friend-list window gets FriendDelectResponse even
        /// when the id was not in the cache.
        /// </summary>
        public void M2C_DelFriend(M2C_DelFriend recvparam)
        {
            if (GData.PlayerParams.m_Friends.ContainsKey(recvparam.pFriendID))
            {
                GData.PlayerParams.m_Friends.Remove(recvparam.pFriendID);
            }

            if (m_MainScreenControll.m_NowWnd is FriendListControll)
            {
                ((FriendListControll)m_MainScreenControll.m_NowWnd).FriendDelectResponse();
            }
        }

        /// <summary>
        /// Unpacks draw info and forwards it to DrawPageControl only. Nothing is stored, so the
        /// reply is lost if that window is not open.
        /// </summary>
        public void M2C_GetDrawInfo(ProtocolBase protocol)
        {
            M2C_GetDrawInfo protocolRecv = new M2C_GetDrawInfo();
            protocolRecv.Unpack(protocol.Data);

            if (m_MainScreenControll.m_NowWnd is DrawPageControl)
            {
                ((DrawPageControl)m_MainScreenControll.m_NowWnd).GetDrawInfoResponse(protocolRecv);
            }
        }

        /// <summary>
        /// Applies a card draw: points are reloaded, reputation is set to the server value, items
        /// are merged and drawn heroes inserted or replaced, then the screen and draw window are
        /// refreshed.
        /// </summary>
        public void M2C_DrawCard(M2C_DrawCard recvparam)
        {
            GData.PlayerParams.LoadPoints(recvparam.UpdatePoint);

            GData.PlayerParams.SetReputation(recvparam.Reputation);

            GData.PlayerParams.UpdateItemData(recvparam.Items);

            // Both branches end with the incoming hero stored under its uniqID. For a duplicate
            // uniqID in the batch, the later entry wins.
            foreach (var indata in recvparam.heros)
            {
                if (!GData.PlayerParams.m_Heros.ContainsKey(indata.uniqID))
                {
                    GData.PlayerParams.m_Heros.Add(indata.uniqID, indata);
                }
                else
                {
                    GData.PlayerParams.m_Heros.Remove(indata.uniqID);
                    GData.PlayerParams.m_Heros.Add(indata.uniqID, indata);
                }
            }

            // LoadSelfData is guarded, but the m_NowWnd test and OnMusic below are not, so both
            // need a screen.
            if (m_MainScreenControll != null)
            {
                m_MainScreenControll.LoadSelfData();
            }

            if (m_MainScreenControll.m_NowWnd is DrawPageControl)
            {
                ((DrawPageControl)m_MainScreenControll.m_NowWnd).DrawCardResponse(recvparam);
            }

            m_MainScreenControll.OnMusic();
        }

        /// <summary>
        /// Applies an energy refill. Resources and points reload, then either the shop window or
        /// the daily-activity window shows success, depending on which is open.
        /// </summary>
        public void M2C_EnergyResume(M2C_EnergyResume recvparam)
        {
            GData.PlayerParams.LoadResources(recvparam.resources);
            GData.PlayerParams.LoadPoints(recvparam.points);
            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is ShopWndControll)
            {
                (m_MainScreenControll.m_NowWnd as ShopWndControll).OpenEnergyResumeSuccess();
            }
            else if (m_MainScreenControll.m_NowWnd is DailyActivityControl)
            {
                (m_MainScreenControll.m_NowWnd as DailyActivityControl).OpenEnergyResumeSuccess();
            }
        }

        /// <summary>
        /// Reloads points, then passes the revive reply to the battle window when it is current.
        /// </summary>
        public void M2C_BattleReborn(M2C_BattleReborn recvparam)
        {
            GData.PlayerParams.LoadPoints(recvparam.points);
            m_MainScreenControll.UpdatePlayer();


            if (m_MainScreenControll.m_NowWnd is BattleWnd)
            {
                (m_MainScreenControll.m_NowWnd as BattleWnd).M2C_BattleReborn(recvparam);
            }
        }

        /// <summary>
        /// The three expand replies only forward to ShopWndControll. Any limit change they carry is
        /// left to that window.
        /// </summary>
        public void M2C_FenceExpand(M2C_FenceExpand recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is ShopWndControll)
            {
                (m_MainScreenControll.m_NowWnd as ShopWndControll).OpenFenceExpandSuccess(recvparam);
            }
        }

        public void M2C_ItemExpand(M2C_ItemExpand recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is ShopWndControll)
            {
                (m_MainScreenControll.m_NowWnd as ShopWndControll).OpenItemExpandSuccess(recvparam);
            }
        }

        public void M2C_FriendExpand(M2C_FriendExpand recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is ShopWndControll)
            {
                (m_MainScreenControll.m_NowWnd as ShopWndControll).OpenFriendExpandSuccess(recvparam);
            }
        }

        /// <summary>
        /// Stores the mate data through RequestMate, then forwards the reply to whichever of three
        /// point or boss windows is open.
        /// </summary>
        public void M2C_RequestMate(M2C_RequestMate recvparam)
        {
            GData.PlayerParams.RequestMate(recvparam);

            if (m_MainScreenControll.m_NowWnd is VestigesPointControll)
            {
                ((VestigesPointControll)m_MainScreenControll.m_NowWnd).RequesetMateResponse(recvparam);
            }
            else if (m_MainScreenControll.m_NowWnd is GuildBossSet)
            {
                ((GuildBossSet)m_MainScreenControll.m_NowWnd).RequesetMateResponse(recvparam);
            }
            else if (m_MainScreenControll.m_NowWnd is VestigesLimitPointControll)
            {
                ((VestigesLimitPointControll)m_MainScreenControll.m_NowWnd).RequesetMateResponse(recvparam);
            }
        }

        /// <summary>
        /// Sets the guild member data and the item count after starting a guild boss with an item.
        /// If the item list is open, a BACK step leaves it.
        /// </summary>
        public void M2C_CreateGuildBoss(M2C_CreateGuildBoss recvparam)
        {
            GData.PlayerParams.m_Member = recvparam.Member;
            // Writes the remaining count onto the stored item found by lItemID, so the item needs
            // to be in m_Items already.
            GData.PlayerParams.m_Items[recvparam.lItemID].Num = recvparam.uItemNum;

            if (m_MainScreenControll.m_NowWnd is ItemListControl)
            {
                m_MainScreenControll.m_NextAction = MainScreenControll.Action.BACK;
                this.m_MainScreenControll.NextStep();
            }
        }

        public void M2C_CreateGuildBossByPoint(M2C_CreateGuildBossByPoint recvparam)
        {
            GData.PlayerParams.LoadPoints(recvparam.UpdatePoint);
            GData.PlayerParams.m_Member = recvparam.Member;

            this.m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is GuildBossSet)
            {
                ((GuildBossSet)m_MainScreenControll.m_NowWnd).RefreshResponse();
            }
        }

        /// <summary>
        /// Sets money to the server's total, not an increment, then removes each sold hero by
        /// uniqID before the sell window is told.
        /// </summary>
        public void M2C_SellHeros(M2C_SellHeros recvparam)
        {
            GData.PlayerParams.m_lMoney = recvparam.Money;
            m_MainScreenControll.UpdatePlayer();

            // Remove on a missing key does nothing, so ids that are already gone are skipped.
            foreach (var delectlong in recvparam.heros)
            {
                GData.PlayerParams.m_Heros.Remove(delectlong);
            }

            if (m_MainScreenControll.m_NowWnd is HeroSellControl)
            {
                ((HeroSellControl)m_MainScreenControll.m_NowWnd).SellHeroResponse();
            }

        }

        /// <summary>
        /// Applies the reply that changes a hero's feeling. The book entry is updated and
        /// HeroDetail gets the new value, the old value and the difference.
        /// </summary>
        public void M2C_MomoHerohead(M2C_MomoHerohead recvparam)
        {
            DB_HEROBOOK_DATA herobook = new DB_HEROBOOK_DATA();

            if (GData.PlayerParams.m_HeroBookList.TryGetValue(recvparam.hero, out herobook) == true)
            {
                int oldfeeling = herobook.feeling;
                // The change is computed before the book is overwritten; for example, an old
                // feeling of 40 and a new feeling of 55 give 15, passed to OnDialog.
                int addsavvytemp = (int)recvparam.newfeeling - (int)herobook.feeling;

                // m_MomoHead is updated only inside the branch, so an unknown hero leaves the
                // counter as it was.
                GData.PlayerParams.m_MomoHead = recvparam.MomoHeadTimes;
                herobook.feeling = (short)recvparam.newfeeling;

                if (m_MainScreenControll.m_NowWnd is HeroDetail)
                {
                    ((HeroDetail)m_MainScreenControll.m_NowWnd).ReChickMomoHeadTime();
                    ((HeroDetail)m_MainScreenControll.m_NowWnd).m_DetailFeeling.text = recvparam.newfeeling.ToString();
                    ((HeroDetail)m_MainScreenControll.m_NowWnd).m_Dialog = recvparam.Dialog;
                    ((HeroDetail)m_MainScreenControll.m_NowWnd).CheckOpenPoint(oldfeeling);
                    ((HeroDetail)m_MainScreenControll.m_NowWnd).OnDialog(4, addsavvytemp);
                }
            }
        }

        public void M2C_WorldBossResume(ProtocolBase protocol)
        {
            M2C_WorldBossResume protocolRecv = new M2C_WorldBossResume();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_WorldBoss = protocolRecv.WorldBoss;
            GData.PlayerParams.LoadPoints(protocolRecv.UpdatePoint);
            m_MainScreenControll.UpdatePlayer();
            GData.PlayerParams.UpdateItemData(protocolRecv.items);

            if (m_MainScreenControll.m_NowWnd is VestigesPointControll)
            {
                ((VestigesPointControll)m_MainScreenControll.m_NowWnd).UpdateDataResponse();
            }
        }

        public void M2C_GuildBossResume(ProtocolBase protocol)
        {
            M2C_GuildBossResume protocolRecv = new M2C_GuildBossResume();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.LoadPoints(protocolRecv.UpdatePoint);
            GData.PlayerParams.m_Member = protocolRecv.Member;
            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is GuildBossSet)
            {
                ((GuildBossSet)m_MainScreenControll.m_NowWnd).RefreshResponse();
            }
        }

        /// <summary>
        /// Removes the gifted items first, refreshes the item list and brings it forward, then
        /// raises the hero's book feeling and opens the dialog with the old value.
        /// </summary>
        public void M2C_GiftToHero(M2C_GiftToHero recvparam)
        {
            GData.PlayerParams.UpdateRemoveItemData(recvparam.gift);

            if (m_MainScreenControll.m_NowWnd is ItemListControl)
            {
                ((ItemListControl)m_MainScreenControll.m_NowWnd).Load();
                ((ItemListControl)m_MainScreenControll.m_NowWnd).LayerToForeground();
            }

            // TryGetValue replaces this placeholder; when the hero is not in the book, no feeling
            // change or dialog happens.
            DB_HEROBOOK_DATA herobook = new DB_HEROBOOK_DATA();

            if (GData.PlayerParams.m_HeroBookList.TryGetValue(recvparam.hero, out herobook) == true)
            {
                int oldfeeling = herobook.feeling;
                herobook.feeling = (short)recvparam.newfeeling;

                if (m_MainScreenControll.m_NowWnd is ItemListControl)
                {
                    ((ItemListControl)m_MainScreenControll.m_NowWnd).OnDialog(herobook.hero, oldfeeling);
                }
            }
        }

        /// <summary>
        /// Updates one item's count through the two-argument UpdateItemData, sets money to the
        /// server total, and reloads whichever item or fragment list is open.
        /// </summary>
        public void M2C_SellItem(M2C_SellItem recvparam)
        {
            GData.PlayerParams.UpdateItemData(recvparam.item, recvparam.num);
            GData.PlayerParams.m_lMoney = recvparam.money;

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is ItemListControl)
            {
                ((ItemListControl)m_MainScreenControll.m_NowWnd).Load();
            }

            if (m_MainScreenControll.m_NowWnd is FragmentListControl)
            {
                ((FragmentListControl)m_MainScreenControll.m_NowWnd).Load();
            }
        }

        /// <summary>
        /// Adds the items and heroes from an opened box, then gives the item list or guild reward
        /// page the resulting item collection as an array, plus the raw hero array.
        /// </summary>
        public void M2C_SendOpenBox(ProtocolBase protocol)
        {
            M2C_SendOpenBox protocolRecv = new M2C_SendOpenBox();
            protocolRecv.Unpack(protocol.Data);

            // UpdateItemDataEX returns the item entries it applied; that result is what the
            // windows receive.
            var indata = GData.PlayerParams.UpdateItemDataEX(protocolRecv.items);

            var inheros = GData.PlayerParams.AddHero(protocolRecv.heros);

            if (m_MainScreenControll.m_NowWnd is ItemListControl)
            {
                ((ItemListControl)m_MainScreenControll.m_NowWnd).Load();
                ((ItemListControl)m_MainScreenControll.m_NowWnd).SendOpenBoxResponse(indata.ToArray(), protocolRecv.heros);
            }
            else if (m_MainScreenControll.m_NowWnd is GuildRewardPageControl)
            {
                ((GuildRewardPageControl)m_MainScreenControll.m_NowWnd).SendOpenBoxResponse(indata.ToArray(), protocolRecv.heros);
            }
        }

        /// <summary>
        /// Applies a fragment use: heroes are added, items merged and resources reloaded before the
        /// fragment list reloads.
        /// </summary>
        public void M2C_UseFragmentItem(ProtocolBase protocol)
        {
            M2C_UseFragmentItem protocolRecv = new M2C_UseFragmentItem();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.AddHero(protocolRecv.Heros);
            GData.PlayerParams.UpdateItemData(protocolRecv.items);
            GData.PlayerParams.LoadResources(protocolRecv.Resources);

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is FragmentListControl)
            {
                ((FragmentListControl)m_MainScreenControll.m_NowWnd).Load();
            }
        }

        /// <summary>
        /// Applies an item use. Inventory, resources and points are updated first, then the friend,
        /// hero and item limits are replaced by the reply's values.
        /// </summary>
        public void M2C_UseItem(ProtocolBase protocol)
        {
            M2C_UseItem protocolRecv = new M2C_UseItem();
            protocolRecv.Unpack(protocol.Data);

            // The single returned item is wrapped in a one-element array because UpdateItemData
            // takes an array here.
            GData.PlayerParams.UpdateItemData(new DB_ITEM_DATA[] { protocolRecv.item });
            GData.PlayerParams.LoadResources(protocolRecv.resources);
            GData.PlayerParams.LoadPoints(protocolRecv.Points);

            GData.PlayerParams.m_nFriendLimitEx = protocolRecv.nFriendLimit;
            GData.PlayerParams.m_nHeroLimit = protocolRecv.nHeroLimit;
            GData.PlayerParams.m_nItemLimit = protocolRecv.nItemLimit;

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is ItemListControl)
            {
                ((ItemListControl)m_MainScreenControll.m_NowWnd).Load();
            }
        }

        /// <summary>
        /// Applies a hero upgrade by item: the item is updated, the hero is replaced or added, and
        /// the book level is raised if needed. The combine window receives the hero and the book
        /// level from before the upgrade.
        /// </summary>
        public void M2C_HeroUpByItem(ProtocolBase protocol)
        {
            M2C_HeroUpByItem protocolRecv = new M2C_HeroUpByItem();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.UpdateItemData(new DB_ITEM_DATA[] { protocolRecv.Item });

            if (GData.PlayerParams.m_Heros.ContainsKey(protocolRecv.Hero.uniqID))
            {
                GData.PlayerParams.m_Heros[protocolRecv.Hero.uniqID] = protocolRecv.Hero;
            }
            else
            {
                GData.PlayerParams.m_Heros.Add(protocolRecv.Hero.uniqID, protocolRecv.Hero);
            }

            // lv stays 0 when the hero has no book entry. Otherwise it holds the old book level:
            // book level 10 with hero level 12 passes 10 and raises the book to 12; hero level 8
            // passes 10 and leaves the book at 10.
            byte lv = 0;

            DB_HEROBOOK_DATA book = new DB_HEROBOOK_DATA();

            if (GData.PlayerParams.m_HeroBookList.TryGetValue(protocolRecv.Hero.heroID, out book))
            {
                lv = book.level;
                if (protocolRecv.Hero.level > book.level)
                {
                    book.level = protocolRecv.Hero.level;
                }
            }

            if (m_MainScreenControll.m_NowWnd is HeroCombineMain)
            {
                ((HeroCombineMain)m_MainScreenControll.m_NowWnd).CombineHeroResponse(protocolRecv.Hero, lv);
            }
        }

        /// <summary>
        /// Applies a combine. The eater is replaced only if already known, food heroes are removed,
        /// the book level is raised, the window gets the old book level, and money is set to the
        /// server total.
        /// </summary>
        public void M2C_CombineHero(M2C_CombineHero recvparam)
        {
            // update eater hero data
            if (GData.PlayerParams.m_Heros.ContainsKey(recvparam.Eater.uniqID))
            {
                // Unlike M2C_HeroUpByItem, an eater not in m_Heros is not added here.
                GData.PlayerParams.m_Heros[recvparam.Eater.uniqID] = recvparam.Eater;
            }

            // update leader if eater's uniqID equal to leader's uniqID
            if (recvparam.Eater.uniqID == GData.PlayerParams.m_lLeader)
            {
                m_MainScreenControll.SetLeaderIcon();
            }

            // remove food hero datas
            foreach (var foodID in recvparam.Foods)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(foodID))
                {
                    GData.PlayerParams.m_Heros.Remove(foodID);
                }
            }
            // Same old-level capture as M2C_HeroUpByItem: lv is 0 without a book entry, otherwise
            // the level before any increase.
            byte lv = 0;

            DB_HEROBOOK_DATA book = new DB_HEROBOOK_DATA();

            if (GData.PlayerParams.m_HeroBookList.TryGetValue(recvparam.Eater.heroID, out book))
            {
                lv = book.level;
                if (recvparam.Eater.level > book.level)
                {
                    book.level = recvparam.Eater.level;
                }
            }

            if (m_MainScreenControll.m_NowWnd is HeroCombineMain)
            {
                ((HeroCombineMain)m_MainScreenControll.m_NowWnd).CombineHeroResponse(recvparam.Eater, lv);
            }

            // update money
            GData.PlayerParams.m_lMoney = recvparam.Money;
            m_MainScreenControll.UpdatePlayer();
        }

        /// <summary>
        /// Applies a rank-up: the eater is stored, material items and heroes are consumed, money is
        /// set, and the leader icon and rank-up window are refreshed.
        /// </summary>
        public void M2C_RankUpHero(M2C_RankUpHero recvparam)
        {
            // update eater data
            if (GData.PlayerParams.m_Heros.ContainsKey(recvparam.Eater.uniqID))
            {
                GData.PlayerParams.m_Heros.Remove(recvparam.Eater.uniqID);
            }
            // The Remove above makes this Add valid whether or not the eater was already stored.
            GData.PlayerParams.m_Heros.Add(recvparam.Eater.uniqID, recvparam.Eater);


            // update material item datas
            GData.PlayerParams.UpdateItemData(recvparam.MaterialItems);

            // Material heroes are removed only when present, so repeated ids in MaterialHeros are
            // harmless.
            foreach (long heroUniqID in recvparam.MaterialHeros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(heroUniqID))
                {
                    GData.PlayerParams.m_Heros.Remove(heroUniqID);
                }
            }

            // update money
            GData.PlayerParams.m_lMoney = recvparam.Money;

            m_MainScreenControll.UpdatePlayer();

            // update leader if eater's uniqID equal to leader's uniqID
            if (recvparam.Eater.uniqID == GData.PlayerParams.m_lLeader)
            {
                m_MainScreenControll.SetLeaderIcon();
            }

            if (m_MainScreenControll.m_NowWnd is HeroRankUpMain)
            {
                ((HeroRankUpMain)m_MainScreenControll.m_NowWnd).RankUpResponse(recvparam.Eater);
            }
        }

        /// <summary>
        /// Replaces the whole team array; m_lLeader is not changed here.
        /// </summary>
        public void M2C_Team(M2C_Team recvparam)
        {
            GData.PlayerParams.m_Team = recvparam.team;

            if (m_MainScreenControll.m_NowWnd is HeroOrganizeSelect)
            {
                ((HeroOrganizeSelect)m_MainScreenControll.m_NowWnd).SelectHeroRespons();
            }
        }

        /// <summary>
        /// Stores the friend count and refreshes the counters on the main page or friend window.
        /// </summary>
        public void M2C_UPdateFriendNumber(M2C_UPdateFriendNumber recvparam)
        {
            GData.PlayerParams.m_lFriendNumber = recvparam.lFriendNumber;

            if (m_MainScreenControll.m_NowWnd is MainPageWndControl)
            {
                ((MainPageWndControl)m_MainScreenControll.m_NowWnd).SetMailCount();
            }
            if (MainScreenControll.g_Instance != null && MainScreenControll.g_Instance.m_NowWnd is FriendWndControll)
            {
                ((FriendWndControll)MainScreenControll.g_Instance.m_NowWnd).SetNewsIcon();
            }
        }

        /// <summary>
        /// Loads normal and activity awards plus the invite count, then refreshes the award icon.
        /// </summary>
        public void M2C_GetAward(M2C_GetAward recvparam)
        {
            GData.PlayerParams.GetAward(recvparam.Award);
            GData.PlayerParams.GetActivityAward(recvparam.ActivityAward);
            GData.PlayerParams.m_InviteNumber = recvparam.uInviteNumber;

            m_MainScreenControll.SetNewAwardIcon();
        }

        /// <summary>
        /// Adds an award's contents to the player: money is added here, while the other handlers
        /// that take a Money field set it outright. It then retires the award from the list its
        /// cType selects.
        /// </summary>
        public void M2C_SaveAward(M2C_SaveAward recvparam)
        {
            GData.PlayerParams.m_lMoney += recvparam.Money;
            GData.PlayerParams.AddReputation(recvparam.Reputation);
            GData.PlayerParams.AddFreePoints(recvparam.FreePoint);
            GData.PlayerParams.AddExp(recvparam.Exp);
            GData.PlayerParams.AddEnergy(recvparam.AP);
            GData.PlayerParams.UpdateItemData(recvparam.Item);

            foreach (var data in recvparam.Hero)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(data.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(data.uniqID, data);
                }
            }

            // cType 0 means a normal award: the first m_GetAwards entry with that id is removed
            // and its finish time is set to GData.ServerTime, creating the m_Awards record if it
            // does not exist yet.
            if (recvparam.cType == 0)
            {
                // FindIndex returns -1 when nothing matches, and the >= 0 check below skips
                // RemoveAt in that case. Only the first match is removed.
                int removeawardindex = GData.PlayerParams.m_GetAwards.FindIndex(x => x.id == recvparam.uAwardID);

                if (removeawardindex >= 0)
                {
                    GData.PlayerParams.m_GetAwards.RemoveAt(removeawardindex);
                }

                if (GData.PlayerParams.m_Awards.ContainsKey(recvparam.uAwardID))
                {
                    GData.PlayerParams.m_Awards[recvparam.uAwardID].lFinishTime = GData.ServerTime;
                }
                else
                {
                    M2C_DB_AWARD_DATA data = new M2C_DB_AWARD_DATA();
                    data.uAwardID = recvparam.uAwardID;
                    data.lFinishTime = GData.ServerTime;
                    GData.PlayerParams.m_Awards.Add(recvparam.uAwardID, data);
                }
            }
            else
            {
                // Any non-zero cType retires the first activity award whose UniqID equals the
                // award id; no finish time is recorded for these.
                int removeindex = GData.PlayerParams.m_ActivityAwardList.FindIndex(x => x.UniqID == recvparam.uAwardID);

                if (removeindex >= 0)
                {
                    GData.PlayerParams.m_ActivityAwardList.RemoveAt(removeindex);
                }
            }

            m_MainScreenControll.UpdatePlayer();
            m_MainScreenControll.SetNewAwardIcon();

            if (m_MainScreenControll.m_NowWnd is VestigesPointControll)
            {
                ((VestigesPointControll)m_MainScreenControll.m_NowWnd).SaveAwardRespose(recvparam);
            }
        }

        public void M2C_GetActivity(M2C_GetActivity recvparam)
        {
            GData.PlayerParams.LoadActivity(recvparam.activityData);
        }

        public void M2C_PointRecord(M2C_PointRecord recvparam)
        {
            GData.PlayerParams.LoadPointRecords(recvparam.point_records);
        }

        /// <summary>
        /// Sets the lock state on a known hero and gives the detail window the updated hero.
        /// Unknown ids are ignored.
        /// </summary>
        public void M2C_LockHero(M2C_LockHero recvparam)
        {
            if (GData.PlayerParams.m_Heros.ContainsKey(recvparam.UniqueID) == true)
            {
                GData.PlayerParams.m_Heros[recvparam.UniqueID].SetLock(recvparam.IsLock);
                if (m_MainScreenControll.m_NowWnd is HeroDetail)
                {
                    ((HeroDetail)m_MainScreenControll.m_NowWnd).LockResponse(GData.PlayerParams.m_Heros[recvparam.UniqueID]);
                }
            }
        }

        /// <summary>
        /// Passes the purchase token to TELRELIN.Native.AskToConfirm before any window work, then
        /// looks for a BuyPointControll anywhere under the main screen.
        /// </summary>
        public void M2C_InAppBilling(M2C_InAppBilling recvparam)
        {
            TELRELIN.Native.AskToConfirm(recvparam.pToken);
            // get BuyPointControl
            var buyPointCtrl = m_MainScreenControll.GetComponentInChildren<BuyPointControll>();
            // GetComponentInChildren searches the main screen and its descendants, and by default
            // only active GameObjects. If the purchase window is not found, only the confirmation
            // above runs.
            if (buyPointCtrl != null)
            {
                buyPointCtrl.M2C_InAppBilling(recvparam);
            }
        }

        /// <summary>
        /// Stores the server message text on PlayerParams.
        /// </summary>
        public void M2C_UpdateMessage(M2C_UpdateMessage recvparam)
        {
            GData.PlayerParams.m_pMessage = recvparam.pMessage;
        }

        /// <summary>
        /// Stores the account string from the reply and shows string 754. Lock type 3 also writes
        /// that string to PlayerPrefs under "Account".
        /// </summary>
        public void M2C_AccountLock(M2C_AccountLock recvparam)
        {
            if (recvparam.cLockType == 3)
            {
                PlayerPrefs.SetString("Account", recvparam.pResult);
            }
            GData.g_pAccount = recvparam.pResult;
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(754).pString, null, null);
        }

        /// <summary>
        /// Adds the rewards from a card number: money, reputation, free points, experience and
        /// energy are all incremented. The hero is added when one was given.
        /// </summary>
        public void M2C_GetVItemForCardNo(M2C_GetVItemForCardNo recvparam)
        {
            // 將獲得的東西放進玩家資料中
            GData.PlayerParams.m_lMoney += recvparam.Money;
            GData.PlayerParams.AddReputation(recvparam.Reputation);
            GData.PlayerParams.AddFreePoints(recvparam.Point);
            GData.PlayerParams.AddExp(recvparam.EXP);
            GData.PlayerParams.AddEnergy(recvparam.AP);

            // A uniqID of 0 counts as "no hero", and an existing uniqID is not overwritten.
            if (recvparam.Hero.uniqID != 0 && GData.PlayerParams.m_Heros.ContainsKey(recvparam.Hero.uniqID) == false)
            {
                GData.PlayerParams.m_Heros.Add(recvparam.Hero.uniqID, recvparam.Hero);
            }

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is VItemControll)
            {
                ((VItemControll)m_MainScreenControll.m_NowWnd).GetVItemResponse(recvparam);
            }
        }

        /// <summary>
        /// Reads timing and text for notifications, but only when the "Notify" preference is "ON";
        /// a missing key defaults to "ON".
        /// </summary>
        public void M2C_GetNotifyData(M2C_GetNotifyData recvparam)
        {
            if (PlayerPrefs.GetString("Notify", "ON") == "ON")
            {
                int recoverTime = 0;
                int eTime = 0;
                string recoverDescription =string.Empty;
                string eDescription = string.Empty;
                string content1 = string.Empty;
                string content2 = string.Empty;

                // Needs at least two minute values; index 0 goes with strings 213 and 214, index 1
                // with strings 215 and 216.
                if (recvparam.uTimeDiffMinute.Length >= 2)
                {
                    recoverTime = (int)recvparam.uTimeDiffMinute[0];
                    eTime = (int)recvparam.uTimeDiffMinute[1];
                    recoverDescription = _GAMEDATA_<uint, _STRINGDATA_>.GetData(213).pString;
                    eDescription = _GAMEDATA_<uint, _STRINGDATA_>.GetData(215).pString;
                    content1 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(214).pString;
                    content2 = _GAMEDATA_<uint, _STRINGDATA_>.GetData(216).pString;
                }
            }
        }

        /// <summary>
        /// Replaces or inserts each hero-book entry keyed by its hero, with the later entry winning
        /// for duplicates.
        /// </summary>
        public void M2C_UpdateAdventurerBook(M2C_UpdateAdventurerBook recvparam)
        {
            foreach (var book in recvparam.dbBookData)
            {
                GData.PlayerParams.m_HeroBookList.Remove(book.hero);
                GData.PlayerParams.m_HeroBookList.Add(book.hero, book);
            }
        }

        /// <summary>
        /// Replaces one book entry, adds the bonus free points, reloads the screen, and shows a
        /// notice.
        /// </summary>
        public void M2C_GettAdventurerBookBonus(M2C_GettAdventurerBookBonus recvparam)
        {
            GData.PlayerParams.m_HeroBookList.Remove(recvparam.dbBookData.hero);
            GData.PlayerParams.m_HeroBookList.Add(recvparam.dbBookData.hero, recvparam.dbBookData);

            GData.PlayerParams.AddFreePoints(recvparam.bonusData.Point);
            m_MainScreenControll.LoadSelfData();

            // The notice is string 519, a blank line, then string 522 formatted with the bonus
            // point count as {0}.
            string msg = _GAMEDATA_<uint, _STRINGDATA_>.GetData(519).pString + "\n\n" + string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(522).pString, recvparam.bonusData.Point);

            CommonAskWnd.CreateCommonAskWnd(string.Empty, msg, IsCancel, IsCancel);
        }

        public void M2C_SelfMember(M2C_SelfMember recvparam)
        {

        }

        public void M2C_GoToGuild(M2C_GoToGuild recvparam)
        {
            GData.PlayerParams.m_GuildList = recvparam.Guilds.ToList();
            GData.PlayerParams.m_MyApplyList = recvparam.Applys.ToList();

            if (m_MainScreenControll.m_NowWnd is GuildWndControl)
            {
                ((GuildWndControl)m_MainScreenControll.m_NowWnd).GuildListResponse();
            }
            else if (m_MainScreenControll.m_NowWnd is GuildBossSet)
            {
                ((GuildBossSet)m_MainScreenControll.m_NowWnd).RankResponse();
            }
        }

        public void M2C_GetGuild(M2C_GetGuild recvparam)
        {

        }

        /// <summary>
        /// On success, stores the guild, member and money, and empties the apply list, since the
        /// player now belongs to a guild. It then closes the create panel. On failure it shows
        /// string 1201.
        /// </summary>
        public void M2C_CreateGuild(M2C_CreateGuild recvparam)
        {
            if (recvparam.bIsSuccess == true)
            {
                GData.PlayerParams.m_Guild = recvparam.Guild;
                GData.PlayerParams.m_Member = recvparam.Member;
                GData.PlayerParams.m_lMoney = recvparam.lMoney;

                // A new empty list is assigned rather than cleared, so any other holder of the old
                // list keeps its contents.
                GData.PlayerParams.m_MyApplyList = new List<M2C_DB_GUILDAPPLY_DATA>();

                m_MainScreenControll.UpdatePlayer();

                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1204).pString, null, null);

                if (m_MainScreenControll.m_NowWnd is GuildWndControl)
                {
                    ((GuildWndControl)m_MainScreenControll.m_NowWnd).m_CreateGuild.SetActive(false);
                }
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1201).pString, null, null);
            }
        }

        /// <summary>
        /// result 1 stores the guild, member, member list and apply list. Result 2 and any other
        /// value each show a different notice and change nothing.
        /// </summary>
        public void M2C_SelfGuildInfo(M2C_SelfGuildInfo recvparam)
        {
            if (recvparam.result == 1)
            {
                GData.PlayerParams.m_Guild = recvparam.Guild;
                GData.PlayerParams.m_Member = recvparam.Memner;
                GData.PlayerParams.m_MemberList = recvparam.AllMember.ToList();
                GData.PlayerParams.m_GuildApplyList = recvparam.AllApply.ToList();

                if (m_MainScreenControll.m_NowWnd is GuildWndControl)
                {
                    ((GuildWndControl)m_MainScreenControll.m_NowWnd).GuildDetailResponse();
                }
            }
            else if (recvparam.result == 2)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1232).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1206).pString, null, null);
            }
        }

        public void M2C_GuildContribution(M2C_GuildContribution recvparam)
        {

        }

        /// <summary>
        /// result 0 stores the player's apply list. Results 3, 2 and any other value only show
        /// different notices. The guild list or status page is refreshed in every case.
        /// </summary>
        public void M2C_GuildApply(M2C_GuildApply recvparam)
        {
            if (recvparam.result == 0)
            {
                GData.PlayerParams.m_MyApplyList = recvparam.SelfApply.ToList();

                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1212).pString, null, null);
            }
            else if (recvparam.result == 3)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1233).pString, null, null);
            }
            else if (recvparam.result == 2)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1234).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1211).pString, null, null);
            }

            if (m_MainScreenControll.m_NowWnd is GuildListPageControl)
            {
                ((GuildListPageControl)m_MainScreenControll.m_NowWnd).UpdatePage();
            }
            else if (m_MainScreenControll.m_NowWnd is GuildStatusPageControl)
            {
                ((GuildStatusPageControl)m_MainScreenControll.m_NowWnd).Refresh();
            }
        }

        /// <summary>
        /// On success, the guild and member are reset to new default objects, not null, and the
        /// detail page goes back.
        /// </summary>
        public void M2C_GuildLeave(M2C_GuildLeave recvparam)
        {
            if (recvparam.bIsSuccess == true)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1216).pString, null, null);

                GData.PlayerParams.m_Guild = new M2C_DB_GUILD_DATA();
                GData.PlayerParams.m_Member = new M2C_DB_GUILDMEMBER_DATA();

                if (m_MainScreenControll.m_NowWnd is GuildDetailPageControl)
                {
                    ((GuildDetailPageControl)m_MainScreenControll.m_NowWnd).Back();
                }
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1215).pString, null, null);
            }
        }

        /// <summary>
        /// Replaces the player's own apply list, shows string 1235, and refreshes whichever guild
        /// page is open.
        /// </summary>
        public void M2C_CancelApply(M2C_CancelApply recvparam)
        {
            GData.PlayerParams.m_MyApplyList = recvparam.SelfApply.ToList();

            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1235).pString, null, null);

            if (m_MainScreenControll.m_NowWnd is GuildListPageControl)
            {
                ((GuildListPageControl)m_MainScreenControll.m_NowWnd).UpdatePage();
            }
            else if (m_MainScreenControll.m_NowWnd is GuildStatusPageControl)
            {
                ((GuildStatusPageControl)m_MainScreenControll.m_NowWnd).Refresh();
            }
        }

        /// <summary>
        /// On success, stores the guild and member and refreshes the guild window or boss setup. On
        /// failure, only string 1265 is shown.
        /// </summary>
        public void M2C_GetGuildBoss(M2C_GetGuildBoss recvparam)
        {
            if (recvparam.isSuccess == false)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1265).pString, null, null);
            }
            else
            {
                GData.PlayerParams.m_Guild = recvparam.Guild;
                GData.PlayerParams.m_Member = recvparam.Member;

                if (m_MainScreenControll.m_NowWnd is GuildWndControl)
                {
                    ((GuildWndControl)m_MainScreenControll.m_NowWnd).GuildBossResponse();
                }
                else if (m_MainScreenControll.m_NowWnd is GuildBossSet)
                {
                    ((GuildBossSet)m_MainScreenControll.m_NowWnd).RefreshResponse();
                }
            }
        }

        /// <summary>
        /// A failure shows a literal text and returns before the guild or member data is touched.
        /// </summary>
        public void M2C_EditGuildIntro(M2C_EditGuildIntro recvparam)
        {
            if (recvparam.isSuccess == false)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, "Edit Failed", null, null);
                return;
            }

            GData.PlayerParams.m_Guild = recvparam.Guild;
            GData.PlayerParams.m_Member = recvparam.Member;

            if (m_MainScreenControll.m_NowWnd is GuildDetailPageControl)
            {
                ((GuildDetailPageControl)m_MainScreenControll.m_NowWnd).Refresh();
            }
        }

        public void M2C_GetMember(M2C_GetMember recvparam)
        {

        }

        public void M2C_GetApply(M2C_GetApply recvparam)
        {

        }

        public void M2C_MemberTypeSet(M2C_MemberTypeSet recvparam)
        {

        }

        public void M2C_MemberEditTitle(M2C_MemberEditTitle recvparam)
        {

        }

        public void M2C_GetGuildMsg(M2C_GetGuildMsg recvparam)
        {

        }

        public void M2C_PostGuildMsg(M2C_PostGuildMsg recvparam)
        {

        }

        public void M2C_DelMsg(M2C_DelMsg recvparam)
        {

        }

        /// <summary>
        /// result 0 shows string 1236, replaces the member list and refreshes the member page.
        /// Result 2 and any other value only show notices.
        /// </summary>
        public void M2C_DelMember(M2C_DelMember recvparam)
        {
            if (recvparam.result == 0)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1236).pString, null, null);
                GData.PlayerParams.m_MemberList = recvparam.Members.ToList();

                if (m_MainScreenControll.m_NowWnd is MemberListPageControl)
                {
                    ((MemberListPageControl)m_MainScreenControll.m_NowWnd).UpdatePage();
                }
            }
            else if (recvparam.result == 2)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1237).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1238).pString, null, null);
            }
        }

        /// <summary>
        /// Applies the answer to a join request. On success the lists are refreshed and string 1239
        /// is shown; on failure only string 1240 is shown.
        /// </summary>
        public void M2C_GuildApplyCheck(M2C_GuildApplyCheck recvparam)
        {
            if (recvparam.bIsSuccess == true)
            {
                if (recvparam.bIsAgree == true)
                {
                    if (recvparam.bIsSuccess == true)
                    {         
                        // When accepted, members and pending applies are each replaced only when
                        // the reply carries them, so a null array keeps the cached list.
                        if (recvparam.Members != null)
                            GData.PlayerParams.m_MemberList = recvparam.Members.ToList();
                        if(recvparam.Applys!=null)
                            GData.PlayerParams.m_GuildApplyList = recvparam.Applys.ToList();

                        if (m_MainScreenControll.m_NowWnd is MemberListPageControl)
                        {
                            ((MemberListPageControl)m_MainScreenControll.m_NowWnd).UpdatePage();
                        }
                    }
                }
                else
                {
                    // When declined, only the apply list can change; the member list is untouched.
                    if(recvparam.Applys!=null)
                        GData.PlayerParams.m_GuildApplyList = recvparam.Applys.ToList();

                    if (m_MainScreenControll.m_NowWnd is MemberListPageControl)
                    {
                        ((MemberListPageControl)m_MainScreenControll.m_NowWnd).UpdatePage();
                    }
                }

                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1239).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1240).pString, null, null);
            }
        }

        /// <summary>
        /// On success, shows string 1218 and resets the guild, member, member list and apply list
        /// to empty values. On failure it shows string 1217.
        /// </summary>
        public void M2C_GuildDelete(M2C_GuildDelete recvparam)
        {
            if (recvparam.bIsSuccess == true)
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1218).pString, null, null);
            

                GData.PlayerParams.m_Guild = new M2C_DB_GUILD_DATA();
                GData.PlayerParams.m_Member = new M2C_DB_GUILDMEMBER_DATA();

                GData.PlayerParams.m_MemberList = new List<M2C_DB_GUILDMEMBER_DATA>();
                GData.PlayerParams.m_GuildApplyList = new List<M2C_DB_GUILDAPPLY_DATA>();


                
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1217).pString, null, null);
            }

            // The detail page goes back whether or not the delete succeeded.
            if (m_MainScreenControll.m_NowWnd is GuildDetailPageControl)
            {
                ((GuildDetailPageControl)m_MainScreenControll.m_NowWnd).Back();
            }
        }

        public void M2C_GuildLevelUp(M2C_GuildLevelUp recvparam)
        {

        }

        /// <summary>
        /// On success, stores the guild and the member list copied from the reply; either outcome
        /// shows its own notice.
        /// </summary>
        public void M2C_MasterChange(M2C_MasterChange recvparam)
        {
            if (recvparam.isSucess == true)
            {
                GData.PlayerParams.m_Guild = recvparam.Guild;
                GData.PlayerParams.m_MemberList = recvparam.Members.ToList();

                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1241).pString, null, null);
            }
            else
            {
                CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1242).pString, null, null);
            }
        }

        public void M2C_ExploreResume(M2C_ExploreResume recvparam)
        {
        }

        /// <summary>
        /// Sets the friend's lock state when known; the friend list is told with the id either way.
        /// </summary>
        public void M2C_LockFriend(M2C_LockFriend recvparam)
        {
            if (GData.PlayerParams.m_Friends.ContainsKey(recvparam.FriendID))
            {
                GData.PlayerParams.m_Friends[recvparam.FriendID].SetLock(recvparam.IsLock);
            }

            if (m_MainScreenControll.m_NowWnd is FriendListControll)
            {
                ((FriendListControll)m_MainScreenControll.m_NowWnd).FriendLockResponse(recvparam.FriendID);
            }
        }

        /// <summary>
        /// Removes the mail when known. Only in that case does the mail window get DelMailResponse.
        /// </summary>
        public void M2C_DelMail(M2C_DelMail recvparam)
        {
            if (GData.PlayerParams.m_Mails.ContainsKey(recvparam.UniqID))
            {
                GData.PlayerParams.m_Mails.Remove(recvparam.UniqID);

                if (m_MainScreenControll.m_NowWnd is ReceiveMailControll)
                {
                    ((ReceiveMailControll)m_MainScreenControll.m_NowWnd).DelMailResponse();
                }
            }
        }

        /// <summary>
        /// Passes the success flag and message to the send-mail window; nothing is stored.
        /// </summary>
        public void M2C_SendMail(M2C_SendMail recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is SendMailControl)
            {
                ((SendMailControl)m_MainScreenControll.m_NowWnd).SendMailResponse(recvparam.IsSuccess, recvparam.Msg);
            }
        }

        /// <summary>
        /// Claims a mail's attachments: the mail is flagged, then resources, new heroes, items and
        /// points are applied before the mail window is told.
        /// </summary>
        public void M2C_GetMailAward(ProtocolBase protocol)
        {
            M2C_GetMailAward protocolRecv = new M2C_GetMailAward();
            protocolRecv.Unpack(protocol.Data);

            // If the id is not found, TryGetValue sets mail to null, so GetMailAwardResponse
            // receives null in that case.
            M2C_DB_MAIL_DATA mail = new M2C_DB_MAIL_DATA();

            if (GData.PlayerParams.m_Mails.TryGetValue(protocolRecv.UniqID, out mail))
            {
                mail.SetGetAward();
            }

            GData.PlayerParams.LoadResources(protocolRecv.Resources);

            foreach (DB_HERO_DATA heroData in protocolRecv.heros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(heroData.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(heroData.uniqID, heroData);
                }
            }

            // Items are merged only when present; new heroes never overwrite existing ones.
            if (protocolRecv.items.Length > 0)
                GData.PlayerParams.UpdateItemData(protocolRecv.items);

            GData.PlayerParams.LoadPoints(protocolRecv.Points);

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is ReceiveMailControll)
            {
                ((ReceiveMailControll)m_MainScreenControll.m_NowWnd).GetMailAwardResponse(mail);
            }
        }

        /// <summary>
        /// Rebuilds the award-record table from scratch, keyed by AwardType, then refreshes the
        /// award icon.
        /// </summary>
        public void M2C_AwardRecord(M2C_AwardReocrd recvparam)
        {
            GData.PlayerParams.m_AwardRecords.Clear();

            foreach (DB_AWARD_RECORD record in recvparam.AwardRecords)
            {
                GData.PlayerParams.m_AwardRecords.Add(record.AwardType, record);
            }

            m_MainScreenControll.SetNewAwardIcon();
        }

        /// <summary>
        /// Applies the end of the tutorial: heroes are replaced, flag bit 0x00000001 is set,
        /// resources, map, point records and hero books load, then the main page bulletin appears.
        /// </summary>
        public void M2C_FinishTutorial(M2C_FinishTutorial recvparam)
        {
            foreach (DB_HERO_DATA indata in recvparam.heros)
            {
                GData.PlayerParams.m_Heros.Remove(indata.uniqID);
                GData.PlayerParams.m_Heros.Add(indata.uniqID, indata);
            }

            // Setting this bit enables the point-record and resource updates in M2C_CreateBattle
            // and M2C_PVPCreateBattle.
            GData.PlayerParams.m_uFlag |= 0x00000001;
            GData.PlayerParams.LoadResources(recvparam.resources);
            // The two extra map arrays are passed empty, unlike M2C_BattleResult, which forwards
            // mapN and mapH.
            GData.PlayerParams.LoadMapData(recvparam.map, new uint[0], new uint[0]);
            GData.PlayerParams.LoadPointRecords(recvparam.point_record);
            GData.PlayerParams.LoadHeroBook(recvparam.herobooks);

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is MainPageWndControl)
            {
                ((MainPageWndControl)m_MainScreenControll.m_NowWnd).LoadMainBulletin();
            }
        }

        /// <summary>
        /// Stores the started exploration under its ExploreID and replaces the heroes sent with it,
        /// so their new state is visible before the explore window is told.
        /// </summary>
        public void M2C_HeroExplore(M2C_HeroExplore recvparam)
        {
            if (GData.PlayerParams.m_ExploreMaps.ContainsKey(recvparam.ExploreMap.ExploreID))
            {
                GData.PlayerParams.m_ExploreMaps.Remove(recvparam.ExploreMap.ExploreID);
            }
            GData.PlayerParams.m_ExploreMaps.Add(recvparam.ExploreMap.ExploreID, recvparam.ExploreMap);

            foreach (DB_HERO_DATA heroData in recvparam.Heros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(heroData.uniqID))
                {
                    GData.PlayerParams.m_Heros.Remove(heroData.uniqID);
                }
                GData.PlayerParams.m_Heros.Add(heroData.uniqID, heroData);
            }

            if (m_MainScreenControll.m_NowWnd is HeroExploreSelect)
            {
                ((HeroExploreSelect)m_MainScreenControll.m_NowWnd).ExploreResponse(recvparam.ExploreMap);
            }
        }

        /// <summary>
        /// Applies a finished exploration. Reputation and money are set outright, new heroes are
        /// added without overwriting, items merged, and heroes replaced. The exploration entry is
        /// then removed and the awards passed on.
        /// </summary>
        public void M2C_GetExploreResult(M2C_GetExploreResult recvparam)
        {
            GData.PlayerParams.SetReputation(recvparam.Reputation);
            GData.PlayerParams.m_lMoney = recvparam.Money;

            // NewHeros are added only if absent, while the Heros loop below always replaces; the
            // two lists are handled differently on purpose of the code shown.
            foreach (DB_HERO_DATA newHero in recvparam.NewHeros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(newHero.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(newHero.uniqID, newHero);
                }
            }

            GData.PlayerParams.UpdateItemData(recvparam.NewItems);

            foreach (DB_HERO_DATA heroData in recvparam.Heros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(heroData.uniqID))
                {
                    GData.PlayerParams.m_Heros.Remove(heroData.uniqID);
                }
                GData.PlayerParams.m_Heros.Add(heroData.uniqID, heroData);
            }

            m_MainScreenControll.UpdatePlayer();
            m_MainScreenControll.SetNewAwardIcon();

            // The exploration is finished, so its entry is dropped from m_ExploreMaps; the
            // treasure handler replaces the entry instead.
            if (GData.PlayerParams.m_ExploreMaps.ContainsKey(recvparam.ExploreMapID))
            {
                GData.PlayerParams.m_ExploreMaps.Remove(recvparam.ExploreMapID);
            }

            if (m_MainScreenControll.m_NowWnd is HeroExploreControl)
            {
                ((HeroExploreControl)m_MainScreenControll.m_NowWnd).GetExploreResult(recvparam.Awards);
            }
        }

        /// <summary>
        /// Same reward application as M2C_GetExploreResult, but the exploration map is kept and
        /// updated, and the single Award is wrapped in a one-element array for the window.
        /// </summary>
        public void M2C_GetExploreTreasure(M2C_GetExploreTreasure recvparam)
        {
            GData.PlayerParams.SetReputation(recvparam.Reputation);
            GData.PlayerParams.m_lMoney = recvparam.Money;

            foreach (DB_HERO_DATA newHero in recvparam.NewHeros)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(newHero.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(newHero.uniqID, newHero);
                }
            }

            GData.PlayerParams.UpdateItemData(recvparam.NewItems);

            m_MainScreenControll.UpdatePlayer();
            m_MainScreenControll.SetNewAwardIcon();

            if (GData.PlayerParams.m_ExploreMaps.ContainsKey(recvparam.ExploreMap.ExploreID))
            {
                GData.PlayerParams.m_ExploreMaps.Remove(recvparam.ExploreMap.ExploreID);
            }
            GData.PlayerParams.m_ExploreMaps.Add(recvparam.ExploreMap.ExploreID, recvparam.ExploreMap);

            if (m_MainScreenControll.m_NowWnd is HeroExploreControl)
            {
                ((HeroExploreControl)m_MainScreenControll.m_NowWnd).GetExploreResult(new int[] { recvparam.Award });
            }
        }

        /// <summary>
        /// Collects several awards at once. Rewards are added, each normal award id is retired as
        /// in M2C_SaveAward with cType 0, and each activity award id as with any other cType.
        /// </summary>
        public void M2C_FastGet(M2C_FastGet recvparam)
        {
            GData.PlayerParams.m_lMoney += recvparam.Money;
            GData.PlayerParams.AddReputation(recvparam.Reputation);
            GData.PlayerParams.AddFreePoints(recvparam.FreePoint);
            GData.PlayerParams.AddExp(recvparam.Exp);
            GData.PlayerParams.AddEnergy(recvparam.AP);
            GData.PlayerParams.UpdateItemData(recvparam.Item);

            foreach (var data in recvparam.Hero)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(data.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(data.uniqID, data);
                }
            }

            // For every normal award id, the first matching m_GetAwards entry is removed and the
            // m_Awards finish time is set to GData.ServerTime, creating the record when missing.
            foreach (var data in recvparam.uNormalAward)
            {
                int removeawardindex = GData.PlayerParams.m_GetAwards.FindIndex(x => x.id == data);

                if (removeawardindex >= 0)
                {
                    GData.PlayerParams.m_GetAwards.RemoveAt(removeawardindex);
                }

                if (GData.PlayerParams.m_Awards.ContainsKey(data))
                {
                    GData.PlayerParams.m_Awards[data].lFinishTime = GData.ServerTime;
                }
                else
                {
                    M2C_DB_AWARD_DATA db_data = new M2C_DB_AWARD_DATA();
                    db_data.uAwardID = data;
                    db_data.lFinishTime = GData.ServerTime;
                    GData.PlayerParams.m_Awards.Add(data, db_data);
                }
            }

            // Each activity award id removes only the first entry with that UniqID; ids with no
            // match are skipped.
            foreach (var data in recvparam.uActivityAward)
            {
                uint AwardID = data;
                int removeindex = GData.PlayerParams.m_ActivityAwardList.FindIndex(x => x.UniqID == AwardID);

                if (removeindex >= 0)
                {
                    GData.PlayerParams.m_ActivityAwardList.RemoveAt(removeindex);
                }
            }

            m_MainScreenControll.UpdatePlayer();
            m_MainScreenControll.SetNewAwardIcon();

            if (m_MainScreenControll.m_NowWnd is VestigesMapControll)
            {
                ((VestigesMapControll)m_MainScreenControll.m_NowWnd).FastGetResponse(recvparam);
            }
        }

        /// <summary>
        /// Replaces the stored world-boss data and asks the point window to redraw.
        /// </summary>
        public void M2C_UpdateWorldBoss(M2C_UpdateWorldBoss recvparam)
        {
            GData.PlayerParams.m_WorldBoss = recvparam.WorldBoss;

            if (m_MainScreenControll.m_NowWnd is VestigesPointControll)
            {
                ((VestigesPointControll)m_MainScreenControll.m_NowWnd).UpdateDataResponse();
            }
        }

        /// <summary>
        /// Stores the rank list through SetWorldBossRank and shows it in the point window.
        /// </summary>
        public void M2C_GetWorldBossRank(M2C_GetWorldBossRank recvparam)
        {
            GData.PlayerParams.SetWorldBossRank(recvparam.WorldBosses);

            if (m_MainScreenControll.m_NowWnd is VestigesPointControll)
            {
                ((VestigesPointControll)m_MainScreenControll.m_NowWnd).WorldBossRank();
            }
        }

        /// <summary>
        /// Stores the world-boss data and adds the award contents in the same way as M2C_FastGet,
        /// then passes the reply to the award window.
        /// </summary>
        public void M2C_GetWorldBossAward(M2C_GetWorldBossAward recvparam)
        {
            GData.PlayerParams.m_WorldBoss = recvparam.WorldBoss;

            GData.PlayerParams.m_lMoney += recvparam.Money;
            GData.PlayerParams.AddReputation(recvparam.Reputation);
            GData.PlayerParams.AddFreePoints(recvparam.FreePoint);
            GData.PlayerParams.AddExp(recvparam.Exp);
            GData.PlayerParams.AddEnergy(recvparam.AP);
            GData.PlayerParams.UpdateItemData(recvparam.Item);

            foreach (var data in recvparam.Hero)
            {
                if (GData.PlayerParams.m_Heros.ContainsKey(data.uniqID) == false)
                {
                    GData.PlayerParams.m_Heros.Add(data.uniqID, data);
                }
            }

            m_MainScreenControll.UpdatePlayer();
            m_MainScreenControll.SetNewAwardIcon();

            if (m_MainScreenControll.m_NowWnd is WorldBossAwardControl)
            {
                ((WorldBossAwardControl)m_MainScreenControll.m_NowWnd).AwardGetResponse(recvparam);
            }
        }

        /// <summary>
        /// Passes the code's DeadLine to the continue-code window; nothing is stored.
        /// </summary>
        public void M2C_ProduceContinueCode(M2C_ProduceContinueCode recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is ContinueCodeControl)
            {
                ((ContinueCodeControl)m_MainScreenControll.m_NowWnd).ProduceResponse(recvparam.DeadLine);
            }
        }
        /// <summary>
        /// Passes the whole reply to the settings window's bind handler; nothing is stored.
        /// </summary>
        public void M2C_MKCheck(M2C_MKCheck recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is SetWndControll)
            {
                ((SetWndControll)m_MainScreenControll.m_NowWnd).BindMKRepsonse(recvparam);
            }
        }

        /// <summary>
        /// Records, on the local clock, when energy was sent to a friend, and tells the friend
        /// list. Both steps are skipped for unknown friends.
        /// </summary>
        public void M2C_SendEnergy(M2C_SendEnergy recvparam)
        {
            M2C_DB_FRIEND_DATA friend = null;
            if (GData.PlayerParams.m_Friends.TryGetValue(recvparam.pReciverID, out friend))
            {
                // DateTime.Now is the device's local time, while cooldowns in M2C_CreateBattle use
                // GData.ServerTime.
                friend.lUserSendTime = DateTime.Now;
            }

            if (friend != null)
            {
                if (m_MainScreenControll.m_NowWnd is FriendListControll)
                {
                    ((FriendListControll)m_MainScreenControll.m_NowWnd).SendEnergyResponse(friend);
                }
            }
        }

        /// <summary>
        /// Records when energy was received from a friend and tells the friend list. The resources
        /// in NewData are loaded in every case, known friend or not.
        /// </summary>
        public void M2C_ReciveEnergy(M2C_ReciveEnergy recvparam)
        {
            M2C_DB_FRIEND_DATA friend = null;
            if (GData.PlayerParams.m_Friends.TryGetValue(recvparam.pSenderID, out friend))
            {
                friend.lUserRecieveTime = DateTime.Now;
            }

            if (friend != null)
            {
                if (m_MainScreenControll.m_NowWnd is FriendListControll)
                {
                    ((FriendListControll)m_MainScreenControll.m_NowWnd).ReciveEnergyResponse(friend);
                }
            }

            GData.PlayerParams.LoadResources(recvparam.NewData);
            m_MainScreenControll.UpdatePlayer();
        }

        /// <summary>
        /// Applies a monthly login reward, unless a battle window is current or a monthly login
        /// window already exists. In those cases the reply is dropped without storing anything.
        /// </summary>
        public void M2C_MONTHLOGIN(M2C_MONTHLOGIN recvparam)
        {
            if (m_MainScreenControll.m_NowWnd is BattleWnd)
                return;

            if (m_MainScreenControll.m_MonthLoginControl != null)
                return;

            // Award record 14 is replaced by Remove then Add, so the new record goes in whether or
            // not one existed.
            if (GData.PlayerParams.m_AwardRecords.ContainsKey(14))
            {
                GData.PlayerParams.m_AwardRecords.Remove(14);
            }

            GData.PlayerParams.m_AwardRecords.Add(14, recvparam.AwardRecord);

            GData.PlayerParams.LoadResources(recvparam.Resources);
            GData.PlayerParams.LoadPoints(recvparam.points);
            m_MainScreenControll.UpdatePlayer();

            // MonthLogin runs last, after the resources, points and header have been updated.
            m_MainScreenControll.MonthLogin(recvparam.AwardRecord);
        }

        /// <summary>
        /// Replaces the item-shop list and the next refresh time, then asks the shop window to
        /// redraw.
        /// </summary>
        public void M2C_GetItemShop(ProtocolBase protocol)
        {
            M2C_GetItemShop protocolRecv = new M2C_GetItemShop();
            protocolRecv.Unpack(protocol.Data);

            // Clear empties the old list object, so any other reference to it also sees it empty.
            // The field then gets a new list copied from the reply.
            GData.PlayerParams.m_ItemShops.Clear();

            GData.PlayerParams.m_ItemShops = protocolRecv.ItemShops.ToList();
            // NextTime is taken as a DateTime tick count.
            GData.PlayerParams.m_NextTime = new DateTime(protocolRecv.NextTime);

            if (m_MainScreenControll.m_NowWnd is ShopWndControll)
            {
                (m_MainScreenControll.m_NowWnd as ShopWndControll).ItemShopResponse();
            }
        }

        /// <summary>
        /// Applies a shop purchase: resources and points reload, each item and hero is replaced or
        /// inserted by its id, then the header, award icon and shop window are refreshed.
        /// </summary>
        public void M2C_BuyItemShop(ProtocolBase protocol)
        {
            M2C_BuyItemShop protocolRecv = new M2C_BuyItemShop();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.LoadResources(protocolRecv.Resource);
            GData.PlayerParams.LoadPoints(protocolRecv.Points);

            // Remove then Add means an existing item with the same UniqID is replaced; for
            // duplicates in the reply, the later one wins.
            foreach (var item in protocolRecv.Items)
            {
                GData.PlayerParams.m_Items.Remove(item.UniqID);
                GData.PlayerParams.m_Items.Add(item.UniqID, item);
            }

            foreach (var hero in protocolRecv.Heros)
            {
                GData.PlayerParams.m_Heros.Remove(hero.uniqID);
                GData.PlayerParams.m_Heros.Add(hero.uniqID, hero);
            }

            m_MainScreenControll.UpdatePlayer();

            m_MainScreenControll.SetNewAwardIcon();

            if (m_MainScreenControll.m_NowWnd is ItemShopControl)
            {
                (m_MainScreenControll.m_NowWnd as ItemShopControl).BuyItemResponse(protocolRecv.ShopData);
            }
        }

        /// <summary>
        /// Sets money to the server total, reloads points, and tells the buy-money window.
        /// </summary>
        public void M2C_BuyMoney(ProtocolBase protocol)
        {
            M2C_BuyMoney protocolRecv = new M2C_BuyMoney();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_lMoney = protocolRecv.Money;
            GData.PlayerParams.LoadPoints(protocolRecv.Points);

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is BuyMoneyControll)
            {
                (m_MainScreenControll.m_NowWnd as BuyMoneyControll).SetClickResponse();
            }
        }

        /// <summary>
        /// Applies daily-activity rewards: the activity state is replaced, resources and points
        /// reload, new heroes are added only when absent, and items are replaced or inserted.
        /// </summary>
        public void M2C_GetDailyActivityAward(ProtocolBase protocol)
        {
            M2C_GetDailyActivityAward protocolRecv = new M2C_GetDailyActivityAward();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_DailyActivity = protocolRecv.DailyActivity;
            GData.PlayerParams.LoadResources(protocolRecv.resources);
            GData.PlayerParams.LoadPoints(protocolRecv.Points);

            // These Length checks only skip empty loops.
            if (protocolRecv.Heros.Length > 0)
            {
                foreach (var data in protocolRecv.Heros)
                {
                    if (GData.PlayerParams.m_Heros.ContainsKey(data.uniqID) == false)
                    {
                        GData.PlayerParams.m_Heros.Add(data.uniqID, data);
                    }
                }
            }

            // Both branches end with the item stored under its UniqID, so incoming items always
            // replace cached ones.
            if (protocolRecv.Items.Length > 0)
            {
                foreach (var data in protocolRecv.Items)
                {
                    if (GData.PlayerParams.m_Items.ContainsKey(data.UniqID))
                    {
                        GData.PlayerParams.m_Items.Remove(data.UniqID);
                        GData.PlayerParams.m_Items.Add(data.UniqID, data);
                    }
                    else
                    {
                        GData.PlayerParams.m_Items.Add(data.UniqID, data);
                    }
                }
            }

            m_MainScreenControll.UpdatePlayer();

            if (m_MainScreenControll.m_NowWnd is DailyActivityControl)
            {
                (m_MainScreenControll.m_NowWnd as DailyActivityControl).GetDailyActivityAwardResponse();
            }
        }

        /// <summary>
        /// Replaces the daily-activity state with no window refresh.
        /// </summary>
        public void M2C_UpdataDailyActivity(ProtocolBase protocol)
        {
            M2C_UpdataDailyActivity protocolRecv = new M2C_UpdataDailyActivity();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_DailyActivity = protocolRecv.DailyActivity;
        }

        /// <summary>
        /// Rebuilds m_Ranks in place from the reply and tells the rank window which RankType was
        /// returned.
        /// </summary>
        public void M2C_GetRank(ProtocolBase protocol)
        {
            M2C_GetRank protocolRecv = new M2C_GetRank();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_Ranks.Clear();

            foreach (var rank in protocolRecv.Ranks)
            {
                GData.PlayerParams.m_Ranks.Add(rank);
            }

            if (m_MainScreenControll.m_NowWnd is RankControl)
            {
                (m_MainScreenControll.m_NowWnd as RankControl).GetRankResponse(protocolRecv.RankType);
            }
        }

        /// <summary>
        /// Stores the birth date and, on the purchase window, triggers GetBirthResources.
        /// </summary>
        public void M2C_UpdateBirthDate(ProtocolBase protocol)
        {
            M2C_UpdateBirthDate protocolRecv = new M2C_UpdateBirthDate();
            protocolRecv.Unpack(protocol.Data);

            GData.PlayerParams.m_BirthDate = protocolRecv.BirthDate;

            if (m_MainScreenControll.m_NowWnd is BuyPointControll)
            {
                ((BuyPointControll)m_MainScreenControll.m_NowWnd).GetBirthResources();
            }
        }

        /// <summary>
        /// Creates the main-screen prefab under GData.m_MainPanel. The controller is assigned only
        /// when both the panel and the new object exist.
        /// </summary>
        public void ShowMainScreen()
        {
            // GData.dataLoadManager loads the prefab by its resource path, and
            // GameObject.Instantiate creates a scene copy that is cast to GameObject.
            GameObject gameObject = (GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/MainScreen/MainScreen"));
            // When m_MainPanel is null, m_MainScreenControll keeps its previous value and the
            // created object stays unparented.
            if (GData.m_MainPanel != null && gameObject != null)
            {
                gameObject.transform.parent = GData.m_MainPanel.transform;
                m_MainScreenControll = gameObject.GetComponent<MainScreenControll>();
            }
        }

        /// <summary>
        /// Shorthand for a note with no format arguments; the empty array sends it down the
        /// unformatted path.
        /// </summary>
        public void SendNote(uint uStringID)
        {
            SendNote(uStringID, new object[] { });
        }

        /// <summary>
        /// Looks up string-table entry uStringID and formats it with objs; unknown ids produce no
        /// message at all.
        /// </summary>
        public void SendNote(uint uStringID, object[] objs)
        {
            _STRINGDATA_ notedata = _GAMEDATA_<uint, _STRINGDATA_>.GetData(uStringID);

            if (notedata == null)
                return;

            string szMsg = string.Empty;
            // With null or no arguments, the string is used as is, so braces stay literal: "Need
            // {0}" logs as "Need {0}". With arguments it goes through string.Format.
            if (objs == null || objs.Length <= 0)
            {
                szMsg = notedata.pString;
            }
            else
            {
                szMsg = string.Format(notedata.pString, objs);
            }

            SendNote(szMsg);
        }

        /// <summary>
        /// Only writes the text to the Unity log, prefixed with "System msg : "; nothing is shown
        /// on screen.
        /// </summary>
        public void SendNote(string pMsg)
        {
            Debug.Log("System msg : " + pMsg);
        }


    }
}
