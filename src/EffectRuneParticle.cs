/*
 * Moves its object in local space along a cubic Bezier from m_StartPos toward m_EndPos over half a
 * second, then disables itself.
 */
using UnityEngine;
using System.Collections;

public class EffectRuneParticle : MonoBehaviour
{
	public Vector3 m_StartPos;
	Vector3 m_SecondPos;
	Vector3 m_ThirdPos;
	public Vector3 m_EndPos;

	void Start ()
	{
		m_SecondPos = m_StartPos + new Vector3(100,150,0);
		// The second control point is a fixed (100,150) offset. The third sits midway between
		// start and second, pushed 200 units toward the end.
		m_ThirdPos = (m_StartPos + m_SecondPos) / 2 + (m_EndPos - m_StartPos).normalized * 200;
		transform.localPosition = m_StartPos;
		StartCoroutine(Move());
	}

	IEnumerator Move () 
	{
		float time = Time.time;
		while(Time.time - time < 0.5f)
		{
			float t = (Time.time - time) / 0.5f;
			// Raising t to the fourth power makes the motion start slow and finish fast.
			t = t * t * t * t;
			Vector3 p = Vector3.zero;
			p += m_StartPos * (1 - t) * (1 - t) * (1 - t);
			p += m_SecondPos * 3 * (1 - t) * (1 - t) * t;
			p += m_ThirdPos * 3 * (1 - t) * t * t;
			p += m_EndPos * t * t * t;
			transform.localPosition = p;
			yield return null;
		}
		enabled = false;
		yield break;
	}
}
