using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One treasure box of a reward list. "Open" (sent by its window) bounces the box, opens it and
/// pops up the reward: the hero, the item, the money or the reputation, whichever is set. Then it
/// calls m_HeroDetailFunc for a hero box that has one, and m_EndEventFunc otherwise, so the window
/// can open the next box. After Jump every step is shown at once.
/// </summary>
public class TreasureControl : MonoBehaviour
{
	public delegate void EndEvent();
	public delegate void HeroDetailEvent(DB_HERO_DATA Hero);
	public enum Type
	{
		hero,
		item,
	}

	public UISprite m_Box;
	public CommonSet m_Award;
	public float m_Speed = 0.15f;

	public EndEvent m_EndEventFunc;
	public HeroDetailEvent m_HeroDetailFunc;
	public Type m_Type;
	public DB_HERO_DATA m_Hero;
	public DB_ITEM_DATA m_Item;
	public int m_Reputation;
	public int m_Money;

	private bool m_IsJump = false;

	public void Jump()
	{
		m_IsJump = true;
	}

	void Open()
	{
		StartCoroutine(OpenEffect());
	}

	IEnumerator OpenEffect()
	{
		// The box squashes and stretches before it opens.
		Vector3[] Scales = { new Vector3(1, 1, 1), new Vector3(1.4f, 0.7f, 1), new Vector3(0.8f, 1.45f, 1), new Vector3(1, 1, 1) };
		for (int i = 1; i < Scales.Length; i++)
		{
			float Start = Time.time;
			while (!m_IsJump && Time.time - Start < m_Speed)
			{
				m_Box.transform.localScale = Vector3.Lerp(Scales[i - 1], Scales[i], (Time.time - Start) / m_Speed);
				yield return null;
			}
		}
		m_Box.transform.localScale = Vector3.one;
		m_Box.spriteName = "0102";
		m_Box.MakePixelPerfect();

		AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("Data/snd_sys/click_treasurebox01");
		if (clip != null)
		{
			NGUITools.PlaySound(clip);
		}

		if (m_Hero != null)
			m_Award.SetData(m_Hero, false);
		else if (m_Item != null)
			m_Award.SetData(m_Item, false);
		else if (m_Money > 0)
			m_Award.SetData(CommonSet.COMMONTYPE.MONEY, m_Money, false);
		else
			m_Award.SetData(CommonSet.COMMONTYPE.REPUTATION, m_Reputation, false);
		m_Award.gameObject.SetActive(true);

		float StartTime = Time.time;
		while (!m_IsJump && Time.time - StartTime < m_Speed)
		{
			m_Award.transform.localScale = Vector3.Lerp(new Vector3(0.01f, 0.01f, 1), Vector3.one, (Time.time - StartTime) / m_Speed);
			yield return null;
		}
		m_Award.transform.localScale = Vector3.one;

		if (m_Type == Type.hero && m_HeroDetailFunc != null)
		{
			m_HeroDetailFunc(m_Hero);
		}
		else if (m_EndEventFunc != null)
		{
			m_EndEventFunc();
		}
	}
}
