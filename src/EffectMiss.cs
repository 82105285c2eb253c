/*
 * Plays a 0.2-second dodge in which the adventurer swings 40 units along x and back, rightward
 * when its owner index falls among the heroes and leftward otherwise, then returns to its stored
 * position and removes itself.
 */
using System;
using UnityEngine;

public class EffectMiss : EffectBase
{
	private Vector3 m_Pos;

	private Vector3 m_Dir;

	protected override void OnStart()
	{
		this.m_Pos = base.m_Adventure.transform.position;
		if (this.m_Ar.owner < base.m_BattleWnd.m_CreateBattle.heros.Length)
		{
			this.m_Dir = new Vector3(40f, 0f, 0f);
		}
		else
		{
			this.m_Dir = new Vector3(-40f, 0f, 0f);
		}
	}

	protected override void OnUpdate(float time)
	{
		if (time < 0.2f)
		{
			base.m_Adventure.transform.position = this.m_Pos + this.m_Dir * Mathf.Sin(time / 0.2f * 3.14159274f);
		}
		else
		{
			base.m_Adventure.transform.position = this.m_Pos;
			UnityEngine.Object.Destroy(this);
		}
	}
}
