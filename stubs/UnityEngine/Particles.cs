// Stand-in for Unity's particle systems (ParticleSystem and the legacy ParticleEmitter, ParticleAnimator,
// ParticleRenderer, Particle): plain holders of their settings; no particle is emitted or drawn.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float lifetime, startLifetime;
		}

		Particle[] m_Particles = new Particle[0];
		readonly float m_StartTime = Time.time;

		public bool enableEmission { get; set; } = true;
		public bool loop { get; set; } = true;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public int particleCount { get { return m_Particles.Length; } }
		public bool isPlaying { get { return IsAlive(); } }

		/// <summary>A looping system lives on; another one for Unity's default duration and particle lifetime (5 s each).</summary>
		public bool IsAlive() { return loop || Time.time < m_StartTime + 10f; }
		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, m_Particles.Length);
			System.Array.Copy(m_Particles, particles, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size) { m_Particles = (Particle[])particles.Clone(); System.Array.Resize(ref m_Particles, size); }
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy, startEnergy;
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool useWorldSpace { get; set; }
		public Particle[] particles { get; set; } = new Particle[0];
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
	}

	public class ParticleRenderer : Renderer { }
}
