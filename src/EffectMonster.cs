/*
 * Slides a monster into place over 0.4 s, starting from an x offset of 300 times its ScaleBase.
 * Awake moves it to that offset before the first update. When the effect belongs to the first
 * enemy, it also gives active adventurers the "wk"-suffixed animation prefix and scrolls the
 * background during the slide, then resets the background and idles them. The effect ends by
 * snapping to the stored position and destroying itself.
 */
using System;
using UnityEngine;

public class EffectMonster : EffectBase
{
	private Vector3 m_Pos = Vector3.zero;

	private void Awake()
	{
		this.m_Pos = base.transform.position;
		base.transform.position = this.m_Pos + Vector3.Scale(base.GetComponent<AdventurerControll>().ScaleBase, new Vector3(300f, 0f, 0f));
	}

	protected override void OnStart()
	{
		if (this.m_Adventure == base.m_BattleWnd.m_Enemys[0])
		{
			foreach (AdventurerControll adventurerControll in base.m_BattleWnd.m_Adventurers)
			{
				if (adventurerControll.gameObject.activeInHierarchy)
				{
					adventurerControll.m_Animation.namePrefix = adventurerControll.m_pPrefix + "wk";
				}
			}
		}
		// Keeps only the shadow's z, moving it to x = 0, y = 0 under its parent.
		this.m_Adventure.m_Shadow.transform.localPosition = Vector3.Scale(this.m_Adventure.m_Shadow.transform.localPosition, Vector3.forward);
		this.m_Adventure.SetHP(1f);
	}

	protected override void OnUpdate(float time)
	{
		if (time < 0.4f)
		{
			// Halfway through, at 0.2 s, half of the starting offset remains.
			base.transform.position = this.m_Pos + Vector3.Lerp(Vector3.Scale(this.m_Adventure.ScaleBase, new Vector3(300f, 0f, 0f)), Vector3.zero, time / 0.4f);
			if (this.m_Adventure == base.m_BattleWnd.m_Enemys[0])
			{
				base.m_BattleWnd.m_Background.uvRect = new Rect(time / 0.4f, 0f, 1f, 1f);
			}
		}
		else
		{
			if (this.m_Adventure == base.m_BattleWnd.m_Enemys[0])
			{
				base.m_BattleWnd.m_Background.uvRect = new Rect(0f, 0f, 1f, 1f);
				foreach (AdventurerControll adventurerControll in base.m_BattleWnd.m_Adventurers)
				{
					if (adventurerControll.gameObject.activeInHierarchy)
					{
						adventurerControll.Idle();
					}
				}
			}
			base.transform.position = this.m_Pos;
			UnityEngine.Object.Destroy(this);
		}
	}
}
