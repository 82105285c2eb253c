/*
 * Gives a background sprite its atlas and sprite name once, when it starts, based on m_Type.
 */
using System;
using UnityEngine;

public class HeroBGSet : MonoBehaviour
{
	public enum Type
	{
		NO_EXPAND,
		NULL,
		ITEM_NULL,
		ITEM_NO_EXPAND
	}

	public UISprite m_BGSet;

	public HeroBGSet.Type m_Type = HeroBGSet.Type.NULL;

	/// <summary>
	/// Shared by all instances, so both atlases are loaded only once.
	/// </summary>
	private static UIAtlas m_BGAtlas = null;

	private static UIAtlas m_BGAtlas3;

	private void Start()
	{
		// Reloads both atlases if either one is missing.
		if (HeroBGSet.m_BGAtlas == null || HeroBGSet.m_BGAtlas3 == null)
		{
			HeroBGSet.m_BGAtlas = GData.dataLoadManager.LoadObject("Data/icon1/icon1").GetComponent<UIAtlas>();
			HeroBGSet.m_BGAtlas3 = GData.dataLoadManager.LoadObject("Data/icon3/icon3").GetComponent<UIAtlas>();
		}
		if (this.m_BGSet != null && HeroBGSet.m_BGAtlas != null)
		{
			// NULL and NO_EXPAND use icon1; the ITEM_ types use icon3.
			if (this.m_Type == HeroBGSet.Type.NULL || this.m_Type == HeroBGSet.Type.NO_EXPAND)
			{
				this.m_BGSet.atlas = HeroBGSet.m_BGAtlas;
			}
			else
			{
				this.m_BGSet.atlas = HeroBGSet.m_BGAtlas3;
			}
			// The empty types get iconlv00; the not-expanded types get iconlv00_2.
			this.m_BGSet.spriteName = ((this.m_Type == HeroBGSet.Type.NULL || this.m_Type == HeroBGSet.Type.ITEM_NULL) ? "iconlv00" : "iconlv00_2");
		}
	}
}
