/*
 * Shows one explore map as a tile. SetData looks the map up by id and rebuilds the background and
 * element icons. Depending on the player's level and whether the player has the map in
 * m_ExploreMaps, it then shows a locked tile, an idle tile, or an active exploration with walking
 * hero figures and treasure pickups. While an exploration is loaded, Update refreshes the
 * countdown each second and checks for new treasures each minute. Clicks on the tile, the add
 * action and pickups are passed to the owner's delegates along with this tile and its map id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ExploreSet : MonoBehaviour {

	public Transform m_BackgroundTransform;
	public Transform m_HeroTransform;
	/// <summary>
	/// One parent per element icon; SetData indexes it by element position, so it needs at least as
	/// many entries as the map has elements.
	/// </summary>
	public Transform[] m_TypeTransform = new Transform[0];
	public UITexture m_Background;
	public UILabel m_MapName;
	public UILabel m_MapTime;
	public UISprite m_CachedType;
	public ExploreTeasureSet m_CachedTreasure;
	public delegate void ClickFunc(ExploreSet NowExplore, uint ExploreID, DB_EXPLOREMAP_DATA ExploreData);
    public delegate void TreasureFunc(ExploreSet NowExplore, uint ExploreID, long TreasureGetTime);
	public ClickFunc m_ClickFunc = null;
	public ClickFunc m_AddExploreFunc = null;
    public TreasureFunc m_TreasureFunc = null;

	public HeroExploreControl m_HeroExploreControl;
	/// <summary>
	/// At most five hero figures are placed; any further heroes are skipped.
	/// </summary>
	private SDWalk[] m_SDs = new SDWalk[5];
	/// <summary>
	/// Material copies made for greyed sprites; Delete and OnDestroy destroy them.
	/// </summary>
	private List<Material> m_Mats = new List<Material>();
	/// <summary>
	/// Element icons and treasure pickups created by this tile.
	/// </summary>
	private List<GameObject> m_Elements = new List<GameObject>();

	private int m_Level = 0;
	private uint m_ExploreID = 0;
	/// <summary>
	/// The player's exploration record for this map; it is null when the map is locked or not being
	/// explored, and Update then does nothing.
	/// </summary>
	private DB_EXPLOREMAP_DATA m_ExploreMap = null;
	/// <summary>
	/// Notify ids of pickups already shown, so each treasure is spawned once per SetData.
	/// </summary>
	private List<long> m_Treasures = new List<long>();
	
	/// <summary>
	/// Time of the last countdown refresh.
	/// </summary>
	private float m_StartTime = 0f;
	/// <summary>
	/// Time of the last treasure check.
	/// </summary>
	private float m_StartTime2 = 0f;
	
	private void Update() 
	{
		if(Time.time - m_StartTime > 1.0f && m_ExploreMap != null)
		{
		    SetEndTime();
		    m_StartTime = Time.time;
		}
		if(Time.time - m_StartTime2 > 60f && m_ExploreMap != null)
		{
		    DropTreasure();
		    m_StartTime2 = Time.time;
		}
	}

	public void SetData(uint ExploreID)
    {
        // Restarting both timers avoids a second refresh straight after the one done here.
        m_StartTime = Time.time;
        m_StartTime2 = Time.time;
        m_ExploreMap = null;
        m_Treasures.Clear();

        _EXPLOREMAPDATA_ ExploreMap = _GAMEDATA_<uint, _EXPLOREMAPDATA_>.GetData(ExploreID);
        // An unknown or invalid id returns before Delete, so the tile keeps whatever it showed
        // before.
        if (ExploreMap == null || !ExploreMap.Valid)
        {
            return;
        }
        m_ExploreID = ExploreID;
        m_Level = ExploreMap.Level;
        Delete();
        m_Background = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject(ExploreMap.pAtlas))).GetComponent<UITexture>();
        m_Background.transform.parent = m_BackgroundTransform;
        m_Background.gameObject.layer = m_BackgroundTransform.gameObject.layer;
        // A fixed size and an inner uv window fit the map art to the tile.
        m_Background.transform.localScale = new Vector3(646, 376, 1);
        m_Background.transform.localPosition = new Vector3(0, 0, -1);
        m_Background.uvRect = new Rect(0.1f, 0.15f, 0.8f, 0.47f);
        
        m_MapName.text = ExploreMap.Name;

        m_ExploreMap = new DB_EXPLOREMAP_DATA();
        // Maps above the player's level get the locked look.
        if (ExploreMap.Level <= GData.PlayerParams.m_cLevel)
        {
            // On a miss TryGetValue sets m_ExploreMap to null, so the idle tile gets no countdown
            // and no treasures.
            if (GData.PlayerParams.m_ExploreMaps.TryGetValue(ExploreID, out m_ExploreMap))
            {
                SetEndTime();
                List<DB_HERO_DATA> Heros = GData.PlayerParams.GetExploreHeros(m_ExploreMap.ExploreHeros);
                for (int i = 0; i < Heros.Count && i < m_SDs.Length; i++)
                {
                    if(m_HeroExploreControl == null)
                    {
                        Debug.Log("m_HeroExploreControl == null");
                    }
                    if(m_HeroExploreControl.m_CachedSD == null)
                    {
                        Debug.Log("m_HeroExploreControl.m_CachedSD");
                    }
                    m_SDs[i] = ((GameObject)Instantiate(m_HeroExploreControl.m_CachedSD)).GetComponent<SDWalk>();
                    m_SDs[i].gameObject.SetActive(true);
                    m_SDs[i].transform.parent = m_HeroTransform;
                    // Random spot on the ground strip; z follows y, so y 30 gives z -70 and higher
                    // figures sit deeper.
                    float PosX = UnityEngine.Random.Range(0f, 500f);
                    float PosY = UnityEngine.Random.Range(0f, 100f);
                    float PosZ = PosY - 100;
                    m_SDs[i].transform.localPosition = new Vector3(PosX, PosY, PosZ);
                    // Any hero scale other than 1 is shown as a fixed 0.6.
                    if(Heros[i].HeroData.fScale != 1)
                    {
                        m_SDs[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    string pAtlas = Heros[i].HeroData.pAtlas;
                    string pSprite = Heros[i].HeroData.pSprite;

                    // A colour entry for this hero's id, element and rank replaces the default
                    // atlas and sprite.
                    _COLORDATA_ ColorData = _COLORDATA_.Range(Heros[i].heroID, Heros[i].element, Heros[i].rank);
                    if (ColorData != null)
                    {
                        pAtlas = ColorData.pAtlas;
                        pSprite = ColorData.pSprite;
                    }
                    m_SDs[i].SetData(pAtlas, pSprite);
                }
                for (byte i = 0; i < ExploreMap.Element.Length; i++)
                {
                    UISprite spr = Instantiate(m_CachedType) as UISprite;
                    spr.transform.parent = m_TypeTransform[i];
                    spr.transform.localPosition = new Vector3(0, 0, -155);
                    spr.spriteName = _HERODATA_.GetHeroType(ExploreMap.Element[i]);
                    spr.MakePixelPerfect();
                    spr.gameObject.SetActive(true);
                    m_Elements.Add(spr.gameObject);

                    // An element whose type no exploring hero has gets the FY/GuiGray shader on
                    // its own material copy, leaving the shared material untouched.
                    int n = Heros.FindIndex(x => { return x.type == ExploreMap.Element[i]; });
                    if (n < 0)
                    {
                        spr.material = new Material(spr.material);
                        spr.material.shader = Shader.Find("FY/GuiGray");
                        m_Mats.Add(spr.material);
                    }
                }

                DropTreasure();
            }
            else
            {
                for (byte i = 0; i < ExploreMap.Element.Length; i++)
                {
                    UISprite spr = Instantiate(m_CachedType) as UISprite;
                    spr.transform.parent = m_TypeTransform[i];
                    spr.transform.localPosition = new Vector3(0, 0, -155);
                    spr.spriteName = _HERODATA_.GetHeroType(ExploreMap.Element[i]);
                    spr.MakePixelPerfect();
                    spr.gameObject.SetActive(true);
                    m_Elements.Add(spr.gameObject);

                    spr.material = new Material(spr.material);
                    spr.material.shader = Shader.Find("FY/GuiGray");
                    m_Mats.Add(spr.material);
                }
                // The idle tile shows the map's explore time through a format string from the
                // string table.
                m_MapTime.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(471).pString, ExploreMap.ExploreTime);
            }
        }
        else
        {
            for (byte i = 0; i < ExploreMap.Element.Length; i++)
            {
                UISprite spr = Instantiate(m_CachedType) as UISprite;
                spr.transform.parent = m_TypeTransform[i];
                spr.transform.localPosition = new Vector3(0, 0, -155);
                spr.spriteName = _HERODATA_.GetHeroType(ExploreMap.Element[i]);
                spr.MakePixelPerfect();
                spr.gameObject.SetActive(true);
                m_Elements.Add(spr.gameObject);

                spr.material = new Material(spr.material);
                spr.material.shader = Shader.Find("FY/GuiGray");
                m_Mats.Add(spr.material);
            }
            // Locked tiles keep no record, so Update does nothing for them.
            m_ExploreMap = null;
            // Every sprite under the tile, the new icons included, gets its own copy with the
            // FY/GuiGray shader, and each copy is tracked for Delete.
            foreach (UISprite sprObj in base.GetComponentsInChildren<UISprite>())
            {
                sprObj.material = new Material(sprObj.material);
                sprObj.material.shader = Shader.Find("FY/GuiGray");
                m_Mats.Add(sprObj.material);
            }
            m_Background.material = new Material(m_Background.material);
            m_Background.material.shader = Shader.Find("FY/GuiGray");
            m_Mats.Add(m_Background.material);
            m_MapTime.text = "LV." + ExploreMap.Level;
        }
    }

	/// <summary>
	/// Shows the time left until the record's EndTime, read as DateTime ticks. Over a minute it
	/// shows total hours and minutes, so 1 day 3 h 5 min gives "27:05"; otherwise it shows whole
	/// seconds such as "42s". A finished exploration shows string 473 as the name and "00:00" as
	/// the time.
	/// </summary>
	private void SetEndTime()
	{
		if(m_ExploreMap != null)
		{
			if(m_ExploreMap.IsExploreEnd(GData.ServerTime))
            {
                m_MapName.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(473).pString;
                m_MapTime.text = "00:00";
            }
			else
			{
		        TimeSpan timeSpan = new DateTime(m_ExploreMap.EndTime) - GData.ServerTime;
		        if(timeSpan.TotalSeconds > 60)
		        {
		            m_MapTime.text = (timeSpan.Days * 24 + timeSpan.Hours).ToString("D2") + ":" + timeSpan.Minutes.ToString("D2");
		        }
		        else
		        {
		            m_MapTime.text = timeSpan.Seconds.ToString() + "s";
		        }
			}
		}
		else
		{
		    m_MapTime.text = "00:00";
		}
	}
	
	/// <summary>
	/// Only a loaded map whose level the player has reached is reported; the record passed on is
	/// null when no exploration is running.
	/// </summary>
	private void Click()
	{
        if (m_ClickFunc != null)
		{
			if(m_ExploreID != 0 && m_Level > 0 && GData.PlayerParams.m_cLevel >= m_Level)
                m_ClickFunc(this, m_ExploreID, m_ExploreMap);
		}
	}

    /// <summary>
    /// Same level check as Click, passed on to m_AddExploreFunc.
    /// </summary>
    private void AddExplore()
    {
        if (m_AddExploreFunc != null)
        {
            if (m_ExploreID != 0 && m_Level > 0 && GData.PlayerParams.m_cLevel >= m_Level)
                m_AddExploreFunc(this, m_ExploreID, m_ExploreMap);
        }
    }

	/// <summary>
	/// Removes the hero figures and pickups under m_HeroTransform, the tracked material copies, the
	/// element icons and the background.
	/// </summary>
	private void Delete()
	{
        for (int i = 0; i < m_HeroTransform.childCount; i++)
        {
            Destroy(m_HeroTransform.GetChild(i).gameObject);
        }
        m_HeroTransform.DetachChildren();
        // The lists are not cleared here, so destroyed entries build up across calls.
        // Tile sprites greyed by a locked map go back to their atlas material before the copies go.
        foreach (UISprite spr in GetComponentsInChildren<UISprite>())
        {
            if (m_Mats.Contains(spr.material))
                spr.material = null;
        }
        foreach (Material mat in m_Mats)
        {
            Destroy(mat);
        }
        foreach (GameObject Element in m_Elements)
        {
            Destroy(Element);
        }
        if (m_Background != null)
        {
            Destroy(m_Background.gameObject);
        }
	}
	
	/// <summary>
	/// Spawns a pickup for each treasure not yet shown whose window, from GetTime up to but not
	/// including EndTime, contains the server time in ticks. Pickups go under m_HeroTransform, so
	/// Delete removes them with the heroes. m_ExploreMap must be non-null; both callers run this
	/// only once a record is loaded.
	/// </summary>
	private void DropTreasure()
	{
		foreach(DB_TREASURE_DATA Treasure in m_ExploreMap.Treasures)
		{
			if(GData.ServerTime.Ticks >= Treasure.GetTime && GData.ServerTime.Ticks < Treasure.EndTime && !m_Treasures.Contains(Treasure.NotifyID))
			{
				ExploreTeasureSet tmpTreasureSet = Instantiate(m_CachedTreasure) as ExploreTeasureSet;
			    tmpTreasureSet.transform.parent = m_HeroTransform;
			    float PosX = UnityEngine.Random.Range(0f, 500f);
			    float PosY = UnityEngine.Random.Range(0f, 90f);
			    // Same placement as the heroes on a slightly shorter strip: y 45 gives z -45.
			    float PosZ = PosY - 90;
			    tmpTreasureSet.transform.localPosition = new Vector3(PosX, PosY, PosZ);
			    tmpTreasureSet.SetData(Treasure.GetTime);
			    // The pickup reports its get time back here, and TreasureClick adds this tile and
			    // the map id.
			    tmpTreasureSet.m_TreasureFunc = TreasureClick;
			    tmpTreasureSet.gameObject.SetActive(true);
			    m_Elements.Add(tmpTreasureSet.gameObject);
			    m_Treasures.Add(Treasure.NotifyID);
			}
		}
	}

    /// <summary>
    /// Materials created at runtime are not destroyed with the objects that use them.
    /// </summary>
    void OnDestroy()
    {
        foreach (Material mat in m_Mats)
        {
            Destroy(mat);
        }
    }
	
	private void TreasureClick(long TreasureGetTime)
	{
		if(m_TreasureFunc != null)
		{
			m_TreasureFunc(this, m_ExploreID, TreasureGetTime);
		}
	}

    /// <summary>
    /// 重新设置列表数据
    /// </summary>
    public void Reset()
    {
        SetData(m_ExploreID);
    }
}
