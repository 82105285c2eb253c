/*
 * Drives a Unity window that lists vestige maps as a vertical column of MapSet items and sends a
 * click on to the next window. m_Type picks the mode. Open and Resume call UpdateActivityMap,
 * LoadAward or UpdateMap; these build a list of map records from game data and player state and
 * pass it to LoadMap, or build award rows directly. A click sets the shared
 * MainScreenControll.g_Lock, creates the next window inactive, stores it in
 * m_MainScreenControll.m_NextWnd and calls Leave. TitleLeave, the leave animation override, then
 * ends by calling NextStep. g_Lock is cleared again by the last OpenEffect, the tip-close
 * handlers, the dialog callbacks or GetSelfPVPResponse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public class VestigesMapControll : BaseWnd
{
    /// <summary>
    /// Resources path of the prefab that Create instantiates; the prefab must carry a
    /// VestigesMapControll component.
    /// </summary>
    public static string m_Path = "THSGUIEx/VestigesWnd/VES_MAP";
    public GameObject m_MapTitle;       //地图标题
    public GameObject m_MapMenu;        //地图菜单
    public Transform m_MapGrid;
    public UILabel m_MapLabel;          //地图标题栏

    public UILabel m_AwardTitle;        //奖励提示框标题
    public UILabel m_AwardContent;      //奖励提示框内容
    public GameObject m_AwardTip;       //奖励提示框
    public GameObject m_FastGet;        //一键领取按钮
    public OpenPointControl m_OpenPointControl;

    private Vector3 m_MapTitleStartPos; //地图标题初始位置

    /// <summary>
    /// m_Type selects the list mode in Open, Resume, UpdateMap and LoadMap. m_Group is passed to
    /// _VESTIGESDATA_.GetDegressDataList to get the candidate maps. Both must be set before Open;
    /// Resume copies them onto a recreated window.
    /// </summary>
    public uint m_Type, m_Group;

    private uint m_NowMapID;

    /// <summary>
    /// Background texture that UpdateMap instantiates under m_MapMenu in past-challenge mode.
    /// </summary>
    private UITexture m_Background;

    /// <summary>
    /// Map IDs collected by FastGetResponse and shown by AwardTipClose; cleared at the start of
    /// each response.
    /// </summary>
    private List<uint> m_ShowNewBooks = new List<uint>();

    /// <summary>
    /// Instantiates the prefab and records its GameObject in m_Instance, which Resume later tests
    /// to see whether the window still exists.
    /// </summary>
    public static VestigesMapControll Create()
    {
        GameObject obj = Instantiate(Resources.Load(m_Path)) as GameObject;
        VestigesMapControll Wnd = obj.GetComponent<VestigesMapControll>();
        Wnd.m_Instance = Wnd.gameObject;
        return Wnd;
    }

    /// <summary>
    /// Prepares the slide-in. The title is pushed 750 units left of its saved position, and every
    /// item is parked at m_LeaveX so OpenEffect can move it into place. In award mode each MapSet
    /// also refreshes its award count first. The one-click collect button is shown only in award
    /// mode.
    /// </summary>
    protected override void Init()
    {
        m_MapTitleStartPos = m_MapTitle.transform.position;
        m_MapTitle.transform.position += new Vector3(-750.0f, 0.0f, 0.0f);
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
            if (m_Type == DataDefineManager.VES_AWARD)
            {
                MapSet Map = Obj.gameObject.GetComponent<MapSet>();
                if (Map != null)
                {
                    Map.UpdateAwardCount();
                }
            }
        }
        m_FastGet.SetActive(m_Type == DataDefineManager.VES_AWARD ? true : false);
        m_MapTitle.SetActive(true);
        m_MapMenu.SetActive(true);
    }

    /// <summary>
    /// Three outcomes. If the window object is gone, a fresh one is created with the same type and
    /// group and opened. If it exists but is hidden or its menu is hidden, Open runs again and the
    /// lock is left to the open animation. Otherwise only the list content is rebuilt in place, and
    /// g_Lock is released here because no animation will do it.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            VestigesMapControll Wnd = VestigesMapControll.Create();
            Wnd.m_Type = m_Type;
            Wnd.m_Group = m_Group;
            Wnd.Open();
        }
        else
        {
            if (m_Instance != null)
            {
                if (m_Instance.activeSelf == false || m_MapMenu.activeSelf == false)
                {
                    Open();
                    return;
                }
            }
            switch (m_Type)
            {
                case DataDefineManager.VES_ACTIVITY:
                    UpdateActivityMap();
                    break;
                case DataDefineManager.VES_AWARD:
                    LoadAward();
                    break;
                default:
                    UpdateMap();
                    break;
            }
            MainScreenControll.g_Lock = false;
        }
    }

    /// <summary>
    /// Fills the list for the current mode before base.Open, so the items exist when the base
    /// opening logic runs.
    /// </summary>
    public override void Open()
    {
        switch (m_Type)
        {
            case DataDefineManager.VES_ACTIVITY:
                UpdateActivityMap();
                break;
            case DataDefineManager.VES_AWARD:
                LoadAward();
                break;
            default:
                UpdateMap();
                break;
        }
        base.Open();
    }

    /// <summary>
    /// 更新地图信息
    /// </summary>
    public void UpdateMap()
    {
        List<_VESTIGESDATA_> Island = _VESTIGESDATA_.GetDegressDataList(m_Group);
        if (Island.Count > 0)
        {
            List<_VESTIGESDATA_> Maps = new List<_VESTIGESDATA_>();
            switch (m_Type)
            {
                case DataDefineManager.VES_PAST_CHALLENGE:
                    m_MapLabel.text = Island[0].pVestigesName;
                    // A new background is instantiated on every call in this mode and placed at
                    // the menu's origin on the menu's layer.
                    m_Background =((GameObject) Instantiate(GData.dataLoadManager.LoadObject(Island[0].pBackground))).GetComponent<UITexture>();
                    m_Background.transform.parent = m_MapMenu.transform;
                    m_Background.gameObject.layer = m_MapMenu.layer;
                    m_Background.transform.localPosition = new Vector3(0, 0, 0);
                    // Past-challenge mode lists only maps for which IsGetBook is true for the map
                    // ID.
                    foreach (_VESTIGESDATA_ Map in Island)
                    {
                        if (GData.PlayerParams.IsGetBook(Map.id))
                        {
                            Maps.Add(Map);
                        }
                    }
                    break;
                case DataDefineManager.VES_NEW_CHALLENGE_01:
                    m_MapLabel.text = Island[0].pVestigesName;

                    // With no progress entry under VES_NEW_CHALLENGE_01 in m_Map, only the group's
                    // first map is shown.
                    if (!GData.PlayerParams.m_Map.ContainsKey(DataDefineManager.VES_NEW_CHALLENGE_01))
                    {
                        Maps.Add(Island[0]);
                    }
                    else
                    {
                       
                        foreach (_VESTIGESDATA_ Map in Island)
                        {
                            // The current point's uOpen caps the shown maps, and 0 means no cap.
                            // Example: uOpen 3 keeps maps with id 1 to 3 and skips id 4 onward.
                            _POINTDATA_ CurPoint = _POINTDATA_.GetData(GData.PlayerParams.m_Map[DataDefineManager.VES_NEW_CHALLENGE_01]);
                
                            if (CurPoint.uOpen != 0 && Map.id > CurPoint.uOpen)
                            {
                                continue;
                            }
                            Maps.Add(Map);
                        }
                    }
                  
                    break;
                case DataDefineManager.VES_PVE:
                    // PVE mode also reads progress from the VES_NEW_CHALLENGE_01 entry and shows
                    // maps whose id is at most that point's uGroup. With no entry or no point
                    // data, the list is empty and LoadMap only clears the grid.
                    m_MapLabel.text = _STRINGDATA_.GetData(169).pString;

                    if (GData.PlayerParams.m_Map.ContainsKey(DataDefineManager.VES_NEW_CHALLENGE_01))
                    {
                        _POINTDATA_ CurPoint = _POINTDATA_.GetData(GData.PlayerParams.m_Map[DataDefineManager.VES_NEW_CHALLENGE_01]);
                        if (CurPoint != null)
                        {
                            foreach (_VESTIGESDATA_ Map in Island)
                            {
                                if (Map.id > CurPoint.uGroup)
                                {
                                    continue;
                                }
                                Maps.Add(Map);
                            }
                        }                       
                    }
                    break;
                case DataDefineManager.VES_GALLERY:
                    m_MapLabel.text = Island[0].pVestigesName;

                    // Gallery mode keeps maps whose own id is a key in m_Map.
                    foreach (_VESTIGESDATA_ Map in Island)
                    {
                        if (GData.PlayerParams.m_Map.ContainsKey(Map.id))
                        {
                            Maps.Add(Map);
                        }
                    }
                    break;
                // Any other type yields an empty list, so LoadMap just clears the grid.
                default:
                    break;
            }
            LoadMap(Maps);
        }
    }
  
    /// <summary>
    /// 更新活动地图
    /// </summary>
    private void UpdateActivityMap()
    {
        m_MapLabel.text = _VESTIGESDATA_.GetData(1001).pVestigesName;
        // Sorted by the map data's ID comparer, so the list order follows map ID and not the order
        // activities arrive in. Add throws on a key already present, so every section guards with
        // ContainsKey.
        SortedList<_VESTIGESDATA_, DB_ACTIVITY_DATA> sortActivities =new SortedList<_VESTIGESDATA_, DB_ACTIVITY_DATA>(new _VESTIGESDATA_.IDComparer());
        foreach (DB_ACTIVITY_DATA Activity in GData.PlayerParams.m_Activities)
        {
            if (Activity.type != 1 || !Activity.IsActive(GData.ServerTime))
            {
                continue;
            }
            // Targets below 1001 or at 10001 and above are skipped, so only that ID band can come
            // from type-1 activities.
            if (Activity.target < 1001 || Activity.target >= 10001)
            {
                continue;
            }
            _VESTIGESDATA_ Ves =((_VESTIGESDATA_)(_VESTIGESDATA_.GetData(Activity.target)));
            if (Ves != null && !sortActivities.ContainsKey(Ves))
            {
                sortActivities.Add(Ves, Activity);
            }
        }

        if (GData.PlayerParams.GetWorldBoss() != null && !sortActivities.ContainsKey(_VESTIGESDATA_.GetData(4000)))
        {
            sortActivities.Add(_VESTIGESDATA_.GetData(4000), null);
        }

        //乱入玩法和每日活动
        if (GData.g_bPVP && !sortActivities.ContainsKey(_VESTIGESDATA_.GetData(DataDefineManager.VES_PVP)))
        {
            sortActivities.Add(_VESTIGESDATA_.GetData(DataDefineManager.VES_PVP), null);
        }

        if (GData.g_bDailyActivity && !sortActivities.ContainsKey(_VESTIGESDATA_.GetData(DataDefineManager.VES_DAILYACTIVITY)))
        {
            sortActivities.Add(_VESTIGESDATA_.GetData(DataDefineManager.VES_DAILYACTIVITY), null);
        }
        DB_ACTIVITY_DATA[] limitActivity = GData.PlayerParams.GetLimitedPointActivity();
        if (limitActivity.Length > 0)
        {
            foreach (DB_ACTIVITY_DATA item in limitActivity)
            {
                _VESTIGESDATA_ map = _VESTIGESDATA_.GetData(item.target);
                if (map != null && !sortActivities.ContainsKey(map))
                {
                    sortActivities.Add(map, item);
                }
            }
        }
       
     
        // Items are built from the sorted keys. Each MapSet's m_VesData is then used to look its
        // activity back up, so it must equal one of those keys or the indexer throws.
        LoadMap(sortActivities.Keys.ToList());
        foreach (Transform Obj in m_Objs)
        {
            MapSet map = Obj.GetComponent<MapSet>();
            // Entries added with a null value (boss, PVP, daily) get no activity overlay.
            if (sortActivities[map.m_VesData] != null)
            {
                map.SetActivityEx(sortActivities[map.m_VesData]);
            }
        }
    }
 
    /// <summary>
    /// 加载地图列表
    /// </summary>
    /// <param name="Maps"> 地图数组 </param>
    private void LoadMap(List<_VESTIGESDATA_> Maps)
    {
        m_Objs.Clear();
        for (int i = 0; i < m_MapGrid.childCount; ++i)
        {
            // Destroy is deferred to the end of the frame, so childCount stays stable during this
            // loop.
            Destroy(m_MapGrid.GetChild(i).gameObject);
        }
        // Detaching removes the destroyed items from the grid right away, so they don't mix with
        // the new children added in the same frame.
        m_MapGrid.DetachChildren();

        Object MapSelect = Resources.Load("THSGUIEx/VestigesWnd/VestigesMap");
        for (int i = Maps.Count - 1; i >= 0; --i)
        {
            GameObject Obj = Instantiate(MapSelect) as GameObject;
            MapSet Map = Obj.GetComponent<MapSet>();
            Map.transform.parent = m_MapGrid;
            Map.transform.localPosition = new Vector3(0.0f, -165.0f * (Maps.Count - 1 - i), 0.0f);
            // Clear markers are hidden in PVE and gallery modes and shown in all others.
            Map.m_ClearShow = !(m_Type == DataDefineManager.VES_PVE || m_Type == DataDefineManager.VES_GALLERY);
            Map.SetData(Maps[i]);
            Map.m_ClickFunc = Click;
            m_Objs.Add(Obj.transform);
            // In modes other than activity, PVE and gallery, the first type-1 activity targeting
            // this map that SetActivity accepts is attached; a rejected match lets the scan
            // continue.
            if (m_Type != DataDefineManager.VES_ACTIVITY && m_Type != DataDefineManager.VES_PVE && m_Type != DataDefineManager.VES_GALLERY)
            {
                foreach (DB_ACTIVITY_DATA Activity in GData.PlayerParams.m_Activities)
                {
                    if (Activity.type == 1 && Activity.target == Maps[i].id)
                    {
                        if (Map.SetActivity(Activity))
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加载奖励地图
    /// </summary>
    private void LoadAward()
    {
        m_MapLabel.text = _STRINGDATA_.GetData(505).pString;
        m_Objs.Clear();
        for (int i = 0; i < m_MapGrid.childCount; ++i)
        {
            Destroy(m_MapGrid.GetChild(i).gameObject);
        }
        m_MapGrid.DetachChildren();

        List<byte> FinTypes = new List<byte>();
        if (GData.PlayerParams.GetAwardCountByFinType(18) > 0)
        {
            FinTypes.Add(18);
        }
        for (byte i = 1; i < 17; ++i)
        {
            if (GData.PlayerParams.GetAwardCountByFinType(i) > 0)
            {
                FinTypes.Add(i);
            }
        }
        for (byte i = 1; i < 17; ++i)
        {
            if (!FinTypes.Contains(i))
            {
                FinTypes.Add(i);
            }
        }
        // Removal runs after both add passes, so 3, 7 and 8 are dropped whether or not they have
        // awards.
        for (byte i = 1; i < 17; ++i)
        {
            if (i == 7 || i == 8 || i == 3)
            {
                FinTypes.Remove(i);
            }
        }

        if (!FinTypes.Contains(18))
        {
            FinTypes.Add(18);
        }

        Object MapSelect = Resources.Load("THSGUIEx/VestigesWnd/VestigesMap");
        for (int i = 0; i < FinTypes.Count; ++i)
        {
            GameObject Obj = Instantiate(MapSelect) as GameObject;
            MapSet Map = Obj.GetComponent<MapSet>();
            Map.transform.parent = m_MapGrid;
            Map.transform.localPosition = new Vector3(0.0f, -165.0f * i, 0.0f);
            Map.SetAwardData(FinTypes[i]);
            Map.m_ClickFunc = Click;
            m_Objs.Add(Obj.transform);
        }
    }

    /// <summary>
	/// Click the specified MapID.
	/// </summary>
	/// <param name="MapID"> MapID </param>
    private void Click(uint MapID)
    {
        if (MainScreenControll.g_Lock)
        {
            return;
        }
        MainScreenControll.g_Lock = true;
        if (MapID == DataDefineManager.VES_PVP)
        {
            // The PVP timestamp is compared with DateTime.Now.Ticks, which count 100-nanosecond
            // units, so 300000000 is 30 seconds. Older data triggers a C2M_GetSelfPVP request and
            // the lock stays set while it is pending; fresher data opens the PVP window at once.
            if (System.DateTime.Now.Ticks - GData.PlayerParams.m_PVPReflashTime[0] > 300000000L)
            {
                C2M_GetSelfPVP Protocol = new C2M_GetSelfPVP();
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(Protocol, this);
                return;
            }
            else
            {
                GetSelfPVPResponse();
                return;
            }
        }
        else if (MapID == DataDefineManager.VES_DAILYACTIVITY)
        {

            // The daily activity window is parented to this window, while point windows below go
            // to this window's parent.
            DailyActivityControl wnd = DailyActivityControl.Create();
            wnd.transform.parent = this.transform;
            wnd.gameObject.SetActive(false);
            m_MainScreenControll.m_NextWnd = wnd;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            Leave();
            return;
        }
        else if (MapID >= 7000 && MapID <= 7999)
        {
            DB_ACTIVITY_DATA activity = null;
            // IDs 7000 to 7999 need an active type-20 activity with this target. The loop keeps
            // the last match.
            foreach (DB_ACTIVITY_DATA item in GData.PlayerParams.m_Activities)
            {
                if (item.type == 20 && item.IsActive(GData.ServerTime) && item.target == MapID)
                {
                    activity = item;
                }
            }

            // No matching activity means nothing opens, so the lock is released here to keep the
            // list clickable.
            if (activity == null)
            {
                MainScreenControll.g_Lock = false;
                return;
            }
            VestigesLimitPointControll wnd = VestigesLimitPointControll.Create();
            wnd.m_Type = 7000;
            wnd.m_Activity = activity;
            wnd.m_MapID = MapID;
            wnd.transform.parent = this.transform.parent;
            wnd.gameObject.SetActive(false);
            m_MainScreenControll.m_NextWnd = wnd;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            Leave();
            return;
        }

        // All remaining IDs open the ordinary point window for the current mode.
        VestigesPointControll Wnd = VestigesPointControll.Create();
        Wnd.m_Type = m_Type;
        Wnd.m_MapID = MapID;
        Wnd.transform.parent = this.transform.parent;
        Wnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }


    /// <summary>
    /// Opens the PVP window as the next window and leaves. The click path calls it directly when
    /// the PVP data is fresh.
    /// </summary>
    public void GetSelfPVPResponse()
    {
        MainScreenControll.g_Lock = false;
        PVPWndControl Wnd = PVPWndControl.Create();
        Wnd.transform.parent = this.transform;
        Wnd.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Wnd;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }
    #region 领取奖励
    /// <summary>
    /// 一键领取
    /// </summary>
    void FastGet()
    {
        int HeroAndItemStutas = 1;
        if (GData.PlayerParams.IsHeroFull())    //英雄背包满
        {
            string word = string.Format(TELRELIN.GameData._STRINGDATA_.GetData(2507).pString, (GData.PlayerParams.m_Heros.Count - GData.PlayerParams.m_nHeroLimit).ToString());
            CommonAskWnd AskWnd = CommonAskWnd.CreateCommonThreeChoiceWnd(word, SwitchToShop, SwitchToHeroSell, SwitchToHeroCombine);
            AskWnd.m_ButtonLabel[0].text = TELRELIN.GameData._STRINGDATA_.GetData(1056).pString;      //商店
            AskWnd.m_ButtonLabel[1].text = TELRELIN.GameData._STRINGDATA_.GetData(2503).pString;      //卖出英雄
            AskWnd.m_ButtonLabel[2].text = TELRELIN.GameData._STRINGDATA_.GetData(1057).pString;      //拼接英雄
        }
        else if (GData.PlayerParams.IsItemFull(ref HeroAndItemStutas))   //道具包满
        {
            if (HeroAndItemStutas == 1)
            {
                string word = string.Format(TELRELIN.GameData._STRINGDATA_.GetData(2508).pString, (GData.PlayerParams.GetItemStackNum() - GData.PlayerParams.m_nItemLimit).ToString());
                CommonAskWnd AskWnd = CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._STRINGDATA_.GetData(1011).pString, word, SwitchToShop, SwitchToItemSell);
                AskWnd.m_ExitFunc = IsOK;
                AskWnd.m_ButtonLabel[0].text = TELRELIN.GameData._STRINGDATA_.GetData(1056).pString;      //商店
                AskWnd.m_ButtonLabel[1].text = TELRELIN.GameData._STRINGDATA_.GetData(2503).pString;      //卖出英雄
            }
            if (HeroAndItemStutas == 2)
            {
                CommonAskWnd AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._STRINGDATA_.GetData(1077).pString, null, null);
                // Status 2 and 3 dialogs have no callbacks, so the lock is released immediately.
                MainScreenControll.g_Lock = false;
            }
            if (HeroAndItemStutas == 3)
            {
                CommonAskWnd AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._STRINGDATA_.GetData(1078).pString, null, null);
                MainScreenControll.g_Lock = false;
            }

        }
        else
        {
            if (GData.PlayerParams.FastGetAward().Count + GData.PlayerParams.m_ActivityAwardList.Count > 0)
            {
                C2M_FastGet Protocol = new C2M_FastGet();
                Protocol.uNormalAward = GData.PlayerParams.FastGetAward().ToArray();
                Protocol.uActivityAward = GData.PlayerParams.FastGetActivityAward().ToArray();
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(Protocol, this);
            }
            else
            {
                // The nothing-to-collect notice takes the lock itself and releases it through IsOK
                // on either button.
                if (MainScreenControll.g_Lock)
                {
                    return;
                }
                MainScreenControll.g_Lock = true;
                CommonAskWnd AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, TELRELIN.GameData._STRINGDATA_.GetData(530).pString, IsOK, IsOK);
            }
        }
    }

    /// <summary>
    /// Dialog callback that only releases the shared lock; returning true lets the dialog close.
    /// </summary>
    private bool IsOK()
    {
        MainScreenControll.g_Lock = false;
        return true;
    }

    /// <summary>
    /// Each switch callback releases the lock before handing control to the main screen.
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

    /// <summary>
    /// Reaches the main screen through the main task rather than the m_MainScreenControll field.
    /// </summary>
    private bool SwitchToHeroCombine()
    {
        MainScreenControll.g_Lock = false;
        Oblefen.Tasks.MainTask task = (Oblefen.Tasks.MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
        task.m_MainScreenControll.HeroOnClick();
        return true;
    }

    #region 获取领取奖励的回应
    /// <summary>
    /// 获取领取奖励的回应
    /// </summary>
    /// <param name="Protocol"></param>
    public void FastGetResponse(M2C_FastGet Protocol)
    {
        string StrAward = string.Empty;
        if (Protocol.Reputation > 0)
        {
            StrAward = string.Format(TELRELIN.GameData._STRINGDATA_.GetData(191).pString, Protocol.Reputation);
        }
        if (Protocol.Money > 0)
        {
            if (StrAward == string.Empty)
            {
                StrAward += string.Format(TELRELIN.GameData._STRINGDATA_.GetData(192).pString, Protocol.Money);
            }
            else
            {
                StrAward += "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetData(192).pString, Protocol.Money);
            }
        }
        if (Protocol.FreePoint > 0)
        {
            if (StrAward == string.Empty)
            {
                StrAward += string.Format(TELRELIN.GameData._STRINGDATA_.GetData(193).pString, Protocol.FreePoint);
            }
            else
            {
                StrAward += "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetData(193).pString, Protocol.FreePoint);
            }
        }
        if (Protocol.AP > 0)
        {
            if (StrAward == string.Empty)
            {
                StrAward += string.Format(TELRELIN.GameData._STRINGDATA_.GetData(194).pString, Protocol.AP);
            }
            else
            {
                StrAward += "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetData(194).pString, Protocol.AP);
            }
        }
        if (Protocol.Exp > 0)
        {
            if (StrAward == string.Empty)
            {
                StrAward += string.Format(TELRELIN.GameData._STRINGDATA_.GetData(195).pString, Protocol.Exp);
            }
            else
            {
                StrAward += "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetData(195).pString, Protocol.Exp);
            }
        }
        foreach (DB_ITEM_DATA Item in Protocol.Item)
        {
            if (StrAward == string.Empty)
            {
                StrAward += string.Format(TELRELIN.GameData._STRINGDATA_.GetData(196).pString, Item.ItemData.pName);
            }
            else
            {
                StrAward += "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetData(196).pString, Item.ItemData.pName);
            }
        }

        List<_VESTIGESDATA_> Island = GData.PlayerParams.GetIsland();
        m_ShowNewBooks.Clear();
        foreach (DB_HERO_DATA Hero in Protocol.Hero)
        {
            if (StrAward == string.Empty)
            {
                StrAward += string.Format(TELRELIN.GameData._STRINGDATA_.GetData(196).pString, Hero.HeroData.pName);
            }
            else
            {
                StrAward += "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetData(196).pString, Hero.HeroData.pName);
            }

            //显示专属图鉴
            if (!GData.PlayerParams.m_HeroBookList.ContainsKey(Hero.heroID))
            {
                GData.PlayerParams.m_HeroBookList.Add(Hero.heroID, DB_HEROBOOK_DATA.CreateHeroBook(Hero.heroID));
                foreach (_VESTIGESDATA_ Ves in Island)
                {
                    List<_VESTIGESDATA_> Maps = _VESTIGESDATA_.GetDegressDataList(Ves.uGroup);
                    foreach (_VESTIGESDATA_ Map in Maps)
                    {
                        // A map is queued when its book is owned and its uOpenHero list contains
                        // this hero. The Contains check keeps an ID from being queued twice across
                        // heroes or islands.
                        if (GData.PlayerParams.IsGetBook(Map.id) && System.Array.Exists(Map.uOpenHero, delegate(uint x) { return x == Hero.heroID; }) && !m_ShowNewBooks.Contains(Map.id))
                        {
                            m_ShowNewBooks.Add(Map.id);
                        }
                    }
                }
            }
        }
        m_AwardTitle.text = TELRELIN.GameData._STRINGDATA_.GetData(723).pString;
        m_AwardContent.text = StrAward;
        m_AwardTip.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the award rows so collected entries update. With new books queued, a CommonGet
    /// window shows them and g_Lock stays set in that branch; otherwise the lock is released here.
    /// </summary>
    private void AwardTipClose()
    {
        LoadAward();
        if (m_ShowNewBooks.Count > 0)
        {
            m_AwardTip.SetActive(false);

            CommonGet Wnd = CommonGet.Create();
            Wnd.transform.parent = m_MainScreenControll.gameObject.transform;
            Wnd.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
            Wnd.SetData(m_ShowNewBooks.ToArray());
        }
        else
        {
            MainScreenControll.g_Lock = false;
            m_AwardTip.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the open-point panel and releases the lock.
    /// </summary>
    private void OpenPointTipClose()
    {
        MainScreenControll.g_Lock = false;
        m_OpenPointControl.gameObject.SetActive(false);
    }
    #endregion
    #endregion
    /// <summary>
    /// 首次进入拜访之前战斗发起时的跳转接口
    /// </summary>
    private void CheckBattle()
    {
        switch (m_Type)
        {
            case DataDefineManager.VES_NEW_CHALLENGE_01:
                {
                    if (m_MainScreenControll.m_IsBattle)
                    {
                            _POINTDATA_ Data = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_MainScreenControll.m_uBattlePoint);
                            if (Data != null)
                            {
                                Leave();
                                VestigesPointControll Wnd = VestigesPointControll.Create();
                                Wnd.m_Type = m_Type;
                                Wnd.m_MapID = Data.uGroup;
                                Wnd.transform.parent = this.transform.parent;
                                Wnd.m_MainScreenControll = m_MainScreenControll;
                                Wnd.Open();

                                m_MainScreenControll.m_WndStack.Push(Wnd);
                            }
                    }
                    break;
                }
            case DataDefineManager.VES_PAST_CHALLENGE:
                {
                    if (m_MainScreenControll.m_IsBattle)
                    {
                           
                            _POINTDATA_ Data = _GAMEDATA_<uint, _POINTDATA_>.GetData(m_MainScreenControll.m_uBattlePoint);
                            if (Data != null)
                            {
                                Leave();
                                VestigesPointControll Wnd = VestigesPointControll.Create();
                                Wnd.m_Type = m_Type;
                                Wnd.m_MapID = Data.uGroup;
                                Wnd.transform.parent = this.transform.parent;
                                Wnd.m_MainScreenControll = m_MainScreenControll;
                                Wnd.Open();

                                m_MainScreenControll.m_WndStack.Push(Wnd);
                            }
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// 更新通关奖励
    /// </summary>
    public void UpdateAwards()
    {
        if (m_Type == DataDefineManager.VES_AWARD)
        {
            LoadAward();
        }
    }
    #region 特效
    /// <summary>
    /// 地图标题特效
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_MapTitle.transform.position = Vector3.Lerp(m_MapTitleStartPos + TitleMoveDis, m_MapTitleStartPos, fFactor);
            yield return new WaitForEndOfFrame();
        }
        // Snaps to the exact target, since the last loop step stops short of factor 1.
        m_MapTitle.transform.position = m_MapTitleStartPos;
    }

    /// <summary>
    /// 地图特效
    /// </summary>
    /// <param name="Obj"> 特效地图 </param>
    /// <param name="DesLocalPos"> 目的位置 </param>
    /// <param name="DelayTime"> 延时时间 </param>
    /// <returns></returns>
    protected override IEnumerator OpenEffect(Transform Obj, Vector3 DesLocalPos, float DelayTime, bool IsFinal)
    {
        yield return new WaitForSeconds(DelayTime);

        Vector3 StartLocalPos = Obj.localPosition;
        float StartTime = Time.time;
        while (Time.time - StartTime < m_MoveSpeed)
        {
            Obj.localPosition = Vector3.Lerp(StartLocalPos, DesLocalPos, (Time.time - StartTime) / m_MoveSpeed);
            yield return null;
        }
        Obj.localPosition = DesLocalPos;
        if (IsFinal)
        {
            MainScreenControll.g_Lock = false;
            CheckBattle();
        }
    }

    /// <summary>
    /// 离去特效
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_MapTitle.transform.position = Vector3.Lerp(m_MapTitleStartPos, m_MapTitleStartPos + TitleMoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }
        m_MapTitle.transform.position = m_MapTitleStartPos + TitleMoveDis;
        m_MapTitle.SetActive(false);
        m_MapMenu.SetActive(false);
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }
        m_MapTitle.transform.position = m_MapTitleStartPos;
        m_MainScreenControll.NextStep();
    }
    #endregion
}
