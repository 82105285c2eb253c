/*
 * Shows the stages of one map during a timed activity, either as a vertical list of stage rows or
 * as a single boss panel, and turns clicks on them into energy prompts, a mate request or a switch
 * to another window. Open and Resume choose between UpdatePoint, which builds the row list from
 * the player's records and hands it to LoadPoint, and LoadLimitPointBoss, based on m_Type being
 * 7000 and IsBoss. Click and LimitPointBossAtk store m_NowPointID before posting C2M_RequestMate,
 * and RequesetMateResponse later reads it to open mate selection. Window changes are queued by
 * setting m_MainScreenControll.m_NextWnd and m_NextAction and then calling Leave, and TitleLeave
 * finishes by calling NextStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class VestigesLimitPointControll : BaseWnd
{
    public GameObject m_PointTitle;
    public GameObject m_PointMenu;
    public Transform m_PointGrid;
    public UILabel m_PointLabel;
    /// <summary>
    /// Only the value 7000 produces stage rows or click handling; any other value leaves the list
    /// empty and clicks do nothing.
    /// </summary>
    public uint m_Type;
    public uint m_MapID;
    /// <summary>
    /// Set by UpdatePoint from the player's per-map dictionary; TryGetValue leaves it null when the
    /// map has no entry, and every reader checks for that.
    /// </summary>
    public DB_LIMITPOINT_DATA m_LimitPointData;
    public DB_ACTIVITY_DATA m_Activity;

    //BOSS
    [HideInInspector]
    public LimitPointBossSet m_LimitPointBossSet;
    [HideInInspector]
    public bool IsBoss = false;

    /// <summary>
    /// Holds the stage chosen before the mate request is posted, because RequesetMateResponse has
    /// no other way to know it.
    /// </summary>
    private uint m_NowPointID;
    private UITexture m_Background;
    private _POINTDATA_.Type m_NowType;
    /// <summary>
    /// Captured in Init before the title is moved off screen; both title animations move relative
    /// to this position.
    /// </summary>
    private Vector3 m_PointTitleStartPos;

    private ShowTip m_ShowHero;
    
    public static string m_Path = "THSGUIEx/VestigesWnd/VES_LIMIT_POINT";
    /// <summary>
    /// Setting m_Instance lets Resume later tell whether this window's object still exists.
    /// </summary>
    public static VestigesLimitPointControll Create()
    {
        VestigesLimitPointControll Controll = (Object.Instantiate(Resources.Load(m_Path)) as GameObject).GetComponent<VestigesLimitPointControll>();
        Controll.m_Instance = Controll.gameObject;
        return Controll;
    }

    /// <summary>
    /// Places the title 750 units to the left and every tracked object at m_LeaveX, so the opening
    /// animation can slide them in from outside the screen.
    /// </summary>
    protected override void Init()
    {
        //屏幕外
        m_PointTitleStartPos = m_PointTitle.transform.position;
        m_PointTitle.transform.position += new Vector3(-750f, 0f, 0f);
        foreach (Transform Obj in m_Objs)
        {
            Obj.localPosition = new Vector3(m_LeaveX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_PointTitle.SetActive(true);
        m_PointMenu.SetActive(true);
    }

    /// <summary>
    /// Four cases: the object was destroyed, so a new window is made, carrying over only m_Type and
    /// m_MapID; the object is inactive; the menu is hidden; or everything is visible, and the
    /// content is refreshed in place.
    /// </summary>
    public override void Resume()
    {
        if (m_Instance == null)
        {
            VestigesLimitPointControll Controll = Create();
            Controll.m_Type = m_Type;
            Controll.m_MapID = m_MapID;
            Controll.Open();
        }
        else if (m_Instance != null && !m_Instance.activeSelf)
        {
            Open();
        }
        else if (!m_PointMenu.activeSelf)
        {
            Open();
        }
        else
        {
            switch (m_Type)
            {
                case 7000:
                    if (IsBoss)
                    {
                        LoadLimitPointBoss();
                    }
                    else
                    {
                        UpdatePoint();
                    }
                    break;
                default:
                    UpdatePoint();
                    break;
            }

            // Only the refresh-in-place path releases the global lock here; the other paths go
            // through Open.
            MainScreenControll.g_Lock = false;
        }
    }

    public override void Open()
    {
        switch (m_Type)
        {
            case 7000:
                if (IsBoss)
                {
                    LoadLimitPointBoss();
                }
                else
                {
                    UpdatePoint();
                }
                break;
            default:
                UpdatePoint();
                break;
        }
        base.Open();
    }

    /// <summary>
    /// Builds the list of reachable stages. When the activity is missing or over, Back is called,
    /// but the method still goes on to rebuild the list.
    /// </summary>
    public void UpdatePoint()
    {
        if (m_Activity != null && m_Activity.IsActive(GData.ServerTime))
        {
            GData.PlayerParams.m_LiminPointData.TryGetValue(m_MapID, out m_LimitPointData);
        }
        else
        {
            Back();
        }

        _VESTIGESDATA_ VestigesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(m_MapID);
        List<_POINTDATA_> Points = _POINTDATA_.GetMapData(m_MapID);

        // For any m_Type other than 7000 the list stays empty, so LoadPoint only clears the grid.
        if (Points.Count > 0)
        {
            List<_POINTDATA_> listPoint = new List<_POINTDATA_>();
            switch (m_Type)
            {
                case 7000:

                    if (VestigesData != null)
                    {
                        m_PointLabel.text = VestigesData.pBookName;
                    }

                    // The map's first stage is always shown, whether or not it has a record.
                    listPoint.Add(Points[0]);

                    if (m_LimitPointData != null)
                    {
                        List<DB_POINT_RECORD> LimitPointList = new List<DB_POINT_RECORD>();
                        foreach (DB_POINT_RECORD Point in m_LimitPointData.LimitPointRecords)
                        {
                            LimitPointList.Add(Point);
                        }

                        // Sorting by stage id makes the unlock walk below follow id order and not
                        // the order in which records are stored.
                        LimitPointList.Sort(delegate(DB_POINT_RECORD x, DB_POINT_RECORD y)
                        {
                            return x.point.CompareTo(y.point);
                        });

                        foreach (DB_POINT_RECORD Point in LimitPointList)
                        {
                            // The walk stops at the first record with a count below 3, and each
                            // record with a count of 3 or more adds the stage named by its uOpen.
                            // Example: records 101 (count 3, uOpen 102) and 102 (count 1) give the
                            // first stage plus 102, and the loop ends at 102.
                            if (Point.count < 3)
                            {
                                break;
                            }
                            else
                            {
                                _POINTDATA_ LastPoint = _GAMEDATA_<uint, _POINTDATA_>.GetData(Point.point);

                                if (LastPoint != null && LastPoint.uOpen > 0)
                                {
                                    _POINTDATA_ NextPoint = _GAMEDATA_<uint, _POINTDATA_>.GetData(LastPoint.uOpen);

                                    if (NextPoint != null)
                                    {
                                        listPoint.Add(NextPoint);
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            LoadPoint(listPoint);
        }
    }

    /// <summary>
    /// Rebuilds the stage rows and refills m_Objs with them so the slide animations move the new
    /// rows.
    /// </summary>
    private void LoadPoint(List<_POINTDATA_> Points)
    {
        m_Objs.Clear();
        for (int i = 0; i < m_PointGrid.childCount; ++i)
        {
            GameObject.Destroy(m_PointGrid.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are detached now to
        // empty the grid at once.
        m_PointGrid.DetachChildren();

        Object PointPrefab = Resources.Load("THSGUIEx/VestigesWnd/VestigesLimitPoint");

        // The loop runs backwards, so the last stage sits at the top, y 0, and each earlier stage
        // is 165 units lower. With three stages, index 2 is at 0, index 1 at -165 and index 0 at
        // -330.
        for (int i = Points.Count - 1; i >= 0 ; --i)
        {
            GameObject PointObj = (GameObject)Object.Instantiate(PointPrefab);
            LimitPointSet LimitPoint = PointObj.GetComponent<LimitPointSet>();
            LimitPoint.transform.parent = m_PointGrid;
            LimitPoint.transform.localPosition = new Vector3(0, -165 * (Points.Count - 1 - i), 0);
            LimitPoint.m_ClearShow = true;
            LimitPoint.m_NowType = m_NowType;
            LimitPoint.SetData(Points[i].id, GetLimitPointRecord(Points[i].id), m_Activity);
            LimitPoint.m_ClickFunc = Click;
            LimitPoint.m_IconClickFunc = IconClick;
            m_Objs.Add(PointObj.transform);
        }
    }

    /// <summary>
    /// The boss is the first stage of the map whose uOpen is 0; if there is none, the label and the
    /// panel stay unchanged.
    /// </summary>
    private void LoadLimitPointBoss()
    {
        List<_POINTDATA_> Points = _POINTDATA_.GetMapData(m_MapID);
        _POINTDATA_ BossPoint = Points.Find(delegate(_POINTDATA_ x) { return x.uOpen == 0; });

        if (BossPoint == null)
        {
            return;
        }

        m_PointLabel.text = BossPoint.pName;

        if (m_LimitPointBossSet == null)
        {
            m_LimitPointBossSet = (Instantiate(Resources.Load("THSGUIEx/VestigesWnd/LimitPointBoss")) as GameObject).GetComponent<LimitPointBossSet>();
            m_LimitPointBossSet.transform.parent = m_PointMenu.transform;
            m_LimitPointBossSet.transform.localPosition = new Vector3(0, 0, 0);
        }

        m_LimitPointBossSet.m_LimitPointActivity = m_Activity;
        m_LimitPointBossSet.m_BossPoint = BossPoint;
        m_LimitPointBossSet.SetData();
        m_LimitPointBossSet.m_AttackFunc = LimitPointBossAtk;
        m_LimitPointBossSet.m_BackFunc = Back;

        m_Objs.Add(m_LimitPointBossSet.gameObject.transform);
    }

    /// <summary>
    /// Linear search by stage id; returns null when there is no data or no match, and SetData
    /// receives that null for stages without a record.
    /// </summary>
    private DB_POINT_RECORD GetLimitPointRecord(uint point_id)
    {
        if (m_LimitPointData == null)
        {
            return null;
        }
        foreach (DB_POINT_RECORD LimitPoint in m_LimitPointData.LimitPointRecords)
        {
            if (LimitPoint.point == point_id)
            {
                return LimitPoint;
            }
        }
        return null;
    }

    /// <summary>
    /// Used as the yes callback of the buy-energy dialog; the true return value is what the dialog
    /// callback expects.
    /// </summary>
    private bool EnegyResume()
    {
        C2M_EnergyResume EnergyResume = new C2M_EnergyResume();
        NetworkTask.PostPacket(EnergyResume, this);
        return true;
    }

    /// <summary>
    /// The checks run in a fixed order: first a cost above the energy limit, which can never be
    /// paid; then missing energy that points plus free points can buy; then missing energy that
    /// cannot be bought. Example: cost 10, energy 6, limit 100, points plus free 50, price 30 falls
    /// into the buy prompt.
    /// </summary>
    private void Click(uint PointID)
    {
        if (m_Activity == null)
        {
            return;
        }

        if (!m_Activity.IsActive(GData.ServerTime))
        {
            return;
        }

        _POINTDATA_ Point = _GAMEDATA_<uint, _POINTDATA_>.GetData(PointID);

        // (byte)7000 is 88, so with m_Type 7000 a missing stage returns here.
        if (Point == null && (byte)m_Type != 1)
        {
            return;
        }

        switch (m_Type)
        {
            case 7000:
                if (Point.nAp(m_NowType) > GData.PlayerParams.GetEnergyLimit())
                {
                    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(270).pString, null, null);
                    return;
                }
                else if (Point.nAp(m_NowType) > (int)GData.PlayerParams.GetEnergy() && GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() >= _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes))
                {
                    string str = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(334).pString, _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes));
                    CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, str, EnegyResume, IsOK);
                    return;
                }
                else if (Point.nAp(m_NowType) > (int)GData.PlayerParams.GetEnergy())
                {
                    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(141).pString, IsOK, IsOK);
                    return;
                }
                else if (Point.uOpen != 0)
                {
                    m_NowPointID = PointID;
                    C2M_RequestMate RequestMate = new C2M_RequestMate();
                    NetworkTask.PostPacket(RequestMate, this);
                }
                else
                {
                    // The new boss window starts inactive and is only queued; Leave runs the exit
                    // animation, and the main screen then loads it.
                    VestigesLimitPointControll Controll = Create();
                    Controll.m_Type = 7000;
                    Controll.m_Activity = m_Activity;
                    Controll.m_MapID = m_MapID;
                    Controll.IsBoss = true;
                    Controll.transform.parent = transform.parent;
                    Controll.gameObject.SetActive(false);
                    m_MainScreenControll.m_NextWnd = Controll;
                    m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
                    Leave();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the same activity and energy checks as Click but always goes on to the mate request,
    /// since the boss panel only ever offers the boss stage.
    /// </summary>
    private void LimitPointBossAtk(uint PointID)
    {
        if (m_Activity == null)
        {
            return;
        }

        if (!m_Activity.IsActive(GData.ServerTime))
        {
            return;
        }

        _POINTDATA_ Point = _GAMEDATA_<uint, _POINTDATA_>.GetData(PointID);

        if (Point == null && (byte)m_Type != 1)
        {
            return;
        }

        if (Point.nAp(m_NowType) > GData.PlayerParams.GetEnergyLimit())
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(270).pString, null, null);
            return;
        }
        else if (Point.nAp(m_NowType) > (int)GData.PlayerParams.GetEnergy() && GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() >= _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes))
        {
            string str = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(334).pString, _PRICEDATA_.GetEnergyResume(GData.PlayerParams.m_uBuyEnergyTimes));
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, str, EnegyResume, IsOK);
            return;
        }
        else if (Point.nAp(m_NowType) > (int)GData.PlayerParams.GetEnergy())
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(141).pString, IsOK, IsOK);
            return;
        }
        m_NowPointID = PointID;
        C2M_RequestMate RequestMate = new C2M_RequestMate();
        NetworkTask.PostPacket(RequestMate, this);
    }

    /// <summary>
    /// Stores the received players through SetStanger, then opens mate selection for the stage
    /// saved in m_NowPointID, using the same queue-then-Leave order as the other window switches.
    /// </summary>
    public void RequesetMateResponse(M2C_RequestMate Protocol)
    {
        GData.PlayerParams.SetStanger(Protocol);
        MateSelectControl Controll = MateSelectControl.Create();
        Controll.m_MapID = m_MapID;
        Controll.m_PointID = m_NowPointID;
        Controll.m_NowType = m_NowType;
        Controll.gameObject.SetActive(false);
        Controll.transform.parent = transform.parent;
        m_MainScreenControll.m_NextWnd = Controll;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    /// <summary>
    /// Builds a hero preview at level 1: normal stages show uNeedHero and the boss stage shows
    /// uScoreHero. Heroes that CreateHero cannot build are skipped, and no tip opens if none
    /// remain.
    /// </summary>
    private void IconClick(uint PointID)
    {
        _POINTDATA_ Point = _GAMEDATA_<uint, _POINTDATA_>.GetData(PointID);

        if (Point == null)
        {
            return;
        }

        List<DB_HERO_DATA> HeroDatas = new List<DB_HERO_DATA>();

        if (Point.uOpen > 0)
        {
            if (Point.uNeedHero.Length > 0)
            {
                foreach (uint HeroID in Point.uNeedHero)
                {
                    DB_HERO_DATA HeroData = DB_HERO_DATA.CreateHero(HeroID, 1, 0);

                    if (HeroData != null)
                    {
                        HeroDatas.Add(HeroData);
                    }
                }
            }
        }
        else if (Point.uOpen == 0 && Point.uScoreHero.Length > 0)
        {
            foreach (uint HeroID in Point.uScoreHero)
            {
                DB_HERO_DATA HeroData = DB_HERO_DATA.CreateHero(HeroID, 1, 0);

                if (HeroData != null)
                {
                    HeroDatas.Add(HeroData);
                }
            }
        }

        if (HeroDatas.Count > 0)
        {
            m_ShowHero = ShowTip.Create();
            m_ShowHero.SetData(HeroDatas.ToArray());

            // The title text is chosen by the same uOpen test, so the boss stage gets a different
            // heading.
            if (m_ShowHero.m_Title != null && Point.uOpen > 0)
            {
                m_ShowHero.m_Title.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(905).pString;
            }
            else if (m_ShowHero.m_Title != null && Point.uOpen == 0)
            {
                m_ShowHero.m_Title.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(907).pString;
            }

            m_ShowHero.transform.parent = transform;
            m_ShowHero.m_HeroOrganizeClickFunc = SwitchHeroOrganize;
            m_ShowHero.m_CancelClickFunc = CancelShowHero;
        }
    }

    /// <summary>
    /// Dialog callback that releases the global lock the main screen uses to block repeated window
    /// switches.
    /// </summary>
    private bool IsOK()
    {
        MainScreenControll.g_Lock = false;
        return true;
    }

    /// <summary>
    /// The tip is destroyed before the lock check, so even a blocked switch still closes it.
    /// </summary>
    private void SwitchHeroOrganize()
    {
        Destroy(m_ShowHero.gameObject);

        if (MainScreenControll.g_Lock)
        {
            return;
        }

        // Taking the lock here keeps a second tap from queuing another window before Leave
        // finishes.
        MainScreenControll.g_Lock = true;

        HeroOrganizeControl Controll = HeroOrganizeControl.Create();
        Controll.transform.parent = transform;
        Controll.gameObject.SetActive(false);
        m_MainScreenControll.m_NextWnd = Controll;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        Leave();
    }

    private void CancelShowHero()
    {
        Destroy(m_ShowHero.gameObject);
    }

    /// <summary>
    /// Releases the lock first because the main screen handler starts its own switch; the true
    /// return value closes the dialog that calls it.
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

    /// <summary>
    /// Goes through HeroOnClick as well, like the hero-sell and hero-combine callbacks.
    /// </summary>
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
    /// Slides the title from 750 units left back to its start over m_MoveSpeed seconds. Example:
    /// with m_MoveSpeed 0.5, after 0.25 s the factor is 0.5 and the title is 375 units left.
    /// </summary>
    protected override IEnumerator TitleOpen()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);
        
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_PointTitle.transform.position = Vector3.Lerp(m_PointTitleStartPos + TitleMoveDis, m_PointTitleStartPos, fFactor);
            yield return new WaitForEndOfFrame();
        }
        // The final snap puts the title exactly at its start, because the last frame of the loop
        // can end just short of factor 1.
        m_PointTitle.transform.position = m_PointTitleStartPos;
    }

    /// <summary>
    /// Slides the title out, hides the window content, then puts all positions back so a later Open
    /// starts from the expected state.
    /// </summary>
    protected override IEnumerator TitleLeave()
    {
        Vector3 TitleMoveDis = new Vector3(-750, 0, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_MoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_MoveSpeed;
            m_PointTitle.transform.position = Vector3.Lerp(m_PointTitleStartPos, m_PointTitleStartPos + TitleMoveDis, fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_PointTitle.transform.position = m_PointTitleStartPos + TitleMoveDis;
        m_PointTitle.SetActive(false);
        m_PointMenu.SetActive(false);

        foreach (Transform Obj in m_Objs)
        {
            // Tracked objects are reset to m_OpenX while hidden, which appears to be where the
            // base open animation expects them.
            Obj.localPosition = new Vector3(m_OpenX, Obj.localPosition.y, Obj.localPosition.z);
        }

        m_PointTitle.transform.position = m_PointTitleStartPos;

        // Called last so the main screen only loads the queued next window after this window has
        // fully left.
        m_MainScreenControll.NextStep();
    }
}
