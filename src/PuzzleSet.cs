/*
 * Shows a set of puzzle slots, turns on only the slots listed in Puzzles and records them, and
 * marks each visible slot with a rune sprite chosen by type.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleSet : MonoBehaviour
{
	public UISprite[] m_Grids = new UISprite[12];
	public UISprite[] m_Types = new UISprite[12];
	public List<int> m_Puzzles = new List<int>();

	public void SetData(int[] Puzzles,byte Type, bool IsType)
	{
		m_Puzzles.Clear();
		// An empty list hides the whole set. Each entry indexes m_Grids directly and must be a
		// valid index.
		if(Puzzles.Length > 0)
		{
			gameObject.SetActive(true);
			foreach(var a in m_Grids)
			{
				a.gameObject.SetActive(false);
			}
			foreach(var a in Puzzles)
			{
				m_Grids[a].gameObject.SetActive(true);
				m_Puzzles.Add(a);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void SetType(int Type)
	{
		for(int i = 0;i < m_Types.Length;i ++)
		{
			// Type icons copy the grid visibility, so SetType has to follow SetData to match. For
			// example, Type 3 gives the sprite rune03.
			m_Types[i].gameObject.SetActive(m_Grids[i].gameObject.activeSelf);
			if(m_Types[i].gameObject.activeSelf)
			{
				m_Types[i].spriteName = "rune0" + Type.ToString();
				m_Types[i].MakePixelPerfect();
			}
		}
	}
}
