/*
 * Runs a 4×3 grid of rune tiles for a battle window, plus a four-tile preview row at indices
 * 12–15. The player presses a rune and drags to link neighbouring runes, and each link gets a
 * line, point, shine, particle and multiplier sprite. On release over the lower screen area, the
 * links become a bitmask order for BattleAI.LoadOrder. EliminateRune then collapses the board
 * while RunePartical flies effects to matching adventurers. ChangeRune retypes targeted runes.
 * Static flags and lists carry the shared state between these coroutines and per-rune input
 * handlers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkillOrderSet : MonoBehaviour
{

	private BattleWnd m_BattleWnd;
	/// <summary>
	/// Slot this rune occupies: 0–11 is the interactive grid (column = index % 4, row = index / 4)
	/// and 12–15 is the preview row. It must be set before Awake registers the rune, and
	/// EliminateRune rewrites it when runes fall.
	/// </summary>
	public int m_Index;

	/// <summary>
	/// Runes in the current drag chain, in link order. The last entry is the one whose line follows
	/// the pointer.
	/// </summary>
	private static  List<SkillOrderSet> g_LinkedRunes = new List<SkillOrderSet>();
	/// <summary>
	/// Maps slot index to the rune now in it. EliminateRune reorders it, so it can differ from the
	/// initial layout.
	/// </summary>
	public static  SkillOrderSet[] g_Runes = new SkillOrderSet[16];
	/// <summary>
	/// Fixed local positions of the 16 slots, captured in Awake from the initial layout. They
	/// belong to slots, not runes, so moved runes are placed with g_Pos[newIndex].
	/// </summary>
	public static  Vector3[] g_Pos = new Vector3[16];
	public UISprite m_Icon;
	private UISprite m_Line;
	private UISprite m_Point;
	private UISprite m_Shine;
	private UISprite m_Shine2;
	private UISprite m_Mult;
	private static  List<UISprite> g_Mult2s = new List<UISprite>();
	private static  List<UISprite> g_Shines = new List<UISprite>();
	private ParticleEmitter m_Par;
	/// <summary>
	/// Where the chain ended, in panel units. It is set on release and used as the start point of
	/// the particles RunePartical flies to adventurers.
	/// </summary>
	public static Vector3 m_FinalPosition;
	private int m_Type;
	/// <summary>
	/// Start times for the shine pulse and for the multiplier fade in Update.
	/// </summary>
	private float m_ShineTime;
	private float m_MultTime;
	/// <summary>
	/// Eliminating and Changing are raised while their coroutines animate. RuneFlying is raised
	/// during RunePartical. WaitTypeCal blocks RunePartical until EliminateRune has filled
	/// m_ATKType.
	/// </summary>
	private static bool m_Eliminating = false;
	private static bool m_Changing = false;
	private static bool m_RuneFlying = false;
	private static bool m_WaitTypeCal = false;
	public static Transform g_PopPanel = null;
	/// <summary>
	/// One flag per rune type 1–3, set when an eliminated rune had that type.
	/// </summary>
	private static bool[] m_ATKType = new bool[3];

	/// <summary>
	/// Write-only. It sets the type and icon sprite, for example type 3 gives "rune03", and resets
	/// scale to 160×160 for grid slots or 130×110 for preview slots.
	/// </summary>
	public int Type{
		set{
			this.m_Type = value;
			this.m_Icon.spriteName = "rune" + m_Type.ToString("00");
			if(m_Index < 12){
				transform.localScale = new Vector3(160, 160, transform.localScale.z);
			}else{
				transform.localScale = new Vector3(130, 110, transform.localScale.z);
			}
		}
	}

	/// <summary>
	/// Registers this rune in the static tables under m_Index, so every rune's index must be unique
	/// and in 0–15.
	/// </summary>
	void Awake(){
		g_Runes[m_Index] = this;
		g_Pos[m_Index] = this.transform.localPosition;
		this.m_BattleWnd = NGUITools.FindInParents<BattleWnd> (gameObject);
		this.m_Icon = GetComponent<UISprite> ();
	}

	void OnDestroy(){
		g_Runes[m_Index] = null;
	}

	/// <summary>
	/// Only empties the list; the sprites themselves are not destroyed here.
	/// </summary>
	public static void OnBattleWndDestroy(){
		g_Mult2s.Clear();
	}

	/// <summary>
	/// The shine alpha pulses between 0.8 and 1.0, repeating every 0.2 s, because |sin(πx/0.2)| has
	/// a 0.2 s period.
	/// </summary>
	void Update(){
		if(this.m_Shine != null){
			m_Shine.alpha = 0.8f + Mathf.Abs(Mathf.Sin((Time.time - m_ShineTime) * Mathf.PI / 0.2f)) * 0.2f;
		}
		if(this.m_Shine2 != null){
			if(this.m_Shine != null){
				m_Shine2.alpha = 0;
			}else{
				// With no shine, the second shine pulses between 0.15 and 0.3 over a 1.5 s period.
				m_Shine2.alpha = 0.15f + Mathf.Abs(Mathf.Sin((Time.time - m_ShineTime) * Mathf.PI / 1.5f)) * 0.15f;
			}
		}
		// The multiplier fades in over 0.2 s while this rune ends a chain of two or more.
		// Otherwise it fades out over 0.5 s from m_MultTime and is then destroyed.
		if(m_Mult != null){
			if(g_LinkedRunes.Count > 1 && g_LinkedRunes[g_LinkedRunes.Count - 1] == this){
				m_Mult.alpha = Mathf.Clamp01((Time.time - m_MultTime) / 0.2f);
			}else if(Time.time - m_MultTime < 0.5f){
				m_Mult.alpha = 1 - Mathf.Clamp01((Time.time - m_MultTime) / 0.5f);
			}else{
				Destroy(m_Mult.gameObject);
			}
		}
	}

	/// <summary>
	/// Preview slots (12+) ignore input. A press starts a chain with this rune. A release decides
	/// whether to submit it.
	/// </summary>
	void OnPress(bool press){
		if(m_Index >= 12)return;
		if (press) {
			// The touch ray is cut at the rune's z-plane, giving the point the new line stretches
			// toward.
			Ray r =m_BattleWnd.m_RuneCamera.camera.ScreenPointToRay(UICamera.currentTouch.pos);
			g_LinkedRunes.Add (this);
			g_LinkedRunes [g_LinkedRunes.Count - 1].UpdateLine (r.origin + r.direction * (transform.position.z - r.origin.z) / r.direction.z);
			transform.parent.GetComponent<UIPanel> ().Refresh ();
			// Click sounds rise with chain length: a two-link chain plays click02, and from eight
			// links on it stays at click08.
			if (g_LinkedRunes.Count < 8) {
				NGUITools.PlaySound(GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/click0" + g_LinkedRunes.Count));
			}else{
				NGUITools.PlaySound(GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/click08"));
			}
		}else{
			// Releasing with no chain does nothing; RaycastLastRune below also needs a non-empty
			// chain.
			if(g_LinkedRunes.Count <= 0)return;
			int LinkedCount = g_LinkedRunes.Count;
			int i = g_LinkedRunes[g_LinkedRunes.Count - 1].m_Index;
			float px = 0, py = 0;
			// Maps the last rune's column to an x offset and its row to a y offset. Example: index
			// 6 is column 2, row 1, giving (90, -380).
			if(i % 4 == 0)px = -270;
			else if(i % 4 == 1)px = -90;
			else if(i % 4 == 2)px = +90;
			else px = +270;
			if(i >= 8)py = -250;
			else if(i >= 4)py = -380;
			else py = -530;
			m_FinalPosition = new Vector3(px, py, 0);
			// Submits only if the pointer ends in the lower screen area; otherwise the chain is
			// discarded. The chain is cleared before LoadOrder in both branches.
			if(RaycastLastRune()){
				short on = GetCurrentRuneOrder();
				// Flag passed to SetEliminate: true only when the order mask is exactly 511 and
				// the first linked rune is not type 6.
				bool Eliminating = (on == (short)511 && g_LinkedRunes[0].m_Type != 6);
				ResetLinkRune();
				// Effects, coroutines and SaveOrder run only if LoadOrder accepts and its first
				// action result is a RuneResult. EliminateRune is started before RunePartical so
				// m_ATKType is filled first.
				if(m_BattleWnd.m_BattleAI.LoadOrder(on) && m_BattleWnd.m_BattleAI.m_ActionResules.Count > 0 && m_BattleWnd.m_BattleAI.m_ActionResules[0] is BattleAI.RuneResult){
					m_WaitTypeCal = false;
					if(m_BattleWnd.m_LinkTip != null && LinkedCount > 1){
						m_BattleWnd.m_LinkTip.gameObject.SetActive(true);
						// The tip sprite is named 249 + link count, so a three-link chain shows
						// "0252".
						m_BattleWnd.m_LinkTip.spriteName = (249 + LinkedCount).ToString("0000");
						m_BattleWnd.m_LinkTip.MakePixelPerfect();
						m_BattleWnd.m_LinkTip.transform.localScale *= 1.5f;
					}
					m_BattleWnd.StartCoroutine(EliminateRune(on, (m_BattleWnd.m_BattleAI.m_ActionResules[0] as BattleAI.RuneResult), m_BattleWnd.m_Adventurers));
					m_BattleWnd.StartCoroutine(RunePartical(m_BattleWnd.m_Adventurers));
					m_BattleWnd.StartCoroutine(m_BattleWnd.OnStart());
					m_BattleWnd.SaveOrder();
					m_BattleWnd.SetEliminate(Eliminating);
				}
			}else{
				ResetLinkRune();
			}
		}
	}

	/// <summary>
	/// Builds the set of types the next link may have. Type 5 is always allowed. An empty chain
	/// allows 1–4 and 6, and otherwise only the current type is allowed. A type is also added when
	/// the chain exactly matches the start of the bonus link.
	/// </summary>
	HashSet<int> GetAvailableRune(){
		List<int> runestack = new List<int>();
		foreach(SkillOrderSet a in g_LinkedRunes){
			if(a.m_Type == 5)
				continue;
			// Collapses the chain into its distinct type runs, ignoring type 5. Example: types
			// 1,1,5,2 become [1,2].
			if(runestack.Count == 0 || a.m_Type != runestack[runestack.Count - 1])
				runestack.Add(a.m_Type);
		}
		HashSet<int> ret = new HashSet<int>();
		ret.Add(5);
		if(runestack.Count > 0){
			ret.Add(runestack[runestack.Count - 1]);
		}else{
			ret.Add(1);
			ret.Add(2);
			ret.Add(3);
			ret.Add(4);
			ret.Add(6);
		}
		// Counts how many leading runs match the bonus link.
		int bi;
		for(bi = 0; bi < runestack.Count && bi < m_BattleWnd.m_BattleAI.GetBonusLink().Length; bi++){
			if(runestack[bi] != m_BattleWnd.m_BattleAI.GetBonusLink()[bi])
				break;
		}
		// The next bonus type is added only when every run matches and the bonus link has more
		// left. Example: bonus [1,2,3] with runs [1,2] also allows 3.
		if(bi > 0 && bi == runestack.Count && bi < m_BattleWnd.m_BattleAI.GetBonusLink().Length){
			ret.Add((int)m_BattleWnd.m_BattleAI.GetBonusLink()[bi]);
		}
		return ret;
	}

	/// <summary>
	/// Extends or shortens the chain as the pointer crosses grid runes, then stretches the last
	/// line to the pointer.
	/// </summary>
	void OnDrag(Vector2 delta){
		if(g_LinkedRunes.Count <= 0 || m_Index >= 12)
			return;
		Ray r = m_BattleWnd.m_RuneCamera.camera.ScreenPointToRay(UICamera.currentTouch.pos);
		HashSet<int> availableRunes = GetAvailableRune();
		for(int i = 0; i < 12; i++){
			RaycastHit rh;
			// Returning onto the second-to-last rune undoes the last link. Its visuals are
			// removed, its multiplier is left to fade via m_MultTime, and the new last rune's
			// multiplier is refreshed.
			if(g_LinkedRunes.Count > 1 && i == g_LinkedRunes[g_LinkedRunes.Count - 2].m_Index && g_Runes[i].collider.Raycast(r, out rh, float.MaxValue)){
				Destroy(g_LinkedRunes[g_LinkedRunes.Count - 1].m_Line.gameObject);
				Destroy(g_LinkedRunes[g_LinkedRunes.Count - 1].m_Point.gameObject);
				Destroy(g_LinkedRunes[g_LinkedRunes.Count - 1].m_Shine.gameObject);
				g_LinkedRunes[g_LinkedRunes.Count - 1].m_Par.emit = false;
				g_LinkedRunes[g_LinkedRunes.Count - 1].m_Par.GetComponent<ParticleAnimator>().autodestruct = true;
				g_LinkedRunes[g_LinkedRunes.Count - 1].m_Par = null;
				g_LinkedRunes[g_LinkedRunes.Count - 1].m_MultTime = Time.time;
				g_LinkedRunes.RemoveAt(g_LinkedRunes.Count - 1);
				g_LinkedRunes[g_LinkedRunes.Count - 1].UpdateMult();
				NGUITools.PlaySound(GData.dataLoadManager.LoadAsAudioClip("Data/snd" + (917 + g_LinkedRunes.Count)));
				break;
			}
			// Runes already in the chain have a line and are skipped, which also excludes the last
			// rune itself.
			if(g_Runes[i].m_Line != null)
				continue;
			if(!availableRunes.Contains(g_Runes[i].m_Type))
				continue;
			// Only the eight neighbours of the last rune qualify, diagonals included: row and
			// column may each differ by at most one.
			if(Mathf.Abs(g_LinkedRunes[g_LinkedRunes.Count - 1].m_Index / 4 - i / 4) > 1)continue;
			if(Mathf.Abs(g_LinkedRunes[g_LinkedRunes.Count - 1].m_Index % 4 - i % 4) > 1)continue;

			// The first qualifying rune under the pointer is linked. The old last line is fixed to
			// its centre before it is appended.
			if(g_Runes[i].collider.Raycast(r, out rh, float.MaxValue)){
				g_LinkedRunes[g_LinkedRunes.Count - 1].m_MultTime = Time.time;
				g_LinkedRunes[g_LinkedRunes.Count - 1].UpdateLine(g_Runes[i].transform.position);
				g_LinkedRunes.Add(g_Runes[i]);
				g_LinkedRunes[g_LinkedRunes.Count - 1].UpdateMult();
				if(g_LinkedRunes.Count < 8){
					NGUITools.PlaySound(GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/click0" + g_LinkedRunes.Count));
				}else{
					NGUITools.PlaySound(GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/click08"));
				}
				break;
			}
		}
		// Always runs, so the newest line follows the pointer even when nothing was linked this
		// frame.
		g_LinkedRunes[g_LinkedRunes.Count - 1].UpdateLine(r.origin + r.direction * (transform.position.z - r.origin.z) / r.direction.z);
		transform.parent.GetComponent<UIPanel>().Refresh();
	}

	/// <summary>
	/// Shows this rune's chain-length multiplier once the chain has two or more links. The sprite
	/// is created once, 60 units below the slot and pulled 220 units toward the camera.
	/// </summary>
	private void UpdateMult(){
		m_MultTime = Time.time;
		if(g_LinkedRunes.Count > 1 && m_Mult == null){
			m_Mult = Instantiate(m_BattleWnd.m_CachedMult) as UISprite;
			m_Mult.gameObject.layer = gameObject.layer;
			m_Mult.transform.parent = this.transform.parent;
			m_Mult.transform.localPosition = g_Pos[m_Index] - Vector3.up * 60.0f;
			m_Mult.transform.position += (m_BattleWnd.m_RuneCamera.transform.position - m_Mult.transform.position).normalized * 220;
		}
		if(m_Mult != null && g_LinkedRunes.Count > 1){
			// Same naming as the link tip: 249 + count, for example four links give "0253".
			m_Mult.spriteName = (249 + g_LinkedRunes.Count).ToString("0000");
			m_Mult.MakePixelPerfect();
			m_Mult.transform.localScale *= 1.5f;
		}
	}

	/// <summary>
	/// Creates this rune's point, line, shine and particle on first call, then points the line from
	/// the rune toward p. Each piece is pulled toward the rune camera by its own distance, which
	/// sets its depth order.
	/// </summary>
	private void UpdateLine(Vector3 p){
		if(m_Point == null){
			m_Point = Instantiate(m_BattleWnd.m_CachedPoint) as UISprite;
			m_Point.gameObject.layer = gameObject.layer;
			m_Point.transform.parent = this.transform.parent;
			m_Point.transform.localPosition = g_Pos[m_Index] + Vector3.up * 15;
			m_Point.transform.position += (m_BattleWnd.m_RuneCamera.transform.position - m_Point.transform.position).normalized * 50;
			// Type 6 uses fixed grey sprites; other types pick sprite 266 + type for the point and
			// 261 + type for the line.
			if(m_Type == 6){
				m_Point.spriteName = "0271";
				m_Point.color = new Color32(150, 150, 150, 255);
			}else{
				m_Point.spriteName = (266 + m_Type).ToString("0000");
				m_Point.color = Color.white;
			}
		}
		if(m_Line == null){
			m_Line = Instantiate(m_BattleWnd.m_CachedLine) as UISprite;
			m_Line.gameObject.layer = gameObject.layer;
			m_Line.transform.parent = this.transform.parent;
			m_Line.transform.localPosition = g_Pos[m_Index] + Vector3.up * 15;
			m_Line.transform.position += (m_BattleWnd.m_RuneCamera.transform.position - m_Line.transform.position).normalized * 40;
			if(m_Type == 6){
				m_Line.spriteName = "0266";
				m_Line.color = new Color32(150, 150, 150, 255);
			}else{
				m_Line.spriteName = (261 + m_Type).ToString("0000");
				m_Line.color = Color.white;
			}
		}
		// The target gets the same lift and camera pull as the point, so the line starts and ends
		// at matching depth.
		p += Vector3.up * 15;
		p += (m_BattleWnd.m_RuneCamera.transform.position - p).normalized * 50;
		// The line is a sprite stretched along x to the planar distance, with its z rotation set
		// from atan2 in degrees.
		this.m_Line.transform.localScale = new Vector3(Vector2.Distance(p, m_Line.transform.position), 26, 1);
		this.m_Line.transform.localRotation = Quaternion.Euler(0, 0, (Mathf.Atan2(p.y - m_Line.transform.position.y, p.x - m_Line.transform.position.x) / Mathf.PI) * 180);
		// Shine and particle are made only once per link, so repeated calls while dragging just
		// re-aim the line.
		if(this.m_Shine == null){
			m_ShineTime = Time.time;
			m_Shine = Instantiate(m_BattleWnd.m_CachedShine) as UISprite;
			m_Shine.spriteName = "rune" + m_Type.ToString("00") + "_2";
			m_Shine.MakePixelPerfect();
			m_Shine.gameObject.layer = gameObject.layer;
			m_Shine.transform.parent = this.transform.parent;
			m_Shine.transform.localScale = new Vector3(160, 160, m_Shine.transform.localScale.z);
			m_Shine.transform.localPosition = g_Pos[m_Index] + new Vector3(0, 30, 0);
			m_Shine.transform.position += (m_BattleWnd.m_RuneCamera.transform.position - m_Shine.transform.position).normalized * 5;
		}
		if(m_Par == null){
			m_Par = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0002/par0002"))).GetComponent<ParticleEmitter>();
			m_Par.gameObject.layer = gameObject.layer;
			m_Par.transform.parent = this.transform.parent;
		}
		m_Par.transform.localPosition = g_Pos[m_Index];
		m_Par.transform.position += (m_BattleWnd.m_RuneCamera.transform.position - m_Par.transform.position).normalized * 200;
	}

	/// <summary>
	/// 获得当前的行动顺序
	/// </summary>
	/// <returns>The current rune order.</returns>
	public static short GetCurrentRuneOrder(){
		// Sets one bit per linked rune index. Example: links at 0, 1 and 5 give 1 + 2 + 32 = 35.
		short on = 0;
		foreach(SkillOrderSet a in g_LinkedRunes){
			on |= (short)(1 << a.m_Index);
		}
		return on;
	}

	/// <summary>
	/// 重置连线
	/// </summary>
	public static void ResetLinkRune(){
		// Tears down every chain rune's visuals, letting particles finish through autodestruct,
		// and empties the chain. Multiplier sprites are left to fade in Update.
		foreach(SkillOrderSet a in g_LinkedRunes){
			if(a.m_Line != null){
				Destroy(a.m_Line.gameObject);
			}
			if(a.m_Point != null){
				Destroy(a.m_Point.gameObject);
			}
			if(a.m_Shine != null){
				Destroy(a.m_Shine.gameObject);
			}
			if(a.m_Par != null){
				a.m_Par.emit = false;
				a.m_Par.GetComponent<ParticleAnimator>().autodestruct = true;
				a.m_Par = null;
			}
		}
		g_LinkedRunes.Clear();
	}

	/// <summary>
	/// 检测最后一个符石是否在超域线上
	/// </summary>
	public static bool RaycastLastRune(){
		// Needs a non-empty chain. The result depends only on the pointer's y, not on the
		// temporary collider size.
		SkillOrderSet lr = g_LinkedRunes [g_LinkedRunes.Count - 1];
		(lr.collider as BoxCollider).size = new Vector3(240.0f / lr.transform.localScale.x, 240.0f / lr.transform.localScale.y, 1);
		// Rescales the pointer to a 1280-tall height centred at 0. Example: on a 720-high screen,
		// y 200 gives 355.6 − 640 = −284.4, which is below −140, so it returns true.
		float j = 1280.0f / Screen.height;
		Vector3 pos = Input.mousePosition;
		bool result = (pos.y * j - 640 < -140);
		(lr.collider as BoxCollider).size = Vector3.one;
		return result;
	}

	/// <summary>
	/// Animates retyping the target slots from a RuneResult. It waits for any elimination and the
	/// given delay, then plays effects, swaps types with a pop scale, and restores input.
	/// </summary>
	public static IEnumerator ChangeRune(BattleAI.RuneResult ar, float wait){
		if(ar.targets == null)
			yield break;
		m_Changing = true;
		foreach(UISprite m in g_Mult2s){
			Destroy(m.gameObject);
		}
		g_Mult2s.Clear();
		foreach(UISprite s in g_Shines){
			if(s != null){
				Destroy(s.gameObject);
			}
		}
		g_Shines.Clear();
		// Input is off and icons are grey for the whole animation; colliders return only for grid
		// slots at the end.
		for(int i = 0; i < g_Runes.Length; i++){
			g_Runes[i].collider.enabled = false;
			g_Runes[i].m_Icon.color = Color.gray;
		}
		float t = Time.time;
		// Holding here while m_Eliminating is set keeps retyping from overlapping a board
		// collapse.
		while(m_Eliminating || (Time.time - t < wait)){
			yield return null;
		}
		AudioClip acSwitch = GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/016b");
		if(acSwitch != null){
			NGUITools.PlaySound(acSwitch);
		}
		List<GameObject> pars = new List<GameObject>();
		foreach(int i in ar.targets){
			GameObject par = Instantiate(GData.dataLoadManager.LoadObject("Data/par/par0093/par0093")) as GameObject;
			pars.Add(par);
			par.transform.parent = g_Runes[0].transform.parent;
			par.transform.localPosition = g_Pos[i];
			par.transform.position += (g_Runes[0].m_BattleWnd.m_RuneCamera.transform.position - par.transform.position).normalized * 200;
			ParticleAnimator[] pas = par.GetComponentsInChildren<ParticleAnimator>();
			foreach(ParticleAnimator p in pas){
				p.gameObject.layer = g_Runes[0].gameObject.layer;
				p.gameObject.AddComponent<ParticleScaler>();
				p.autodestruct = true;
			}
		}
		yield return new WaitForSeconds(0.2f);
		foreach(int i in ar.targets){
			g_Runes[i].Type = ar.runes[i];
		}
		// Scaling by sin(x·(π − asin(a))) for x from 0 to 1 rises to 1 and ends at a. Grid runes
		// divide by 0.8, overshooting to 1.25 and settling at 1. Preview runes end at 0.667 before
		// the snap below.
		float xs667 = Mathf.PI - Mathf.Asin(0.667f);
		float xs800 = Mathf.PI - Mathf.Asin(0.8f);
		t = Time.time;
		while(Time.time - t < 0.4f){
			foreach(int i in ar.targets){
				if(i < 12)
					g_Runes[i].transform.localScale = new Vector3(160, 160, g_Runes[i].transform.localScale.z) * Mathf.Sin((Time.time - t) / 0.4f * xs800) / 0.8f;
				else
					g_Runes[i].transform.localScale = new Vector3(130, 110, g_Runes[i].transform.localScale.z) * Mathf.Sin((Time.time - t) / 0.4f * xs667);
			}
			yield return null;
		}
		foreach(int i in ar.targets){
			if(i < 12)
				g_Runes[i].transform.localScale = new Vector3(160, 160, g_Runes[i].transform.localScale.z);
			else
				g_Runes[i].transform.localScale = new Vector3(130, 110, g_Runes[i].transform.localScale.z);
		}
		// Only the 12 grid slots read ar.multiply.
		for(int i = 0; i < 12; i++){
			g_Runes[i].SetMult2(ar.multiply[i]);
		}
		// Each particle root counts as finished when it has no children left after autodestruct.
		// Finished roots are destroyed, and the loop waits a frame while any root still has
		// children.
		bool parsPlaying = true;
		while(parsPlaying){
			parsPlaying = false;
			foreach(GameObject go in pars){
				if(go == null)continue;
				if(go.transform.childCount > 0){
					parsPlaying = true;
					break;
				}
				Destroy(go);
			}
			if(parsPlaying)
				yield return null;
		}
		for(int i = 0; i < g_Runes.Length; i++){
			g_Runes[i].collider.enabled = (i < 12);
			g_Runes[i].m_Icon.color = Color.white;
		}
		m_Changing = false;
	}

	public void SetMult2(int mult2){
	}

	public static bool Eliminating{
		get{return m_Eliminating;}
	}

	public static bool Changing{
		get{return m_Changing;}
	}

	public static bool RuneFlying{
		get{return m_RuneFlying;}
	}

	/// <summary>
	/// Collapses the board after a chain: linked runes leave their column and re-enter from above,
	/// and runes above them fall. It also records attacked types and animates the moves. order is
	/// the bitmask from GetCurrentRuneOrder.
	/// </summary>
	public static IEnumerator EliminateRune(short order, BattleAI.RuneResult ar, AdventurerControll[] Adventures){
		foreach(UISprite m in g_Mult2s){
			Destroy(m.gameObject);
		}
		g_Mult2s.Clear();
		foreach(UISprite s in g_Shines){
			if(s != null){
				Destroy(s.gameObject);
			}
		}
		g_Shines.Clear();
		// A 28-slot scratch array lets removed runes be stacked above row 3 (slots 16+) before
		// every column is shifted down together.
		SkillOrderSet[] oldarr = g_Runes;
		g_Runes = new SkillOrderSet[oldarr.Length + 12];
		int[] colcount = new int[4];
		m_Eliminating = true;
		m_ATKType[0] = false;
		m_ATKType[1] = false;
		m_ATKType[2] = false;
		// Ascending order makes colcount[col] the number of removed runes below i in its column.
		// Kept runes drop by that many rows, and removed ones stack in the scratch rows.
		for(int i = 0; i < oldarr.Length; i++){
			if((order & (1 << i)) != 0){
				oldarr[i].m_Index = oldarr.Length + colcount[i % 4] * 4 + i % 4;
				colcount[i % 4]++;
				if(oldarr[i].m_Type < 4 && oldarr[i].m_Type > 0){
					m_ATKType[oldarr[i].m_Type - 1] = true;
				}
			}else{
				oldarr[i].m_Index -= colcount[i % 4] * 4;
			}
			g_Runes[oldarr[i].m_Index] = oldarr[i];
		}
		m_WaitTypeCal = true;
		// Shifts the scratch rows down by each column's removal count. Example for column 0 with 0
		// and 8 linked: 4 goes to 0, 12 to 4, old 0 to 8, and old 8 to 12.
		for(int i = oldarr.Length; i < g_Runes.Length; i++){
			if(g_Runes[i] == null)continue;
			g_Runes[i - colcount[i % 4] * 4] = g_Runes[i];
			g_Runes[i].m_Index = i - colcount[i % 4] * 4;
		}
		// The array goes back to 16 slots; every slot is filled again by the shifts above.
		Array.Resize(ref g_Runes, oldarr.Length);
		for(int i = 0; i < g_Runes.Length; i++){
			g_Runes[i].collider.enabled = false;
			g_Runes[i].m_Icon.color = Color.gray;
		}
		List<GameObject> pars = new List<GameObject>();
		for(int i = 0; i < 12; i++){
			if((order & (1 << i)) == 0)continue;
			GameObject par = Instantiate(GData.dataLoadManager.LoadObject("Data/par/par6000/6000zg1")) as GameObject;
			pars.Add(par);
			par.transform.parent = g_Runes[0].transform.parent;
			par.transform.localPosition = g_Pos[i];
			par.transform.position += (g_Runes[0].m_BattleWnd.m_RuneCamera.transform.position - par.transform.position).normalized * 200;
			ParticleAnimator[] pas = par.GetComponentsInChildren<ParticleAnimator>();
			foreach(ParticleAnimator p in pas){
				p.gameObject.layer = g_Runes[0].gameObject.layer;
				p.autodestruct = true;
			}
		}
		float t = Time.time;
		// Removed runes shrink over 0.2 s. The 1.5 factor makes Lerp reach zero at about 0.13 s.
		while(Time.time - t < 0.2f){
			for(int i = 0; i < 12; i++){
				if((order & (1 << i)) == 0)continue;
				oldarr[i].transform.localScale = Vector3.Lerp(new Vector3(160, 160, oldarr[i].transform.localScale.z), Vector3.zero, (Time.time - t) / 0.2f * 1.5f);
			}
			yield return null;
		}
		// New types come from ar.runes by final slot, so any reused rune gets its new appearance
		// here.
		for(int i = 0; i < g_Runes.Length; i++){
			g_Runes[i].Type = ar.runes[i];
		}
		float xs667 = Mathf.PI - Mathf.Asin(0.667f);
		t = Time.time;
		// The fall phase lasts 0.1 s per rune removed from the busiest column. Moved runes ease in
		// from an offset of one row spacing, and removed runes now in the preview row regrow.
		while(Time.time - t < 0.1f * Mathf.Max(colcount)){
			for(int i = 0; i < oldarr.Length; i++){
				if(oldarr[i].m_Index >= 12 && (order & (1 << i)) != 0){
					oldarr[i].transform.localPosition = g_Pos[oldarr[i].m_Index];
					if(Time.time - t < 0.4f){
						oldarr[i].transform.localScale = new Vector3(160, 160, oldarr[i].transform.localScale.z) * Mathf.Sin((Time.time - t) / 0.4f * xs667);
					}
				}else if(i > oldarr[i].m_Index && Time.time - t < 0.1f * (i - oldarr[i].m_Index) / 3f){
					oldarr[i].transform.localPosition = g_Pos[oldarr[i].m_Index] + (g_Pos[4] - g_Pos[0]) * Mathf.Cos((Time.time - t) * 3 / 0.1f / (i - oldarr[i].m_Index) * Mathf.PI / 2);
				}else if(i < oldarr[i].m_Index && Time.time - t < 0.1f * colcount[i % 4]){
					oldarr[i].transform.localPosition = g_Pos[oldarr[i].m_Index] + (g_Pos[4] - g_Pos[0]) * Mathf.Cos((Time.time - t) / 0.1f / colcount[i % 4] * Mathf.PI / 2);
				}else{
					oldarr[i].transform.localPosition = g_Pos[oldarr[i].m_Index];
				}
			}
			// Preview-slot runes that moved down grow from about two thirds to full 130×110 in the
			// first 0.1 s.
			for(int i = 12; i < oldarr.Length; i++){
				if(i > oldarr[i].m_Index && Time.time - t < 0.1f){
					oldarr[i].transform.localScale = Vector3.Scale(new Vector3(130, 110, oldarr[i].transform.localScale.z), Vector3.one * ((Time.time - t) / 0.1f / 3f + 0.666f));
				}
			}
			yield return null;
		}
		for(int i = 0; i < g_Runes.Length; i++){
			g_Runes[i].transform.localPosition = g_Pos[i];
		}
		// Continues the regrow of removed runes now at 12+ until 0.4 s from the fall start.
		while(Time.time - t < 0.4f){
			for(int i = 0; i < oldarr.Length; i++){
				if((order & (1 << i)) == 0 || oldarr[i].m_Index < 12)continue;
				oldarr[i].transform.localScale = new Vector3(160, 160, oldarr[i].transform.localScale.z) * Mathf.Sin((Time.time - t) / 0.4f * xs667);
			}
			yield return null;
		}
		foreach(GameObject p in pars){
			Destroy(p);
		}
		for(int i = 0; i < g_Runes.Length; i++){
			if(i < 12)
				g_Runes[i].transform.localScale = new Vector3(160, 160, g_Runes[i].transform.localScale.z);
			else
				g_Runes[i].transform.localScale = new Vector3(130, 110, g_Runes[i].transform.localScale.z);
			g_Runes[i].collider.enabled = (i < 12);
			g_Runes[i].SetMult2(ar.multiply[i]);
		}
		// The collapse is done for ChangeRune, but icons stay grey until the rune camera is
		// enabled and no retype runs.
		m_Eliminating = false;
		while(!g_Runes[0].m_BattleWnd.m_RuneCamera.enabled || m_Changing){
			yield return null;
		}
		for(int i = 0; i < g_Runes.Length; i++){
			g_Runes[i].m_Icon.color = Color.white;
		}
	}

	/// <summary>
	/// Flies an effect from m_FinalPosition to 50 units above each adventurer whose type 1–3 was in
	/// the elimination. It waits for all effects to finish, then destroys them and clears the
	/// flags.
	/// </summary>
	private static IEnumerator RunePartical(AdventurerControll[] Adventures){
		m_RuneFlying = true;
		// m_ATKType is valid only after EliminateRune has set m_WaitTypeCal.
		while(!m_WaitTypeCal){
			yield return null;
		}
		List<EffectRuneParticle> ERPs = new List<EffectRuneParticle>();
		for(int i = 0; i < Adventures.Length; i++){
			int Type = Adventures[i].m_cType;
			if(Type < 1 || Type > 3)continue;
			if(!(m_ATKType[Type-1]))continue;
			// Types 1, 2 and 3 pick the r, b and y effect prefabs.
			string ParPath = "Data/par/par6000/6000zr2";
			if(Type == 2)
				ParPath = "Data/par/par6000/6000zb2";
			else if(Type == 3)
				ParPath = "Data/par/par6000/6000zy2";
			GameObject Par = GData.dataLoadManager.LoadObject(ParPath);
			if(Par != null){
				Par = Instantiate(Par) as GameObject;
				Par.transform.parent = g_PopPanel;
				NGUITools.SetLayer(Par,g_PopPanel.gameObject.layer);
				Par.transform.localPosition = m_FinalPosition;
				Par.gameObject.name = Par.ToString();
				EffectRuneParticle ERP = Par.AddComponent<EffectRuneParticle>();
				ERP.m_StartPos = m_FinalPosition;
				// The adventurer's world position is converted into g_PopPanel space, so start and
				// end share one frame.
				ERP.m_EndPos = g_PopPanel.InverseTransformPoint(Adventures[i].transform.position);
				ERP.m_EndPos = new Vector3(ERP.m_EndPos.x, ERP.m_EndPos.y + 50,0);
				ERPs.Add(ERP);
				foreach(ParticleSystem ps in Par.GetComponentsInChildren<ParticleSystem>()){
					ps.gameObject.AddComponent<ParticleScaler>();
				}
			}
		}
		int Count = 0;
		// A disabled EffectRuneParticle counts as done and its emission is turned off. The loop
		// ends once all are done, and at once when none were spawned.
		while(Count < ERPs.Count){
			Count = 0;
			foreach(EffectRuneParticle ERP in ERPs){	
				if(!ERP.enabled){
					Count++;
					foreach(ParticleSystem ps in ERP.gameObject.GetComponentsInChildren<ParticleSystem>()){
						if(ps.enableEmission){
							ps.enableEmission = false;
						}
					}
				}
			}
			yield return null;
		}

		foreach(EffectRuneParticle ERP in ERPs){	
			if(ERP.gameObject != null){
				Destroy(ERP.gameObject);
			}
		}
		ERPs.Clear();
		m_RuneFlying = false;
        m_WaitTypeCal = false;
		yield break;
	}
}
