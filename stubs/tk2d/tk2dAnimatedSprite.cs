// Stand-in for the tk2d toolkit's tk2dAnimatedSprite: a sprite that plays named clips against
// UnityEngine.Time.deltaTime and calls animationCompleteDelegate once a non-looping clip's time has passed.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public tk2dSpriteAnimationClip[] clips;
	public int clipId;
	public AnimationCompleteDelegate animationCompleteDelegate;
	public float clipTime;
	public bool playing;

	tk2dSpriteAnimationClip Clip
	{
		get { return tk2dSpriteAnimationClip.Find(ref clips, clips != null && clips.Length > clipId ? clips[clipId].name : "default"); }
	}

	public void Play(string name, float clipStartTime)
	{
		tk2dSpriteAnimationClip clip = tk2dSpriteAnimationClip.Find(ref clips, name);
		clipId = System.Array.IndexOf(clips, clip);
		clipTime = clipStartTime;
		playing = true;
	}

	// Replays the current clip from that frame.
	public void PlayFromFrame(int frame)
	{
		Play(Clip.name, frame / Clip.fps);
	}

	public bool IsPlaying(string name)
	{
		return playing && Clip.name == name;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}
		clipTime += Time.deltaTime;
		if (!Clip.loop && clipTime >= Clip.Duration)
		{
			playing = false;
			if (animationCompleteDelegate != null)
			{
				animationCompleteDelegate(this, clipId);
			}
		}
	}
}
