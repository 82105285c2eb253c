/*
 * Destroys its GameObject once its particle system is no longer alive. Without a particle system,
 * it removes only this component.
 */
using UnityEngine;

public class ParticleAutoDestructor : MonoBehaviour
{
	void LateUpdate()
	{
		if(particleSystem == null)
		{
			Destroy(this);
			return;
		}

		if(!particleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
