/*
 * After 0.2 seconds, passes the shield result to the battle window once. For a nonzero
 * m_EffectType it also attaches a particle prefab to the adventurer, and it ends when that prefab
 * has no children left.
 */
using UnityEngine;

public class EffectShield : EffectBase
{
	private GameObject Par190;
	public int m_EffectType = 0;
	bool effectstart = false;

	protected override void OnStart()
	{
		if(m_EffectType == 0)
		{
			return;
		}
		else
		{
			Par190 = Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000d4")) as GameObject;
			Par190.transform.parent = m_Adventure.transform;
			NGUITools.SetLayer(Par190,m_Adventure.gameObject.layer);
			Par190.transform.localPosition = new Vector3(0,60,-100);
			Par190.SetActive(true);
		}
	}

	protected override void OnUpdate(float time)
	{
		if(time > 0.2f && !effectstart)
		{
			m_BattleWnd.UpdateShield((BattleAI.ShieldResult)m_Ar);
			// The flag limits UpdateShield to a single call.
			effectstart = true;
		}

		// Both the prefab and this effect go once every child of the prefab is gone.
		if(Par190 != null && Par190.transform.childCount <= 0)
		{
			Destroy(Par190);
			Destroy(this);
		}
		
	}
}
