/*
 * Starts the owner's puzzle cut-in coroutine on the owner's own controller and removes itself
 * after 0.6 seconds.
 */
using UnityEngine;

public class EffectPuzzle : EffectBase
{
	protected override void OnStart()
	{
		AdventurerControll ac = m_BattleWnd.GetControllByIndex(m_Ar.owner);
		// The coroutine runs on the controller, so it keeps going after this effect is destroyed.
		ac.StartCoroutine(ac.PuzzleCutin((m_Ar as BattleAI.PuzzleResult).magicdata));
	}
	
	protected override void OnUpdate(float time)
	{
		if(time > 0.6f)
		{
			Destroy(this);
		}
	}
}
