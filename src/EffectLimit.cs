/*
 * Runs the visual side of a hero limit state in the battle window, timed on the real-time clock.
 * OnStart swaps the hero HP display, switches the battle camera to solid-colour clearing and adds
 * one particle effect. While the shared LimitResult flag is set, OnUpdate spawns further particles
 * in timed windows, fades the background out, cycles the camera colour and drains the HP bar over
 * 21 seconds. CancelLimit clears the flag and restarts the clock; it is called from outside or by
 * the timeout. OnUpdate then fades the background back in, removes the particles and destroys the
 * component, and OnDestroy restores the HP bar, HP text and camera clearing. Pause and Resume
 * bracket a pause so that elapsed time skips it.
 */
using System;
using UnityEngine;

public class EffectLimit : EffectBase
{
	/// <summary>
	/// Real-clock moment that elapsed time is measured from; CancelLimit resets it, and Resume
	/// pushes it later so paused spans are not counted.
	/// </summary>
	private float m_fRealStartTime;

	private ParticleSystem Par6000y;

	private GameObject Par6000v;

	private ParticleSystem Par188;

	private ParticleEmitter Par189;

	/// <summary>
	/// Random starting hue, in degrees, for the cycling camera background colour.
	/// </summary>
	private float m_BackgroundS;

	/// <summary>
	/// Zero when not paused; otherwise the real-clock time at which Pause was called, and while it
	/// is set OnUpdate stops writing the HP bar.
	/// </summary>
	private float m_PauseTime;

	/// <summary>
	/// When false, the 21-second timeout never ends the limit on its own.
	/// </summary>
	public bool m_CanCancelLimit = true;

