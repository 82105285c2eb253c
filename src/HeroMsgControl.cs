/*
 * Fills one hero's info panel from a DB_HERO_DATA: name, stats, rank, level, skill, lock text,
 * animated sprite and type icon. It also forwards the panel's Detail, Lock, Close and Enter
 * actions to delegates that the owner assigns.
 */
using System;
using System.Threading;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class HeroMsgControl : MonoBehaviour 
{
    public delegate void MsgDetail(DB_HERO_DATA Data);
    public delegate void MsgHeroLock(DB_HERO_DATA Data, bool IsLock);
    public delegate void MsgClose();
    public delegate void MsgEnter(DB_HERO_DATA Data);
        
    public UILabel m_MsgName;
    public UILabel m_MsgHP;
    public UILabel m_MsgATK;
    public UILabel m_MsgWIS;
    public UILabel m_MsgRank;
    public UILabel m_MsgLevel;
    public UILabel m_MsgSkillLevel;
    public UILabel m_MsgLock;
    public UILabel m_ExploreMsg;
    public UILabel m_MsgSkillName;
    public UISprite m_MsgSD;
    public UISprite m_MsgType;
    public UISprite m_MsgElement;
    public UISpriteAnimation m_MsgSDAnime;
    public MsgDetail m_Detail;
    public MsgHeroLock m_Lock;
    public MsgClose m_Close;
    public MsgEnter m_Eneter;

    /// <summary>
    /// 該物件持有的角色
    /// </summary>
    [HideInInspector]
    public DB_HERO_DATA Hero;

    public void SetData(DB_HERO_DATA Data)
    {
        // Without hero data the call returns at once, and Hero keeps whatever the last successful
        // call stored.
        if(Data.HeroData == null)
        {
            return;
        }

        Hero = Data;
        m_MsgName.text = Data.HeroData.pName;
        m_MsgHP.text = Data.Attr.nMaxHP.ToString();
        m_MsgATK.text = Data.Attr.nATK.ToString();

        // The WIS label shows Attr.nResume.
        m_MsgWIS.text = Data.Attr.nResume.ToString();

        m_MsgRank.text = "RANK." + Data.rank.ToString();
        m_MsgLevel.text = "LV." + Data.level.ToString();

        // With no skill data both skill labels are blanked. m_MsgSkillName and m_MsgLock are
        // null-checked, unlike the other labels.
        if(Data.MagicData != null)
        {
            m_MsgSkillLevel.text = "LV." + Data.MagicData.cLevel.ToString();
            if(m_MsgSkillName != null)
            {
                m_MsgSkillName.text = Data.MagicData.pName;
            }
        }
        else
        {
            m_MsgSkillLevel.text = string.Empty;
            if(m_MsgSkillName != null)
            {
                m_MsgSkillName.text = string.Empty;
            }
         }

        if(m_MsgLock != null)
        {
            m_MsgLock.text = Data.IsLock() ? TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STRINGDATA_>.GetData(422).pString : TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STRINGDATA_>.GetData(417).pString;
        }
        // Scales the sprite's parent to 80% of the hero's fScale, so 1.5 gives 1.2.
        m_MsgSD.transform.parent.localScale = new Vector3((float)Data.HeroData.fScale * 0.8f, (float)Data.HeroData.fScale * 0.8f, 1);


		string pAtlasFrame = Data.HeroData.pAtlas;
		string pSpriteFrame = Data.HeroData.pSprite;

		// When a colour entry matches the hero ID, element and rank, its atlas and sprite names
		// replace the hero's defaults.
		_COLORDATA_ heroColor = _COLORDATA_.Range(Data.heroID, Data.element, Data.rank);
        if(heroColor != null)
        {
			pAtlasFrame = heroColor.pAtlas;
			pSpriteFrame = heroColor.pSprite;
        }

		m_MsgSD.atlas = GData.dataLoadManager.LoadObject(pAtlasFrame).GetComponent<UIAtlas>();
		// The animation takes frames named from the sprite name plus "fight".
		m_MsgSDAnime.namePrefix = pSpriteFrame + "fight";

        m_MsgType.spriteName = _HERODATA_.GetHeroType(Data.type);
        m_MsgType.MakePixelPerfect();
    }

    private void Detail()
    {
        // Each handler does nothing while its delegate is unassigned, and the hero it passes is
        // the one stored by the last successful SetData.
        if(m_Detail != null)
        {
            m_Detail(Hero);
        }
    }

    private void Lock()
    {
        if(m_Lock != null)
        {
            // Requests the opposite of the hero's current lock state.
            m_Lock(Hero, !Hero.IsLock());
        }
    }

    private void Close()
    {
        if(m_Close != null)
        {
            m_Close();
        }
    }

    private void Enter()
    {
        if(m_Eneter != null)
        {
            m_Eneter(Hero);
        }
    }
}
