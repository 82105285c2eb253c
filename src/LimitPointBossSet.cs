/*
 * Fills a boss panel for a limited-time point activity. It runs only while the activity is active
 * at server time and the player has records for the boss point's group. It shows the first normal
 * boss's portrait, a background and two particle objects, which are created once and kept across
 * calls. It also shows the score, the break score and the scaled AP cost, and GoAttack passes the
 * point id to m_AttackFunc.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class LimitPointBossSet : MonoBehaviour 
{
	public UISprite m_BossPhoto;
	public Transform m_BgTransform;
	public UILabel m_Score;
	public UILabel m_BreakScore;
	public UILabel m_BattleAP;
	public DB_ACTIVITY_DATA m_LimitPointActivity;
	public DB_LIMITPOINT_DATA m_LimitPointData;
	public _POINTDATA_ m_BossPoint;

	UITexture m_Background;
	GameObject par1;
	GameObject par2;

	public delegate void Attakc(uint point_id);
	public Attakc m_AttackFunc;

	public delegate void BackFunc();
	public BackFunc m_BackFunc;

	public void SetData()
	{
		if(m_LimitPointActivity != null && m_LimitPointActivity.IsActive(GData.ServerTime))
		{
			// Looks up the player's data for the boss point's group; a missing group ends SetData
			// here.
			if(! GData.PlayerParams.m_LiminPointData.TryGetValue(m_BossPoint.uGroup , out m_LimitPointData))
				return;
		}
		else
			return;
		if(m_LimitPointData == null)
			return;
		if(m_LimitPointData.LimitPointRecords.Length == 0)
			return;
		_MONSTERDATA_ BossData = null;
		if(m_BossPoint.uBoss(TELRELIN.GameData._POINTDATA_.Type.NOMAL).Length > 0)
		{
			uint[] MonsterArray = m_BossPoint.uBoss(TELRELIN.GameData._POINTDATA_.Type.NOMAL);
			BossData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(MonsterArray[0]);
		}
		if(BossData != null && BossData.Valid)
		{
			m_BossPhoto.atlas = GData.dataLoadManager.LoadObject(BossData.pAtlas).GetComponent<UIAtlas>();
			// param4 chooses the portrait suffix: 0 gives head, 1 Ahead, 2 Hhead, 3 Shead, and any
			// other value head.
			if(m_LimitPointActivity.param4 == 0)
			{
				m_BossPhoto.spriteName = BossData.pSprite + "head";
			}
			else if(m_LimitPointActivity.param4 == 1)
			{
				m_BossPhoto.spriteName = BossData.pSprite + "Ahead";
			}
			else if(m_LimitPointActivity.param4 == 2)
			{
				m_BossPhoto.spriteName = BossData.pSprite + "Hhead";
			}
			else if(m_LimitPointActivity.param4 == 3)
			{
				m_BossPhoto.spriteName = BossData.pSprite + "Shead";
			}
			else
			{
				m_BossPhoto.spriteName = BossData.pSprite + "head";
			}
			m_BossPhoto.MakePixelPerfect();
		}
		else
		{
			m_BossPhoto.gameObject.SetActive(false);
		}

		// Created only on the first call; later calls reuse the same objects.
		if(m_Background == null)
		{
			m_Background = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject(m_BossPoint.pBackground))).GetComponent<UITexture>();
			m_Background.transform.parent = m_BgTransform;
		}
		if(par1 == null)
		{
			par1 = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000zz"));
			par1.transform.parent = m_BgTransform;
			par1.transform.localPosition = new Vector3(0 , 150 , 0);
			NGUITools.SetLayer(par1 , this.gameObject.layer);
		}

		if(par2 == null)
		{
			par2 = (GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000zz"));
			par2.transform.parent = m_BgTransform;
			par2.transform.localPosition = new Vector3(0 , 150 , 0);
			NGUITools.SetLayer(par2 , this.gameObject.layer);
		}

		m_Score.text = m_LimitPointData.Score.ToString();
		m_BreakScore.text = m_LimitPointActivity.param5.ToString();
		int APNumber = m_BossPoint.nAp(_POINTDATA_.Type.NOMAL);
		// AP is scaled by VestigesDecAP as a percentage and truncated, so 25 AP at 50 gives 12.5,
		// shown as 12.
		APNumber = (int)(APNumber * (m_LimitPointActivity.VestigesDecAP / 100f));
		m_BattleAP.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(902).pString , APNumber);
	}

	void GoAttack()
	{
		if(m_AttackFunc != null)
		{
			m_AttackFunc(m_BossPoint.id);
		}
	}
}