	protected override void OnStart()
	{
		this.m_fRealStartTime = Time.realtimeSinceStartup;
		base.m_BattleWnd.m_HeroHPText.gameObject.SetActive(false);
		base.m_BattleWnd.m_HeroHP1.spriteName = "0318";
		base.m_BattleWnd.m_HeroHPSP.gameObject.SetActive(true);
		base.m_BattleWnd.m_HeroHPSP.enabled = true;
		// Solid-colour clearing lets the hue cycle in OnUpdate show behind the battle; OnDestroy
		// switches the camera back to Depth.
		GData.m_CameraBattle.camera.clearFlags = CameraClearFlags.SolidColor;
		this.m_BackgroundS = UnityEngine.Random.Range(0f, 360f);
		this.Par188 = ((GameObject)UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0188/par0188"))).GetComponent<ParticleSystem>();
		this.Par188.transform.parent = base.m_BattleWnd.m_FinishCollider.transform.parent;
		this.Par188.transform.position = new Vector3(0f, -400f, -1f);
		this.Par188.gameObject.layer = base.m_BattleWnd.m_FinishCollider.gameObject.layer;
		this.Par188.gameObject.AddComponent<ParticleScaler>();
	}

	public void Pause()
	{
		this.m_PauseTime = Time.realtimeSinceStartup;
	}

	public void Resume()
	{
		// Shifts the start by the paused span: paused at 10 s and resumed at 13 s moves the start
		// 3 s later, so elapsed time carries on from where it stopped.
		this.m_fRealStartTime += Time.realtimeSinceStartup - this.m_PauseTime;
		this.m_PauseTime = 0f;
	}

	public void CancelLimit()
	{
		(this.m_Ar as BattleAI.LimitResult).limit = false;
		// Restarting the clock lets the non-limit branch of OnUpdate fade the background back in
		// over 0.3 s before the component removes itself.
		this.m_fRealStartTime = Time.realtimeSinceStartup;
		base.m_BattleWnd.m_HeroHP1.spriteName = "0231";
		base.m_BattleWnd.m_HeroHPSP.gameObject.SetActive(false);
		base.m_BattleWnd.m_HeroHPSP.enabled = false;
		base.m_BattleWnd.m_Background.gameObject.SetActive(true);
	}

	protected void OnDestroy()
	{
		base.m_BattleWnd.SetHeroHPBar(base.m_BattleWnd.m_BattleAI.m_HerosHP);
		base.m_BattleWnd.m_HeroHPText.gameObject.SetActive(true);
		GData.m_CameraBattle.camera.clearFlags = CameraClearFlags.Depth;
		if (this.Par188 != null)
		{
			UnityEngine.Object.Destroy(this.Par188.gameObject);
			this.Par188 = null;
		}
		if (this.Par6000y != null)
		{
			UnityEngine.Object.Destroy(this.Par6000y.gameObject);
			this.Par6000y = null;
		}
		if (this.Par6000v != null)
		{
			UnityEngine.Object.Destroy(this.Par6000v.gameObject);
			this.Par6000v = null;
		}
	}

	protected override void OnUpdate(float time)
	{
		// The frame time passed in is replaced by real seconds since the start.
		time = Time.realtimeSinceStartup - this.m_fRealStartTime;
		if ((this.m_Ar as BattleAI.LimitResult).limit)
		{
			// Each effect is made once inside its window; the upper time bound stops a new one
			// being made if the reference later reads null.
			if (time >= 0.2f && this.Par189 == null && time < 0.5f)
			{
				this.Par189 = ((GameObject)UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0189/par0189"))).GetComponent<ParticleEmitter>();
				this.Par189.transform.parent = base.m_BattleWnd.m_BackgroundTrans.transform;
				this.Par189.gameObject.layer = GData.m_CameraTalk.gameObject.layer;
				this.Par189.transform.localPosition = new Vector3(0f, 0f, -10f);
				this.Par189.gameObject.AddComponent<ParticleScaler>();
				this.Par189.gameObject.SetActive(true);
			}
			if (time >= 0.3f && this.Par6000y == null && time < 5f)
			{
				this.Par6000y = ((GameObject)UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000y"))).GetComponent<ParticleSystem>();
				this.Par6000y.transform.parent = base.m_BattleWnd.m_BattleMainScreen;
				NGUITools.SetLayer(this.Par6000y.gameObject, base.m_BattleWnd.m_BattleMainScreen.gameObject.layer);
				ParticalAutoDestruct particalAutoDestruct = this.Par6000y.gameObject.AddComponent<ParticalAutoDestruct>();
				particalAutoDestruct.Partical = this.Par6000y;
				this.Par6000y.transform.localPosition = new Vector3(0f, 150f, 0f);
				this.Par6000y.gameObject.SetActive(true);
				this.Par6000y.loop = true;
				this.Par6000y.enableEmission = true;
			}
			if (time >= 0.3f && this.Par6000v == null)
			{
				this.Par6000v = (UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000v")) as GameObject);
				this.Par6000v.transform.parent = base.m_BattleWnd.m_BackgroundTrans.transform;
				this.Par6000v.transform.localPosition = new Vector3(0f, -90f, -10f);
				ParticleAnimator[] componentsInChildren = this.Par6000v.GetComponentsInChildren<ParticleAnimator>();
				foreach (ParticleAnimator particleAnimator in componentsInChildren)
				{
					particleAnimator.gameObject.layer = base.m_BattleWnd.m_BackgroundTrans.layer;
					particleAnimator.gameObject.AddComponent<ParticleScaler>();
					particleAnimator.autodestruct = true;
				}
			}
			// After 0.5 s the burst stops emitting, and its animator is set to remove the object
			// once its particles are gone.
			if (time > 0.5f && this.Par189 != null)
			{
				ParticleAnimator component = this.Par189.gameObject.GetComponent<ParticleAnimator>();
				component.autodestruct = true;
				this.Par189.emit = false;
			}
			if (time < 0.3f)
			{
				// Fades the background out: at 0.15 s the alpha is 1 − 0.15/0.3 = 0.5.
				base.m_BattleWnd.m_Background.alpha = 1f - time / 0.3f;
			}
			else
			{
				base.m_BattleWnd.m_Background.gameObject.SetActive(false);
			}
			// Hue turns 70 degrees a second from the random start: a start of 100 at 5 s gives
			// (100 + 350) % 360 = 90.
			GData.m_CameraBattle.camera.backgroundColor = TELRELIN.Utility.NewColor((this.m_BackgroundS + time * 70f) % 360f, 1f, 0.7f, 1f);
			if (this.m_PauseTime <= 0f)
			{
				if (time < 21f)
				{
					// Drains the bar linearly over 21 s, so at 10.5 s it shows 0.5.
					base.m_BattleWnd.SetHeroHPBar(1f - time / 21f);
				}
				else
				{
					base.m_BattleWnd.SetHeroHPBar(0f);
				}
			}
			if (this.m_CanCancelLimit && time >= 21f)
			{
				// Starts the window's own cancel coroutine, then resets this effect so the next
				// frame takes the fade-in branch.
				base.m_BattleWnd.StartCoroutine(base.m_BattleWnd.CancelLimit());
				this.CancelLimit();
			}
		}
		else
		{
			if (time < 0.3f)
			{
				base.m_BattleWnd.m_Background.alpha = time / 0.3f;
			}
			else
			{
				base.m_BattleWnd.m_Background.alpha = 1f;
			}
			if (this.Par6000y != null)
			{
				UnityEngine.Object.Destroy(this.Par6000y.gameObject);
				this.Par6000y = null;
			}
			if (this.Par6000v != null)
			{
				UnityEngine.Object.Destroy(this.Par6000v.gameObject);
				this.Par6000v = null;
			}
			if (this.Par189 != null)
			{
				UnityEngine.Object.Destroy(this.Par189.gameObject);
				this.Par189 = null;
			}
			if (time >= 0.3f)
			{
				// Once the fade-in is complete the component destroys itself, which runs
				// OnDestroy.
				UnityEngine.Object.Destroy(this);
			}
		}
	}
}
