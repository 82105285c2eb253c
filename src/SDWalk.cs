/*
 * Animates a sprite character in a loop. Each turn it picks at random to walk to a point inside
 * the limits with a TweenPosition or to play its attack frames. After either action it shows the
 * fight frames for three seconds and picks again. OnEnable starts the loop, SetData restarts it
 * when the sprite changes while active, and OnDisable and OnDestroy stop the coroutines.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using Random = UnityEngine.Random;

public class SDWalk : MonoBehaviour
{
	private enum Action : int
	{
		WALK = 0,
		ATK,
		COUNT
	}
	public UISprite m_SD;
	public UISpriteAnimation m_SDAnime;
	public TweenPosition m_SDMove;
	
	public float m_RightLimit;
	public float m_LeftLimit;
	
	public float m_UpLimit;
	public float m_DownLimit;
	
	public float m_BaseZ;
	
	public float m_MoveSpeed = 20;
	
	private bool m_IsStart;
	private Action m_NowAction;
	private string m_Sprite = string.Empty;

	void OnEnable()
	{
		m_IsStart = true;
		m_SDMove.enabled = false;
		SetAction();
	}
	
	void OnDisable()
	{
		m_IsStart = false;
		m_SDMove.enabled = false;
		StopAllCoroutines();
	}
	
	public void SetData( string Atlas, string Sprite )
	{
		// An empty atlas or sprite name leaves everything unchanged.
		if( Atlas == string.Empty || Sprite == string.Empty )
		{
			return;
		}
		
		m_Sprite			= Sprite;
		m_SD.atlas			= GData.dataLoadManager.LoadObject( Atlas ).GetComponent<UIAtlas>();
		m_SDAnime.namePrefix = Sprite + "fight";
		m_SDAnime.enabled = true;
		
		if( m_IsStart && gameObject.activeSelf )
		{
			StopAllCoroutines();
			m_SDMove.enabled = false;
			SetAction();
		}
	}
	
	void OnDestroy()
	{
		StopAllCoroutines();
	}
	
	void SetAction()
	{
		// The random number is reduced modulo COUNT, which is 2, giving 0 for WALK or 1 for ATK.
		m_NowAction = (Action)( Utility.GetRandomInt( 100 ) % (int)( Action.COUNT ) );
		switch( m_NowAction )
		{
		case Action.ATK:
			m_SDAnime.namePrefix = m_Sprite + "atk";
			StartCoroutine( AtkAnime() );
			break;
		case Action.WALK:
			
			Vector3 l_NowPos = gameObject.transform.localPosition;
			float l_X = Random.Range( m_LeftLimit, m_RightLimit );
			float l_Y = Random.Range( m_DownLimit, m_UpLimit );
			// Depth follows height. At y = m_UpLimit the offset is 0, and 50 units lower it is -5,
			// added to m_BaseZ.
			float l_Z = ( l_Y - m_UpLimit ) / 10;
			Vector3 l_EndPos = new Vector3( l_X, l_Y, l_Z + m_BaseZ);

			m_SD.gameObject.transform.localRotation = new Quaternion( 0, l_NowPos.x < l_EndPos.x ? 180 : 0, 0, 0 );
			m_SDMove.from = l_NowPos;
			m_SDMove.to = l_EndPos; 
			// Dividing the distance by m_MoveSpeed keeps the speed constant: 100 units at the
			// default 20 takes 5 seconds.
			m_SDMove.duration = Vector3.Distance( l_NowPos, l_EndPos ) / m_MoveSpeed;
			
			StartCoroutine( WalkAnime() );
			break;
		default:
			break;
		}
	}

	
	IEnumerator WalkAnime()
	{
		m_SDMove.Reset();
		m_SDAnime.namePrefix = m_Sprite + "wk";
		m_SDMove.enabled = true;
		
		// Polls every frame until the tween has disabled itself.
		while( m_SDMove.enabled )
		{
			yield return null;
		}
		
		m_SDAnime.namePrefix = m_Sprite + "fight";
		
		yield return new WaitForSeconds( 3 );
		SetAction();
	}
	
	IEnumerator AtkAnime()
	{
		yield return new WaitForSeconds( 3 );
		m_SDAnime.namePrefix = m_Sprite + "fight";
		yield return new WaitForSeconds( 3 );
		SetAction();
	}
}
