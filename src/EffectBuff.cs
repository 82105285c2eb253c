/*
 * Shows a unit's buff state as UI badges and particle effects attached to its AdventurerControll.
 * Each time the component is enabled, OnEnable reads m_Ar as a BuffResult and brings the display
 * in line with it. Attack and defence each get an icon, a remaining-rounds label and an up or down
 * arrow, cloned from templates on the parent BattleWnd. The Seal, Reduce and ResistUp flags each
 * spawn or retire a set of three particle systems. Retired systems stop emitting and go into m_GC.
 * OnUpdate then fades active particles in and retired ones out until time passes 0.8, destroys the
 * retired ones and disables itself. The component destroys itself once it shows nothing, and
 * OnDestroy removes whatever it still owns.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectBuff : EffectBase
{
	UISprite m_AtkIcon;
	UISprite m_ArrowAtk;
	/// <summary>
	/// Sign of the last nonzero attack change, true when positive; the next OnEnable compares
	/// against it to tell whether the existing arrow points the wrong way.
	/// </summary>
	bool m_AtkUp;
	UILabel m_AtkRound;

	UISprite m_DefIcon;
	UISprite m_ArrowDef;
	bool m_DefUp;
	UILabel m_DefRound;

	public HashSet<BattleAI.ActionResult> m_AttackResults = new HashSet<BattleAI.ActionResult>();

	/// <summary>
	/// Each array holds the three particle systems for one status flag; OnEnable fills them
	/// together when the flag is set and empties them together when it clears.
	/// </summary>
	private ParticleSystem[] m_Seal = new ParticleSystem[3];
	private ParticleSystem[] m_Reduce = new ParticleSystem[3];
	private ParticleSystem[] m_ResistUp = new ParticleSystem[3];

	/// <summary>
	/// Particle systems whose flag has cleared; they no longer emit, and OnUpdate fades them out
	/// and destroys them once time passes 0.8.
	/// </summary>
	private List<ParticleSystem> m_GC = new List<ParticleSystem>();

	protected override void OnUpdate(float time)
	{
		// Starts true, and any live badge, active particle system or still-fading retired one
		// clears it, so the component removes itself only when nothing of it remains visible.
		bool bSuicide = true;
		if (m_AtkIcon != null) bSuicide = false;
		if (m_ArrowAtk != null) bSuicide = false;
		if (m_AtkRound != null) bSuicide = false;

		if (m_DefIcon != null) bSuicide = false;
		if (m_ArrowDef != null) bSuicide = false;
		if (m_DefRound != null) bSuicide = false;

		// Alpha ramps linearly from 0 to 1 until time reaches 0.8; time 0.4 gives alpha 0.5, and
		// anything above 0.8 is opaque white.
		Color c = time > 0.8f ? Color.white : new Color(1, 1, 1, time / 0.8f);

		// Active particles are kept 60 units above the animation's transform at z -5 each frame
		// and take the fade-in colour through their shared material.
		if (m_Seal[0] != null)
		{
			m_Seal[0].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_Seal[0].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}
		if (m_Seal[1] != null)
		{
			m_Seal[1].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_Seal[1].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}
		if (m_Seal[2] != null)
		{
			m_Seal[2].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_Seal[2].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}

		if (m_Reduce[0] != null)
		{
			m_Reduce[0].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_Reduce[0].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}
		if (m_Reduce[1] != null)
		{
			m_Reduce[1].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_Reduce[1].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}
		if (m_Reduce[2] != null)
		{
			m_Reduce[2].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_Reduce[2].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}

		if (m_ResistUp[0] != null)
		{
			m_ResistUp[0].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_ResistUp[0].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}
		if (m_ResistUp[1] != null)
		{
			m_ResistUp[1].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_ResistUp[1].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}
		if (m_ResistUp[2] != null)
		{
			m_ResistUp[2].transform.position = m_Adventure.m_Animation.transform.position + new Vector3(0, 60, -5);
			m_ResistUp[2].renderer.sharedMaterial.color = c;
			bSuicide = false;
		}

		// Past 0.8, retired particles are destroyed and updates stop; re-enabling the component
		// runs OnEnable again, which resets m_fStartTime and so restarts the fade.
		if (time > 0.8f)
		{
			foreach (var go in m_GC)
			{
				if (go != null) Destroy(go.gameObject);
			}
			m_GC.Clear();

			enabled = false;

			// An EffectDead on the same object forces self-destruction even while badges or
			// particles remain, and OnDestroy then removes them.
			if (GetComponent<EffectDead>()) bSuicide = true;
		}
		else
		{
			foreach (var go in m_GC)
			{
				if (go == null) continue;

				// Retired particles fade out with alpha 1 - time/0.8, so time 0.2 gives 0.75;
				// renderer.material gives each renderer its own material instance, so this fade
				// does not change the shared material the active particles fade in on.
				go.renderer.material.color = new Color(1, 1, 1, 1 - time / 0.8f);
				bSuicide = false;
			}
		}

		if (bSuicide) Destroy(this);
	}

	void OnEnable()
	{
		// Recorded on every enable so OnUpdate measures its fade from the latest buff change.
		m_fStartTime = Time.time;

		// Both references are looked up only once and kept, so later enables reuse them.
		if (m_BattleWnd == null)
		{
			m_BattleWnd = NGUITools.FindInParents<BattleWnd>(gameObject);
		}

		if (m_Adventure == null)
		{
			m_Adventure = GetComponent<AdventurerControll>();
		}
		
		// Only a BuffResult drives the display; any other result leaves existing badges and
		// particles as they are.
		if (!(m_Ar is BattleAI.BuffResult)) return;
		BattleAI.BuffResult ar = (BattleAI.BuffResult)m_Ar;

		// The icon and rounds label exist only while Atk is nonzero: they are cloned when missing
		// and destroyed when Atk returns to zero.
		if (m_AtkIcon == null && ar.Atk != 0) m_AtkIcon = (UISprite)Instantiate(m_BattleWnd.m_CachedAtkIcon);
		else if (m_AtkIcon != null && ar.Atk == 0) Destroy(m_AtkIcon.gameObject);

		if (m_AtkRound == null && ar.Atk != 0) m_AtkRound = (UILabel)Instantiate(m_BattleWnd.m_CachedBuffLabel);
		else if (m_AtkRound != null && ar.Atk == 0) Destroy(m_AtkRound.gameObject);

		// An arrow that already exists is replaced when the sign flips, so a buff that goes from up
		// to down shows the down arrow.
		if (m_ArrowAtk != null && ar.Atk != 0 && (ar.Atk > 0) != m_AtkUp) { Destroy(m_ArrowAtk.gameObject); m_ArrowAtk = null; }
		// After any replacement above, a missing arrow is cloned as an up arrow for positive Atk
		// and a down arrow for negative Atk; zero destroys it.
		if (m_ArrowAtk == null && ar.Atk > 0) m_ArrowAtk = (UISprite)Instantiate(m_BattleWnd.m_CachedUpArrow);
		else if (m_ArrowAtk == null && ar.Atk < 0) m_ArrowAtk = (UISprite)Instantiate(m_BattleWnd.m_CachedDownArrow);
		else if (m_ArrowAtk != null && ar.Atk == 0) Destroy(m_ArrowAtk.gameObject);
		// A zero value leaves the stored sign untouched, since no arrow is shown then.
		if (ar.Atk != 0) m_AtkUp = ar.Atk > 0;

		// Defence badges follow the same rules as attack, driven by Def and m_DefUp.
		if (m_DefIcon == null && ar.Def != 0) m_DefIcon = (UISprite)Instantiate(m_BattleWnd.m_CachedDefIcon);
		else if (m_DefIcon != null && ar.Def == 0) Destroy(m_DefIcon.gameObject);

		if (m_DefRound == null && ar.Def != 0) m_DefRound = (UILabel)Instantiate(m_BattleWnd.m_CachedBuffLabel);
		else if (m_DefRound != null && ar.Def == 0) Destroy(m_DefRound.gameObject);

		if (m_ArrowDef != null && ar.Def != 0 && (ar.Def > 0) != m_DefUp) { Destroy(m_ArrowDef.gameObject); m_ArrowDef = null; }
		if (m_ArrowDef == null && ar.Def > 0) m_ArrowDef = (UISprite)Instantiate(m_BattleWnd.m_CachedUpArrow);
		else if (m_ArrowDef == null && ar.Def < 0) m_ArrowDef = (UISprite)Instantiate(m_BattleWnd.m_CachedDownArrow);
		else if (m_ArrowDef != null && ar.Def == 0) Destroy(m_ArrowDef.gameObject);
		if (ar.Def != 0) m_DefUp = ar.Def > 0;

		// Every live badge is parented to the adventurer in local space above it, attack on the
		// left (x -50 to -20) and defence on the right (x 20 to 50), so the badges move with the
		// unit.
		if (m_AtkIcon != null)
		{
			m_AtkIcon.transform.parent = m_Adventure.transform;
			m_AtkIcon.transform.localPosition = new Vector3(-50, 120, -1);
			m_AtkIcon.transform.localScale = new Vector3(33, 33, 1);
			m_AtkIcon.gameObject.SetActive(true);
		}

		if (m_AtkRound != null)
		{
			m_AtkRound.transform.parent = m_Adventure.transform;
			m_AtkRound.transform.localPosition = new Vector3(-20, 115, -2);
			m_AtkRound.gameObject.SetActive(true);
			// Rounds left are the stored round for the buff's current sign minus the battle's
			// action count; PosAtkRound 5 at Action 3 shows "2".
			m_AtkRound.text = ar.Atk > 0 ? (ar.PosAtkRound - m_BattleWnd.m_BattleAI.Action).ToString() : (ar.NegAtkRound - m_BattleWnd.m_BattleAI.Action).ToString();
		}

		if (m_ArrowAtk != null)
		{
			m_ArrowAtk.transform.parent = m_Adventure.transform;
			m_ArrowAtk.transform.localPosition = new Vector3(-20, 135, -1);
			m_ArrowAtk.transform.localScale = new Vector3(25, 12, 1);
			m_ArrowAtk.gameObject.SetActive(true);
		}

		if (m_DefIcon != null)
		{
			m_DefIcon.transform.parent = m_Adventure.transform;
			m_DefIcon.transform.localPosition = new Vector3(20, 120, -1);
			m_DefIcon.transform.localScale = new Vector3(33, 37, 1);
			m_DefIcon.gameObject.SetActive(true);
		}

		if (m_DefRound != null)
		{
			m_DefRound.transform.parent = m_Adventure.transform;
			m_DefRound.transform.localPosition = new Vector3(50, 115, -2);
			m_DefRound.gameObject.SetActive(true);
			m_DefRound.text = ar.Def > 0 ? (ar.PosDefRound - m_BattleWnd.m_BattleAI.Action).ToString() : (ar.NegDefRound - m_BattleWnd.m_BattleAI.Action).ToString();
		}

		if (m_ArrowDef != null)
		{
			m_ArrowDef.transform.parent = m_Adventure.transform;
			m_ArrowDef.transform.localPosition = new Vector3(50, 135, -1);
			m_ArrowDef.transform.localScale = new Vector3(25, 12, 1);
			m_ArrowDef.gameObject.SetActive(true);
		}

		// Each flag owns three particle prefabs loaded through GData.dataLoadManager. A missing
		// one is instantiated with its shared material fully transparent so OnUpdate can fade it
		// in. It is parented to the adventurer at the same offset OnUpdate keeps, and given a
		// ParticleScaler and this object's layer.
		if (ar.Seal)
		{
			if (m_Seal[0] == null)
			{
				m_Seal[0] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0135/par0135"))).GetComponent<ParticleSystem>();
				m_Seal[0].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_Seal[0].transform.parent = m_Adventure.transform;
				m_Seal[0].transform.localPosition = new Vector3(0, 60, -5);
				m_Seal[0].gameObject.AddComponent<ParticleScaler>();
				m_Seal[0].gameObject.layer = gameObject.layer;
				m_Seal[0].gameObject.SetActive(true);
			}
			if (m_Seal[1] == null)
			{
				m_Seal[1] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0136/par0136"))).GetComponent<ParticleSystem>();
				m_Seal[1].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_Seal[1].transform.parent = m_Adventure.transform;
				m_Seal[1].transform.localPosition = new Vector3(0, 60, -5);
				m_Seal[1].gameObject.AddComponent<ParticleScaler>();
				m_Seal[1].gameObject.layer = gameObject.layer;
				m_Seal[1].gameObject.SetActive(true);
			}
			if (m_Seal[2] == null)
			{
				m_Seal[2] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0137/par0137"))).GetComponent<ParticleSystem>();
				m_Seal[2].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_Seal[2].transform.parent = m_Adventure.transform;
				m_Seal[2].transform.localPosition = new Vector3(0, 60, -5);
				m_Seal[2].gameObject.AddComponent<ParticleScaler>();
				m_Seal[2].gameObject.layer = gameObject.layer;
				m_Seal[2].gameObject.SetActive(true);
			}
		}
		else if (!ar.Seal)
		{
			// Clearing the flag only stops emission, so particles already in flight finish; the
			// system moves to m_GC, where OnUpdate fades and removes it.
			if (m_Seal[0] != null)
			{
				m_Seal[0].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_Seal[0]);
				m_Seal[0] = null;
			}
			if (m_Seal[1] != null)
			{
				m_Seal[1].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_Seal[1]);
				m_Seal[1] = null;
			}
			if (m_Seal[2] != null)
			{
				m_Seal[2].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_Seal[2]);
				m_Seal[2] = null;
			}
		}

		// Reduce follows the same spawn and retire pattern as Seal, with its own three prefabs.
		if (ar.Reduce)
		{
			if (m_Reduce[0] == null)
			{
				m_Reduce[0] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0124/par0124"))).GetComponent<ParticleSystem>();
				m_Reduce[0].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_Reduce[0].transform.parent = m_Adventure.transform;
				m_Reduce[0].transform.localPosition = new Vector3(0, 60, -5);
				m_Reduce[0].gameObject.AddComponent<ParticleScaler>();
				m_Reduce[0].gameObject.layer = gameObject.layer;
				m_Reduce[0].gameObject.SetActive(true);
			}
			if (m_Reduce[1] == null)
			{
				m_Reduce[1] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0128/par0128"))).GetComponent<ParticleSystem>();
				m_Reduce[1].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_Reduce[1].transform.parent = m_Adventure.transform;
				m_Reduce[1].transform.localPosition = new Vector3(0, 60, -5);
				m_Reduce[1].gameObject.AddComponent<ParticleScaler>();
				m_Reduce[1].gameObject.layer = gameObject.layer;
				m_Reduce[1].gameObject.SetActive(true);
			}
			if (m_Reduce[2] == null)
			{
				m_Reduce[2] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0129/par0129"))).GetComponent<ParticleSystem>();
				m_Reduce[2].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_Reduce[2].transform.parent = m_Adventure.transform;
				m_Reduce[2].transform.localPosition = new Vector3(0, 60, -5);
				m_Reduce[2].gameObject.AddComponent<ParticleScaler>();
				m_Reduce[2].gameObject.layer = gameObject.layer;
				m_Reduce[2].gameObject.SetActive(true);
			}
		}
		else if (!ar.Reduce)
		{
			if (m_Reduce[0] != null)
			{
				m_Reduce[0].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_Reduce[0]);
				m_Reduce[0] = null;
			}
			if (m_Reduce[1] != null)
			{
				m_Reduce[1].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_Reduce[1]);
				m_Reduce[1] = null;
			}
			if (m_Reduce[2] != null)
			{
				m_Reduce[2].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_Reduce[2]);
				m_Reduce[2] = null;
			}
		}

		// ResistUp follows the same pattern with its own three prefabs.
		if (ar.ResistUp)
		{
			if (m_ResistUp[0] == null)
			{
				m_ResistUp[0] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0145/par0145"))).GetComponent<ParticleSystem>();
				m_ResistUp[0].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_ResistUp[0].transform.parent = m_Adventure.transform;
				m_ResistUp[0].transform.localPosition = new Vector3(0, 60, -5);
				m_ResistUp[0].gameObject.AddComponent<ParticleScaler>();
				m_ResistUp[0].gameObject.layer = gameObject.layer;
				m_ResistUp[0].gameObject.SetActive(true);
			}
			if (m_ResistUp[1] == null)
			{
				m_ResistUp[1] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0146/par0146"))).GetComponent<ParticleSystem>();
				m_ResistUp[1].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_ResistUp[1].transform.parent = m_Adventure.transform;
				m_ResistUp[1].transform.localPosition = new Vector3(0, 60, -5);
				m_ResistUp[1].gameObject.AddComponent<ParticleScaler>();
				m_ResistUp[1].gameObject.layer = gameObject.layer;
				m_ResistUp[1].gameObject.SetActive(true);
			}
			if (m_ResistUp[2] == null)
			{
				m_ResistUp[2] = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0147/par0147"))).GetComponent<ParticleSystem>();
				m_ResistUp[2].renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
				m_ResistUp[2].transform.parent = m_Adventure.transform;
				m_ResistUp[2].transform.localPosition = new Vector3(0, 60, -5);
				m_ResistUp[2].gameObject.AddComponent<ParticleScaler>();
				m_ResistUp[2].gameObject.layer = gameObject.layer;
				m_ResistUp[2].gameObject.SetActive(true);
			}
		}
		else if (!ar.ResistUp)
		{
			if (m_ResistUp[0] != null)
			{
				m_ResistUp[0].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_ResistUp[0]);
				m_ResistUp[0] = null;
			}
			if (m_ResistUp[1] != null)
			{
				m_ResistUp[1].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_ResistUp[1]);
				m_ResistUp[1] = null;
			}
			if (m_ResistUp[2] != null)
			{
				m_ResistUp[2].GetComponent<ParticleSystem>().enableEmission = false;
				m_GC.Add(m_ResistUp[2]);
				m_ResistUp[2] = null;
			}
		}
	}

	/// <summary>
	/// Removes every object this component created, including retired particles still in m_GC, so
	/// destroying the component from OnUpdate or elsewhere leaves none of its visuals behind.
	/// </summary>
	void OnDestroy()
	{
		if (m_AtkIcon != null) Destroy(m_AtkIcon.gameObject);
		if (m_ArrowAtk != null) Destroy(m_ArrowAtk.gameObject);
		if (m_AtkRound != null) Destroy(m_AtkRound.gameObject);
		if (m_DefIcon != null) Destroy(m_DefIcon.gameObject);
		if (m_ArrowDef != null) Destroy(m_ArrowDef.gameObject);
		if (m_DefRound != null) Destroy(m_DefRound.gameObject);

		foreach (var p in m_Seal) if (p != null) Destroy(p.gameObject);
		foreach (var p in m_Reduce) if (p != null) Destroy(p.gameObject);
		foreach (var p in m_ResistUp) if (p != null) Destroy(p.gameObject);

		foreach (var go in m_GC) if (go != null) Destroy(go.gameObject);
	}
}
