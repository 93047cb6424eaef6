// Stand-in for the tk2d toolkit's tk2dSpriteAnimator: plays named clips against UnityEngine.Time.deltaTime
// and calls AnimationCompleted once a non-looping clip's time has passed. Nothing is drawn.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips;
	public tk2dSpriteAnimationClip CurrentClip;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public float clipTime;
	public bool playing;

	// The sprite it animates (the real one requires one on the same object).
	public tk2dSprite Sprite
	{
		get
		{
			tk2dSprite s = GetComponent<tk2dSprite>();
			return s != null ? s : gameObject.AddComponent<tk2dSprite>();
		}
	}

	public void Play(string name)
	{
		PlayFrom(name, 0f);
	}

	// Replays the current clip (the first clip when none has played).
	public void PlayFrom(float clipStartTime)
	{
		PlayFrom(CurrentClip != null ? CurrentClip.name : (clips != null && clips.Length > 0 ? clips[0].name : "default"), clipStartTime);
	}

	public void PlayFrom(string name, float clipStartTime)
	{
		CurrentClip = tk2dSpriteAnimationClip.Find(ref clips, name);
		clipTime = clipStartTime;
		playing = true;
	}

	public bool IsPlaying(string name)
	{
		return playing && CurrentClip != null && CurrentClip.name == name;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}
		clipTime += Time.deltaTime;
		if (!CurrentClip.loop && clipTime >= CurrentClip.Duration)
		{
			playing = false;
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, CurrentClip);
			}
		}
	}
}
