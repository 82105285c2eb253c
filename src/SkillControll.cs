/*
 * Holds inspector references to a skill's icon sprite and level label. Its Start and Update do
 * nothing.
 */
using UnityEngine;

public class SkillControll : MonoBehaviour
{
	public UISprite m_SkillIcon;
	public UILabel m_SkillLevel;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
