using UnityEngine;

public class CDFlicker : MonoBehaviour {

    /// <summary>
    /// If it's flicker it will alpha on and off.
    /// </summary>
    public bool m_IsFlicker = false;
	
	// The sprite of the CD mask.
	public UISprite m_Sprite = null;
	
	// The label of the numer.
	public UILabel m_Label = null;
	
	// The start time of the CD.
	private float m_StartTime = 0f;
	
	void Update()
	{
		if( m_IsFlicker )
		{
			if( m_Sprite != null )
				m_Sprite.color = TELRELIN.Utility.NewColor( 0f, Mathf.Sin( ( Time.realtimeSinceStartup - m_StartTime ) % 1f * Mathf.PI ), 1f, 1f );
			if( m_Label != null )
				m_Label.color = TELRELIN.Utility.NewColor( 0f, Mathf.Sin( ( Time.realtimeSinceStartup - m_StartTime ) % 1f * Mathf.PI ), 1f, 1f );
		}
	}
	
	public void SetFlicker( bool IsFlicker )
	{
		m_IsFlicker = IsFlicker;
		// Restarting the clock makes each flicker begin at green 0.
		m_StartTime = Time.realtimeSinceStartup;
		
		// When flicker is turned off, the colour is reset to the still state, green 0, so it does
		// not freeze partway through a blink.
		if ( ! IsFlicker )
		{
			if( m_Sprite != null )
				m_Sprite.color = TELRELIN.Utility.NewColor( 0f, 0f, 1f, 1f );
			if( m_Label != null )
				m_Label.color = TELRELIN.Utility.NewColor( 0f, 0f, 1f, 1f );
		}
	}
}
