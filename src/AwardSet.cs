/*
 * Fills one reward entry with up to two reward slots, each shown as an icon with an amount, an
 * item icon, or a hero portrait. SetData reads either an award table entry by id or an activity
 * award record, SetMonthData reads a month table entry into slot 1 only, and SetTipData shows one
 * reward given as kind, count and hero. The setters record each slot's kind and its amount or item
 * id in m_Award1/m_Count1 and m_Award2/m_Count2, which Award1Click and Award2Click later pass to
 * m_AwardFunc, while ClickEvent passes m_AwardID to m_ClickFunc. Gray materials made by
 * SetData(uint) are kept in m_Mats and destroyed in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AwardSet : MonoBehaviour
{
    public UILabel m_AwardName;
    public UILabel m_AwardCondition;
    public UILabel m_AwardCount1;
    public UILabel m_AwardCount2;
    /// <summary>
    /// Main icons of the two slots; currency kinds use the icon3 atlas with the sprite named after
    /// the kind, and items use their own atlas and sprite from the item table.
    /// </summary>
    public UISprite m_AwardPic1;
    public UISprite m_AwardPic2;
    /// <summary>
    /// Optional overlays laid over an item icon for item types 23 and 24; every use checks for
    /// null, so an entry may leave them unassigned.
    /// </summary>
    public UISprite m_AwardPic1_Fragment;
    public UISprite m_AwardPic2_Fragment;
    /// <summary>
    /// Hero widgets shown in place of the amount label when a slot holds a hero; Award1Click and
    /// Award2Click read the hero back from them.
    /// </summary>
    public HeroSet m_AwardHeroSet1;
    public HeroSet m_AwardHeroSet2;
    /// <summary>
    /// Frame sprite written only by SetMonthData, which also hides it when slot 1 ends up empty.
    /// </summary>
    public UISprite m_AwardFrame;
    /// <summary>
    /// SetData(uint) disables these button behaviours when GData.PlayerParams.IsGetAward returns
    /// false for the id, so the entry stops reacting to presses.
    /// </summary>
    public UIButtonScale m_Scale;
    public UIButtonOffset m_Offset;
    public UIButtonSound m_Sound;
    public UIButtonMessage m_Msg;
    /// <summary>
    /// Called by ClickEvent with m_AwardID; while it is null a click does nothing.
    /// </summary>
    public Click m_ClickFunc;
    /// <summary>
    /// Called by Award1Click or Award2Click with a slot's kind string, its amount or item id, and,
    /// for hero slots only, the hero shown in that slot.
    /// </summary>
    public AwardClick m_AwardFunc;
    public delegate void Click(uint AwardID);
    /// <summary>
    /// Same parameter list as SetTipData, so the values a slot reports can be passed straight to
    /// SetTipData on another entry.
    /// </summary>
    public delegate void AwardClick(string Type, uint Count, TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA Hero);

    /// <summary>
    /// Id reported by ClickEvent: the table id for SetData(uint) and SetMonthData, the record's
    /// UniqID for the activity overload.
    /// </summary>
    private uint m_AwardID;
    /// <summary>
    /// For currency kinds this is the amount shown; for "item" it is the item table id. Hero slots
    /// do not write it.
    /// </summary>
    private uint m_Count1;
    private uint m_Count2;
    /// <summary>
    /// Gray material copies made by SetData(uint); each is destroyed in OnDestroy because materials
    /// created at runtime are not freed together with the GameObject.
    /// </summary>
    private System.Collections.Generic.List<Material> m_Mats = new System.Collections.Generic.List<Material>();
    /// <summary>
    /// Kind held by slot 1: "reputation", "money", "point", "ap", "exp", "item" or "hero". It stays
    /// empty until a SetData overload fills the slot, and Award1Click ignores clicks while it is
    /// empty.
    /// </summary>
    private string m_Award1 = string.Empty;
    private string m_Award2 = string.Empty;

    /// <summary>
    /// Fills the two slots from the award table entry in a fixed priority: reputation, money,
    /// point, AP, experience, Item[0], Item[1], Hero[0], Hero[1]. Each kind takes slot 1 if free,
    /// otherwise slot 2 if free, otherwise it is dropped. Reputation can only take slot 1, and the
    /// second array element can only take slot 2. Example: Money 500, Exp 20 and one item put money
    /// 500 in slot 1 and exp 20 in slot 2, and the item is dropped.
    /// </summary>
    public void SetData(uint AwardID)
    {
        TELRELIN.GameData._AWARDDATA_ AwardData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._AWARDDATA_>.GetData(AwardID);
        // An unknown id returns before any field or widget changes, so whatever an earlier call
        // displayed stays on screen.
        if (AwardData == null) return;
        m_AwardID = AwardID;
        // These flags, not the widgets' active state, decide which slot is free. They start false
        // on every call, so earlier contents are either overwritten below or hidden at the end.
        bool award1Set = false;
        bool award2Set = false;
        m_AwardName.text = AwardData.Name;
        m_AwardCondition.text = AwardData.Condition;
        // Reputation is checked while both slots are still free, so it only ever lands in slot 1.
        if (AwardData.Reputation > 0)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = AwardData.Reputation.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "reputation";
            m_Award1 = "reputation";
            m_Count1 = AwardData.Reputation;
        }
        // If slot 1 is taken at this point, only reputation can hold it, so slot 2 is certainly
        // free and the else branch needs no award2Set check.
        if (AwardData.Money > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = AwardData.Money.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "money";
            m_Award1 = "money";
            m_Count1 = AwardData.Money;
        }
        else if (AwardData.Money > 0)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = AwardData.Money.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "money";
            m_Award2 = "money";
            m_Count2 = AwardData.Money;
        }
        // From point onward each kind tries slot 1, then slot 2; with both slots full it is
        // skipped silently.
        if (AwardData.Point > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = AwardData.Point.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "point";
            m_Award1 = "point";
            m_Count1 = AwardData.Point;
        }
        else if (AwardData.Point > 0 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = AwardData.Point.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "point";
            m_Award2 = "point";
            m_Count2 = AwardData.Point;
        }
        if (AwardData.AP > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = AwardData.AP.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "ap";
            m_Award1 = "ap";
            m_Count1 = AwardData.AP;
        }
        else if (AwardData.AP > 0 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = AwardData.AP.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "ap";
            m_Award2 = "ap";
            m_Count2 = AwardData.AP;
        }
        if (AwardData.Exp > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = AwardData.Exp.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "exp";
            m_Award1 = "exp";
            m_Count1 = AwardData.Exp;
        }
        else if (AwardData.Exp > 0 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = AwardData.Exp.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "exp";
            m_Award2 = "exp";
            m_Count2 = AwardData.Exp;
        }
        // Items are considered only after every currency kind, so they fill whatever slots the
        // currencies left. If the lookup for Item[0] fails, the slot stays free, and the slot 2
        // branch below is not tried because this condition already held.
        if (AwardData.Item.Length >= 1 && !award1Set)
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(AwardData.Item[0]);
            if (ItemData != null)
            {
                award1Set = true;
                m_AwardCount1.gameObject.SetActive(false);
                m_AwardHeroSet1.gameObject.SetActive(false);
                m_AwardPic1.atlas = GData.dataLoadManager.LoadObject(ItemData.pAtlas).GetComponent<UIAtlas>();
                m_AwardPic1.spriteName = ItemData.pSprite;
                m_Award1 = "item";
                // For items the count field stores the item id, which Award1Click later checks
                // against the item table.
                m_Count1 = AwardData.Item[0];
                // Item types 23 and 24 get the fragment sprite from the icon4 atlas laid over the
                // icon, sized with MakePixelPerfect before it is shown.
                if (ItemData.cType == 23 || ItemData.cType == 24)
                {
                    if (m_AwardPic1_Fragment != null)
                    {
                        m_AwardPic1_Fragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                        m_AwardPic1_Fragment.spriteName = "fragment";
                        m_AwardPic1_Fragment.MakePixelPerfect();
                        m_AwardPic1_Fragment.gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (AwardData.Item.Length >= 1 && !award2Set)
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(AwardData.Item[0]);
            if (ItemData != null)
            {
                award2Set = true;
                m_AwardCount2.gameObject.SetActive(false);
                m_AwardHeroSet2.gameObject.SetActive(false);
                m_AwardPic2.atlas = GData.dataLoadManager.LoadObject(ItemData.pAtlas).GetComponent<UIAtlas>();
                m_AwardPic2.spriteName = ItemData.pSprite;
                m_Award2 = "item";
                m_Count2 = AwardData.Item[0];
                if (ItemData.cType == 23 || ItemData.cType == 24)
                {
                    if (m_AwardPic2_Fragment != null)
                    {
                        m_AwardPic2_Fragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                        m_AwardPic2_Fragment.spriteName = "fragment";
                        m_AwardPic2_Fragment.MakePixelPerfect();
                        m_AwardPic2_Fragment.gameObject.SetActive(true);
                    }
                }
            }
        }
        // Item[1] can only go to slot 2. It is also reached when Item[0] took slot 1 just above,
        // so an award with two items and no currency shows both items.
        if (AwardData.Item.Length >= 2 && !award2Set)
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(AwardData.Item[1]);
            if (ItemData != null)
            {
                award2Set = true;
                m_AwardCount2.gameObject.SetActive(false);
                m_AwardHeroSet2.gameObject.SetActive(false);
                m_AwardPic2.atlas = GData.dataLoadManager.LoadObject(ItemData.pAtlas).GetComponent<UIAtlas>();
                m_AwardPic2.spriteName = ItemData.pSprite;
                m_Award2 = "item";
                m_Count2 = AwardData.Item[1];
                if (ItemData.cType == 23 || ItemData.cType == 24)
                {
                    if (m_AwardPic2_Fragment != null)
                    {
                        m_AwardPic2_Fragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                        m_AwardPic2_Fragment.spriteName = "fragment";
                        m_AwardPic2_Fragment.MakePixelPerfect();
                        m_AwardPic2_Fragment.gameObject.SetActive(true);
                    }
                }
            }
        }
        // Heroes come last. The slot is marked as used and given kind "hero" even when CreateHero
        // returns null; in that case HeroSet.SetData is simply not called.
        if (AwardData.Hero.Length >= 1 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(false);
            m_AwardHeroSet1.gameObject.SetActive(true);
            // A missing rank defaults to 1. A missing level leaves level and exp as CreateHero
            // returned them.
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA HeroData = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA.CreateHero(AwardData.Hero[0], AwardData.HeroRank.Length >= 1 ? AwardData.HeroRank[0] : (byte)1, 0);
            if (HeroData != null)
            {
                if (AwardData.HeroLevel.Length >= 1)
                {
                    HeroData.level = AwardData.HeroLevel[0];
                    // Experience comes from the hero experience table for the given level, so the
                    // displayed hero data agrees with its level.
                    HeroData.exp = TELRELIN.GameData._EXPDATA_.g_HeroExp.GetExp(AwardData.HeroLevel[0]);
                }
                m_AwardHeroSet1.SetData(HeroData);
            }
            m_Award1 = "hero";
        }
        else if (AwardData.Hero.Length >= 1 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(false);
            m_AwardHeroSet2.gameObject.SetActive(true);
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA HeroData = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA.CreateHero(AwardData.Hero[0], AwardData.HeroRank.Length >= 1 ? AwardData.HeroRank[0] : (byte)1, 0);
            if (HeroData != null)
            {
                if (AwardData.HeroLevel.Length >= 1)
                {
                    HeroData.level = AwardData.HeroLevel[0];
                    HeroData.exp = TELRELIN.GameData._EXPDATA_.g_HeroExp.GetExp(AwardData.HeroLevel[0]);
                }
                m_AwardHeroSet2.SetData(HeroData);
            }
            m_Award2 = "hero";
        }
        // Hero[1] uses HeroRank[1] and HeroLevel[1] when present, with the same defaults as
        // Hero[0].
        if (AwardData.Hero.Length >= 2 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(false);
            m_AwardHeroSet2.gameObject.SetActive(true);
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA HeroData = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA.CreateHero(AwardData.Hero[1], AwardData.HeroRank.Length >= 2 ? AwardData.HeroRank[1] : (byte)1, 0);
            if (HeroData != null)
            {
                if (AwardData.HeroLevel.Length >= 2)
                {
                    HeroData.level = AwardData.HeroLevel[1];
                    HeroData.exp = TELRELIN.GameData._EXPDATA_.g_HeroExp.GetExp(AwardData.HeroLevel[1]);
                }
                m_AwardHeroSet2.SetData(HeroData);
            }
            m_Award2 = "hero";
        }
        // Only slot 1's icon is switched on from its flag here. The blocks below hide every widget
        // of a slot that received nothing.
        m_AwardPic1.gameObject.SetActive(award1Set);
        if (!award1Set)
        {
            m_AwardPic1.gameObject.SetActive(false);
            m_AwardCount1.gameObject.SetActive(false);
            m_AwardHeroSet1.gameObject.SetActive(false);
        }
        if (!award2Set)
        {
            m_AwardPic2.gameObject.SetActive(false);
            m_AwardCount2.gameObject.SetActive(false);
            m_AwardHeroSet2.gameObject.SetActive(false);
        }
        // When IsGetAward returns false, the button behaviours are turned off and every active
        // child sprite gets its own copy of its material using the TELRELIN/GuiGray shader.
        // Copying first keeps the shader change from reaching other sprites that share the same
        // atlas material.
        if (!GData.PlayerParams.IsGetAward(AwardID, false))
        {
            m_Scale.enabled = false;
            m_Sound.enabled = false;
            m_Msg.enabled = false;
            m_Offset.enabled = false;
            foreach (UISprite mySprite in GetComponentsInChildren<UISprite>())
            {
                // Each call clones again, so repeated SetData calls on one entry keep adding
                // copies to m_Mats; all of them are freed only in OnDestroy.
                mySprite.material = new Material(mySprite.material);
                mySprite.material.shader = Shader.Find("TELRELIN/GuiGray");
                m_Mats.Add(mySprite.material);
            }
        }
    }

    /// <summary>
    /// Uses the same priority as the table overload, but the record holds a single Item and Hero
    /// value instead of arrays. At most one item and one hero are considered. No gray step follows,
    /// and a hero is shown only when the hero table has an entry for its id.
    /// </summary>
    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ACTIVITYAWARD_DATA ActivityAward)
    {
        bool award1Set = false;
        bool award2Set = false;
        // ClickEvent will report the record's UniqID rather than a table id.
        m_AwardID = ActivityAward.UniqID;
        m_AwardName.text = ActivityAward.Name;
        m_AwardCondition.text = ActivityAward.Condition;
        if (ActivityAward.Reputation > 0)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = ActivityAward.Reputation.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "reputation";
            m_Award1 = "reputation";
            m_Count1 = ActivityAward.Reputation;
        }
        if (ActivityAward.Money > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = ActivityAward.Money.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "money";
            m_Award1 = "money";
            m_Count1 = ActivityAward.Money;
        }
        else if (ActivityAward.Money > 0)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = ActivityAward.Money.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "money";
            m_Award2 = "money";
            m_Count2 = ActivityAward.Money;
        }
        if (ActivityAward.Point > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = ActivityAward.Point.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "point";
            m_Award1 = "point";
            m_Count1 = ActivityAward.Point;
        }
        else if (ActivityAward.Point > 0 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = ActivityAward.Point.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "point";
            m_Award2 = "point";
            m_Count2 = ActivityAward.Point;
        }
        if (ActivityAward.AP > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = ActivityAward.AP.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "ap";
            m_Award1 = "ap";
            m_Count1 = ActivityAward.AP;
        }
        else if (ActivityAward.AP > 0 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = ActivityAward.AP.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "ap";
            m_Award2 = "ap";
            m_Count2 = ActivityAward.AP;
        }
        if (ActivityAward.Exp > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = ActivityAward.Exp.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "exp";
            m_Award1 = "exp";
            m_Count1 = ActivityAward.Exp;
        }
        else if (ActivityAward.Exp > 0 && !award2Set)
        {
            award2Set = true;
            m_AwardCount2.gameObject.SetActive(true);
            m_AwardCount2.text = ActivityAward.Exp.ToString();
            m_AwardHeroSet2.gameObject.SetActive(false);
            m_AwardPic2.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic2.spriteName = "exp";
            m_Award2 = "exp";
            m_Count2 = ActivityAward.Exp;
        }
        // The item id is looked up only while slot 1 is free. An id with no item table entry adds
        // nothing, and the hero check below may then take slot 1.
        if (!award1Set)
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(ActivityAward.Item);
            if (ItemData != null)
            {
                award1Set = true;
                m_AwardCount1.gameObject.SetActive(false);
                m_AwardHeroSet1.gameObject.SetActive(false);
                m_AwardPic1.atlas = GData.dataLoadManager.LoadObject(ItemData.pAtlas).GetComponent<UIAtlas>();
                m_AwardPic1.spriteName = ItemData.pSprite;
                m_Award1 = "item";
                m_Count1 = ActivityAward.Item;
                if (ItemData.cType == 23 || ItemData.cType == 24)
                {
                    if (m_AwardPic1_Fragment != null)
                    {
                        m_AwardPic1_Fragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                        m_AwardPic1_Fragment.spriteName = "fragment";
                        m_AwardPic1_Fragment.MakePixelPerfect();
                        m_AwardPic1_Fragment.gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (!award2Set)
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(ActivityAward.Item);
            if (ItemData != null)
            {
                award2Set = true;
                m_AwardCount2.gameObject.SetActive(false);
                m_AwardHeroSet2.gameObject.SetActive(false);
                m_AwardPic2.atlas = GData.dataLoadManager.LoadObject(ItemData.pAtlas).GetComponent<UIAtlas>();
                m_AwardPic2.spriteName = ItemData.pSprite;
                m_Award2 = "item";
                m_Count2 = ActivityAward.Item;
                if (ItemData.cType == 23 || ItemData.cType == 24)
                {
                    if (m_AwardPic2_Fragment != null)
                    {
                        m_AwardPic2_Fragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                        m_AwardPic2_Fragment.spriteName = "fragment";
                        m_AwardPic2_Fragment.MakePixelPerfect();
                        m_AwardPic2_Fragment.gameObject.SetActive(true);
                    }
                }
            }
        }
        // The hero table lookup only validates the id. The hero shown is built by CreateHero with
        // the record's Rank, then given the record's Level and the matching experience.
        if (!award1Set)
        {
            TELRELIN.GameData._HERODATA_ HeroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(ActivityAward.Hero);
            if (HeroData != null)
            {
                award1Set = true;
                m_AwardCount1.gameObject.SetActive(false);
                m_AwardHeroSet1.gameObject.SetActive(true);
                TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA data = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA.CreateHero(ActivityAward.Hero, ActivityAward.Rank, 0);
                data.level = ActivityAward.Level;
                data.exp = TELRELIN.GameData._EXPDATA_.g_HeroExp.GetExp(ActivityAward.Level);
                m_AwardHeroSet1.SetData(data);
                m_Award1 = "hero";
            }
        }
        else if (!award2Set)
        {
            TELRELIN.GameData._HERODATA_ HeroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(ActivityAward.Hero);
            if (HeroData != null)
            {
                award2Set = true;
                m_AwardCount2.gameObject.SetActive(false);
                m_AwardHeroSet2.gameObject.SetActive(true);
                TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA data = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA.CreateHero(ActivityAward.Hero, ActivityAward.Rank, 0);
                data.level = ActivityAward.Level;
                data.exp = TELRELIN.GameData._EXPDATA_.g_HeroExp.GetExp(ActivityAward.Level);
                m_AwardHeroSet2.SetData(data);
                m_Award2 = "hero";
            }
        }
        // Any slot that received nothing has its icon, amount and hero widgets hidden.
        if (!award1Set)
        {
            m_AwardPic1.gameObject.SetActive(false);
            m_AwardCount1.gameObject.SetActive(false);
            m_AwardHeroSet1.gameObject.SetActive(false);
        }
        if (!award2Set)
        {
            m_AwardPic2.gameObject.SetActive(false);
            m_AwardCount2.gameObject.SetActive(false);
            m_AwardHeroSet2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills slot 1 only from the month table entry, in priority reputation, money, point, AP,
    /// experience, Item[0], then Hero[0]; slot 2 is not touched. It does not write m_Award1 or
    /// m_Count1, so Award1Click acts on whatever an earlier SetData left, or does nothing if slot 1
    /// was never set. IsGet grays the entry through SetGray's color tint instead of the material
    /// swap.
    /// </summary>
    public void SetMonthData(uint AwardID, bool IsGet)
    {
        TELRELIN.GameData._MONTHDATA_ MonthAward = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MONTHDATA_>.GetData(AwardID);
        // An unknown id returns without changing anything.
        if (MonthAward == null) return;
        m_AwardID = AwardID;
        bool award1Set = false;
        if (MonthAward.Reputation > 0)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = MonthAward.Reputation.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "reputation";
        }
        if (MonthAward.Money > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = MonthAward.Money.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "money";
        }
        if (MonthAward.Point > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = MonthAward.Point.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "point";
        }

        if (MonthAward.AP > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = MonthAward.AP.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "ap";
        }
        if (MonthAward.Exp > 0 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = MonthAward.Exp.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "exp";
        }
        // Only Item[0] is read, and only when no currency filled slot 1. A failed lookup leaves
        // the slot free for the hero check below.
        if (MonthAward.Item.Length >= 1 && !award1Set)
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(MonthAward.Item[0]);
            if (ItemData != null)
            {
                award1Set = true;
                m_AwardCount1.gameObject.SetActive(false);
                m_AwardHeroSet1.gameObject.SetActive(false);
                m_AwardPic1.atlas = GData.dataLoadManager.LoadObject(ItemData.pAtlas).GetComponent<UIAtlas>();
                m_AwardPic1.spriteName = ItemData.pSprite;
                if (ItemData.cType == 23 || ItemData.cType == 24)
                {
                    if (m_AwardPic1_Fragment != null)
                    {
                        m_AwardPic1_Fragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                        m_AwardPic1_Fragment.spriteName = "fragment";
                        m_AwardPic1_Fragment.MakePixelPerfect();
                        m_AwardPic1_Fragment.gameObject.SetActive(true);
                    }
                }
            }
        }

        // Every found entry gets the frame sprite "0285" from the item atlas before the hero
        // check. ItemSet.m_ItemAtlas is loaded from icon3 the first time it is still null and is
        // shared through that static field.
        if (m_AwardFrame != null)
        {
            if (ItemSet.m_ItemAtlas == null)
            {
                ItemSet.m_ItemAtlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            }
            m_AwardFrame.atlas = ItemSet.m_ItemAtlas;
            m_AwardFrame.spriteName = "0285";
            m_AwardFrame.MakePixelPerfect();
        }

        // A hero is accepted only when all five arrays have at least one entry, although HeroType
        // and HeroElement are not read beyond this check.
        if (MonthAward.Hero.Length >= 1 && MonthAward.HeroRank.Length >= 1 && MonthAward.HeroType.Length >= 1
            && MonthAward.HeroElement.Length >= 1 && MonthAward.HeroLevel.Length >= 1 && !award1Set)
        {
            award1Set = true;
            m_AwardCount1.gameObject.SetActive(false);
            m_AwardHeroSet1.gameObject.SetActive(true);
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA HeroData = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA.CreateHero(MonthAward.Hero[0], MonthAward.HeroRank[0], 0);
            if (HeroData != null)
            {
                HeroData.level = MonthAward.HeroLevel[0];
                HeroData.exp = TELRELIN.GameData._EXPDATA_.g_HeroExp.GetExp(MonthAward.HeroLevel[0]);
                m_AwardHeroSet1.SetData(HeroData);
            }

            // Runs after the item-atlas frame above, so a hero slot ends with the same sprite name
            // taken from the hero atlas. That atlas is loaded from icon1 into HeroSet.m_HeroAtlas
            // while it is still null.
            if (m_AwardFrame != null)
            {
                if (HeroSet.m_HeroAtlas == null)
                {
                    HeroSet.m_HeroAtlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
                }
                m_AwardFrame.atlas = HeroSet.m_HeroAtlas;
                m_AwardFrame.spriteName = "0285";
                m_AwardFrame.MakePixelPerfect();
            }
        }

        m_AwardPic1.gameObject.SetActive(award1Set);
        // An entry with nothing to show also hides its frame, if it has one.
        if (!award1Set)
        {
            m_AwardPic1.gameObject.SetActive(false);
            m_AwardCount1.gameObject.SetActive(false);
            m_AwardHeroSet1.gameObject.SetActive(false);
            if (m_AwardFrame != null)
            {
                m_AwardFrame.gameObject.SetActive(false);
            }
        }
        // Graying here only tints colors. No materials are created, so nothing is added to m_Mats.
        if (IsGet)
        {
            SetGray();
        }
    }

    /// <summary>
    /// Shows one reward in slot 1 from the values a slot click reports. For currency kinds Count is
    /// the amount, for "item" it is the item id, and for "hero" the given hero is shown. An unknown
    /// kind, an item id with no table entry, or "hero" with a null Hero changes nothing. Slot 2 and
    /// the stored kinds are left as they were.
    /// </summary>
    public void SetTipData(string Type, uint Count, TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA Hero)
    {
        if (Type == "reputation")
        {
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = Count.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "reputation";
        }
        else if (Type == "money")
        {
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = Count.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "money";
        }
        else if (Type == "point")
        {
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = Count.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "point";
        }
        else if (Type == "ap")
        {
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = Count.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "ap";
        }
        else if (Type == "exp")
        {
            m_AwardCount1.gameObject.SetActive(true);
            m_AwardCount1.text = Count.ToString();
            m_AwardHeroSet1.gameObject.SetActive(false);
            m_AwardPic1.atlas = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
            m_AwardPic1.spriteName = "exp";
        }
        else if (Type == "item")
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(Count);
            if (ItemData != null)
            {
                m_AwardCount1.gameObject.SetActive(false);
                m_AwardHeroSet1.gameObject.SetActive(false);
                m_AwardPic1.atlas = GData.dataLoadManager.LoadObject(ItemData.pAtlas).GetComponent<UIAtlas>();
                m_AwardPic1.spriteName = ItemData.pSprite;
                // Same fragment overlay rule as in the SetData overloads, with the two type checks
                // in the other order.
                if (ItemData.cType == 24 || ItemData.cType == 23)
                {
                    if (m_AwardPic1_Fragment != null)
                    {
                        m_AwardPic1_Fragment.atlas = GData.dataLoadManager.LoadObject("Data/icon4/icon4").GetComponent<UIAtlas>();
                        m_AwardPic1_Fragment.spriteName = "fragment";
                        m_AwardPic1_Fragment.MakePixelPerfect();
                        m_AwardPic1_Fragment.gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (Type == "hero" && Hero != null)
        {
            m_AwardCount1.gameObject.SetActive(false);
            m_AwardHeroSet1.gameObject.SetActive(true);
            m_AwardHeroSet1.SetData(Hero);
        }
    }
    
    /// <summary>
    /// Dims slot 1 only: the amount label and icon are tinted gray (120, 120, 120 at full alpha),
    /// and the hero widget grays itself. Each widget is null-checked, so entries missing any of
    /// them can still be grayed. Slot 2 and the frame keep their colors.
    /// </summary>
    public void SetGray()
    {
        if (m_AwardCount1 != null)
        {
            m_AwardCount1.color = new Color32(120, 120, 120, 255);
        }
        if (m_AwardPic1 != null)
        {
            m_AwardPic1.color = new Color32(120, 120, 120, 255);
        }
        if (m_AwardHeroSet1 != null)
        {
            m_AwardHeroSet1.SetGray();
        }
    }

    /// <summary>
    /// Reports m_AwardID as left by the last SetData or SetMonthData call, or its default 0 before
    /// any call.
    /// </summary>
    private void ClickEvent()
    {
        if (m_ClickFunc != null)
        {
            m_ClickFunc(m_AwardID);
        }
    }

    /// <summary>
    /// Passes slot 1's kind and count to m_AwardFunc only when the slot holds something usable.
    /// Currency kinds need a positive count, "item" needs the stored id to exist in the item table,
    /// and "hero" needs the hero widget active with hero data. Example: after SetData stored money
    /// 500 in slot 1, a click calls m_AwardFunc("money", 500, null).
    /// </summary>
    private void Award1Click()
    {
        if (m_Award1 == string.Empty || m_AwardFunc == null) return;
        if (m_Award1 == "reputation" && m_Count1 > 0)
        {
            m_AwardFunc(m_Award1, m_Count1, null);
        }
        else if (m_Award1 == "money" && m_Count1 > 0)
        {
            m_AwardFunc(m_Award1, m_Count1, null);
        }
        else if (m_Award1 == "point" && m_Count1 > 0)
        {
            m_AwardFunc(m_Award1, m_Count1, null);
        }
        else if (m_Award1 == "ap" && m_Count1 > 0)
        {
            m_AwardFunc(m_Award1, m_Count1, null);
        }
        else if (m_Award1 == "exp" && m_Count1 > 0)
        {
            m_AwardFunc(m_Award1, m_Count1, null);
        }
        else if (m_Award1 == "item" && TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_Count1) != null)
        {
            m_AwardFunc(m_Award1, m_Count1, null);
        }
        else if (m_Award1 == "hero" && m_AwardHeroSet1.gameObject.activeSelf && m_AwardHeroSet1.m_HeroData != null)
        {
            m_AwardFunc(m_Award1, m_Count1, m_AwardHeroSet1.m_HeroData);
        }


    }

    /// <summary>
    /// Applies the same checks as Award1Click to slot 2's kind, count and hero widget.
    /// </summary>
    private void Award2Click()
    {
        if (m_Award2 == string.Empty || m_AwardFunc == null) return;
        if (m_Award2 == "reputation" && m_Count2 > 0)
        {
            m_AwardFunc(m_Award2, m_Count2, null);
        }
        else if (m_Award2 == "money" && m_Count2 > 0)
        {
            m_AwardFunc(m_Award2, m_Count2, null);
        }
        else if (m_Award2 == "point" && m_Count2 > 0)
        {
            m_AwardFunc(m_Award2, m_Count2, null);
        }
        else if (m_Award2 == "ap" && m_Count2 > 0)
        {
            m_AwardFunc(m_Award2, m_Count2, null);
        }
        else if (m_Award2 == "exp" && m_Count2 > 0)
        {
            m_AwardFunc(m_Award2, m_Count2, null);
        }
        else if (m_Award2 == "item" && TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_Count2) != null)
        {
            m_AwardFunc(m_Award2, m_Count2, null);
        }
        else if (m_Award2 == "hero" && m_AwardHeroSet2.gameObject.activeSelf && m_AwardHeroSet2.m_HeroData != null)
        {
            m_AwardFunc(m_Award2, m_Count2, m_AwardHeroSet2.m_HeroData);
        }
    }

    /// <summary>
    /// Frees the gray material copies made by SetData(uint); the atlas materials they were copied
    /// from are not touched. Entries grayed only through SetGray have nothing to free here.
    /// </summary>
    void OnDestroy()
    {
        foreach (Material mat in m_Mats)
        {
            Destroy(mat);
        }
    }
}
