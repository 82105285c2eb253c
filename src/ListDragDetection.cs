/*
 * Holds an adventurer book reference; its drag handler discards every delta.
 */
using UnityEngine;

public class ListDragDetection : MonoBehaviour
{
	/// <summary>
	/// 冒险者图鉴
	/// </summary>
	[HideInInspector]
	public AdventurerBook m_AdventurerBook;

	private void OnDrag(Vector2 Delta) {
	}
}
