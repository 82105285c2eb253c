/*
 * Fits background sprites to a multi-line label: it first undoes any earlier growth back to the
 * recorded start heights, then grows every sprite and lowers m_OtherBGObj by the same amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeBackground : MonoBehaviour
{
	public UILabel m_Text										= null;
	public List<UISprite> m_Background							= new List<UISprite>();
	public GameObject m_OtherBGObj								= null;

	public List<float> m_StartBGSizeY							= new List<float>();
	public float m_StartObjY									= 0.0f;

	public void SetBackground()
	{
		// CustomInner shrinks by the growth being removed, so the inner rect and the scale return
		// together; only indices present in both lists are reset.
		for (int i = 0; i < m_Background.Count && i < m_StartBGSizeY.Count; ++i)
		{
			float Grown = m_Background[i].transform.localScale.y - m_StartBGSizeY[i];
			Rect Inner = m_Background[i].CustomInner;
			m_Background[i].CustomInner = new Rect(Inner.x, Inner.y, Inner.width, Inner.height - Grown);
			m_Background[i].transform.localScale = new Vector3(m_Background[i].transform.localScale.x, 
				m_StartBGSizeY[i], m_Background[i].transform.localScale.z);
		}
		m_OtherBGObj.transform.localPosition = new Vector3(m_OtherBGObj.transform.localPosition.x, m_StartObjY, m_OtherBGObj.transform.localPosition.z);

		Vector3 LabelSize = m_Text.transform.localScale;
		Vector3 LabelRelativeSize = m_Text.relativeSize;
		// Growth applies only when the label's relative height exceeds 1.
		if (LabelRelativeSize.y > 1.0f && m_Background.Count > 0)
		{
			float PreLabelSize = LabelSize.y * 2.0f + m_Text.m_Gap.y * 3.0f;
			// E.g. scale y 20, gap 4 and relative height 4 give 52 for PreLabelSize, then 80 - 52
			// - 20 - 4 = 4 units of growth.
			float BGSize = LabelRelativeSize.y * LabelSize.y - PreLabelSize - LabelSize.y - m_Text.m_Gap.y;
			
			foreach(UISprite obj in m_Background)
			{
				obj.transform.localScale += new Vector3(0.0f, BGSize, 0.0f);
				obj.CustomInner = new Rect(obj.CustomInner.x, obj.CustomInner.y, obj.CustomInner.width, obj.CustomInner.height + BGSize);
			}
			m_OtherBGObj.transform.localPosition -= new Vector3(0.0f, BGSize, 0.0f);
		}
	}
}
