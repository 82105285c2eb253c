/*
 * Shows a row of two to four rune icons and animates it. The row slides into place, then each rune
 * is marked in turn. SetData destroys the previous icons, resizes the background and line to fit
 * the new count, and clones and positions a rune sprite plus a background sprite for each value.
 * It starts Run only when no icons existed before the call. Run hides the runes and tweens the row
 * to a target set by the count, then reveals each rune under a one-shot mark animation, waiting
 * for each animation to finish.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BonusLink : MonoBehaviour
{

	public GameObject m_BG;
	public GameObject m_Line;
	public TweenPosition m_BonusLinkTP;
	/// <summary>
	/// Template that is cloned once per rune; the clones are parented to this object and tracked in
	/// m_Runes.
	/// </summary>
	public UISprite m_CachedRune;
	public UISprite m_CachedRuneBG;
	public UISpriteAnimation m_CachedRuneMark;
	public BattleWnd m_BattleWnd;
	/// <summary>
	/// Set true when Run starts and false when Run ends, or when SetData receives a length it
	/// cannot lay out.
	/// </summary>
	private bool m_Running;
	/// <summary>
	/// Holds the latest mark clone so that SetData can destroy it when it hides the row.
	/// </summary>
	private UISpriteAnimation m_RuneMark;
	private List< UISprite > m_Runes = new List< UISprite >();
	private List< UISprite > m_RuneBGs = new List< UISprite >();

	public void SetData( uint[] BonusLinks )
	{
		// The previous count is captured before clearing because it decides whether to start Run.
		// Replacing existing icons swaps them in place without replaying the slide-in.
		int uCount = m_Runes.Count;
		for ( int i = 0; i < uCount; ++i )
			UnityEngine.Object.Destroy( m_Runes[ i ].gameObject );
		m_Runes.Clear();
		
		for ( int i = 0; i < m_RuneBGs.Count; ++i )
			UnityEngine.Object.Destroy( m_RuneBGs[ i ].gameObject );
		m_RuneBGs.Clear();
		
		// Each supported length uses its own layout: four, three or two runes. Any other length
		// falls through to the hide branch.
		if ( BonusLinks.Length == 4 )
		{
			gameObject.SetActive( true );
			// For four runes the background is 450 wide and the line is 360 wide. Only x scale
			// changes; y and z are kept.
			m_BG.transform.localScale = new Vector3( 450f, m_BG.transform.localScale.y, m_BG.transform.localScale.z );
			m_Line.transform.localScale = new Vector3( 360f, m_Line.transform.localScale.y, m_Line.transform.localScale.z );
			
			UISprite Rune00 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune00.gameObject.transform.parent = transform;
			Rune00.gameObject.SetActive( true );
			// The sprite name is "rune0" followed by the value, so a value of 2 gives "rune02".
			// Run gives a matching mark prefix only to the names rune01 through rune04.
			Rune00.spriteName = "rune0" + BonusLinks[ 0 ].ToString();
			// The four runes sit at x -150, -50, 50 and 150, spaced 100 apart and centred on zero.
			// Each rune is at z -3, its background at z -2, and the mark at z -4, so the rune
			// draws in front of its background and the mark in front of the rune.
			Rune00.gameObject.transform.localPosition = new Vector3( -150f, 0f, -3f );
			m_Runes.Add( Rune00 );
			
			UISprite Rune00BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune00BG.gameObject.transform.parent = transform;
			Rune00BG.gameObject.SetActive( true );
			Rune00BG.gameObject.transform.localPosition = new Vector3( -150f, 0f, -2f );
			m_RuneBGs.Add( Rune00BG );
			
			UISprite Rune01 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune01.gameObject.transform.parent = transform;
			Rune01.gameObject.SetActive( true );
			Rune01.spriteName = "rune0" + BonusLinks[ 1 ].ToString();
			Rune01.gameObject.transform.localPosition = new Vector3( -50f, 0f, -3f );
			m_Runes.Add( Rune01 );
			
			UISprite Rune01BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune01BG.gameObject.transform.parent = transform;
			Rune01BG.gameObject.SetActive( true );
			Rune01BG.gameObject.transform.localPosition = new Vector3( -50f, 0f, -2f );
			m_RuneBGs.Add( Rune01BG );
			
			UISprite Rune02 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune02.gameObject.transform.parent = transform;
			Rune02.gameObject.SetActive( true );
			Rune02.spriteName = "rune0" + BonusLinks[ 2 ].ToString();
			Rune02.gameObject.transform.localPosition = new Vector3( 50f, 0f, -3f );
			m_Runes.Add( Rune02 );
			
			UISprite Rune02BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune02BG.gameObject.transform.parent = transform;
			Rune02BG.gameObject.SetActive( true );
			Rune02BG.gameObject.transform.localPosition = new Vector3( 50f, 0f, -2f );
			m_RuneBGs.Add( Rune02BG );
			
			UISprite Rune03 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune03.gameObject.transform.parent = transform;
			Rune03.gameObject.SetActive( true );
			Rune03.spriteName = "rune0" + BonusLinks[ 3 ].ToString();
			Rune03.gameObject.transform.localPosition = new Vector3( 150f, 0f, -3f );
			m_Runes.Add( Rune03 );
			
			UISprite Rune03BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune03BG.gameObject.transform.parent = transform;
			Rune03BG.gameObject.SetActive( true );
			Rune03BG.gameObject.transform.localPosition = new Vector3( 150f, 0f, -2f );
			m_RuneBGs.Add( Rune03BG );
			
			// Starts the slide-in only when the previous call left no runes. Otherwise the running
			// or finished sequence is not restarted.
			if( uCount == 0 )
				StartCoroutine( Run() );
		}
		else if( BonusLinks.Length == 3 )
		{
			gameObject.SetActive( true );
			// For three runes the background is 330 and the line is 230. The runes sit at x -120,
			// 0 and 120.
			m_BG.transform.localScale = new Vector3( 330f, m_BG.transform.localScale.y, m_BG.transform.localScale.z );
			m_Line.transform.localScale = new Vector3( 230f, m_Line.transform.localScale.y, m_Line.transform.localScale.z );
			
			UISprite Rune00 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune00.gameObject.transform.parent = transform;
			Rune00.gameObject.SetActive( true );
			Rune00.spriteName = "rune0" + BonusLinks[ 0 ].ToString();
			Rune00.gameObject.transform.localPosition = new Vector3( -120f, 0f, -3f );
			m_Runes.Add( Rune00 );
			
			UISprite Rune00BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune00BG.gameObject.transform.parent = transform;
			Rune00BG.gameObject.SetActive( true );
			Rune00BG.gameObject.transform.localPosition = new Vector3( -120f, 0f, -2f );
			m_RuneBGs.Add( Rune00BG );
			
			UISprite Rune01 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune01.gameObject.transform.parent = transform;
			Rune01.gameObject.SetActive( true );
			Rune01.spriteName = "rune0" + BonusLinks[ 1 ].ToString();
			Rune01.gameObject.transform.localPosition = new Vector3( 0f, 0f, -3f );
			m_Runes.Add( Rune01 );
			
			UISprite Rune01BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune01BG.gameObject.transform.parent = transform;
			Rune01BG.gameObject.SetActive( true );
			Rune01BG.gameObject.transform.localPosition = new Vector3( 0f, 0f, -2f );
			m_RuneBGs.Add( Rune01BG );
			
			UISprite Rune02 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune02.gameObject.transform.parent = transform;
			Rune02.gameObject.SetActive( true );
			Rune02.spriteName = "rune0" + BonusLinks[ 2 ].ToString();
			Rune02.gameObject.transform.localPosition = new Vector3( 120f, 0f, -3f );
			m_Runes.Add( Rune02 );
			
			UISprite Rune02BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune02BG.gameObject.transform.parent = transform;
			Rune02BG.gameObject.SetActive( true );
			Rune02BG.gameObject.transform.localPosition = new Vector3( 120f, 0f, -2f );
			m_RuneBGs.Add( Rune02BG );
			
			if( uCount == 0 )
				StartCoroutine( Run() );
		}
		else if( BonusLinks.Length == 2 )
		{
			gameObject.SetActive( true );
			// For two runes the background is 220 and the line is 120. The runes sit at x -65 and
			// 65.
			m_BG.transform.localScale = new Vector3( 220f, m_BG.transform.localScale.y, m_BG.transform.localScale.z );
			m_Line.transform.localScale = new Vector3( 120f, m_Line.transform.localScale.y, m_Line.transform.localScale.z );
			
			UISprite Rune00 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune00.gameObject.transform.parent = transform;
			Rune00.gameObject.SetActive( true );
			Rune00.spriteName = "rune0" + BonusLinks[ 0 ].ToString();
			Rune00.gameObject.transform.localPosition = new Vector3( -65f, 0f, -3f );
			m_Runes.Add( Rune00 );
			
			UISprite Rune00BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune00BG.gameObject.transform.parent = transform;
			Rune00BG.gameObject.SetActive( true );
			Rune00BG.gameObject.transform.localPosition = new Vector3( -65f, 0f, -2f );
			m_RuneBGs.Add( Rune00BG );
			
			UISprite Rune01 = UnityEngine.Object.Instantiate( m_CachedRune ) as UISprite;
			Rune01.gameObject.transform.parent = transform;
			Rune01.gameObject.SetActive( true );
			Rune01.spriteName = "rune0" + BonusLinks[ 1 ].ToString();
			Rune01.gameObject.transform.localPosition = new Vector3( 65f, 0f, -3f );
			m_Runes.Add( Rune01 );
			
			UISprite Rune01BG = UnityEngine.Object.Instantiate( m_CachedRuneBG ) as UISprite;
			Rune01BG.gameObject.transform.parent = transform;
			Rune01BG.gameObject.SetActive( true );
			Rune01BG.gameObject.transform.localPosition = new Vector3( 65f, 0f, -2f );
			m_RuneBGs.Add( Rune01BG );
			
			if( uCount == 0 )
				StartCoroutine( Run() );
		}
		else
		{
			// Reached for lengths 0, 1 or above 4. The old runes were already destroyed above, so
			// this branch also removes any mark in flight and hides the whole row.
			m_Running = false;
			if ( m_RuneMark != null )
				Destroy( m_RuneMark.gameObject );
			gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// True while the slide-in and rune-marking sequence is in progress.
	/// </summary>
	public bool Running
	{
		get{ return m_Running; }
	}

	private IEnumerator Run()
	{
		m_Running = true;
		// Runes start hidden so that each one appears only when its mark animation begins.
		for ( int i = 0; i < m_Runes.Count; ++i )
			m_Runes[ i ].gameObject.SetActive( false );
		
		// The tween is reset and the row placed at x 595 before the target is chosen. Four runes
		// end at x 110, three at 180 and two at 200, with y kept at 535.
		m_BonusLinkTP.Reset();
		transform.localPosition = new Vector3( 595f, 535f, 0f );
		if ( m_Runes.Count == 4 )
			m_BonusLinkTP.to = new Vector3( 110f, 535f, 0f );
		else if ( m_Runes.Count == 3 )
			m_BonusLinkTP.to = new Vector3( 180f, 535f, 0f );
		else if( m_Runes.Count == 2 )
			m_BonusLinkTP.to = new Vector3( 200f, 535f, 0f );
		gameObject.SetActive( true );
		m_BonusLinkTP.enabled = true;
		// Enabling the tween starts it. The loop yields one frame at a time until the tween's
		// enabled flag turns false.
		while ( m_BonusLinkTP.enabled )
			yield return null;
		
		for ( int i = 0; i < m_Runes.Count; ++i )
		{
			// The sound is loaded on every iteration and is played only when loading returns a
			// clip.
			AudioClip clip = GData.dataLoadManager.LoadAsAudioClip( "Data/snd_sys/004b" );
			if ( clip != null )
				NGUITools.PlaySound( clip );
			
			UISpriteAnimation RuneMark = UnityEngine.Object.Instantiate( m_CachedRuneMark ) as UISpriteAnimation;
			m_RuneMark = RuneMark;
			RuneMark.transform.parent = transform;
			RuneMark.gameObject.SetActive( true );
			// Placed one unit nearer than its rune in z so that the mark draws on top of it.
			RuneMark.transform.localPosition = m_Runes[ i ].transform.localPosition + new Vector3( 0f, 0f, -1f );
			// Maps the rune's sprite name to the mark prefix, so "rune03" becomes "rune3". Other
			// names keep the template's prefix.
			if ( m_Runes[ i ].spriteName == "rune01" )
				RuneMark.namePrefix = "rune1";
			else if ( m_Runes[ i ].spriteName == "rune02" )
				RuneMark.namePrefix = "rune2";
			else if ( m_Runes[ i ].spriteName == "rune03" )
				RuneMark.namePrefix = "rune3";
			else if ( m_Runes[ i ].spriteName == "rune04" )
				RuneMark.namePrefix = "rune4";
			UISprite RnueMarkPic = RuneMark.GetComponent< UISprite >();
			if ( RnueMarkPic != null )
				RnueMarkPic.spriteName = RuneMark.namePrefix + "1";
			RuneMark.enabled = true;
			
			m_Runes[ i ].gameObject.SetActive( true );
			// Waits until the animation's enabled flag turns false. Each mark is destroyed before
			// the next one is created, so at most one mark exists at a time.
			while ( RuneMark.enabled )
				yield return null;
			
			Destroy( RuneMark.gameObject );
		}

		// Reached after every rune has been marked.
		m_Running = false;
	}
}
