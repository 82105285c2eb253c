/*
 * Keeps world-space particles in step with their transform's scale. While enabled, a shader
 * keyword is switched on. Before each render, the centre, scale and camera matrices are passed to
 * the materials. Every frame, particle positions are rewritten about the transform.
 */
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
	Vector3 m_LastPos = Vector3.zero;
	Vector3 m_LastScale = Vector3.zero;

	void Start()
	{
		m_LastPos = transform.position;
		// Starting from one rather than zero means the first restore pass multiplies by one
		// instead of collapsing particles onto m_LastPos.
		m_LastScale = Vector3.one;
	}

	void OnEnable()
	{
		if(particleSystem != null)
		{
			// Using .materials works on per-renderer material instances, so the keyword stays off
			// other users of the shared material.
			foreach(var a in particleSystem.renderer.materials)
			{
				a.EnableKeyword("PARTICLE_SCALER");
			}
		}
		var pr = GetComponent<ParticleRenderer>();
		if(pr != null)
		{
			foreach(var a in pr.materials)
			{
				a.EnableKeyword("PARTICLE_SCALER");
			}
		}
	}

	void OnDisable()
	{
		if(particleSystem != null)
		{
			foreach(var a in particleSystem.renderer.materials)
			{
				a.DisableKeyword("PARTICLE_SCALER");
			}
		}
		var pr = GetComponent<ParticleRenderer>();
		if(pr != null)
		{
			foreach(var a in pr.materials)
			{
				a.DisableKeyword("PARTICLE_SCALER");
			}
		}
	}

	/// <summary>
	/// Particles seen last frame are first multiplied back by the old scale about the old position,
	/// then every particle is divided by the current scale about the current position. For example,
	/// at scale 2 a particle at centre+(4,0,0) is stored at +2, and the next frame restores it to
	/// +4 and divides it back to +2.
	/// </summary>
	void Update () 
	{
		if(particleSystem != null && particleSystem.simulationSpace == ParticleSystemSimulationSpace.World)
		{
			// A zero axis would divide by zero, so that frame is skipped and the last position and
			// scale are kept.
			if(transform.lossyScale.x != 0 && transform.lossyScale.y != 0 && transform.lossyScale.z != 0)
			{
				ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount];
				particleSystem.GetParticles(particles);
				for(int i = 0;i < particles.Length;i ++)
				{
					// A particle whose remaining lifetime still equals its start lifetime was
					// spawned this frame and has not been divided yet, so it skips the restore.
					if(particles[i].lifetime != particles[i].startLifetime)
					{
						particles[i].position = m_LastPos + Vector3.Scale(particles[i].position - m_LastPos, new Vector3(m_LastScale.x, m_LastScale.y, m_LastScale.z));
					}
					particles[i].position = transform.position + Vector3.Scale(particles[i].position - transform.position,
					                                                            new Vector3(1.0f / transform.lossyScale.x,
					                                                                        1.0f / transform.lossyScale.y,
					                                                                        1.0f / transform.lossyScale.z ));
				}
				particleSystem.SetParticles(particles, particles.Length);
				m_LastPos = transform.position;
				m_LastScale = transform.lossyScale;
			}
		}

		var pe = GetComponent<ParticleEmitter>();
		if(pe != null && pe.useWorldSpace)
		{
			if(transform.lossyScale.x != 0 && transform.lossyScale.y != 0 && transform.lossyScale.z != 0)
			{
				Particle[] particles = pe.particles;
				for(int i = 0;i < particles.Length;i ++)
				{
					// Legacy emitters mark a particle already seen the same way, by energy below
					// start energy.
					if(particles[i].energy < particles[i].startEnergy)
					{
						particles[i].position = m_LastPos + Vector3.Scale(particles[i].position - m_LastPos, new Vector3(m_LastScale.x, m_LastScale.y, m_LastScale.x));
					}
					particles[i].position = transform.position + Vector3.Scale(particles[i].position - transform.position,
					                                                            new Vector3(1.0f / transform.lossyScale.x,
					                                                                        1.0f / transform.lossyScale.y,
					                                                                        1.0f / transform.lossyScale.x ));
				}
				pe.particles = particles;
				m_LastPos = transform.position;
				m_LastScale = transform.lossyScale;
			}
		}
	}

	void OnWillRenderObject()
	{
		if(particleSystem != null)
		{
			foreach(var a in particleSystem.renderer.materials)
			{
				a.SetVector("_Center",transform.position);
				a.SetVector("_Scaling",transform.lossyScale);
				// Camera.current is the camera about to draw this object, so the view matrices are
				// set for each camera.
				a.SetMatrix("_Camera", Camera.current.worldToCameraMatrix);
				a.SetMatrix("_CameraInv", Camera.current.worldToCameraMatrix.inverse);
			}
		}
		ParticleRenderer pr = GetComponent<ParticleRenderer>();
		if(pr != null)
		{
			foreach(var b in pr.materials)
			{
				b.SetVector("_Center",transform.position);
				b.SetVector("_Scaling",transform.lossyScale);
				b.SetMatrix("_Camera", Camera.current.worldToCameraMatrix);
				b.SetMatrix("_CameraInv", Camera.current.worldToCameraMatrix.inverse);
			}
		}
	}
}
