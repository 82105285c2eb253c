// Stand-in for NGUI's UISpriteAnimation (with this game's Cut): steps its sprite through the atlas sprites named with
// namePrefix; one that does not loop turns itself off at its last frame (at once where the art is missing).
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	readonly List<string> mSpriteNames = new List<string>();
	string mPrefix = "";
	int mIndex, mFirst, mLast = -1;
	float mDelta;

	public bool loop { get; set; } = true;
	public int framesPerSecond { get; set; } = 30;
	public int frames { get { return mSpriteNames.Count; } }

	public string namePrefix
	{
		get { return mPrefix; }
		set
		{
			if (mPrefix == value) return;
			mPrefix = value;
			mSpriteNames.Clear();
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null && sprite.atlas != null)
				foreach (UIAtlas.Sprite s in sprite.atlas.spriteList)
					if (s.name.StartsWith(mPrefix)) mSpriteNames.Add(s.name);
			mSpriteNames.Sort();
			Cut(0, mSpriteNames.Count - 1);
		}
	}

	/// <summary>The game's addition: plays only the frames from first to last (indices).</summary>
	public void Cut(int first, int last)
	{
		mFirst = first;
		mLast = last;
		Reset();
	}

	public void Reset()
	{
		mIndex = mFirst;
		mDelta = 0f;
		if (mIndex >= 0 && mIndex < mSpriteNames.Count) GetComponent<UISprite>().spriteName = mSpriteNames[mIndex];
	}

	void Update()
	{
		if (mSpriteNames.Count < 2 && !loop) enabled = false;
		if (mSpriteNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		if (mDelta < rate) return;
		mDelta -= rate;
		if (++mIndex > mLast)
		{
			if (!loop) { enabled = false; return; }
			mIndex = mFirst;
		}
		if (mIndex >= 0 && mIndex < mSpriteNames.Count) GetComponent<UISprite>().spriteName = mSpriteNames[mIndex];
	}
}
