/*
 * Drives a Unity window that lists one map's stages (points), award entries or a world-boss panel,
 * chosen by m_Type and m_MapID. Open and Resume pick a loader: UpdatePoint (through LoadPoint),
 * LoadAward or LoadWorldBoss. Each loader fills m_PointGrid with prefab entries whose click
 * callbacks lead into Click, RaidClick or DetailOpen. Those callbacks either show CommonAskWnd
 * prompts or post C2M_ packets, and public methods that take the M2C_ replies continue the flow.
 * MainScreenControll.g_Lock is held while a prompt or request is pending and is released by
 * callbacks such as IsOK. m_NowPointID carries the chosen point from the click to the packet and
 * reply code.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Overrides Init, Open, Resume, TitleOpen and TitleLeave of BaseWnd. m_Instance, m_Objs,
/// m_MainScreenControll, m_MoveSpeed, m_LeaveX and m_OpenX are inherited and used without being
/// declared here.
/// </summary>
public class VestigesPointControll : BaseWnd
{
    public static uint OverPointID = 0;
    /// <summary>
    /// Resources path of the prefab that Create instantiates.
    /// </summary>
    public static string m_Path               = "THSGUIEx/VestigesWnd/VES_POINT";

    /// <summary>
    /// Slides horizontally in TitleOpen and TitleLeave. Its home position is recorded in
    /// m_PointTitleStartPos.
    /// </summary>
    public GameObject m_PointTitle      = null;
    public GameObject m_PointMenu       = null;
    /// <summary>
    /// Parent of every generated entry. LoadPoint and LoadAward empty it before they rebuild it.
    /// </summary>
    public Transform  m_PointGrid       = null;
    /// <summary>
    /// Heading text. Every loader overwrites it, and only VES_PAST_CHALLENGE also adds a
    /// background.
    /// </summary>
    public UILabel    m_PointLabel      = null;    
    /// <summary>
    /// Hidden by OpePointClose, which also releases the lock and refreshes the new-award icon.
    /// </summary>
    public OpenPointControl m_OpenPointControl  = null;

    //World Boss Award
    public GameObject   m_WorldBossAward    = null;
    /// <summary>
    /// Popup shown by DetailOpen and hidden by DetailClose or by DetailOpen itself when the
    /// requested type cannot be shown.
    /// </summary>
    public GameObject   m_AwardDetail       = null;
    public UILabel      m_AwardDetailCommont= null;
    public AwardSet     m_AwardDetailSet    = null;

    /// <summary>
    /// The three difficulty switches. ButtonENHSet toggles them, and Open calls it only when all
    /// three are assigned.
    /// </summary>
    public GameObject   m_ButtonEasy        = null;
    public GameObject   m_ButtonNormal      = null;
    public GameObject   m_ButtonHard        = null;

    /// <summary>
    /// Created on the first LoadWorldBoss call and reused by later calls, so reopening the window
    /// does not stack copies of the panel.
    /// </summary>
    [HideInInspector]
    public WorldBossSet         m_WorldBossSet   = null;
    [HideInInspector]
    public WorldBossRankControl m_WorldBossRankControl = null;
    [HideInInspector]
    public WorldBossAwardControl m_WorldBossAwardControl = null;

    /// <summary>
    /// Current difficulty. The Create*Wnd methods set it on the new instance before Open. It is
    /// handed to every PointSet and to the mate-select window, and it chooses the energy cost
    /// through nAp.
    /// </summary>
    [HideInInspector]
    public _POINTDATA_.Type m_NowType = _POINTDATA_.Type.EASY;  //難度
    /// <summary>
    /// Set by CreateEasyWnd, CreateNormalWnd and CreateHardWnd so that the new window's Open pops
    /// one entry off the window stack. Open clears it so that a later Open pops nothing.
    /// </summary>
    [HideInInspector]
    public bool m_selfReCreate = false;
    /// <summary>
    /// Home position of m_PointTitle, captured in Init before the title is pushed off screen.
    /// </summary>
    private Vector3 m_PointTitleStartPos        = new Vector3();
    /// <summary>
    /// Filled by SaveAwardRespose with the book IDs to announce, and read by TipOK when the reward
    /// prompt closes.
    /// </summary>
    private List<uint> m_ShowNewBooks           = new List<uint>();

    /// <summary>
    /// Display mode, compared against the DataDefineManager.VES_ constants in Open, Resume,
    /// UpdatePoint, Click and RaidClick.
    /// </summary>
    public  uint    m_Type                      = 0;
    public  uint    m_MapID                     = 0;
    /// <summary>
    /// Written by Click, RaidClick and GoWorldBossBattle before a packet is posted. Read later by
    /// RaidBattleByTicket, RaidBattleByPoint and RequesetMateResponse.
    /// </summary>
    private uint    m_NowPointID                = 0;
    /// <summary>
    /// Unique ID of the item that RaidBattleByTicket sends. RaidClick assigns it only when the
    /// first held item with ItemID 11009 has a Num above zero.
    /// </summary>
    private long    m_ItemUid                   = 0;
    /// <summary>
    /// Copied from the rank request in GoWorldBossRank so that WorldBossRank can pass the same flag
    /// to the rank window.
    /// </summary>
    private bool    m_IsLast                    = false;
    /// <summary>
    /// Instantiated under m_PointMenu by the VES_PAST_CHALLENGE branch of UpdatePoint from
    /// VestigesData.pBackground.
    /// </summary>
    private UITexture m_Background              = null;
    private HeroDetail m_HeroDetail             = null;

    //World Boss Data
    private DB_ITEM_DATA WorldBossItem          = null;
    
    /// <summary>
    /// Instantiates the prefab and stores its GameObject in m_Instance, which Resume tests to see
    /// whether the window still exists. Callers must set m_Type and m_MapID, and m_NowType when
    /// needed, before Open, because Open reads them at once.
    /// </summary>
    public static VestigesPointControll Create()
    {
        VestigesPointControll VestigesPointWnd = (Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<VestigesPointControll>();
        VestigesPointWnd.m_Instance = VestigesPointWnd.gameObject;
        return VestigesPointWnd;
    }
    protected override void Init()
    {
        // The home position must be read before the shift below, otherwise TitleOpen would slide
        // the title back to the shifted spot.
        m_PointTitleStartPos = m_PointTitle.transform.position;
        // Puts the title 750 units left of home, the same offset that TitleOpen and TitleLeave
        // use.
        m_PointTitle.transform.position += new Vector3(-750,0,0);
        foreach (Transform Obj in m_Objs)
        {
            // Moves each listed entry to the base's leave x, keeping its y and z.
            Obj.localPosition = new Vector3(m_LeaveX,Obj.localPosition.y,Obj.localPosition.z);
        }
        m_PointTitle.SetActive(true);
        m_PointMenu.SetActive(true);
    }
    /// <summary>
    /// Handles four cases. With no instance, a new window is built with the same m_Type and m_MapID
    /// (m_NowType is not copied, so it starts at EASY). An inactive instance or a hidden menu is
    /// reopened. Otherwise the content is reloaded in place.
    /// </summary>
    public override void Resume()
    {
        if( m_Instance == null)
        {
            // The new window is opened directly rather than queued through m_NextWnd.
            VestigesPointControll VestigesPointWnd = VestigesPointControll.Create();
            VestigesPointWnd.m_Type = m_Type;
            VestigesPointWnd.m_MapID = m_MapID;
            VestigesPointWnd.Open();
        }
        else if( m_Instance != null && m_Instance.activeSelf == false)
        {
            Open();
        }
        else if (m_PointMenu.activeSelf == false)
        {
            Open();
        }
        else
        {
            // Same dispatch as Open. VES_ACTIVITY with map 4000 goes to LoadWorldBoss, and any
            // other activity map goes to UpdatePoint.
            switch( m_Type )
            {
                case DataDefineManager.VES_AWARD: LoadAward(); break;
                case DataDefineManager.VES_ACTIVITY:
                    {
                        if(m_MapID == 4000)
                        {
                            LoadWorldBoss();
                        }
                        else
                        {
                            UpdatePoint();
                        }
                    }
                    break;
                default:
                    UpdatePoint();
                    break;
            }
            // Only this in-place refresh releases MainScreenControll.g_Lock inside Resume. The
            // other branches leave it untouched here.
            MainScreenControll.g_Lock = false;
        }
    }
    public override void Open()
    {
        // Builds the content first, so m_Objs and m_PointGrid are filled before base.Open runs.
        switch( m_Type )
        {
            case DataDefineManager.VES_AWARD: LoadAward(); break;
            case DataDefineManager.VES_ACTIVITY:
                {
                    if (m_MapID == 4000)
                    {
                        LoadWorldBoss();
                    }
                    else
                    {
                        UpdatePoint();
                    }
                }
                break;
            default:
                UpdatePoint();
                break;
        }
        if(m_WorldBossAward != null)
        {
            // The award object is visible only in the same case that loads the world boss:
            // VES_ACTIVITY with m_MapID 4000.
            m_WorldBossAward.SetActive((m_Type == DataDefineManager.VES_ACTIVITY) && (m_MapID == 4000));
        }
        if( m_ButtonEasy != null && m_ButtonNormal != null && m_ButtonHard != null )
        {
            ButtonENHSet();
        }
        if(m_selfReCreate)
        {
            // Removes the top entry of m_MainScreenControll.m_WndStack and destroys its
            // GameObject. This runs before base.Open.
            GameObject.Destroy(m_MainScreenControll.m_WndStack.Pop().gameObject);
            // Cleared so that a later Open, for example from Resume, does not pop the stack again.
            m_selfReCreate = false;
        }
        base.Open();
    }
    /// <summary>
    /// Hides all three difficulty buttons, then shows some of them only in VES_NEW_CHALLENGE_01
    /// mode when a point record exists. Without a record, or in any other mode, all three stay
    /// hidden.
    /// </summary>
    public void ButtonENHSet()
    {
        m_ButtonEasy.SetActive(false);
        m_ButtonNormal.SetActive(false);
        m_ButtonHard.SetActive(false);
        if(m_Type != DataDefineManager.VES_NEW_CHALLENGE_01)
        {
            return;
        }

        // Without vestiges data for m_MapID there is no record key to look up, so the buttons stay
        // hidden.
        _VESTIGESDATA_ VestigesData = _GAMEDATA_<uint,_VESTIGESDATA_>.GetData(m_MapID);
        if(VestigesData == null)
        {
            return;
        }
        DB_POINT_RECORD PointRecord = new DB_POINT_RECORD();
        // The record key is the vestiges ID plus 4; for example, vestiges ID 101 reads record 105.
        // TryGetValue replaces the placeholder record created above.
        if( GData.PlayerParams.m_PointRecords.TryGetValue(VestigesData.id+4, out PointRecord) == true)
        {
            // From EASY, the Normal button needs record.count above 0. For maps other than 101 it
            // also needs the point stored at m_MapN[101] to have a uOpen of at least m_MapID.
            // Example: m_MapID 103 with uOpen 104 shows it; with uOpen 102 it stays hidden.
            if(m_NowType == _POINTDATA_.Type.EASY)
            {
                if(PointRecord.count > 0)
                {
                    if(m_MapID != 101)
                    {
                        if(GData.PlayerParams.m_MapN.ContainsKey(101))
                        {
                            _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(GData.PlayerParams.m_MapN[101]);
                            if(PointData.uOpen>=m_MapID)
                            {m_ButtonNormal.SetActive(true);}
                        }
                        
                    }
                    else
                    {m_ButtonNormal.SetActive(true);}
                }
                // The Hard button follows the same rule using normal_count and m_MapH[101]. Map
                // 101 needs only the count.
                if(PointRecord.normal_count > 0 )
                {
                    if(m_MapID != 101)
                    {
                        if(GData.PlayerParams.m_MapH.ContainsKey(101))
                        {
                            _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(GData.PlayerParams.m_MapH[101]);
                            if(PointData.uOpen>=m_MapID)
                            {m_ButtonHard.SetActive(true);}
                        }
                    }
                    else    
                    {m_ButtonHard.SetActive(true);}
                }
            }
            else if(m_NowType == _POINTDATA_.Type.NORMAL)
            {
                // From NORMAL, Easy is always offered and Hard uses the same test as in the EASY
                // branch.
                m_ButtonEasy.SetActive(true);
                if(PointRecord.normal_count > 0)
                {
                    if(m_MapID != 101)
                    {
                        if(GData.PlayerParams.m_MapH.ContainsKey(101))
                        {
                            _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(GData.PlayerParams.m_MapH[101]);
                            if(PointData.uOpen>=m_MapID)
                            {m_ButtonHard.SetActive(true);}
                        }
                    }
                    else
                    {m_ButtonHard.SetActive(true);}
                }
            }
            else
            {
                // The remaining difficulty, HARD, offers Easy and Normal without any further
                // check.
                m_ButtonEasy.SetActive(true);
                m_ButtonNormal.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Picks which of the map's points to show according to m_Type, then hands the list to
    /// LoadPoint. If the map has no points, nothing is rebuilt and the grid keeps its old entries.
    /// </summary>
    public void UpdatePoint()
    {
        _VESTIGESDATA_ VestigesData = _GAMEDATA_<uint,_VESTIGESDATA_>.GetData(m_MapID);
        List<_POINTDATA_> InitPointsData = _POINTDATA_.GetMapData(m_MapID);
        if(InitPointsData.Count > 0 )
        {
            List<_POINTDATA_> ShowPointsData = new List<_POINTDATA_>(); 
            // Any m_Type without a case here leaves ShowPointsData empty, so LoadPoint simply
            // clears the grid.
            switch( m_Type )
            {
                case DataDefineManager.VES_PAST_CHALLENGE:
                    {
                        if(VestigesData != null)
                        {
                            m_PointLabel.text = VestigesData.pBookName;
                            // A new background is instantiated and parented to m_PointMenu at its
                            // local origin on every call of this branch.
                            m_Background = (Instantiate(GData.dataLoadManager.LoadObject(VestigesData.pBackground)) as GameObject).GetComponent<UITexture>();
                            m_Background.transform.parent = m_PointMenu.transform;
                            m_Background.gameObject.layer = m_PointMenu.layer;
                            m_Background.transform.localPosition = new Vector3(0,0,0);
                        }
                        // The first entry is the point whose ID equals m_MapID. If it is missing,
                        // the method returns before LoadPoint and the grid is left unchanged.
                        _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(m_MapID);
                        if( PointData == null )
                        {return;}
                        ShowPointsData.Add(PointData);
                        // Adds the following IDs while IsGetBook holds and point data exists,
                        // stopping at the first gap. Example: m_MapID 5 with books 6 and 7 owned
                        // and 8 not owned shows points 5, 6 and 7.
                        for(uint i = m_MapID + 1 ; i <= _VESTIGESDATA_.MaxGroup ; i++)
                        {
                            if(GData.PlayerParams.IsGetBook(i))
                            {
                                PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(i);
                                if( PointData == null )
                                {break;}
                                ShowPointsData.Add(PointData);
                            }
                            else
                            {break;}
                        }
                    }
                    break;
                case DataDefineManager.VES_ACTIVITY:
                    {
                        if(VestigesData != null)
                        {
                            m_PointLabel.text = VestigesData.pBookName;
                        }
                        // With no vestiges data, or a uGroup of 0, every point of the map is
                        // shown.
                        if(VestigesData == null || VestigesData.uGroup <= 0 )
                        {
                            ShowPointsData.AddRange(InitPointsData);
                        }
                        else if(GData.PlayerParams.m_Map.ContainsKey(VestigesData.uGroup) == false)
                        {
                            // With no progress entry for the group, only the first point is
                            // listed. This break leaves the switch, so LoadPoint still runs.
                            ShowPointsData.Add(InitPointsData[0]);
                            break;
                        }
                        else
                        {
                            // The progress entry names a point, and that point's uOpen limits the
                            // list: 0 shows everything, otherwise only IDs up to uOpen. Example:
                            // IDs 11 to 14 with uOpen 12 show 11 and 12.
                            _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(GData.PlayerParams.m_Map[VestigesData.uGroup]);
                            foreach(_POINTDATA_ PData in InitPointsData)
                            {
                                if(PointData.uOpen == 0)
                                {ShowPointsData.Add(PData);}
                                else if(PData.id <= PointData.uOpen)
                                {ShowPointsData.Add(PData);}
                            }
                        }
                    }
                    break;
                case DataDefineManager.VES_NEW_CHALLENGE_01:
                    {
                        if(VestigesData != null)
                        {
                            m_PointLabel.text = VestigesData.pBookName;
                        }
                        // Same uOpen rule as VES_ACTIVITY, but the progress table depends on
                        // difficulty: m_MapN for NORMAL, m_MapH for HARD, m_Map otherwise. Each
                        // table is read at key 101.
                        if(m_NowType == _POINTDATA_.Type.NORMAL)
                        {
                            if(GData.PlayerParams.m_MapN.ContainsKey(101) == false)
                            {
                                ShowPointsData.Add(InitPointsData[0]);
                                break;
                            }
                            else
                            {
                                _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(GData.PlayerParams.m_MapN[101]);
                                foreach(_POINTDATA_ PData in InitPointsData)
                                {
                                    if(PointData.uOpen == 0)
                                    {ShowPointsData.Add(PData);}
                                    else if(PData.id <= PointData.uOpen)
                                    {ShowPointsData.Add(PData);}
                                }
                            }
                        }
                        else if(m_NowType == _POINTDATA_.Type.HARD)
                        {
                            if(GData.PlayerParams.m_MapH.ContainsKey(101) == false)
                            {
                                ShowPointsData.Add(InitPointsData[0]);
                                break;
                            }
                            else
                            {
                                _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(GData.PlayerParams.m_MapH[101]);
                                foreach(_POINTDATA_ PData in InitPointsData)
                                {
                                    if(PointData.uOpen == 0)
                                    {ShowPointsData.Add(PData);}
                                    else if(PData.id <= PointData.uOpen)
                                    {ShowPointsData.Add(PData);}
                                }
                            }
                        }
                        else
                        {
                            if(GData.PlayerParams.m_Map.ContainsKey(101) == false)
                            {
                                ShowPointsData.Add(InitPointsData[0]);
                                break;
                            }
                            else
                            {
                                _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(GData.PlayerParams.m_Map[101]);
                                foreach(_POINTDATA_ PData in InitPointsData)
                                {
                                    if(PointData.uOpen == 0)
                                    {ShowPointsData.Add(PData);}
                                    else if(PData.id <= PointData.uOpen)
                                    {ShowPointsData.Add(PData);}
                                }
                            }
                        }
                    }
                    break;
                case DataDefineManager.VES_PVE:
                    {
                        if(VestigesData != null)
                        {
                            m_PointLabel.text = VestigesData.pBookName;
                        }
                        // Shows points up to the stored m_Map[101] value that have a before or
                        // after dialog. Without that entry the list stays empty and LoadPoint
                        // clears the grid.
                        if(GData.PlayerParams.m_Map.ContainsKey(101))
                        {
                            uint OpenIndex = GData.PlayerParams.m_Map[101];
                            foreach(_POINTDATA_ PointData in InitPointsData)
                            {
                                if( PointData.id <= OpenIndex)
                                {    
                                    if( PointData.uAfterDialog1 != 0 || PointData.uBeforeDialog1 != 0 )
                                    {ShowPointsData.Add(PointData);}
                                }          
                            }
                        }
                        break;
                    }
                case DataDefineManager.VES_GALLERY:
                    {
                        if(VestigesData != null)
                        {
                            m_PointLabel.text = VestigesData.pBookName;
                        }
                        // Same filter as VES_PVE, but the limit is read from m_Map at the current
                        // m_MapID.
                        if(GData.PlayerParams.m_Map.ContainsKey(m_MapID))
                        {
                            uint OpenIndex = GData.PlayerParams.m_Map[m_MapID];
                            foreach(_POINTDATA_ PointData in InitPointsData)
                            {
                                if( PointData.id <= OpenIndex)
                                {    
                                    if( PointData.uAfterDialog1 != 0 || PointData.uBeforeDialog1 != 0 )
                                    {ShowPointsData.Add(PointData);}
                                }          
                            }
                        }
                        break;
                    }
            }
            LoadPoint(ShowPointsData);
        }
    }
    /// <summary>
    /// Rebuilds the grid with one PointSet per point and records each entry in m_Objs for the slide
    /// animations.
    /// </summary>
    private void LoadPoint(List<_POINTDATA_> Points)
    {
        m_Objs.Clear();
        for (int i = 0; i < m_PointGrid.childCount; ++i)
        {
            // Destroy only takes effect at the end of the frame, so the old children are still
            // counted here.
            GameObject.Destroy(m_PointGrid.GetChild(i).gameObject);
        }
        // Detaching removes the old children from the grid immediately, so the new entries are not
        // mixed with objects still waiting to be destroyed.
        m_PointGrid.DetachChildren();
        UnityEngine.Object PointGameObject = Resources.Load("THSGUIEx/VestigesWnd/VestigesPoint");
        // Walks the list backwards so that the last point sits at the top. Example with 3 points:
        // i=2 goes to y 0, i=1 to -165, i=0 to -330.
        for (int i = Points.Count - 1 ; i>=0 ; i--)
        {
            GameObject PointObject = Instantiate(PointGameObject) as GameObject;
            PointSet set = PointObject.GetComponent<PointSet>();
            set.transform.parent = m_PointGrid;
            set.transform.localPosition = new Vector3(0,-165*(Points.Count - 1 - i),0);
            // Clear marks are turned off for VES_PVE and VES_GALLERY, whose entries only replay
            // dialogs.
            set.m_ClearShow = !(m_Type == DataDefineManager.VES_PVE || m_Type == DataDefineManager.VES_GALLERY);
            set.m_NowType = m_NowType;
            set.SetData(Points[i].id);
            // Both callbacks receive the point ID. A plain click goes to Click and a raid click
            // goes to RaidClick.
            set.m_ClickFunc = Click;
            set.m_RaidClickFunc = RaidClick;
            m_Objs.Add(PointObject.transform);
            if(m_Type == DataDefineManager.VES_PVE || m_Type == DataDefineManager.VES_GALLERY)
            {
                // Dialog-only modes hide the energy and stage widgets of each entry.
                set.m_AP.gameObject.SetActive(false);
                set.m_Stage.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Fills the grid with AwardSet entries, using the activity award list for map 18 and the award
    /// table filtered by m_MapID for any other map. Entries run top-down at 165-unit steps, first
    /// entry at y 0.
    /// </summary>
    private void LoadAward()
    {
        // The byte cast keeps only the low 8 bits, so any m_MapID whose low byte is 18 (for
        // example 274, which is 256 + 18) takes this branch.
        if( (byte)m_MapID == 18)
        {
            m_PointLabel.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1501).pString;
            m_Objs.Clear();
            for (int i = 0; i < m_PointGrid.childCount; ++i)
            {
                GameObject.Destroy(m_PointGrid.GetChild(i).gameObject);
            }
            m_PointGrid.DetachChildren();
            UnityEngine.Object AwardGameObject = Resources.Load("THSGUIEx/VestigesWnd/Award");
            for (int i = 0 ; i<GData.PlayerParams.m_ActivityAwardList.Count ; i++)
            {
                GameObject AwardObject  = Instantiate(AwardGameObject) as GameObject;
                AwardSet set            = AwardObject.GetComponent<AwardSet>();
                set.transform.parent    = m_PointGrid;
                set.transform.localPosition = new Vector3(0,-165*i,0);
                // Each entry is built from the DB_ACTIVITYAWARD_DATA object itself, not from an
                // award ID.
                set.SetData(GData.PlayerParams.m_ActivityAwardList[i]);
                set.m_ClickFunc = Click;
                set.m_AwardFunc = DetailOpen;
                m_Objs.Add(AwardObject.transform);
            }
        }
        else
        {
            // The heading string ID is offset by the map ID; for example, m_MapID 2 reads string
            // 1503.
            m_PointLabel.text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1501+m_MapID).pString;
            List<_AWARDDATA_> FinAwards = GData.PlayerParams.GetShowAwardByFinType((byte)m_MapID);
            List<uint> FinUpAwards = new List<uint>();
            m_Objs.Clear();
            for (int i = 0; i < m_PointGrid.childCount; ++i)
            {
                GameObject.Destroy(m_PointGrid.GetChild(i).gameObject);
            }
            m_PointGrid.DetachChildren();
            // Awards for which IsGetAward(id, false) is true go first. The second loop then
            // appends the rest in their original order. Example: [A, B, C] with only B passing
            // gives [B, A, C].
            foreach(_AWARDDATA_ Award in FinAwards)
            {
                if(GData.PlayerParams.IsGetAward(Award.id,false))
                {FinUpAwards.Add(Award.id);}
            }
            foreach(_AWARDDATA_ Award in FinAwards)
            {
                if( FinUpAwards.Contains(Award.id) == false)
                {FinUpAwards.Add(Award.id);}
            }
            UnityEngine.Object AwardGameObject = Resources.Load("THSGUIEx/VestigesWnd/Award");
            for (int i = 0 ; i < FinUpAwards.Count ; i++)
            {
                GameObject AwardObject  = Instantiate(AwardGameObject) as GameObject;
                AwardSet set            = AwardObject.GetComponent<AwardSet>();
                set.transform.parent    = m_PointGrid;
                set.transform.localPosition = new Vector3(0,-165*i,0);
                set.SetData(FinUpAwards[i]);
                set.m_ClickFunc = Click;
                set.m_AwardFunc = DetailOpen;
                m_Objs.Add(AwardObject.transform);
            }
        }
    }
    /// <summary>
    /// Sets the heading and reuses, or creates once, the WorldBossSet panel under m_PointMenu, then
    /// rewires its three callbacks on every call.
    /// </summary>
    private void LoadWorldBoss()
    {
        DB_ACTIVITY_DATA WorldBoss = GData.PlayerParams.GetWorldBoss();
        // With no current world boss, the heading shows the vestiges name of m_MapID. Otherwise it
        // shows the name of the boss's target point.
        m_PointLabel.text =(WorldBoss == null)?_GAMEDATA_<uint,_VESTIGESDATA_>.GetData(m_MapID).pVestigesName:_GAMEDATA_<uint,_POINTDATA_>.GetData(WorldBoss.target).pName;
        if(m_WorldBossSet == null)  //Create world boss set gameobject
        {
            m_WorldBossSet = (Instantiate(Resources.Load("THSGUIEx/VestigesWnd/WorldBoss")) as GameObject).GetComponent<WorldBossSet>();
            m_WorldBossSet.transform.parent = m_PointMenu.transform;
            m_WorldBossSet.transform.localPosition = new Vector3(0,0,0);
        }
        
        // SetData refreshes the panel each time the world boss is loaded, including the in-place
        // reload from Resume.
        m_WorldBossSet.SetData();
        m_WorldBossSet.m_AttackFunc = GoWorldBossBattle;
        m_WorldBossSet.m_RankFunc = GoWorldBossRank;
        m_WorldBossSet.m_UpdateFunc = UpdateData;
        // Added without clearing m_Objs first, unlike the other loaders.
        m_Objs.Add(m_WorldBossSet.gameObject.transform);
    }
    /// <summary>
    /// Yes-callback of the energy prompts in Click and RaidClick. It posts the refill request and
    /// returns true, like the other prompt callbacks.
    /// </summary>
    private bool EnegyResume()
    {
        C2M_EnergyResume Net = new C2M_EnergyResume();
        NetworkTask.PostPacket(Net,this);
        return true;
    } 
    /// <summary>
    /// Raid paid with an item: sends the remembered point and m_ItemUid with bCostPoint false.
    /// </summary>
    private bool RaidBattleByTicket()
    {
        C2M_RaidBattle Net = new C2M_RaidBattle();
        Net.uPoint = m_NowPointID;
        Net.ItemUid = m_ItemUid;
        Net.bCostPoint = false;
        NetworkTask.PostPacket(Net,this);
        return true;
    }
    private bool RaidBattleByPoint()
    {
        // Paid and free points are added together before comparing with the raid price. Example:
        // 30 paid + 20 free against a price of 50 is enough.
        if(GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() >= _PRICEDATA_.GetRaidBattlePrice())
        {
            C2M_RaidBattle Net = new C2M_RaidBattle();
            Net.uPoint = m_NowPointID;
            Net.bCostPoint = true;
            NetworkTask.PostPacket(Net,this);
        }
        else
        {
            // When the points are short, only message 306 is shown and no packet is posted.
            CommonAskWnd.CreateCommonAskWnd("",_GAMEDATA_<uint,_STRINGDATA_>.GetData(306).pString,null,null);
        }
        return true;
    }
    /// <summary>
    /// Entry click handler. It runs the checks for the current mode in a fixed order, and the first
    /// failing check shows its prompt and returns. Only when every check passes is a request
    /// posted.
    /// </summary>
    private void Click( uint PointID)
    {
        _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(PointID);
        // In award mode PointID is an award or activity-award ID, so missing point data is allowed
        // there. In every other mode the click is dropped.
        if(PointData == null && (byte)m_Type != DataDefineManager.VES_AWARD )
        {
            return;
        }
        switch ( m_Type )
        {
            case DataDefineManager.VES_PAST_CHALLENGE:
                {
                    // A cost above the energy cap can never be paid, so message 270 is shown with
                    // no callbacks.
                    if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergyLimit() )
                    {
                        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(270).pString,null,null);
                        return;
                    }
                    else if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergy() && ( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) >= _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes) )
                    {
                        string Message = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(334).pString,_PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes)); 
                        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Message,EnegyResume,IsOK);
                        return;
                    }
                    else if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergy() )
                    {
                        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(141).pString,IsOK,IsOK);
                        return;
                    }
                    else if ( GData.PlayerParams.m_Heros.Count >= GData.PlayerParams.m_nHeroLimit)
                    {
                        // The format argument is the hero count minus the limit. Example: 105
                        // heroes with a limit of 100 gives "5"; exactly at the limit gives "0".
                        string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2507).pString,(GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());
                        // The three buttons lead to SwitchToShop, SwitchToHeroSell and
                        // SwitchToHeroCombine, and each of them releases the lock before
                        // navigating.
                        CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonThreeChoiceWnd(Text,SwitchToShop,SwitchToHeroSell,SwitchToHeroCombine);
                        
                        CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                        CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                        CommonAsk.m_ButtonLabel[2].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1057).pString;
                        return;
                    }
                    else if ( GData.PlayerParams.GetItemStackNum() >= GData.PlayerParams.m_nItemLimit)
                    {
                        string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2508).pString,(GData.PlayerParams.GetItemStackNum() - GData.PlayerParams.m_nItemLimit).ToString());
                        CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonYesNoWnd( _GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Text,SwitchToShop,SwitchToItemSell);
                        CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                        CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                        return;
                    }
                    else
                    {
                        // The point is stored before the request so that RequesetMateResponse can
                        // hand it to the mate-select window.
                        m_NowPointID = PointID;
                        C2M_RequestMate Net = new C2M_RequestMate();
                        NetworkTask.PostPacket(Net,this);
                    }
                }
                break;
            case DataDefineManager.VES_ACTIVITY:
            case DataDefineManager.VES_NEW_CHALLENGE_01:
                {
                    // Same order of checks as VES_PAST_CHALLENGE, but capacity is tested through
                    // IsHeroFull and IsItemFull, and the prompts set m_ExitFunc to IsOK so that
                    // closing them also releases the lock.
                    if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergyLimit() )
                    {
                        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(270).pString,null,null);
                        return;
                    }
                    else
                    {
                        // Starts at 1 and is passed by ref, so IsItemFull can report which
                        // capacity case applies. Cases 1, 2 and 3 each get their own prompt.
                        int Result = 1;
                        if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergy() && (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) >= _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes) )
                        {
                            string Message = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(334).pString,_PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes)); 
                            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Message,EnegyResume,IsOK);
                            return;
                        }
                        else if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergy() )
                        {
                            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(141).pString,IsOK,IsOK);
                            return;
                        }
                        else if( GData.PlayerParams.IsHeroFull())
                        {
                            string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2507).pString,(GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());
                            CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonThreeChoiceWnd(Text,SwitchToShop,SwitchToHeroSell,SwitchToHeroCombine);
                            CommonAsk.m_ExitFunc = IsOK;
                            CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                            CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                            CommonAsk.m_ButtonLabel[2].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1057).pString;
                            return;
                        }
                        else if( GData.PlayerParams.IsItemFull(ref Result))
                        {
                            if( Result == 1)
                            {
                                string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2508).pString,(GData.PlayerParams.GetItemStackNum() - GData.PlayerParams.m_nItemLimit).ToString());
                                CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Text,SwitchToShop,SwitchToItemSell);
                                CommonAsk.m_ExitFunc = IsOK;
                                CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                                CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                            }   
                            else if( Result == 2)
                            {
                                CommonAskWnd.CreateCommonAskWnd(""
                                                            ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1077).pString
                                                            ,null,null);
                                // These message boxes have no callbacks, so the lock is released
                                // as soon as they are shown.
                                MainScreenControll.g_Lock = false;
                            }    
                            else if( Result == 3)
                            {
                                CommonAskWnd.CreateCommonAskWnd(""
                                                            ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1078).pString
                                                            ,null,null);
                                MainScreenControll.g_Lock = false;
                            }
                            return;
                        }
                        else
                        {
                            m_NowPointID = PointID;
                            C2M_RequestMate Net = new C2M_RequestMate();
                            NetworkTask.PostPacket(Net,this);
                        }
                    }
                }
                break;
            case DataDefineManager.VES_PVE:
            case DataDefineManager.VES_GALLERY:
                {
                    // Replays the point's dialogs: the before-dialog range, then the after-dialog
                    // range, in one DialogWnd.
                    _POINTDATA_ Pdata = _GAMEDATA_<uint,_POINTDATA_>.GetData(PointID);
                    if(Pdata != null)
                    {
                        if(Pdata.uBeforeDialog1 != 0 || Pdata.uAfterDialog1 != 0)
                        {
                            Switching.CreateSwitching();
                            List<_DIALOGDATA_> DDatas = _DIALOGDATA_.Range(Pdata.uBeforeDialog1);
                            DDatas.AddRange(_DIALOGDATA_.Range(Pdata.uAfterDialog1));
                            DialogWnd.CreateDialogWnd(DDatas,true,0);
                            MainScreenControll.g_Instance.OnMusic();
                        }
                    }
                }
                break;
            case DataDefineManager.VES_AWARD:
                {
                    _AWARDDATA_ AData = _GAMEDATA_<uint,_AWARDDATA_>.GetData(PointID);
                    // Looks up the activity award whose UniqID equals the clicked ID. This lookup
                    // decides the map-18 path.
                    DB_ACTIVITYAWARD_DATA ADataAc = GData.PlayerParams.m_ActivityAwardList.Find(delegate(DB_ACTIVITYAWARD_DATA x)
                    { return x.UniqID == PointID; });
                    if(m_MapID == 18 && ADataAc != null)
                    {
                        int Result = 1;
                        // On the activity path the capacity checks apply only when the award
                        // carries a hero or an item, tested by non-zero Hero and Item fields.
                        if( ADataAc.Hero != 0 && GData.PlayerParams.IsHeroFull())
                        {
                            string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2507).pString,(GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());
                            CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonThreeChoiceWnd(Text,SwitchToShop,SwitchToHeroSell,SwitchToHeroCombine);
                            CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                            CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                            CommonAsk.m_ButtonLabel[2].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1057).pString;
                            return;
                        }
                        else if( ADataAc.Item != 0 && GData.PlayerParams.IsItemFull(ref Result))
                        {
                            if( Result == 1)
                            {
                                string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2508).pString,(GData.PlayerParams.GetItemStackNum() - GData.PlayerParams.m_nItemLimit).ToString());
                                CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Text,SwitchToShop,SwitchToItemSell);
                                CommonAsk.m_ExitFunc = IsOK;
                                CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                                CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                            }   
                            else if( Result == 2)
                            {
                                CommonAskWnd.CreateCommonAskWnd(""
                                                                ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1077).pString
                                                                ,null,null);
                                MainScreenControll.g_Lock = false;
                            }    
                            else if( Result == 3)
                            {
                                CommonAskWnd.CreateCommonAskWnd(""
                                                                ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1078).pString
                                                                ,null,null);
                                MainScreenControll.g_Lock = false;
                            }
                            return;
                        }
                    }
                    else if( AData != null)
                    {
                        int Result = 1;
                        if( AData.Hero.Length > 0 && GData.PlayerParams.IsHeroFull())
                        {
                            string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2507).pString,(GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());
                            CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonThreeChoiceWnd(Text,SwitchToShop,SwitchToHeroSell,SwitchToHeroCombine);
                            
                            CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                            CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                            CommonAsk.m_ButtonLabel[2].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1057).pString;
                            return;
                        }
                        else if( AData.Item.Length > 0 && GData.PlayerParams.IsItemFull(ref Result))
                        {
                            if( Result == 1)
                            {
                                string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2508).pString,(GData.PlayerParams.GetItemStackNum() - GData.PlayerParams.m_nItemLimit).ToString());
                                CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Text,SwitchToShop,SwitchToItemSell);
                                CommonAsk.m_ExitFunc = IsOK;
                                CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                                CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                            }   
                            else if( Result == 2)
                            {
                                CommonAskWnd.CreateCommonAskWnd(""
                                                                ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1077).pString
                                                                ,null,null);
                                MainScreenControll.g_Lock = false;
                            }    
                            else if( Result == 3)
                            {
                                CommonAskWnd.CreateCommonAskWnd(""
                                                                ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1078).pString
                                                                ,null,null);
                                MainScreenControll.g_Lock = false;
                            }
                            return;
                        }
                    }
                    
                    C2M_SaveAward Net = new C2M_SaveAward();
                    Net.uAwardID = PointID;
                    // cType 1 marks a claim from the activity list (map 18) and 0 marks a table
                    // award. It is compared without the byte cast used in LoadAward.
                    Net.cType = (m_MapID == 18)?(byte)1:(byte)0;
                    NetworkTask.PostPacket(Net,this);
                }
                break;
        }
    }
    /// <summary>
    /// Raid click handler. Only VES_NEW_CHALLENGE_01 acts, and it runs the same energy and capacity
    /// checks as Click except the energy-cap test. Other modes only store m_NowPointID.
    /// </summary>
    private void RaidClick(uint PointID)
    {
        _POINTDATA_ PointData = _GAMEDATA_<uint,_POINTDATA_>.GetData(PointID);
        if(PointData == null && (byte)m_Type != DataDefineManager.VES_AWARD )
        {
            return;
        }
        m_NowPointID = PointID;
        
        switch ( m_Type )
        {
            case DataDefineManager.VES_NEW_CHALLENGE_01:
                {
                    int Result = 1;
                    if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergy() && (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) >= _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes) )
                    {
                        string Message = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(334).pString,_PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes)); 
                        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Message,EnegyResume,IsOK);
                        return;
                    }
                    else if( PointData.nAp(m_NowType) > GData.PlayerParams.GetEnergy() )
                    {
                        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(141).pString,IsOK,IsOK);
                        return;
                    }
                    else if( GData.PlayerParams.IsHeroFull())
                    {
                        string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2507).pString,(GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());
                        CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonThreeChoiceWnd(Text,SwitchToShop,SwitchToHeroSell,SwitchToHeroCombine);
                        CommonAsk.m_ExitFunc = IsOK;
                        CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                        CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                        CommonAsk.m_ButtonLabel[2].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1057).pString;
                        return;
                    }
                    else if( GData.PlayerParams.IsItemFull(ref Result))
                    {
                        if( Result == 1)
                        {
                            string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2508).pString,(GData.PlayerParams.GetItemStackNum() - GData.PlayerParams.m_nItemLimit).ToString());
                            CommonAskWnd CommonAsk = CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Text,SwitchToShop,SwitchToItemSell);
                            CommonAsk.m_ExitFunc = IsOK;
                            CommonAsk.m_ButtonLabel[0].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(1056).pString;
                            CommonAsk.m_ButtonLabel[1].text = _GAMEDATA_<uint,_STRINGDATA_>.GetData(2503).pString;
                        }   
                        else if( Result == 2)
                        {
                            CommonAskWnd.CreateCommonAskWnd(""
                                                            ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1077).pString
                                                            ,null,null);
                            MainScreenControll.g_Lock = false;
                        }    
                        else if( Result == 3)
                        {
                            CommonAskWnd.CreateCommonAskWnd(""
                                                            ,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1078).pString
                                                            ,null,null);
                            MainScreenControll.g_Lock = false;
                        }
                        return;
                    }

                    else
                    {
                        // Stops at the first held item with ItemID 11009. Its stock decides
                        // between the ticket prompt (RaidBattleByTicket) and the price prompt
                        // (RaidBattleByPoint).
                        bool bHave = false;
                        DB_ITEM_DATA ItemData = new DB_ITEM_DATA();
                        foreach(DB_ITEM_DATA Items in GData.PlayerParams.m_Items.Values)
                        {
                            if(Items.ItemID == 11009)
                            {
                                if(Items.Num > 0)
                                {bHave = true;ItemData = Items;m_ItemUid = Items.UniqID;}
                                break;
                            }
                        }
                        if(bHave == false)
                        {
                            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,
                                                        string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(2511).pString, _PRICEDATA_.GetRaidBattlePrice()),RaidBattleByPoint,IsOK);
                        }
                        else
                        {
                            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(2510).pString,RaidBattleByTicket,IsOK);
                        }
                        
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Reply to C2M_RequestMate. It stores the returned players, queues an inactive mate-select
    /// window under the same parent with map, point and difficulty, and leaves. TitleLeave ends
    /// with NextStep, where the queued window is loaded.
    /// </summary>
    public void RequesetMateResponse(M2C_RequestMate Protocol)
    {
        GData.PlayerParams.SetStanger(Protocol);
        MateSelectControl MateSelectWnd = MateSelectControl.Create();
        MateSelectWnd.m_MapID = m_MapID;
        MateSelectWnd.m_PointID = m_NowPointID;
        MateSelectWnd.m_NowType = m_NowType;

        MateSelectWnd.gameObject.SetActive(false);
        MateSelectWnd.transform.parent = this.transform.parent;
        m_MainScreenControll.m_NextWnd = MateSelectWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
	public void SaveAwardRespose(M2C_SaveAward Protocol)
    {
        // The award list is rebuilt first so that the claimed entry's state is refreshed before
        // the summary appears.
        LoadAward();
        // Each positive reward adds one formatted line, and only lines after the first get a
        // leading "\n". Example: Money 100 and Exp 50 give two lines from strings 192 and 195.
        string AddString = string.Empty;
        if(Protocol.Reputation > 0)
        {AddString = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(191).pString,Protocol.Reputation);}
        if(Protocol.Money > 0)
        {
            if(AddString==string.Empty)
            {AddString += string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(192).pString,Protocol.Money);}
            else
            {AddString +=  "\n" + string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(192).pString,Protocol.Money);}
        }
        if(Protocol.FreePoint > 0)
        {
            if(AddString==string.Empty)
            {AddString += string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(193).pString,Protocol.FreePoint);}
            else
            {AddString +=  "\n" + string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(193).pString,Protocol.FreePoint);}
        }
        if(Protocol.AP > 0)
        {
            if(AddString==string.Empty)
            {AddString += string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(194).pString,Protocol.AP);}
            else
            {AddString +=  "\n" + string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(194).pString,Protocol.AP);}
        }
        if(Protocol.Exp > 0)
        {
            if(AddString==string.Empty)
            {AddString += string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(195).pString,Protocol.Exp);}
            else
            {AddString +=  "\n" + string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(195).pString,Protocol.Exp);}
        }
        foreach(DB_ITEM_DATA Item in Protocol.Item)
        {
            if(AddString==string.Empty)
            {AddString += string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString,Item.ItemData.pName);}
            else
            {AddString +=  "\n" + string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString,Item.ItemData.pName);}
        }
        List<_VESTIGESDATA_> VestigesList = GData.PlayerParams.GetIsland();
        // Cleared here so that TipOK only announces books unlocked by this reply.
        m_ShowNewBooks.Clear();
        foreach(DB_HERO_DATA Hero in Protocol.Hero)
        {
            if(AddString==string.Empty)
            {AddString += string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString,Hero.HeroData.pName);}
            else
            {AddString +=  "\n" + string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(196).pString,Hero.HeroData.pName);}
            // Only heroes not yet in the hero book are added to it. Each owned book in every
            // island's degress list whose uOpenHero contains the hero is then queued once in
            // m_ShowNewBooks.
            if(GData.PlayerParams.m_HeroBookList.ContainsKey(Hero.heroID) == false)
            {
                GData.PlayerParams.m_HeroBookList.Add(Hero.heroID,DB_HEROBOOK_DATA.CreateHeroBook(Hero.heroID));
                foreach(_VESTIGESDATA_ VestigesData in VestigesList)
                {
                    List<_VESTIGESDATA_> VestigesDataList = _VESTIGESDATA_.GetDegressDataList(VestigesData.uGroup);
                    foreach(_VESTIGESDATA_ VestigesDD in VestigesDataList)
                    {
                        if(GData.PlayerParams.IsGetBook(VestigesDD.id))
                        {
                            if(Array.Exists(VestigesDD.uOpenHero, delegate(uint x) {return x==Hero.heroID;}))
                            {
                                if(m_ShowNewBooks.Contains(VestigesDD.id) == false)
                                {m_ShowNewBooks.Add(VestigesDD.id);}
                            }
                        }
                    }
                }
            }
        }
        // Both buttons lead to TipOK, which decides whether the new-book window follows.
        CommonAskWnd.CreateCommonAskWnd("",AddString,TipOK,TipOK);
    }
    /// <summary>
    /// Shows the FirstOverPoint popup with FreePoint when IsGetPoint reports a first clear. On the
    /// last point at EASY or NORMAL, and with PointID below 1001, it also releases the lock and
    /// goes Back.
    /// </summary>
    public void FirstOverCheck( uint PointID , _POINTDATA_.Type NowType , long FreePoint)
    {
        bool IsFirstGet = GData.PlayerParams.IsGetPoint(m_MapID,PointID,NowType);
        bool IsLastPoint = GData.PlayerParams.IsLastPoint(m_MapID,PointID);
        if( IsFirstGet && IsLastPoint && NowType == _POINTDATA_.Type.EASY)
        {
            GameObject FirstOverPointGameObject = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/FirstOverPoint")) as GameObject;
            FirstOverPointGameObject.transform.parent = m_MainScreenControll.transform;
            FirstOverPointGameObject.GetComponent<FirstOverPoint>().m_GetFreePoint = FreePoint;
            if(PointID < 1001)
            {
                MainScreenControll.g_Lock = false;
                Back();
            }
        }
        else if(IsFirstGet && IsLastPoint && NowType == _POINTDATA_.Type.NORMAL)
        {
            GameObject FirstOverPointGameObject = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/FirstOverPoint")) as GameObject;
            FirstOverPointGameObject.transform.parent = m_MainScreenControll.transform;
            FirstOverPointGameObject.GetComponent<FirstOverPoint>().m_GetFreePoint = FreePoint;
            if(PointID < 1001)
            {
                MainScreenControll.g_Lock = false;
                Back();
            }
        }
        else if(IsFirstGet)
        {
            GameObject FirstOverPointGameObject = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/FirstOverPoint")) as GameObject;
            FirstOverPointGameObject.transform.parent = m_MainScreenControll.transform;
            FirstOverPointGameObject.GetComponent<FirstOverPoint>().m_GetFreePoint = FreePoint;
            if(PointID < 1001)
            {
                MainScreenControll.g_Lock = false;
            }
        }
    }
    /// <summary>
    /// Standard no or exit callback: releases the lock and reports true.
    /// </summary>
    private bool IsOK()
    {
        MainScreenControll.g_Lock = false;
        return true;
    }
    /// <summary>
    /// With new books pending, the CommonGet window opens at z -150 and the lock stays held.
    /// Otherwise the lock is released here.
    /// </summary>
    private bool TipOK()
    {
        if(m_ShowNewBooks.Count > 0)
        {
            CommonGet CommonGetWnd = CommonGet.Create();
            CommonGetWnd.transform.parent = m_MainScreenControll.gameObject.transform;
            CommonGetWnd.transform.localPosition = new Vector3(0,0,-150);
            CommonGetWnd.SetData(m_ShowNewBooks.ToArray());
        }
        else
        {MainScreenControll.g_Lock = false;}
        return true;
    }
    private void OpePointClose()
    {
        m_OpenPointControl.gameObject.SetActive(false);
        MainScreenControll.g_Lock = false;
        m_MainScreenControll.SetNewAwardIcon();
    }
    /// <summary>
    /// The lock is released before switching screens so that the destination can accept input.
    /// </summary>
    private bool SwitchToShop()
    {
        MainScreenControll.g_Lock = false;
        m_MainScreenControll.ShopOnClick();
        return true;
    }
    private bool SwitchToHeroSell()
    {
        MainScreenControll.g_Lock = false;
        m_MainScreenControll.HeroOnClick();
        return true;
    }
    private bool SwitchToItemSell()
    {
        MainScreenControll.g_Lock = false;
        m_MainScreenControll.HeroOnClick();
        return true;
    }
    private bool SwitchToHeroCombine()
    {
        MainScreenControll.g_Lock = false;
        m_MainScreenControll.HeroOnClick();
        return true;
    }
    
    /// <summary>
    /// World-boss refresh: ignored while locked. Otherwise it locks, then either reports the
    /// remaining wait or posts C2M_UpdateWorldBoss. The lock stays held until IsOK or
    /// UpdateDataResponse.
    /// </summary>
    private void UpdateData()
    {
        if( MainScreenControll.g_Lock == true)
        {return;}
        MainScreenControll.g_Lock = true;
        if(GData.ServerTime.Ticks < GData.PlayerParams.m_WorldBossUpdateTime)
        {
            // Remaining time is the stored tick value minus server time, truncated to whole
            // seconds. Example: 19.7 s left shows 19.
            TimeSpan Span = new DateTime( GData.PlayerParams.m_WorldBossUpdateTime) - GData.ServerTime;
            CommonAskWnd.CreateCommonAskWnd("",string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(385).pString,(int)Span.TotalSeconds)
                ,IsOK,IsOK);
        }
        else
        {
            C2M_UpdateWorldBoss Net = new C2M_UpdateWorldBoss();
            NetworkTask.PostPacket(Net,this);
        }
    }
    public void UpdateDataResponse()
    {   
        MainScreenControll.g_Lock = false;
        // Allows the next refresh 30 seconds after this reply, measured in server time.
        GData.PlayerParams.m_WorldBossUpdateTime = GData.ServerTime.AddSeconds(30).Ticks;
        m_WorldBossSet.SetData();
    }
    private void GoWorldBossRank(DB_ACTIVITY_DATA WorldBoss)
    {
        if( MainScreenControll.g_Lock == true )
        {return;}
        MainScreenControll.g_Lock = true;
        C2M_GetWorldBossRank Net = new C2M_GetWorldBossRank();
        // Asks for the last ranking when there is no boss or the boss is not active at server
        // time. The flag is kept in m_IsLast for WorldBossRank.
        Net.IsLast = (WorldBoss == null ||(WorldBoss != null && !WorldBoss.IsActive(GData.ServerTime)))?true:false;
        m_IsLast = Net.IsLast;
        NetworkTask.PostPacket(Net,this);
    }
    /// <summary>
    /// Queues an inactive rank window that carries m_IsLast, then leaves, using the same hand-off
    /// pattern as RequesetMateResponse.
    /// </summary>
    public void WorldBossRank()
    {
        WorldBossRankControl Rank = WorldBossRankControl.Create();
        Rank.m_IsLast = m_IsLast;
        Rank.transform.parent = this.transform.parent;
        Rank.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Rank;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    /// <summary>
    /// Locks, then queues an inactive WORLD_BOSS award window and leaves.
    /// </summary>
    private void GoWorldBossAward()
    {
        if( MainScreenControll.g_Lock == true )
        {return;}
        MainScreenControll.g_Lock = true;

        WorldBossAwardControl Award = WorldBossAwardControl.Create();
        Award.m_Type = WorldBossAwardControl.Type.WORLD_BOSS;
        Award.transform.parent = this.transform.parent;
        Award.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Award;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    /// <summary>
    /// Locks, then records the boss target as the point for the later mate request. With no active
    /// boss it shows message 370.
    /// </summary>
    private void GoWorldBossBattle(DB_ACTIVITY_DATA WorldBoss)
    { 
        if( MainScreenControll.g_Lock == true )
        {return;}
        MainScreenControll.g_Lock = true;
        if(WorldBoss != null)
        {
            m_NowPointID = WorldBoss.target;
        }
        if(WorldBoss == null || ( WorldBoss != null && !WorldBoss.IsActive(GData.ServerTime)))
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(370).pString
                        ,IsOK,IsOK);
        }
        else   //Get boss data success
        {
            // At the attack-count limit, the loop keeps the last 11013 item it finds. With stock,
            // the extra attempt is offered for that item; otherwise it is offered through
            // AddWorldBossTimesByPoint with string 1442 in place of the item name.
            if(GData.PlayerParams.m_WorldBoss.IsTimesLimit(GData.ServerTime))
            {
                foreach(DB_ITEM_DATA Items in GData.PlayerParams.m_Items.Values)
                {
                    if(Items.ItemID == 11013)
                    {
                        WorldBossItem = Items;
                    }
                }
                if( WorldBossItem != null && WorldBossItem.Num > 0)
                {
                    string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(546).pString,_GAMEDATA_<uint,_ITEMDATA_>.GetData(11013).pName,_GAMEDATA_<uint,_ITEMDATA_>.GetData(11013).pName,(WorldBossItem != null)?WorldBossItem.Num.ToString():"0");
                    CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Text,AddWorldBossTimesByItem,IsOK);                   
                }
                else
                {
                    string Text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(546).pString,_GAMEDATA_<uint,_STRINGDATA_>.GetData(1442).pString,_GAMEDATA_<uint,_ITEMDATA_>.GetData(11013).pName,(WorldBossItem != null)?WorldBossItem.Num.ToString():"0");
                    CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(1011).pString,Text,AddWorldBossTimesByPoint,IsOK);
                }
            }
            else
            {
                // Below the limit the flow is the same as a stage click: request mates, and
                // RequesetMateResponse uses the boss target stored above.
                C2M_RequestMate Net = new C2M_RequestMate();
                NetworkTask.PostPacket(Net,this);    
            }
        }
    }
    private bool AddWorldBossTimesByItem()
    {
        // Nothing is posted when no item was found, but the callback still returns true.
        if(WorldBossItem != null)
        {
            C2M_WorldBossResume Net = new C2M_WorldBossResume();
            Net.Item_uid = WorldBossItem.UniqID;
            NetworkTask.PostPacket(Net,this);
        }
        return true;
    }
    private bool AddWorldBossTimesByPoint()
    {
        C2M_WorldBossResume Net = new C2M_WorldBossResume();
        Net.UsePoint = true;
        NetworkTask.PostPacket(Net,this);

        return true;
    }
    /// <summary>
    /// Fills the award detail popup and locks input. Type chooses the text: amounts use strings 660
    /// to 664, "item" treats Count as an item ID, and "hero" needs a non-null Hero. Example:
    /// ("money", 500, null) formats string 661 with 500.
    /// </summary>
    private void DetailOpen(string Type, uint Count , DB_HERO_DATA Hero)
    {
        MainScreenControll.g_Lock   = true;
        m_AwardDetail.SetActive(true);
        if(Type == "reputation")
        {
            m_AwardDetailCommont.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(660).pString,Count);
            m_AwardDetailSet.SetTipData(Type,Count,Hero);
        }
        else if( Type == "money")
        {
            m_AwardDetailCommont.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(661).pString,Count);
            m_AwardDetailSet.SetTipData(Type,Count,Hero);
        }
        else if( Type == "point")
        {
            m_AwardDetailCommont.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(662).pString,Count);
            m_AwardDetailSet.SetTipData(Type,Count,Hero);
        }
        else if( Type == "ap")
        {
            m_AwardDetailCommont.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(663).pString,Count);
            m_AwardDetailSet.SetTipData(Type,Count,Hero);
        }
        else if( Type == "exp")
        {
            m_AwardDetailCommont.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(664).pString,Count);
            m_AwardDetailSet.SetTipData(Type,Count,Hero);
        }
        else if( Type == "item")
        {
            _ITEMDATA_ ItemD = _GAMEDATA_<uint,_ITEMDATA_>.GetData(Count);
            if(ItemD != null)
            {
                m_AwardDetailCommont.text = ItemD.pName;
                m_AwardDetailSet.SetTipData(Type,Count,Hero);
            }
            else
            {
                // An unknown item ID closes the popup and releases the lock, so nothing is left
                // half-open.
                MainScreenControll.g_Lock   = false;
                m_AwardDetail.SetActive(false);
            }
        }
        else if( Type == "hero" && Hero != null)
        {
            m_AwardDetailCommont.text = string.Format(_GAMEDATA_<uint,_STRINGDATA_>.GetData(665).pString,Hero.rank,Hero.HeroData.pName);
            m_AwardDetailSet.SetTipData(Type,Count,Hero);
        }
        else
        {
            // An unmatched type, or "hero" with no hero, is treated the same way: hide and
            // release.
            MainScreenControll.g_Lock   = false;
            m_AwardDetail.SetActive(false);
        }
    }
    /// <summary>
    /// Closes the detail popup and releases the lock taken in DetailOpen.
    /// </summary>
    private void DetailClose()
    {
        MainScreenControll.g_Lock = false;
        m_AwardDetail.SetActive(false);
    }
    /// <summary>
    /// Switches difficulty by building a new window of the same type and map with EASY, flagged
    /// m_selfReCreate so that its Open pops the window stack. It stays inactive until NextStep
    /// loads it after Leave.
    /// </summary>
    public void CreateEasyWnd()
    {
        VestigesPointControll VestigesPointWnd = VestigesPointControll.Create();
        VestigesPointWnd.m_Type = m_Type;
        VestigesPointWnd.m_MapID = m_MapID;
        VestigesPointWnd.m_NowType = _POINTDATA_.Type.EASY;
        VestigesPointWnd.m_selfReCreate = true;
        VestigesPointWnd.transform.parent = this.transform.parent;
        VestigesPointWnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = VestigesPointWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    /// <summary>
    /// Same hand-off as CreateEasyWnd with NORMAL.
    /// </summary>
    public void CreateNormalWnd()
    {
        VestigesPointControll VestigesPointWnd = VestigesPointControll.Create();
        VestigesPointWnd.m_Type = m_Type;
        VestigesPointWnd.m_MapID = m_MapID;
        VestigesPointWnd.m_NowType = _POINTDATA_.Type.NORMAL;
        VestigesPointWnd.m_selfReCreate = true;
        VestigesPointWnd.transform.parent = this.transform.parent;
        VestigesPointWnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = VestigesPointWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    /// <summary>
    /// Same hand-off as CreateEasyWnd with HARD.
    /// </summary>
    public void CreateHardWnd()
    {
        VestigesPointControll VestigesPointWnd = VestigesPointControll.Create();
        VestigesPointWnd.m_Type = m_Type;
        VestigesPointWnd.m_MapID = m_MapID;
        VestigesPointWnd.m_NowType = _POINTDATA_.Type.HARD;
        VestigesPointWnd.m_selfReCreate = true;
        VestigesPointWnd.transform.parent = this.transform.parent;
        VestigesPointWnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = VestigesPointWnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
#region IEnumerator
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis        = new Vector3(-750,0,0);
        float fStartTime            = Time.time;
        while(Time.time - fStartTime < m_MoveSpeed)
        {
            // fFactor rises from 0 toward 1 over m_MoveSpeed seconds. Example: with m_MoveSpeed
            // 0.3, at 0.15 s the title is 375 units left of home.
            float fFactor = (Time.time - fStartTime)/ m_MoveSpeed;
            m_PointTitle.transform.position      = Vector3.Lerp(m_PointTitleStartPos + TitleMoveDis, m_PointTitleStartPos, fFactor);
            yield return new WaitForEndOfFrame();
        }
        // The loop exits before fFactor reaches 1, so the final position is set exactly.
        m_PointTitle.transform.position      = m_PointTitleStartPos;
        yield break;
    }
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis        = new Vector3(-750,0,0);
        float fStartTime            = Time.time;
        while(Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime)/ m_MoveSpeed;
            // Moves from home toward the 750-unit left offset, the reverse of TitleOpen.
            m_PointTitle.transform.position      = Vector3.Lerp(m_PointTitleStartPos , m_PointTitleStartPos + TitleMoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_PointTitle.transform.position      = m_PointTitleStartPos + TitleMoveDis;
        // Hides the title and menu only after the slide has finished.
        m_PointTitle.SetActive(false);
        m_PointMenu.SetActive(false);
        foreach (Transform Obj in m_Objs)
        {
            // Each entry is moved to the base's open x, keeping its y and z.
            Obj.localPosition = new Vector3(m_OpenX,Obj.localPosition.y,Obj.localPosition.z);
        }
        // The title is put back at home while hidden. TitleOpen starts its slide from the offset
        // position anyway.
        m_PointTitle.transform.position      = m_PointTitleStartPos;
        // Called last, after the window is hidden and reset, so the window queued in m_NextWnd is
        // loaded only once this one is out of the way.
        m_MainScreenControll.NextStep();
        yield break;
    }
#endregion
}
